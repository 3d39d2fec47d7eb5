/// <summary>
/// Displays a popup with a title, a message and up to three buttons. Start attaches ButtonPressed
/// to all three buttons once. Init then fills in the text, picks which buttons show from the number
/// of labels, and attaches the caller's handlers only when their count matches. A button whose text
/// reads close, done, ok, ignore or cancel dismisses the popup. Dismiss detaches the caller's
/// handlers, runs the close handler once the exit transition finishes and, for queued popups, tells
/// EZGUIController to drop it from its queue.
/// </summary>
public class PopupPanel : UIPanel
{
    #region Members
    [UnityEngine.SerializeField]
    protected SpriteText _titleLabel;
    [UnityEngine.SerializeField]
    protected SpriteText _mainLabel;
    [UnityEngine.SerializeField]
    protected UIBtnChangePanel _leftButton;
    [UnityEngine.SerializeField]
    protected UIBtnChangePanel _centerButton;
    [UnityEngine.SerializeField]
    protected UIBtnChangePanel _rightButton;

    protected EZInputDelegate[] _buttonHandlers;
    protected BraveBexUtils.Action _closeHandler;
    /// <summary>
    /// Guards Start so ButtonPressed is added to each button only once, even if Start is called
    /// again.
    /// </summary>
    private bool started;
    /// <summary>
    /// Defaults to true and is overwritten by Init; Dismiss only calls EZGUIController.RemovePopup
    /// when it is set.
    /// </summary>
    private bool queued = true;
    #endregion
    #region Properties

    public SpriteText titleLabel { get { return _titleLabel; } set { _titleLabel = value; } }
    public SpriteText mainLabel { get { return _mainLabel; } set { _mainLabel = value; } }
    public UIBtnChangePanel leftButton { get { return _leftButton; } set { _leftButton = value; } }
    public UIBtnChangePanel centerButton { get { return _centerButton; } set { _centerButton = value; } }
    public UIBtnChangePanel rightButton { get { return _rightButton; } set { _rightButton = value; } }
	
	#endregion
	#region Methods

    public override void Start()
    {
        base.Start();
        if (started)
        {
            return;
        }
        else
        {
            started = true;
        }
        if (_titleLabel == null)
        {
            UnityEngine.Debug.LogError("Title Label Not Set In PopupPanel: " + name);
        }
        if (_mainLabel == null)
        {
            UnityEngine.Debug.LogError("Main Label Not Set In PopupPanel: " + name);
        }
        if (_leftButton == null)
        {
            UnityEngine.Debug.LogError("Left Button Not Set In PopupPanel: " + name);
        }
        else
        {
            _leftButton.AddInputDelegate(ButtonPressed);
        }
        if (_centerButton == null)
        {
            UnityEngine.Debug.LogError("Center Button Not Set In PopupPanel: " + name);
        }
        else
        {
            _centerButton.AddInputDelegate(ButtonPressed);
        }
        if (_rightButton == null)
        {
            UnityEngine.Debug.LogError("Right Button Not Set In PopupPanel: " + name);
        }
        else
        {
            _rightButton.AddInputDelegate(ButtonPressed);
        }
    } // end method - Start()

    

	public void Init( string title, string message, string[] buttonLabels, BraveBexUtils.Action closeHandler, EZInputDelegate[] buttonHandlers, bool queue )
    {
        queued = queue;
		if ( _titleLabel != null && title != null )
		{
			titleLabel.Text = title;
		}
		if ( _mainLabel != null && message != null )
		{
			mainLabel.Text = message;
		}
		
		// Detaches the previous popup's handlers first; the panel is reused, so its buttons would
		// otherwise keep firing the old handlers.
		this.RemoveButtonHandlers();

		// A null array leaves _buttonHandlers null after the removal above, so no caller handlers
		// are attached.
		if ( buttonHandlers != null )
		{
			_buttonHandlers = buttonHandlers;
		}

		// hide all the buttons
		_leftButton.Hide( true );
		_centerButton.Hide( true );
		_rightButton.Hide( true );

		// now display the correct buttons and add the handlers
		if ( buttonLabels.Length == 1 )
		{
			_centerButton.Hide( false );
			_centerButton.Text = buttonLabels[0];
			
			// Handlers attach only when their count equals the label count; on a mismatch the
			// buttons still show, and only ButtonPressed responds to them.
			if ( _buttonHandlers != null && _buttonHandlers.Length == 1 )
			{
				_centerButton.AddInputDelegate( _buttonHandlers[0] );	
			}
		}
		else if ( buttonLabels.Length == 2 )
		{
			_leftButton.Hide( false );
			_leftButton.Text = buttonLabels[0];
			_rightButton.Hide( false );
			_rightButton.Text = buttonLabels[1];
			
			if ( _buttonHandlers != null && _buttonHandlers.Length == 2 )
			{
				_leftButton.AddInputDelegate( _buttonHandlers[0] );	
                _rightButton.AddInputDelegate(_buttonHandlers[1]);
			}
		}
		else if ( buttonLabels.Length == 3 )
		{
            // With three labels, an empty label keeps its slot hidden; for example, NO, empty, YES
            // shows only the left and right buttons, while handlers still attach to all three
            // slots.
            if (buttonLabels[0] != string.Empty)
            {
                _leftButton.Hide(false);
                _leftButton.Text = buttonLabels[0];
            }
            if (buttonLabels[1] != string.Empty)
            {
                _centerButton.Hide(false);
                _centerButton.Text = buttonLabels[1];
            }
            if (buttonLabels[2] != string.Empty)
            {
                _rightButton.Hide(false);
                _rightButton.Text = buttonLabels[2];
            }	
			
			if ( _buttonHandlers != null && _buttonHandlers.Length == 3 )
			{
				_leftButton.AddInputDelegate( _buttonHandlers[0] );	
				_centerButton.AddInputDelegate( _buttonHandlers[1] );
				_rightButton.AddInputDelegate( _buttonHandlers[2] );
			}
		}
		else if ( buttonLabels.Length > 3 )
		{
			// More than three labels shows no buttons at all; zero labels does the same without
			// logging.
			UnityEngine.Debug.LogError( "PopupPanel only supports a maximum 3 buttons at this time.  You tried to use " + buttonLabels.Length + " in: " + name );
		}
		
		// Replaces any earlier close handler; ExitTransitionComplete is what runs it.
		_closeHandler = closeHandler;
	}

	/// <summary>
	/// Each stored delegate is removed from all three buttons, because the slot it was attached to
	/// is not recorded; ButtonPressed is not in the array, so it stays attached.
	/// </summary>
	protected void RemoveButtonHandlers()
	{
		// bail if there wasn't anything to remove.
		if ( _buttonHandlers == null )
		{
			return;
		}
		
		foreach ( EZInputDelegate ezid in _buttonHandlers )
		{
			_leftButton.RemoveInputDelegate( ezid );	
			_centerButton.RemoveInputDelegate( ezid );	
			_rightButton.RemoveInputDelegate( ezid );
		}
		
		_buttonHandlers = null;
	} // end method - RemoveButtonhandlers()

	public override void Dismiss()
	{
		RemoveButtonHandlers();
		
		// The temporary delegate is added before base.Dismiss starts the exit transition, so the
		// close handler runs when that transition completes.
		base.AddTempTransitionDelegate( new UIPanelBase.TransitionCompleteDelegate( ExitTransitionComplete ) );
		base.Dismiss();
        if (queued)
        {
            EZGUIController.RemovePopup();
        }
	}
	
	protected void ExitTransitionComplete( UIPanelBase panel, EZTransition transition )
	{
		// Cleared after running, so a close handler fires at most once.
		if ( _closeHandler != null )
		{
			_closeHandler();
		}
		
		_closeHandler = null;
	}
	
	/// <summary>
	/// Only taps count. The label is lowercased, so OK or Done dismiss the popup while YES or NO do
	/// not, leaving those popups to be closed by their own handlers.
	/// </summary>
	protected void ButtonPressed( ref POINTER_INFO ptr )
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
		{
			return;
		}
		UIButton b = ptr.targetObj as UIButton;
		
		if ( b == null || !b.enabled )
		{
			UnityEngine.Debug.LogError( "target object in button pressed wasn't the correct type" );
			return;
		}

		string buttonText = b.Text.ToLower();

		if ( buttonText == "close" || buttonText == "done" || buttonText == "ok" || buttonText == "ignore" || buttonText == "cancel" )
		{
			Dismiss();
		}
	}

	#endregion
} // end class - PopupPanel
