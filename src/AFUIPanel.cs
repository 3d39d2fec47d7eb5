/*
 * A base panel that, on its first bring-in, connects every active child UIButton to one tap
 * handler and a click sound, then finds the shared popup panel. Awake must run first: it caches
 * the GameObject and looks up the global data model by path when the inspector leaves it empty.
 * Init runs only once per instance, guarded by _bInitialized. Destroying the panel calls Dispose,
 * which removes the same input delegates from the buttons. Subclasses override ButtonPressed to
 * dispatch taps by the lowercased button name.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu ("MelreTor/AFUIPanel")]
public class AFUIPanel : UIPanel, System.IDisposable
{
    [SerializeField]
    protected GlobalDataModel globalDataModel = null;

    [SerializeField]
    protected PopupPanel popupPanel = null;

    /// <summary>
    /// Set in Awake; Init, ConnectButtons and DisconnectButtons all read it, so they rely on Awake
    /// having run.
    /// </summary>
    protected GameObject thisGameObject;

	protected bool _bInitialized = false;


    #region MonoBehaviour Implementation
    protected virtual void Awake()
    {
        thisGameObject = this.gameObject;

        if (globalDataModel == null)
        {
            globalDataModel = BraveBexUtils.GetItSafely<GlobalDataModel>("Data Model/GlobalDataModel");
        }
        if (globalDataModel == null)
        {
            Debug.LogError("GlobalDataModel not set and not found.");
        }
    }
    #endregion

    public override void BringIn()
    {
        base.BringIn();
    }

    public override void OnBringIn()
    {
        base.OnBringIn();
        // Later bring-ins skip Init, so buttons are connected once per panel instance.
        if( !_bInitialized )
		{
            // do init stuff.
            Init();
			_bInitialized = true;
		}
    }

    public override void OnDismiss()
    {
        base.OnDismiss();
    }

    public virtual void Init()
    {
        Transform[] allChildren = thisGameObject.GetComponentsInChildren<Transform>();
        if (allChildren.Length == 0)
            return;

        ConnectButtons();

		// The popup is looked up here, not in Awake, and CancelHandler dismisses whatever this
		// finds.
		if (popupPanel == null)
        {
            popupPanel = EZGUIController.FindPopupPanel();
            if (popupPanel == null)
            {
                Debug.LogError("Still Could Not Find PopupPanel");
            }
        }
	}

    protected virtual IEnumerator HandleConnectButton(UIButton btn)
    {
		// Buttons that already have a sound, or are named "emptybutton" in any letter case, are
		// left alone.
		if( btn.soundOnClick == null && btn.name.ToLower() != "emptybutton" )
		{
			// The one-frame yield means RenderCamera is read on a later frame than ConnectButtons
			// ran.
			yield return 0;
			Camera rc = btn.RenderCamera;
			if( rc != null ) {
				// The sound comes from the AudioSource on the render camera's object; if there is
				// none, soundOnClick stays null.
				btn.soundOnClick = rc.gameObject.GetComponent<AudioSource>();
			} else {
				Debug.Log( "rc was null, sound not connected.  for btn named: " + btn.name );
			}
		}
    }

    protected void ConnectButtons()
    {
        // Called with no argument, GetComponentsInChildren skips inactive objects, so buttons
        // under inactive children get no delegate or sound.
        Transform[] allChildren = thisGameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            UIButton tempButton = child.GetComponent<UIButton>();
            if (tempButton != null)
            {
                tempButton.AddInputDelegate (ButtonPressed);
				StartCoroutine( HandleConnectButton( tempButton ) );
            }
        }
    }

    /// <summary>
    /// Empty hook, called after each button's delegate is removed.
    /// </summary>
    protected virtual void HandleDisconnectButton( UIButton btn )
    {
    }

    protected void DisconnectButtons()
    {
        Transform[] allChildren = thisGameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            UIButton tempButton = child.GetComponent<UIButton>();
            if (tempButton != null)
            {
                tempButton.RemoveInputDelegate (ButtonPressed);
                HandleDisconnectButton( tempButton );
            }
        }
    }

    /// <summary>
    /// AFUIPanelLoaderStub.ReleasePanel calls this before destroying the panel, and OnDestroy calls
    /// it again, so DisconnectButtons can run twice.
    /// </summary>
    public virtual void Dispose()
    {
        DisconnectButtons();
    }

    private void OnDestroy()
    {
        Dispose();
    }

    protected virtual void ButtonPressed(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        UIButton btn = ptr.targetObj as UIButton;
        if (btn == null || btn.enabled == false)
            return;

        // Names are compared lowercased, so "ButtonName" matches "buttonname".
        switch (btn.name.ToLower())
        {
            case "buttonname":
                DoSomething();
                break;

            default:
                break;
        }
    }

    private void DoSomething()
    {
    }

    /// <summary>
    /// Handles taps on a popup's cancel button. It needs Init to have set popupPanel.
    /// </summary>
    protected virtual void CancelHandler(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        UIButton btn = ptr.targetObj as UIButton;
        if (btn == null || btn.enabled == false)
            return;

        popupPanel.Dismiss();
    }
}
