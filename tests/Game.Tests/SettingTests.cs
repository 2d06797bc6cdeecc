/*
 * Plays the settings menu from the town and checks what each button and cheat code changes in
 * systemData, playerData, the PlayerPrefs save and the screen. Setting opens the menu from a new
 * town game. Cheat touches "cheat" five times to open the code field, then types a code and
 * confirms it. Tests that restart call play.Start, which reloads the scene against the same save
 * file, so only what was saved comes back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Settings, cheat menu, debug screen and review prompt (MenuSetting, MenuCheat, cheatboxScript, debugScript, MenuReview).
public class SettingTests
{
	static Play Setting() { return Play.Town().Touch("setting"); }

	// From the settings: "cheat" five times, the code typed in the field, button_check.
	static Play Cheat(Play play, string code)
	{
		// The field appears only on the fifth touch; after four, button_check is still hidden.
		for (int i = 0; i < 5; i++) play.Touch("cheat");
		return play.Type(code).Touch("button_check");
	}

	[Fact]
	public void LanguageSwitchesTheTextsAndIsKept()
	{
		Play play = Setting().Touch("button_language").Touch("button_datasave");
		// Language 0 is Japanese: one touch from the English town switches it, and the save
		// message appears in Japanese.
		Assert.Equal(0, play.gm.systemData.language);
		Assert.Contains("データを保存しました", play.screen);
		// After the restart the town greeting is in Japanese, so the setting was read from the
		// save.
		play.Start().Touch("Title(Clone)");
		Assert.Contains("まずはギルドへ行きましょう", play.screen);
		play.Touch("setting").Touch("button_language").Touch("button_datasave");
		Assert.Contains("Data was saved.", play.screen);
		Assert.Equal(1, play.gm.systemData.language);
	}

	[Fact]
	public void SoundAndButtonTypeSwitchAndAreKept()
	{
		Play play = Setting().Touch("button_sound").Touch("button_type");
		Assert.True(GameObject.Find("SE").GetComponent<AudioSource>().mute);
		// The restart keeps both choices: sound stays true, the SE source stays muted and
		// buttontype stays 1.
		play.Start();
		Assert.True(play.gm.systemData.sound);
		Assert.True(GameObject.Find("SE").GetComponent<AudioSource>().mute);
		Assert.Equal(1, play.gm.systemData.buttontype);
		play.Touch("Title(Clone)").Touch("setting").Touch("button_sound").Touch("button_type");
		// Touching both buttons again turns sound off, unmutes the music and sets buttontype to 0.
		Assert.False(play.gm.systemData.sound);
		Assert.False(GameObject.Find("BGM(Clone)").GetComponent<AudioSource>().mute);
		Assert.Equal(0, play.gm.systemData.buttontype);
	}

	[Fact]
	public void DataSaveIsContinuedOnTheNextStart()
	{
		Play play = Play.Town();
		play.player.money = 4321;
		play.player.tutorial = 5;
		play.Touch("setting").Touch("button_datasave");
		// Saving advances tutorial from 5 to 6.
		Assert.Equal(6, play.player.tutorial);
		// This change after the save is lost: the restart reads 4321 back.
		play.player.money = 1;
		play.Start().Touch("Title(Clone)");
		Assert.Equal(4321, play.player.money);
		Assert.Equal(6, play.player.tutorial);
	}

	[Fact]
	public void DataDeleteTakesThreeTouchesThenTheTitleBeginsANewGame()
	{
		Play play = Play.Town();
		play.player.money = 4321;
		play.Touch("setting").Touch("button_datasave").Touch("button_datadelete");
		Assert.Contains("Is game data deleted really?", play.screen);
		// The second touch still leaves the settings open, and the save still holds 4321; only the
		// third touch goes to the title.
		play.Touch("button_datadelete");
		Assert.Equal("TwnStg", play.gm.windowMode);
		Assert.Contains("4321", PlayerPrefs.GetString("playerdata"));
		play.Touch("button_datadelete");
		Assert.Equal("Wtc", play.gm.windowMode);
		play.Touch("Title(Clone)");
		// Touching the title after the delete starts a new game with 1000 money and tutorial 1.
		Assert.Equal(1000, play.player.money);
		Assert.Equal(1, play.player.tutorial);
	}

	[Fact]
	public void BackToTitleThenTheGameGoesOn()
	{
		Play play = Setting().Touch("button_backtitle");
		Assert.Equal("Wtc", play.gm.windowMode);
		play.Touch("Title(Clone)");
		Assert.Equal("Twn", play.gm.windowMode);
	}

	[Fact]
	public void HelpPrintsTheAddress()
	{
		TextWriter output = Console.Out;
		StringWriter printed = new StringWriter();
		// Console output is captured and restored in finally, so a failing touch can't leave later
		// tests writing into this StringWriter.
		Console.SetOut(printed);
		try { Setting().Touch("button_helpsite"); }
		finally { Console.SetOut(output); }
		Assert.Contains("OpenURL: http://helpsite.example/dungeonrpg/help_jp", printed.ToString());
	}

	[Fact]
	public void CheatOpensOnTheFifthTouchAndRichmanGivesMoney()
	{
		Play play = Setting();
		for (int i = 0; i < 4; i++) play.Touch("cheat");
		Assert.False(play.Shows("button_check"));
		play.Touch("cheat").Type("telretiarichman").Touch("button_check");
		Assert.Equal("TwnStgCht", play.gm.windowMode);
		// 1000 at start plus 100000 from the code.
		Assert.Equal(101000, play.player.money);
		play.Touch("button_cancel");
		Assert.Equal("TwnStg", play.gm.windowMode);
	}

	[Fact]
	public void CheatCodesSetWhatTheyName()
	{
		Play play = Setting();
		// Member puts Aria straight into the team so the exp codes have someone to change.
		CharData c = play.Member("Aria");
		Cheat(play, "telretiagetexp500").Touch("button_cancel");
		Assert.Equal(500, c.charexp);
		Cheat(play, "telretiajobexp70").Touch("button_cancel");
		Assert.Equal(70, c.jobexp[c.job]);
		Cheat(play, "telretiachangeflag01203").Touch("button_cancel");
		// The five digits after changeflag set flag 12 to 3, which telretiaflag12 then prints.
		Assert.Equal(3, play.player.eventflg[12]);
		Cheat(play, "telretiaflag12");
		Assert.Contains("FLAG12 = 3", play.screen);
		Cheat(play.Touch("button_cancel"), "telretianoencount").Touch("button_cancel");
		Assert.Equal(-1, play.gm.isencount);
		Cheat(play, "telretiashowchest").Touch("button_cancel");
		Assert.True(play.gm.ismapchest);
		Cheat(play, "telretiaallsell").Touch("button_cancel");
		Assert.True(play.gm.isallsell && play.gm.isfree);
		Cheat(play, "telretiadebugchar").Touch("button_cancel");
		// Aria plus 132 characters added by the code.
		Assert.Equal(1 + 11 * 12, play.player.charData.Count(x => x != null));
		Cheat(play, "telretiaijigen3");
		Assert.Equal("Dgn", play.gm.windowMode);
		Assert.Equal(3, play.player.ijigenlevel);
		// Besides ijigenlevel 3, the code moves the team into the dungeon with placeData[0] at 50.
		Assert.Equal(50, play.player.placeData[0]);
	}

	[Fact]
	public void CheatMoveTakesTheTeamToThePlace()
	{
		Play play = Setting();
		play.Member("Aria");
		Cheat(play, "telretiamove01000512");
		Assert.Equal("Dgn", play.gm.windowMode);
		// The eight digits are read as pairs: 01, 00, 05, 12.
		Assert.Equal(new int[]{ 1, 0, 5, 12 }, play.player.placeData);
	}

	[Fact]
	public void UnknownOrUnparsedCodesChangeNothing()
	{
		Play play = Setting();
		play.Member("Aria");
		// The save taken here is the baseline that each code below must leave unchanged.
		play.gm.SavePlayerdata();
		string saved = PlayerPrefs.GetString("playerdata");
		// Each code lacks the prefix, is the bare prefix, has a non-digit or has too few digits.
		// None may change the save or leave the settings.
		foreach (string code in new string[]{ "telretia", "richman", "telretiagetexpx", "telretiajobexp1a", "telretiaflagx", "telretiachangeflag0120", "telretiachangeflag0x203", "telretiamove0000190x", "telretiamove000019", "telretiaijigenx" })
		{
			Cheat(play, code).Touch("button_cancel");
			play.gm.SavePlayerdata();
			Assert.Equal(saved, PlayerPrefs.GetString("playerdata"));
			Assert.Equal("TwnStg", play.gm.windowMode);
		}
	}

	[Fact]
	public void DebugShowsTheSystemThePlaceAndTheLog()
	{
		Play play = Cheat(Setting(), "telretiadebug");
		Assert.Contains(SystemInfo.operatingSystem + " ", play.screen);
		// In town the place reads -1 0 0 0 after the window mode.
		Assert.Contains("TwnStgCht Place:-1 0 0 0", play.screen);
		// The log holds the sound effect call made by the cheat touches.
		Assert.Contains("gmscript.SE:cheat", play.screen);
	}

	// The town asks for a review on a phone after flag 12; button_okreview gives item 8000.
	[Fact]
	public void ReviewOnAPhoneGivesTheGiftOrIsDeclined()
	{
		Play play = Setting();
		play.player.eventflg[12] = 1;
		play.Touch("exit");
		Assert.False(play.Shows("button_okreview"));
		// Start set operatingSystem from the host, so the first exit showed no prompt; a phone
		// name makes it appear.
		SystemInfo.operatingSystem = "Android OS 4.4.2";
		play.Touch("setting").Touch("exit").Touch("button_okreview");
		// Accepting sets review 1, adds item 8000 and returns to the town.
		Assert.Equal(1, play.gm.systemData.review);
		Assert.Contains(play.player.itemData, i => i != null && i.id == "8000");
		Assert.True(play.Shows("guild"));
		play.Touch("setting").Touch("exit");
		// Once answered, the prompt isn't offered again.
		Assert.False(play.Shows("button_okreview"));

		// A new Play uses a new save file, so the decline is tried without the earlier answer.
		play = Setting();
		play.player.eventflg[12] = 1;
		SystemInfo.operatingSystem = "iPhone OS 7.1";
		play.Touch("exit").Touch("button_noreview");
		// Declining sets review 2 and gives no item.
		Assert.Equal(2, play.gm.systemData.review);
		Assert.DoesNotContain(play.player.itemData, i => i != null && i.id == "8000");
		Assert.True(play.Shows("guild"));
	}
}
