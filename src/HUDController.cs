/*
 * Drives the in-game heads-up display. Update copies the household's coins and the current
 * character's happiness, energy and positives into the top-bar widgets every frame. Quest and
 * placed-item counts are refreshed only when the QuestManager and EquipedHouseholdItemManager
 * events fire. Awake subscribes to those events and OnDestroy unsubscribes from them. The Show
 * methods let other code toggle individual HUD panels and buttons. The global data model is looked
 * up in Awake, and Start keeps retrying the lookup once per frame until it is found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class HUDController : MonoBehaviour
{
    [SerializeField]
    protected UIPanelBase _topBarPanel;
    [SerializeField]
    protected UIPanelBase _topRightPanel;
    [SerializeField]
    protected ToolBarPanel _toolBarPanel;
    [SerializeField]
    protected UIPanelBase _rotatePanel;
    [SerializeField]
    protected UIButton _debugButton;
    [SerializeField]
    protected UIButton _goHomeButton;
    [SerializeField]
    protected QuestCount _questCount;
    [SerializeField]
    protected ItemCount _itemCount;
    // The household's figures in the top bar: its coins and the current character's happiness,
    // energy and positives (as parts of their maximum).
    [SerializeField]
    protected SpriteText _coins;
    [SerializeField]
    protected UIProgressBar _happinessBar;
    [SerializeField]
    protected UIProgressBar _energyBar;
    [SerializeField]
    protected UIProgressBar _positivesBar;


    /// <summary>
    /// Shared data source for Update and GoHome; while it is null, Update shows nothing.
    /// </summary>
    protected GlobalDataModel globalDataModel;


    /// <summary>
    /// Called upon instantiation
    /// </summary>
    void Awake()
    {
        globalDataModel = BraveBexUtils.GetItSafely<GlobalDataModel>("Data Model/GlobalDataModel");


        // These subscriptions must be removed in OnDestroy, or the singletons keep calling into a
        // destroyed HUD.
        QuestManager.instance.UpdateUnfinishedQuestCount += SetupUnfinishedQuestCount;
        EquipedHouseholdItemManager.instance.UpdatePlacedItemCount += SetupItemLimitCount;
    }


    /// <summary>
    /// Called before any Update methods are called for the first time
    /// </summary>
    IEnumerator Start()
    {
        yield return null;  // Wait a frame

        // The first lookup in Awake can miss if the data model object does not exist yet, so this
        // polls each frame until it appears.
        while (globalDataModel == null)
        {
            globalDataModel = BraveBexUtils.GetItSafely<GlobalDataModel>("Data Model/GlobalDataModel");
            yield return null;
        }

    }

    /// <summary>
    /// Called when the object is destroyed
    /// </summary>
    void OnDestroy()
    {
        try
        {
            // Each unsubscription is wrapped on its own, so a failure reaching one manager during
            // teardown does not skip the other.
            QuestManager.instance.UpdateUnfinishedQuestCount -= SetupUnfinishedQuestCount;
        }
        catch (Exception)
        {
            // Ignore
        }

        try
        {
            // We have to do a weird check so that we don't instantiate the instance 
            // when we go away.  This would cause an exception.
            if (EquipedHouseholdItemManager.hasInstance())
            {
                EquipedHouseholdItemManager.instance.UpdatePlacedItemCount -= SetupItemLimitCount;
            }
        }
        catch (Exception)
        {
            // Ignore
        }
    }

    /// <summary>
    /// Keeps the figures up to date.
    /// </summary>
    void Update()
    {
        // The figures are polled every frame rather than pushed by events. The method returns
        // early until both the data model and its household exist, and each widget is skipped when
        // it is not assigned.
        if (globalDataModel == null || globalDataModel.houseHold == null)
        {
            return;
        }

        if (_coins != null)
        {
            _coins.Text = globalDataModel.houseHold.BankBalance.ToString();
        }

        Character character = globalDataModel.CurrentCharacter;
        if (character != null)
        {
            if (_happinessBar != null)
            {
                _happinessBar.Value = (float)character.PercentHappy;
            }
            if (_energyBar != null)
            {
                _energyBar.Value = (float)character.PercentEnergy;
            }
            if (_positivesBar != null)
            {
                _positivesBar.Value = (float)character.PercentPositives;
            }
        }
    }

    #region Visibility Functions

    public void ShowTopBar(bool show)
    {
        if (_topBarPanel != null)
        {
            _topBarPanel.gameObject.SetActive(show);
        }
    }

    public void ShowTopRightBar(bool show)
    {
        if (_topRightPanel != null)
        {
            _topRightPanel.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// The expand button's state is kept in step with the toolbar's own visibility by passing the
    /// same flag.
    /// </summary>
    public void ShowToolBar(bool show)
    {
        if (_toolBarPanel != null)
        {
            _toolBarPanel.gameObject.SetActive(show);
            _toolBarPanel.hideExpandButtonAnyway(show);
        }
    }

    public void ShowRotateBar(bool show)
    {
        if (_rotatePanel != null)
        {
            _rotatePanel.gameObject.SetActive(show);
        }
    }

    public void ShowDebugButtonOverride(bool show)
    {
        if (_debugButton != null)
        {
            _debugButton.gameObject.SetActive(show);
            // Only showing triggers a refresh, which lets the toolbar decide the debug button's
            // final visibility. Hiding just deactivates the button.
            if (show)
            {
                _toolBarPanel.RefreshDebugButtonVisibility();
            }
        }
    }

    public void ShowGoHomeButton(bool show)
    {
        if (_goHomeButton != null)
        {
            _goHomeButton.gameObject.SetActive(show);
        }
    }


    /// <summary>
    /// Covers the four bar panels only. The debug and go-home buttons keep their current state and
    /// have their own methods.
    /// </summary>
    public void ShowHud(bool show)
    {
        ShowTopBar(show);
        ShowTopRightBar(show);
        ShowToolBar(show);
        ShowRotateBar(show);
    }

    #endregion

    #region Attach/Detach Items

    /// <summary>
    /// Reparents the given button under the HUD's transform and activates it, so it appears and
    /// hides with the HUD.
    /// </summary>
    public void AttachTempButton(UIButton i_button)
    {
        i_button.transform.parent = transform;
        i_button.gameObject.SetActive(true);
    }

    #endregion

    #region Quest Count Visibility
    /// <summary>
    /// Handler for QuestManager's count-changed event, which overwrites the label with the
    /// manager's current unfinished count.
    /// </summary>
    void SetupUnfinishedQuestCount()
    {
        int oldUnfinishedQuestCount = Convert.ToInt32(_questCount.Text);
        int newUnfinishedQuestCount = QuestManager.instance.GetUnfinishedQuestCount();
        _questCount.Text = newUnfinishedQuestCount.ToString();
    }
    #endregion

    #region Item Limit count
    public void DebugUpdateItemLimitCount()
    {
    }

    /// <summary>
    /// Handler for the placed-item event. The label takes the form "placed/max"; for example, 150
    /// placed with a maximum of 200 shows "150/200" in dark green. Going above the maximum, but not
    /// reaching it, switches the label to dark red. The old text is parsed up to the '/' before it
    /// is replaced.
    /// </summary>
    void SetupItemLimitCount()
    {
        string oldCountText = _itemCount.Text;
        oldCountText = oldCountText.Split('/')[0];
        int oldPlacedItemCount = Convert.ToInt32(oldCountText);
        int newPlacedItemCount = EquipedHouseholdItemManager.instance.GetPlacedItemsCount();
        _itemCount.Text = newPlacedItemCount.ToString() + '/' + Settings.MAX_ITEM_COUNT;


        if (newPlacedItemCount > Settings.MAX_ITEM_COUNT)
        {
            _itemCount.Color = new Color(0.5f, 0, 0);
        }
        else
        {
            _itemCount.Color = new Color(0, .3f, 0);
        }
    }

    #endregion

    /// <summary>
    /// Places the go-home button on screen and hides it, then hands the return trip to the data
    /// model's coroutine, run on this HUD's MonoBehaviour.
    /// </summary>
    public void GoHome()
    {
        transform.Find("GoHomeButton").GetComponent<EZScreenPlacement>().PositionOnScreen();
        transform.Find("GoHomeButton").GetComponent<UIButton>().Hide(true);
        StartCoroutine(globalDataModel.prepareDataToReturnHome());
    }

}
