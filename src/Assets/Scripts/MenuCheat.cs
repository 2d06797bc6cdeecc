/*
 * Runs a cheat-code menu. The copy named "MenuCheat(Clone)" holds the entered code and a text box
 * cloned from the game manager's winText. The copy named "button_check" reads that code when
 * touched in command mode and applies the matching effect. Effects change game-manager switches or
 * player data: event flags, position, money, experience, maps and characters. Each effect plays a
 * "cheat" sound, or an "ng" sound when the input is rejected.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class MenuCheat : MonoBehaviour {

	private telretia2DScript telretia;
	private gmScript gmscript;
	/// <summary>
	/// Points at the component on the object named "MenuCheat(Clone)", so every copy reads code and
	/// textbox from that single object.
	/// </summary>
	private MenuCheat cheatscript;

	/// <summary>
	/// Only created on the "MenuCheat(Clone)" copy; other copies leave it null and use
	/// cheatscript.textbox instead.
	/// </summary>
	private GameObject textbox;
	
	/// <summary>
	/// The string the check button compares against each cheat keyword; the prefixed cheats parse
	/// their arguments from the text after the keyword.
	/// </summary>
	public  string      code;

	void Awake(){
		// Awake runs before any Start, so the camera script scales this object before the lookups
		// below happen.
		GameObject.Find ("Main Camera").GetComponent<telretia2DScript> ().setScaling (this.gameObject);
	}

	void Start () {
		telretia = GameObject.Find ("Main Camera").GetComponent<telretia2DScript> ();
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		// Requires an active object with exactly this name to exist when any copy starts.
		cheatscript = GameObject.Find ("MenuCheat(Clone)").GetComponent<MenuCheat>();
	
		if(this.gameObject.name ==  "MenuCheat(Clone)"){
			// Parented to the cheat menu so the flag readouts appear inside it.
			textbox   = Instantiate (gmscript.winText);
			textbox.transform.parent = this.gameObject.transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Acts only on a touch of this object while the manager reports command mode; the whole
		// chain then runs inside this one frame.
		if (telretia.getTouchDown (this.gameObject) && gmscript.isCommand) {
			if(this.gameObject.name == "button_check"){
					
				if(cheatscript.code == "telretiadebug"){
					gmscript.playSe("cheat");
					GameObject cheatobj = Instantiate(gmscript.debugPrefab);

				}
				// The length check guarantees a suffix after the prefix; for example
				// "telretiaflag7" reads flag 7, and indexes outside eventflg are rejected.
				if(cheatscript.code.Length > 12 && cheatscript.code.Substring(0,12) == "telretiaflag" ){
					int temp = 0;
					bool result = Int32.TryParse(cheatscript.code.Substring(12,cheatscript.code.Length-12),out temp);
					if(!result || temp < 0 || temp >= gmscript.playerData.eventflg.Length){

						gmscript.playSe("ng");
						return;
					}
					gmscript.setTextbox(cheatscript.textbox, "FLAG"+temp+" = "+gmscript.playerData.eventflg[temp] , "","");

				}
				
				// The suffix must be exactly five characters: three for the flag index, two for
				// the new value. For example "telretiachangeflag01203" sets eventflg[12] to 3.
				if(cheatscript.code.Length > 18 && cheatscript.code.Substring(0,18) == "telretiachangeflag" ){
					string tempcode = cheatscript.code.Substring(18,cheatscript.code.Length-18);
					if(tempcode.Length!= 5){
						gmscript.playSe("ng");
							Debug.Log("Short Flagno");
						return;
					}
					bool result = true;
					int num = 0;
					result = Int32.TryParse(tempcode.Substring(0,3),out num);
					if(!result || num < 0 || num >= gmscript.playerData.eventflg.Length){
							gmscript.playSe("ng");
							Debug.Log("Ng Flagno");
						return;
					}	
					int flag = 0;
					result = Int32.TryParse(tempcode.Substring(3,2),out flag);
					if(!result){
							gmscript.playSe("ng");
							Debug.Log("Ng Flagno");
						return;
					}
					
					gmscript.playerData.eventflg[num] = flag;
					gmscript.setTextbox(cheatscript.textbox, "FLAG"+num+" = "+gmscript.playerData.eventflg[num] , "","");
				}
				// The code must be exactly twenty characters, so eight follow the prefix.
				if(cheatscript.code.Length > 12 && cheatscript.code.Substring(0,12) == "telretiamove" ){
					if(cheatscript.code.Length!=20){
						gmscript.playSe("ng");
						return;
					}
					
					string mapcode = cheatscript.code.Substring(12,8);
					// Every character is checked to be a decimal digit, so the int.Parse calls
					// below cannot fail.
					for(int i=0;i< mapcode.Length; i++){
						if(mapcode.Substring(i,1) != "0" && mapcode.Substring(i,1) != "1" && mapcode.Substring(i,1) != "2" && mapcode.Substring(i,1) != "3" && mapcode.Substring(i,1) != "4" && mapcode.Substring(i,1) != "5" && mapcode.Substring(i,1) != "6" && mapcode.Substring(i,1) != "7" && mapcode.Substring(i,1) != "8" && mapcode.Substring(i,1) != "9"){
							gmscript.playSe("ng");
							return;
						}
					}
					
					// Splits the eight digits into four two-digit values; "telretiamove03020510"
					// gives {3, 2, 5, 10}, stored as the new place.
					int[] temparray = {int.Parse(mapcode.Substring(0,2)), int.Parse(mapcode.Substring(2,2)), int.Parse(mapcode.Substring(4,2)), int.Parse(mapcode.Substring(6,2))};
					gmscript.playSe("cheat");
					gmscript.windowMode = "Dgn";
					gmscript.playerData.placeData = temparray;
					// The current dungeon, screen and team clones are passed for disabling, and
					// the cheat menu itself is passed for removal, to the manager's screen
					// transition.
					GameObject[] disableObj   = {GameObject.Find("Dungeon(Clone)"),GameObject.Find("Screen(Clone)"),GameObject.Find("Team(Clone)")};
					int          moveTime     = 30 ;
					GameObject[] enableObj    = {gmscript.dungeonPrefab,gmscript.teamPrefab};
					int          wait1        = 20;
					string       bgm1         = null;
					// The dungeon menu prefab is chosen by the saved button type.
					GameObject[] playObj      = {gmscript.menuDungeon[gmscript.systemData.buttontype]};
					int          wait2        = 0;
					string       bgm2         = null;
					GameObject[] removeObj    = {GameObject.Find("MenuCheat(Clone)")};
					gmscript.ShiftScreen(disableObj, moveTime, enableObj,wait1, bgm1, playObj, wait2, bgm2, removeObj, false, false);
				}
				
				// Any integer suffix, including a negative one, is passed as the kind to goIjigen.
				if(cheatscript.code.Length > 14 && cheatscript.code.Substring(0,14) == "telretiaijigen" ){
					int textlength = cheatscript.code.Length - 14;
					int kind = 0;
					if(!Int32.TryParse(cheatscript.code.Substring(14,textlength),out kind)){
						gmscript.playSe("ng");
						return;
					}
					gmscript.playSe("cheat");
					gmscript.goIjigen(kind, 2);
				}
				if(cheatscript.code == "telretiaallsell"){
						gmscript.playSe("cheat");
						gmscript.isallsell = true;
						gmscript.isfree = true;
				}
				
				if(cheatscript.code == "telretiarichman"){
						gmscript.playSe("cheat");
						gmscript.playerData.money += 100000;
				}
				
				// The parsed amount may be negative, because TryParse accepts a sign. It is added
				// to the experience of each occupied team slot.
				if(cheatscript.code.Length > 14 && cheatscript.code.Substring(0,14) == "telretiagetexp" ){
					string getexpcode= cheatscript.code.Substring(14,cheatscript.code.Length-14);
					int getnumtemp = 0;
					bool getresult = Int32.TryParse(getexpcode,out getnumtemp);
					if(!getresult){
						gmscript.playSe("ng");
						return;
					}
					gmscript.playSe("cheat");
					for(int i=0; i< gmscript.playerData.teamData.Length; i++){
						if(gmscript.playerData.teamData[i] != null){
							Debug.Log("Cheat Exp");
							gmscript.playerData.teamData[i].charexp += getnumtemp;
						}
					}
				}
				
				if(cheatscript.code.Length > 14 && cheatscript.code.Substring(0,14) == "telretiajobexp" ){
					string jobexpcode= cheatscript.code.Substring(14,cheatscript.code.Length-14);
					int jobexpnumtemp = 0;
					bool jobexpresult = Int32.TryParse(jobexpcode,out jobexpnumtemp);
					if(!jobexpresult){
						gmscript.playSe("ng");
						return;
					}
					gmscript.playSe("cheat");
					for(int i=0; i< gmscript.playerData.teamData.Length; i++){
						if(gmscript.playerData.teamData[i] != null){
							Debug.Log("Cheat Exp");
							// Only the experience of the member's current job is raised.
							gmscript.playerData.teamData[i].jobexp[ gmscript.playerData.teamData[i].job] +=  jobexpnumtemp;
						}
					}
				}
				
				if(cheatscript.code == "telretiaskillfull"){
						gmscript.playSe("cheat");
						for(int i=0; i< gmscript.playerData.teamData.Length; i++){
							if(gmscript.playerData.teamData[i] != null){
								gmscript.playerData.teamData[i].getNewskill(1);
							}
						}
				}
				
				if(cheatscript.code == "telretiausefull"){
						gmscript.playSe("cheat");
						for(int i=0; i< gmscript.playerData.itemData.Length; i++){
							// Only items with ids 0 to 2 are affected; each one's exp is set to
							// getNextExp().
							if((gmscript.playerData.itemData[i] != null) && (gmscript.playerData.itemData[i].item > -1) && (gmscript.playerData.itemData[i].item < 3)  ){
								gmscript.playerData.itemData[i].exp = gmscript.playerData.itemData[i].getNextExp();
							}
						}
				}
				
				if(cheatscript.code == "telretianoencount"){
						gmscript.playSe("cheat");
						// Setting -1 is what the noencount cheat uses, and the encount cheat below
						// resets it to 0.
						gmscript.isencount = -1;
				}
				
				if(cheatscript.code == "telretiaencount"){
						gmscript.playSe("cheat");
						gmscript.isencount = 0;
				}
					
				if(cheatscript.code == "telretiashowchest"){
						gmscript.playSe("cheat");
						gmscript.ismapchest = true;
				}
					
				if(cheatscript.code == "telretiadropfull"){
						gmscript.playSe("cheat");
						gmscript.isdropfull = true;
				}	
				
				if(cheatscript.code == "telretiararefull"){
						gmscript.playSe("cheat");
						gmscript.israredropfull = true;
				}
				
				if(cheatscript.code == "telretiamapfull"){
						gmscript.playSe("cheat");
						// Place 50 uses the separate ijigen maps, which are 20 cells wide. Only
						// the inner 10x10 block is revealed, for example row 5, column 5 at index
						// 105. Each cell stores the map value minus 1.
						if(gmscript.playerData.placeData[0] == 50){
							for(int i=5;i < 15; i++){
								for(int j=5; j<15; j++){
									int k = i*20 + j;
									gmscript.playerData.ijigenautomap[k] = new MapData();
									gmscript.playerData.ijigenautomap[k].map = gmscript.playerData.ijigenmap[k].map - 1;
								}
							}
						}else{
							for(int i=0; i< gmscript.playerData.automap.Length; i++){
								if(gmscript.playerData.automap[i] != null){
									// Every automap entry for the current dungeon and floor gets
									// all 400 cells rewritten from the database map value minus 1.
									if(gmscript.playerData.automap[i].dungeon== gmscript.playerData.placeData[0] && gmscript.playerData.automap[i].floor == gmscript.playerData.placeData[1] ){
										for(int j=0; j<20; j++){
											for(int k= 0; k<20; k++){
												int[] tempmap = {gmscript.playerData.placeData[0], gmscript.playerData.placeData[1], j, k};
												int tempint = DataBase.getDungeonMap(tempmap) -1;
												int tempno = j*20+k;
												gmscript.playerData.automap[i].maprecord[tempno] = new MapRecord();
												gmscript.playerData.automap[i].maprecord[tempno].mapchip = tempint;
											}
										}
									}
								}
							}
						}
				}
				
				if(cheatscript.code == "telretiadebugchar"){
						gmscript.playSe("cheat");
						// Creates 11 levels times 12 jobs, up to 132 characters. The level is i*5
						// clamped to 1..50, so i=0 gives 1 and i=10 gives 50.
						int levelsep = 5;
						for(int i=0; i< 11; i++){
							for(int j=1; j<=12; j++){
								CharData New = new CharData();
								int levelchar = i*levelsep;
								
								if(levelchar > 50){
									levelchar = 50;
								}
								
								if(levelchar < 1){
									levelchar = 1;
								}

								
								// The character is numbered by charnum and named with the job's
								// first name plus "Lv" and the level, such as level 25 for i=5.
								New.createNewchar(""+gmscript.playerData.charnum , DataBase.jobData[j].name[0] + "Lv" + levelchar,0, j);
								
								// Experience for levels 1 to levelchar-1 is summed up, using
								// getNextExp at each step. Afterwards lv and joblv are reset to 1,
								// so only the accumulated experience is kept.
								for(int k=1; k< levelchar; k++){
									New.lv = k;
									New.charexp += New.getNextExp();
									New.joblv[New.job] = k;
									New.jobexp[j] +=  New.getNextJobExp();
								}
								
								New.lv = 1;
								New.joblv[New.job] = 1;
								
								int teamint = 0;
								// Finds the first empty character slot. If none is left, the
								// return ends the whole update, and the remaining characters are
								// not created.
								for(teamint=0; teamint  < gmscript.playerData.charData.Length; teamint ++){
									if(gmscript.playerData.charData[teamint] == null){
										break;
									}
								}
								if(teamint == gmscript.playerData.charData.Length){
									return;
								}
								
								gmscript.playerData.charData[teamint] = New;
								gmscript.playerData.charnum ++;
							}
						}
				}
				
				
				if(cheatscript.code == "telretiachangesex"){
						gmscript.playSe("cheat");
						
						for(int i=0; i< gmscript.playerData.teamData.Length; i++){
							if(gmscript.playerData.teamData[i] != null){
								// Sex 0 becomes 1, and any other value becomes 0.
								if(gmscript.playerData.teamData[i].sex == 0){
									gmscript.playerData.teamData[i].sex = 1;
								}else{
									gmscript.playerData.teamData[i].sex = 0;
								}
							}
						}
				}	
				
				// Unlike the others, this keyword has no "telretia" prefix. It replaces the team
				// with 4 empty slots and the roster with 150, and marks every item as unequipped
				// with chara "-1".
				if(cheatscript.code == "allchardelete"){
					gmscript.playSe("cheat");
					gmscript.playerData.teamData = new CharData[4];
					gmscript.playerData.charData = new CharData[150];
					for(int i=0; i< gmscript.playerData.itemData.Length; i++){
						if(gmscript.playerData.itemData[i] != null){
							gmscript.playerData.itemData[i].chara = "-1";
						}
					}
				}
			}
		}
	}
}
