/// <summary>
/// Lets the player buy a seed for the targeted plot. Init writes each configured seed's price into
/// its label. A purchase button is matched to a seed type by its name; if the player can afford it,
/// the seed is remembered and a NO/YES confirm popup appears. On YES the popup is dismissed, the
/// controller plants the remembered seed, and the price is then spent.
/// </summary>
public class SeedSelectionPanel : AFUIPanel
{
    #region Members

    [UnityEngine.SerializeField]
    private SeedInfo[]          _seedInfo;

    private PlantSeedType       _lastClickedSeedType;

    #endregion

    #region Methods

    public override void Init()
    {
        base.Init();

        // Screens with a width-to-height ratio under 1.4, such as 4:3 at about 1.33, scale the
        // panel to 80%.
        if (UnityEngine.Camera.main.aspect < 1.4f)
        {
            //squishy resolution, squish UI
            transform.localScale *= 0.8f;
        }

        SeedSelectionPanel.SeedInfo si = null;
        PlantSeedType pst = null;
        for (int i = 0; i < _seedInfo.Length; ++i)
        {
            si = _seedInfo[i];
            // SeedInfo.name must match a plant name; an entry with no match keeps whatever price
            // text it already had.
            pst = PlantSeedType.getPlantByName(si.name);
            if (pst != null)
            {
                si.priceText.Text = BraveBexUtils.PrettyPrintInt(pst.price);
            }
        }
    } // end method - Init()

    public override void OnBringIn()
    {
        base.OnBringIn();
        // Forgets the seed picked during a previous opening of the panel.
        _lastClickedSeedType = null;
    } // end method - OnBringIn()

    public override void OnDismiss()
    {
        base.OnDismiss();
    } // end method - OnDismiss()

    #endregion

    #region Input Handling Methods

    protected override void ButtonPressed(ref POINTER_INFO ptr)
    {
        POINTER_INFO.INPUT_EVENT evt = ptr.evt;
        if (evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        UIButton b = ptr.targetObj as UIButton;

        if ((b == null) || (!b.enabled))
        {
            return;
        }

        // Button names must be the seed name followed by PurchaseButton; for example,
        // CarrotPurchaseButton looks up Carrot.
        string buttonPressed = b.name.Replace("PurchaseButton", string.Empty);

        // purchase button was pressed... pull up confirm message and set up 'buy' handler to purchase the seed

        PlantSeedType pst = PlantSeedType.getPlantByName( buttonPressed );
        if ( pst != null )
        {
            if (globalDataModel.YourHousehold.CanAffordToSpend(pst.price))
            {
                _lastClickedSeedType = pst;

                string titleText = "ARE YOU SURE?";
                string bodyText = "\n\n\nSpend " + pst.price + " to plant a\n\n" + pst.name + " seed?";

                // The empty middle label hides the centre button, leaving NO on the left and YES
                // on the right, and the three handlers line up with those slots.
                EZGUIController.AddPopup(titleText,
                                         bodyText,
                                         new string[] { "NO", string.Empty, "YES" }, 
                                         new EZInputDelegate[] { CancelHandler, null, ConfirmHandler }
                );
            }
            else
            {
                EZGUIController.AddPopup("SORRY", "\n\n\nYou can't afford to plant this right now.");
            }
        }
    } // end methodButtonPressed()

    protected void ConfirmHandler(ref POINTER_INFO ptr)
    {
        POINTER_INFO.INPUT_EVENT evt = ptr.evt;
        if (evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        UIButton b = ptr.targetObj as UIButton;

        if ((b == null) || (!b.enabled))
        {
            return;
        }

        popupPanel.Dismiss();

        // Plants first and then spends the stored price; affordability was checked when the
        // purchase button was tapped, not here.
        PlantAndHarvestController.instance.HandlePlantSeedInPlot( _lastClickedSeedType );
        globalDataModel.YourHousehold.SpendMoney( _lastClickedSeedType.price );

    } // end method - ConfirmHandler()

    #endregion

    #region SeedInfo Data class

    /// <summary>
    /// A per-seed group of widgets assigned in the inspector; Init reads only name and priceText.
    /// </summary>
    [System.Serializable]
    public class SeedInfo
    {
        public string name;
        public PackedSprite tray;
        public PackedSprite seed_icon;
        public PackedSprite coins_icon;
        public SpriteText nameText;
        public SpriteText priceText;
        public UIButton purchaseButton;

        public SeedInfo()
        {
            name = string.Empty;
            tray = null;
            seed_icon = null;
            coins_icon = null;
            nameText = null;
            priceText = null;
            purchaseButton = null;
        }
    } // end sub-class - SeedInfo

    #endregion
} // end class - SeedSelectionPanel
