/*
 * Checks first launch timing and the title menu: with no saves the intro tutorial's welcome text
 * appears only after about 3 s, and a normal start shows the title scene with all five buttons.
 */
using Xunit;

namespace TenByEight.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartShowsTheSplashThenTheIntroTutorial()
		{
			GameDriver.RemoveSaves();
			GameDriver.Start();

			// The splash still shows at 2.9 s; by 3.1 s the tutorial text has appeared.
			Assert.DoesNotContain("Welcome to Ten by Eight!", GameDriver.Run("wait 2.9\nscreen"));
			Assert.Contains("Welcome to Ten by Eight!", GameDriver.Run("wait 0.2\nscreen"));
		}

		[Fact]
		public void AStartWithClearedTilesGoesToTheTitle()
		{
			GameDriver.StartAtTitle();

			string screen = GameDriver.Screen();
			Assert.Contains("scene TitleScreenUI", screen);
			foreach (string button in new[] { "endlessButton", "timedButton", "zenButton", "OptionsButton", "TutorialButton" })
				Assert.Contains("button " + button, screen);
		}
	}
}
