using UnityEngine;

//---------------------------------------------------------------------------------
//街のメニュー (ギルド、宿屋、診療所、店、入口、設定) と、それらから開く画面
//(名前入力、職業選択、リスト、キャラ情報、パーティ編成、アイテム、隠しコマンド、デバッグ、レビュー)
//---------------------------------------------------------------------------------
public static partial class mainScene {

	//リストの行の場所 (行は下へ 48*i (MenuList) / 72*i (MenuTeam) ずらされる。他のボタンは x>=1000)
	static readonly Rect menusRowRect = new Rect(0, 400, 200, 40);

	static void setMenus(gmScript gm){
		gm.menuGuild = menusGuild();
		gm.menuInn = menusInn();
		gm.menuClinic = menusClinic();
		gm.menuShop = menusShop();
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

	//ギルド: キャラ作成、転職、キャラ確認、パーティ編成、ステータス、スキル、アイテム、戻る
	static GameObject menusGuild(){
		GameObject o = prefab("MenuGuild", typeof(MenuGuild));
		foreach (string id in new string[]{ "charcreate", "jobchange", "charcheck", "teamedit", "Stc", "useskill", "useitem", "exit" }) {
			command(o, id);
		}
		return o;
	}

	//宿屋: 泊まる、預ける、引き出す、戻る
	static GameObject menusInn(){
		GameObject o = prefab("MenuInn", typeof(MenuInn));
		foreach (string id in new string[]{ "tomaru", "azukeru", "hikidasu", "exit" }) {
			command(o, id);
		}
		return o;
	}

	//診療所: 治療、戻る
	static GameObject menusClinic(){
		GameObject o = prefab("MenuClinic", typeof(MenuClinic));
		foreach (string id in new string[]{ "cure", "exit" }) {
			command(o, id);
		}
		return o;
	}

	//店: 買う(武器、盾、防具、アクセサリ、道具)、売る、品定め、改造、戻る
	static GameObject menusShop(){
		GameObject o = prefab("MenuShop", typeof(MenuShop));
		foreach (string id in new string[]{ "buyweapon", "buyshield", "buyarmor", "buyaccessory", "buyitem", "sell", "judg", "modify", "exit" }) {
			command(o, id);
		}
		return o;
	}

	//入口: 草原へ、異次元へ ("Button": eventflg[11] が 0 なら MenuEntrance が消す)、戻る
	static GameObject menusEntrance(){
		GameObject o = prefab("MenuEntrance", typeof(MenuEntrance));
		command(o, "sougen");
		GameObject ijigen = collider(child(o, "Button", typeof(MenuEntrance)));
		ijigen.AddComponent<MenuCommand>().buttonid = "ijigen";
		command(o, "exit");
		return o;
	}

	//設定: タイトルへ、音、言語、ボタン配置、セーブ、データ削除、ヘルプ、隠し、戻る
	static GameObject menusSetting(){
		GameObject o = prefab("MenuSetting", typeof(MenuSetting));
		foreach (string name in new string[]{ "button_backtitle", "button_sound", "button_language", "button_type", "button_datasave", "button_datadelete", "button_helpsite" }) {
			gui(child(o, name), typeof(MenuSetting));
		}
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
		child(o, "textbox", typeof(textboxScript));
		gui(child(o, "button_male"), typeof(MenuName));
		gui(child(o, "button_female"), typeof(MenuName));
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
		GameObject o = prefab("MenuList", typeof(MenuList), typeof(eventScript));
		MenuList list = o.GetComponent<MenuList>();
		list.listcharPrefab = menusRow("ListChar", typeof(MenuList));
		list.listitemPrefab = menusRow("ListItem", typeof(MenuList));
		list.listskillPrefab = menusRow("ListSkill", typeof(MenuList));
		list.buttonleft = gui(child(o, "button_left"), typeof(MenuList));
		list.buttonright = gui(child(o, "button_right"), typeof(MenuList));
		gui(child(o, "button_infochange"), typeof(MenuList));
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
		for (int i = 0; i < 4; i++) gui(child(o, "eqinfo" + i), typeof(MenuChar));
		for (int i = 0; i < 6; i++) gui(child(o, "skillinfo" + i), typeof(MenuChar));
		foreach (MenuChar c in menusAll<MenuChar>(o)) c.iconpos = textures(2);
		guiCommand(o, "button_cancel", "");
		return o;
	}

	//パーティ編成: 4行 (listTeam)、キャンセル
	static GameObject menusTeam(){
		GameObject o = prefab("MenuTeam", typeof(MenuTeam));
		MenuTeam team = o.GetComponent<MenuTeam>();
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
		o.GetComponent<MenuCheat>().code = string.Empty;
		child(o, "cheatbox", typeof(cheatboxScript));
		gui(child(o, "button_check"), typeof(MenuCheat));
		guiCommand(o, "button_cancel", "");
		return o;
	}

	//デバッグ表示 (機種、画面の種類と場所、ログ)
	static GameObject menusDebug(){
		GameObject o = prefab("Debug");
		child(o, "debugtext1", typeof(debugScript), typeof(GUIText));
		child(o, "debugtext2", typeof(debugScript), typeof(GUIText));
		for (int i = 0; i < 10; i++) child(o, "debuglog" + i, typeof(debugScript), typeof(GUIText));
		return o;
	}

	//レビューのお願い: はい、いいえ (uGUIのButton、OnClickにMenuReviewのメソッド)
	static GameObject menusReview(){
		GameObject o = prefab("MenuReview", typeof(MenuReview));
		MenuReview review = o.GetComponent<MenuReview>();
		gui(child(o, "button_okreview")).AddComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(review.button_okreview);
		gui(child(o, "button_noreview")).AddComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(review.button_noreview);
		return o;
	}

	//リストの行 (タッチできるGUITextureを予約の場所に置く)
	static GameObject menusRow(string name, System.Type script){
		GameObject o = prefab(name, script);
		o.AddComponent<GUITexture>().pixelInset = menusRowRect;
		return o;
	}

	//オブジェクトとその子孫にある T
	static System.Collections.Generic.List<T> menusAll<T>(GameObject o) where T : Component {
		System.Collections.Generic.List<T> all = new System.Collections.Generic.List<T>();
		T c = o.GetComponent<T>();
		if (c != null) all.Add(c);
		for (int i = 0; i < o.transform.childCount; i++) all.AddRange(menusAll<T>(o.transform.GetChild(i).gameObject));
		return all;
	}
}
