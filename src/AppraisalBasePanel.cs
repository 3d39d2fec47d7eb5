/*
 * Appraisal-game panel that finds its controller on the scene object "AppraisalGame" in Awake and
 * handles two buttons by name. Play-again dismisses the current panel and goes back to the attic.
 * Quit opens a confirm popup whose YES button dismisses the panel and the popup and then returns
 * home. Its NO button reuses the inherited CancelHandler.
 */
using UnityEngine;

public class AppraisalBasePanel : AFUIPanel
{
    private AppraisalGameController _appraisalGameController;

    protected AppraisalGameController appraisalGameController
    {
        get { return _appraisalGameController; }
    }

    // MonoBehaviour Implementation
    protected override void Awake()
    {
        // base.Awake() runs first so globalDataModel and the cached GameObject are ready before
        // the controller lookup.
        base.Awake();

        if( _appraisalGameController == null )
            _appraisalGameController = GameObject.Find( "AppraisalGame" ).GetComponent<AppraisalGameController>();
        if (_appraisalGameController == null)
        {
            Debug.LogError("AppraisalGameController not set and not found.");
        }
    }

    // Other Overrides
    public override void Init()
    {
        base.Init();
    }

    public override void OnBringIn()
    {
        base.OnBringIn();
    }

    public override void OnDismiss()
    {
        base.OnDismiss();
    }

    protected override void ButtonPressed( ref POINTER_INFO ptr )
    {
        if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
            return;

        UIButton btn = ptr.targetObj as UIButton;
        if( btn == null || !btn.enabled )
            return;

        // Lowercasing, then removing "button", maps "PlayAgainButton" to "playagain" and
        // "QuitButton" to "quit".
        string btnName = btn.name.ToLower().Replace( "button", string.Empty );
        switch( btnName )
        {
            case "playagain":
                OnPlayAgainButton();
                break;
            case "quit":
                OnQuitButton();
                break;
			default:
				break;
        }
    }

    private void OnPlayAgainButton()
    {
        UIPanelManager.instance.Dismiss();
        AppraisalGameLauncher.instance.transitionToAttic();
    }

    private void OnQuitButton()
    {
        string title = "CONFIRM";
        string message = "\n\n\nAre you sure you would like to return to your home?";
        // Labels and handlers pair by index: "NO" to CancelHandler, an empty middle slot with no
        // handler, and "YES" to ConfirmQuitHandler.
        EZGUIController.AddPopup( title, message, new string[] { "NO", string.Empty, "YES" }, new EZInputDelegate[] { CancelHandler, null, ConfirmQuitHandler });
    }

    private void ConfirmQuitHandler( ref POINTER_INFO ptr )
    {
        if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
            return;

        UIButton btn = ptr.targetObj as UIButton;
        if( btn == null || !btn.enabled )
            return;

        // The current panel is dismissed before the popup closes and the return home starts.
        UIPanelManager.instance.Dismiss();
        popupPanel.Dismiss();
        AppraisalGameLauncher.instance.HandleReturnToHouse();
    }
}
