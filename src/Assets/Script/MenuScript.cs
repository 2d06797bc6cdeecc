/*
 * Menu and helper components for a Unity game share their state through the gmScript found on the
 * "GameManager" object: the windowMode string, the isCommand input flag, playerData and the
 * selection ids. Most components scale their own object in Awake, then find the camera's
 * telretia2DScript and the gmScript by name in Start. MenuTitle waits a set number of frames,
 * shows either the language menu or the title logos, and on touch loads and repairs the player
 * data before it switches to the town or the dungeon. MenuTeam builds four party rows that send a
 * touch to a member's details or to a selection list. Sound creates one object per BGM or SE, and
 * TimeDelete and alertScript remove objects after a frame count or a touch.
 */
using UnityEngine;
using System.Linq;
using System;
using LitJson;

/// <summary>
/// One script serves two roles, chosen by object name: the root "MenuTeam(Clone)" builds the text
/// box and the four rows, and each row ("list0" to "list3", cloned from listTeam) reacts to touches
/// for its own slot id.
/// </summary>
public class MenuTeam : MonoBehaviour{
	telretia2DScript telretia;		//スケーリング、タッチ関数用data
	gmScript gmscript;				//ゲームマネージャー
	MenuTeam teamscript;			//パーティメニュープレハブコンポーネント
	GameObject textbox;				//パーティメニューテキスト
	/// <summary>
	/// Filled only on the root instance; on row instances it stays four nulls.
	/// </summary>
	GameObject[] list =new GameObject[4];	//リストプレハブ
	public GameObject listTeam;		//リストプレハブ
	public Texture[] iconno;		//No
	public Texture[] iconpos;		//アイコン前衛後衛
	//リストで触ったガイド情報
	public int id;					//ガイドID
	
	//--------------------------------------------------------------------------------------------
	//              初期化（スケーリング）
	//--------------------------------------------------------------------------------------------
	void Awake (){
		//telretiaスクリプトを取得
		GameObject MainCamera = GameObject.Find("Main Camera");
		// This local hides the field, so the field stays unset until Start assigns it; Awake runs
		// before Start, so scaling is done before any layout below.
		telretia2DScript telretia = MainCamera.GetComponent<telretia2DScript>();
		//ゲームオブジェクトをリサイズ
		telretia.setScaling (this.gameObject);
	}

	//--------------------------------------------------------------------------------------------
	//              初期化（テキスト要素取得）
	//--------------------------------------------------------------------------------------------
	void Start () {
		//ゲーム情報取得
		GameObject telretiaObject = GameObject.Find("Main Camera");
		// Start looks both objects up again and stores them in the fields that Update and
		// UpdataPage use.
		telretia = telretiaObject.GetComponent<telretia2DScript>();
		GameObject gameManager = GameObject.Find("GameManager");
		gmscript = gameManager.GetComponent<gmScript>();

		//メニューのコンポーネント取得
		GameObject team=GameObject.Find ("MenuTeam(Clone)");
		teamscript=team.GetComponent<MenuTeam>();

		//テキストの取得
		if (this.gameObject.name == "MenuTeam(Clone)"){
			//パーティメニューテキスト
			textbox = (GameObject)Instantiate(gmscript.winText);
			textbox.transform.parent = this.gameObject.transform;
			gmscript.setTextbox(textbox,DataBaseText.getText("teamtext0",gmscript.systemData.language),
			                    DataBaseText.getText("teamtext1",gmscript.systemData.language),DataBaseText.getText("teamtext2",gmscript.systemData.language));

			//パーティメニューリスト
			for (int i=0;i<4;i++){
				// Each row is parented to the root, so destroying the root removes all rows with
				// it.
				list[i]=(GameObject)Instantiate(listTeam);
				list[i].transform.parent = this.gameObject.transform;
				list[i].name="list"+i;
				list[i].transform.FindChild ("no").guiTexture.texture=iconno[i];
				// The id is set right after Instantiate, before the row's own Update runs, so each
				// row knows its party slot (0 to 3).
				list[i].GetComponent<MenuTeam>().id=i;
				//座標をずらす
				Rect moderect=list[i].transform.guiTexture.pixelInset;
				// Rows stack downward by 72 scaled pixels each; with a scale of 1.5, row 2 moves
				// down 72*2*1.5 = 216 pixels.
				moderect.y-=72*i*telretia.getScale();
				list[i].transform.guiTexture.pixelInset=moderect;

				// Every child gets the same shift so that icons and texts stay aligned with their
				// row; GUITexture children move by pixelInset and GUIText children by pixelOffset,
				// and a child with both moves both.
				for (int j=0;j<list[i].transform.childCount;j++){
					GameObject childObject=list[i].transform.GetChild(j).gameObject;
					if (list[i].transform.GetChild(j).GetComponent<GUITexture>()!=null){
						moderect=childObject.transform.guiTexture.pixelInset;
						moderect.y-=72*i*telretia.getScale();
						childObject.transform.guiTexture.pixelInset=moderect;
					}
					if (list[i].transform.GetChild(j).GetComponent<GUIText>()!=null){
						Vector2 modevect=childObject.transform.guiText.pixelOffset;
						modevect.y=modevect.y-(72*i*telretia.getScale());
						childObject.transform.guiText.pixelOffset=modevect;
					}
				}
			}

			//ページ更新
			UpdataPage();
		}	
	}

	//--------------------------------------------------------------------------------------------
	//              更新処理
	//--------------------------------------------------------------------------------------------
	void Update () {
		// Only row objects (name containing "list") react, so the root ignores touches; isCommand
		// must also be true, which lets other windows block input.
		if (telretia.getTouchDown(this.gameObject) 
		    && gmscript.isCommand && this.gameObject.name.IndexOf("list")!=-1){		//ガイド選択して、指定した自身以外ならボタン押せない
			gmscript.playSe("touch");
			// A null entry marks an empty party slot.
			if (gmscript.playerData.teamData[id]!=null){		//メンバーがいたとき
				//メンバー詳細へ移動
				gmscript.windowMode += "Ich";
				// The character id is stored as a string.
				gmscript.selectcharid=""+gmscript.playerData.teamData[id].id;
				gmscript.category="person";
				GameObject menuLeft=(GameObject)Instantiate(gmscript.menuChar);
				// The parent is the root menu, so this removes the whole party menu, including
				// this row.
				Destroy(this.gameObject.transform.parent.gameObject);
			}else{
				//パーティ内容選択へ
				gmscript.windowMode += "Sta";
				// The slot index is stored as a string; touching an empty third row gives "2".
				gmscript.selectid=""+id;
				GameObject menuList=(GameObject)Instantiate(gmscript.menuList);
				// The root is found by name; with the layout built in Start it is the same object
				// as this row's parent.
				Destroy (GameObject.Find ("MenuTeam(Clone)"));
			}
		}
	}

	///--------------------------------------------------------------------------------------------
	/// パーティページ
	///--------------------------------------------------------------------------------------------
	void UpdataPage(){
		//各種データ更新
		for (int i=0;i<4;i++){
			// Filled slots show the member's data, and empty slots are blanked so the row looks
			// empty.
			if (gmscript.playerData.teamData[i]!=null){

				// Only sex 0 and 1 pick a texture table; the job value is then used as the index
				// into it.
				Texture[] texture=null;
				if (gmscript.playerData.teamData[i].sex==0)texture=gmscript.iconjob_m;
				if (gmscript.playerData.teamData[i].sex==1)texture=gmscript.iconjob_f;

				//アイコン（ジョブchara）
				list[i].transform.FindChild ("charchip").guiTexture.texture=texture[gmscript.playerData.teamData[i].job];
				//ガイド名
				list[i].transform.FindChild ("name").guiText.text=gmscript.playerData.teamData[i].name[gmscript.systemData.language];
				//レベル
				list[i].transform.FindChild ("lv").guiText.text=""+gmscript.playerData.teamData[i].getLv();
				//HP
				list[i].transform.FindChild ("hp").guiText.text=""+gmscript.playerData.teamData[i].getHp()+"/"+gmscript.playerData.teamData[i].getMaxHp();
				//SP
				list[i].transform.FindChild ("sp").guiText.text=""+gmscript.playerData.teamData[i].getSp()+"/"+gmscript.playerData.teamData[i].getMaxSp();
				//前衛後衛
				list[i].transform.FindChild ("pos").guiTexture.texture=gmscript.iconpos[gmscript.playerData.teamData[i].pos];
			}else{
				// An empty slot gets no icons and empty strings in every text field.
				list[i].transform.FindChild ("charchip").guiTexture.texture=null;
				list[i].transform.FindChild ("name").guiText.text="";
				list[i].transform.FindChild ("lv").guiText.text="";
				list[i].transform.FindChild ("hp").guiText.text="";
				list[i].transform.FindChild ("sp").guiText.text="";
				list[i].transform.FindChild ("pos").guiTexture.texture=null;
			}
		}
	}
}

//---------------------------------------------------------------------------------
//右メニュータイトル
//---------------------------------------------------------------------------------
public class MenuTitle : MonoBehaviour {
	/// <summary>
	/// The field is assigned in Start; Awake uses its own local lookup.
	/// </summary>
	telretia2DScript telretia;		//スケーリング、タッチ関数用data
	gmScript gmscript;				//ゲームマネージャー
	/// <summary>
	/// True while the component waits to show the logos or the language menu; this phase runs once.
	/// </summary>
	bool islogo;
	/// <summary>
	/// Frames counted during the logo wait.
	/// </summary>
	int countlogo;
	/// <summary>
	/// Set after a touch starts the game; it drives the frame-counted transition to town or
	/// dungeon.
	/// </summary>
	bool isstart;					//タイトル移動
	/// <summary>
	/// Frames counted after isstart is set.
	/// </summary>
	int count;						//呼吸カウント
	
	//--------------------------------------------------------------------------------------------
	//              初期化（スケーリング）
	//--------------------------------------------------------------------------------------------
	void Awake (){
		//telretiaスクリプトを取得
		GameObject MainCamera = GameObject.Find("Main Camera");
		// This local hides the field, so only Start stores the reference for Update.
		telretia2DScript telretia = MainCamera.GetComponent<telretia2DScript>();
		//ゲームオブジェクトをリサイズ
		telretia.setScaling (this.gameObject);
	}
	
	//--------------------------------------------------------------------------------------------
	//              初期化（テキスト要素取得）
	//--------------------------------------------------------------------------------------------
	void Start () {
		//ゲーム情報取得
		GameObject telretiaObject = GameObject.Find("Main Camera");
		telretia = telretiaObject.GetComponent<telretia2DScript>();
		GameObject gameManager = GameObject.Find("GameManager");
		gmscript = gameManager.GetComponent<gmScript>();

		// The logo wait begins at once, and the start transition stays off until a touch.
		islogo=true;countlogo=0;
		isstart=false;count=0;
	}
	
	//--------------------------------------------------------------------------------------------
	//              更新処理
	//--------------------------------------------------------------------------------------------
	void Update () {
		//ロゴチェック
		if (islogo) {
			// The wait counts Update calls, not seconds: countlogo climbs from 0 to 61, so this
			// runs on the 62nd frame and its real length depends on the frame rate.
			if (countlogo > 60) {
				// Removes the loading overlay if one is still on screen.
				if (GameObject.Find ("loading(Clone)") != null) {
					Destroy (GameObject.Find ("loading(Clone)"));
				}
				// On first launch the language menu replaces the logos, and isnewgame is cleared
				// so this branch runs only once; "Lng" keeps the touch check below, which needs
				// "Wtc", from matching.
				if (gmscript.isnewgame) {
					//初回起動ならロゴの代わりに言語選択 (選ぶとMenuLanguageがロゴを出す)
					gmscript.windowMode = "Lng";
					gmscript.isnewgame = false;
					Instantiate (gmscript.menuLanguage);
				} else {
				// "Wtc" is the mode the touch check below waits for.
				gmscript.windowMode = "Wtc";
				gmscript.playBGM ("title", true);

				// The title logo is picked by language index; both logos are parented to
				// "Title(Clone)", so they go away with it.
				GameObject title = (GameObject)Instantiate (gmscript.logo_title [gmscript.systemData.language]);
				title.transform.parent = GameObject.Find ("Title(Clone)").transform;

				GameObject start = (GameObject)Instantiate (gmscript.logo_start);		//MENUロゴ
				start.transform.parent = GameObject.Find ("Title(Clone)").transform;
				}

				// Clearing islogo ends the wait, so this block never runs again.
				islogo = false;
				countlogo = 0;
			} else {
				countlogo++;
			}
		}

		//もし、画面がタイトル画面遷移中でなければ、
		if (gmscript.getWinstr () == "Wtc" && telretia.getTouchDown (this.gameObject)) {
			//もし、タッチされて、ボタンが押されていたら
			//タイトル開始処理
			gmscript.playSe ("start");
			// The mode leaves "Wtc" in the next line, so further touches do not start the game a
			// second time.
			gmscript.stopBGM ();
			gmscript.windowMode = "Stt";
			
			//プレイヤーデータロード
			gmscript.LoadPlayerdata ();
			//アイテムデータの＋を改修する

            //もしセーブがおかしい（前と違うじゃないか）なら
			//アイテム＋データ修正
			for (int i=0;i<gmscript.playerData.itemData.Length;i++){
				// Saved names may carry a quality suffix after "+": "Sword+3" has index 5, so
				// name[0] becomes "Sword" and quality 3. A name with no "+", or with "+" as its
				// first character (index 0), is left unchanged. Only name[0] is rewritten.
				// int.Parse throws if the text after "+" is empty or not a number.
				ItemData itemdata=gmscript.playerData.itemData[i];
				if (itemdata!=null){
					string item=itemdata.name[0];
					int num=0;	//個数欄
					int index=itemdata.name[0].IndexOf("+");
					if (index > 0) {
						item=itemdata.name[0].Substring(0,index);
						num=int.Parse(itemdata.name[0].Substring(index+1,itemdata.name[0].Length-index-1));
						gmscript.playerData.itemData[i].name[0]=item;
						gmscript.playerData.itemData[i].quality=num;
					}
				}
			}
			//キンコーデータの＋を改修する
			for (int i=0;i<gmscript.playerData.kinkoData.Length;i++){
				// The same "+" split, applied to the kinkoData array.
				ItemData itemdata=gmscript.playerData.kinkoData[i];
				if (itemdata!=null){
					string item=itemdata.name[0];
					int num=0;	//個数欄
					int index=itemdata.name[0].IndexOf("+");
					if (index > 0) {
						item=itemdata.name[0].Substring(0,index);
						num=int.Parse(itemdata.name[0].Substring(index+1,itemdata.name[0].Length-index-1));
						gmscript.playerData.kinkoData[i].name[0]=item;
						gmscript.playerData.kinkoData[i].quality=num;
					}
				}
			}
			
			//もしチェストnullデータがあったら（ここで色々メモリデータを作る）
			//チェスト修正
			TextAsset chestAsset = Resources.Load("DataChest") as TextAsset;	//Resourcesフォルダのロード
			// The chest templates are read from the "DataChest" text asset as a JSON array with
			// LitJson; fixChest must be at least as long as this array.
			ChestData[] chestData = JsonMapper.ToObject<ChestData[]> (chestAsset.text);
			for (int i=0;i<chestData.Length;i++){
				// Only null slots are filled, so chests already in the save keep their state.
				if (gmscript.playerData.fixChest[i]==null){
					// The freshly parsed template object itself is stored in the save data.
					gmscript.playerData.fixChest[i]=chestData[i];
					//アイテム詳細
					gmscript.playerData.fixChest[i].itemdata=new ItemData[gmscript.playerData.fixChest[i].itemid.Length];
					for (int j=0;j<gmscript.playerData.fixChest[i].itemid.Length;j++){
						// Entries equal to "0000" are skipped, so their itemdata slot stays null.
						if (gmscript.playerData.fixChest[i].itemid[j]!="0000"){
							gmscript.playerData.fixChest[i].itemdata[j]=DataBase.getItemDataId(gmscript.playerData.fixChest[i].itemid[j]);
							// Logs the ID when the database has no matching item.
							if (gmscript.playerData.fixChest[i].itemdata[j]==null){
								Debug.LogError(gmscript.playerData.fixChest[i].itemid[j]+" 該当するアイテムIDなし");
							}
							// Each chest item looked up here starts with jg set to 0.
							gmscript.playerData.fixChest[i].itemdata[j].jg=0;
						}
					}
				}
			}
			
			//もし、オートマップデータがnullだったら
			int automapcount=0;
			// automapcount flattens (dungeon, floor) into one index in order; with dungeons of 3
			// and 2 floors, dungeon 1 floor 0 maps to index 3. All three automap arrays must hold
			// at least the total floor count.
			for (int i=0;i<DataBase.dungeonData.Length;i++){	
				for (int j=0;j<DataBase.dungeonData[i].floorData.Length;j++){	
					// Each of the three parallel arrays is rebuilt only where its slot is null,
					// with 400 empty map records, so saved map progress is kept.
					if (gmscript.playerData.automap[automapcount]==null){
						Debug.Log("オートマップ再定義");
						gmscript.playerData.automap[automapcount]=new AutoMapData();
						gmscript.playerData.automap[automapcount].dungeon=i;		//フロアID
						gmscript.playerData.automap[automapcount].floor=j;		//フロアID
						gmscript.playerData.automap[automapcount].maprecord=new MapRecord[400];		//街フロアのみレコード生成
					}
					if (gmscript.playerData.automap_onetime[automapcount]==null){
						gmscript.playerData.automap_onetime[automapcount]=new AutoMapData();
						gmscript.playerData.automap_onetime[automapcount].dungeon=i;		//フロアID
						gmscript.playerData.automap_onetime[automapcount].floor=j;		//フロアID
						gmscript.playerData.automap_onetime[automapcount].maprecord=new MapRecord[400];		//街フロアのみレコード生成
					}
					if (gmscript.playerData.automap_mark[automapcount]==null){
						gmscript.playerData.automap_mark[automapcount]=new AutoMapData();
						gmscript.playerData.automap_mark[automapcount].dungeon=i;		//フロアID
						gmscript.playerData.automap_mark[automapcount].floor=j;		//フロアID
						gmscript.playerData.automap_mark[automapcount].maprecord=new MapRecord[400];		//街フロアのみレコード生成
					}
					automapcount++;
				}
			}
			
			//タイトル画面遷移フラグを、移動中へ
			isstart=true;
		}
		//もし、タイトル画面が移動中ならば
		if (isstart){
			//もし、ある程度動いたら
			//街道\Dgn01 メニューDgn02 カメラ移動仕込み
			if (count>80){
				// Counts Update calls: count climbs from 0 to 81, so the switch fires on the 82nd
				// frame after the touch.
				GameObject[] showscreen1;
				string bgm1;
				GameObject[] showscreen2;
				//もし、フィールドにいたら
				if (gmscript.playerData.placeData[0]==-1){
					//街マップをロードする
					gmscript.windowMode="Twn";
					// A placeData[0] of -1 selects the town, its "town" BGM and the town menu.
					showscreen1=new GameObject[]{gmscript.townPrefab};
					bgm1="town";
					showscreen2=new GameObject[]{gmscript.menuTown};
				}else{
					//いなければダンジョンマップをロードする
					gmscript.windowMode="Dgn";
					// The dungeon shows two prefabs with no BGM name and picks its menu by the
					// buttontype setting.
					showscreen1=new GameObject[]{gmscript.dungeonPrefab,gmscript.teamPrefab};
					bgm1=null;
					showscreen2=new GameObject[]{gmscript.menuDungeon[gmscript.systemData.buttontype]};
				}
				// The title root goes in the first group and the logo and start button in the
				// later group; the screens, BGM and menu chosen above fill the groups between.
				gmscript.ShiftScreen(new GameObject[]{GameObject.Find("Title(Clone)")},30,
				                     showscreen1,0,bgm1,
				                     showscreen2,20,
					                null,new GameObject[]{GameObject.Find ("logo"),GameObject.Find ("button_start")},false,false);
				// count restarts, but isstart is not cleared here.
				count=0;
			}else{
				count++;
			}
		}
		
	}
	
}

//---------------------------------------------------------------------------------
//街メニュー
//---------------------------------------------------------------------------------
public class MenuTown : MonoBehaviour {
	/// <summary>
	/// The field is assigned in Start; Awake uses its own local lookup.
	/// </summary>
	telretia2DScript telretia;		//スケーリング、タッチ関数用data
	gmScript gmscript;				//ゲームマネージャー
	GameObject textbox;				//ダイアログ
	/// <summary>
	/// Two textures that the "bagover" icon swaps between while the bag is over its limit.
	/// </summary>
	public Texture[] iconover;
	bool isover;
	/// <summary>
	/// Decides which texture the next blink shows: true shows iconover[0].
	/// </summary>
	bool isicon;
	/// <summary>
	/// Frames since the last blink.
	/// </summary>
	int count;
	
	//--------------------------------------------------------------------------------------------
	//              初期化（スケーリング）
	//--------------------------------------------------------------------------------------------
	void Awake (){
		//telretiaスクリプトを取得
		GameObject MainCamera = GameObject.Find("Main Camera");
		// This local hides the field; Start stores the reference that Update uses.
		telretia2DScript telretia = MainCamera.GetComponent<telretia2DScript>();
		//ゲームオブジェクトをリサイズ
		telretia.setScaling (this.gameObject);
	}
	
	//--------------------------------------------------------------------------------------------
	//              初期化（テキスト要素取得）
	//--------------------------------------------------------------------------------------------
	void Start () {
		//ゲーム情報取得
		GameObject telretiaObject = GameObject.Find("Main Camera");
		telretia = telretiaObject.GetComponent<telretia2DScript>();
		GameObject gameManager = GameObject.Find("GameManager");
		gmscript = gameManager.GetComponent<gmScript>();
		
		// One script serves several objects, chosen by name: "Town(Clone)" resets per-visit state,
		// "MenuTown(Clone)" builds the dialog, and "bagover" blinks in Update.
		if (this.gameObject.name=="Town(Clone)"){
			//逃げた数
			gmscript.playerData.escapenum=0;
			// Entering town re-enables input and clears the selected character to "-1".
			gmscript.isCommand=true;
			gmscript.selectcharid="-1";
			//オートマップ初期化
			int automapcount=0;
			// Unlike MenuTitle, which fills only null slots, this rebuilds every automap_onetime
			// entry, so per-visit map records are cleared each time the town loads.
			for (int i=0;i<DataBase.dungeonData.Length;i++){		//ダンジョン分
				for (int j=0;j<DataBase.dungeonData[i].floorData.Length;j++){	//フロア分
					gmscript.playerData.automap_onetime[automapcount]=new AutoMapData();
					gmscript.playerData.automap_onetime[automapcount].dungeon=i;		//フロアID
					gmscript.playerData.automap_onetime[automapcount].floor=j;		//フロアID
					gmscript.playerData.automap_onetime[automapcount].maprecord=new MapRecord[400];		//街フロアのみレコード生成
					automapcount++;	//オートマップIDをカウントする
				}
			}
			// Dungeon-run values (chest, rate and encounter modifiers) are reset when the town
			// loads.
			gmscript.playerData.dungeonChest=null;
			gmscript.playerData.upChestrate=0;
			gmscript.playerData.upDroprate=0;
			gmscript.playerData.downEncount=0;
			gmscript.playerData.karigoya=true;
		}

		// The menu instance removes the loading overlay and shows a dialog picked by tutorial
		// step.
		if (this.gameObject.name == "MenuTown(Clone)") {
			if (GameObject.Find ("loading(Clone)") != null) {
				Destroy (GameObject.Find ("loading(Clone)"));
			}

			//街メニューテキスト
			textbox = (GameObject)Instantiate (gmscript.winText);
			textbox.transform.parent = this.gameObject.transform;

			//お手伝い矢印削除
			Destroy (gmscript.arrow);

			// Tutorial steps 1 to 6 and 17 show a message plus a guide arrow, using variant 0 or 1
			// at a fixed world position. The arrow is kept on gmscript, so the next town menu
			// destroys it before making a new one. Step 15 shows text only, and any other step
			// falls through to a random tip.
			if (gmscript.playerData.tutorial == 1) {
				gmscript.setTextbox (textbox, DataBaseText.getText ("letsgoguild", gmscript.systemData.language), "", "");
				//矢印
				gmscript.arrow = (GameObject)Instantiate (gmscript.tutorial_arrow [0]);
				Vector3 pos = new Vector3 (-6f, 5f, 0.0f);
				gmscript.arrow.transform.position = pos;
			} else if (gmscript.playerData.tutorial == 2) {
				gmscript.setTextbox (textbox, DataBaseText.getText ("letseditguild", gmscript.systemData.language), "", "");
				//矢印
				gmscript.arrow = (GameObject)Instantiate (gmscript.tutorial_arrow [0]);
				Vector3 pos = new Vector3 (-6f, 5f, 0.0f);
				gmscript.arrow.transform.position = pos;
			} else if (gmscript.playerData.tutorial == 3) {
				gmscript.setTextbox (textbox, DataBaseText.getText ("letsshopping", gmscript.systemData.language), "", "");
				//矢印
				gmscript.arrow = (GameObject)Instantiate (gmscript.tutorial_arrow [1]);
				Vector3 pos = new Vector3 (6f, 0.5f, 0.0f);
				gmscript.arrow.transform.position = pos;
			} else if (gmscript.playerData.tutorial == 4) {
				gmscript.setTextbox (textbox, DataBaseText.getText ("letsequip2", gmscript.systemData.language), "", "");
				//矢印
				gmscript.arrow = (GameObject)Instantiate (gmscript.tutorial_arrow [0]);
				Vector3 pos = new Vector3 (-6f, 5f, 0.0f);
				gmscript.arrow.transform.position = pos;
			} else if (gmscript.playerData.tutorial == 5) {
				gmscript.setTextbox (textbox, DataBaseText.getText ("letssave1", gmscript.systemData.language), "", "");
				//矢印
				gmscript.arrow = (GameObject)Instantiate (gmscript.tutorial_arrow [1]);
				Vector3 pos = new Vector3 (6f, 5f, 0.0f);
				gmscript.arrow.transform.position = pos;
			} else if (gmscript.playerData.tutorial == 6) {
				gmscript.setTextbox (textbox, DataBaseText.getText ("letsentrance1", gmscript.systemData.language),DataBaseText.getText ("letsentrance2", gmscript.systemData.language), "");
				//矢印
				gmscript.arrow = (GameObject)Instantiate (gmscript.tutorial_arrow [1]);
				Vector3 pos = new Vector3 (6f, -4f, 0.0f);
				gmscript.arrow.transform.position = pos;
			} else if (gmscript.playerData.tutorial == 15) {
				gmscript.setTextbox (textbox, DataBaseText.getText ("letsinn", gmscript.systemData.language), 
				                     DataBaseText.getText ("letsclinic", gmscript.systemData.language), DataBaseText.getText ("letsgogo", gmscript.systemData.language));
			} else if (gmscript.playerData.tutorial == 17) {
				gmscript.setTextbox (textbox, DataBaseText.getText ("letssetskill1", gmscript.systemData.language), DataBaseText.getText ("letssetskill2", gmscript.systemData.language), "");
				//矢印
				gmscript.arrow = (GameObject)Instantiate (gmscript.tutorial_arrow [0]);
				Vector3 pos = new Vector3 (-6f, 5f, 0.0f);
				gmscript.arrow.transform.position = pos;
			} else {
				// Unity's int Random.Range excludes its upper bound, so randnum is 1 to 9 and the
				// keys run from "letsrandom1_1" to "letsrandom9_2".
				int randnum = UnityEngine.Random.Range (1, 10);
				gmscript.setTextbox (textbox, DataBaseText.getText ("letsrandom", gmscript.systemData.language), 
				                     DataBaseText.getText ("letsrandom" + randnum + "_1", gmscript.systemData.language),
				                     DataBaseText.getText ("letsrandom" + randnum + "_2", gmscript.systemData.language));
			}

			// レビュー条件
			if (gmscript.systemData.review == 0 && gmscript.playerData.eventflg [12] != 0) {
				// The review prompt opens only when review is 0 and eventflg[12] is set, and only
				// when the OS string names Android, iPhone or iPad; this menu is then destroyed,
				// and its textbox child with it.
				gmscript.DebugLog(SystemInfo.operatingSystem);
				if (SystemInfo.operatingSystem.Contains ("Android") || SystemInfo.operatingSystem.Contains ("iPhone") || SystemInfo.operatingSystem.Contains ("iPad")) {
					//レビュー
					GameObject menu = (GameObject)Instantiate (gmscript.reviewPrefab);
					//destroy
					Destroy (this.gameObject);
				}
			}
		}
		
		//初期化
		isicon=true;
		// Every instance starts the blink on iconover[0] with a fresh counter.
		count=0;
	}
	
	//--------------------------------------------------------------------------------------------
	//              更新処理
	//--------------------------------------------------------------------------------------------
	void Update () {
		//もし、袋オーバーならば
		if (this.gameObject.name=="bagover"){
			// While the item count is over the team limit, the icon swaps texture each time count
			// reaches 40, which is every 41 frames; once back under the limit it stays on
			// iconover[1], and count keeps its value.
			if (gmscript.playerData.getItemNum() > gmscript.playerData.getTeamItemRemitNum()){
				isover=true;
				//アイコン点滅
				if (count==40){
					if (isicon){
						this.transform.guiTexture.texture=iconover[0];isicon=false;
					}else{
						this.transform.guiTexture.texture=iconover[1];isicon=true;
					}
					count=0;
				}else{
					count++;
				}
			}else{
				isover=false;
				this.transform.guiTexture.texture=iconover[1];
			}
		}
	}
}

//---------------------------------------------------------------------------------
//右メニューマネー
//---------------------------------------------------------------------------------
public class Money : MonoBehaviour {
	/// <summary>
	/// The field is assigned in Start; Awake uses its own local lookup.
	/// </summary>
	telretia2DScript telretia;		//スケーリング、タッチ関数用data
	gmScript gmscript;				//ゲームマネージャー
	
	//--------------------------------------------------------------------------------------------
	//              初期化（スケーリング）
	//--------------------------------------------------------------------------------------------
	void Awake (){
		//telretiaスクリプトを取得
		GameObject MainCamera = GameObject.Find("Main Camera");
		// This local hides the field and only feeds setScaling.
		telretia2DScript telretia = MainCamera.GetComponent<telretia2DScript>();
		//ゲームオブジェクトをリサイズ
		telretia.setScaling (this.gameObject);
	}
	
	//--------------------------------------------------------------------------------------------
	//              初期化（テキスト要素取得）
	//--------------------------------------------------------------------------------------------
	void Start () {
		//ゲーム情報取得
		GameObject telretiaObject = GameObject.Find("Main Camera");
		// This component only redraws the money value every frame; the stored references are not
		// needed for that.
		telretia = telretiaObject.GetComponent<telretia2DScript>();
		GameObject gameManager = GameObject.Find("GameManager");
		gmscript = gameManager.GetComponent<gmScript>();
	}

	//--------------------------------------------------------------------------------------------
	//              更新処理
	//--------------------------------------------------------------------------------------------
	void Update () {
		//マネーを更新してやる
		this.gameObject.GetComponent<TextMesh>().text=""+gmscript.playerData.money;
	}
}

//---------------------------------------------------------------------------------
//オーディオ
//---------------------------------------------------------------------------------
public class Sound : MonoBehaviour {
	/// <summary>
	/// Holds the one BGM object that is playing now; each new playBGM destroys it before creating
	/// the next.
	/// </summary>
	GameObject bgmobj;			//BGMプレハブ
	public GameObject bgmprefab;		//BGMプレハブ
	public GameObject seprefab;			//SEプレハブ

	//-------------------------------------------------
	//初期化
	//-------------------------------------------------
	void Start () {
	}
	
	//-------------------------------------------------
	//更新処理
	//-------------------------------------------------
	void Update () {
	}

	//-------------------------------------------------
	//BGM再生
	//-------------------------------------------------
	public void playBGM(string bgmname,bool isloop){
		//リソースをロード
		AudioClip clip = Resources.Load<AudioClip>("Sounds/bgm/"+bgmname);
		//一回以前のサウンドObjを削除する
		Destroy(bgmobj);

		//再生オブジェクトをインスタンス化
		bgmobj = (GameObject)Instantiate(bgmprefab);

		//ミュートならば、くらす
		if (gameObject.GetComponent<gmScript>().systemData.sound){
			// A true systemData.sound mutes the new source; the check reads gmScript from this
			// same GameObject.
			bgmobj.GetComponent<AudioSource>().mute = true;
		}

		//音声情報を音声インスタンスプレハブに設定
		bgmobj.GetComponent<AudioSource>().clip = clip;
		//ループ情報を設定
		bgmobj.GetComponent<AudioSource>().loop = isloop;
		//音声インスタンスをplayさせる
		bgmobj.GetComponent<AudioSource>().Play();
	}

	//-------------------------------------------------
	//BGM停止
	//-------------------------------------------------
	public void stopBGM(){
		//再生オブジェクトが存在していたら破棄
		Destroy(bgmobj);
	}

	//-------------------------------------------------
	//SE再生
	//-------------------------------------------------
	public void playSE(string sename){
		// The log goes through the gmScript on "GameManager", while the mute check below reads
		// gmScript from this object.
		GameObject.Find("GameManager").GetComponent<gmScript>().DebugLog("SE:"+sename);
		//リソースをロード
		AudioClip clip = Resources.Load<AudioClip>("Sounds/se/"+sename);

		//再生オブジェクトをインスタンス化
		GameObject seobj = (GameObject)Instantiate(seprefab);
		//ミュートならば、くらす
		if (gameObject.GetComponent<gmScript>().systemData.sound){
			// SE objects are not tracked here, so each call adds a new object and the code here
			// never stops or destroys it.
			seobj.GetComponent<AudioSource>().mute = true;
		}

		//音声情報を音声インスタンスプレハブに設定
		seobj.GetComponent<AudioSource>().clip = clip;
		//ループ情報を設定
		seobj.GetComponent<AudioSource>().loop = false;
		//音声インスタンスをplayさせる
		seobj.GetComponent<AudioSource>().Play();
	}
}

//---------------------------------------------------------------------------------
//タイムで削除スクリプト
//---------------------------------------------------------------------------------
public class TimeDelete : MonoBehaviour {
	/// <summary>
	/// Lifetime in Update calls; 0 keeps the object forever.
	/// </summary>
	public int time;	//削除までのタイム
	/// <summary>
	/// Frames since Start.
	/// </summary>
	int count;			//削除開始タイプ
	
	//--------------------------------------------------------------------------------------------
	//              初期化（テキスト要素取得）
	//--------------------------------------------------------------------------------------------
	void Start () {
		//初期化
		count=0;
	}
	
	//--------------------------------------------------------------------------------------------
	//              更新処理
	//--------------------------------------------------------------------------------------------
	void Update () {
		//もし、削除までの時間があり、その時間がきたら
		if (time != 0 && count > time){
			//削除
			Destroy(this.gameObject);
			//時間初期化
			count=0;
		}else{
			//時間を更新
			count++;
		}
	}
}

//-------------------------------------------------------
//アラートスクリプト
//-------------------------------------------------------
public class alertScript :MonoBehaviour {
	/// <summary>
	/// The field is assigned in Start; Awake uses its own local lookup.
	/// </summary>
	telretia2DScript telretia;		//スケーリング、タッチ関数用data
	gmScript gmscript;				//ゲームマネージャー

	//--------------------------------------------------------------------------------------------
	//              初期化（スケーリング）
	//--------------------------------------------------------------------------------------------
	void Awake (){
		//telretiaスクリプトを取得
		GameObject MainCamera = GameObject.Find("Main Camera");
		// This local hides the field; Start stores the reference for Update.
		telretia2DScript telretia = MainCamera.GetComponent<telretia2DScript>();
		//ゲームオブジェクトをリサイズ
		telretia.setScaling (this.gameObject);
	}

	//--------------------------------------------------------------------------------------------
	//              初期化（テキスト要素取得）
	//--------------------------------------------------------------------------------------------
	void Start () {
		//ゲーム情報取得
		GameObject telretiaObject = GameObject.Find("Main Camera");
		telretia = telretiaObject.GetComponent<telretia2DScript>();
		GameObject gameManager = GameObject.Find("GameManager");
		gmscript = gameManager.GetComponent<gmScript>();
	}

	//--------------------------------------------------------------------------------------------
	//              更新処理
	//--------------------------------------------------------------------------------------------
	void Update () {
		//タッチ確認
		if (telretia.getTouchDown(this.gameObject) && this.gameObject.name=="Alert(Clone)"){
			// Touching the alert plays a sound, gives input back to other menus through isCommand,
			// and removes the alert.
			gmscript.playSe("touch");
			gmscript.isCommand=true;
			Destroy(this.gameObject);
		}
	}

}
