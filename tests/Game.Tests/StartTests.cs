/*
 * Checks the first start: the language is asked once and kept through a restart. Touching the
 * title makes a new save with 1000 money and reaches the town.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartAsksForTheLanguageAndKeepsIt()
	{
		Play play = new Play();
		Assert.True(play.Shows("Button_en") && play.Shows("Button_ja"));
		play.Touch("Button_ja");
		Assert.Equal("Wtc", play.gm.windowMode);
		Assert.Equal(0, play.gm.systemData.language);

		// Restarts against the same save file: the language buttons are gone and language 0
		// remains.
		play.Start();
		Assert.False(play.Shows("Button_ja"));
		Assert.Equal("Wtc", play.gm.windowMode);
		Assert.Equal(0, play.gm.systemData.language);
	}

	[Fact]
	public void TouchingTheTitleMakesANewSaveAndReachesTheTown()
	{
		Play play = Play.Town();
		Assert.Equal("Twn", play.gm.windowMode);
		Assert.Equal(1000, play.player.money);
		Assert.Equal(1, play.player.tutorial);
		Assert.Contains("Let's go to GUILD first.", play.screen);
		Assert.True(play.Shows("guild"));
		Assert.Contains("\"money\":1000", UnityEngine.PlayerPrefs.GetString("playerdata"));
	}
}
