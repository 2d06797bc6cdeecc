/*
 * Drives the battle command window. The same component sits on the window root and on each command
 * button, and the GameObject name picks what it does. On the root, Start places the pointer icon
 * beside the acting character from btlScript and marks that character's team slot. It also adds a
 * status balloon above each team member, pet and enemy that has a nonzero status, and sets the
 * position button's texture. On a button, Update reacts to a touch only while gmScript.isCommand
 * is set. It passes the choice to btlScript, a skill object or a follow-up menu, then destroys the
 * pointer and the button's parent window.
 */
using UnityEngine;

public class MenuBattle : MonoBehaviour {

	telretia2DScript telretia;
	gmScript gmscript;
	btlScript btlscript;

	MenuBattle bcmdscript;
	public GameObject iconyubi;
	public GameObject markchar;
	public GameObject baloon;
	public Texture[] iconpos;
	public bool isescape;

	int count;

	/// <summary>
	/// Scaling is applied in Awake, so it happens before this object's Start reads or writes any
	/// pixel insets.
	/// </summary>
	void Awake(){
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
	}

	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		btlscript = GameObject.Find("Battle(Clone)").GetComponent<btlScript>();
		bcmdscript = this.gameObject.GetComponent<MenuBattle>();

		isescape = false;
		count = 0;
		//自分のキャラの場合はカーソルをつける
		if(name == "MenuBattle(Clone)" || name == "MenuBattle1(Clone)"){
			GameObject iobj = (GameObject)Instantiate(iconyubi);
			Vector3 charpos = GameObject.Find(btlscript.actionchar.obj).transform.position;
			iobj.transform.position = new Vector3(charpos.x -1.7f,charpos.y + 0.5f,0);
			iobj.transform.parent = this.gameObject.transform;

			//キャラの印
			if(GameObject.Find("MarkInfo(Clone)") == null){
				GameObject kobj = (GameObject)Instantiate(markchar);
				int no = 0;
				// no stays 0 when the acting character's id matches no team slot, and a later
				// match overwrites an earlier one.
				for(int i=0;i<gmscript.playerData.teamData.Length;i++){
					if(gmscript.playerData.teamData[i] != null){
						if(gmscript.playerData.teamData[i].id == btlscript.actionchar.id){
							no = i;
						}
					}
				}
				Rect lposR = kobj.transform.guiTexture.pixelInset;
				// Rows are 20 pixels apart from 455 before scaling: slot 2 gives (460 - 45) = 415,
				// multiplied by getScale().
				lposR.y = (460 - (5 + no*20))*telretia.getScale();
				kobj.transform.guiTexture.pixelInset = lposR;
			}

			//プレイヤーチームのバルーン
			for(int i=0;i<gmscript.playerData.teamData.Length;i++){
				if(gmscript.playerData.teamData[i] != null){
					bool isst = false;
					// The loop starts at 1, so status index 0 never causes a balloon.
					for(int j=1;j<gmscript.playerData.teamData[i].status.Length;j++){
						if(gmscript.playerData.teamData[i].getStatus(j) != 0){isst = true;}
					}
					if(isst){
						GameObject tobj = (GameObject)Instantiate(baloon);
						// Names carry the group and slot, such as baloonteam2, and parenting to
						// this window ties each balloon's lifetime to it.
						tobj.name = "baloonteam"+i;
						tobj.GetComponent<baloonScript>().chardata = gmscript.playerData.teamData[i];
						Vector3 gpos = GameObject.Find(gmscript.playerData.teamData[i].obj).transform.position;
						tobj.transform.position = new Vector3(gpos.x,gpos.y + 2,0);
						tobj.transform.parent = this.gameObject.transform;
					}
				}
			}

			//プレイヤーペットのバルーン
			for(int i=0;i<gmscript.playerData.petData.Length;i++){
				if(gmscript.playerData.petData[i] != null){
					bool isst = false;
					for(int j=1;j<gmscript.playerData.petData[i].status.Length;j++){
						if(gmscript.playerData.petData[i].getStatus(j) != 0){isst = true;}
					}
					if(isst){
						GameObject tobj = (GameObject)Instantiate(baloon);
						tobj.name = "baloonpet"+i;
						tobj.GetComponent<baloonScript>().chardata = gmscript.playerData.petData[i];
						Vector3 gpos = GameObject.Find(gmscript.playerData.petData[i].obj).transform.position;
						tobj.transform.position = new Vector3(gpos.x,gpos.y + 2,0);
						tobj.transform.parent = this.gameObject.transform;
					}
				}
			}

			//敵のバルーン
			for(int i=0;i<gmscript.playerData.enemyData.Length;i++){
				if(gmscript.playerData.enemyData[i] != null){
					bool isst = false;
					for(int j=1;j<gmscript.playerData.enemyData[i].status.Length;j++){
						if(gmscript.playerData.enemyData[i].getStatus(j) != 0){isst = true;}
					}
					if(isst){
						GameObject tobj = (GameObject)Instantiate(baloon);
						tobj.name = "baloonenemy"+i;
						tobj.GetComponent<baloonScript>().chardata = gmscript.playerData.enemyData[i];
						Vector3 gpos = GameObject.Find(gmscript.playerData.enemyData[i].obj).transform.position;
						// Enemy balloons rise by size/1.5 and are capped at y = 8: size 6 adds 4,
						// so y 3 gives 7 but y 5 is held to 8.
						float hi = gpos.y + gmscript.playerData.enemyData[i].size/1.5f;
						if(hi > 8){hi = 8;}
						tobj.transform.position = new Vector3(gpos.x,hi,0);
						tobj.transform.parent = this.gameObject.transform;
					}
				}
			}

			CharData cd = btlscript.actionchar;
			// The button shows the icon of the other row, index 1 for pos 0 and index 0 for pos 1.
			if(cd.pos == 0){//前衛の場合
				GameObject.Find("button_pos").transform.guiTexture.texture = iconpos[1];
			}else if(cd.pos == 1){//後衛の場合
				GameObject.Find("button_pos").transform.guiTexture.texture = iconpos[0];
			}else{//退避中なら表示しない
				GameObject.Find("button_pos").transform.guiTexture.texture = null;
			}
		}
	}
	
	void Update () {
		// Both conditions are checked every frame; while isCommand is false, touches on any button
		// are ignored.
		if(telretia.getTouchDown(this.gameObject) && gmscript.isCommand){
			if(name == "button_damage"){
				gmscript.playSe("touch");
				//with以外にも物理スキルが複数アイテムにあるかを調べる
				//アイテムに「対象全体」の物理スキルがあったらMenuEnemyでの攻撃対象指定から行う
				bool isMenuEnemy = false;
				CharData cd = btlscript.actionchar;
				// Every equipped slot is checked, and one skill with target 4 is enough to route
				// through the enemy menu; otherwise the attack runs at once with a null target.
				for(int i =0 ; i < cd.eq.Length;i++){
					ItemData id = gmscript.playerData.getItemDataId(cd.eq[i]);
					SkillData sd = DataBase.getSkillDataId(id.askill);
					if(DataBase.getSkillDataId(id.askill).target == 4){isMenuEnemy = true;}
				}
				if(isMenuEnemy){//前の小窓に戻るときに
					// Appending a three-letter code to windowMode records the new sub-window;
					// MenuChar reads such codes back with Substring.
					gmscript.windowMode = gmscript.windowMode + "Sde";
					GameObject lobj = (GameObject)Instantiate(gmscript.menuEnemy);
				}else{
					btlscript.actionAttack(null);
				}
				// Unlike the position and escape branches, this path leaves the MarkInfo object in
				// place.
				Destroy(GameObject.Find("iconYubi(Clone)"));
				Destroy(this.gameObject.transform.parent.gameObject);
			}
			if(name == "button_defense"){//防衛コマンド

				// A single entry is built with skill 0900, the acting character as user, a
				// one-slot target array whose entry stays null and a zero critical rate; useSkill
				// gets it with true.
				UseSkillData[] usdata = new UseSkillData[1];
				usdata[0] = new UseSkillData();
				usdata[0].useskill = DataBase.getSkillDataId("0900");
				usdata[0].user = btlscript.actionchar;
				usdata[0].target = new CharData[1];
				usdata[0].criticalrate = 0;
				GameObject lobj = (GameObject)Instantiate(gmscript.skillPrefab);
				lobj.GetComponent<useScript>().useSkill(usdata,true);

				Destroy(GameObject.Find("iconYubi(Clone)"));
				Destroy(this.gameObject.transform.parent.gameObject);
			}
			if(name == "button_useskill"){//スキルコマンド
				CharData cd = btlscript.actionchar;
				//自分が混乱中とスロウでスキル選択でないことをチェック
				if(cd.getStatus(8) != 0 || cd.getStatus(9) != 0){
					// On refusal the window stays open and nothing else changes.
					gmscript.playSe("ng");
					return;
				}
				gmscript.playSe("touch");
				// Page and page count are zeroed before the list window is created.
				gmscript.pagemax = 0;gmscript.page = 0;
				gmscript.windowMode = gmscript.windowMode + "Usk";
				GameObject lobj = (GameObject)Instantiate(gmscript.menuList);
				Destroy(GameObject.Find("iconYubi(Clone)"));
				Destroy(this.gameObject.transform.parent.gameObject);
			}
			if(name == "button_pos"){
				gmscript.playSe("touch");
				CharData cd = btlscript.actionchar;
				// The sprite moves down one unit toward the back row and up one unit toward the
				// front; pos values other than 0 and 1 stay unchanged, yet startAction still runs.
				if(cd.pos == 0){//前衛なら後衛へ
					cd.pos = 1;
					GameObject go = GameObject.Find(cd.obj);
					Vector3 pos = go.transform.position;
					pos.y=pos.y-1;
					go.transform.position = pos;
				}else if(cd.pos == 1){//後衛なら前衛へ
					cd.pos = 0;
					GameObject go = GameObject.Find(cd.obj);
					Vector3 pos = go.transform.position;
					pos.y=pos.y+1;
					go.transform.position = pos;
				}
				btlscript.startAction();
				Destroy(GameObject.Find("MarkInfo(Clone)"));
				Destroy(GameObject.Find("iconYubi(Clone)"));
				Destroy(this.gameObject.transform.parent.gameObject);
			}
			if(name == "button_escape"){//逃走
				gmscript.playSe("move");
				// All four walking characters are turned with argument 2 before the escape is
				// resolved.
				GameObject.Find("WalkChar0").GetComponent<walkScript>().turnWalk(2);
				GameObject.Find("WalkChar1").GetComponent<walkScript>().turnWalk(2);
				GameObject.Find("WalkChar2").GetComponent<walkScript>().turnWalk(2);
				GameObject.Find("WalkChar3").GetComponent<walkScript>().turnWalk(2);
				Destroy(GameObject.Find("MarkInfo(Clone)"));Destroy(GameObject.Find("iconYubi(Clone)"));Destroy(this.gameObject.transform.parent.gameObject);
				// Each recorded escape lowers the value by 20: escapenum 0 gives 60, 1 gives 40, 3
				// gives 0 and 4 gives -20, and it is passed unclamped to actionEscape.
				int esc = 60 - gmscript.playerData.escapenum*20;
				btlscript.actionEscape(esc);
			}
		}
	}
}
