/*
 * Each test starts in town, touches the guild, and then creates, changes the job of, views, places
 * or dismisses a character by the same touches a player makes. Characters come either from the
 * create screens or straight from Play.Member, where a last argument of -1 leaves the character
 * outside the team. The checks read gm.windowMode, the screen text and the CharData fields, and a
 * restart through the title shows what was saved.
 */
using UnityEngine;
using Xunit;

// The guild: create a character, change job, character info, team, dismiss.
public class GuildTests
{
	[Fact]
	public void CreatingACharacterKeepsItInTheSave()
	{
		// button_job04 gives job 5, since the job buttons count from 00 for job 1; button_female
		// gives sex 1.
		Play play = Play.Town().Touch("guild").Touch("charcreate").Type("Aria").Touch("button_female").Touch("button_job04").Touch("button_check");
		Assert.Equal("TwnBar", play.gm.windowMode);
		CharData aria = play.player.charData[0];
		Assert.Equal("Aria", aria.name[0]);
		Assert.Equal(1, aria.sex);
		Assert.Equal(5, aria.job);
		Assert.Equal(1, play.player.charnum);
		// Creating the first character moves tutorial on to 2.
		Assert.Equal(2, play.player.tutorial);

		play.Start().Touch("Title(Clone)");
		Assert.Equal("Aria", play.player.charData[0].name[0]);
		Assert.Equal(5, play.player.charData[0].job);
	}

	[Fact]
	public void CreationIsRefusedWhenFullOrTheNameIsEmptyOrTooLong()
	{
		Play play = Play.Town().Touch("guild");
		// With every slot holding a character, charcreate is refused and the window stays TwnBar.
		for (int i = 0; i < play.player.charData.Length; i++) play.player.charData[i] = new CharData();
		play.Touch("charcreate");
		Assert.Equal("TwnBar", play.gm.windowMode);

		// A fresh array of empty slots lets creation start again.
		play.player.charData = new CharData[150];
		// Touching button_male with nothing typed gives the blank-name refusal.
		play.Touch("charcreate").Touch("button_male");
		Assert.Equal("TwnBarIpn", play.gm.windowMode);
		Assert.Contains("Blank can't be used for name.", play.screen);

		// Nine letters are refused and nothing is stored, while eight, below, reach the job choice
		// TwnBarIpnSjb, so 8 is the upper bound.
		play.Type("Abcdefghi").Touch("button_female");
		Assert.Equal("TwnBarIpn", play.gm.windowMode);
		Assert.Contains("Name is to 8 character.", play.screen);
		Assert.Null(play.player.charData[0]);

		play.Touch("button_cancel").Touch("charcreate").Type("Abcdefgh").Touch("button_female");
		Assert.Equal("TwnBarIpnSjb", play.gm.windowMode);
	}

	[Fact]
	public void JobChangeNeedsJobLevel20AndNoAilment()
	{
		Play play = Play.Town().Touch("guild");
		CharData aria = play.Member("Aria", 1, -1);
		// joblv[1] is the level in job 1: 19 is refused and 20 passes.
		aria.joblv[1] = 19;
		play.Touch("jobchange").Touch("list0");
		Assert.Equal("TwnBarSjc", play.gm.windowMode);
		Assert.Contains("Lv isn't enough.", play.screen);

		aria.joblv[1] = 20;
		// status[3] set blocks the change, so it is cleared before the change goes through.
		aria.status[3] = 1;
		play.Touch("list0");
		Assert.Equal("TwnBarSjc", play.gm.windowMode);
		Assert.Contains("Cure abnormal state.", play.screen);

		aria.status[3] = 0;
		// Setting hp to 1 first shows that the change refills hp to the maximum; button_job02
		// gives job 3.
		aria.hp = 1;
		play.Touch("list0").Touch("button_job02").Touch("button_check");
		Assert.Equal("TwnBar", play.gm.windowMode);
		Assert.Equal(3, aria.job);
		Assert.Equal(aria.getMaxHp(), aria.hp);
	}

	[Fact]
	public void CharacterInfoShowsPagesTurnsAndChangesRow()
	{
		Play play = Play.Town().Touch("guild");
		CharData aria = play.Member("Aria", 1, 0);
		// Aria carries two states and Bob one, so the icon slot checked after turning to Bob is
		// empty.
		aria.status[3] = aria.status[6] = 1;
		play.Member("Bob", 1, 1).status[3] = 1;
		play.Touch("teamedit").Touch("list0");
		Assert.Equal("TwnBarCtmIch", play.gm.windowMode);
		Assert.Contains("Fighter", play.screen);
		Assert.True(play.Touch("button_changeequip").Shows("eqinfo0"));
		Assert.Contains("Bare hand", play.screen);
		Assert.True(play.Touch("button_changeskill").Shows("skillinfo0"));
		play.Touch("button_person");
		Assert.Contains("Fighter", play.screen);

		play.Touch("arrow_right");
		// selectcharid holds the shown character's index as a string.
		Assert.Equal("1", play.gm.selectcharid);
		Assert.Contains("Bob", play.screen);
		Assert.Null(GameObject.Find("stateinfo").transform.FindChild("icon2").guiTexture.texture);
		play.Touch("arrow_left");
		Assert.Equal("0", play.gm.selectcharid);
		Assert.Contains("Aria", play.screen);

		// button_changepos flips pos between 0 and 1.
		play.Touch("button_changepos");
		Assert.Equal(1, aria.pos);
		play.Touch("button_changepos");
		Assert.Equal(0, aria.pos);
	}

	[Fact]
	public void TeamTakesACharacterInARowAndLetsItOut()
	{
		Play play = Play.Town().Touch("guild");
		CharData aria = play.Member("Aria", 1, -1);
		// Taking slot list2 and then choosing character list0 puts Aria in teamData[2] with pos 1;
		// teamout clears both again.
		play.Touch("teamedit").Touch("list2").Touch("list0").Touch("button_back");
		Assert.Equal("TwnBarCtm", play.gm.windowMode);
		Assert.Same(aria, play.player.teamData[2]);
		Assert.Equal(1, aria.pos);

		play.Touch("list2").Touch("button_teamout");
		Assert.Equal("TwnBarCtm", play.gm.windowMode);
		Assert.Null(play.player.teamData[2]);
		Assert.Equal(-1, aria.pos);
	}

	[Fact]
	public void OnlyACharacterOutOfTheTeamIsDismissed()
	{
		Play play = Play.Town().Touch("guild");
		CharData aria = play.Member("Aria", 1, 0);
		play.Touch("charcheck").Touch("list0");
		// The dismiss button is hidden while Aria is in the team.
		Assert.False(play.Shows("button_chardelete"));

		play.Touch("button_cancel");
		// Both the team slot and pos are cleared by hand to put her out of the team.
		play.player.teamData[0] = null;
		aria.pos = -1;
		play.Touch("list0").Touch("button_chardelete");
		Assert.Equal("TwnBarSic", play.gm.windowMode);
		Assert.Null(play.player.charData[0]);
	}

	[Fact]
	public void OneTouchRunsOneButton()
	{
		Play play = Play.Town().Touch("guild").Touch("charcreate");
		Assert.Equal("TwnBarIpn", play.gm.windowMode);
		Assert.True(play.Shows("button_male"));

		// The first cheat touch only raises cheattouch to 1 and the fifth opens TwnStgCht, so each
		// touch counts once.
		play.Touch("button_cancel").Touch("exit").Touch("setting").Touch("cheat");
		Assert.Equal(1, play.gm.cheattouch);
		play.Touch("cheat").Touch("cheat").Touch("cheat").Touch("cheat");
		Assert.Equal("TwnStgCht", play.gm.windowMode);
	}
}
