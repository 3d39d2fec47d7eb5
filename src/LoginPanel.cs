/*
 * Sends the typed user name and password to globalDataModel.Login; when the login answers, a
 * nonzero error code shows a popup naming the error, and zero loads the play-game state.
 */
using UnityEngine;


public class LoginPanel : AFUIPanel
{
    [SerializeField]
    private UITextField _userNameEntry;
    [SerializeField]
    private UITextField _passwordEntry;

    private void LoginButtonPressed() {
        globalDataModel.Login(_userNameEntry.Text, _passwordEntry.Text, LoginCompleteHandler);
    }

    private void LoginCompleteHandler(int errorVal) {
        // The code is cast to eBraveBexError to word the popup, and the return keeps a failed
        // login from loading the game.
        if (errorVal != 0) {
            EZGUIController.AddPopup("We're Sorry", "Your " + BraveBexMobile.WebServices.Enums.eBraveBexErrorLookup.eBraveBexErrorToString((BraveBexMobile.WebServices.Enums.eBraveBexError)errorVal) + ".  Please try again.");
            return;
        }
        LoadManager.Instance.Load(LoadManager.LoadState.LOAD_STATE_PLAY_GAME);
    }
}
