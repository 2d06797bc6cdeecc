/*
 * Handles the scripted dungeon events in the scene. Start caches scene scripts by object name.
 * getEvent branches on the inspector string id: it shows text, sets slots in playerData.eventflg,
 * gives event items, changes floor through ShiftScreen, starts battles through
 * dgnscript.setEncount, or opens a chest menu. useEventItem checks an item id, a flag and the
 * exact player location before changing the map; otherwise it plays "ng". Update runs two
 * frame-counted sequences (dog and tree) that getEvent starts by setting isdog or isapear, and it
 * ends each one in a battle.
 */
using UnityEngine;

public class eventScript : MonoBehaviour {
	private telretia2DScript telretia;
	private gmScript gmscript;
	private dgnScript dgnscript;
	/// <summary>
	/// Selects the branch in getEvent by exact string comparison; an id that matches no branch
	/// makes getEvent do nothing.
	/// </summary>
	public  string id;
	/// <summary>
	/// Destination for the "dungeon_step" branch; when null that branch returns without moving.
	/// </summary>
	public int[] moveplace;
	/// <summary>
	/// True while the dog sequence runs in Update; countdog counts its frames.
	/// </summary>
	private bool isdog;
	private int countdog;
	/// <summary>
	/// True while the tree sequence runs in Update; count counts its frames.
	/// </summary>
	private bool isapear;
	private int count;
	/// <summary>
	/// Frames since the last footstep sound in the tree sequence; starts at 0 as a field default
	/// and is not reset when a sequence ends.
	/// </summary>
	private int soundcount;


	// Use this for initialization
	void Start () {
		// Looks objects up by name, so "Main Camera" and "GameManager" must exist when this
		// component starts.
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		// dgnscript stays null when no "Dungeon(Clone)" exists at Start, so every branch that
		// calls dgnscript needs to run inside a dungeon scene.
		if (GameObject.Find("Dungeon(Clone)") != null) {
			dgnscript = GameObject.Find ("Dungeon(Clone)").GetComponent<dgnScript> ();
		}
		this.isdog = false;
		this.countdog = 0;
		this.isapear = false;
		this.count = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Counts frames, not seconds: "dog3" plays on the frame when countdog is 300, and the
		// battle starts once countdog reaches 401, about 402 frames after getEvent set isdog.
		if (this.isdog) {
			if (this.countdog > 400) {
				CharData[] enemyset = {DataBase.getEnemyData("0145")};
				this.dgnscript.setEncount(enemyset, "battle_mid", 13);
				this.isdog = false;
				this.countdog = 0;
			} else if (this.countdog == 300) {
				Animator animator = GameObject.Find("Enemy_11(Clone)").GetComponent(typeof(Animator)) as Animator;
				animator.Play("dog3");
				this.countdog++;
			} else {
				this.countdog++;
			}
		}
		// Once count exceeds 500 the boss battle starts. Commands disabled by the "enemy_tree"
		// branch are enabled again, and the counter is cleared so the sequence can run again.
		if (this.isapear) {
			if (this.count > 500) {
				CharData[] enemyset = {DataBase.getEnemyData("0213")};
				this.dgnscript.setEncount(enemyset, "battle_last", 11);
				GameObject.Destroy(GameObject.Find("MenuDungeon(Clone)"));
				this.isapear = false;
				this.gmscript.isCommand = true;
				this.count = 0;
			} else {
				// With soundcount counting 0 to 101, the footstep sound plays every 102nd frame
				// while the sequence waits.
				if(this.soundcount > 100){
					gmscript.playSe("ashioto");
					this.soundcount = 0;
				}else{
					this.soundcount++;
				}
				this.count++;
			}
		}
	}

	/// <summary>
	/// Each known item has its own branch, and each branch needs its event flag to still be 0. A
	/// successful branch returns early; every other path, including a known item used in the wrong
	/// place, falls through to the "ng" sound.
	/// </summary>
	public void useEventItem(ItemData itemdata){
		if (itemdata.id == "6000") {
			int[] place = gmscript.playerData.placeData;
			if (gmscript.playerData.eventflg [51] == 0) {
				// placeData is compared element by element, so the player must stand exactly at
				// {1,3,16,0}.
				if (place [0] == 1 && place [1] == 3 && place [2] == 16 && place [3] == 0) {
					gmscript.playSe ("crash");
					// The flag is set before the blocking object is destroyed and getEventObj is
					// called with the current placeData.
					gmscript.playerData.eventflg [51] = 1;
					GameObject.Destroy(GameObject.Find("dungeon_down2(Clone)"));
					this.dgnscript.getEventObj (GameObject.Find ("Screen(Clone)"), gmscript.playerData.placeData);
					// Returns to the dungeon window: a dungeon menu is created from the prefab
					// picked by systemData.buttontype, and the open item list is closed.
					gmscript.windowMode = "Dgn";
					GameObject gameObj = (GameObject)Instantiate (gmscript.menuDungeon [gmscript.systemData.buttontype]);
					GameObject.Destroy (GameObject.Find ("MenuList(Clone)"));
					return;
				}
			}	
		}
		if (itemdata.id == "6001") {
			int[] place = gmscript.playerData.placeData;
			if (gmscript.playerData.eventflg [54] == 0) {
				// Same pattern as item 6000, but with flag 54, location {2,1,19,5} and the "mushi"
				// object.
				if (place [0] == 2 && place [1] == 1 && place [2] == 19 && place [3] == 5) {
					gmscript.playSe ("mushi");
					gmscript.playerData.eventflg [54] = 1;
					GameObject.Destroy(GameObject.Find("mushi(Clone)"));
					this.dgnscript.getEventObj (GameObject.Find ("Screen(Clone)"), gmscript.playerData.placeData);
					gmscript.windowMode = "Dgn";
					GameObject gameObj = (GameObject)Instantiate (gmscript.menuDungeon [gmscript.systemData.buttontype]);
					GameObject.Destroy (GameObject.Find ("MenuList(Clone)"));
					return;
				}
			}	
		}
		if (itemdata.id == "6004") {
			if (gmscript.playerData.eventflg [55] == 0) {
				// Needs no location. Flags 53 and 57 are the ones getEvent sets when "item_rope"
				// and "item_wood" are picked up, so both must have been collected.
				if(gmscript.playerData.eventflg[53] == 1 && gmscript.playerData.eventflg[57] == 1){
					ItemData ikadaseisaku = DataBase.getItemDataId ("6005");
					gmscript.playerData.addEventItem(ikadaseisaku);
					gmscript.playSe ("get");
					gmscript.playerData.eventflg [55] = 1;
					this.dgnscript.getEventObj (GameObject.Find ("Screen(Clone)"), gmscript.playerData.placeData);
					// Unlike the other branches this one keeps the item list open and only
					// refreshes it, so the new item 6005 shows up at once.
					GameObject.Find ("MenuList(Clone)").GetComponent<MenuList> ().UpdataDataBase ();
					gmscript.setTextbox (null, DataBaseText.getText ("ikadaseisaku",gmscript.systemData.language), string.Empty, string.Empty);
					return;
				}
			}	
		}
		if (itemdata.id == "6006") {
			int[] place = gmscript.playerData.placeData;
			if (gmscript.playerData.eventflg [100] == 0) {
				// Item 6006 works only at {3,3,1,18} while flag 100 is 0, and shows the
				// "tenjouana" text before returning to the dungeon menu.
				if (place [0] == 3 && place [1] == 3 && place [2] == 1 && place [3] == 18) {
					gmscript.playSe ("crash");
					gmscript.playerData.eventflg [100] = 1;
					gmscript.setTextbox (null, DataBaseText.getText ("tenjouana",gmscript.systemData.language), string.Empty, string.Empty);
					this.dgnscript.getEventObj (GameObject.Find ("Screen(Clone)"), gmscript.playerData.placeData);
					gmscript.windowMode = "Dgn";
					GameObject gameObj = (GameObject)Instantiate (gmscript.menuDungeon [gmscript.systemData.buttontype]);
					GameObject.Destroy (GameObject.Find ("MenuList(Clone)"));
					return;
				}
			}	
		}
		// Reached when no branch returned, whether the item is unknown, the flag is already set or
		// the place does not match.
		gmscript.playSe ("ng");
	}
	
	/// <summary>
	/// The branches are separate ifs rather than else-ifs, so every comparison runs. Since the ids
	/// differ, at most one branch matches. A branch that destroys this.gameObject still lets the
	/// rest of the method finish, because Unity destroys the object at the end of the frame.
	/// </summary>
	public void getEvent () {
		if (id == "board_gendum") {
			gmscript.playSe ("touch");
			// Tutorial step 7 moves to 8: the old arrow is removed and a new one is placed at
			// (-4.5, 0.2, 0).
			if(gmscript.playerData.tutorial == 7){
				GameObject.Destroy(gmscript.arrow);
				gmscript.playerData.tutorial =8;
				gmscript.arrow = (GameObject)Instantiate(gmscript.tutorial_arrow[0]);
				Vector3 pos = new Vector3(-4.5f,0.2f,0f);
				gmscript.arrow.transform.position = pos;
			}
			gmscript.setTextbox (null, DataBaseText.getText ("board1",gmscript.systemData.language), string.Empty, string.Empty);
		}
		if (id == "board_forestalert1") {
			gmscript.playSe ("touch");
			gmscript.setTextbox (null, DataBaseText.getText ("board2_1",gmscript.systemData.language), DataBaseText.getText ("board2_2",gmscript.systemData.language), string.Empty);
		}
		if (id == "board_lakealert") {
			gmscript.playSe ("touch");
			gmscript.setTextbox (null, DataBaseText.getText ("board_lakealert",gmscript.systemData.language), string.Empty, string.Empty);
		}
		if (id == "ido") {
			gmscript.playSe ("touch");
			gmscript.setTextbox (null, DataBaseText.getText ("idomizunashi",gmscript.systemData.language), string.Empty, string.Empty);
		}
		if (id == "board_forestalert2") {
			gmscript.playSe ("touch");
			gmscript.setTextbox (null, DataBaseText.getText ("board3",gmscript.systemData.language), string.Empty, string.Empty);
		}
		if (id == "hikari") {
			gmscript.playSe ("touch");
			gmscript.setTextbox (null, DataBaseText.getText ("tenjouhikari1",gmscript.systemData.language), DataBaseText.getText ("tenjouhikari2",gmscript.systemData.language), string.Empty);
		}
		if (id == "dungeon_step") {
			if(this.moveplace == null){
				return;
			}
			// Assigns the moveplace array reference itself, so placeData and this component share
			// one array afterwards, and any in-place change to placeData also changes moveplace.
			gmscript.playerData.placeData = this.moveplace;
			// The objects now on screen, the prefabs to create, the menu to show and the menu to
			// remove are passed to ShiftScreen together with the numeric arguments below;
			// ShiftScreen decides what they do.
			GameObject[] missingGameObject = {GameObject.Find("Dungeon(Clone)")
				,GameObject.Find("Screen(Clone)")
				,GameObject.Find("Team(Clone)")};
			int gomissingvalue = 30;
			GameObject[] addGameObject = {gmscript.dungeonPrefab
				,gmscript.teamPrefab};
			int addvalue = 20;
			string dirstring = null;
			GameObject[] windowGameObject = {gmscript.menuDungeon[gmscript.systemData.buttontype]};
			int delay = 0;
			string mapsong = null;
			GameObject[] DestroyGameObject = {GameObject.Find("MenuDungeon(Clone)")};
			gmscript.playSe ("move");
			gmscript.ShiftScreen(missingGameObject
				,gomissingvalue
				,addGameObject
				,addvalue
				,dirstring
				,windowGameObject
				,delay
				,mapsong
				,DestroyGameObject
				,false
				,true);
		}

		// Ladder events: "hashigoN" sets flag 100+N (for example "hashigo3" sets flag 103). Each
		// then calls getEventObj for the current place and removes this object.
		if (id == "hashigo1") {
			gmscript.playSe ("equip");
			gmscript.playerData.eventflg[101] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}
		if (id == "hashigo2") {
			gmscript.playSe ("equip");
			gmscript.playerData.eventflg[102] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}
		if (id == "hashigo3") {
			gmscript.playSe ("equip");
			gmscript.playerData.eventflg[103] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}
		if (id == "hashigo4") {
			gmscript.playSe ("equip");
			gmscript.playerData.eventflg[104] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}
		// Same pattern as the ladders, with flag 113 and the "crash" sound.
		if (id == "wallcrack") {
			gmscript.playSe ("crash");
			gmscript.playerData.eventflg[113] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}
		if (id == "hashigo5") {
			gmscript.playSe ("equip");
			gmscript.playerData.eventflg[105] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}
		if (id == "hashigo6") {
			gmscript.playSe ("equip");
			gmscript.playerData.eventflg[106] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}
		if (id == "hashigo7") {
			gmscript.playSe ("equip");
			gmscript.playerData.eventflg[107] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}
		if (id == "hashigo8") {
			gmscript.playSe ("equip");
			gmscript.playerData.eventflg[108] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}
		if (id == "hashigo9") {
			gmscript.playSe ("equip");
			gmscript.playerData.eventflg[109] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}
		if (id == "hashigo10") {
			gmscript.playSe ("equip");
			gmscript.playerData.eventflg[110] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}
		if (id == "hashigo11") {
			gmscript.playSe ("equip");
			gmscript.playerData.eventflg[111] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}
		if (id == "hashigo12") {
			gmscript.playSe ("equip");
			gmscript.playerData.eventflg[112] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
			GameObject.Destroy (this.gameObject);
		}


		// Item pickups add the item, show its name followed by the "getitem1" text, set a flag and
		// remove the object. The pairs are rope 6002/53, pick 6000/50, mushiyoke 6001/52, wood
		// 6003/57, plan 6004/56 and longstick 6006/58.
		if (id == "item_rope") {
			ItemData ropedata = DataBase.getItemDataId("6002");
			gmscript.playerData.addEventItem(ropedata);
			gmscript.playSe("get");
			gmscript.setTextbox (null, ropedata.getName (gmscript.systemData.language)+DataBaseText.getText("getitem1",gmscript.systemData.language), DataBaseText.getText("getitem2",gmscript.systemData.language), string.Empty);
			gmscript.playerData.eventflg[53] = 1;
			GameObject.Destroy (this.gameObject);
		}
		if (id == "item_pick") {
			ItemData pickdata = DataBase.getItemDataId("6000");
			gmscript.playerData.addEventItem(pickdata);
			gmscript.playSe("get");
			gmscript.setTextbox (null, pickdata.getName (gmscript.systemData.language)+DataBaseText.getText("getitem1",gmscript.systemData.language), DataBaseText.getText("getitem2",gmscript.systemData.language), string.Empty);
			gmscript.playerData.eventflg[50] = 1;
			GameObject.Destroy (this.gameObject);
		}
		if (id == "item_mushiyoke") {
			ItemData mushiyokedata = DataBase.getItemDataId("6001");
			gmscript.playerData.addEventItem(mushiyokedata);
			gmscript.playSe("get");
			gmscript.setTextbox (null, mushiyokedata.getName (gmscript.systemData.language)+DataBaseText.getText("getitem1",gmscript.systemData.language), DataBaseText.getText("getitem2",gmscript.systemData.language), string.Empty);
			gmscript.playerData.eventflg[52] = 1;
			GameObject.Destroy (this.gameObject);
		}
		// kemonoana1 to 3 set flags 115 to 117 and call getEventObj, but keep this object.
		if (id == "kemonoana1") {
			gmscript.playSe("get");
			gmscript.setTextbox (null, DataBaseText.getText ("kemonoana",gmscript.systemData.language), string.Empty, string.Empty);
			gmscript.playerData.eventflg[115] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
		}
		if (id == "kemonoana2") {
			gmscript.playSe("get");
			gmscript.setTextbox (null, DataBaseText.getText ("kemonoana",gmscript.systemData.language), string.Empty, string.Empty);
			gmscript.playerData.eventflg[116] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
		}
		if (id == "kemonoana3") {
			gmscript.playSe("get");
			gmscript.setTextbox (null, DataBaseText.getText ("kemonoana",gmscript.systemData.language), string.Empty, string.Empty);
			gmscript.playerData.eventflg[117] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
		}
		if (id == "item_wood") {
			ItemData itemdata = DataBase.getItemDataId("6003");
			gmscript.playerData.addEventItem(itemdata);
			gmscript.playSe("get");
			gmscript.setTextbox (null, itemdata.getName (gmscript.systemData.language)+DataBaseText.getText("getitem1",gmscript.systemData.language), DataBaseText.getText("getitem2",gmscript.systemData.language), string.Empty);
			gmscript.playerData.eventflg[57] = 1;
			GameObject.Destroy (this.gameObject);
		}
		if (id == "item_plan") {
			ItemData itemdata = DataBase.getItemDataId("6004");
			gmscript.playerData.addEventItem(itemdata);
			gmscript.playSe("get");
			gmscript.setTextbox (null, itemdata.getName (gmscript.systemData.language)+DataBaseText.getText("getitem1",gmscript.systemData.language), DataBaseText.getText("getitem2",gmscript.systemData.language), string.Empty);
			gmscript.playerData.eventflg[56] = 1;
			GameObject.Destroy (this.gameObject);
		}
		if (id == "item_longstick") {
			ItemData itemdata = DataBase.getItemDataId("6006");
			gmscript.playerData.addEventItem(itemdata);
			gmscript.playSe("get");
			gmscript.setTextbox (null, itemdata.getName (gmscript.systemData.language)+DataBaseText.getText("getitem1",gmscript.systemData.language), DataBaseText.getText("getitem2",gmscript.systemData.language), string.Empty);
			gmscript.playerData.eventflg[58] = 1;
			GameObject.Destroy (this.gameObject);
		}
		// nukeana1 to 3 follow the kemonoana pattern with flags 118 to 120.
		if (id == "nukeana1") {
			gmscript.playSe("get");
			gmscript.setTextbox (null, DataBaseText.getText ("nukeana",gmscript.systemData.language), string.Empty, string.Empty);
			gmscript.playerData.eventflg[118] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
		}
		if (id == "nukeana2") {
			gmscript.playSe("get");
			gmscript.setTextbox (null, DataBaseText.getText ("nukeana",gmscript.systemData.language), string.Empty, string.Empty);
			gmscript.playerData.eventflg[119] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
		}
		if (id == "nukeana3") {
			gmscript.playSe("get");
			gmscript.setTextbox (null, DataBaseText.getText ("nukeana",gmscript.systemData.language), string.Empty, string.Empty);
			gmscript.playerData.eventflg[120] = 1;
			this.dgnscript.getEventObj(GameObject.Find ("Screen(Clone)") ,gmscript.playerData.placeData);
		}

		// Fixed battles: each builds an enemy array from DataBase ids, passes a BGM name and an
		// integer to setEncount, and then destroys the dungeon menu.
		if (id == "enemy_snake") {
			CharData[] enemyset = {DataBase.getEnemyData("0284")};
			this.dgnscript.setEncount(enemyset, "battle_mid", 12);
			GameObject.Destroy(GameObject.Find("MenuDungeon(Clone)"));
		}
		if (id == "enemy_slimeboss") {
			CharData[] enemyset = {DataBase.getEnemyData("0283")};
			this.dgnscript.setEncount(enemyset, "battle_mid", 1);
			GameObject.Destroy(GameObject.Find("MenuDungeon(Clone)"));
		}
		if (id == "enemy_funkychicken") {
			// Calls getEnemyData separately for each of the five slots instead of storing one
			// result five times.
			CharData[] enemyset = new CharData[5];
			for(int i=0;i<enemyset.Length;i++){
				enemyset[i]=DataBase.getEnemyData("0056");
			}
			
			this.dgnscript.setEncount(enemyset, "battle_mid", 2);
			GameObject.Destroy(GameObject.Find("MenuDungeon(Clone)"));
		}
		if (id == "enemy_queenbee") {
			// Three enemies, with a different id in the middle slot.
			CharData[] enemyset = new CharData[3];
			enemyset[0]=DataBase.getEnemyData("0176");
			enemyset[1]=DataBase.getEnemyData("0175");
			enemyset[2]=DataBase.getEnemyData("0176");
			this.dgnscript.setEncount(enemyset, "battle_mid", 3);
			GameObject.Destroy(GameObject.Find("MenuDungeon(Clone)"));
		}
		if (id == "enemy_trent") {
			CharData[] enemyset = {DataBase.getEnemyData("0304")};
			this.dgnscript.setEncount(enemyset, "battle_mid", 4);
			GameObject.Destroy(GameObject.Find("MenuDungeon(Clone)"));
		}
		if (id == "enemy_roper") {
			CharData[] enemyset = {DataBase.getEnemyData("0255")};
			this.dgnscript.setEncount(enemyset, "battle_mid", 5);
			GameObject.Destroy(GameObject.Find("MenuDungeon(Clone)"));
		}
		if (id == "enemy_grifin") {
			CharData[] enemyset = {DataBase.getEnemyData("0130")};
			this.dgnscript.setEncount(enemyset, "battle_mid", 6);
			GameObject.Destroy(GameObject.Find("MenuDungeon(Clone)"));
		}
		if (id == "enemy_whale") {
			CharData[] enemyset = {DataBase.getEnemyData("0310")};
			this.dgnscript.setEncount(enemyset, "battle_mid", 7);
			GameObject.Destroy(GameObject.Find("MenuDungeon(Clone)"));
		}
		if (id == "enemy_bag") {
			CharData[] enemyset = {DataBase.getEnemyData("0104"),DataBase.getEnemyData("0105")};
			this.dgnscript.setEncount(enemyset, "battle_mid", 8);
			GameObject.Destroy(GameObject.Find("MenuDungeon(Clone)"));
		}
		if (id == "enemy_wyvern") {
			CharData[] enemyset = {DataBase.getEnemyData("0320")};
			this.dgnscript.setEncount(enemyset, "battle_mid", 9);
			GameObject.Destroy(GameObject.Find("MenuDungeon(Clone)"));
		}
		if (id == "enemy_frostdragon") {
			CharData[] enemyset = {DataBase.getEnemyData("0095")};
			this.dgnscript.setEncount(enemyset, "battle_mid", 10);
			GameObject.Destroy(GameObject.Find("MenuDungeon(Clone)"));
		}
		// The first touch (flag 13 at 0) only shows three lines of text and sets the flag to 1. A
		// later touch with flag 1 starts the dog sequence that Update finishes. Any other flag
		// value does nothing.
		if (id == "enemy_dog") {
			if (gmscript.playerData.eventflg [13] == 0) {
				gmscript.playSe ("touch");
				gmscript.setTextbox (null,DataBaseText.getText ("dogevent0",gmscript.systemData.language),DataBaseText.getText ("dogevent1",gmscript.systemData.language),DataBaseText.getText ("dogevent2",gmscript.systemData.language));
				gmscript.playerData.eventflg [13] = 1;
			} else if (gmscript.playerData.eventflg [13] == 1) {
				GameObject.Destroy (GameObject.Find ("MenuDungeon(Clone)"));
				this.isdog = true;
				Animator animator = GameObject.Find ("Enemy_11(Clone)").GetComponent (typeof(Animator)) as Animator;
				animator.Play ("dog2");
			} 
		}
		// Commands are blocked and the BGM stops until Update starts the boss battle 501 frames
		// later. The first footstep sound plays here, and the following ones come from Update.
		if (id == "enemy_tree") {
			gmscript.isCommand = false;
			gmscript.stopBGM();
			this.isapear = true;
			gmscript.playSe("ashioto");
			gmscript.setTextbox (null, DataBaseText.getText ("bosstoujou1",gmscript.systemData.language), string.Empty, string.Empty);
		}
		if (id == "enemy_ijigenboss") {
			CharData[] enemyset;
			// At the highest level reached, the stored boss party is reused; otherwise changeBoss
			// supplies a new one.
			if(gmscript.playerData.ijigenmaxlevel == gmscript.playerData.ijigenlevel){
				enemyset = gmscript.playerData.ijigenbosschar;
			}else{
				enemyset = gmscript.changeBoss();
			}
			for (int i = 0; i < enemyset.Length; i++) {
				if (enemyset [i] != null) {
					// Uses integer division, so ijigenlevel 7 gives lv 51 + 3 = 54.
					enemyset [i].lv = 51 + gmscript.playerData.ijigenlevel / 2;
					enemyset [i].drop = new string[2]{string.Empty,string.Empty};
					// HP is taken from ijigenbosschar at the same index, so that array must have a
					// non-null entry at each index that holds an enemy here.
					enemyset[i].hp = gmscript.playerData.ijigenbosschar[i].getMaxHp();
				}
			}
			gmscript.playerData.ijigenboss = false;
			this.dgnscript.setEncount(enemyset, "battle_mid", -1);
			GameObject.Destroy (GameObject.Find ("MenuDungeon(Clone)"));
		}
		// material_0 to 3 set flags 59 to 62, show a fourth line of text and remove the object; no
		// item is added here.
		if (id == "material_0") {
			gmscript.playSe("get");
			gmscript.setTextbox (null, DataBaseText.getText ("material0",gmscript.systemData.language)+DataBaseText.getText("getitem1",gmscript.systemData.language), DataBaseText.getText("getitem2",gmscript.systemData.language), DataBaseText.getText("miseurihueta",gmscript.systemData.language));
			gmscript.playerData.eventflg[59] = 1;
			GameObject.Destroy (this.gameObject);
		}
		if (id == "material_1") {
			gmscript.playSe("get");
			gmscript.setTextbox (null, DataBaseText.getText ("material1",gmscript.systemData.language)+DataBaseText.getText("getitem1",gmscript.systemData.language), DataBaseText.getText("getitem2",gmscript.systemData.language), DataBaseText.getText("miseurihueta",gmscript.systemData.language));
			gmscript.playerData.eventflg[60] = 1;
			GameObject.Destroy (this.gameObject);
		}
		if (id == "material_2") {
			gmscript.playSe("get");
			gmscript.setTextbox (null, DataBaseText.getText ("material2",gmscript.systemData.language)+DataBaseText.getText("getitem1",gmscript.systemData.language), DataBaseText.getText("getitem2",gmscript.systemData.language), DataBaseText.getText("miseurihueta",gmscript.systemData.language));
			gmscript.playerData.eventflg[61] = 1;
			GameObject.Destroy (this.gameObject);
		}
		if (id == "material_3") {
			gmscript.playSe("get");
			gmscript.setTextbox (null, DataBaseText.getText ("material3",gmscript.systemData.language)+DataBaseText.getText("getitem1",gmscript.systemData.language), DataBaseText.getText("getitem2",gmscript.systemData.language), DataBaseText.getText("miseurihueta",gmscript.systemData.language));
			gmscript.playerData.eventflg[62] = 1;
			GameObject.Destroy (this.gameObject);
		}
		if (id == "ijigen_step") {
			// The level is raised before the call, so goIjigen gets the new value (for example 4
			// becomes 5).
			gmscript.playerData.ijigenlevel ++;
			gmscript.goIjigen(gmscript.playerData.ijigenlevel,1);
		}

		// Turns all four walkers with turnWalk(3), then searches dungeonChest for the chest at the
		// player's place and sets it as charangechest.
		if (id == "chest_red") {
			gmscript.playSe ("touch");
			gmscript.playBGM("chest", true);
			GameObject.Find ("WalkChar0").GetComponent<walkScript> ().turnWalk (3);
			GameObject.Find ("WalkChar1").GetComponent<walkScript> ().turnWalk (3);
			GameObject.Find ("WalkChar2").GetComponent<walkScript> ().turnWalk (3);
			GameObject.Find ("WalkChar3").GetComponent<walkScript> ().turnWalk (3);
			for (int i = 0; i < gmscript.playerData.dungeonChest.Length; i++) {
				if (gmscript.playerData.dungeonChest [i] != null) {
					int[] matching = gmscript.playerData.dungeonChest [i].place;
					int[] place = gmscript.playerData.placeData;
					// Places 1 to 3 must match exactly. Place 0 must match too, unless the
					// player's place[0] is 50, in which case any place[0] is accepted: a player at
					// {50,2,4,7} matches a chest at {1,2,4,7}.
					if ((matching [0] == place [0] || place [0] == 50)) {
						if (matching [1] == place [1] && matching [2] == place [2] && matching [3] == place [3]) {
							// The loop has no break, so when several chests match the last one
							// wins; when none match, charangechest keeps its earlier value.
							gmscript.charangechest = gmscript.playerData.dungeonChest [i];
							
						}
					}
				}
			}
			// Adds "Rmc" to the current mode (for example "Dgn" becomes "DgnRmc"), resets paging
			// and replaces the dungeon menu with the list menu.
			gmscript.windowMode = gmscript.windowMode + "Rmc";
			gmscript.pagemax = 0;
			gmscript.page = 0;
			GameObject gameObj = (GameObject)Instantiate (gmscript.menuList);
			GameObject.Destroy (GameObject.Find("MenuDungeon(Clone)"));
		}
		// Works like "chest_red" but searches fixChest and turns the walkers with turnWalk(1).
		if (id == "chest_blue") {
			gmscript.playSe ("touch");
			gmscript.playBGM("chest", true);
			GameObject.Find ("WalkChar0").GetComponent<walkScript> ().turnWalk (1);
			GameObject.Find ("WalkChar1").GetComponent<walkScript> ().turnWalk (1);
			GameObject.Find ("WalkChar2").GetComponent<walkScript> ().turnWalk (1);
			GameObject.Find ("WalkChar3").GetComponent<walkScript> ().turnWalk (1);
			for (int i = 0; i < gmscript.playerData.fixChest.Length; i++) {
				if (gmscript.playerData.fixChest [i] != null) {
					int[] matching = gmscript.playerData.fixChest [i].place;
					int[] place = gmscript.playerData.placeData;
					if ((matching [0] == place [0] || place [0] == 50)) {
						if (matching [1] == place [1] && matching [2] == place [2] && matching [3] == place [3]) {
							gmscript.charangechest = gmscript.playerData.fixChest [i];
							
						}
					}
				}
			}
			gmscript.windowMode = gmscript.windowMode + "Rmc";
			gmscript.pagemax = 0;
			gmscript.page = 0;
			GameObject gameObj = (GameObject)Instantiate (gmscript.menuList);
			GameObject.Destroy (GameObject.Find("MenuDungeon(Clone)"));
		}
		// Does no place search and uses playerData.enemyChest directly, turning the walkers with
		// turnWalk(2).
		if (id == "chest_wood") {
			gmscript.playSe ("touch");
			gmscript.playBGM("chest", true);
			GameObject.Find ("WalkChar0").GetComponent<walkScript> ().turnWalk (2);
			GameObject.Find ("WalkChar1").GetComponent<walkScript> ().turnWalk (2);
			GameObject.Find ("WalkChar2").GetComponent<walkScript> ().turnWalk (2);
			GameObject.Find ("WalkChar3").GetComponent<walkScript> ().turnWalk (2);
			gmscript.charangechest = gmscript.playerData.enemyChest;
			gmscript.windowMode = gmscript.windowMode + "Rmc";
			gmscript.pagemax = 0;
			gmscript.page = 0;
			GameObject gameObj = (GameObject)Instantiate (gmscript.menuList);
			GameObject.Destroy (GameObject.Find("MenuDungeon(Clone)"));
		}
	}
}
