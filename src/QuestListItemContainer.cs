/// <summary>
/// A scroll-list row for one quest: Init stores the quest and shows its name and completion
/// checkbox, OnEnable refreshes the row each time it becomes active, and a tap reports the row to
/// its scroll list as selected. The background turns green when selected and transparent otherwise,
/// and it is recoloured whenever selected is set.
/// </summary>
public class QuestListItemContainer : UIListItemContainer, System.IDisposable
{
    #region Serialized Fields
    [UnityEngine.SerializeField]
    protected UIRadioBtn _background;
    [UnityEngine.SerializeField]
    protected AFUIStateToggleBtn _checkbox;
    [UnityEngine.SerializeField]
    protected SpriteText _goalText;
    #endregion

    #region Data

    protected QuestListItem _data;
    #endregion

    #region Properties
    public override bool selected
    {
        get
        {
            return base.selected;
        }
        set
        {
            // Recolours at once so the highlight follows any selection change made by the scroll
            // list.
            base.selected = value;
            UpdateContainerColor();
        }
    }
    #endregion
    
    #region Public Methods
    public void Init( QuestListItem i_quest )
    {
        _data = i_quest;
        _goalText.Text = i_quest.Name;
        _checkbox.SetState( (i_quest.Completed ? 1 : 0));
        UpdateQuestItem();
    }
    #endregion

    #region Button Handling Methods

    public override void OnInput( POINTER_INFO ptr )
    {
        base.OnInput( ptr );
        POINTER_INFO.INPUT_EVENT evt = ptr.evt;
        if ( evt != POINTER_INFO.INPUT_EVENT.TAP )
        {
            return;
        }

        // The row may not sit inside a scroll list; in that case the tap ends after the base
        // handling.
        UIScrollList scrollList = GetScrollList();
        if ( scrollList != null )
        {
            scrollList.DidSelect( this );
        }
    } // end method - OnInput()
    #endregion
    #region Implementation
    public virtual void Dispose()
    {

    }

    public override void OnEnable()
    {
        base.OnEnable();
        UpdateQuestItem();
    }

    public void UpdateQuestItem()
    {
        UpdateContainerColor();
        if (_data != null)
        {
            // The quest with Id 450039 is shown ticked whatever its Completed flag says.
            _checkbox.SetToggleState((_data.Completed || _data.Id == 450039) ? 1 : 0);
        }
    }

    protected void UpdateContainerColor()
    {
        if ( selected )
        {
            _background.Color = UnityEngine.Color.green;
        }
        else
        {
            // Alpha 0 makes the unselected background fully transparent.
            _background.Color = new UnityEngine.Color( 1, 1, 1, 0 );
        }
    }

    public string Description
    {
        get
        {
            return _data.Description;
        }
    }
    public string EventValue
    {
        get
        {
            return _data.EventValue;
        }
    }
    public long Id
    {
        get
        {
            return _data.Id;
        }
    }
    #endregion
}
