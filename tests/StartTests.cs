/*
 * Checks a plain start: the loading screen, then the play scene with its first-journey toast and
 * how-to text, and a walk to 12 scoring 12 with no exception printed.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void StartUpShowsLoadingThenThePlaySceneWithToastAndHowTo()
	{
		Game.Start();
		Assert.Contains("Loading: LOADING.. \n", Game.Run("wait 0.5", "look"));
		string scene = Game.Run("wait 4.5", "look");
		Assert.Contains("First journey of Mommy Long Legs", scene);
		Assert.Contains("Tap on screen to change leg, try to walk as far as possible.", scene);
		string walked = Game.Run("click Next", "click TapArea", "move Char 12 2", "wait 1", "look");
		Assert.Contains("UI/HUD/Score: 12", walked);
		Assert.DoesNotContain("Exception", scene + walked);
	}
}
