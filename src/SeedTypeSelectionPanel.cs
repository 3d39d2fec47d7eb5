/// <summary>
/// Handles the seed-type panel's gift button: when the player is connected to Facebook, it opens
/// the friends panel set up to pick a friend and gift seeds; otherwise it shows a popup asking the
/// player to connect.
/// </summary>
public class SeedTypeSelectionPanel : AFUIPanel
{
    #region Methods

    protected override void Awake()
    {
        base.Awake();
    } // end method - Awake()

    #endregion

    #region Button Handling Methods

    protected override void ButtonPressed( ref POINTER_INFO ptr )
    {
        POINTER_INFO.INPUT_EVENT evt = ptr.evt;
        if ( evt != POINTER_INFO.INPUT_EVENT.TAP )
        {
            return;
        }
        UIButton b = ptr.targetObj as UIButton;

        if ( ( b == null ) || ( !b.enabled ) )
        {
            return;
        }

        // Button names are compared in lowercase, so SendGiftButton matches; every other button is
        // ignored here.
        switch ( b.name.ToLower() )
        {
            case "sendgiftbutton":
                OnSendGiftButton();
                break;
            default:
                break;
        }
    } // end method - ButtonPressed()

    private void OnSendGiftButton()
    {
        if ( globalDataModel.FBConnected )
        {
            UIPanelManager.instance.BringIn( "FriendsPanel" );

            FriendsPanel fp = UIPanelManager.instance.CurrentPanel as FriendsPanel;
            if ( fp != null )
            {
                // The chosen friend goes to the friends panel's OpenSendGiftPanel; both coroutines
                // run on that panel, starting with the selection setup and then the seed-gifting
                // setup.
                LaunchFriendBoxAction resultHandler = new LaunchFriendBoxAction( fp.OpenSendGiftPanel );

                fp.StartCoroutine( fp.SetupForFriendSelection( resultHandler, "Gift Seeds", "\n\nSelect a friend to send seeds to\nby tapping the 'SELECT' button\nbelow the friend you want to send it to." ) );
                fp.StartCoroutine( fp.SetupForSeedGifting() );
            }
        }
        else
        {
            string titleText = "Oops";
            string payloadText = "\n\n\nPlease first connect with facebook\nto send seed gifts\nto your friends.";
            EZGUIController.AddPopup(titleText, payloadText);
        }
    } // end method - OnSendGiftButton()

    #endregion
} // end class - SeedTypeSelectionPanel
