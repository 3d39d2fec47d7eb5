/// <summary>
/// A panel whose log-out handler only calls globalDataModel.StartOver.
/// </summary>
public class SettingsPanel : AFUIPanel
{
    private void LogOutButtonPressed() {
        globalDataModel.StartOver();
    }
}
