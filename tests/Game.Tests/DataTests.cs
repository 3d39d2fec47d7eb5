using System;
using System.Collections.Generic;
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

		private static XMLNode Read(string xml)
		{
			return new XMLReader().read(xml);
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
		public void LookupsByNameUidAndCategoryReturnTheDataFilesEntries()
		{
			PlayerHost.Wait(1);

			HouseholdItemDefinition tv = XMLData.houseHoldItems["AFItem_Electronics_Flat_Screen_TV"];
			Assert.Equal(410026, tv.uid);
			Assert.Equal("watch_tv", tv.clickAction);
			InsuranceType home = InsuranceType.getTypeByName("homeInsurance");
			Assert.Equal(480004, home.uid);
			Assert.Same(home, InsuranceType.getTypeByUID(480004));
			Assert.Same(home, DisasterType.getTypeByName("fire").insuranceType);
			Assert.Same(DisasterType.FIRE, DisasterType.getTypeByID(520008));
			Assert.Same(TimedActionType.PAY_INSURANCE, TimedActionType.getActionByTypeId(8));
			Assert.Equal(4, CareerManager.GetCareerByName("Fashion").id);
			StoreItem storeTv = XMLStoreItemProvider.findItemByUID(410026);
			Assert.Equal("Flat Screen TV", storeTv.name);
			Assert.Equal("Electronics", storeTv.catagory);
			Assert.Equal("Modern House", XMLStoreItemProvider.findRealEstateItemByHouseType(2).name);
			Assert.Equal("Canopy Bed", XMLGiftCatalogProvider.FindItemByUID(410014).name);
			string served = null;
			Loader.RequestTextAsset("AHouseType", text => served = text);
			Assert.Contains("Victorian House", served);
		}

		[Fact]
		public void UnknownNamesAndUidsFindNothingAndAnUnknownAssetIsLoggedWithoutAnswer()
		{
			PlayerHost.Wait(1);

			Assert.Null(InsuranceType.getTypeByName("nope"));
			Assert.Null(DisasterType.getTypeByName("nope"));
			Assert.Null(TimedActionType.getActionByName("nope"));
			Assert.Null(TimedActionType.getActionByTypeId(0));
			Assert.Null(CareerManager.GetCareerByName("nope"));
			Assert.Null(CareerManager.GetCareerById(-1));
			Assert.Null(XMLStoreItemProvider.findItemByUID(1));
			Assert.Null(XMLGiftCatalogProvider.FindItemByUID(1));
			bool answered = false;
			Loader.RequestTextAsset("NoSuchAsset", text => answered = true);
			Assert.False(answered);
			Assert.Equal(1, PlayerHost.ErrorCount);
		}

		[Fact]
		public void MissingOrOutOfRangeAttributesDoWhatTheParsersSay()
		{
			PlayerHost.Wait(1);

			// A house without an id goes to slot 0; an id past the four styles throws.
			HouseType.Init(Read("<houses><house name='Shed'/></houses>").children[0]);
			Assert.Equal("Shed", HouseType.allTypes[0].name);
			Assert.Throws<IndexOutOfRangeException>(() => HouseType.Init(Read("<houses><house id='7'/></houses>").children[0]));
			// An insurance read without its paymentInterval throws; an unknown one is skipped.
			XMLNode insurances = Read("<i><insurance name='carInsurance' uid='1' payment='5' displayName='Car' deductable='0'/></i>").children[0];
			Assert.Throws<KeyNotFoundException>(() => InsuranceType.initFromXML(insurances.children));
			InsuranceType.initFromXML(Read("<i><insurance name='spaceInsurance'/></i>").children[0].children);
			Assert.Null(InsuranceType.getTypeByName("spaceInsurance"));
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
