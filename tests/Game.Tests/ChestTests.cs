/*
 * Opens first-floor chests by touch. Dungeon seeds Random, builds a team from job codes and leaves
 * town with encounters off. Walk rewrites the first chest's place, trap and trap level, then steps
 * to it and touches it, leaving the member choice open. See polls for the roll's text, and Take
 * empties the loot list. The tests follow a member's touch into the roll and the loot list,
 * checking chest.trap, the bag, the money and gm.windowMode.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Chests and traps (shared/JOBS.md "Dungeon", chests): a chest touched in the dungeon, a member chosen ("Rmc"),
// the trap rolled (MenuChest) and the loot taken ("Cim"), played from the scene.
public class ChestTests
{
	// A new game whose team (jobs as button_jobNN) has gone in by the entrance: the first floor at {0,0,19,3}, its
	// chests laid by dgnScript.initChest. The dice are seeded; no random encounter (as the cheat telretianoencount).
	static Play Dungeon(params string[] jobs)
	{
		Random.seed = 3;
		Play play = Play.Team(jobs).Touch("exit").Touch("entrance").Touch("sougen");
		// The drop chest test sets this to 0 to let battles come, and back to -1 before opening.
		play.gm.isencount = -1;
		return play;
	}

	// The floor's first chest, moved one step from the start with this trap and trap level; the team walks to it
	// and touches it.
	static ChestData Walk(Play play, int trap, int traplv)
	{
		ChestData chest = play.player.dungeonChest[0];
		// The start {0,0,19,3} with its last value one higher, which button_go1 then reaches.
		chest.place = new int[]{0, 0, 19, 4};
		chest.trap = trap;
		chest.traplv = traplv;
		play.Touch("button_go1").Touch("chest_red(Clone)");
		Assert.Equal("DgnRmc", play.gm.windowMode);
		return chest;
	}

	// Runs frames until the screen shows this (the roll comes 200 frames after the member is chosen).
	static void See(Play play, string text)
	{
		// At most 40 × 10 = 400 frames, twice the 200 the roll needs.
		for (int i = 0; i < 40 && !play.screen.Contains(text); i++) Host.Frames(10);
		Assert.Contains(text, play.screen);
	}

	static void Take(Play play)
	{
		while (play.Shows("list0")) play.Touch("list0");
	}

	[Fact]
	public void AChestWithoutATrapGivesItsItemsToTheBagAndItsGoldToTheMoney()
	{
		Play play = Dungeon("00");
		ChestData chest = Walk(play, 0, 20);
		ItemData[] loot = chest.itemdata.Where(i => i != null).ToArray();
		// Items whose id starts with 58 count as gold: their price goes to the money, not the bag.
		int gold = loot.Where(i => i.id.StartsWith("58")).Sum(i => i.price);
		Assert.True(gold > 0);
		play.Touch("list0");
		Assert.Equal("DgnCim", play.gm.windowMode);
		// The list shows that sum followed by GOLD, e.g. 150GOLD for a price sum of 150.
		Assert.Contains(gold + "GOLD", play.screen);
		Take(play);
		Assert.Equal(1000 + gold, play.player.money);
		foreach (ItemData item in loot.Where(i => !i.id.StartsWith("58"))) Assert.Contains(play.player.itemData, i => i != null && i.id == item.id);
		Assert.All(chest.itemdata, i => Assert.Null(i));
		play.Touch("button_cancel");
		Assert.Equal("Dgn", play.gm.windowMode);
	}

	[Fact]
	public void ADeadMemberCannotOpenAndAFullBagTakesGoldButNoItem()
	{
		Play play = Dungeon("00", "01");
		play.player.teamData[0].hp = 0;
		play.player.teamData[0].setStatus(1, -1);
		ChestData chest = Walk(play, 0, 20);
		chest.itemdata = new ItemData[]{ DataBase.getItemDataId("5001").getClone(), DataBase.getItemDataId("5800").getClone() };
		play.Touch("list0");
		Assert.Contains("Cure abnormal state.", play.screen);
		Assert.Equal("DgnRmc", play.gm.windowMode);

		while (play.player.getItemNum() < play.player.getTeamItemRemitNum()) play.player.addItemData(DataBase.getItemDataId("5002"));
		// list1 chooses the living second member; list0 then tries the 5001 with the bag at its
		// limit.
		play.Touch("list1").Touch("list0");
		Assert.Contains("You can't carry any more.", play.screen);
		Assert.Equal("5001", chest.itemdata[0].id);
		play.Touch("list1");
		// The 5800 still goes in as gold: the money goes from 1000 to 1100 and its slot empties.
		Assert.Equal(1100, play.player.money);
		Assert.Null(chest.itemdata[1]);
	}

	[Fact]
	public void AnItemOnTheLootListsSecondPageIsTheOneTaken()
	{
		Play play = Dungeon("00");
		ChestData chest = Walk(play, 0, 20);
		chest.itemdata = new string[]{ "1001", "1002", "1003", "1101", "1102", "5001" }.Select(id => DataBase.getItemDataId(id).getClone()).ToArray();
		play.Touch("list0").Touch("button_right");
		Assert.Contains("Herb", play.screen);
		// With six items, list0 on the second page is the sixth, 5001, so a page holds five rows;
		// the first item, 1001, stays.
		play.Touch("list0");
		Assert.Contains(play.player.itemData, i => i != null && i.id == "5001");
		Assert.Equal("1001", chest.itemdata[0].id);
	}

	[Fact]
	public void AThiefDisarmsATrapOfTwiceHisDexterityAndTheLootListOpens()
	{
		Play play = Dungeon("04");
		CharData thief = play.player.teamData[0];
		Assert.Equal(5, thief.job);
		// traplv is one above twice the dexterity: a dexterity of 10 gives 21.
		ChestData chest = Walk(play, 1, thief.getDex() * 2 + 1);
		Random.seed = 2;	// a roll above his own dexterity: only the doubling disarms it
		play.Touch("list0");
		Assert.Contains("is unlocking...", play.screen);
		See(play, "OK!!");
		// Settle then waits until the screen stops changing and the loot list can be touched.
		Host.Frames(120);
		Host.Settle();
		Assert.Equal("DgnCim", play.gm.windowMode);
		Assert.Equal(0, chest.trap);
		Assert.Equal(thief.getMaxHp(), thief.hp);
		Assert.True(play.Shows("list0"));
	}

	[Theory]
	[InlineData(1, "Sling stone")]		// 8000 damage
	[InlineData(2, "Poison needle")]	// 8001 poison
	[InlineData(5, "Mimic")]			// 8004 a battle
	[InlineData(6, "Teleporter")]		// 8005 elsewhere on the floor
	public void ASprungTrapLandsItsSkillOnTheMember(int trap, string name)
	{
		Play play = Dungeon("00");
		CharData member = play.player.teamData[0];
		// traplv 1000, far above the 20 the floor's own chests get, so every case expects the trap
		// to spring (Oops!).
		ChestData chest = Walk(play, trap, 1000);
		play.Touch("list0");
		See(play, "Oops!" + name);
		Host.Frames(120);
		Host.Settle();
		Assert.Equal(0, chest.trap);
		if (trap == 1) Assert.True(member.hp < member.getMaxHp());
		if (trap == 2) Assert.Equal(5, member.getStatus(3));
		if (trap == 5) {
			Assert.Equal("Btl", play.gm.windowMode);
			Assert.Equal("0207", play.player.enemyData[0].id);
		} else if (trap == 6) {
			Assert.Equal("Dgn", play.gm.windowMode);
			// Teleporting leaves the team on the dungeon screen but off the chest's square.
			Assert.NotEqual(new int[]{0, 0, 19, 4}, play.player.placeData.Take(4));
			Assert.True(play.Shows("button_map"));
		} else {
			Assert.Equal("DgnCim", play.gm.windowMode);
		}
	}

	[Fact]
	public void TheFloorHasChestsFromInitChestAndTheFixedChestOfDataChest()
	{
		Play play = Dungeon("00");
		ChestData[] floor = play.player.dungeonChest.Where(c => c != null && c.place[0] == 0 && c.place[1] == 0).ToArray();
		// getChestnumMax is excluded: the count lies from min to max - 1.
		Assert.InRange(floor.Length, play.gm.getChestnumMin(), play.gm.getChestnumMax() - 1);
		Assert.All(floor, c => Assert.InRange(c.trap, 0, 2));
		Assert.All(floor, c => Assert.Equal(20, c.traplv));
		Assert.All(floor, c => Assert.InRange(c.itemdata.Length, 2, 5));
		Assert.Contains(floor[0].itemdata, i => i != null && i.id == "5505");

		play.Touch("button_go2").Touch("setting");
		for (int i = 0; i < 5; i++) play.Touch("cheat");
		// The typed cheat moves the team to 00000505, where chest_blue(Clone) can be touched.
		play.Type("telretiamove00000505").Touch("button_check");
		play.Touch("chest_blue(Clone)").Touch("list0");
		// This chest opens straight into the loot list, with no roll.
		Assert.Equal("DgnCim", play.gm.windowMode);
		Take(play);
		Assert.Equal(2, play.player.itemData.Count(i => i != null && i.id == "5001"));
		Assert.Contains(play.player.itemData, i => i != null && i.id == "1001");
	}

	[Fact]
	public void ADropChestAfterABattleOpensTheSameWay()
	{
		Play play = Dungeon("00", "01");
		play.gm.isencount = 0;
		// isdropfull is set true before the battle, which is then expected to leave
		// player.enemyChest.
		play.gm.isdropfull = true;
		for (int n = 1; n < 60 && play.gm.windowMode == "Dgn"; n++) play.Touch(n % 2 == 1 ? "button_go1" : "button_go3");
		play.Touch("button_auto");
		// Up to 20 Settle calls, each at most 5000 frames, for the auto battle to end.
		for (int k = 0; k < 20 && !play.Shows("ResultWindow(Clone)"); k++) Host.Settle();
		play.Touch("ResultWindow(Clone)");
		ChestData chest = play.player.enemyChest;
		// The drop chest stands where the battle was: its place equals the first four values of
		// placeData.
		Assert.Equal(play.player.placeData.Take(4), chest.place);
		// The drop is kept before opening, since taking an item empties its slot.
		ItemData drop = chest.itemdata[0];
		play.gm.isencount = -1;
		play.Touch("chest_wood(Clone)").Touch("list0");
		// 300 frames cover the 200-frame roll before Settle.
		Host.Frames(300);
		Host.Settle();
		Assert.Equal("DgnCim", play.gm.windowMode);
		play.Touch("list0");
		Assert.Contains(play.player.itemData, i => i != null && i.id == drop.id);
	}
}
