using UnityEngine;
using System;

//---------------------------------------------------------------------------------
//シーン: ダンジョン (Dungeon, Screen, マップオブジェクト, Team, MenuDungeon, MenuCamp, MenuMap, MenuChest)
//---------------------------------------------------------------------------------
public static partial class mainScene {

	static void setDungeon(gmScript gm){
		gm.dungeonPrefab = dungeonField();
		gm.teamPrefab = dungeonTeam();
		gm.menuDungeon = new GameObject[]{ dungeonMenu(), dungeonMenu() };
		gm.menuCamp = dungeonCamp();
		//地図は操作タイプで配置が違うだけ、タッチするものはない (400マス x 2 を二度作らない)
		GameObject map = dungeonMap();
		gm.menuMap = new GameObject[]{ map, map };
		gm.menuChest = dungeonChest();
	}

	//---------------------------------------------------------------------------------
	//ダンジョン本体 (dgnScript)
	//---------------------------------------------------------------------------------
	static GameObject dungeonField(){
		GameObject dungeon = prefab("Dungeon");
		dungeon.AddComponent<SpriteRenderer>();					// playDungeonBgm が背景を差し替える
		dgnScript dgn = dungeon.AddComponent<dgnScript>();
		child(dungeon, "CoverSprite").AddComponent<SpriteRenderer>();	// GameObject.Find("CoverSprite")
		child(dungeon, "Frame").AddComponent<SpriteRenderer>();			// エンカウント時に回転
		// icon0..5 (アイコン表示) は FindChild の空の子で足りる

		dgn.backImage = sprites(6);
		dgn.coverImage = sprites(5);
		dgn.backImage_ijigen = new Sprite();
		dgn.coverImage_ijigen = new Sprite();
		dgn.fieldImage = sprites(13);
		dgn.dungeonImage = sprites(13);
		dgn.forestImage = sprites(13);
		dgn.lakeImage = sprites(13);
		dgn.heniImage = sprites(13);
		dgn.ijigenImage = sprites(13);
		dgn.screenimage = dgn.fieldImage;
		dgn.iconhunch = new Texture2D();
		dgn.iconalert = new Texture2D();
		dgn.iconupdrop = new Texture2D();
		dgn.iconupencount = new Texture2D();
		dgn.icondownencount = new Texture2D();

		//画面 (Dungeonの子ではない: 移動で差し替わる)。止まった時の位置は (0,5)
		dgn.screenPrefab = prefab("Screen");
		dgn.screenPrefab.AddComponent<SpriteRenderer>();
		dgn.screenPrefab.transform.position = new Vector3(0, 5, 0);

		//ボス出現の知らせ (しばらくして消える)
		dgn.bossalert = prefab("bossalert", typeof(TimeDelete));
		dgn.bossalert.GetComponent<TimeDelete>().time = 120;

		//落とし穴 (useScript の fall が "fall(Clone)" を消す)
		dgn.MapObj_fall = prefab("fall");
		dgn.MapObj_fall.AddComponent<SpriteRenderer>();

		//階段: [0]町の裏の門 (dgnScript:997 がBoxCollider2Dを切る) [4]塞がれた階段 (つるはしで "dungeon_down2(Clone)" を壊す)
		dgn.MapObj_Entrance = new GameObject[]{
			dungeonObj("dungeon_gate", true),
			dungeonObj("dungeon_exit", true),
			dungeonObj("dungeon_down", true),
			dungeonObj("dungeon_up", true),
			dungeonObj("dungeon_down2", false),
			dungeonObj("dungeon_up_mountain", true),
			dungeonObj("dungeon_down_mountain", true),
		};
		//近道: 井戸、天井の光、穴、はしご、壁の割れ目、けもの穴、抜け穴 (id の無いものは飾り)
		dgn.MapObj_Shortcut = new GameObject[]{
			dungeonObj("ido", true),
			dungeonObj("hikari", true),
			dungeonObj("hikari_step", true),
			dungeonObj("hole_closed", false),
			dungeonObj("hole_open", true),
			dungeonObj("hashigo", true),
			dungeonObj("hashigo_step", true),
			dungeonObj("wall", false),
			dungeonObj("wallcrack", true),
			dungeonObj("kemonoana_closed", false),
			dungeonObj("kemonoana", true),
			dungeonObj("nukeana_closed", false),
			dungeonObj("nukeana", true),
		};
		//固定の敵 (犬 "Enemy_11(Clone)" はAnimatorで動く)
		dgn.MapObj_Enemy = new GameObject[12];
		for (int i = 0; i < dgn.MapObj_Enemy.Length; i++) dgn.MapObj_Enemy[i] = dungeonObj("Enemy_" + i, true);
		dgn.MapObj_Enemy[11].AddComponent<Animator>();
		dgn.MapObj_EnemyIjigen = dungeonObj("enemy_ijigenboss", true);
		dgn.MapObj_ijigenstep = dungeonObj("ijigen_step", true);
		//ガス帯 (画面全体にかかる飾り)
		dgn.MapObj_Gas = new GameObject[]{ dungeonObj("gas0", false), dungeonObj("gas1", false) };
		//看板、イベントアイテム、素材、虫、スイッチ、木
		dgn.MapObj_Etc = new GameObject[22];
		string[] etc = { "board", "item_pick", "item_mushiyoke", "item_wood", "item_rope", "mushi", "switch", "item_plan",
			"board_boss", "lake_side", "item_longstick", "material_0", "material_1", "material_2", "material_3" };
		for (int i = 0; i < dgn.MapObj_Etc.Length; i++) {
			string name = i < etc.Length ? etc[i] : "etc" + i;
			bool touch = name != "switch" && name != "board_boss" && name != "lake_side";
			dgn.MapObj_Etc[i] = dungeonObj(name, touch);
		}
		dgn.MapObj_Etc[20] = dungeonObj("enemy_tree", true);
		dgn.MapObj_Etc[21] = dungeonObj("cut_tree", true);
		//宝箱 (赤:ランダム 青:固定 木:敵から)
		dgn.chestobj = new GameObject[]{ dungeonObj("chest_red", true), dungeonObj("chest_blue", true), dungeonObj("chest_wood", true) };
		dgn.eventobj = new GameObject[0];
		return dungeon;
	}

	//マップオブジェクト: dgnScript.putMapObj が置き、eventScript の id を入れる。
	//タッチするものは BoxCollider2D (MenuDungeon が OverlapPoint で拾う)。置かれる位置は画面 (0,5) から -6..7, -6..7.5 ずれ、
	//同じマスの別のものとは1以上離れるので、大きさ 1x1 で重ならない。飾り (id が空) は当たりを持たない (上に重なって隠さないように)。
	static GameObject dungeonObj(string name, bool touch){
		GameObject o = prefab(name, typeof(eventScript));
		o.AddComponent<SpriteRenderer>();
		if (touch) o.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
		return o;
	}

	//---------------------------------------------------------------------------------
	//パーティ (TeamInfo と歩くキャラ)
	//---------------------------------------------------------------------------------
	static GameObject dungeonTeam(){
		GameObject team = prefab("Team");
		child(team, "TeamInfo", typeof(teaminfoScript));
		for (int i = 0; i < 4; i++) {
			GameObject walker = child(team, "WalkChar" + i);
			walker.transform.position = new Vector3(-3 + i * 2, -1, 0);
			walker.AddComponent<SpriteRenderer>();
			walker.AddComponent<walkScript>().walkimage = sprites(8);
		}
		return team;
	}

	//---------------------------------------------------------------------------------
	//ダンジョンのメニュー (移動、地図、休息)
	//---------------------------------------------------------------------------------
	static GameObject dungeonMenu(){
		GameObject menu = prefab("MenuDungeon", typeof(MenuDungeon));
		for (int i = 0; i < 4; i++) gui(child(menu, "button_go" + i), typeof(MenuDungeon));
		gui(child(menu, "button_map"), typeof(MenuDungeon));
		//休息ボタン: MenuCommand の "button" (windowMode に "Cmp" を足し、親 = このメニューを消す)。
		//当たり判定ではなく GUITexture (MenuDungeon は当たりに eventScript があるものと決めている)
		guiCommand(menu, "button", "Cmp");
		//休息の絵 "camp": ダンジョンの外と湖 (placeData[0]==3) では GUISript が消す。ボタンの親はメニューのまま (showWindow がメニューを消す)
		child(menu, "camp", typeof(GUISript));
		return menu;
	}

	//休息メニュー (スクリプトはボタンだけ)
	static GameObject dungeonCamp(){
		GameObject camp = prefab("MenuCamp");
		foreach (string id in new string[]{ "useskill", "useitem", "eventitem", "Stc" }) command(camp, id);
		guiCommand(camp, "button_cancel", string.Empty);
		return camp;
	}

	//自動地図: map{i}_{j} と mark{i}_{j} を GameObject.Find で探す。teammark は点滅する自分の位置
	static GameObject dungeonMap(){
		GameObject map = prefab("MenuMap", typeof(MenuMap));
		MenuMap script = map.GetComponent<MenuMap>();
		script.mapchip = prefab("mapchip");
		script.teamimage = new Texture2D();
		script.mapimage1 = textures(64);
		script.mapimage2 = textures(64);
		script.markimage = textures(32);
		GameObject mark = child(map, "teammark", typeof(MenuMap));
		mark.AddComponent<GUITexture>();
		mark.GetComponent<MenuMap>().teamimage = script.teamimage;
		for (int i = 0; i < 20; i++) {
			for (int j = 0; j < 20; j++) {
				child(map, "map" + i + "_" + j).AddComponent<GUITexture>();
				child(map, "mark" + i + "_" + j).AddComponent<GUITexture>();
			}
		}
		return map;
	}

	//罠の解除 (吹き出し "Baloon_chest" のAnimatorが成功/失敗を見せる)
	static GameObject dungeonChest(){
		GameObject chest = prefab("MenuChest", typeof(MenuChest));
		GameObject baloon = prefab("Baloon_chest");
		baloon.AddComponent<SpriteRenderer>();
		baloon.AddComponent<Animator>();
		chest.GetComponent<MenuChest>().baloon = baloon;
		return chest;
	}
}
