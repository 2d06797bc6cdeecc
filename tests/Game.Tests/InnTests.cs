/*
 * Each test gives a town game its members through Play.Member and sets exp, hp, status or money by
 * hand. It then touches the inn or clinic buttons and checks levels, hp, stored items and money. A
 * status[1] of 1 with hp 0 marks a dead member here; sleep passes such a member over and the
 * clinic revives them.
 */
using UnityEngine;
using Xunit;

// The inn (sleep, level up, storage) and the clinic (cure), played from the town by touches.
public class InnTests
{
	[Fact]
	public void SleepingRaisesLevelsRestoresAndSaves()
	{
		Play play = Play.Town();
		CharData aria = play.Member("Aria"), dead = play.Member("Bert"), cid = play.Member("Cid");
		// 500 exp lifts Aria from level 1 to 5 and her job level past 1. Bert has the same exp but
		// is dead, so he keeps level 1 and 0 hp. Cid has no exp, so he is healed but not listed.
		aria.charexp = 500; aria.jobexp[1] = 500; aria.hp = 1; aria.sp = 0;
		dead.charexp = 500; dead.status[1] = 1; dead.hp = 0;
		cid.hp = 1;
		play.Touch("inn").Touch("tomaru");

		Assert.Equal("TwnInnLup", play.gm.windowMode);
		Assert.Contains("Aria", play.screen);
		Assert.Contains("Get new skill !", play.screen);
		Assert.DoesNotContain("Bert", play.screen);
		Assert.DoesNotContain("Cid", play.screen);
		Assert.Equal(5, aria.lv);
		Assert.True(aria.getJobLv() > 1);
		Assert.Equal(aria.getMaxHp(), aria.hp);
		Assert.Equal(aria.getMaxSp(), aria.sp);
		Assert.Equal(cid.getMaxHp(), cid.hp);
		Assert.Equal(1, dead.lv);
		Assert.Equal(0, dead.hp);

		// cancel leaves the level-up list for the inn, and the restart shows that the new level
		// was saved.
		play.Touch("button_cancel");
		Assert.Equal("TwnInn", play.gm.windowMode);
		play.Start().Touch("Title(Clone)");
		Assert.Equal(5, play.player.teamData[0].lv);
	}

	[Fact]
	public void NobodyAbleToSleepChangesNothingAndNoLevelUpBackToTheInn()
	{
		Play play = Play.Town();
		CharData aria = play.Member("Aria");
		// With the only member dead, the stay is refused before any level or hp changes.
		aria.status[1] = 1; aria.hp = 0; aria.charexp = 500;
		play.Touch("inn").Touch("tomaru");
		Assert.Contains("There isn't a character in team.", play.screen);
		Assert.Equal(1, aria.lv);
		Assert.Equal(0, aria.hp);

		// With no exp there is no level-up list and the window stays TwnInn, yet hp is still
		// refilled.
		aria.status[1] = 0; aria.charexp = 0; aria.hp = 1;
		play.Touch("tomaru");
		Assert.Equal("TwnInn", play.gm.windowMode);
		Assert.True(play.Shows("tomaru"));
		Assert.Equal(aria.getMaxHp(), aria.hp);
	}

	[Fact]
	public void StorageKeepsAnItemButNotAnEquippedOneAndGivesItBack()
	{
		Play play = Play.Town();
		CharData aria = play.Member("Aria");
		play.player.addItemData(DataBase.getItemDataId("1101"));
		play.player.addItemData(DataBase.getItemDataId("1001"));
		// itemData[4] holds the first item added, 1101, so list0 shows it and list1 shows the 1001
		// in slot 5.
		aria.setArm(play.player.itemData[4]);
		play.Touch("inn").Touch("azukeru");

		play.Touch("list0");
		Assert.Contains("It is Equipped.", play.screen);
		Assert.Null(play.player.kinkoData[0]);
		play.Touch("list1");
		Assert.Equal("1001", play.player.kinkoData[0].id);
		Assert.Null(play.player.getItemDataId("5"));

		play.Touch("button_cancel").Touch("hikidasu");
		while (play.player.getItemSpace() != -1) play.player.addItemData(DataBase.getItemDataId("1001"));
		play.Touch("list0");
		Assert.Contains("You can't carry any more.", play.screen);
		Assert.Equal("1001", play.player.kinkoData[0].id);

		play.player.delItemData("6");
		play.Touch("list0");
		Assert.Null(play.player.kinkoData[0]);
		Assert.Equal("1001", play.player.getItemDataId("5").id);
	}

	[Fact]
	public void ClinicCuresForLevelTimesTenPerAilmentWhenPaid()
	{
		Play play = Play.Town();
		CharData aria = play.Member("Aria");
		// Level 3 and two ailments (status 1 and 25) cost 3 * 10 * 2 = 60, one more than the 59
		// given.
		aria.lv = 3; aria.status[1] = 1; aria.status[25] = 2; aria.hp = 0;
		play.player.money = 59;
		play.Touch("clinic").Touch("cure");
		Assert.Contains("60", play.screen);

		play.Touch("list0");
		Assert.Contains("Money isn't enough.", play.screen);
		Assert.Equal(0, aria.hp);

		play.player.money = 60;
		play.Touch("list0");
		Assert.Equal(0, play.player.money);
		// The paid cure leaves money at 0 and revives her with 1 hp; a further touch finds nothing
		// to cure.
		Assert.Equal(1, aria.hp);
		Assert.Equal(0, aria.status[1] + aria.status[25]);
		play.Touch("list0");
		Assert.Contains("Treatment isn't necessary.", play.screen);
	}
}
