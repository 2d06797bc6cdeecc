/*
 * Shows and edits one character's sheet: stats, resistances, position, equipment, skills and
 * experience. The component sits on the window root named MenuChar(Clone) and on its child
 * buttons. Every instance looks up the root's component into charscript, so a button handler
 * changes the root's chardata and then calls charscript.UpdataPage to redraw. The root's Start
 * caches the child panels, hides them, loads the character given by gmScript.selectcharid and
 * draws the first page. gmScript.category picks the panel that UpdataPage shows. Actions that open
 * another window append a three-letter code to gmScript.windowMode and destroy the button's
 * parent.
 */
using UnityEngine;

public class MenuChar : MonoBehaviour {

	telretia2DScript telretia;
	gmScript gmscript;

	/// <summary>
	/// The root instance's component; on the root itself this is the same object.
	/// </summary>
	MenuChar charscript;
	/// <summary>
	/// Panel and button references are set only in the root's Start, so UpdataPage works only when
	/// it is called on the root.
	/// </summary>
	GameObject person;
	GameObject[] eq;
	GameObject[] skill;
	GameObject button_equip;
	GameObject button_pos;
	GameObject button_teamout;
	GameObject button_chardelete;
	/// <summary>
	/// This window's own icons for the change-position button, separate from gmScript.iconpos,
	/// which the position label uses.
	/// </summary>
	public Texture[] iconpos;
	/// <summary>
	/// The character on display; the arrow buttons replace it on the root and also update
	/// selectcharid.
	/// </summary>
	CharData chardata;
	public int eqid;//選択した装備ID

	void Awake(){
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
	}

	// Use this for initialization
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		charscript = GameObject.Find("MenuChar(Clone)").GetComponent<MenuChar>();
		
		// Only the root builds the UI; child instances just keep the three references.
		if(name == "MenuChar(Clone)"){
			//ユーザーインターフェイスの初期化
			person = this.transform.FindChild("stateinfo").gameObject;
			person.SetActive(false);
			eq = new GameObject[4];
			// Four equipment panels and six skill panels, named eqinfo0-3 and skillinfo0-5, stay
			// hidden until a category shows them.
			for(int i=0;i<4;i++){
				eq[i] = this.transform.FindChild("eqinfo"+i).gameObject;
				eq[i].SetActive(false);
			}
			skill = new GameObject[6];
			for(int i=0;i<6;i++){
				skill[i] = this.transform.FindChild("skillinfo"+i).gameObject;
				skill[i].SetActive(false);
			}
			chardata = gmscript.playerData.getCharDataId(gmscript.selectcharid);
			gmscript.page = 0;

			button_equip = this.transform.FindChild("button_changeequip").gameObject;
			button_pos = this.transform.FindChild("button_changepos").gameObject;
			button_teamout = this.transform.FindChild("button_teamout").gameObject;
			button_chardelete = this.transform.FindChild("button_chardelete").gameObject;
			UpdataPage();

		}
	}

	// Update is called once per frame
	void Update () {
		if(telretia.getTouchDown(this.gameObject) && gmscript.isCommand){
			if(name == "arrow_left" || name == "arrow_right"){
				//キャラ全員からウィンドウモード毎に選択できるキャラの一覧を取り出す
				gmscript.playSe("touch");
				// The code checked is the three characters before the last three: for windowMode
				// AbcCtmXyz, Length 9 gives Substring(3,3) = Ctm. Sic lists every character, while
				// Ctm or Stc lists only the team.
				string wtemp = gmscript.windowMode.Substring(gmscript.windowMode.Length - 6,3);
				string CharId = charscript.chardata.id;
				CharData[] pc = null;
				if(wtemp == "Sic"){//キャラ管理からの場合は全キャラ指定可能
					pc = gmscript.playerData.charData;
				}
				if(wtemp == "Ctm" || wtemp == "Stc"){//マップからチーム編成の場合はチームのみ指定可能
					pc = gmscript.playerData.teamData;
				}

				bool isSelectMode = true;
				bool isNowSelect = false;
				int i = 0;
				// The scan starts at index 0 and skips null slots. It flags the current id, then
				// selects the next non-null slot in the chosen direction, wrapping at both ends.
				// With [A, null, B, C] and B current, right stops at C; left visits 0, 3, 2 (B
				// found), 1 and 0, then picks A. A lone character wraps back to itself. The loop
				// ends only after the current id has been seen in pc.
				do{
					if(pc[i] != null){
						if(isNowSelect == true){//もうすでに選択中のキャラは次に検出されたキャラを選択候補に入れる
							isSelectMode = false;
							charscript.chardata = pc[i];//←からの場合は１つキャラを戻したCharDataを到達した時点で持たせる
							gmscript.selectcharid = pc[i].id;//←からの場合は１つキャラを戻したIDを到達した時点で持たせる
						}else{
							if(pc[i].id == CharId){//現在選択中なら次に検出されたキャラを
								isNowSelect = true;
							}
						}
					}

					//ループで次のキャラ指定を処理
					if(name == "arrow_right"){//→
						i++;
						if(i > pc.Length - 1){
							i = 0;
						}
					}else{//←
						i--;
						if(i < 0){
							i = pc.Length - 1;
						}
					}
				}while(isSelectMode);

				// The redraw runs on the root, because the new chardata lives there.
				charscript.UpdataPage();
			}
			if(name == "button_person"){//キャラパーソナルカテゴリ
				gmscript.playSe("touch");
				// The category is stored in gmScript, so it also carries over to the next MenuChar
				// window.
				gmscript.category = "person";
				charscript.UpdataPage();
			}
			if(name == "button_changeequip"){//キャラ装備変更カテゴリ
				gmscript.playSe("touch");
				gmscript.category = "eq";
				charscript.UpdataPage();
			}
			if(name == "button_changeskill"){//キャラスキル変更カテゴリ
				gmscript.playSe("touch");
				gmscript.category = "skill";
				charscript.UpdataPage();
			}
			if(name == "button_changepos"){//キャラ前衛後衛切り替え
				// Only 0 and 1 toggle; any other pos plays no sound and changes nothing.
				if(charscript.chardata.pos == 0){//前衛
					gmscript.playSe("touch");
					charscript.chardata.pos = 1;
					charscript.UpdataPage();
				}else if(charscript.chardata.pos == 1){//後衛
					gmscript.playSe("touch");
					charscript.chardata.pos = 0;
					charscript.UpdataPage();
				}
				//退避中の時は押せないので注意
			}
			if(name == "button_teamout"){//チームから外す
				// Removal works only when the top window code is Twn; otherwise the ng sound plays
				// and nothing changes.
				if(gmscript.getWintop() != "Twn"){gmscript.playSe("ng");return;}
				gmscript.playSe("dump");

				// pos is set to -1, the value that UpdataPage treats as neither row and answers by
				// showing only the delete button; backWinstr runs before the team menu is created.
				int i = gmscript.getTeamElement(charscript.chardata);
				gmscript.playerData.teamData[i].pos = -1;
				gmscript.playerData.teamData[i].disArm();
				gmscript.playerData.teamData[i] = null;
				gmscript.backWinstr();
				GameObject lobj = (GameObject)Instantiate(gmscript.menuTeam);
				Destroy(this.gameObject.transform.parent.gameObject);
			}
			if(name == "button_chardelete"){//キャラ削除
				if(gmscript.getWintop() != "Twn"){gmscript.playSe("ng");return;}
				gmscript.playSe("dump");
				gmscript.ischecktouch = 0;//このフレームの反応を飛ばす
				// The matching slot is disarmed and nulled, charData is re-sorted with
				// sortCharData, and the list reopens; the return leaves the loop after the first
				// match.
				for(int i=0;i < gmscript.playerData.charData.Length;i++){
					if(gmscript.playerData.charData[i].id == charscript.chardata.id){

						gmscript.playerData.charData[i].disArm();
						gmscript.playerData.charData[i] = null;
						gmscript.sortCharData(gmscript.playerData.charData);
						gmscript.backWinstr();

						GameObject lobj = (GameObject)Instantiate(gmscript.menuList);
						Destroy(this.gameObject.transform.parent.gameObject);
						return;
					}
				}
				return;
			}
			if(name.IndexOf("eqinfo") != -1){//装備をクリック
				gmscript.playSe("touch");
				gmscript.windowMode = gmscript.windowMode + "Eim";
				// The slot index is the last character of the panel name: eqinfo2 stores the
				// string 2 in selectequipid. Unlike skills, equipment has no Twn check.
				gmscript.selectequipid = name.Substring(name.Length -1,1);//クリックしたオブジェクト名から装備IDを選出
				GameObject lobj = (GameObject)Instantiate(gmscript.menuList);
				Destroy(this.gameObject.transform.parent.gameObject);
			}
			if(name.IndexOf("skillinfo") != -1){//スキルをクリック
				if(gmscript.getWintop() != "Twn"){gmscript.playSe("ng");return;}
				gmscript.playSe("touch");
				gmscript.windowMode = gmscript.windowMode + "Csk";
				// Skill slots reuse selectequipid: skillinfo5 stores 5. Like team removal, this
				// needs Twn as the top window code.
				gmscript.selectequipid = name.Substring(name.Length -1,1);//クリックしたオブジェクト名からスキルIDを選出
				GameObject lobj = (GameObject)Instantiate(gmscript.menuList);
				Destroy(this.gameObject.transform.parent.gameObject);
			}
		}
	}

	/// <summary>
	/// Redraws the root window from chardata in three steps: the header stats, then the position
	/// buttons, then, after hiding every panel, the one panel named by gmScript.category.
	/// </summary>
	public void UpdataPage(){
		Texture[] jobicon = null;
		// sex picks the male or female job icons; any value other than 0 or 1 leaves jobicon null.
		if(chardata.sex == 0) {jobicon = gmscript.iconjob_m;}
		if(chardata.sex == 1) {jobicon = gmscript.iconjob_f;}

		this.transform.FindChild("charchip").guiTexture.texture = jobicon[chardata.job];
		this.transform.FindChild("name").guiText.text = chardata.name[gmscript.systemData.language];
		this.transform.FindChild("lv").guiText.text = "" + chardata.getLv();
		// pet -1 means no pet and blanks the caption; otherwise the id is built by concatenation,
		// so pet 3 gives 9003. The pet level line is written in both cases.
		if(chardata.pet != -1){
			CharData ec = DataBase.getEnemyData("900" + chardata.pet);
			this.transform.FindChild("petlv_cap").guiText.text = ec.name[gmscript.systemData.language] + DataBaseText.getText("petno",gmscript.systemData.language) + "LV";
		}else{
			this.transform.FindChild("petlv_cap").guiText.text = "";
		}
		this.transform.FindChild("petlv").guiText.text = "" + chardata.getPetLv();
		this.transform.FindChild("hp").guiText.text = "" + chardata.getHp() + "/" + chardata.getMaxHp();
		this.transform.FindChild("sp").guiText.text = "" + chardata.getSp() + "/" + chardata.getMaxSp();
		this.transform.FindChild("str").guiText.text = "" + chardata.getStr();
		this.transform.FindChild("vit").guiText.text = "" + chardata.getVit();
		this.transform.FindChild("itl").guiText.text = "" + chardata.getItl();
		this.transform.FindChild("dex").guiText.text = "" + chardata.getDex();
		this.transform.FindChild("spr").guiText.text = "" + chardata.getSpr();
		this.transform.FindChild("at").guiText.text = "" + chardata.getAt();
		this.transform.FindChild("df").guiText.text = "" + chardata.getDf();
		// Elemental resistances use getResist1 indices 1 to 4, and status resistances use
		// getResist2 indices 0 to 4.
		this.transform.FindChild("fire").guiText.text = "" + chardata.getResist1(1);
		this.transform.FindChild("ice").guiText.text = "" + chardata.getResist1(2);
		this.transform.FindChild("energy").guiText.text = "" + chardata.getResist1(3);
		this.transform.FindChild("poison").guiText.text = "" + chardata.getResist1(4);
		this.transform.FindChild("wing").guiText.text = "" + chardata.getResist2(0);
		this.transform.FindChild("sleep").guiText.text = "" + chardata.getResist2(1);
		this.transform.FindChild("mahi").guiText.text = "" + chardata.getResist2(2);
		this.transform.FindChild("confuse").guiText.text = "" + chardata.getResist2(3);
		this.transform.FindChild("vision").guiText.text = "" + chardata.getResist2(4);

		//前衛後衛によってボタン表示を変更
		if(chardata.pos == 0){
			button_equip.SetActive(true);
			button_pos.SetActive(true);
			button_teamout.SetActive(true);
			button_chardelete.SetActive(false);
			this.transform.FindChild("pos").guiTexture.texture = gmscript.iconpos[0];
			this.transform.FindChild("button_changepos").guiTexture.texture = iconpos[1];
		}else if(chardata.pos == 1){
			button_equip.SetActive(true);
			button_pos.SetActive(true);
			button_teamout.SetActive(true);
			button_chardelete.SetActive(false);
			this.transform.FindChild("pos").guiTexture.texture = gmscript.iconpos[1];
			this.transform.FindChild("button_changepos").guiTexture.texture = iconpos[0];
		}else{//退避中
			// Any other pos, such as -1 after team removal, shows only the delete button, and the
			// pos label keeps its previous texture.
			button_chardelete.SetActive(true);
			button_equip.SetActive(false);
			button_pos.SetActive(false);
			button_teamout.SetActive(false);
			this.transform.FindChild("button_changepos").guiTexture.texture = null;
		}

		//ウィンドウを一度初期化
		person.SetActive(false);
		for(int i=0;i<4;i++){
			eq[i].SetActive(false);
		}
		for(int i=0;i<6;i++){
			skill[i].SetActive(false);
		}

		//カテゴリーで表示を切り替え
		if(gmscript.category == "person"){
			person.SetActive(true);
			//キャラのパーソナル情報
			person.transform.FindChild("job_cap").gameObject.guiText.text = DataBaseText.getText("job",gmscript.systemData.language);
			person.transform.FindChild("jobicon").gameObject.guiTexture.texture = gmscript.iconjobs[chardata.job];
			person.transform.FindChild("jobname").gameObject.guiText.text = DataBase.jobData[chardata.job].name[gmscript.systemData.language];
			person.transform.FindChild("joblv").gameObject.guiText.text = "" + chardata.getJobLv();
			person.transform.FindChild("exp_cap").gameObject.guiText.text = DataBaseText.getText("exp",gmscript.systemData.language);	
			int cexp = chardata.charexp;
			int cnextexp = chardata.getNextExp();
			// rate is capped at 1, so the bar never exceeds 192 scaled pixels: 30 of 120 gives
			// 0.25, which is 48 * getScale().
			float rate = (float)cexp / (float)cnextexp;//ゲージ用の割合
			if(rate > 1){rate = 1;}
			//チャクターの経験値
			if(chardata.getLv() >= 50){//仮の最大レベル
				// At level 50 or more, the numbers become dashes and the bar is drawn full.
				person.transform.FindChild("exp").gameObject.guiText.text = "----- / -----";
				Rect expbar = person.transform.FindChild("expbar1").transform.guiTexture.pixelInset;
				expbar.width = 192 * telretia.getScale();
				person.transform.FindChild("expbar1").guiTexture.pixelInset = expbar;
			}else{
				person.transform.FindChild("exp").gameObject.guiText.text = "" + cexp + " / " + cnextexp;
				Rect expbar = person.transform.FindChild("expbar1").transform.guiTexture.pixelInset;
				expbar.width = 192 * rate * telretia.getScale();
				person.transform.FindChild("expbar1").guiTexture.pixelInset = expbar;
			}
			person.transform.FindChild("pro_cap").gameObject.guiText.text = DataBaseText.getText("pro",gmscript.systemData.language);	
			// Job experience is read for the current job only, then drawn the same way with its
			// own cap at job level 50.
			int jexp = chardata.jobexp[chardata.job];
			int jnextexp = chardata.getNextJobExp();
			rate = (float)jexp / (float)jnextexp;//ゲージ用の割合
			if(rate > 1){rate = 1;}
			//職業の経験値
			if(chardata.getJobLv() >= 50){//仮の最大レベル
				person.transform.FindChild("pro").gameObject.guiText.text = "----- / -----";
				Rect expbar = person.transform.FindChild("probar1").transform.guiTexture.pixelInset;
				expbar.width = 192 * telretia.getScale();
				person.transform.FindChild("probar1").guiTexture.pixelInset = expbar;
			}else{
				person.transform.FindChild("pro").gameObject.guiText.text = "" + jexp + " / " + jnextexp;
				Rect expbar = person.transform.FindChild("probar1").transform.guiTexture.pixelInset;
				expbar.width = 192 * rate * telretia.getScale();
				person.transform.FindChild("probar1").guiTexture.pixelInset = expbar;
			}
			//状態異常のアイコンを表示
			int iconno = 0;
			for(int i=0;i<chardata.status.Length;i++){
				if(chardata.getStatus(i) != 0){
					person.transform.FindChild("icon"+iconno).transform.guiTexture.texture = gmscript.iconijou[i];
					iconno++;
				}
			}
			//前のキャラのアイコンを消す
			for(;iconno<gmscript.iconijou.Length;iconno++){
				person.transform.FindChild("icon"+iconno).transform.guiTexture.texture = null;
			}
		}
		if(gmscript.category == "eq"){
			//装備一覧を表示
			for(int i=0;i<4;i++){
				// Reads through charscript, which on the root is this same component.
				ItemData id = gmscript.playerData.getItemDataId(charscript.chardata.eq[i]);
				charscript.eq[i].transform.FindChild("icon").gameObject.guiTexture.texture = Resources.Load("Images/icon/item/"+id.icon) as Texture2D;
				charscript.eq[i].transform.FindChild("name").gameObject.guiText.text = id.getName(gmscript.systemData.language);
				charscript.eq[i].SetActive(true);	
			}
		}
		if(gmscript.category == "skill"){
			//スキル一覧を表示
			for(int i=0;i<6;i++){
				// All six setskill slots are drawn; each id is looked up in DataBase, and its icon
				// index selects from gmScript.iconskill.
				SkillData sd = DataBase.getSkillDataId(chardata.setskill[i]);
				charscript.skill[i].transform.FindChild("icon").gameObject.guiTexture.texture = gmscript.iconskill[sd.icon];
				charscript.skill[i].transform.FindChild("name").gameObject.guiText.text = sd.name[gmscript.systemData.language];
				charscript.skill[i].SetActive(true);	
			}
		}
	}
}
