/*
 * Each test builds a town game through Play, with Party putting one member in the team and
 * switching encounters off. It then drives the game only by touching named objects, and checks the
 * window mode, placeData, screen text or scene objects. At jumps straight to a square by writing
 * placeData, saving and restarting through the title, so the touches that follow act on that
 * square's objects. placeData holds dungeon, floor, x and y, and a step up lowers x by one.
 */
using UnityEngine;
using Xunit;

// The dungeon: enter from the town, walk, automap, map events, stairs, camp, back to town.
public class DungeonTests
{
	// The town with one fighter in the team (making one is GuildTests'), random encounters off as telretianoencount sets them.
	static Play Party()
	{
		Play play = Play.Town();
		play.Member("Aria");
		play.gm.isencount = -1;
		return play;
	}

	// The game saved at a square and started again: the title continues there.
	static Play At(Play play, params int[] place)
	{
		// placeData must be written before SavePlayerdata, or the restarted game would continue
		// from the square saved earlier.
		play.player.placeData = place;
		play.gm.SavePlayerdata();
		return play.Start().Touch("Title(Clone)");
	}

	[Fact]
	public void EnteringTakesTheTeamToTheFieldAndSaves()
	{
		Play play = Party().Touch("entrance").Touch("sougen");
		Assert.Equal("Dgn", play.gm.windowMode);
		// The field's entrance square: dungeon 0, floor 0, x 19, y 3.
		Assert.Equal(new[]{ 0, 0, 19, 3 }, play.player.placeData);
		Assert.Equal("WalkChar0", play.player.teamData[0].obj);
		Assert.NotNull(GameObject.Find("Team(Clone)"));
		Assert.True(play.Shows("button_map") && play.Shows("board(Clone)"));

		// No save is called here, so finding the same place after the restart shows that entering
		// saved by itself.
		play.Start().Touch("Title(Clone)");
		Assert.Equal("Dgn", play.gm.windowMode);
		Assert.Equal(new[]{ 0, 0, 19, 3 }, play.player.placeData);
	}

	[Fact]
	public void EnteringIsRefusedWithNobodyAbleToWalkOrTooMuchBaggage()
	{
		Play play = Party().Touch("entrance");
		// status[1] set on the only member leaves nobody able to walk; it is cleared again before
		// the baggage check.
		play.player.teamData[0].status[1] = 1;
		play.Touch("sougen");
		Assert.Contains("There isn't a character in team.", play.screen);

		play.player.teamData[0].status[1] = 0;
		while (play.player.getItemNum() < 16) play.player.addItemData(DataBase.getItemDataId("5001"));
		play.Touch("sougen");
		Assert.Contains("There is too much baggage.", play.screen);
		Assert.Equal("TwnEnt", play.gm.windowMode);

		// 15 is one member's limit
		play.player.itemData[System.Array.FindLastIndex(play.player.itemData, i => i != null)] = null;
		play.Touch("sougen");
		Assert.Equal("Dgn", play.gm.windowMode);
	}

	[Fact]
	public void WalkingRecordsTheSquareCountsEncountersTicksPoisonAndLeadsOut()
	{
		Play play = Party().Touch("entrance").Touch("sougen");
		CharData aria = play.player.teamData[0];
		// status[3] is the counter a step ticks: 2 before the step, 1 after, with hp left below
		// the maximum.
		aria.status[3] = 2;
		play.Touch("button_go0");
		// button_go0 moves up, x 19 to 18, and placeData then carries a fifth entry.
		Assert.Equal(new[]{ 0, 0, 18, 3, 0 }, play.player.placeData);
		Assert.False(play.Shows("button_go1"));   // a wall on the right of this square
		// The automap index is x * 20 + y, here 18 * 20 + 3 = 363.
		Assert.NotNull(play.player.automap[0].maprecord[18 * 20 + 3]);
		Assert.Equal(19, play.player.encountcount);
		Assert.Equal(1, aria.status[3]);
		Assert.True(aria.hp < aria.getMaxHp());

		// The first go2 returns to 19,3; the second leaves the grid there, and a placeData[0] of
		// -1 marks the town.
		play.Touch("button_go2").Touch("button_go2");   // back, and down the way out
		Assert.Equal("Twn", play.gm.windowMode);
		Assert.Equal(-1, play.player.placeData[0]);
		Assert.True(play.Shows("entrance"));
	}

	[Fact]
	public void TheMapShowsTheSquaresSeenAndThePartyAndHidesAgain()
	{
		Play play = Party();
		play.gm.systemData.buttontype = 1;
		play.Touch("entrance").Touch("sougen").Touch("button_map");
		Assert.True(play.player.isautomap);
		Assert.Contains("Behind the town", play.screen);
		// Read before the step so that the mark's move can be measured.
		Rect mark = GameObject.Find("teammark").guiTexture.pixelInset;
		Assert.NotNull(GameObject.Find("map19_3").guiTexture.texture);
		Assert.NotNull(GameObject.Find("mark19_3").guiTexture.texture);   // the sign
		Assert.Null(GameObject.Find("map19_4").guiTexture.texture);

		play.Touch("button_go1");
		Assert.NotNull(GameObject.Find("map19_4").guiTexture.texture);
		// One step right, 19,3 to 19,4, moves the team mark by 10 pixels times the camera's scale.
		int size = (int)(10 * GameObject.Find("Main Camera").GetComponent<telretia2DScript>().getScale());
		Assert.Equal(mark.x + size, GameObject.Find("teammark").guiTexture.pixelInset.x);

		play.Touch("button_map");
		Assert.False(play.player.isautomap);
		Assert.Null(GameObject.Find("MenuMap(Clone)"));
	}

	[Fact]
	public void SignsStairsLaddersAndEventItemsRunTheirEvents()
	{
		Play play = Party().Touch("entrance").Touch("sougen").Touch("board(Clone)");
		Assert.Contains("the south from here.", play.screen);

		// The stairs down keep x and y and raise the floor from 0 to 1.
		At(play, 1, 0, 1, 16).Touch("dungeon_down(Clone)");
		Assert.Equal(new[]{ 1, 1, 1, 16 }, play.player.placeData);
		Assert.True(play.Shows("dungeon_up(Clone)"));

		// The ladder at 1-1 (3,5) climbs back to floor 0 at the same square and sets flag 101.
		At(play, 1, 1, 3, 5).Touch("hashigo(Clone)").Touch("hashigo_step(Clone)");
		Assert.Equal(1, play.player.eventflg[101]);
		Assert.Equal(new[]{ 1, 0, 3, 5 }, play.player.placeData);

		At(play, 0, 0, 1, 18).Touch("item_rope(Clone)");
		Assert.Equal("6002", play.player.eventitemData[0].id);
		Assert.False(play.Shows("item_rope(Clone)"));
	}

	[Fact]
	public void AFullyMappedFloorRaisesItsBossAlert()
	{
		Play play = Party();
		// Records all 400 squares of 0-0 except 19 * 20 + 4 = 384, square 19,4. The map is then
		// completed only by the step right from the entrance, so flag 151 rises at that step and
		// not on entering.
		for (int i = 0; i < 400; i++) if (i != 19 * 20 + 4) play.player.automap[0].maprecord[i] = new MapRecord();
		play.Touch("entrance").Touch("sougen");
		Assert.Equal(0, play.player.eventflg[151]);
		play.Touch("button_go1");
		Assert.Equal(1, play.player.eventflg[151]);
		Assert.Equal(8, play.player.automap_mark[0].maprecord[16 * 20 + 6].mapchip);   // the boss's square on the map
	}

	[Fact]
	public void CampOffersItsButtonsAndGoesBackToTheWalk()
	{
		// camp is looked for while the map is open; touching button then enters DgnCmp, which
		// takes away the walking buttons and the map.
		Play play = Party().Touch("entrance").Touch("sougen").Touch("button_map");
		Assert.NotNull(GameObject.Find("camp"));
		play.Touch("button");
		Assert.Equal("DgnCmp", play.gm.windowMode);
		foreach (string b in new[]{ "useskill", "useitem", "eventitem", "Stc", "button_cancel" }) Assert.True(play.Shows(b), b);
		Assert.False(play.Shows("button_go1"));
		Assert.Null(GameObject.Find("MenuMap(Clone)"));

		play.Touch("useitem");
		Assert.Equal("DgnCmpUim", play.gm.windowMode);
		// The first cancel leaves the item list for the camp, the second leaves the camp for the
		// walk.
		play.Touch("button_cancel").Touch("button_cancel");
		Assert.Equal("Dgn", play.gm.windowMode);
		Assert.True(play.Shows("button_go1") && play.Shows("button"));

		// no camp picture at the lake (GUISript:28-31)
		At(play, 3, 0, 5, 5);
		Assert.Null(GameObject.Find("camp"));
	}
}
