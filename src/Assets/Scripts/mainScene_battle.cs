using UnityEngine;

//---------------------------------------------------------------------------------
//シーン: 戦闘 (btlScript, MenuBattle, MenuEnemy, MenuReasearch, useScript, effectScript, endingScript)
//絵と音は空。タッチできるものはそれぞれ別の場所に置く。
//---------------------------------------------------------------------------------
public static partial class mainScene {

	//戦闘画面、戦闘メニュー、敵の選択、調査、スキルの演出、エンディング
	static void setBattle(gmScript gm){
		gm.battlePrefab = battleField();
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
		btl.enemyPrefab.AddComponent<BoxCollider2D>();

		//敵の行動メッセージ (enemyScriptが80フレームで消す。子のname/actionは表示だけ)
		btl.enemyWin = prefab("EnemyWindow", typeof(enemyScript));

		//結果ウィンドウ (どこをタッチしても次へ進む。gold/exp/defeatedは表示だけ)
		btl.resultWin = gui(prefab("ResultWindow"));

		//からくり (job 9) とペット (DataEnemy "900"+no)
		btl.robot = new GameObject[]{ battleFighter("Karakuri") };
		btl.pet = new GameObject[10];
		for (int i = 0; i < btl.pet.Length; i++) btl.pet[i] = battleFighter("Pet" + i);

		//行動する者の頭上の印 (しばらくして消える)
		btl.markaction = new GameObject[4];
		for (int i = 0; i < btl.markaction.Length; i++) {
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
		auto.GetComponent<btlScript>().iconauto = btl.iconauto;
		return battle;
	}

	//敵・ペットの姿 (enemyScriptが倒れたときに縮めて消す。消滅音のAudioSource)
	static GameObject battleFighter(string name){
		GameObject o = prefab(name, typeof(enemyScript));
		o.AddComponent<SpriteRenderer>();
		o.AddComponent<AudioSource>();
		o.GetComponent<enemyScript>().lost = new AudioClip { name = "lost" };
		return o;
	}

	//戦闘メニュー (ボタンの形 0 と 1): 攻撃、防御、スキル、前衛後衛、逃走、アイテム
	static GameObject battleMenu(string name){
		GameObject menu = prefab(name, typeof(MenuBattle));
		MenuBattle script = menu.GetComponent<MenuBattle>();
		script.iconyubi = prefab("iconYubi");
		script.markchar = prefab("MarkInfo");
		script.markchar.AddComponent<GUITexture>();
		script.baloon = prefab("Baloon", typeof(baloonScript));
		script.baloon.GetComponent<baloonScript>().icon = sprites(78);
		//吹き出しをタッチすると状態異常の説明 (MenuIjou.showIjou が埋め、"window" のタッチで閉じる)
		script.baloon.AddComponent<BoxCollider2D>();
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
		menu.GetComponent<MenuEnemy>().iconyubi = prefab("iconYubi");
		//戻る (windowModeの最後を外し、前のメニューを出す)
		guiCommand(menu, "button_cancel", "cancel");
		return menu;
	}

	//調査 (スキル chousa): 敵のデータを表示する。button_cancelで戦闘を続ける
	static GameObject battleMenuResearch(){
		GameObject menu = prefab("MenuResearch", typeof(MenuReasearch));
		gui(child(menu, "button_cancel"), typeof(MenuReasearch));
		return menu;
	}

	//スキル・攻撃の実行 (useScript) と、その演出 (effectScript: 絵、効果音、ダメージの数字)
	static GameObject battleSkill(){
		GameObject skill = prefab("Skill", typeof(useScript));
		GameObject effect = prefab("Effect", typeof(effectScript));
		effectScript script = effect.GetComponent<effectScript>();
		script.image = sprites(280);
		script.se = new AudioClip[30];
		for (int i = 0; i < script.se.Length; i++) script.se[i] = new AudioClip { name = "effect" + i };
		foreach (string part in new string[]{ "effect1", "effect2" }) {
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
		script.endingrollPrefab1 = prefab("EndingRoll1", typeof(TimeDelete));
		script.endingrollPrefab2 = prefab("EndingRoll2", typeof(TimeDelete));
		script.endingrollPrefab3 = prefab("EndingRoll3");
		foreach (GameObject roll in new GameObject[]{ script.endingrollPrefab1, script.endingrollPrefab2, script.endingrollPrefab3 }) {
			roll.AddComponent<TextMesh>();
			TimeDelete timer = roll.GetComponent<TimeDelete>();
			if (timer != null) timer.time = 330;
		}
		script.endingrollPrefab3.GetComponent<TextMesh>().text = "Fin";
		script.endingroll1 = new string[]{ "Telretia" };
		script.endingroll2 = new string[]{ "Thank you for playing!" };
		gui(child(ending, "touch"), typeof(endingScript));
		return ending;
	}
}
