/*
 * Acts as the central game manager: Start loads the system settings from PlayerPrefs, spawns the
 * title and loading prefabs and sets the tuning defaults for encounters, chests and drops. Screen
 * changes go through ShiftScreen, which only records a plan; Update then carries it out over later
 * frames in up to three phases: grow the BackFeed object, destroy the old screens and spawn the
 * first set, then spawn the second set after a wait. windowMode is a string of three-letter codes
 * that menus append and strip, and getWintop, getWinstr and getCallstr read it. Item and skill use
 * build UseSkillData arrays and hand them to the useScript of a new skillPrefab. Player and system
 * data are stored as LitJson strings in PlayerPrefs.
 */
using UnityEngine;
using LitJson;

public class gmScript : MonoBehaviour {

	/// <summary>
	/// Holds the ten most recent DebugLog messages, newest at index 0. It is allocated in Start, so
	/// DebugLog or playSe called before Start would fail.
	/// </summary>
	public string[] log;

	public string gameVersion;

	public bool isnewgame;

	public int langage;

	/// <summary>
	/// Persisted under the "systemdata" key; language is 0 or 1, and sound is used directly as the
	/// SE mute flag.
	/// </summary>
	public SystemData systemData;
	/// <summary>
	/// Only LoadPlayerdata assigns this, and Start does not call it, so it must be called before
	/// any of the player-data methods below.
	/// </summary>
	public PlayerData playerData;

	public GameObject loading;

	public GameObject[] tutorial_arrow;
	public GameObject arrow;



	public int ischecktouch;

	useScript usescript;

	public GameObject adinn;

	//prefab
	public GameObject debugPrefab;
	public GameObject titlePrefab;
	public GameObject townPrefab;
	public GameObject dungeonPrefab;
	public GameObject teamPrefab;
	public GameObject battlePrefab;

	public GameObject endingPrefab;
	public GameObject reviewPrefab;

	public GameObject menuTown;
	public GameObject menuGuild;
	public GameObject menuInn;
	public GameObject menuClinic;
	public GameObject menuShop;
	public GameObject menuItem;
	public GameObject menuName;
	public GameObject menuJob;
	public GameObject menuList;
	public GameObject menuChar;
	public GameObject menuEntrance;
	public GameObject menuTeam;
	public GameObject[] menuDungeon;
	public GameObject menuCamp;
	public GameObject[] menuMap;
	public GameObject menuChest;
	public GameObject menuSetting;
	public GameObject[] menuBattle;
	public GameObject menuEnemy;
	public GameObject menuResearch;
	public GameObject menuLanguage;

	public GameObject[] logo_title;
	public GameObject logo_start;

	public GameObject menuCheat;
	public int cheattouch;

	public GameObject winText;
	public GameObject skillPrefab;
	public GameObject alert;
	public bool isCommand;

	public Texture[] iconjob_m;
	public Texture[] iconjob_f;
	public Texture[] iconjobs;
	public Texture[] iconskill;
	public Texture[] iconijou;

	public Texture[] iconpos;

	public Texture[] iconequip;

	public Texture[] iconatri;





	GameObject se;
	public AudioClip seStart;
	public AudioClip seTouch;

	public AudioClip seMoney;
	public AudioClip seNg;
	public AudioClip seLvup;
	public AudioClip seMove;
	public AudioClip seDump;
	public AudioClip seJudg;
	public AudioClip seOpen;
	public AudioClip seUnlock;
	public AudioClip seEquip;
	public AudioClip seEncount;
	public AudioClip seModify;
	public AudioClip seCancel;
	public AudioClip seCheat;
	public AudioClip seGet;
	public AudioClip seCrash;
	public AudioClip seMushi;

	public AudioClip seAlertBoss;
	public AudioClip seChestok;
	public AudioClip seChestng;

	public AudioClip seFall;
	public AudioClip seTeleport;
	public AudioClip seAshioto;
	public AudioClip seBossvoice;

	/*
	gameMode
	0=タイトル
	1=トップ
	2=戦闘
	3=ダンジョン(2D)
	4=ダンジョン(style)TD
	*/
	public int gameMode;

	//画面遷移用データ
	public string windowMode;
	public int page;
	public int pagemax;
	public string category;
	public int infocategory;

	public string selectid;		//ボタンイベントで使用
	public string selectcharid;	//ボタンイベントで使用
	public string selectequipid;	//ボタンイベントで使用
	public string selectitemid;	//ボタンイベントで使用
	public string selectskillid;	//ボタンイベントで使用
	public string selectmodifiid;
	public bool lvupchar1;
	public bool lvupchar2;

	//キャラメイキング
	public string charname;
	public int charsex;
	public int charjob;

	//移動関連
	public int[] move0;
	public int[] move1;
	public int[] move2;
	public int[] move3;

	/// <summary>
	/// Start sets this to 20; getEncountrate scales it by 4 either way according to
	/// playerData.downEncount.
	/// </summary>
	public int encountrate;//1/20
	public int isencount;

	/// <summary>
	/// Start sets these to 7 and 5; getChestnumMax and getChestnumMin double them when upChestrate
	/// is positive.
	/// </summary>
	public int chestnum_max;//max
	public int chestnum_min;//min

	public int droprate;//ドロップ率
	public int rarerate;//希少アイテムレア

	public bool isauto;

	public ChestData charangechest;

	public CharData judgman;
	public CharData removeman;

	public bool isallsell;
	public bool isfree;

	public bool ismapchest;
	public bool isdropfull;

	public bool israredropfull;

	/// <summary>
	/// Start sets istitle; Update counts frames in counttitle and runs DataBase.loadData once the
	/// count passes 60.
	/// </summary>
	bool istitle;
	int counttitle;

	/// <summary>
	/// Transition state: 0 is idle, 1 grows BackFeed, 2 waits and then spawns the first screens, 3
	/// waits and then spawns the second screens.
	/// </summary>
	int shiftmode;
	GameObject[] delscreen;
	GameObject[] showscreen1;
	GameObject[] showscreen2;
	/// <summary>
	/// Counts the frames spent in the current transition phase and is reset to 0 at every phase
	/// change.
	/// </summary>
	int movecount;
	int movetime;
	int waittime1;
	int waittime2;

	string bgm1;
	string bgm2;

	bool lvupmode;
	bool isautosave;

	// Use this for initialization
	void Awake () {
	}
	// Use this for initialization
	void Start () {
		// Picks the interstitial ad keys by matching the operating-system string; on any other
		// system nothing is loaded.
		if(SystemInfo.operatingSystem.Contains("Android")) {
			NendAdInterstitial.Instance.Load("YOUR_NEND_ANDROID_API_KEY", "YOUR_NEND_ANDROID_SPOT_ID");
		}else if (SystemInfo.operatingSystem.Contains("iPhone") || SystemInfo.operatingSystem.Contains("iPad")){
			NendAdInterstitial.Instance.Load("YOUR_NEND_IOS_API_KEY", "YOUR_NEND_IOS_SPOT_ID");
		}

		Application.targetFrameRate = 60;

		// Must be allocated before LoadSystemdata and anything else that might reach playSe,
		// because playSe writes through DebugLog.
		log=new string[10];

		// Has to run before the next lines, since the SE mute flag is read from systemData.sound.
		LoadSystemdata();

		se = transform.gameObject.transform.FindChild("SE").gameObject;
		// Setting sound to true mutes the effects source.
		se.GetComponent<AudioSource>().mute = systemData.sound;

		//touch(start_check) 0=not 1=ok 2=busy
		ischecktouch = 0;

		// Starts the title countdown that Update uses to call DataBase.loadData.
		istitle=true;
		counttitle=0;


		// The root code of the title screen; getWintop reads the first three characters of this
		// string.
		windowMode = "Ttl";

		// Neither the title nor the loading overlay is kept in a field; later transitions find or
		// destroy screens by their clone names.
		GameObject mtitle =(GameObject)Instantiate(titlePrefab);
		GameObject maskobj = (GameObject)Instantiate(loading);

		usescript = gameObject.GetComponent<useScript> ();

		isCommand = true;
		isauto = false;
		// Default tuning values; the get* methods below derive the effective rates from them.
		encountrate = 20;
		isencount=0;
		chestnum_max = 7;
		chestnum_min = 5;
		droprate = 10;
		rarerate = 1;
		cheattouch = 0;
		isallsell = false;
		isfree = false;
		ismapchest = false;
		isdropfull = false;
		israredropfull=false;
	}

	/// <summary>
	/// Stores a transition plan and starts it at phase 1; no screen is swapped here. delscreen is
	/// destroyed after move frames of BackFeed growth, showscreen1 is spawned wait1 frames later
	/// with bgm1, and showscreen2, if not null, wait2 frames after that with bgm2. A call made
	/// while a transition is running overwrites the plan and restarts it from phase 1.
	/// </summary>
	public void ShiftScreen(GameObject[] delscreen,int move,
	                        GameObject[] showscreen1,int wait1,string bgm1,
	                        GameObject[] showscreen2,int wait2,string bgm2,
	                        GameObject[] delobj,bool lvup,bool isautosave){
		//automapが拡大中に画面遷移するとバグるので、排除する
		if(GameObject.Find("MenuMap(Clone)")!=null){
			Destroy(GameObject.Find("MenuMap(Clone)"));
		}

		this.delscreen=delscreen;
		this.movetime=move;
		
		this.showscreen1=showscreen1;
		this.waittime1=wait1;
		
		this.showscreen2=showscreen2;
		this.waittime2=wait2;
		
		this.bgm1=bgm1;
		this.bgm2=bgm2;

		// Unlike delscreen, these objects are destroyed at once, before the animation starts.
		if(delobj!=null){
			for(int i=0;i<delobj.Length;i++){
				Destroy(delobj[i]);
			}
		}

		// lvup enables both the ad display and the level-up list check in Update; isautosave saves
		// the player data once the first screens are shown.
		this.lvupmode=lvup;
		this.isautosave=isautosave;

		this.movecount=0;
		// Update picks up the transition on its next frame.
		shiftmode=1;
	}

	// Update is called once per frame
	void Update () {
		// counttitle goes 0, 1, … 61; on the 62nd Update after Start it exceeds 60, so loadData
		// runs once and the countdown stops.
		if(istitle){
			if(counttitle>60){
				DataBase.loadData();
				istitle=false;
				counttitle=0;
			}else{
				counttitle++;
			}
		}

		if(shiftmode==1){
			if(movecount<movetime){
				// The step per frame is movetime/600, applied movetime times, so the total growth
				// is movetime²/600; with move 30 that is 0.05 per frame and 1.5 in all.
				Vector3 scale= GameObject.Find("BackFeed").transform.localScale;
				scale.x += movetime / 600.0f;
				scale.y += movetime / 600.0f;
				GameObject.Find("BackFeed").transform.localScale = scale;
				movecount++;
			}else{
				GameObject maskobj = (GameObject)Instantiate(loading);
				if(lvupmode){
					NendAdInterstitial.Instance.Show();
				}

				// delscreen must not be null here; its objects are removed only after the growth
				// animation ends.
				for(int i=0;i<delscreen.Length;i++){
					Destroy(delscreen[i]);
				}


				shiftmode=2;
				movecount=0;
			}
		}

		if(shiftmode==2){
			if(movecount<waittime1){
				movecount++;
			}else{
				//lvup check
				bool islvupshow = false;
				// When a level-up is pending, the level-up list replaces showscreen1 entirely, and
				// "Lup" is appended to windowMode so the list can identify itself.
				if(lvupmode){
					if(lvupchar1==true||lvupchar2==true){
						windowMode+="Lup";
						playSe("lvup");
						GameObject achar = (GameObject)Instantiate(menuList);
						islvupshow = true;
					}
				}
				
				if(!islvupshow){
					GameObject[] nextscreen1 = new GameObject[showscreen1.Length];
					for(int i=0;i<showscreen1.Length;i++){
						nextscreen1[i] = (GameObject)Instantiate(showscreen1[i]);
					}
				}
				// Saving happens after the new screens are spawned, so it captures any state set
				// up by the plan's caller.
				if(isautosave){
					SavePlayerdata();
				}
				// A null BGM leaves the current music playing.
				if(bgm1!=null){
					playBGM(bgm1,true);
				}
				// Resets the growth so the next transition starts from zero scale.
				GameObject.Find("BackFeed").transform.localScale=new Vector3(0,0,0);

				// A null showscreen2 ends the transition here; otherwise phase 3 waits waittime2
				// frames.
				if(showscreen2==null){
					shiftmode=0;
				}else{
					shiftmode=3;
				}
				movecount=0;
			}
		}

		if(shiftmode==3){
			if(movecount<waittime2){
				movecount++;
			}else{
				GameObject[] nextscreen2 = new GameObject[showscreen2.Length];
				for(int i=0;i<showscreen2.Length;i++){
					// Null entries are skipped in the second set, unlike showscreen1, where every
					// entry is instantiated.
					if(showscreen2[i]!=null){
						nextscreen2[i] = (GameObject)Instantiate(showscreen2[i]);
					}
				}
				if(bgm2!=null){
					playBGM(bgm2,true);
				}
				
				shiftmode=0;
				movecount=0;
			}
		}
	}

	/// <summary>
	/// Shifts entries 0 to 8 one place up, dropping the entry at index 9, then writes the new text
	/// at index 0. The log must have at least ten slots.
	/// </summary>
	public void DebugLog(string logtext){
		for(int i=9;i>0;i--){
			log[i]=log[i-1];
		}
		log[0]=logtext;
		return;
	}

	//テキストボックスを書き換える
	public void setTextbox(GameObject textbox , string text1 , string text2 , string text3){
		GameObject textboxobj;
		if (textbox == null){
			textboxobj = GameObject.Find("win_text(Clone)");
		}else{
			textboxobj = textbox;
		}
		textboxobj.transform.FindChild("text0").gameObject.GetComponent<TextMesh>().text = text1;
		textboxobj.transform.FindChild("text1").gameObject.GetComponent<TextMesh>().text = text2;
		textboxobj.transform.FindChild("text2").gameObject.GetComponent<TextMesh>().text = text3;
		return;
	}

	//パーティーにキャラがいるか検査する
	public bool isChar(){
		bool ischar=false;
		for(int i=0;i<playerData.charData.Length;i++){
			if(playerData.charData[i] != null){
				ischar = true;
				break;
			}
		}
		return ischar;
	}
	//パーティーにキャラがいるか検査する
	public bool isTeam(){
		bool ischar=false;
		for(int i=0;i<playerData.teamData.Length;i++){
			if(playerData.teamData[i] != null){
				ischar = true;
				break;
			}
		}
		return ischar;
	}


	//残りキャラ個体数
	public int getAllCharNum(){
		int charnum=0;
		for(int i=0;i<playerData.teamData.Length;i++){
			if(playerData.teamData[i] != null){
				charnum++;
			}
		}
		for(int i=0;i<playerData.petData.Length;i++){
			if(playerData.petData[i] != null){
				charnum++;
			}
		}
		for(int i=0;i<playerData.enemyData.Length;i++){
			if(playerData.enemyData[i] != null){
				charnum++;
			}
		}
		return charnum;
	}
	//残りキャラをCharDataで返す
	public CharData[] getAllCharData(){
		// The array is sized by getAllCharNum and filled in the same order (team, pets, enemies),
		// so these loops must keep the same null tests. For example, 3 team members, 1 pet and 2
		// enemies give length 6, with the enemies at indexes 4 and 5.
		CharData[] chardata = new CharData[getAllCharNum()];
		int count=0;
		for(int i=0;i<playerData.teamData.Length;i++){
			if(playerData.teamData[i] != null){
				chardata[count]=playerData.teamData[i];
				count++;
			}
		}
		for(int i=0;i<playerData.petData.Length;i++){
			if(playerData.petData[i] != null){
				chardata[count]=playerData.petData[i];
				count++;
			}
		}
		for(int i=0;i<playerData.enemyData.Length;i++){
			if(playerData.enemyData[i] != null){
				chardata[count]=playerData.enemyData[i];
				count++;
			}
		}
		return chardata;
	}

	//位置情報を返す
	public int getTeamElement(CharData chardata){
		int position=-1;
		for(int i=0;i<playerData.teamData.Length;i++){
			if(playerData.teamData[i] != null){
				if(playerData.teamData[i].id == chardata.id){
					position = i;
				}
			}
		}
		return position;
	}

	//archive登録
	public void recAutomap(){
		// placeData is laid out as dungeon, floor, x and y, as goIjigen builds it.
		int maptip = DataBase.getDungeonMap(playerData.placeData)-1;
		if(playerData.placeData[0] == 50){
			// Cells are stored row by row on a 20-wide grid: x 7 and y 3 give index 143, within
			// the 400 cells that goIjigen allocates.
			int position = playerData.placeData[2]*20+playerData.placeData[3];
			playerData.ijigenautomap[position] = new MapData();
			playerData.ijigenautomap[position].map = maptip;
		}else{
			// Every automap entry matching dungeon and floor is updated, but only the first match
			// in automap_onetime.
			for(int i=0;i<playerData.automap.Length;i++){
				if(playerData.automap[i] != null){
					if(playerData.automap[i].dungeon == playerData.placeData[0] && playerData.automap[i].floor == playerData.placeData[1]){
						int position = playerData.placeData[2]*20+playerData.placeData[3];
						playerData.automap[i].maprecord[position] = new MapRecord();
						playerData.automap[i].maprecord[position].mapchip = maptip;
					}
				}
			}
			for(int i=0;i<playerData.automap_onetime.Length;i++){
				if(playerData.automap_onetime[i] != null){
					if(playerData.automap_onetime[i].dungeon == playerData.placeData[0] && playerData.automap_onetime[i].floor == playerData.placeData[1]){
						int position = playerData.placeData[2]*20+playerData.placeData[3];
						playerData.automap_onetime[i].maprecord[position] = new MapRecord();
						playerData.automap_onetime[i].maprecord[position].mapchip = maptip;
						break;
					}
				}
			}
		}
		return;
	}
	/// <summary>
	/// A positive downEncount turns 20 into 80, a negative one turns it into 5 through integer
	/// division, and zero leaves it unchanged.
	/// </summary>
	public int getEncountrate(){
		int rate = encountrate;
		if(playerData.downEncount > 0){
			rate *= 4;
		}
		if(playerData.downEncount < 0){
			rate /= 4;
		}
		return rate;
	}
	
	/// <summary>
	/// Both bounds double together, for example 7 and 5 become 14 and 10.
	/// </summary>
	public int getChestnumMax(){
		if(playerData.upChestrate > 0){
			return chestnum_max*2;
		}else{
			return chestnum_max;
		}
	}
	public int getChestnumMin(){
		if(playerData.upChestrate > 0){
			return chestnum_min*2;
		}else{
			return chestnum_min;
		}
	}

	/// <summary>
	/// The isdropfull flag takes precedence, then upDroprate; otherwise the base value of 10
	/// applies.
	/// </summary>
	public int getDroprate(){
		if(isdropfull){
			return 100;
		}

		if(playerData.upDroprate > 0){
			return 100;
		}else{
			return droprate;
		}
	}
	/// <summary>
	/// israredropfull gives 100; a positive upDroprate only doubles the base, for example 1 becomes
	/// 2.
	/// </summary>
	public int getRareDroprate(){
		if(israredropfull){
			return 100;
		}

		if(playerData.upDroprate > 0){
			return rarerate*2;
		}else{
			return rarerate;
		}
	}


	//windowMode関連
	public string getWintop(){
		// windowMode is a chain of three-letter codes, so "DgnCmp" gives "Dgn". The string must
		// hold at least three characters.
		return windowMode.Substring (0, 3);
	}
	public string getWinstr(){
		// Returns the newest code: "DgnCmp" gives "Cmp".
		return windowMode.Substring (windowMode.Length - 3, 3);
	}
	public string getCallstr(){
		// Returns the code before the newest one: "TwnBarSuc" gives "Bar". Strings shorter than
		// six characters make Substring throw.
		return windowMode.Substring (windowMode.Length - 6, 3);
	}
	public void backWinstr(){
		// Pops the newest code, for example "DgnCmp" becomes "Dgn".
		windowMode = windowMode.Substring (0, windowMode.Length - 3);
	}

	/// <summary>
	/// Validates an item step by step and plays "ng" on the first failed check. An unidentified
	/// item (jg 0) also shows the mikanteisoubi text. uplace 2, 3 and 4 limit use to dungeon,
	/// battle and town, and utarget 1 is battle-only. If every check passes, utarget 2 opens the
	/// character list, utarget 4 opens the enemy picker, and any other value uses the item at once
	/// with no targets.
	/// </summary>
	public void selectItem(string itemid,string userid,GameObject delobj){
		selectitemid = itemid;

		ItemData dataitem = playerData.getItemDataId(selectitemid);
		CharData datachar;
		// A userid of "-1" stands for the enemy record "9999" instead of a party member.
		if (userid == "-1") {
			datachar = DataBase.getEnemyData("9999");
		} else {
			 datachar = playerData.getCharDataId (userid);
		}


		if (dataitem.jg == 0) {
			playSe("ng");
			setTextbox(null,DataBaseText.getText("mikanteisoubi", systemData.language)
			           ,string.Empty , string.Empty);
			return;
		}


		//まだ、使えないアイテムだったらリターン
		if (dataitem.uskill == "0000") {
			playSe("ng");
			return;
		}

		SkillData useskill = DataBase.getSkillDataId(dataitem.uskill);

		useskill.target=dataitem.utarget;



		if(dataitem.uplace==2 && getWintop() != "Dgn"){
			playSe("ng");
			return;
		}

		if(dataitem.uplace==3 && getWintop() != "Btl"){
			playSe("ng");
			return;
		}

		if(dataitem.uplace==4 && getWintop() != "Twn"){
			playSe("ng");
			return;
		}



		if(dataitem.utarget==1 && getWintop() != "Btl"){
			playSe("ng");
			return;
		}

			playSe("touch");
			
			// From here the user is taken from selectcharid rather than the userid argument; "-1"
			// again maps to enemy record 9999.
			if (selectcharid == "-1") {
				datachar = DataBase.getEnemyData ("9999");
			} else {
				datachar = playerData.getCharDataId (selectcharid);
			}
			if (dataitem.utarget == 2) {

				// Resets paging before the list is opened; the "Suc" code lets the list know it
				// was opened to choose a target for this item.
				pagemax = 0;
				page = 0;

				windowMode += "Suc";

				GameObject mchar = (GameObject)Instantiate (menuList);

				Destroy(delobj);
			} else if (dataitem.utarget == 4) {
				//汎用スキルで敵を指定

				windowMode += "Sie";

				GameObject mchar = (GameObject)Instantiate (menuEnemy);

				Destroy(delobj);
			} else {
				//返す必要はない・・・かな

				useItem(dataitem, datachar,null,delobj);
			}
	}

	//useskillからreturncommandを実行する
	public void useItem(ItemData useitem,CharData userdata,CharData[] targetdata,GameObject delobj){
		SkillData useskill = DataBase.getSkillDataId(useitem.uskill);

		useskill.target=useitem.utarget;

		Debug.Log (useskill.name [0]);


		UseSkillData[] skilldata = new UseSkillData[useskill.num];
		
		

		// Only a positive cons is counted down; at 0 the item is removed by its bag slot and the
		// item list is re-sorted so that nulls move to the end. An item whose cons is already 0 or
		// below is left as it is.
		if (useitem.cons > 0) {
			useitem.cons--;
			

			//アイテム使い切りだったら、消滅させる
			if(useitem.cons == 0){
				playerData.delItemData(useitem.bag);
				sortItemData(playerData.itemData);
			}
		}

		for (int i=0; i<skilldata.Length; i++) {
			skilldata[i] = new UseSkillData();
			skilldata[i].useskill=useskill;
			skilldata[i].user=userdata;
			skilldata[i].target=targetdata;
			skilldata[i].criticalrate=0;
		}

		if (getWintop()!="Btl") {
			// After windowMode becomes "TwnBar", getWintop still returns "Twn", so at most one of
			// these two branches runs.
			if(getWintop()=="Twn"){
				windowMode="TwnBar";
				//地味だけど大事
				GameObject mguild =(GameObject) Instantiate( menuGuild);
			}
			if(getWintop()=="Dgn"){
				windowMode="DgnCmp";
				//地味だけど大事
				GameObject mcamp =(GameObject) Instantiate( menuCamp);
			}
		}else{
			windowMode="Btl";
		}

		// Item 5506 also sets ijigenmovelevel to the item's rare value.
		if(useitem.id=="5506"){
			//戦士成り
			playerData.ijigenmovelevel=useitem.rare;
		}

		GameObject getskill =(GameObject) Instantiate( skillPrefab);
		getskill.GetComponent<useScript> ().useSkill (skilldata,true);


		Destroy (delobj);

	}
	//useskillからreturncommandを実行する
	public void useSkill(SkillData useskill,CharData userdata,CharData[] targetdata,GameObject delobj){
		int atariotemp = 1;
		// The later checks overwrite the earlier ones, so the highest set status among 74 to 77
		// wins. For example, num 2 with status 76 set gives 2×4 = 8 entries.
		if(useskill.targettp==2 && userdata.getStatus(74)!=0){
			atariotemp = 2;
		}
		if(useskill.targettp==2 && userdata.getStatus(75)!=0){
			atariotemp = 3;
		}
		if(useskill.targettp==2 && userdata.getStatus(76)!=0){
			atariotemp = 4;
		}
		if(useskill.targettp==2 && userdata.getStatus(77)!=0){
			atariotemp = 5;
		}
		
		//msp減少
		if(useskill.id != "2100"){
			userdata.incSp(-1 * useskill.sp);
		}
		
		
		UseSkillData[] skilldata = new UseSkillData[useskill.num*atariotemp];
		for (int i=0; i<skilldata.Length; i++) {
			skilldata[i] = new UseSkillData();
			skilldata[i].useskill=useskill;
			skilldata[i].user=userdata;
			skilldata[i].target=targetdata;
			skilldata[i].criticalrate=0;
		}
		
		if (getWintop()!="Btl") {
			if(getWintop()=="Twn"){
				windowMode="TwnBar";
				//地味だけど大事
				GameObject mguild =(GameObject) Instantiate( menuGuild);
			}
			if(getWintop()=="Dgn"){
				windowMode="DgnCmp";
				//地味だけど大事
				GameObject mcamp =(GameObject) Instantiate( menuCamp);
			}
		}else{
			windowMode="Btl";
		}
		
		GameObject getskill =(GameObject) Instantiate( skillPrefab);
		getskill.GetComponent<useScript> ().useSkill (skilldata,true);



		
		Destroy (delobj);
		
	}



	/// <summary>
	/// Builds a new floor of dungeon 50 and then calls ShiftScreen. It clears the chests, allocates
	/// fresh 400-cell automaps, picks a floor map from DataDungeonIjigen and places the party and
	/// the stairs. The start value selects which screens are torn down; it must be 0 to 3, because
	/// other values pass null arrays to ShiftScreen.
	/// </summary>
	public void goIjigen(int lv,int start){
		Debug.Log("最高異次元レベル:"+playerData.ijigenmaxlevel);


		playerData.dungeonChest = null;
		playerData.enemyChest =null;


		playerData.ijigenautomap = new MapData[400];
		playerData.ijigenautomap_mark = new MapData[400];
		// A boss floor is a multiple of 5 at or above the best level reached so far. With a best
		// of 10, level 10 is a boss floor and level 5 is not.
		if(lv % 5==0 && lv>=playerData.ijigenmaxlevel){
			Debug.Log("ボスフロア");
			playerData.ijigenboss=true;
		}else{
			playerData.ijigenboss=false;
		}
		
		DungeonData[] dungeondata;
		
		TextAsset textasset = Resources.Load<TextAsset>("DataDungeonIjigen");
		dungeondata = JsonMapper.ToObject<DungeonData[]>(textasset.text);
		int mapnum=0;
		if(!(lv % 5==0 && lv>=playerData.ijigenmaxlevel)){
			// The integer Random.Range excludes its upper bound, so normal floors use indexes 1 to
			// Length−1 and only the boss floor uses index 0.
			mapnum = Random.Range(1,dungeondata[0].floorData.Length);
		}

		//go!
		playerData.ijigenmap=dungeondata[0].floorData[mapnum].mapData;
		
		Debug.Log("異次元マップ: "+mapnum);

		
		playerData.ijigenlevel = lv;
		if(lv>playerData.ijigenmaxlevel){
			playerData.ijigenmaxlevel = lv;
		}

		// Gives x and y in the range 5 to 14.
		int rx = Random.Range(5,15);
		int ry = Random.Range(5,15);

		
		
		// This test matches the boss check above: after ijigenmaxlevel is raised to lv, lv ≥
		// ijigenmaxlevel holds exactly when it held before.
		if(lv % 5==0 && playerData.ijigenlevel>=playerData.ijigenmaxlevel){
			rx = 14;
			ry = 10;
		}
		playerData.placeData= new int[]{50,0,rx,ry};

		// The bonus flag is used up by this call, so the raised chest and drop values last only
		// for this floor.
		if (playerData.ijigencomplete == 1) {
			Debug.Log("異次元ボーナス");
			playerData.upChestrate=2;
			playerData.upDroprate=100;
			playerData.ijigencomplete = 0;
		}else{
			playerData.upChestrate=1;
			playerData.upDroprate=0;
		}

		// A boss party is generated only once and kept until something else clears ijigenbosschar.
		if (playerData.ijigenbosschar == null) {
			playerData.ijigenbosschar = changeBoss ();
		}


		int rx2;
		int ry2;

		if (lv % 5 == 0 && playerData.ijigenlevel >= playerData.ijigenmaxlevel) {
			rx2=5;
			ry2=10;
			playerData.ijigenstep= new int[]{ rx2 , ry2 };
			Debug.Log("異次元階段 "+rx2+", "+ry2);
		} else {
			// Tries random cells until the chip value, minus 1, is one of the listed values. The
			// floor map must contain at least one such cell between 5 and 14 on both axes, or the
			// loop never ends.
			bool actionflag = false;
			do{
				rx2 = Random.Range (5, 15);
				ry2 = Random.Range (5, 15);
				int chiptemp = DataBase.getDungeonMap(new int[]{ 50 , 0 , rx2 , ry2 })-1;
				if (chiptemp==18 || chiptemp==22 || chiptemp==26 || chiptemp==30||
					chiptemp==33 || chiptemp==35 || chiptemp==36 || chiptemp==39||
					chiptemp==40 || chiptemp==43 || chiptemp==44 || chiptemp==45) {
					playerData.ijigenstep = new int[]{ rx2 , ry2 };
					Debug.Log("異次元階段 "+rx2+", "+ry2);
					actionflag=true;
				}
			}while(actionflag==false);
		}

		//画面遷移処理


		GameObject[] delscreen = null;
		int delmove = 0;

		GameObject[] appscreen1 = null;
		int appwait1 =0;
		string appbgm1=null;

		GameObject[] appscreen2 = null;
		int appwait2 =0;
		string appbgm2=null;
		
		
		GameObject[] delobj = null;
		

		
		//全部入る用
		if(start == 0){
			delscreen = new GameObject[]{
				GameObject.Find("Town(Clone)")
			};
			delmove = 30;
			
			appscreen1 = new GameObject[]{
				dungeonPrefab,
				teamPrefab
			};
			appwait1 = 20;
			appbgm1 = null;
			
			appscreen2 = new GameObject[]{
				menuDungeon[systemData.buttontype]
			};
			appwait2 = 0;
			appbgm2 = null;
			
			delobj = new GameObject[]{
				GameObject.Find("MenuEntrance(Clone)"),
				GameObject.Find("WindowEntrance(Clone)")
			};


			playSe("move");
			
		}else if (start == 1){
			//ゲームオーバーの場合
			delscreen = new GameObject[]{
				GameObject.Find("Dungeon(Clone)"),
				GameObject.Find("Screen(Clone)"),
				GameObject.Find("Team(Clone)")
			};
			delmove = 30;
			
			appscreen1 = new GameObject[]{
				dungeonPrefab,
				teamPrefab
			};
			appwait1 = 20;
			appbgm1 = null;
			
			appscreen2 = new GameObject[]{
				menuDungeon[systemData.buttontype]
			};
			appwait2 = 0;
			appbgm2 = null;
			
			delobj = new GameObject[]{
				GameObject.Find("MenuDungeon(Clone)")
			};


			playSe("move");
		} else if (start == 2){
			//治療所から
			delscreen = new GameObject[]{
				GameObject.Find("Dungeon(Clone)"),
				GameObject.Find("Screen(Clone)"),
				GameObject.Find("Team(Clone)")
			};
			delmove = 30;
			
			appscreen1 = new GameObject[]{
				dungeonPrefab,
				teamPrefab
			};
			appwait1 = 20;
			appbgm1 = null;
			
			appscreen2 = new GameObject[]{
				menuDungeon[systemData.buttontype]
			};
			appwait2 = 0;
			appbgm2 = null;
			
			delobj = new GameObject[]{
				GameObject.Find("MenuDungeon(Clone)"),
				GameObject.Find("MenuCheat(Clone)")
			};

			windowMode="Dgn";
		} else if (start == 3){
			//キャンプから
			delscreen = new GameObject[]{
				GameObject.Find("Dungeon(Clone)"),
				GameObject.Find("Screen(Clone)"),
				GameObject.Find("Team(Clone)")
			};
			delmove = 30;
			
			appscreen1 = new GameObject[]{
				dungeonPrefab,
				teamPrefab
			};
			appwait1 = 20;
			appbgm1 = null;
			
			appscreen2 = new GameObject[]{
				menuDungeon[systemData.buttontype]
			};
			appwait2 = 0;
			appbgm2 = null;
			
			delobj = new GameObject[]{
				GameObject.Find("MenuDungeon(Clone)"),
				GameObject.Find("MenuCamp(Clone)")
			};
			
			windowMode="Dgn";
		}


		// lvup is false, so no ad or level-up list appears; autosave is true, so the new floor is
		// saved once the dungeon screens are up.
		ShiftScreen(delscreen,delmove,
		            appscreen1,appwait1,appbgm1,
		            appscreen2,appwait2,appbgm2,
		            delobj,false,true);

	}
	//新規ボス作成
	public CharData[] changeBoss(){
		CharData[] datachar = new CharData[playerData.enemyData.Length];
		
		CharData[] certinenemy = null;
		certinenemy = DataBase.getDungeonEnemy(playerData.placeData,1);
		
		//多い順
		int pano=0;
		int spacevalue=20;
		for(int i=0;i<datachar.Length;i++){
			bool isset=false;
			// pano stays 0, so slot i > 0 is tried only when Random.Range(0,10), which gives 0 to
			// 9, exceeds i: slot 1 has an 8-in-10 chance, slot 2 has 7 in 10, and slot 9 or above
			// never gets filled.
			if(i==0 || (Random.Range(0,10) > i+pano)){
				// A slot is tried only while at least 4 units of size remain. Up to 10001 random
				// picks are made to find a candidate that fits.
				if(spacevalue>=4){
					int seigenkaisu=0;
					do{
						
						CharData charsampletemp = certinenemy[Random.Range(0,certinenemy.Length)];
						if(charsampletemp.size <= spacevalue){
							datachar[i] = charsampletemp.getClone();
							spacevalue -= charsampletemp.size;
							isset=true;
						}
						seigenkaisu++;
					}while(isset==false && seigenkaisu<=10000);
				}
			}
			
			//もし入らなかったらループから抜ける
			if(isset==false){
				break;
			}
		}
		return datachar;
	}



	//sound
	
	public void playBGM(string bgmname,bool loop){
		// Music is delegated to the Sound component on the same object.
		GetComponent<Sound>().playBGM(bgmname,loop);
	}
	public void stopBGM(){
		GetComponent<Sound>().stopBGM();
	}
	/// <summary>
	/// All effects share the one AudioSource, so a new effect replaces whatever was playing. Names
	/// not listed play nothing, but they are still logged.
	/// </summary>
	public void playSe(string sename){
		DebugLog("gmscript.SE:"+sename);
		AudioSource src = se.GetComponent<AudioSource>();
		if(sename == "start"){
			src.clip = seStart;
			src.loop = false; 
			src.Play();
		}
		if(sename == "touch"){
			src.clip = seTouch;
			src.loop = false; 
			src.Play();
		}
		if(sename == "money"){
			src.clip = seMoney;
			src.loop = false; 
			src.Play();
		}
		if(sename == "ng"){
			src.clip = seNg;
			src.loop = false; 
			src.Play();
		}
		if(sename == "lvup"){
			src.clip = seLvup;
			src.loop = false; 
			src.Play();
		}
		
		
		if(sename == "move"){
			src.clip = seMove;
			src.loop = false; 
			src.Play();
		}
		if(sename == "dump"){
			src.clip = seDump;
			src.loop = false; 
			src.Play();
		}
		if(sename == "judg"){
			src.clip = seJudg;
			src.loop = false; 
			src.Play();
		}
		if(sename == "open"){
			src.clip = seOpen;
			src.loop = false; 
			src.Play();
		}
		if(sename == "unlock"){
			src.clip = seUnlock;
			src.loop = false; 
			src.Play();
		}
		if(sename == "equip"){
			src.clip = seEquip;
			src.loop = false; 
			src.Play();
		}
		if(sename == "encount"){
			src.clip = seEncount;
			src.loop = false; 
			src.Play();
		}
		if(sename == "modify"){
			src.clip = seModify;
			src.loop = false; 
			src.Play();
		}
		if(sename == "cancel"){
			src.clip = seCancel;
			src.loop = false; 
			src.Play();
		}
		if(sename == "cheat"){
			src.clip = seCheat;
			src.loop = false; 
			src.Play();
		}
		if(sename == "get"){
			src.clip = seGet;
			src.loop = false; 
			src.Play();
		}
		if(sename == "crash"){
			src.clip = seCrash;
			src.loop = false; 
			src.Play();
		}
		if(sename == "mushi"){
			src.clip = seMushi;
			src.loop = false; 
			src.Play();
		}
		if(sename == "alertboss"){
			src.clip = seAlertBoss;
			src.loop = false; 
			src.Play();
		}
		if(sename == "chestok"){
			src.clip = seChestok;
			src.loop = false; 
			src.Play();
		}
		if(sename == "chestng"){
			src.clip = seChestng;
			src.loop = false; 
			src.Play();
		}
		if(sename == "fall"){
			src.clip = seFall;
			src.loop = false; 
			src.Play();
		}
		if(sename == "teleport"){
			src.clip = seTeleport;
			src.loop = false; 
			src.Play();
		}
		if(sename == "ashioto"){
			src.clip = seAshioto;
			src.loop = false; 
			src.Play();
		}
		if(sename == "bossvoice"){
			src.clip = seBossvoice;
			src.loop = false; 
			src.Play();
		}
		
	}

	/// <summary>
	/// With no stored string, new defaults are created and written at once, and the game is flagged
	/// as new. Otherwise the stored JSON is parsed. A version mismatch updates the version only in
	/// memory; it is written only when SaveSystemdata runs.
	/// </summary>
	public void LoadSystemdata(){
		if(PlayerPrefs.GetString("systemdata")==null||PlayerPrefs.GetString("systemdata")==string.Empty){

			this.systemData = new SystemData();

			this.systemData.version=gameVersion;
			this.systemData.sound=false;

			//新規ゲームだったら、isnewgame
			isnewgame = true;

			//システムデータがなかったら、言語を調べる
			this.systemData.language=0;//日本語
			// Any system language other than Japanese selects language 1.
			if(Application.systemLanguage.ToString() != "Japanese"){
				this.systemData.language=1;//英語
			}

			string stjson = JsonMapper.ToJson(systemData);
			PlayerPrefs.SetString("systemdata", stjson);
			
		}else{
			string stjson = PlayerPrefs.GetString("systemdata");
			this.systemData = JsonMapper.ToObject<SystemData>(stjson);
			isnewgame = false;

			if(systemData.version!=gameVersion){
				systemData.version=gameVersion;
				
				
			}
		}
	}
	public void SaveSystemdata(){
		string stjson = JsonMapper.ToJson(systemData);
		PlayerPrefs.SetString("systemdata", stjson);
	}

	/// <summary>
	/// With no stored string, fresh player data is initialised and written at once. Otherwise the
	/// JSON is parsed, and each non-null team slot is replaced by what getCharDataId returns for
	/// its id.
	/// </summary>
	public void LoadPlayerdata(){
		if(PlayerPrefs.GetString("playerdata")==null||PlayerPrefs.GetString("playerdata")==string.Empty){
			this.playerData = new PlayerData();
			
			this.playerData.initData();
			
			string stjson = JsonMapper.ToJson(playerData);
			PlayerPrefs.SetString("playerdata", stjson);
			
		}else{
			string stjson = PlayerPrefs.GetString("playerdata");
			this.playerData = JsonMapper.ToObject<PlayerData>(stjson);
			
			//一時的に整合性チェック
			for(int i=0;i<playerData.teamData.Length;i++){
				if(playerData.teamData[i] != null){
					playerData.teamData[i]=playerData.getCharDataId(playerData.teamData[i].id);
				}
			}
		}
	}

	public void SavePlayerdata(){
		// The JSON is built before the team slots are relinked, so the relink below changes only
		// the in-memory data, not the stored string.
		string stjson = JsonMapper.ToJson(playerData);


		//デバッグ用修正
		for(int i=0;i<playerData.teamData.Length;i++){
			if(playerData.teamData[i] != null){
				playerData.teamData[i]=playerData.getCharDataId(playerData.teamData[i].id);
			}
		}
		PlayerPrefs.SetString("playerdata", stjson);
	}

	//ソートメソッド
	public void sortCharData(CharData[] charData){
		//なんかやる気分で上から下へ、いっこずつ並べ替えようぜ。
		//O(N^2)
		//逐次ソートなので、ちょこっとバグっとってもいずれ治るぜ

		for(int i=charData.Length-1;i>0;i--){
			for(int j=0;j<i;j++){
					if(charData[j+1] == null){
						continue;
					}
					if(charData[j]==null){
						// Moves the entry into the empty slot and leaves the old position null.
						CharData temp =(charData[j+1]).getClone();
						
						charData[j+1] = null;
						charData[j] = temp.getClone();
						continue;
					}
				
					//ついでにIDの小さな値順にソート
					int idItem1 = int.Parse(charData[j].id);
					int idItem2 = int.Parse(charData[j+1].id);
					if(idItem1 > idItem2){
						CharData temp =(charData[j+1]).getClone();
						charData[j+1] = charData[j].getClone();
						charData[j] = temp.getClone();
					}
				}
		}
	}

	//ソートメソッド
	public void sortItemData(ItemData[] itemData){
		// Same ordering as sortCharData: nulls go last and ids rise in numeric order. useItem
		// calls it after removing a used-up item.
		for(int i=itemData.Length-1;i>0;i--){
			for(int j=0;j<i;j++){
				if(itemData[j+1] == null){
					continue;
				}
				if(itemData[j]==null){
					ItemData temp =(itemData[j+1]).getClone();
					
					itemData[j+1] = null;
					itemData[j] = temp.getClone();
					continue;
				}
				//ついでにIDの小さな値順にソート
				int idItem1 = int.Parse(itemData[j].id);
				int idItem2 = int.Parse(itemData[j+1].id);
				if(idItem1 > idItem2){
					ItemData temp =(itemData[j+1]).getClone();
					itemData[j+1] = itemData[j].getClone();
					itemData[j] = temp.getClone();
				}
			}
		}
	}


	//ソートメソッド
	public void sortSkillData(string[] skillData){
		// Same ordering for plain id strings. Strings are swapped directly, with no cloning.
		for(int i=skillData.Length-1;i>0;i--){
			for(int j=0;j<i;j++){
				if(skillData[j+1] == null){
					continue;
				}
				if(skillData[j]==null){
					string temp =(skillData[j+1]);
					
					skillData[j+1] = null;
					skillData[j] = temp;
					continue;
				}
				//ついでにIDの小さな値順にソート
				int idSkill1 = int.Parse(skillData[j]);
				int idSkill2 = int.Parse(skillData[j+1]);
				if(idSkill1 > idSkill2){
					string temp =(skillData[j+1]);
					skillData[j+1] = skillData[j];
					skillData[j] = temp;
				}
			}
		}
	}

	
}
