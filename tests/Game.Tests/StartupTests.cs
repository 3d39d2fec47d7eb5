/*
 * Checks that booting the hosted game fills its static catalogues and settings and stops at the
 * login screen. It also checks that a panel brought in by name is loaded under its stub in
 * LoginCreateGUI and unloaded when the next panel is brought in. The first test reads the tables
 * and the UI dump; the second inspects scene paths after each frame.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartupTests : GameTest
	{
		[Fact]
		public void BootingLoadingFillsTheDataAndReachesTheLoginPanel()
		{
			// A second boot, as a restart does: the catalogues are built again, not added to.
			PlayerHost.Boot();
			// One second lets the load steps run until the load state reaches login creation.
			PlayerHost.Wait(1);

			Assert.Equal(LoadManager.LoadState.LOAD_STATE_LOGIN_CREATE, LoadManager.Instance.loadState);
			Assert.Null(GameObject.Find("PreloadScreen"));
			Assert.NotNull(GameObject.Find("Loader"));
			Assert.True(GameObject.Find("AssetLoader").GetComponent<BraveBexLoader>().IsReady);
			Assert.Equal(60, Settings.MAX_ITEM_COUNT);
			Assert.Equal(6, Settings.CAREER_NUM);
			Assert.Equal(1f, Settings.TIME_FACTOR);
			Assert.True(XMLData.houseHoldItems.Count > 0);
			Assert.Equal((int)TileGrid.FloorType.INSIDE, XMLData.floorAndDirtTypes["AFMaterials_Floor_Wood"]);
			Assert.True(XMLStoreItemProvider.IsDataReady());
			// Assert.Single would see two entries if the second boot appended to the gift
			// catalogue instead of rebuilding it.
			Assert.Single(XMLGiftCatalogProvider.giftItems, g => g.uid == 410014);
			Assert.Equal("Cape Style House", HouseType.allTypes[(int)HouseType.eHouseType.CAPE].name);
			Assert.Equal("Art", CareerManager.GetCareerById(5).name);
			// 14400000 ms is four hours, the wait TimeTests relies on after a work shift.
			Assert.Equal(14400000f, TimedActionType.WAITING_TO_WORK.waitTime);
			Assert.Equal(5, ActionBonusType.BUY_PET.value);
			Assert.Equal(60, InsuranceType.HOME_INSURANCE.payment);
			Assert.Equal(500, DisasterType.FIRE.repairCost);
			Assert.Equal(70, WeatherType.allTypes["Sunny"].minTemp);
			Assert.Equal(100, PositiveEventType.HAPPY_BIRTHDAY.value);
			Assert.Equal(20, PlantSeedType.CARROT.saleValue);
			Assert.Equal(2, DrivingDestinationType.SUPER_MARKET.positives);
			string shown = Run("show");
			Assert.Contains("panel: LoginCreateGUI -> LoginPanel", shown);
			Assert.Contains("LoginPanel/Title: Welcome!", shown);
			Assert.DoesNotContain("PopupPanel", shown);
			Assert.Equal(0, PlayerHost.ErrorCount);
		}

		[Fact]
		public void BringingInAPanelByNameLoadsItThroughItsStubAndTheNextOneUnloadsIt()
		{
			PlayerHost.Wait(1);

			UIPanelManager.instance.BringIn("LoginPanel");
			// The panel is loaded only on the next frame, as a child with its own name under the
			// stub of the same name.
			PlayerHost.Frame();
			Assert.NotNull(GameObject.Find("LoginCreateGUI/LoginPanel/LoginPanel"));

			UIPanelManager.instance.BringIn("CreateAccountPanel");
			PlayerHost.Frame();
			// Bringing in CreateAccountPanel removes LoginPanel's loaded instance, so its path no
			// longer resolves.
			Assert.Null(GameObject.Find("LoginCreateGUI/LoginPanel/LoginPanel"));
			Assert.NotNull(GameObject.Find("LoginCreateGUI/CreateAccountPanel/CreateAccountPanel"));
			Assert.Contains("panel: LoginCreateGUI -> CreateAccountPanel", Show());
		}
	}
}
