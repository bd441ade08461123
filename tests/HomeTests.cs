using UnityEngine;
using Xunit;

public class HomeTests
{
	[Fact]
	public void StartLoadsHomeAppliesSoundAndTracks()
	{
		using (var s = new Session())
		{
			Assert.Equal("home", Host.scene);
			Assert.Contains("label title: Reversi 2", s.Show());
			Assert.True(s.Logged("track /YAR_version_1/Home"));
			Assert.True(s.Logged("showPromo"));
			Assert.True(s.Logged("track ABTesting/group"));
			Assert.True(AndroidPlugin.GameServices.isSignedIn());
			Assert.Empty(s.Errors());
		}
	}
}
