using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DataTests : GameTest
	{
		private static BraveBexLoader Loader
		{
			get { return GameObject.Find("AssetLoader").GetComponent<BraveBexLoader>(); }
		}

		[Fact]
		public void BootingLoadingMakesTheLoaderReadyAndFillsTheDataAndEveryTypeTable()
		{
			// A second boot, as a restart does: the catalogues are built again, not added to.
			PlayerHost.Boot();
			PlayerHost.Wait(1);

			Assert.True(Loader.IsReady);
			Assert.False(Loader.DidLoadFail);
			Assert.Equal(0, PlayerHost.ErrorCount);
			Assert.Equal(60, Settings.MAX_ITEM_COUNT);
			Assert.Equal(6, Settings.CAREER_NUM);
			Assert.Equal(1f, Settings.TIME_FACTOR);
			Assert.True(XMLData.houseHoldItems.Count > 0);
			Assert.Equal((int)TileGrid.FloorType.INSIDE, XMLData.floorAndDirtTypes["AFMaterials_Floor_Wood"]);
			Assert.True(XMLStoreItemProvider.IsDataReady());
			Assert.Single(XMLGiftCatalogProvider.giftItems, g => g.uid == 410014);
			Assert.Equal("Cape Style House", HouseType.allTypes[(int)HouseType.eHouseType.CAPE].name);
			Assert.Equal("Art", CareerManager.GetCareerById(5).name);
			Assert.Equal(14400000f, TimedActionType.WAITING_TO_WORK.waitTime);
			Assert.Equal(5, ActionBonusType.BUY_PET.value);
			Assert.Equal(60, InsuranceType.HOME_INSURANCE.payment);
			Assert.Equal(500, DisasterType.FIRE.repairCost);
			Assert.Equal(70, WeatherType.allTypes["Sunny"].minTemp);
			Assert.Equal(100, PositiveEventType.HAPPY_BIRTHDAY.value);
			Assert.Equal(20, PlantSeedType.CARROT.saleValue);
			Assert.Equal(2, DrivingDestinationType.SUPER_MARKET.positives);
		}

		[Fact]
		public void AnInitialLoadMissingAnAssetFailsOnEachTryUntilTheAssetsArePresentThenIsReadyOnce()
		{
			PlayerHost.Wait(1);
			BraveBexLoader loader = new GameObject("OtherLoader").AddComponent<BraveBexLoader>();
			FieldInfo assets = typeof(BraveBexLoader).GetField("_initialTextAssets", BindingFlags.NonPublic | BindingFlags.Instance);
			assets.SetValue(loader, new string[] { "Settings", "Missing" });
			int failed = 0, ready = 0;
			loader.InitialLoadFailed += () => failed++;
			loader.Ready += () => ready++;

			PlayerHost.Frame();
			Assert.True(loader.DidLoadFail);
			Assert.Equal(1, failed);
			loader.RetryInitialLoad();
			Assert.Equal(2, failed);
			Assert.False(loader.IsReady);

			assets.SetValue(loader, new string[] { "Settings" });
			loader.RetryInitialLoad();
			loader.RetryInitialLoad();
			Assert.True(loader.IsReady);
			Assert.False(loader.DidLoadFail);
			Assert.Equal(1, ready);
		}
	}
}
