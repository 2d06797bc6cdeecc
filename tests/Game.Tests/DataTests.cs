using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The data files of src/Assets/Resources, loaded as the game loads them (DataBase.loadData,
// Resources.Load + JsonMapper), asked with the first commit's own getters for each id and place
// that a line of the code names.
public class DataTests
{
	public DataTests()
	{
		// xUnit makes a new instance for each test, so each test loads the data afresh.
		DataBase.loadData();
	}

	static T Load<T>(string name)
	{
		return LitJson.JsonMapper.ToObject<T>(((TextAsset)Resources.Load(name)).text);
	}

	// walls of a map chip (map value - 1), as MenuDungeon.Start lists them: up, right, down, left
	static readonly int[][] Wall = {
		new[]{ 18, 22, 26, 30, 33, 35, 36, 39, 40, 43, 44, 45 },
		new[]{ 19, 23, 27, 31, 32, 36, 37, 40, 41, 42, 44, 45 },
		new[]{ 16, 20, 24, 28, 33, 34, 37, 38, 41, 42, 43, 45 },
		new[]{ 17, 21, 25, 29, 32, 34, 35, 38, 39, 42, 43, 44 },
	};
	static bool Walled(int chip, int dir) { return System.Array.IndexOf(Wall[dir], chip) >= 0; }
	/// <summary>
	/// Directions 0 up (x - 1), 1 right (y + 1), 2 down (x + 1) and 3 left (y - 1), as the steps
	/// from 19,3 move.
	/// </summary>
	static readonly int[] DX = { -1, 0, 1, 0 }, DY = { 0, 1, 0, -1 };

	static bool Known(string effect)
	{
		return effect == "none" || new List<string>{ "butsuri", "kaishin", "butsurim", "butsurif", "kagakum", "kagakuf",
			"statusdm", "hinshi", "shisshin", "seishinf", "shock", "doku_f", "doku_d", "modoku_f", "suimin1_i", "suimin1_d",
			"suimin2_f", "mahi1_d", "mahi2_f", "konran1_d", "konran2_f", "genei2_f", "jakuka1_i", "cijou", "cdoku_i", "cdoku_f",
			"kaihukum", "kaihukuf", "kaihukuv", "kiryokuf", "sosei_i", "sosei_f", "kyouka1", "kyouka2", "teikou1", "chouhatsu",
			"bougyo", "jouheki", "shadan", "kaihi", "hangeki", "rengeki", "ranbu", "skyouka", "siyashi", "shuri", "kairyo",
			"jibaku", "karigoya", "chousa", "kantei", "koutai", "upchest", "upencount", "downencount", "updrop", "mimic",
			"telepo", "fall", "kikan", "ijigen", "tamago", "tousou" }.Contains(effect);
	}

	[Fact]
	public void JobsAndStates()
	{
		// jobs 1..12 (MenuCommand charjob = 1, MenuCheat 1..12, MenuJob buttons 00..11 with 08-11 hidden)
		Assert.Equal(13, DataBase.jobData.Length);
		for (int j = 1; j <= 12; j++) {
			JobData job = DataBase.jobData[j];
			Assert.Equal(2, job.name.Length);
			Assert.Equal(2, job.comment1.Length);
			Assert.Equal(2, job.comment2.Length);
			Assert.True(job.str > 0 && job.vit > 0 && job.itl > 0 && job.dex > 0 && job.spr > 0 && job.lvdif > 0);
			// its own skill in slot 0 (MenuList:1239), a skill to start with and skills learned by job level
			Assert.NotNull(DataBase.getSkillDataId((9 + j) + "00"));
			bool first = false, later = false;
			foreach (SkillData s in DataBase.skillData) {
				Assert.Equal(13, s.job.Length);
				if (s.job[j] == 1) first = true;
				// 1 marks a skill known from the start; 2 to 20 marks one learned at that job
				// level.
				if (s.job[j] > 1 && s.job[j] <= 20) later = true;
			}
			Assert.True(first && later, "job " + j);
		}
		// every state that CharData.status can hold (MenuIjou, getStatus 1..77)
		for (int i = 1; i < 78; i++) Assert.Equal(2, DataBase.getJoutaiData(i).text.Length);
	}

	[Fact]
	public void SkillsTheCodeNames()
	{
		List<string> ids = new List<string>{ "0000", "0900", "1001", "1002", "1101", "1102", "1201", "1202", "1301", "1302",
			"1200", "1500", "1900", "2100", "3900" };
		for (int i = 1; i <= 10; i++) ids.Add("09" + i.ToString("00"));   // states (btlScript, dgnScript)
		for (int i = 0; i < 10; i++) ids.Add("70" + i.ToString("00"));    // counters (useScript)
		for (int i = 0; i < 16; i++) ids.Add("80" + i.ToString("00"));    // traps 1..16 (MenuChest), 8005 and 8015 (dgnScript)
		foreach (string id in ids) {
			SkillData s = DataBase.getSkillDataId(id);
			Assert.NotNull(s);
			Assert.Equal(id, s.id);
		}
		Assert.Equal("fall", DataBase.getSkillDataId("8015").effect[0]);
		Assert.Equal("telepo", DataBase.getSkillDataId("8005").effect[0]);
		Assert.Equal("mimic", DataBase.getSkillDataId("8004").effect[0]);
		Assert.Equal("bougyo", DataBase.getSkillDataId("0900").effect[0]);
		Assert.Equal("kantei", DataBase.getSkillDataId("2100").effect[0]);
		Assert.Equal("karigoya", DataBase.getSkillDataId("1900").effect[0]);
		foreach (SkillData s in DataBase.skillData) {
			Assert.Equal(2, s.name.Length);
			Assert.Equal(2, s.text.Length);
			Assert.Equal(2, s.power.Length);
			Assert.True(Known(s.effect[0]) && Known(s.effect[1]), s.id + " " + s.effect[0] + " " + s.effect[1]);
		}
	}

	[Fact]
	public void ItemsTheCodeNames()
	{
		foreach (string id in new[]{ "0000", "0001", "0002", "0003", "5505", "5506", "5800", "6000", "6001", "6002",
			"6003", "6004", "6005", "6006", "8000" }) {
			Assert.NotNull(DataBase.getItemDataId(id));
		}
		for (int i = 0; i < 4; i++) Assert.Equal(i, DataBase.getItemDataId("000" + i).eq);
		// each shop category on sale from the start (MenuCommand buy*, MenuList Bim), an orb (modify), a weapon of 10xx-16xx
		for (int cat = 0; cat <= 4; cat++) {
			// eve of -1 means on sale from the start.
			Assert.Contains(DataBase.itemData, it => it.item == cat && it.sell != 0 && it.eve == -1);
		}
		Assert.Contains(DataBase.itemData, it => it.craft[0] == 1 && it.jg == 1);
		foreach (string w in new[]{ "10", "11", "12", "15", "16" }) Assert.Contains(DataBase.itemData, it => it.id.StartsWith(w));
		foreach (ItemData it in DataBase.itemData) {
			Assert.Equal(2, it.name.Length);
			Assert.Equal(2, it.unknown.Length);
			Assert.Equal(2, it.text.Length);
			Assert.Equal("-1", it.chara);
			Assert.Equal(13, it.job.Length);
			Assert.Equal(4, it.craft.Length);
			Assert.Equal(5, it.resist1.Length);
			Assert.Equal(6, it.resist2.Length);
			Assert.True(it.item >= 4 || it.id.StartsWith("00") || it.modify.Length >= 9, it.id);
			Assert.NotNull(DataBase.getSkillDataId(it.askill));
			Assert.NotNull(DataBase.getSkillDataId(it.uskill));
			// With no orbs on a data item, getAt must equal at.
			Assert.Equal(0, it.getAt() - it.at);   // modify walks (no orbs on data items)
		}
		// every job can hold a weapon and wear armour
		for (int j = 1; j <= 12; j++) {
			Assert.Contains(DataBase.itemData, it => it.job[j] != 0 && it.eq == 0 && it.askill != "0000" && !it.id.StartsWith("00"));
			Assert.Contains(DataBase.itemData, it => it.job[j] != 0 && it.eq == 2 && !it.id.StartsWith("00"));
		}
		foreach (ChestData c in Load<ChestData[]>("DataChest")) {
			foreach (string id in c.itemid) Assert.NotNull(DataBase.getItemDataId(id));
			// A map value of 0 is no square; chips are the value - 1.
			Assert.True(DataBase.getDungeonMap(c.place) > 0);
		}
	}

	[Fact]
	public void EnemiesTheCodeNames()
	{
		// floor bosses (dgnScript.alertBoss, flags 151-173), fixed bosses (eventScript), the last boss and its forms,
		// chests' mimics, the automaton and pets, the stand-in user 9999
		string[] ids = { "0016", "0261", "0155", "0019", "0088", "0049", "0184", "0009", "0235", "0198", "0126", "0067",
			"0278", "0229", "0075", "0143", "0030", "0079", "0316", "0309", "0036", "0118", "0101",
			"0284", "0283", "0056", "0176", "0175", "0304", "0255", "0130", "0310", "0104", "0105", "0320", "0095", "0145",
			"0213", "0215", "0216", "0217", "0206", "0207", "0208", "8000", "9000", "9001", "9999" };
		foreach (string id in ids) Assert.Equal(id, DataBase.getEnemyData(id).id);
		foreach (CharData e in DataBase.enemyData) {
			Assert.Equal(2, e.name.Length);
			Assert.NotNull(e.group);
			Assert.Equal(7, e.capa.Length);
			Assert.Equal(78, e.status.Length);
			Assert.Equal(5, e.resist1.Length);
			Assert.Equal(6, e.resist2.Length);
			Assert.Equal(2, e.drop.Length);
			Assert.True(e.gold > 0 && e.exp > 0 && e.img.Length >= 3 && e.size <= 20);
			Assert.Equal(6, e.setskill.Length);
			Assert.Equal(6, e.rateskill1.Length);
			Assert.Equal(6, e.rateskill2.Length);
			Assert.Equal(6, e.rateskill3.Length);
			foreach (string s in e.setskill) Assert.NotNull(DataBase.getSkillDataId(s));
			foreach (string q in e.eq) Assert.NotNull(DataBase.getItemDataId(q));
			foreach (string q in e.drop) Assert.True(q == "" || DataBase.getItemDataId(q) != null);
		}
		// the other dimension's pools of enemies and bosses
		Assert.NotEmpty(DataBase.getDungeonEnemy(new[]{ 50, 0, 5, 5 }, 0));
		Assert.NotEmpty(DataBase.getDungeonEnemy(new[]{ 50, 0, 5, 5 }, 1));
	}

	[Fact]
	public void PlacesTheCodeNames()
	{
		// floors of each dungeon (dgnScript.alertBoss and getEventObj name 0-0, 1-0..1-4, 2-0..2-3, 3-0..3-3, 4-0..4-8)
		int[] floors = { 1, 5, 4, 4, 9 };
		Assert.Equal(floors.Length, DataBase.dungeonData.Length);
		for (int d = 0; d < floors.Length; d++) {
			Assert.Equal(floors[d], DataBase.dungeonData[d].floorData.Length);
			for (int f = 0; f < floors[d]; f++) {
				FloorData fd = DataBase.dungeonData[d].floorData[f];
				Assert.Equal(2, fd.name.Length);
				Assert.Equal(4, fd.drop.Length);
				Assert.NotNull(fd.rare);
				// items to drop and to find in chests at the floor's rarity (btlScript:1174-1205, dgnScript.initChest)
				Assert.Contains(DataBase.itemData, it => it.drop == 1 && it.rare == fd.drop[1]);
				Assert.Contains(DataBase.itemData, it => it.chest == 1 && it.rare >= fd.drop[1] && it.rare <= fd.drop[2]);
				for (int x = 0; x < 20; x++) {
					for (int y = 0; y < 20; y++) {
						int[] p = { d, f, x, y };
						int chip = DataBase.getDungeonMap(p) - 1;
						// Map values 1 to 46, chips 0 to 45.
						Assert.True(chip >= 0 && chip <= 45, d + "-" + f + " " + x + "," + y);
						Assert.NotEmpty(DataBase.getDungeonEnemy(p, 0));
						// a wall seen from one side is a wall from the other; the rim is walled but at the ways out
						for (int dir = 0; dir < 4; dir++) {
							int nx = x + DX[dir], ny = y + DY[dir];
							if (nx >= 0 && nx < 20 && ny >= 0 && ny < 20) {
								// (dir + 2) % 4 is the opposite side: up faces down, right faces
								// left.
								Assert.Equal(Walled(chip, dir), Walled(DataBase.getDungeonMap(new[]{ d, f, nx, ny }) - 1, (dir + 2) % 4));
							}
						}
					}
				}
			}
		}
		// ways out of the grid that dgnScript.getEventObj sets (setMovePlace): the entrance 0-0 (19,3) down to the town,
		// and the passages between the field, the forest and the lake
		int[][] ways = {
			new[]{ 0, 0, 19, 3, 2 }, new[]{ 0, 0, 11, 19, 1 }, new[]{ 2, 0, 11, 0, 3 }, new[]{ 2, 0, 2, 19, 1 },
			new[]{ 2, 1, 2, 0, 3 }, new[]{ 2, 1, 19, 5, 2 }, new[]{ 2, 2, 0, 5, 0 }, new[]{ 2, 2, 11, 19, 1 },
			new[]{ 2, 3, 11, 0, 3 }, new[]{ 3, 0, 19, 10, 2 }, new[]{ 3, 0, 0, 19, 1 }, new[]{ 3, 1, 0, 10, 0 },
			new[]{ 3, 1, 7, 19, 1 }, new[]{ 3, 2, 7, 0, 3 }, new[]{ 3, 2, 0, 13, 0 }, new[]{ 3, 3, 19, 13, 2 },
			new[]{ 3, 3, 0, 0, 3 } };
		foreach (int[] w in ways) {
			// w[4] is the side the way out leaves by, which must be open.
			Assert.False(Walled(DataBase.getDungeonMap(w) - 1, w[4]), string.Join(",", w));
		}
		// 3-0 (2,15): the stairs from 1-4 lead up while the switch blocks the rest
		Assert.False(Walled(DataBase.getDungeonMap(new[]{ 3, 0, 2, 15 }) - 1, 0));
		// pitfall on 4-1 falls to 4-2 at the same square; teleporter squares on 4-3; the last boss on 4-8 (8,9)
		foreach (int[] p in new[]{ new[]{ 4, 1, 13, 15 }, new[]{ 4, 2, 13, 15 }, new[]{ 4, 2, 15, 17 }, new[]{ 4, 3, 11, 8 },
			new[]{ 4, 3, 13, 10 }, new[]{ 4, 8, 8, 9 }, new[]{ 1, 3, 16, 0 }, new[]{ 2, 1, 19, 5 }, new[]{ 3, 3, 1, 18 } }) {
			Assert.True(DataBase.getDungeonMap(p) > 0);
		}
	}

	[Fact]
	public void OtherDimension()
	{
		// gmScript.goIjigen: floor 0 for the boss levels (start 14,10, stairs 5,10), the others at random; stairs go on
		// squares walled above (gmScript:845-848) within 5..14
		DungeonData[] ijigen = Load<DungeonData[]>("DataDungeonIjigen");
		Assert.True(ijigen[0].floorData.Length >= 2);
		foreach (FloorData fd in ijigen[0].floorData) {
			Assert.Equal(400, fd.mapData.Length);
			int stairs = 0;
			for (int x = 5; x < 15; x++) {
				for (int y = 5; y < 15; y++) {
					// The square x,y is at x * 20 + y, as in maprecord.
					int chip = fd.mapData[x * 20 + y].map - 1;
					Assert.True(chip >= 0 && chip <= 45);
					// A square walled above counts as a place for stairs.
					if (Walled(chip, 0)) stairs++;
					if (x == 5) Assert.True(Walled(chip, 0));
					if (x == 14) Assert.True(Walled(chip, 2));
					if (y == 5) Assert.True(Walled(chip, 3));
					if (y == 14) Assert.True(Walled(chip, 1));
				}
			}
			Assert.True(stairs > 0);
		}
	}
}
