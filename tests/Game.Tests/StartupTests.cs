using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartupTests : GameTest
	{
		[Fact]
		public void BootingLoadingReachesLoginCreateAndHidesThePreloadScreen()
		{
			PlayerHost.Wait(1);

			Assert.Equal(LoadManager.LoadState.LOAD_STATE_LOGIN_CREATE, LoadManager.Instance.loadState);
			Assert.Equal("LoginCreate", Application.loadedLevelName);
			Assert.Null(GameObject.Find("PreloadScreen"));
			Assert.NotNull(GameObject.Find("Loader"));
		}

		[Fact]
		public void BringingInAPanelByNameLoadsItThroughItsStubAndTheNextOneUnloadsIt()
		{
			PlayerHost.Wait(1);

			UIPanelManager.instance.BringIn("LoginPanel");
			PlayerHost.Frame();
			Assert.NotNull(GameObject.Find("LoginCreateGUI/LoginPanel/LoginPanel"));

			UIPanelManager.instance.BringIn("CreateAccountPanel");
			PlayerHost.Frame();
			Assert.Null(GameObject.Find("LoginCreateGUI/LoginPanel/LoginPanel"));
			Assert.NotNull(GameObject.Find("LoginCreateGUI/CreateAccountPanel/CreateAccountPanel"));
			Assert.Contains("panel: LoginCreateGUI -> CreateAccountPanel", Show());
		}
	}
}
