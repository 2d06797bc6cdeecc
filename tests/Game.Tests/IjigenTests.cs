using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The other dimension (ijigen): entered from the entrance, its stairs, the boss floor, the boss and the ticket, played by touches.
public class IjigenTests
{
	// The walls of a map chip (map - 1) toward button_go0..3 (up, right, down, left), as MenuDungeon removes the buttons.
	static readonly int[][] walls = {
		new[]{ 18, 22, 26, 30, 33, 35, 36, 39, 40, 43, 44, 45 }, new[]{ 19, 23, 27, 31, 32, 36, 37, 40, 41, 42, 44, 45 },
		new[]{ 16, 20, 24, 28, 33, 34, 37, 38, 41, 42, 43, 45 }, new[]{ 17, 21, 25, 29, 32, 34, 35, 38, 39, 42, 43, 44 } };
	/// <summary>
	/// Square offsets on a 20-wide grid, with index x * 20 + y. Up is -20 and right is +1, so
	/// square (5, 10) is 110 and the square above it is 90.
	/// </summary>
	static readonly int[] step = { -20, 1, 20, -1 };

	// A new game with a strong Fighter in the team and flag 11 set; random encounters off (as the cheat telretianoencount).
	static Play Team()
	{
		// A fixed seed makes the maps, start and stairs repeat from run to run.
		Random.seed = 1;
		Play play = Play.Town();
		CharData c = play.Member("Aria");
		c.lv = 300; c.hp = c.getMaxHp();
		play.player.eventflg[11] = 1;
		play.gm.isencount = -1;
		return play;
	}

	// Walks the shortest way to square x,y of the level's map by the arrow buttons.
	static Play Walk(Play play, int x, int y)
	{
		// Breadth-first search from the current square. way maps each reached square to the
		// direction used to reach it, with -1 at the start.
		int start = play.player.placeData[2] * 20 + play.player.placeData[3];
		Dictionary<int, int> way = new Dictionary<int, int> { { start, -1 } };
		Queue<int> queue = new Queue<int>(way.Keys);
		while (queue.Count > 0) {
			int at = queue.Dequeue();
			for (int d = 0; d < 4; d++) {
				// A direction is open when the current chip is not in that direction's wall list.
				if (!walls[d].Contains(play.player.ijigenmap[at].map - 1) && !way.ContainsKey(at + step[d])) {
					way[at + step[d]] = d;
					queue.Enqueue(at + step[d]);
				}
			}
		}
		List<int> path = new List<int>();
		// The path is rebuilt backwards from the target by undoing each step. An unreachable
		// target throws KeyNotFoundException.
		for (int at = x * 20 + y; at != start; at -= step[way[at]]) path.Insert(0, way[at]);
		foreach (int d in path) play.Touch("button_go" + d);
		return play;
	}

	// A new game as Team with a ticket of level 5 in the bag.
	static Play TeamWithTicket()
	{
		Play play = Team();
		ItemData ticket = DataBase.getItemDataId("5506").getClone();
		// rare is the ticket's level: a level 5 ticket, and the boss leaves one with rare 6 named
		// Lv6.
		ticket.rare = 5;
		play.player.addItemData(ticket);
		return play;
	}

	// From the town into the other dimension, where the ticket is used at camp while level deepest is the deepest reached.
	static Play TicketAtCamp(Play play, int deepest)
	{
		play.Touch("entrance").Touch("Button");
		// The deepest level is set after the entrance, just before the ticket is used.
		play.player.ijigenmaxlevel = deepest;
		return play.Touch("button").Touch("useitem").Touch("list0").Touch("button_use");
	}

	static Play Stairs(Play play)
	{
		return Walk(play, play.player.ijigenstep[0], play.player.ijigenstep[1]).Touch("ijigen_step(Clone)");
	}

	/// <summary>
	/// Floor matches all 400 chips (20 by 20) against each floor of DataDungeonIjigen. It returns
	/// -1 when none matches, and floor 0 is the boss floor.
	/// </summary>
	static DungeonData ijigen = LitJson.JsonMapper.ToObject<DungeonData[]>(Resources.Load<TextAsset>("DataDungeonIjigen").text)[0];

	static int Floor(Play play)
	{
		for (int f = 0; f < ijigen.floorData.Length; f++) {
			if (Enumerable.Range(0, 400).All(i => ijigen.floorData[f].mapData[i].map == play.player.ijigenmap[i].map)) return f;
		}
		return -1;
	}

	[Fact]
	public void EnteredAtLevelOneTheStairsLeadUpToABossFloor()
	{
		Play play = Team().Touch("entrance").Touch("Button");
		int[] place = play.player.placeData, stairs = play.player.ijigenstep;
		Assert.Equal("Dgn", play.gm.windowMode);
		// placeData[0] is 50 inside the other dimension, as the telretiaijigen cheat also asserts.
		Assert.Equal(new[]{ 50, 0 }, place.Take(2));
		Assert.Equal(1, play.player.ijigenlevel);
		Assert.InRange(Floor(play), 1, 3);
		// The start and the stairs both fall in 5..14 on both axes.
		Assert.All(new[]{ place[2], place[3], stairs[0], stairs[1] }, v => Assert.InRange(v, 5, 14));
		// The stairs chip always has a wall upward.
		Assert.Contains(play.player.ijigenmap[stairs[0] * 20 + stairs[1]].map - 1, walls[0]);
		Assert.False(play.player.ijigenboss);

		Stairs(play);
		Assert.Equal(2, play.player.ijigenlevel);
		Assert.Equal(2, play.player.ijigenmaxlevel);
		Assert.False(play.player.ijigenboss);

		// Level 4 means the next stairs reach level 5, which is asserted to be the boss floor.
		play.player.ijigenlevel = 4;
		Stairs(play);
		Assert.Equal(5, play.player.ijigenlevel);
		Assert.True(play.player.ijigenboss);
		Assert.Equal(0, Floor(play));
		// The boss floor has a fixed start at (14, 10) with its stairs at (5, 10).
		Assert.Equal(new[]{ 50, 0, 14, 10 }, play.player.placeData);
		Assert.Equal(new[]{ 5, 10 }, play.player.ijigenstep);
		Walk(play, 5, 10);
		Assert.True(play.Shows("enemy_ijigenboss(Clone)"));
		Assert.False(play.Shows("ijigen_step(Clone)"));
		// At the boss's square there is no stairs and no way up.
		Assert.False(play.Shows("button_go0"));
	}

	[Fact]
	public void TheBossBeatenIsClearedAndLeavesATicketForTheNextLevel()
	{
		Play play = Team().Touch("entrance").Touch("Button");
		play.player.ijigenlevel = 4;
		Walk(Stairs(play), 5, 10).Touch("enemy_ijigenboss(Clone)");
		Assert.Equal("Btl", play.gm.windowMode);
		// Every enemy at the level 5 boss is level 53.
		Assert.All(play.player.enemyData.Where(e => e != null), e => Assert.Equal(53, e.lv));

		play.Touch("button_auto").Touch("ResultWindow(Clone)");
		Assert.Equal("Dgn", play.gm.windowMode);
		Assert.Null(play.player.ijigenbosschar);
		ItemData ticket = play.player.enemyChest.itemdata.Single(i => i != null && i.id == "5506");
		// The ticket's level is one past the level where the boss was beaten (5 becomes 6).
		Assert.Equal(6, ticket.rare);
		Assert.Equal("Dimension ticket Lv6", ticket.name[1]);
		Assert.True(play.Shows("ijigen_step(Clone)"));
		Assert.True(play.Shows("chest_wood(Clone)"));

		Stairs(play);
		Assert.Equal(6, play.player.ijigenlevel);
		// A new boss character is set again on entering level 6.
		Assert.NotNull(play.player.ijigenbosschar);
	}

	// A ticket of level 5 while level 7 has been reached: the fifth level is then no boss floor.
	[Fact]
	public void TheTicketUsedAtCampJumpsToItsLevelButNotInTown()
	{
		Play play = TeamWithTicket();
		play.Touch("guild").Touch("useitem").Touch("list0").Touch("button_use");
		// In the guild the ticket is refused and stays in the bag.
		Assert.Equal(1, play.player.getItemNum());
		Assert.Equal("TwnBarUimIiu", play.gm.windowMode);

		// Two cancels close the item windows, and exit returns to the town.
		TicketAtCamp(play.Touch("button_cancel").Touch("button_cancel").Touch("exit"), 7);
		Assert.Equal("Dgn", play.gm.windowMode);
		Assert.Equal(5, play.player.ijigenlevel);
		Assert.Equal(7, play.player.ijigenmaxlevel);
		Assert.False(play.player.ijigenboss);
		Assert.InRange(Floor(play), 1, 3);
		Assert.Equal(0, play.player.getItemNum());
	}

	// A ticket of level 5 from level 1 while level 4 is the deepest: the fifth is a new deepest level, the boss floor.
	[Fact]
	public void TheTicketToANewDeepestFifthLevelLeadsToTheBossFloor()
	{
		Play play = TicketAtCamp(TeamWithTicket(), 4);
		Assert.Equal(5, play.player.ijigenmaxlevel);
		Assert.True(play.player.ijigenboss);
		Assert.Equal(0, Floor(play));
		Walk(play, 5, 10);
		Assert.True(play.Shows("enemy_ijigenboss(Clone)"));
	}

	[Fact]
	public void TheEntranceOffersItOnlyWithFlag11AndAnAbleTeamWithinItsBag()
	{
		Play play = Team();
		play.player.eventflg[11] = 0;
		play.Touch("entrance");
		Assert.False(play.Shows("Button"));

		play.player.eventflg[11] = 1;
		CharData aria = play.player.teamData[0];
		// status[1] makes the only member unable, so the team counts as empty.
		aria.status[1] = 1;
		play.Touch("exit").Touch("entrance").Touch("Button");
		Assert.Contains("There isn't a character in team.", play.screen);

		aria.status[1] = 0;
		// 16 herbs make the bag too full for the entrance.
		for (int i = 0; i < 16; i++) play.player.addItemData(DataBase.getItemDataId("5001"));
		play.Touch("Button");
		Assert.Contains("There is too much baggage.", play.screen);
		Assert.Equal("TwnEnt", play.gm.windowMode);
		// placeData[0] stays -1, so the team never left the town.
		Assert.Equal(-1, play.player.placeData[0]);
	}
}
