using Xunit;

public class StartUpTests
{
	[Fact]
	public void TheAppComesUpSignsInAndShowsTheNewsOnTheMap()
	{
		TestGame.Start();

		Assert.Equal("Map", UnityEngine.Application.loadedLevelName);
		Assert.True(GameSparks.Core.GS.Authenticated);
		Assert.True(HandShakeManager.shared.didReceiveHandShake);
		Assert.IsType<NewsPopup>(TestGame.Top());
	}
}
