/*
 * Drives a second loader through a failed initial load and its retries: each try with an absent
 * asset raises InitialLoadFailed, and once the list holds only present assets the loader turns
 * ready and raises Ready only once.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DataTests : GameTest
	{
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
			// A retry made while the loader is already ready must not raise Ready a second time.
			loader.RetryInitialLoad();
			Assert.True(loader.IsReady);
			Assert.False(loader.DidLoadFail);
			Assert.Equal(1, ready);
		}
	}
}
