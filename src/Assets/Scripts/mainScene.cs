/*
 * Builds the game's whole scene in code and returns the gmScript that Program drives. Load clears
 * the host, makes the camera, a BackFeed object and an inactive GameManager, then fills gmScript's
 * fields with prefab templates built group by group for the title, the town menus, the dungeon and
 * the battle. The prefab, child, gui, collider and command helpers do the building, and every
 * touchable button takes its own 20x20 area from one shared slot counter. Because that counter
 * only counts up, the order of the build calls fixes where each button sits. Images and sounds are
 * new empty objects, made in the counts the scripts index into.
 */
using UnityEngine;
using System;

//---------------------------------------------------------------------------------
//シーン (Unityのシーンとプレハブの代わり)
//スクリプトが名前で探すオブジェクトと、インスタンス化されるプレハブの雛形を作る。
//絵と音は空。タッチできるものはそれぞれ別の場所に置く。
//---------------------------------------------------------------------------------
public static class mainScene {
	/// <summary>
	/// Index of the next free touch area. It is read and advanced only by nextRect, and shared by
	/// gui and collider, so a GUITexture button and a collider button never get the same area.
	/// </summary>
	static int slot;

	//シーンを読み込む
	public static gmScript Load(){
		// slot is reset on every Load, so the same build order always gives each button the same
		// place; for example, the first button built is always at (1000,0).
		Host.Reset();
		slot = 0;

		GameObject camera = new GameObject("Main Camera");
		// The camera object stays inactive while its Camera and telretia2DScript are added and the
		// game size is copied from Screen. It is then switched on again.
		camera.SetActive(false);
		// Camera.main looks for an active object with this tag that also has a Camera component,
		// so both the tag and the Camera are needed.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		telretia2DScript telretia = camera.AddComponent<telretia2DScript>();
		telretia.gameWidth = Screen.width;
		telretia.gameHeight = Screen.height;
		camera.SetActive(true);

		new GameObject("BackFeed");

		GameObject manager = new GameObject("GameManager");
		// The manager stays inactive until every prefab field below is set, and it is switched on
		// only at the end of Load.
		manager.SetActive(false);
		gmScript gm = manager.AddComponent<gmScript>();
		manager.AddComponent<useScript>();
		Sound sound = manager.AddComponent<Sound>();
		// The BGM and SE templates each carry an AudioSource. The manager also gets its own child
		// "SE" with another AudioSource.
		sound.bgmprefab = prefab("BGM");
		sound.bgmprefab.AddComponent<AudioSource>();
		sound.seprefab = prefab("SE");
		sound.seprefab.AddComponent<AudioSource>();
		child(manager, "SE").AddComponent<AudioSource>();
		gm.gameVersion = "1.0";
		// The order of these calls sets the slot each button takes. setTown also runs setMenus, so
		// moving a call shifts the places of every later button.
		setAssets(gm);
		setTitle(gm);
		setTown(gm);
		setDungeon(gm);
		setBattle(gm);
		manager.SetActive(true);
		return gm;
	}

	//gmScriptの画像と音 (空)
	static void setAssets(gmScript gm){
		// Each array gets a fresh Texture2D per element. Its length sets the highest index the
		// scripts may use: textures(13) serves indices 0..12.
		gm.iconjob_m = textures(13);
		gm.iconjob_f = textures(13);
		gm.iconjobs = textures(13);
		gm.iconskill = textures(100);
		gm.iconijou = textures(30);
		gm.iconpos = textures(2);
		gm.iconequip = textures(10);
		gm.iconatri = textures(10);
		// Reflection walks every public field of gmScript. Each field of type AudioClip gets a new
		// clip named after that field, so no clip field is left null and a clip's name shows which
		// field it fills.
		foreach (System.Reflection.FieldInfo f in typeof(gmScript).GetFields()) {
			if (f.FieldType == typeof(AudioClip)) f.SetValue(gm, new AudioClip { name = f.Name });
		}
	}

	//タイトル、ロゴ、言語選択、ロード中、テキストボックス、矢印
	static void setTitle(gmScript gm){
		gm.titlePrefab = prefab("Title");
		// gui gives the title prefab a touch area from the next slot and adds MenuTitle to the
		// same object.
		gui(gm.titlePrefab, typeof(MenuTitle));
		gm.loading = prefab("loading");
		gm.logo_title = new GameObject[]{ prefab("logo"), prefab("logo") };
		gm.logo_start = prefab("button_start");
		gm.menuLanguage = prefab("MenuLanguage");
		gm.menuLanguage.AddComponent<MenuLanguage>();
		// The two language buttons are BoxCollider2D boxes rather than GUITextures, so they are
		// found through Physics2D.OverlapPoint.
		collider(child(gm.menuLanguage, "Button_ja"));
		collider(child(gm.menuLanguage, "Button_en"));

		gm.winText = prefab("win_text");
		// Three TextMesh children, text0 to text2, hold the lines of the text box.
		for (int i = 0; i < 3; i++) child(gm.winText, "text" + i).AddComponent<TextMesh>();

		gm.tutorial_arrow = new GameObject[4];
		// Four separate prefabs, arrow0 to arrow3, one for each element of tutorial_arrow.
		for (int i = 0; i < gm.tutorial_arrow.Length; i++) gm.tutorial_arrow[i] = prefab("arrow" + i);
	}

	//街と街のメニュー
	static void setTown(gmScript gm){
		gm.townPrefab = prefab("Town", typeof(MenuTown));
		// The money child has a Money script and a TextMesh but no touch area.
		GameObject money = child(gm.townPrefab, "money", typeof(Money));
		money.AddComponent<TextMesh>();
		// commandMenu makes one collider child per id, named after the id, and sets its
		// MenuCommand buttonid to that same id.
		gm.menuTown = commandMenu("MenuTown", typeof(MenuTown), "guild", "inn", "clinic", "shop", "entrance", "setting");
		setMenus(gm);
	}

	//---------------------------------------------------------------------------------
	//街のメニュー (ギルド、宿屋、診療所、店、入口、設定) と、それらから開く画面
	//(名前入力、職業選択、リスト、キャラ情報、パーティ編成、アイテム、隠しコマンド、デバッグ、レビュー)
	//---------------------------------------------------------------------------------
	//リストの行の場所 (行は下へ 48*i (MenuList) / 72*i (MenuTeam) ずらされる。他のボタンは x>=1000)
	static readonly Rect menusRowRect = new Rect(0, 400, 200, 40);

	static void setMenus(gmScript gm){
		//ギルド: キャラ作成、転職、キャラ確認、パーティ編成、ステータス、スキル、アイテム、戻る
		gm.menuGuild = commandMenu("MenuGuild", typeof(MenuGuild), "charcreate", "jobchange", "charcheck", "teamedit", "Stc", "useskill", "useitem", "exit");
		//宿屋: 泊まる、預ける、引き出す、戻る
		gm.menuInn = commandMenu("MenuInn", typeof(MenuInn), "tomaru", "azukeru", "hikidasu", "exit");
		//診療所: 治療、戻る
		gm.menuClinic = commandMenu("MenuClinic", typeof(MenuClinic), "cure", "exit");
		//店: 買う(武器、盾、防具、アクセサリ、道具)、売る、品定め、改造、戻る
		gm.menuShop = commandMenu("MenuShop", typeof(MenuShop), "buyweapon", "buyshield", "buyarmor", "buyaccessory", "buyitem", "sell", "judg", "modify", "exit");
		// Each of these screens is built by its own helper. They run in this order, so each takes
		// its slots after the ones above.
		gm.menuEntrance = menusEntrance();
		gm.menuSetting = menusSetting();
		gm.menuName = menusName();
		gm.menuJob = menusJob();
		gm.menuList = menusList();
		gm.menuChar = menusChar();
		gm.menuTeam = menusTeam();
		gm.menuItem = menusItem();
		gm.menuCheat = menusCheat();
		gm.debugPrefab = menusDebug();
		gm.reviewPrefab = menusReview();
	}

	//入口: 草原へ、異次元へ ("Button": eventflg[11] が 0 なら MenuEntrance が消す)、戻る
	static GameObject menusEntrance(){
		GameObject o = prefab("MenuEntrance", typeof(MenuEntrance));
		command(o, "sougen");
		// The extra-dimension button is named "Button" and carries its own MenuEntrance. Its
		// collider is made before the MenuCommand with id "ijigen" is added.
		GameObject ijigen = collider(child(o, "Button", typeof(MenuEntrance)));
		ijigen.AddComponent<MenuCommand>().buttonid = "ijigen";
		command(o, "exit");
		return o;
	}

	//設定: タイトルへ、音、言語、ボタン配置、セーブ、データ削除、ヘルプ、隠し、戻る
	static GameObject menusSetting(){
		GameObject o = prefab("MenuSetting", typeof(MenuSetting));
		foreach (string name in new string[]{ "button_backtitle", "button_sound", "button_language", "button_type", "button_datasave", "button_datadelete", "button_helpsite" }) {
			// Each setting button gets a touch area and its own MenuSetting instance, besides the
			// one on the root.
			gui(child(o, name), typeof(MenuSetting));
		}
		// menusAll returns the root's MenuSetting plus all seven buttons' instances, eight in all.
		// This way every instance gets its textures, not only the root's.
		foreach (MenuSetting s in menusAll<MenuSetting>(o)) {
			s.soundon = new Texture2D();
			s.soundoff = new Texture2D();
			s.language = textures(2);
			s.buttontype = textures(2);
		}
		command(o, "cheat");
		command(o, "exit");
		return o;
	}

	//名前入力: 入力欄 (textboxScript)、男、女、キャンセル
	static GameObject menusName(){
		GameObject o = prefab("MenuName", typeof(MenuName));
		// The text box gets textboxScript but no touch area of its own.
		child(o, "textbox", typeof(textboxScript));
		gui(child(o, "button_male"), typeof(MenuName));
		gui(child(o, "button_female"), typeof(MenuName));
		// The cancel button's MenuCommand gets an empty buttonid.
		guiCommand(o, "button_cancel", "");
		return o;
	}

	//職業選択: button_job00..11 (job_select, 職業 1..12)、決定、キャンセル
	static GameObject menusJob(){
		GameObject o = prefab("MenuJob", typeof(MenuJob));
		MenuJob job = o.GetComponent<MenuJob>();
		job.job_male = textures(12);
		job.job_female = textures(12);
		for (int i = 0; i < 12; i++) {
			// The "00" format gives the names button_job00 to button_job11. jobno is i+1, so
			// button_job00 carries job 1 and button_job11 carries job 12.
			GameObject b = gui(child(o, "button_job" + i.ToString("00")), typeof(MenuJob));
			b.tag = "job_select";
			b.GetComponent<MenuJob>().jobno = i + 1;
		}
		gui(child(o, "button_check"), typeof(MenuJob));
		guiCommand(o, "button_cancel", "");
		return o;
	}

	//リスト: 行のプレハブ (キャラ、アイテム、スキル)、ページ送り、表示切替、隊列 (前衛/後衛)、キャンセル
	//イベントアイテムの使用 (MenuList:561) はリストの eventScript を呼ぶ
	static GameObject menusList(){
		// The list root carries both MenuList and an eventScript.
		GameObject o = prefab("MenuList", typeof(MenuList), typeof(eventScript));
		MenuList list = o.GetComponent<MenuList>();
		// The three row templates come from menusRow. They all use the fixed menusRowRect and take
		// no slot.
		list.listcharPrefab = menusRow("ListChar", typeof(MenuList));
		list.listitemPrefab = menusRow("ListItem", typeof(MenuList));
		list.listskillPrefab = menusRow("ListSkill", typeof(MenuList));
		list.buttonleft = gui(child(o, "button_left"), typeof(MenuList));
		list.buttonright = gui(child(o, "button_right"), typeof(MenuList));
		gui(child(o, "button_infochange"), typeof(MenuList));
		// The "position" group has no touch area itself; only its two buttons, front and back, do.
		GameObject position = child(o, "position");
		gui(child(position, "button_front"), typeof(MenuList));
		gui(child(position, "button_back"), typeof(MenuList));
		guiCommand(o, "button_cancel", "");
		return o;
	}

	//キャラ情報: 左右、カテゴリ (個人、装備、スキル)、隊列、外す、削除、装備欄 0..3、スキル欄 0..5、キャンセル
	static GameObject menusChar(){
		GameObject o = prefab("MenuChar", typeof(MenuChar));
		foreach (string name in new string[]{ "arrow_left", "arrow_right", "button_person", "button_changeequip", "button_changeskill", "button_changepos", "button_teamout", "button_chardelete" }) {
			gui(child(o, name), typeof(MenuChar));
		}
		// The equipment slots are eqinfo0 to eqinfo3, and the skill slots are skillinfo0 to
		// skillinfo5, each with its own MenuChar.
		for (int i = 0; i < 4; i++) gui(child(o, "eqinfo" + i), typeof(MenuChar));
		for (int i = 0; i < 6; i++) gui(child(o, "skillinfo" + i), typeof(MenuChar));
		// iconpos goes to every MenuChar found under the root, including the root's own.
		foreach (MenuChar c in menusAll<MenuChar>(o)) c.iconpos = textures(2);
		guiCommand(o, "button_cancel", "");
		return o;
	}

	//パーティ編成: 4行 (listTeam)、キャンセル
	static GameObject menusTeam(){
		GameObject o = prefab("MenuTeam", typeof(MenuTeam));
		MenuTeam team = o.GetComponent<MenuTeam>();
		// The team row template uses the same fixed row rect as the list rows.
		team.listTeam = menusRow("ListTeam", typeof(MenuTeam));
		team.iconno = textures(4);
		team.iconpos = textures(2);
		guiCommand(o, "button_cancel", "");
		return o;
	}

	//アイテム: 使う、装備、買う、売る、改造、取り外し、抽出、捨てる、キャンセル (画面に合わないものは MenuItem が消す)
	static GameObject menusItem(){
		GameObject o = prefab("MenuItem", typeof(MenuItem));
		foreach (string name in new string[]{ "button_use", "button_equip", "button_buy", "button_sell", "button_modify", "button_remove", "button_extract", "button_dump" }) {
			gui(child(o, name), typeof(MenuItem));
		}
		guiCommand(o, "button_cancel", "");
		return o;
	}

	//隠しコマンド: 入力欄 (cheatboxScript)、決定、キャンセル
	static GameObject menusCheat(){
		GameObject o = prefab("MenuCheat", typeof(MenuCheat));
		// The cheat code starts out as an empty string.
		o.GetComponent<MenuCheat>().code = string.Empty;
		child(o, "cheatbox", typeof(cheatboxScript));
		gui(child(o, "button_check"), typeof(MenuCheat));
		guiCommand(o, "button_cancel", "");
		return o;
	}

	//デバッグ表示 (機種、画面の種類と場所、ログ)
	static GameObject menusDebug(){
		GameObject o = prefab("Debug");
		// The debug lines are GUIText children with debugScript: debugtext1, debugtext2 and
		// debuglog0 to debuglog9. None of them gets a touch area.
		child(o, "debugtext1", typeof(debugScript), typeof(GUIText));
		child(o, "debugtext2", typeof(debugScript), typeof(GUIText));
		for (int i = 0; i < 10; i++) child(o, "debuglog" + i, typeof(debugScript), typeof(GUIText));
		return o;
	}

	//レビューのお願い: はい、いいえ (uGUIのButton、OnClickにMenuReviewのメソッド)
	static GameObject menusReview(){
		GameObject o = prefab("MenuReview", typeof(MenuReview));
		MenuReview review = o.GetComponent<MenuReview>();
		// gui is called with no scripts, so it only adds the touch area. A uGUI Button is then
		// added, and its onClick gets a persistent listener on the root MenuReview's method.
		gui(child(o, "button_okreview")).AddComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(review.button_okreview);
		gui(child(o, "button_noreview")).AddComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(review.button_noreview);
		return o;
	}

	//リストの行 (タッチできるGUITextureを予約の場所に置く)
	static GameObject menusRow(string name, Type script){
		GameObject o = prefab(name, script);
		// The row uses the fixed menusRowRect instead of nextRect, so building a row takes no
		// slot.
		o.AddComponent<GUITexture>().pixelInset = menusRowRect;
		return o;
	}

	//オブジェクトとその子孫にある T
	static System.Collections.Generic.List<T> menusAll<T>(GameObject o) where T : Component {
		// The search is depth first and takes the object itself before its children. GetComponent
		// finds at most one T per object.
		System.Collections.Generic.List<T> all = new System.Collections.Generic.List<T>();
		T c = o.GetComponent<T>();
		if (c != null) all.Add(c);
		for (int i = 0; i < o.transform.childCount; i++) all.AddRange(menusAll<T>(o.transform.GetChild(i).gameObject));
		return all;
	}

	//---------------------------------------------------------------------------------
	//シーン: ダンジョン (Dungeon, Screen, マップオブジェクト, Team, MenuDungeon, MenuCamp, MenuMap, MenuChest)
	//---------------------------------------------------------------------------------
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
		// These sprite counts set how many images each kind of place can index, for example 13 per
		// area type.
		dgn.coverImage = sprites(5);
		dgn.backImage_ijigen = new Sprite();
		dgn.coverImage_ijigen = new Sprite();
		dgn.fieldImage = sprites(13);
		dgn.dungeonImage = sprites(13);
		dgn.forestImage = sprites(13);
		dgn.lakeImage = sprites(13);
		dgn.heniImage = sprites(13);
		dgn.ijigenImage = sprites(13);
		// screenimage points to the very same array as fieldImage, not a copy.
		dgn.screenimage = dgn.fieldImage;
		dgn.iconhunch = new Texture2D();
		dgn.iconalert = new Texture2D();
		dgn.iconupdrop = new Texture2D();
		dgn.iconupencount = new Texture2D();
		dgn.icondownencount = new Texture2D();

		//画面 (Dungeonの子ではない: 移動で差し替わる)。止まった時の位置は (0,5)
		dgn.screenPrefab = prefab("Screen");
		dgn.screenPrefab.AddComponent<SpriteRenderer>();
		// The screen template starts at (0,5), the point from which map objects are offset.
		dgn.screenPrefab.transform.position = new Vector3(0, 5, 0);

		//ボス出現の知らせ (しばらくして消える)
		dgn.bossalert = prefab("bossalert", typeof(TimeDelete));
		// bossalert's TimeDelete gets a time of 120.
		dgn.bossalert.GetComponent<TimeDelete>().time = 120;

		//落とし穴 (useScript の fall が "fall(Clone)" を消す)
		dgn.MapObj_fall = prefab("fall");
		// The pit gets a SpriteRenderer but no collider.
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
		// Enemy_0 to Enemy_11 are built, all touchable.
		for (int i = 0; i < dgn.MapObj_Enemy.Length; i++) dgn.MapObj_Enemy[i] = dungeonObj("Enemy_" + i, true);
		// Only index 11 gets an Animator.
		dgn.MapObj_Enemy[11].AddComponent<Animator>();
		dgn.MapObj_EnemyIjigen = dungeonObj("enemy_ijigenboss", true);
		dgn.MapObj_ijigenstep = dungeonObj("ijigen_step", true);
		//ガス帯 (画面全体にかかる飾り)
		dgn.MapObj_Gas = new GameObject[]{ dungeonObj("gas0", false), dungeonObj("gas1", false) };
		//看板、イベントアイテム、素材、虫、スイッチ、木
		dgn.MapObj_Etc = new GameObject[22];
		// Only 15 names are listed for 22 entries. Entries 15 to 19 become "etc15" to "etc19", and
		// 20 and 21 are then replaced just below.
		string[] etc = { "board", "item_pick", "item_mushiyoke", "item_wood", "item_rope", "mushi", "switch", "item_plan",
			"board_boss", "lake_side", "item_longstick", "material_0", "material_1", "material_2", "material_3" };
		for (int i = 0; i < dgn.MapObj_Etc.Length; i++) {
			string name = i < etc.Length ? etc[i] : "etc" + i;
			// Only switch, board_boss and lake_side are built without a collider. For example, i=6
			// ("switch") gets no box, while i=15 ("etc15") does.
			bool touch = name != "switch" && name != "board_boss" && name != "lake_side";
			dgn.MapObj_Etc[i] = dungeonObj(name, touch);
		}
		// These overwrite the generic entries built at indices 20 and 21.
		dgn.MapObj_Etc[20] = dungeonObj("enemy_tree", true);
		dgn.MapObj_Etc[21] = dungeonObj("cut_tree", true);
		//宝箱 (赤:ランダム 青:固定 木:敵から)
		dgn.chestobj = new GameObject[]{ dungeonObj("chest_red", true), dungeonObj("chest_blue", true), dungeonObj("chest_wood", true) };
		// An empty array, so no event object is listed.
		dgn.eventobj = new GameObject[0];
		return dungeon;
	}

	//マップオブジェクト: dgnScript.putMapObj が置き、eventScript の id を入れる。
	//タッチするものは BoxCollider2D (MenuDungeon が OverlapPoint で拾う)。置かれる位置は画面 (0,5) から -6..7, -6..7.5 ずれ、
	//同じマスの別のものとは1以上離れるので、大きさ 1x1 で重ならない。飾り (id が空) は当たりを持たない (上に重なって隠さないように)。
	static GameObject dungeonObj(string name, bool touch){
		GameObject o = prefab(name, typeof(eventScript));
		o.AddComponent<SpriteRenderer>();
		// Map object boxes are 1x1 and take no slot; their position is set later, where they are
		// placed.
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
			// The four walkers sit at x = -3, -1, 1 and 3 (that is, -3+i*2) with y = -1.
			GameObject walker = child(team, "WalkChar" + i);
			walker.transform.position = new Vector3(-3 + i * 2, -1, 0);
			walker.AddComponent<SpriteRenderer>();
			// walkScript shows walkimage[direction*2+frame], so 8 sprites cover 4 directions times
			// 2 frames. For example, direction 3 with frame 1 uses index 7.
			walker.AddComponent<walkScript>().walkimage = sprites(8);
		}
		return team;
	}

	//---------------------------------------------------------------------------------
	//ダンジョンのメニュー (移動、地図、休息)
	//---------------------------------------------------------------------------------
	static GameObject dungeonMenu(){
		GameObject menu = prefab("MenuDungeon", typeof(MenuDungeon));
		// The move buttons are button_go0 to button_go3, each with its own MenuDungeon.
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
		// The camp root has no script. Its four command colliders and the cancel GUI button carry
		// all of its behaviour.
		GameObject camp = prefab("MenuCamp");
		foreach (string id in new string[]{ "useskill", "useitem", "eventitem", "Stc" }) command(camp, id);
		guiCommand(camp, "button_cancel", string.Empty);
		return camp;
	}

	//自動地図: map{i}_{j} と mark{i}_{j} を GameObject.Find で探す。teammark は点滅する自分の位置
	static GameObject dungeonMap(){
		GameObject map = prefab("MenuMap", typeof(MenuMap));
		MenuMap script = map.GetComponent<MenuMap>();
		// mapchip is a separate prefab kept in the script, not a child of the map.
		script.mapchip = prefab("mapchip");
		script.teamimage = new Texture2D();
		script.mapimage1 = textures(64);
		script.mapimage2 = textures(64);
		script.markimage = textures(32);
		// teammark has its own MenuMap and GUITexture, and it shares the root's teamimage texture.
		GameObject mark = child(map, "teammark", typeof(MenuMap));
		mark.AddComponent<GUITexture>();
		mark.GetComponent<MenuMap>().teamimage = script.teamimage;
		// A 20 by 20 grid makes 400 map cells and 400 marks, 800 children in all. They use plain
		// GUITextures with no slot, so none of them is touchable.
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
		// The balloon is a prefab of its own, not a child of MenuChest. It is linked to the chest
		// only through the baloon field.
		GameObject baloon = prefab("Baloon_chest");
		baloon.AddComponent<SpriteRenderer>();
		baloon.AddComponent<Animator>();
		chest.GetComponent<MenuChest>().baloon = baloon;
		return chest;
	}

	//---------------------------------------------------------------------------------
	//シーン: 戦闘 (btlScript, MenuBattle, MenuEnemy, MenuReasearch, useScript, effectScript, endingScript)
	//絵と音は空。タッチできるものはそれぞれ別の場所に置く。
	//---------------------------------------------------------------------------------
	//戦闘画面、戦闘メニュー、敵の選択、調査、スキルの演出、エンディング
	static void setBattle(gmScript gm){
		gm.battlePrefab = battleField();
		// The two battle menus, one per button layout, are built separately, so each has its own
		// pointer, mark, balloon and MenuIjou.
		gm.menuBattle = new GameObject[]{ battleMenu("MenuBattle"), battleMenu("MenuBattle1") };
		gm.menuEnemy = battleMenuEnemy();
		gm.menuResearch = battleMenuResearch();
		gm.skillPrefab = battleSkill();
		gm.endingPrefab = battleEnding();
	}

	//戦闘画面 "Battle": btlScript。敵、メッセージ、結果、ペット、行動の印、詠唱アイコン、オートボタン
	static GameObject battleField(){
		GameObject battle = prefab("Battle", typeof(btlScript));
		btlScript btl = battle.GetComponent<btlScript>();

		//敵 (btlScriptが "Enemy0".."Enemy4" と名付けて並べる。MenuEnemyが当たり判定で選ぶ)
		btl.enemyPrefab = battleFighter("Enemy");
		// The collider keeps its default 1x1 size.
		btl.enemyPrefab.AddComponent<BoxCollider2D>();

		//敵の行動メッセージ (enemyScriptが80フレームで消す。子のname/actionは表示だけ)
		btl.enemyWin = prefab("EnemyWindow", typeof(enemyScript));

		//結果ウィンドウ (どこをタッチしても次へ進む。gold/exp/defeatedは表示だけ)
		btl.resultWin = gui(prefab("ResultWindow"));

		//からくり (job 9) とペット (DataEnemy "900"+no)
		btl.robot = new GameObject[]{ battleFighter("Karakuri") };
		btl.pet = new GameObject[10];
		// The pet templates are Pet0 to Pet9.
		for (int i = 0; i < btl.pet.Length; i++) btl.pet[i] = battleFighter("Pet" + i);

		//行動する者の頭上の印 (しばらくして消える)
		btl.markaction = new GameObject[4];
		for (int i = 0; i < btl.markaction.Length; i++) {
			// MarkAction0 to MarkAction3 each get a GUISript with automode on and a delete_time of
			// 40.
			btl.markaction[i] = prefab("MarkAction" + i, typeof(GUISript));
			GUISript mark = btl.markaction[i].GetComponent<GUISript>();
			mark.automode = true;
			mark.delete_time = 40;
		}

		btl.iconauto = textures(2);
		btl.iconsing = textures(9);

		//詠唱アイコン (btlScriptがGameObject.Findで探す)
		for (int i = 0; i < 4; i++) child(battle, "icon_sing" + i).AddComponent<GUITexture>();

		//オートボタン (btlScriptを持ち、親のbtlScriptで攻撃する)
		GameObject auto = gui(child(battle, "button_auto"), typeof(btlScript));
		// The auto button's own btlScript shares the iconauto array reference with the battle's
		// btlScript.
		auto.GetComponent<btlScript>().iconauto = btl.iconauto;
		return battle;
	}

	//敵・ペットの姿 (enemyScriptが倒れたときに縮めて消す。消滅音のAudioSource)
	static GameObject battleFighter(string name){
		GameObject o = prefab(name, typeof(enemyScript));
		o.AddComponent<SpriteRenderer>();
		o.AddComponent<AudioSource>();
		// Every fighter gets a new clip named "lost" for its vanishing sound.
		o.GetComponent<enemyScript>().lost = new AudioClip { name = "lost" };
		return o;
	}

	//戦闘メニュー (ボタンの形 0 と 1): 攻撃、防御、スキル、前衛後衛、逃走、アイテム
	static GameObject battleMenu(string name){
		GameObject menu = prefab(name, typeof(MenuBattle));
		MenuBattle script = menu.GetComponent<MenuBattle>();
		// Each battle menu makes its own iconYubi and MarkInfo prefabs.
		script.iconyubi = prefab("iconYubi");
		script.markchar = prefab("MarkInfo");
		script.markchar.AddComponent<GUITexture>();
		script.baloon = prefab("Baloon", typeof(baloonScript));
		// The balloon's baloonScript gets 78 icon sprites.
		script.baloon.GetComponent<baloonScript>().icon = sprites(78);
		//吹き出しをタッチすると状態異常の説明 (MenuIjou.showIjou が埋め、"window" のタッチで閉じる)
		script.baloon.AddComponent<BoxCollider2D>();
		// The MenuIjou window is made per menu. Its "window" child is touchable and carries its
		// own MenuIjou.
		GameObject ijou = prefab("MenuIjou", typeof(MenuIjou));
		gui(child(ijou, "window"), typeof(MenuIjou));
		script.baloon.GetComponent<baloonScript>().menuIjou = ijou;
		script.iconpos = textures(2);
		foreach (string button in new string[]{ "button_damage", "button_defense", "button_useskill", "button_pos", "button_escape" }) {
			gui(child(menu, button), typeof(MenuBattle));
		}
		//アイテム使用 (windowModeに "Uim" を足してMenuListを出す)
		guiCommand(menu, "button", "Uim");
		return menu;
	}

	//敵の選択 "MenuEnemy": 敵の当たり判定をタッチして選ぶ (Sde 攻撃, Sie アイテム, Sse スキル)
	static GameObject battleMenuEnemy(){
		GameObject menu = prefab("MenuEnemy", typeof(MenuEnemy));
		// The enemy menu makes its own iconYubi, separate from the battle menus'.
		menu.GetComponent<MenuEnemy>().iconyubi = prefab("iconYubi");
		//戻る (windowModeの最後を外し、前のメニューを出す)
		guiCommand(menu, "button_cancel", "cancel");
		return menu;
	}

	//調査 (スキル chousa): 敵のデータを表示する。button_cancelで戦闘を続ける
	static GameObject battleMenuResearch(){
		GameObject menu = prefab("MenuResearch", typeof(MenuReasearch));
		// The research cancel is a plain GUI button with MenuReasearch, not a MenuCommand.
		gui(child(menu, "button_cancel"), typeof(MenuReasearch));
		return menu;
	}

	//スキル・攻撃の実行 (useScript) と、その演出 (effectScript: 絵、効果音、ダメージの数字)
	static GameObject battleSkill(){
		GameObject skill = prefab("Skill", typeof(useScript));
		// Effect is a separate prefab, not a child of Skill. useScript reaches it through
		// effectPrefab.
		GameObject effect = prefab("Effect", typeof(effectScript));
		effectScript script = effect.GetComponent<effectScript>();
		script.image = sprites(280);
		script.se = new AudioClip[30];
		// Each of the 30 sound clips is named effect0 to effect29 by its index.
		for (int i = 0; i < script.se.Length; i++) script.se[i] = new AudioClip { name = "effect" + i };
		foreach (string part in new string[]{ "effect1", "effect2" }) {
			// effect1 and effect2 each get a SpriteRenderer and an AudioSource; the "damage" child
			// gets a TextMesh.
			GameObject o = child(effect, part);
			o.AddComponent<SpriteRenderer>();
			o.AddComponent<AudioSource>();
		}
		child(effect, "damage").AddComponent<TextMesh>();
		skill.GetComponent<useScript>().effectPrefab = effect;
		return skill;
	}

	//エンディング "Ending": ロールのあと "touch" でタイトルへ
	static GameObject battleEnding(){
		GameObject ending = prefab("Ending", typeof(endingScript));
		endingScript script = ending.GetComponent<endingScript>();
		// The first two rolls get a TimeDelete and the third gets none.
		script.endingrollPrefab1 = prefab("EndingRoll1", typeof(TimeDelete));
		script.endingrollPrefab2 = prefab("EndingRoll2", typeof(TimeDelete));
		script.endingrollPrefab3 = prefab("EndingRoll3");
		foreach (GameObject roll in new GameObject[]{ script.endingrollPrefab1, script.endingrollPrefab2, script.endingrollPrefab3 }) {
			roll.AddComponent<TextMesh>();
			TimeDelete timer = roll.GetComponent<TimeDelete>();
			// The null check leaves EndingRoll3 without a timer. Only rolls 1 and 2 get a time of
			// 330.
			if (timer != null) timer.time = 330;
		}
		// Only the third roll gets fixed text; the first two take theirs from endingroll1 and
		// endingroll2.
		script.endingrollPrefab3.GetComponent<TextMesh>().text = "Fin";
		script.endingroll1 = new string[]{ "Telretia" };
		script.endingroll2 = new string[]{ "Thank you for playing!" };
		gui(child(ending, "touch"), typeof(endingScript));
		return ending;
	}

	//---------------------------------------------------------------------------------
	//道具
	//---------------------------------------------------------------------------------

	//プレハブ (シーンの外の雛形)
	static GameObject prefab(string name, params Type[] scripts){
		GameObject o = Host.Prefab(name);
		// The scripts are added in the order they are given, after the host returns the object.
		foreach (Type t in scripts) o.AddComponent(t);
		return o;
	}

	//子オブジェクト
	static GameObject child(GameObject parent, string name, params Type[] scripts){
		GameObject o = new GameObject(name);
		// The child is attached by setting transform.parent. No touch area is added here.
		o.transform.parent = parent.transform;
		foreach (Type t in scripts) o.AddComponent(t);
		return o;
	}

	//次の空いている場所
	static Rect nextRect(){
		// There are 40 slots per row at a 30-pixel pitch, each 20x20, which leaves a 10-pixel gap.
		// For example, slot 0 gives (1000,0) and slot 41 gives (1030,30).
		Rect r = new Rect(1000 + (slot % 40) * 30, (slot / 40) * 30, 20, 20);
		slot++;
		return r;
	}

	//タッチできるGUITexture (getTouchDownで判定する)
	static GameObject gui(GameObject o, params Type[] scripts){
		// The GUITexture is added before the scripts, and its area takes the next slot.
		o.AddComponent<GUITexture>().pixelInset = nextRect();
		foreach (Type t in scripts) o.AddComponent(t);
		return o;
	}

	//タッチできるBoxCollider2D (Physics2D.OverlapPointで判定する)
	static GameObject collider(GameObject o){
		Rect r = nextRect();
		// The box is centred on the slot's rect; for rect (1000,0,20,20) the centre is (1010,10).
		// ScreenToWorldPoint returns the point unchanged, so a touch at the rect's pixels falls in
		// the box.
		o.transform.position = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
		// contains multiplies the size by the localScale of the object and of each of its parents.
		// So the box matches the rect only while those scales stay at 1.
		o.AddComponent<BoxCollider2D>().size = new Vector2(r.width, r.height);
		return o;
	}

	//MenuCommandのボタン (当たり判定でTouchEventを呼ぶ)
	static GameObject command(GameObject parent, string buttonid){
		// The button is a collider child named after its id, and its MenuCommand carries that same
		// id.
		GameObject o = collider(child(parent, buttonid));
		o.AddComponent<MenuCommand>().buttonid = buttonid;
		return o;
	}

	//メニュー: スクリプトと、idごとのMenuCommandのボタン
	static GameObject commandMenu(string name, Type script, params string[] ids){
		GameObject o = prefab(name, script);
		// Buttons are made in the order of the ids given, so they take consecutive slots.
		foreach (string id in ids) command(o, id);
		return o;
	}

	//MenuCommandのGUIボタン ("button" はwindowModeに足す、"button_cancel" は戻る)
	static GameObject guiCommand(GameObject parent, string name, string buttonid){
		GameObject o = gui(child(parent, name));
		// The MenuCommand is added after the GUITexture, on the same object.
		o.AddComponent<MenuCommand>().buttonid = buttonid;
		return o;
	}

	static Texture[] textures(int n){
		Texture[] a = new Texture[n];
		// Each element is a distinct new Texture2D, so no two entries share an object.
		for (int i = 0; i < n; i++) a[i] = new Texture2D();
		return a;
	}

	static Sprite[] sprites(int n){
		Sprite[] a = new Sprite[n];
		// Each element is a distinct new Sprite.
		for (int i = 0; i < n; i++) a[i] = new Sprite();
		return a;
	}
}
