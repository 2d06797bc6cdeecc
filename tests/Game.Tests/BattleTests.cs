/*
 * Plays battles end to end through the host. Team builds a seeded town team, Dungeon walks it to
 * the first floor, Move carries it by the typed cheat, and Encounter makes the next step meet
 * enemies. Turn and Sees then run Host.Frame until a member's commands, the result window or a
 * given text shows. So each test alternates touches by name with asserts on gm.windowMode,
 * CharData fields and the screen. Turn also fails a test as soon as any script has thrown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Battles (shared/JOBS.md "Battle"): met in the dungeon and fought by touches.
public class BattleTests
{
	// A town game with a team of new characters (two in front), the generator seeded.
	static Play Team(int seed, int lv, params int[] jobs)
	{
		Play play = Play.Town();
		for (int i = 0; i < jobs.Length; i++) {
			// i / 2 is 0 for members 0 and 1 and 1 for members 2 and 3 (3 / 2 truncates to 1).
			CharData c = play.Member("M" + i, jobs[i], i / 2);
			// lv is set before hp and sp, so getMaxHp and getMaxSp are read at the test's level
			// and each member starts full.
			c.lv = lv; c.hp = c.getMaxHp(); c.sp = c.getMaxSp(); c.obj = "WalkChar" + i;
		}
		// Seeding after the members are made fixes only the draws from here on, not whatever the
		// member setup drew.
		Random.seed = seed;
		return play;
	}

	// The team at the entrance of the first floor.
	static Play Dungeon(int seed, int lv, params int[] jobs)
	{
		return Team(seed, lv, jobs).Touch("entrance").Touch("sougen");
	}

	// The cheat code that moves the team to a square (DDFFXXYY), typed from the town's settings.
	static Play Move(Play play, string place)
	{
		play.Touch("setting");
		for (int i = 0; i < 5; i++) play.Touch("cheat");
		return play.Type("telretiamove" + place).Touch("button_check");
	}

	// One step with an encounter due (as the dungeon's count runs out).
	static Play Encounter(Play play)
	{
		// With the count at zero and the margin at -1, the very next step meets enemies. That step
		// is the first button_go name Touchables lists, and First throws if none shows.
		play.player.encountcount = 0;
		play.player.encountmargin = -1;
		return Turn(play.Touch(Host.Touchables().First(n => n.StartsWith("button_go"))));
	}

	// Runs the battle until a member's commands or the result show.
	static Play Turn(Play play)
	{
		// At most 5000 frames. If neither button_damage nor the result window appears, the loop
		// just ends and the caller's asserts fail instead.
		for (int i = 0; i < 5000 && !play.Shows("button_damage") && !play.Shows("ResultWindow(Clone)"); i++) Host.Frame();
		// Host.call adds every exception a script throws to Host.errors, so a script failure
		// anywhere in the battle fails the test here.
		Assert.Empty(Host.errors);
		return play;
	}

	// Runs the battle, the members defending, until the screen shows this text.
	static bool Sees(Play play, string text)
	{
		for (int i = 0; i < 5000 && !play.screen.Contains(text); i++) {
			// Defending whenever the command shows lets the battle move on without the members
			// attacking; Host.Touch takes effect on the next Frame.
			if (play.Shows("button_defense")) Host.Touch("button_defense");
			Host.Frame();
		}
		return play.screen.Contains(text);
	}

	/// <summary>
	/// enemyData may hold null slots; they are skipped.
	/// </summary>
	static CharData[] Enemies(Play play) { return play.player.enemyData.Where(e => e != null).ToArray(); }
	/// <summary>
	/// Needs a battle on screen: it reads the acting character from the btlScript of Battle(Clone).
	/// </summary>
	static CharData Actor { get { return GameObject.Find("Battle(Clone)").GetComponent<btlScript>().actionchar; } }

	[Fact]
	public void AStepWithAnEncounterDueMeetsTheFloorsEnemies()
	{
		// Seed 1, level 1, jobs 1 and 6. Every enemy met must come from the floor's group 0, and
		// the character acting first must be a team member.
		Play play = Encounter(Dungeon(1, 1, 1, 6));
		Assert.Equal("Btl", play.gm.windowMode);
		string[] group = DataBase.getDungeonEnemy(play.player.placeData, 0).Select(e => e.id).ToArray();
		foreach (CharData e in Enemies(play)) {
			Assert.Contains(e.id, group);
			Assert.True(play.Shows(e.obj));
		}
		Assert.Contains(Actor, play.player.teamData);
	}

	[Fact]
	public void AttackAndSkillHitTheChosenEnemy()
	{
		Play play = Encounter(Dungeon(2, 1, 7));
		CharData foe = play.player.enemyData[0];
		play.Touch("button_damage");
		// button_damage first asks for a target (BtlSde); touching Enemy0 then carries out the
		// attack.
		Assert.Equal("BtlSde", play.gm.windowMode);
		Turn(play.Touch("Enemy0"));
		// Hurt but still standing: hp lies between 1 and one below its maximum.
		Assert.InRange(foe.hp, 1, foe.getMaxHp() - 1);

		CharData me = play.player.teamData[0];
		me.status[8] = 1;	// paralysed: no skills
		play.Touch("button_useskill");
		Assert.Equal("Btl", play.gm.windowMode);
		me.status[8] = 0;
		int hp = foe.hp, sp = me.sp;
		play.Touch("button_useskill").Touch("list0");
		Assert.Equal("BtlUskSse", play.gm.windowMode);
		Turn(play.Touch("Enemy0"));
		// The first listed skill costs this member 3 sp.
		Assert.Equal(sp - 3, me.sp);
		Assert.True(foe.hp < hp);
	}

	[Fact]
	public void DefendingRowAndItemsTakeAMembersTurn()
	{
		Play play = Dungeon(3, 5, 6, 8);
		play.player.addItemData(DataBase.getItemDataId("5001").getClone());
		Encounter(play);
		CharData me = Actor;
		Host.Touch("button_defense");
		// Waits up to 100 frames for status[52] to leave 0; the defense is expected to set it to
		// 1.
		for (int i = 0; i < 100 && me.status[52] == 0; i++) Host.Frame();
		Assert.Equal(1, me.status[52]);

		Turn(play);
		// Actor is read again, since after Turn another member may be acting.
		me = Actor;
		int pos = me.pos;
		Turn(play.Touch("button_pos"));
		// Both members start at 0 (i / 2), so 1 - pos expects the other row, 1.
		Assert.Equal(1 - pos, me.pos);

		// button and then list0 pick 5001, the one item added; the second list0, in BtlUimSuc,
		// uses it, after which no 5001 is left.
		play.Touch("button").Touch("list0");
		Assert.Equal("BtlUimSuc", play.gm.windowMode);
		Turn(play.Touch("list0"));
		Assert.DoesNotContain(play.player.itemData, it => it != null && it.id == "5001");
	}

	[Fact]
	public void EscapingSucceedsOrFailsByItsChance()
	{
		Play play = Encounter(Dungeon(4, 20, 5));
		play.player.escapenum = 3;	// a chance of 60 - 3 x 20 = 0
		Turn(play.Touch("button_escape"));
		Assert.Equal("Btl", play.gm.windowMode);

		play.player.escapenum = -2;	// 60 + 2 x 20: sure
		play.Touch("button_escape");
		Assert.Equal("Dgn", play.gm.windowMode);
		// The sure escape ends the battle without a Turn and leaves escapenum at -1.
		Assert.Equal(-1, play.player.escapenum);
	}

	[Fact]
	public void WinningOnAutoPaysExpJobExpGoldAndADropChestAndIsSaved()
	{
		Play play = Dungeon(5, 10, 1, 4);
		play.player.upDroprate = 5;	// as the Luck item leaves it: every enemy drops
		Encounter(play);
		// The sums are taken while the enemies are on hand. Every member must then get the full
		// exp sum, not a share.
		int exp = Enemies(play).Sum(e => e.getExp()), gold = Enemies(play).Sum(e => e.getGold());
		Turn(play.Touch("button_auto"));
		Assert.Contains(gold + "G was got.", play.screen);
		Assert.Contains("Experience" + exp, play.screen);
		play.Touch("ResultWindow(Clone)");
		Assert.Equal("Dgn", play.gm.windowMode);
		// The money starts at 1000, so it grows by exactly the enemies' gold.
		Assert.Equal(1000 + gold, play.player.money);
		foreach (CharData c in play.player.teamData.Where(c => c != null)) {
			Assert.Equal(exp, c.charexp);
			// The same sum goes to the job experience of the member's current job.
			Assert.Equal(exp, c.jobexp[c.job]);
		}
		Assert.True(play.Shows("chest_wood(Clone)"));

		// The exp read back after starting again and touching the title shows that the win was
		// saved.
		play.Start().Touch("Title(Clone)");
		Assert.Equal(exp, play.player.teamData[0].charexp);
	}

	[Fact]
	public void EnemiesUseTheirSkillsOnTheTeamAndAPetFightsAlongside()
	{
		Play play = Team(6, 10, 10);
		play.player.teamData[0].pet = 0;	// a hawk, as the ranger's skill calls it
		play.player.teamData[0].petlv = 1;
		// The pet is set before entering, so the battle builds petData[0] from it at full hp.
		Encounter(play.Touch("entrance").Touch("sougen"));
		CharData hawk = play.player.petData[0];
		Assert.NotNull(hawk);
		Assert.Equal(hawk.getMaxHp(), hawk.hp);
		// Weight 99 on the first skill and 0 on the other five, so every enemy is expected to use
		// setskill[0], whose name the next line reads.
		foreach (CharData e in Enemies(play)) e.rateskill1 = new int[]{ 99, 0, 0, 0, 0, 0 };
		string skill = DataBase.getSkillDataId(play.player.enemyData[0].setskill[0]).name[1];
		Assert.True(Sees(play, skill));
		Assert.True(Sees(play, "Hawk"));
	}

	[Fact]
	public void PoisonHurtsAndRegenerationHealsOnTheMembersTurnWhileSleepingEnemiesWait()
	{
		Play play = Encounter(Dungeon(7, 10, 1, 6, 8));
		CharData[] team = play.player.teamData;
		// status[6] at 99 on every enemy. team[2], given no status, must end at full hp, so no
		// enemy may hit it in the six turns.
		foreach (CharData e in Enemies(play)) e.status[6] = 99;
		team[0].status[3] = 9;
		team[1].status[48] = 9;
		// hp 1, so any healing from status[48] shows as an hp of 2 or more.
		team[1].hp = 1;
		for (int turn = 0; turn < 6; turn++) Turn(play.Touch("button_defense"));
		Assert.InRange(team[0].hp, 1, team[0].getMaxHp() - 1);
		Assert.InRange(team[1].hp, 2, team[1].getMaxHp());
		Assert.Equal(team[2].getMaxHp(), team[2].hp);
	}

	[Fact]
	public void LosingBringsTheTeamToTownAtHp1WithoutItsUnappraisedItems()
	{
		// A single level-1 member, so the auto battle is expected to be lost.
		Play play = Dungeon(1, 1, 6);
		foreach (string id in new string[]{ "1002", "1002", "5001" }) {
			ItemData it = DataBase.getItemDataId(id).getClone();
			// jg 0 on the two 1002 and 1 on the 5001: after the defeat, only the jg 0 items must
			// be gone.
			it.jg = id == "5001" ? 1 : 0;
			play.player.addItemData(it);
		}
		Turn(Encounter(play).Touch("button_auto"));
		Assert.Contains("Your team was defeated.", play.screen);
		play.Touch("ResultWindow(Clone)");
		Assert.Equal("Twn", play.gm.windowMode);
		Assert.Equal(-1, play.player.placeData[0]);
		Assert.Equal(1, play.player.teamData[0].hp);
		Assert.DoesNotContain(play.player.itemData, it => it != null && it.jg == 0);
		Assert.Contains(play.player.itemData, it => it != null && it.id == "5001");
	}

	[Fact]
	public void AFloorBossCanNotBeFledAndIsMarkedBeaten()
	{
		Play play = Team(8, 30, 1, 1);
		play.player.eventflg[151] = 1;	// the first floor explored: its boss has come
		// After the move, button_go3 takes one step, which with eventflg[151] at 1 is expected to
		// meet only 0016.
		Turn(Move(play, "00001607").Touch("button_go3"));
		Assert.All(Enemies(play), e => Assert.Equal("0016", e.id));
		play.player.escapenum = -5;	// a sure chance
		Turn(play.Touch("button_escape"));
		// Even with a sure chance, the escape fails against this group.
		Assert.Equal("Btl", play.gm.windowMode);
		Turn(play.Touch("button_auto"));
		play.Touch("ResultWindow(Clone)");
		// Beating it moves eventflg[151] from 1 to 2 and leaves a drop chest.
		Assert.Equal(2, play.player.eventflg[151]);
		Assert.True(play.Shows("chest_wood(Clone)"));
	}

	[Fact]
	public void ABossOnTheMapFightsWhenTouchedAndIsGoneWhenBeaten()
	{
		// Enemy_0(Clone) stands on the map at 00000011; touching it starts the battle that Turn
		// runs.
		Play play = Turn(Move(Team(12, 30, 1, 1), "00000011").Touch("Enemy_0(Clone)"));
		Assert.Equal("0284", play.player.enemyData[0].id);
		Turn(play.Touch("button_auto")).Touch("ResultWindow(Clone)");
		Assert.Equal(1, play.player.eventflg[12]);
		Assert.False(play.Shows("Enemy_0(Clone)"));
	}

	[Fact]
	public void TheFinalBossTakesItsFormsAndItsDefeatRollsTheEndingToTheTitle()
	{
		// Four level-50 members, two in each row, moved to 04080809, where touching
		// enemy_tree(Clone) starts the fight.
		Play play = Move(Team(9, 50, 2, 2, 6, 8), "04080809").Touch("enemy_tree(Clone)");
		foreach (string form in new string[]{ "0213", "0215", "0216", "0217" }) {
			Turn(play);
			Assert.Equal(form, play.player.enemyData[0].id);
			play.player.enemyData[0].hp = 0;	// worn down
			// With hp at 0, defending lets the turn pass, and the next Turn should show the next
			// form, in the order 0213, 0215, 0216, 0217.
			play.Touch("button_defense");
		}
		// After the fourth form falls, the result window comes; closing it sets eventflg[11] to 1
		// and starts the ending.
		Turn(play).Touch("ResultWindow(Clone)");
		Assert.Equal(1, play.player.eventflg[11]);
		Assert.True(Sees(play, "Thank you for playing!") && Sees(play, "Fin"));
		play.Touch("touch");
		Assert.True(play.Shows("Title(Clone)"));
	}

	[Fact]
	public void ResearchShowsAnEnemysStatsAndSkills()
	{
		Play play = Dungeon(10, 5, 4);
		// Skill 1304 in slot 0 is what list0 picks below.
		play.player.teamData[0].setskill[0] = "1304";
		CharData foe = Encounter(play).player.enemyData[0];
		// getSpr is read before the statuses are set, so the check is on the doubling alone: a
		// speed of 5 must read 10.
		int spr = foe.getSpr();
		foe.status[33] = foe.status[35] = 1;	// dexterity up II leaves speed as it is, speed up II doubles it
		play.Touch("button_useskill").Touch("list0").Touch("Enemy0");
		Assert.Contains(foe.name[1], play.screen);
		Assert.Contains(foe.getHp() + "/" + foe.getMaxHp(), play.screen);
		Assert.Equal("" + 2 * spr, GameObject.Find("MenuResearch(Clone)").transform.FindChild("spr").guiText.text);
		Assert.Contains(DataBase.getSkillDataId(foe.setskill[0]).name[1], play.screen);
		Turn(play.Touch("button_cancel"));
		Assert.DoesNotContain(foe.name[1], play.screen);
	}

	[Fact]
	public void AnAilmentsBalloonTellsWhatItDoes()
	{
		Play play = Dungeon(11, 5, 6);
		play.player.teamData[0].status[3] = 9;
		// Touching baloonteam0 shows the text for status[3] and clears gm.isCommand; touching
		// window sets it back and hides the text.
		Encounter(play).Touch("baloonteam0");
		Assert.Contains("Damage each turn.", play.screen);
		Assert.False(play.gm.isCommand);
		play.Touch("window");
		Assert.True(play.gm.isCommand);
		Assert.DoesNotContain("Damage each turn.", play.screen);
	}
}
