/*
 * Drives items and skills through touches on the loaded scene, then checks player data, the window
 * mode and the screen text. Team seeds Random before Play.Team so chest placement repeats between
 * runs. Camp walks or cheat-moves into the dungeon and opens the camp menu. Add puts an item in
 * the bag and returns the stored entry, so a test can change it before touching. Host.Frames runs
 * after touches that start a timed effect, before hp or sp is read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Items and skills: use, equip, dump, event items, skill use and skill slots, played from the scene.
public class ItemTests
{
	// A new game with a team made in the guild (jobs as button_jobNN), left in the guild. The dice are
	// seeded: the dungeon's chests are placed at random (dgnScript.initChest).
	static Play Team(params string[] jobs)
	{
		// The seed is set before the game is made, so every run lays out the dungeon's chests the
		// same way.
		Random.seed = 1;
		return Play.Team(jobs);
	}

	// From the guild into the dungeon (by the entrance, or to a place by the cheat code telretiamove), then the camp.
	static Play Camp(Play play, string place = null)
	{
		// Without a place the route is fixed: out of the guild, the entrance, sougen, then the
		// camp button.
		if (place == null) return play.Touch("exit").Touch("entrance").Touch("sougen").Touch("button");
		play.Touch("exit").Touch("setting");
		for (int i = 0; i < 5; i++) play.Touch("cheat");
		// The place is the move code's digits, as in SettingTests, where 01000512 gives placeData
		// 1, 0, 5, 12; the last "button" opens the camp there.
		return play.Type("telretiamove" + place).Touch("button_check").Touch("button");
	}

	static ItemData Add(Play play, string id)
	{
		play.player.addItemData(DataBase.getItemDataId(id));
		// Last returns the array's own entry, so setting jg on the result changes the item in the
		// bag. With several copies of an id, the last one is taken.
		return play.player.itemData.Last(i => i != null && i.id == id);
	}

	[Fact]
	public void AHerbHealsAHurtMemberAndIsUsedUp()
	{
		Play play = Team("00");
		Add(play, "5001");
		CharData hurt = play.player.teamData[0];
		hurt.hp = 1;
		// list0 picks the only item, and after button_use list0 picks the first member as target.
		play.Touch("useitem").Touch("list0").Touch("button_use").Touch("list0");
		Host.Frames(200);
		Assert.Equal(hurt.getMaxHp(), hurt.hp);
		// The item is used up: the bag count drops from 1 to 0 and the window falls back to the
		// bar.
		Assert.Equal(0, play.player.getItemNum());
		Assert.Equal("TwnBar", play.gm.windowMode);
	}

	[Fact]
	public void AnUnappraisedItemOrOneForTheDungeonIsRefusedInTown()
	{
		Play play = Team("00");
		// jg 0 marks the item as not appraised, like the "-" prefix in ShopTests.
		Add(play, "5001").jg = 0;
		Add(play, "5006");
		play.Touch("useitem").Touch("list0").Touch("button_use");
		Assert.Contains("It isn't judged.", play.screen);
		play.Touch("button_cancel").Touch("list1").Touch("button_use");
		// The second item is refused without a message: the window stays in the item submenu and
		// both items remain.
		Assert.Equal("TwnBarUimIiu", play.gm.windowMode);
		Assert.Equal(2, play.player.getItemNum());
	}

	[Fact]
	public void ABoughtHammerIsEquippedAndRaisesAttackABowIsNotOffered()
	{
		Play play = Team("00");
		Add(play, "1501");
		play.Touch("exit").Touch("shop").Touch("buyweapon").Touch("list2").Touch("button_buy").Touch("button_cancel").Touch("exit");
		CharData fighter = play.player.teamData[0];
		play.Touch("guild").Touch("charcheck").Touch("list0").Touch("button_changeequip").Touch("eqinfo0");
		Assert.Contains("Hammer", play.screen);
		Assert.DoesNotContain("Short bow", play.screen);
		play.Touch("list1").Touch("button_equip").Touch("button_cancel").Touch("button_cancel");
		// Attack is 28 with the bought weapon and 15 after list0 takes it off, so the weapon adds
		// 13. The screen must also show 28 on a line of its own.
		Assert.Equal(28, fighter.getAt());
		Assert.Contains("28", play.screen.Split('\n'));
		play.Touch("eqinfo0").Touch("list0");
		// "0" in an eq slot is an empty slot.
		Assert.Equal("0", fighter.eq[0]);
		Assert.Equal(15, fighter.getAt());
	}

	[Fact]
	public void DumpRemovesAnItemButNotAnEquippedOne()
	{
		Play play = Team("00");
		ItemData hammer = Add(play, "1101");
		Add(play, "5001");
		// Equipping is done by hand on both sides: the item names its owner and slot 0 holds the
		// item's bag index.
		hammer.chara = play.player.teamData[0].id;
		play.player.teamData[0].eq[0] = hammer.bag;
		play.Touch("useitem").Touch("list0").Touch("button_dump");
		Assert.Contains("It is Equipped.", play.screen);
		play.Touch("button_cancel").Touch("list1").Touch("button_dump");
		// list0 was the equipped item, so list1 is the other one; after the dump only 1101 is
		// left.
		Assert.Equal("1101", play.player.itemData.Last(i => i != null).id);
		Assert.Equal(1, play.player.getItemNum());
	}

	[Fact]
	public void ThePickOpensTheWallAtItsPlaceTheLongStickDoesNothingThere()
	{
		Play play = Team("00");
		play.player.addEventItem(DataBase.getItemDataId("6000"));
		play.player.addEventItem(DataBase.getItemDataId("6006"));
		Camp(play, "01031600").Touch("eventitem").Touch("list1");
		// list1 changes nothing: flag 100 stays 0 and the camp's event item window stays open.
		Assert.Equal(0, play.player.eventflg[100]);
		Assert.Equal("DgnCmpUei", play.gm.windowMode);
		play.Touch("list0");
		// list0 sets flag 51, removes dungeon_down2, offers dungeon_down and closes the camp to
		// the dungeon.
		Assert.Equal(1, play.player.eventflg[51]);
		Assert.Null(GameObject.Find("dungeon_down2(Clone)"));
		Assert.True(play.Shows("dungeon_down(Clone)"));
		Assert.Equal("Dgn", play.gm.windowMode);
	}

	[Fact]
	public void ThePlanMakesTheRaftOnlyWithRopeAndTimber()
	{
		Play play = Team("00");
		play.player.addEventItem(DataBase.getItemDataId("6004"));
		Camp(play).Touch("eventitem").Touch("list0");
		// Without flags 53 and 57, the use gives nothing and event item slot 1 stays empty.
		Assert.Null(play.player.eventitemData[1]);
		// With both flags set directly, the same use puts 6005 into slot 1 and sets flag 55.
		play.player.eventflg[53] = play.player.eventflg[57] = 1;
		play.Touch("list0");
		Assert.Equal("6005", play.player.eventitemData[1].id);
		Assert.Equal(1, play.player.eventflg[55]);
	}

	[Fact]
	public void HealSkillHealsAHurtMemberAndCostsSp()
	{
		Play play = Team("00", "05");
		CharData hurt = play.player.teamData[0], priest = play.player.teamData[1];
		hurt.hp = 1;
		// list1 picks the second member as user, then list0 the first skill, then list0 the hurt
		// first member.
		play.Touch("useskill").Touch("list1").Touch("list0").Touch("list0");
		Host.Frames(200);
		Assert.True(hurt.hp > 1);
		// The skill takes 3 from the full SP a new member starts with.
		Assert.Equal(priest.getMaxSp() - 3, priest.sp);
	}

	[Fact]
	public void ASkillIsRefusedWithTooLittleSpOrAnAilment()
	{
		Play play = Team("00", "05");
		CharData priest = play.player.teamData[1];
		// 2 SP is one short of the 3 the skill costs, so the refusal comes after the skill is
		// chosen (TwnBarSscUsk).
		priest.sp = 2;
		play.Touch("useskill").Touch("list1").Touch("list0");
		Assert.Contains("SP isn't enough.", play.screen);
		Assert.Equal("TwnBarSscUsk", play.gm.windowMode);
		// With status[7] set, the refusal comes earlier, at member choice (TwnBarSsc).
		priest.status[7] = 3;
		play.Touch("button_cancel").Touch("list1");
		Assert.Contains("Skill can't be used.", play.screen);
		Assert.Equal("TwnBarSsc", play.gm.windowMode);
	}

	[Fact]
	public void TheShedHealsTheTeamAtCampOnce()
	{
		Play play = Team("00", "05");
		play.player.teamData[1].setskill[0] = "1900";
		CharData hurt = play.player.teamData[0];
		Camp(play);
		hurt.hp = 1;
		play.Touch("useskill").Touch("list1").Touch("list0");
		Host.Frames(400);
		Assert.Equal(hurt.getMaxHp(), hurt.hp);
		// After the first use karigoya is false, and the second use is refused with a message.
		Assert.False(play.player.karigoya);
		play.Touch("useskill").Touch("list1").Touch("list0");
		Assert.Contains("There is no material of shed.", play.screen);
	}

	[Fact]
	public void TheTeleporterFromCampLeavesOnlyTheDungeonMenu()
	{
		Play play = Team("00", "05");
		play.player.teamData[1].setskill[0] = "1605";
		play.player.teamData[1].sp = 10;
		Camp(play, "04080101").Touch("useskill").Touch("list1");
		Random.seed = 9;	// the first roll is the final boss's square (8, 9): rolled again
		play.Touch("list0");
		Host.Frames(200);
		int[] place = play.player.placeData;
		// placeData[2] must fall outside 8..13 or placeData[3] outside 7..11. The camp menu must
		// be gone and the map button offered.
		Assert.False(place[2] > 7 && place[2] < 14 && place[3] > 6 && place[3] < 12);
		Assert.Equal("Dgn", play.gm.windowMode);
		Assert.Null(GameObject.Find("MenuCamp(Clone)"));
		Assert.True(play.Shows("button_map"));
	}

	[Fact]
	public void ALearnedSkillIsSetInASlot()
	{
		Play play = Team("00");
		play.Touch("charcheck").Touch("list0").Touch("button_changeskill").Touch("skillinfo2").Touch("list1");
		// skillinfo2 opens slot 2, and list1 puts 1001 there.
		Assert.Equal("1001", play.player.teamData[0].setskill[2]);
		Assert.Equal("TwnBarSicIch", play.gm.windowMode);
	}
}
