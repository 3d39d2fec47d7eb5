/// <summary>
/// Coordinates what happens when a player taps a garden plot: it finds the plot and its farm, opens
/// the panel or popup that fits the plot's state, and then carries out whichever follow-up the
/// panel calls back with (plant, water, harvest, sell, or send as a bouquet gift).
/// HandleGardenPlotAction must run first, because it stores the tapped plot in _targetObject, which
/// every per-plot handler reads. One shared instance is created lazily and looks up the global data
/// model and Facebook connector in the scene on construction. While a bouquet gift request is in
/// flight, a pending-action message blocks new plot taps until BouquetSentHandler clears it.
/// </summary>
public class PlantAndHarvestController : System.IDisposable
{
    private const string GARDENING_UI = "gardeningUI";
    private const string GIFT_CATALOG = "giftCatalog";
    private const string STORE_ITEMS = "storeItems";

    /// <summary>
    /// Only the instance getter assigns this; Dispose resets it to null so the next access builds a
    /// fresh controller.
    /// </summary>
    private static PlantAndHarvestController _instance;

    private bool _initialized;

    //member var for caching off updated list prior to sending to catalog.
    private System.Collections.Generic.List<GiftItem> _bouquetGifts;
    /// <summary>
    /// The plot GameObject from the most recent accepted tap; the plant, water, harvest, sell and
    /// bouquet handlers and BouquetSentHandler all act on it, so it must be set before any of them
    /// runs.
    /// </summary>
    private UnityEngine.GameObject _targetObject;

    protected GlobalDataModel _globalDataModel;
    protected BraveBexFacebookConnector _fbConnector;

    /// <summary>
    /// Stored at send time so BouquetSentHandler, which only receives an error code, knows which
    /// friend to address the Facebook request to.
    /// </summary>
    private BraveBexFacebookUser _lastFriendGiftSentTo;

    // string to hold currently active pending action message.
    private string _lockedForPendingActionMessage = string.Empty;

    #region Construction and Initialization
    public PlantAndHarvestController()
    {
        // The constructor never assigns _instance itself, so this check only fires when a
        // controller is built directly after the getter has already created one; it logs and still
        // builds the second instance.
        if (_instance != null)
        {
            UnityEngine.Debug.LogError("ERROR: PlantAndHarvestController instantiated more than once.  Its a singleton!");
        }

        _initialized = false;
        Init();
    }

    public static PlantAndHarvestController instance
    {
        get
        {
            // The first access runs the constructor and so Init, which looks up the data model
            // objects in the scene at that moment.
            if (_instance == null) { _instance = new PlantAndHarvestController(); }
            return _instance;
        }
    }

    /// <summary>
    /// Drops the cached gifts, scene references and pending lock, and clears the singleton, so a
    /// later instance access re-runs Init against the current scene.
    /// </summary>
    public void Dispose()
    {
        if (_bouquetGifts != null)
        {
            _bouquetGifts.Clear();
        }
        _bouquetGifts = null;
        _targetObject = null;
        _globalDataModel = null;
        _fbConnector = null;
        _initialized = false;
        _lockedForPendingActionMessage = string.Empty;
        _instance = null;
    }

    public void Init()
    {
        // A repeat call only warns; the lookups below skip any field that is already set, so
        // re-running does not search the scene again for those objects.
        if (_initialized)
        {
            UnityEngine.Debug.LogWarning("PlantAndHarvestController already initialized, should not happen again.  not preventing it.");
        }
        if (_globalDataModel == null)
        {
            // Found by its hierarchy path under the Data Model root, so renaming or moving that
            // object in the scene breaks this lookup.
            _globalDataModel = UnityEngine.GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
        }
        if (_globalDataModel == null)
        {
            UnityEngine.Debug.LogError("GlobalDataModel not set and not found.");
        }

        if (_fbConnector == null)
        {
            _fbConnector = UnityEngine.GameObject.Find("Data Model/BraveBexFacebookConnector").GetComponent<BraveBexFacebookConnector>();
        }
        if (_fbConnector == null)
        {
            UnityEngine.Debug.LogError("BraveBexFacebookConnector not found.");
        }

        _initialized = true;
    }
    #endregion

    #region Game Logic Handling Methods

    /// <summary>
    /// Entry point for a plot tap. The plot's parent must hold the GardenFarm, whose GardenID
    /// together with the plot's Position identifies the plot in GardenPlotManager. While a gift
    /// send is pending, the tap only shows the lock message. Otherwise the plot becomes the target
    /// for the follow-up handlers, and the panel chosen by the plot's state is opened.
    /// </summary>
    public void HandleGardenPlotAction( UnityEngine.GameObject i_gardenPlotGO )
    {
        if ( i_gardenPlotGO == null ) 
        { 
            UnityEngine.Debug.LogError( "Null GameObject passed to HandleGardenPlotAction.  stopping" );
            return;
        }

        GardenFarm gardenFarm = i_gardenPlotGO.transform.parent.GetComponent<GardenFarm>();
        if ( gardenFarm == null )
        {
            // Builds a diagnostic naming the tapped object and its parent, to help trace a plot
            // that sits outside a farm.
            string errMsg = "Could not find garden farm from garden plot.";
            if ( i_gardenPlotGO != null )
            {
                errMsg = errMsg + "  passedGOname: " + i_gardenPlotGO.name;

                if ( i_gardenPlotGO.transform != null && i_gardenPlotGO.transform.parent != null )
                {
                    errMsg = errMsg + "   parentXForm: " + i_gardenPlotGO.transform.parent.name;
                }
                else
                {
                    errMsg = errMsg + "   parentXForm: NULL";
                }
            }

            errMsg = errMsg + "   ... stopping";
            UnityEngine.Debug.LogError( errMsg );
            return;
        }

        GardenPlot plotComponent = i_gardenPlotGO.GetComponent<GardenPlot>();
        if ( plotComponent == null )
        {
            UnityEngine.Debug.LogError( "Could not find GardenPlot component on passed gardenplot GameObject.  stopping." );
            return;
        }

        long gardenId = gardenFarm.GardenID;
        int position = plotComponent.Position;
        // Registers the plot with the manager on its first tap; for example, the plot at position
        // 3 of garden 12 is created and stored the first time it is tapped and is found on later
        // taps.
        GardenPlot plot = GardenPlotManager.Instance.GetPlotByGardenIDandPosition( gardenId, position );
        if ( plot == null )
        {
            // must not be in collection yet... create and stash it in the collection
            plot = GardenPlotManager.Instance.CreateAndAddNewPlot( plotComponent, gardenId, position );
        }

        PlantSeedType plantSeedType = null;

        // Resolves the seed type from the plot's type ID for every non-empty state; Empty leaves
        // it null, and the Empty branch below never reads it.
        switch ( plotComponent.PlotState )
        {
            case GardenPlot.State.Empty:
                {
                    // plant a seed in it... using garden plot panel
                    plantSeedType = null;
                    break;
                }
            case GardenPlot.State.Planted:
                {
                    plantSeedType = PlantSeedType.getPlantByTypeId(plotComponent.PlotType.typeID);
                    break;
                }
            case GardenPlot.State.Seedling:
                {
                    plantSeedType = PlantSeedType.getPlantByTypeId(plotComponent.PlotType.typeID);
                    break;
                }
            case GardenPlot.State.Grown:
                {
                    plantSeedType = PlantSeedType.getPlantByTypeId(plotComponent.PlotType.typeID);
                    break;
                }
            case GardenPlot.State.VegetableWilted:
                {
                    plantSeedType = PlantSeedType.getPlantByTypeId(plotComponent.PlotType.typeID);
                    break;
                }
            case GardenPlot.State.FlowerWilted:
                {
                    plantSeedType = PlantSeedType.getPlantByTypeId(plotComponent.PlotType.typeID);
                    break;
                }
        }

        // Checked before _targetObject is replaced, so a pending bouquet keeps its target plot
        // until BouquetSentHandler has used and cleared it.
        if (_lockedForPendingActionMessage != string.Empty)
        {
            EZGUIController.AddPopup("Action Pending", _lockedForPendingActionMessage);
            return;
        }
        _targetObject = i_gardenPlotGO;
        string popup_title = string.Empty;
        string popup_message = string.Empty;
        PlantActionPanel currentPlantActionPanel = null;

        switch ( plotComponent.PlotState )
        {
            case GardenPlot.State.Empty:
                {
                    // The seed panels take over from here; a seed confirmed in SeedSelectionPanel
                    // comes back through HandlePlantSeedInPlot.
                    UIPanelManager.instance.BringIn( "SeedTypeSelectionPanel" );
                    break;
                }
            case GardenPlot.State.Planted:
            case GardenPlot.State.Seedling:
                {
                    popup_title = "Still Growin'!";
                    // Shows only the remaining growth time reported by the plot; no panel opens
                    // and no state changes.
                    popup_message = "\n\n\nThis " + plotComponent.PlotType.name + " will be finished growing in:\n\n" + plotComponent.WaitTimeForGrowth;
                    EZGUIController.AddPopup(popup_title, popup_message);
                    break;
                }
            case GardenPlot.State.Grown:
                {
                    if ( plantSeedType.category == PlantSeedType.CATEGORY_VEGETABLE )
                    {
                        UIPanelManager.instance.BringIn( "HarvestOrSellPanel" );
                    }
                    else if ( plantSeedType.category == PlantSeedType.CATEGORY_FLOWER )
                    {
                        UIPanelManager.instance.BringIn( "SendOrSellPanel" );
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("ERROR: Could not determine the grown plant type in the clicked plot.  Not doing anything");
                        // This break leaves the whole switch, so no panel is opened or initialised
                        // for an unknown category.
                        break;
                    }

                    // Read right after BringIn so that CurrentPanel is the panel just opened; a
                    // panel that is not a PlantActionPanel is left uninitialised.
                    currentPlantActionPanel = UIPanelManager.instance.CurrentPanel as PlantActionPanel;
                    if ( currentPlantActionPanel != null )
                    {
                        currentPlantActionPanel.InitForType( plantSeedType );
                    }

                    break;
                }
            case GardenPlot.State.VegetableWilted:
            case GardenPlot.State.FlowerWilted:
                {
                    // Both wilted states choose their panel from the seed category, not from which
                    // wilted state was reported.
                    if ( plantSeedType.category == PlantSeedType.CATEGORY_FLOWER )
                    {
                        UIPanelManager.instance.BringIn( "FlowerMaintenancePanel" );
                    }
                    else if ( plantSeedType.category == PlantSeedType.CATEGORY_VEGETABLE )
                    {
                        UIPanelManager.instance.BringIn( "VegetableMaintenancePanel" );
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("ERROR: Could not determine the withered plant type in the clicked plot.  Not doing anything");
                        break;
                    }
                    currentPlantActionPanel = UIPanelManager.instance.CurrentPanel as PlantActionPanel;
                    if ( currentPlantActionPanel != null )
                    {
                        currentPlantActionPanel.InitForType( plantSeedType );
                    }
                    break;
                }
            default:
                {
                    UnityEngine.Debug.LogError( "ERROR: garden plot is in an invalid state" );
                    break;
                }
        }
    }

    /// <summary>
    /// Plants the confirmed seed in the plot from the last accepted tap. No money is taken here:
    /// SeedSelectionPanel.ConfirmHandler spends the seed price right after this call returns.
    /// </summary>
    public void HandlePlantSeedInPlot( PlantSeedType seedType )
    {
        GardenPlot gardenPlot = _targetObject.GetComponent<GardenPlot>();
        if (gardenPlot == null)
        {
            UnityEngine.Debug.LogError("Error: Plot Not Found in HandlePlantSeedInPlot -- it should exist by now.  Stopping.");
            return;
        }

        gardenPlot.PlantSeed(seedType, true);

        // The event name carries the seed name; for example, a seed named Carrot logs
        // gardeningPurchaseCarrot.
        GATrackingSingleton.GenericEvent("gardeningPurchase" + seedType.name);

        UIPanelManager.instance.Dismiss(); 
    } // end method - HandlePlantSeedInPlot()

    /// <summary>
    /// Revives only the target plot; if the target has no GardenPlot, nothing is tracked and the
    /// panel stays open.
    /// </summary>
    public void HandleWaterPlantInPlot()
    {
        GardenPlot gardenPlot = _targetObject.GetComponent<GardenPlot>();

        if (gardenPlot != null)
        {
            gardenPlot.WaterPlot(true);
            if (gardenPlot.PlotType.category == PlantSeedType.CATEGORY_FLOWER)
            {
                GATrackingSingleton.GenericEvent("gardeningMaintenanceWaterOneFlower");
            }
            else if (gardenPlot.PlotType.category == PlantSeedType.CATEGORY_VEGETABLE)
            {
                GATrackingSingleton.GenericEvent("gardeningMaintenanceReviveOneVegetable");
            }
            UIPanelManager.instance.Dismiss();
        }
    } // end method - HandleWaterPlantInPlot()

    /// <summary>
    /// Adds the plant's foodValue to the household and empties the plot; for example, a foodValue
    /// of 5 raises food by 5. The panel is dismissed whether or not a plot was found.
    /// </summary>
    public void HandleHarvestPlantInPlot()
    {
        GardenPlot gardenPlot = _targetObject.GetComponent<GardenPlot>();

        if (gardenPlot != null)
        {
            int foodValue = gardenPlot.PlotType.foodValue;
            _globalDataModel.YourHousehold.AddFood(foodValue);

            EZGUIController.AddPopup("Homegrown Goodness!", "\n\n\nYou just harvested your " + gardenPlot.PlotType.name + " for " + foodValue + " food.");
            GATrackingSingleton.GenericEvent("gardeningHarvest");

            gardenPlot.ClearPlot(true);
        }

        UIPanelManager.instance.Dismiss();
    } // end method - HandleHarvestPlantInPlot()

    /// <summary>
    /// Acts on every wilted flower the manager tracks, not only the target plot.
    /// </summary>
    public void HandleWaterAllFlowers()
    {
        GardenPlotManager.Instance.WaterAllWiltedFlowers();
        GATrackingSingleton.GenericEvent("gardeningMaintenanceWaterAllFlowers");
        UIPanelManager.instance.Dismiss();
    }

    public void HandleWaterAllVegetables()
    {
        GardenPlotManager.Instance.WaterAllWiltedVegetables();
        GATrackingSingleton.GenericEvent("gardeningMaintenanceReviveAllVegetables");
        UIPanelManager.instance.Dismiss();
    }

    /// <summary>
    /// Shows the sale, empties the plot and credits the plant's saleValue to the bank balance; for
    /// example, a saleValue of 40 shows "for 40." and adds 40.
    /// </summary>
    public void HandleSellMaturePlant()
    {
        GardenPlot gardenPlot = _targetObject.GetComponent<GardenPlot>();

        if (gardenPlot != null)
        {
            int saleValue = gardenPlot.PlotType.saleValue;

            EZGUIController.AddPopup("SOLD", "\n\n\nYou sold a " + gardenPlot.PlotType.name + " for " + saleValue + ".");
            if (gardenPlot.PlotType.category == PlantSeedType.CATEGORY_FLOWER)
            {
                GATrackingSingleton.GenericEvent("gardeningSaleFlower");
            }
            else if (gardenPlot.PlotType.category == PlantSeedType.CATEGORY_VEGETABLE)
            {
                GATrackingSingleton.GenericEvent("gardeningSaleVegetable");
            }
            gardenPlot.ClearPlot(true);

            _globalDataModel.YourHousehold.AddToBankBalance(saleValue);
        }
        UIPanelManager.instance.Dismiss(); 
    } // end method - HandleSellMaturePlant()

    /// <summary>
    /// Opens the friend picker with resultHandler as the callback for the chosen friend; without a
    /// Facebook connection, a popup asks the player to connect instead.
    /// </summary>
    public void HandleSelectFriend( LaunchFriendBoxAction resultHandler, 
                                    string introTitle = "", 
                                    string introText = "" )
    {
        if ( _globalDataModel.FBConnected )
        {
            UIPanelManager.instance.BringIn( "FriendsPanel" );

            FriendsPanel fp = UIPanelManager.instance.CurrentPanel as FriendsPanel;
            if ( fp != null )
            {
                // The coroutine is started on the panel because this controller is a plain class
                // rather than a MonoBehaviour, so it has no StartCoroutine of its own.
                fp.StartCoroutine( fp.SetupForFriendSelection( resultHandler, introTitle, introText ) );
            }
        }
        else
        {
            string titleText = "Oops";
            string payloadText = "\n\n\nPlease first connect with facebook\nto activate social features.";
            EZGUIController.AddPopup(titleText, payloadText);
        }
    } // end method - HandleSelectFriend()

    // send a bouquet made of what is currently growing in the current GardenPlot (xmlgiftcatalog wont support GiftItems updated here)
    public void HandleBouquetSend( BraveBexFacebookUser friend )
    {
        // Needs both the target plot and a friend; if either is missing, nothing is sent and only
        // the panel is dismissed.
        GardenPlot plot = _targetObject.GetComponent<GardenPlot>();
        if ( plot != null && friend != null )
        {
            if (_bouquetGifts == null)
            {
                // Filled once from the catalog with every gift whose name contains Bouquet, then
                // reused for later sends and by BouquetSentHandler.
                _bouquetGifts = XMLGiftCatalogProvider.giftItems.FindAll(gift => gift.name.Contains("Bouquet"));
            }

            GiftItem bouquet = null;
            // Picks the first cached bouquet whose name contains the plant's name; for example, a
            // plant named Rose matches a gift named Rose Bouquet.
            foreach (GiftItem gift in _bouquetGifts) //check local dict first
            {      
                if ( gift.name.Contains( plot.PlotType.name ) )
                {
                    bouquet = gift;
                    break;
                }
            }
            if (bouquet == null)
            {
                UnityEngine.Debug.LogError("Error: Bouquet gift not found");
                UIPanelManager.instance.Dismiss();
                return;
            }

            // The friend is stored before sending so the callback can address the Facebook
            // request.
            _lastFriendGiftSentTo = friend;
            _globalDataModel.SendGift( _globalDataModel.BuildSendGiftInput( bouquet, friend ), BouquetSentHandler );
            // Until BouquetSentHandler runs, HandleGardenPlotAction shows this text instead of
            // acting on taps.
            _lockedForPendingActionMessage = "\n\nPlease wait a moment for the last action to complete.";
        }
        UIPanelManager.instance.Dismiss();
    } // end method - HandleBouquetSend()

    /// <summary>
    /// Callback for SendGift, where zero means success. On success it reports the send, advances
    /// the sent-gift quest, clears the target plot and sends a Facebook request to the stored
    /// friend carrying the bouquet's fbid. Any other value is cast to the web-service error enum
    /// and shown with its text.
    /// </summary>
    protected void BouquetSentHandler(int errorVal)
    {
        if (errorVal == 0)
        {
            EZGUIController.AddPopup("Send a Gift", "Your gift has been sent.");
            GATrackingSingleton.GenericEvent("facebookGiftSent");
            QuestManager.instance.HandleQuestRelatedAction(QuestManager.QuestTracker.sentFriendGift);
            GATrackingSingleton.GenericEvent("gardeningSendBouquet");

            int giftCost = 0;
            string fbid = null;
            string name = null;

            GardenPlot plot = _targetObject.GetComponent<GardenPlot>();
            if (plot != null)
            {
                // Finds the bouquet again with the same name-contains rule as HandleBouquetSend to
                // get its price, fbid and name, since the callback only receives an error code.
                foreach (GiftItem gift in _bouquetGifts) //check local dict first
                {
                    if (gift.name.Contains(plot.PlotType.name))
                    {
                        giftCost = gift.price;
                        fbid = gift.fbid;
                        name = gift.name;
                        break;
                    }
                }
                plot.ClearPlot(true);
            }

            // giftCost stays 0 if no bouquet matched or the target had no GardenPlot.
            OCTrackingSingleton.GenericEvent(new string[] { "event35", "event8" }, "iBraveBex:Gift Sent", string.Empty, ";;;;event35=", giftCost);
            if (_fbConnector != null) //fb
            {
                // The message names the sender using the connector's own user and includes the
                // gift name found above.
                BraveBexFacebookUser you = _fbConnector.You;
                _fbConnector.SendRequest("Send Gift", "Hey!  Your friend " + you.first_name + " " + you.last_name + " sent you a " + name + " from iBRAVEBEX.  Go to http://www.gardengame.example to try it out!", _lastFriendGiftSentTo.uidStr, fbid);
            }
        }
        else
        {
            EZGUIController.AddPopup(
                    "Oops",
                    "There was a problem sending your gift.\n The " + BraveBexMobile.WebServices.Enums.eBraveBexErrorLookup.eBraveBexErrorToString((BraveBexMobile.WebServices.Enums.eBraveBexError) errorVal) + ".  ErrorCode: " + errorVal
            );
        }

        // Runs on both success and failure, so a failed send also lifts the plot lock.
        _lockedForPendingActionMessage = string.Empty;
    } // end method - BouquetSentHandler()

    #endregion

} // end class - PlantAndHarvestController
