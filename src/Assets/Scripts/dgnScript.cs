/*
 * Runs the dungeon exploration view. It draws the square the party stands on, slides the old and
 * new screens when the party steps, and on arrival picks a boss fight, a scripted trap, a random
 * battle or the dungeon menu. moveScreen writes default neighbour targets into
 * gmscript.move0–move3 and picks passage sprites, then calls getEventObj, whose setMovePlace and
 * putMapObj calls override those targets and spawn map objects. With a null screen, getEventObj
 * and alertBoss serve as an occupancy test that initChest uses to place random chests. Progress,
 * chests, automap marks and encounter counters live in gmscript.playerData.
 */
using UnityEngine;

public class dgnScript : MonoBehaviour {
	public GameObject screenPrefab;
	/// <summary>
	/// Indexed by dungeon id in playDungeonBgm, so it needs an entry for every non-50 dungeon id
	/// passed there; dungeon 50 uses backImage_ijigen instead.
	/// </summary>
	public Sprite[] backImage;						// 背景のスプライト配列
	public Sprite[] coverImage;						// 背景のスプライト配列（窓部分に重ねる）
	public Sprite backImage_ijigen;					// 異次元の背景のスプライト	
	public Sprite coverImage_ijigen;				// 異次元の背景のスプライト（窓部分に重ねる）
	/// <summary>
	/// moveScreen copies one of these six arrays into screenimage by dungeon id. It reads index 0
	/// for the base picture and indices 1–12 for passage overlays, so each array must be long
	/// enough for the maps used in that dungeon.
	/// </summary>
	public Sprite[] fieldImage;						// フィールド背景用画像
	public Sprite[] dungeonImage;					// ダンジョン背景用画像
	public Sprite[] forestImage;					// 森背景用画像
	public Sprite[] lakeImage;						// 湖背景用画像
	public Sprite[] heniImage;						// 辺境背景用画像
	public Sprite[] ijigenImage;					// 異次元背景用画像
	/// <summary>
	/// The sprite set of the dungeon last drawn by moveScreen. For a dungeon id with no matching
	/// branch it keeps the previous set.
	/// </summary>
	public Sprite[] screenimage;					// 画像
	public GameObject[] eventobj;
	/// <summary>
	/// Prefab tables indexed by getEventObj. Every prefab placed through putMapObj must carry an
	/// eventScript, because its id and moveplace are written right after instantiation.
	/// </summary>
	public GameObject[] MapObj_Entrance;
	public GameObject[] MapObj_Shortcut;
	public GameObject[] MapObj_Enemy;
	public GameObject MapObj_EnemyIjigen;
	public GameObject[] MapObj_Gas;
	public GameObject[] MapObj_Etc;
	public GameObject MapObj_fall;
	public GameObject MapObj_ijigenstep;
	/// <summary>
	/// Index 0 is used for random dungeon chests, 1 for fixChest entries and 2 for the chest left
	/// by an enemy (enemyChest).
	/// </summary>
	public GameObject[] chestobj;
	
	private telretia2DScript telretia;
	private gmScript gmscript;
	/// <summary>
	/// Set to direct + 1 by moveScreen. Update then slides both screens: 1 moves them down, 2 left,
	/// 3 up and 4 right, each opposite to where the new screen was spawned.
	/// </summary>
	private int moveDirect;	// 0:動いていない、それ以外:向き
	/// <summary>
	/// Frame counter shared by the slide and the encounter animation. Both phases reset it to 0
	/// when they finish, so they don't overlap: setEncount is only reached after the slide has
	/// already cleared it.
	/// </summary>
	private int count;
	/// <summary>
	/// Set by setEncount. While true, Update plays the 20-frame spin and shrink before the battle
	/// prefab is created.
	/// </summary>
	private bool isencount;
	/// <summary>
	/// Enemy list handed to btlScript.setBattle. It is null for a random battle and holds the boss
	/// roster for a boss fight.
	/// </summary>
	private CharData[] fixenemydata;
	private string battlebgm;
	/// <summary>
	/// Event flag index passed to the battle. It is -1 for random encounters and the parsed
	/// bossdata[0] for bosses.
	/// </summary>
	private int eventflg;
	/// <summary>
	/// Six child objects named icon0 to icon5, filled left to right by showIcon.
	/// </summary>
	private GameObject[] obj_icon;
	public Texture iconhunch;
	public Texture iconalert;
	
	public Texture iconupdrop;
	public Texture iconupencount;
	public Texture icondownencount;
	
	/// <summary>
	/// Instantiated by alertBoss the first time a boss on the current floor is announced.
	/// </summary>
	public GameObject bossalert;
	
	
	
	// Use this for initialization
	void Awake () {
		// Scaling is applied in Awake so the object is already sized when Start builds the screen.
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	} // Awake End

	// Use this for initialization
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		// Removes the loading overlay left over from the scene transition, if one exists.
		if(GameObject.Find("loading(Clone)") != null) Destroy(GameObject.Find("loading(Clone)"));
		
		moveDirect = 0;
		count = 0;
		isencount = false;
		
		
		// アイコン初期化
		obj_icon = new GameObject[6];
		// FindChild needs children named icon0 to icon5; a missing child makes the .gameObject
		// access throw.
		for(int i = 0 ; i < obj_icon.Length ; i++){
			obj_icon[i] = gameObject.transform.FindChild("icon" + i).gameObject;
		}

		// 宝箱データの初回初期化（チェックする順番を間違えると次元のゆがみ突入後の初回動作がおかしくなる）
		if(gmscript.playerData.dungeonChest == null){
			initChest();
			gmscript.SavePlayerdata();
		}

		// ダンジョン背景BGM取得
		playDungeonBgm(gmscript.playerData.placeData[0]);

		// 画面生成
		GameObject screen = (GameObject)Instantiate(screenPrefab);
		// Direction 4 matches none of the reposition branches and fails the direct < 4 test. The
		// existing Screen(Clone) is dressed in place with no slide, and because placeData is
		// passed as its own target, the BGM is not restarted.
		moveScreen(gmscript.playerData.placeData, 4);
				
	}
	
	// Update is called once per frame
	void Update () {
		// Both speed settings cover the same 18 units: 12 frames × 1.5 or 6 frames × 3.0. The
		// automap option only halves the frame count.
		int movetime = 12;
		float movestep = 1.5f;
		
		if(gmscript.playerData.isautomap){
			movetime = 6;
			movestep = 3.0f;
		}
		
		if(moveDirect > 0){
			if(count < movetime){
				// Screen(Clone) is the new screen and "screen" is the old one that moveScreen
				// renamed. Both move by the same step, so they stay 18 units apart and the new one
				// ends at the rest position (0,5). Example: direction 0 spawns at y 23, and 23 −
				// 18 = 5.
				Vector3 vec = GameObject.Find("Screen(Clone)").transform.position;
				Vector3 vec2 = GameObject.Find("screen").transform.position;
				if(moveDirect == 1) {
					vec.y -= movestep;
					vec2.y -= movestep;
				}
				if(moveDirect == 2) {
					vec.x -= movestep;
					vec2.x -= movestep;
				}
				if(moveDirect == 3) {
					vec.y += movestep;
					vec2.y += movestep;
				}
				if(moveDirect == 4) {
					vec.x += movestep;
					vec2.x += movestep;
				}
				GameObject.Find("Screen(Clone)").transform.position = vec;
				GameObject.Find("screen").transform.position = vec2;
				count++;
			} else {
				// Runs once on the frame after the last slide step; from here on the arrival logic
				// for the new square executes.
				moveDirect = 0;
				count = 0;
				// The old screen, together with the map objects parented to it, is removed once it
				// is off view.
				Destroy(GameObject.Find("screen"));
				
				// Per-step buff timers. upDroprate counts down to 0, and downEncount moves one
				// step toward 0 from either sign, for example -3 becomes -2 and 2 becomes 1.
				if(gmscript.playerData.upDroprate > 0) gmscript.playerData.upDroprate--;
				if(gmscript.playerData.downEncount > 0) gmscript.playerData.downEncount--;
				if(gmscript.playerData.downEncount < 0) gmscript.playerData.downEncount++;
				
				// 強敵チェック
				string[] bossdata = alertBoss(gmscript.playerData.placeData, 1);
				int[] place = gmscript.playerData.placeData;
				if(bossdata != null){
					// Counts the non-null enemy ids from index 1 so the array is sized exactly.
					// The town-back entry, for example, lists "0016" three times and yields three
					// enemies.
					int cnt = 0;
					for(int i = 1 ; i < bossdata.Length ; i++){
						if(bossdata[i] != null) cnt++;
					}
					CharData[] enemydata = new CharData[cnt];
					cnt = 0;
					for(int i = 1 ; i < bossdata.Length ; i++){
						if(bossdata[i] != null){
							enemydata[cnt] = DataBase.getEnemyData(bossdata[i]);
							cnt++;
						}
					}
					// bossdata[0] is the event flag index as a string; it becomes the battle's
					// eventflg so the result can be written back to that flag.
					setEncount(enemydata, "battle_boss", int.Parse(bossdata[0]));
					// After any battle starts, the countdown is rerolled and the margin set to 2,
					// and the enemy chest is dropped.
					gmscript.playerData.encountcount = gmscript.getEncountrate();
					gmscript.playerData.encountmargin = 2;
					gmscript.playerData.enemyChest = null;
				// トラップイベントエンカウント
				//池の底に
				} else if(place[0] == 4 && place[1] == 1 && place[2] == 13 && place[3] == 15 || 
						    place[0] == 4 && place[1] == 1 && place[2] == 13 && place[3] == 17 || 
						    place[0] == 4 && place[1] == 1 && place[2] == 15 && place[3] == 15 || 
						    place[0] == 4 && place[1] == 1 && place[2] == 15 && place[3] == 17){
					gmscript.recAutomap();
					GameObject obj = (GameObject)Instantiate(MapObj_fall);
					GameObject mes = (GameObject)Instantiate(gmscript.winText);
					for(int i = 0 ; i < gmscript.playerData.automap_mark.Length ; i ++){
						if(gmscript.playerData.automap_mark[i] != null && gmscript.playerData.automap_mark[i].dungeon == place[0] && gmscript.playerData.automap_mark[i].floor == place[1]){
							// Automap cells are stored flat with 20 cells per x, so (13,15) maps
							// to 13 × 20 + 15 = 275. The cell is replaced with a fresh MapRecord
							// whose chip is 2.
							int ground = place[2] * 20 + place[3];
							gmscript.playerData.automap_mark[i].maprecord[ground] = new MapRecord();
							gmscript.playerData.automap_mark[i].maprecord[ground].mapchip = 2;
						}
					}
					gmscript.setTextbox(mes, DataBaseText.getText("trapfailed", gmscript.systemData.language) + DataBaseText.getText("trap16", gmscript.systemData.language),string.Empty,string.Empty);
					SkillData skilldata = DataBase.getSkillDataId("8015");	// 落下攻撃
					// The skill's user and its only target are the same enemy record fetched by
					// id, so the effect is resolved through useScript.
					CharData player = DataBase.getEnemyData("9999");		// 落下は敵ベース
					UseSkillData[] useskilldata = new UseSkillData[1];
					useskilldata[0] = new UseSkillData();
					useskilldata[0].useskill = skilldata;
					useskilldata[0].user = player;
					useskilldata[0].target = new CharData[]{player};
					useskilldata[0].criticalrate = 0;
					
					gmscript.DebugLog(gameObject.name + " Fall");
					GameObject skill = (GameObject)Instantiate(gmscript.skillPrefab);
					skill.GetComponent<useScript>().useSkill(useskilldata, false);
				// かこ門
				} else if(place[0] == 4 && place[1] == 3 && place[2] == 11 && place[3] == 8 || 
						    place[0] == 4 && place[1] == 3 && place[2] == 11 && place[3] == 10 || 
						    place[0] == 4 && place[1] == 3 && place[2] == 13 && place[3] == 8 || 
						    place[0] == 4 && place[1] == 3 && place[2] == 13 && place[3] == 10){
					gmscript.recAutomap();
					GameObject mes = (GameObject)Instantiate(gmscript.winText);
					for(int i = 0 ; i < gmscript.playerData.automap_mark.Length ; i ++){
						if(gmscript.playerData.automap_mark[i] != null && gmscript.playerData.automap_mark[i].dungeon == place[0] && gmscript.playerData.automap_mark[i].floor == place[1]){
							int ground = place[2] * 20 + place[3];
							gmscript.playerData.automap_mark[i].maprecord[ground] = new MapRecord();
							gmscript.playerData.automap_mark[i].maprecord[ground].mapchip = 2;
						}
					}
					gmscript.setTextbox(mes, DataBaseText.getText("trapfailed", gmscript.systemData.language) + DataBaseText.getText("trap6", gmscript.systemData.language),string.Empty,string.Empty);
					SkillData skilldata = DataBase.getSkillDataId("8005");	// ある種の毒
					CharData player = DataBase.getEnemyData("9999");		// 空腹は敵ベース
					UseSkillData[] useskilldata = new UseSkillData[1];
					useskilldata[0] = new UseSkillData();
					useskilldata[0].useskill = skilldata;
					useskilldata[0].user = player;
					useskilldata[0].target = new CharData[]{player};
					useskilldata[0].criticalrate = 0;
				
					GameObject skill = (GameObject)Instantiate(gmscript.skillPrefab);
					skill.GetComponent<useScript>().useSkill(useskilldata, false);
				} else {
					// 通常エンカウント判定、
					if((Random.Range (0, gmscript.playerData.encountcount)==gmscript.isencount && gmscript.playerData.encountmargin < 0) || getEventEncount()){
						// エンカウント時の処理、ただし次元のゆがみは除く。
						if(gmscript.playerData.placeData[0] != 50 || gmscript.playerData.ijigenlevel % 5 != 0 || gmscript.playerData.ijigenlevel < gmscript.playerData.ijigenmaxlevel){
							setEncount(null, "battle", -1);

							gmscript.playerData.encountcount = gmscript.getEncountrate();
							gmscript.playerData.encountmargin = 2;
							gmscript.playerData.enemyChest = null;					// 敵からの宝箱はエンカウントで消える
						} else {
							// An encounter roll on a suppressed distortion floor only reopens the
							// dungeon menu.
							GameObject menu = (GameObject)Instantiate(gmscript.menuDungeon[gmscript.systemData.buttontype]);
						}
					} else {
						// スキル使用判定
						for(int i = 0 ; i < gmscript.playerData.teamData.Length ; i ++){
							if(gmscript.playerData.teamData[i] != null){
								string useskill = null;
								// If several of statuses 3, 4 and 5 are set, the later assignment
								// wins, so only one skill fires per member per step. Each positive
								// counter is still decremented.
								if(gmscript.playerData.teamData[i].getStatus(3) != 0){useskill = "0901";if(gmscript.playerData.teamData[i].getStatus(3) > 0) gmscript.playerData.teamData[i].setStatus(3, gmscript.playerData.teamData[i].getStatus(3)-1);}
								if(gmscript.playerData.teamData[i].getStatus(4) != 0){useskill = "0902";if(gmscript.playerData.teamData[i].getStatus(4) > 0) gmscript.playerData.teamData[i].setStatus(4, gmscript.playerData.teamData[i].getStatus(4)-1);}
								if(gmscript.playerData.teamData[i].getStatus(5) != 0){useskill = "0903";if(gmscript.playerData.teamData[i].getStatus(5) > 0) gmscript.playerData.teamData[i].setStatus(5, gmscript.playerData.teamData[i].getStatus(5)-1);}
								if(useskill != null){
									SkillData skilldata = DataBase.getSkillDataId(useskill);
									// A one-entry skill use with the member as both user and
									// target; criticalrate is not set here, unlike the trap
									// branches.
									UseSkillData[] useskilldata = new UseSkillData[]{new UseSkillData()};
									useskilldata[0].useskill = skilldata;
									useskilldata[0].user = gmscript.playerData.teamData[i];
									useskilldata[0].target = new CharData[]{gmscript.playerData.teamData[i]};
									GameObject skill = (GameObject)Instantiate(gmscript.skillPrefab);
									skill.GetComponent<useScript>().useSkill(useskilldata, false);
								}
								// The odd statuses 7 to 25 are plain step counters that drop by
								// one while positive and trigger nothing here.
								if(gmscript.playerData.teamData[i].getStatus(7) > 0) gmscript.playerData.teamData[i].setStatus(7, gmscript.playerData.teamData[i].getStatus(7)-1);
								if(gmscript.playerData.teamData[i].getStatus(9) > 0) gmscript.playerData.teamData[i].setStatus(9, gmscript.playerData.teamData[i].getStatus(9)-1);
								if(gmscript.playerData.teamData[i].getStatus(11) > 0) gmscript.playerData.teamData[i].setStatus(11, gmscript.playerData.teamData[i].getStatus(11)-1);
								if(gmscript.playerData.teamData[i].getStatus(13) > 0) gmscript.playerData.teamData[i].setStatus(13, gmscript.playerData.teamData[i].getStatus(13)-1);
								if(gmscript.playerData.teamData[i].getStatus(15) > 0) gmscript.playerData.teamData[i].setStatus(15, gmscript.playerData.teamData[i].getStatus(15)-1);
								if(gmscript.playerData.teamData[i].getStatus(17) > 0) gmscript.playerData.teamData[i].setStatus(17, gmscript.playerData.teamData[i].getStatus(17)-1);
								if(gmscript.playerData.teamData[i].getStatus(19) > 0) gmscript.playerData.teamData[i].setStatus(19, gmscript.playerData.teamData[i].getStatus(19)-1);
								if(gmscript.playerData.teamData[i].getStatus(21) > 0) gmscript.playerData.teamData[i].setStatus(21, gmscript.playerData.teamData[i].getStatus(21)-1);
								if(gmscript.playerData.teamData[i].getStatus(23) > 0) gmscript.playerData.teamData[i].setStatus(23, gmscript.playerData.teamData[i].getStatus(23)-1);
								if(gmscript.playerData.teamData[i].getStatus(25) > 0) gmscript.playerData.teamData[i].setStatus(25, gmscript.playerData.teamData[i].getStatus(25)-1);
							}
						}
						// マス移動エンカウント減算判定
						if(gmscript.playerData.placeData[0] != 50 || gmscript.playerData.ijigenlevel % 5 != 0 || gmscript.playerData.ijigenlevel < gmscript.playerData.ijigenmaxlevel){
							gmscript.playerData.encountcount --;
							// encountcount is clamped at 0 and encountmargin at -1, so long walks
							// cannot push either further.
							if(gmscript.playerData.encountcount < 0) gmscript.playerData.encountcount = 0;
							gmscript.playerData.encountmargin --;
							if(gmscript.playerData.encountmargin < -1) gmscript.playerData.encountmargin = -1;
						}
						// A normal step ends by reopening the dungeon menu in the player's chosen
						// button layout.
						GameObject menu = (GameObject)Instantiate(gmscript.menuDungeon[gmscript.systemData.buttontype]);
					}
				}
			}
		}
		
		// エンカウント時の処理
		if(isencount){
			// 20 frames of 10° turns give 200° of rotation, and each axis of the screen and frame
			// shrinks by a total of 1.0. The four walkers drift outward and down meanwhile.
			if(count < 20){
				GameObject.Find("Screen(Clone)").transform.Rotate(0, 0, 10);
				GameObject.Find("Frame").transform.Rotate(0, 0, 10);
				Vector3 vec = GameObject.Find("Screen(Clone)").transform.localScale;
				Vector3 vec3 = GameObject.Find("Frame").transform.localScale;
				vec.x -= 0.05f;
				vec.y -= 0.05f;
				vec3.x -= 0.05f;
				vec3.y -= 0.05f;
				GameObject.Find("Screen(Clone)").transform.localScale = vec;
				GameObject.Find("Frame").transform.localScale = vec3;
				Vector3 vec2 = GameObject.Find("WalkChar0").transform.position;
				// A member with pos 0 sinks 0.05 less per frame than one in the other position. An
				// empty team slot takes the else branch.
				if(gmscript.playerData.teamData[0] != null && gmscript.playerData.teamData[0].pos == 0){
					vec2.x -= 0.3f;
					vec2.y -= 0.65f;
				} else {
					vec2.x -= 0.3f;
					vec2.y -= 0.7f;
				}
				GameObject.Find("WalkChar0").transform.position = vec2;
				vec2 = GameObject.Find("WalkChar1").transform.position;
				if(gmscript.playerData.teamData[1] != null && gmscript.playerData.teamData[1].pos == 0){
					vec2.x -= 0.2f;
					vec2.y -= 0.55f;
				} else {
					vec2.x -= 0.2f;
					vec2.y -= 0.6f;
				}
				GameObject.Find("WalkChar1").transform.position = vec2;
				vec2 = GameObject.Find("WalkChar2").transform.position;
				if(gmscript.playerData.teamData[2] != null && gmscript.playerData.teamData[2].pos == 0){
					vec2.x += 0.1f;
					vec2.y -= 0.45f;
				} else {
					vec2.x += 0.1f;
					vec2.y -= 0.5f;
				}
				GameObject.Find("WalkChar2").transform.position = vec2;
				vec2 = GameObject.Find("WalkChar3").transform.position;
				if(gmscript.playerData.teamData[3] != null && gmscript.playerData.teamData[3].pos == 0){
					vec2.x += 0.4f;
					vec2.y -= 0.55f;
				} else {
					vec2.x += 0.4f;
					vec2.y -= 0.6f;
				}
				GameObject.Find("WalkChar3").transform.position = vec2;
				count++;
			} else {
				isencount = false;
				count = 0;
				// The four walker objects WalkChar0 to WalkChar3 must exist; each is set back to
				// walk state 0 before the battle opens.
				for(int i = 0 ; i < 4 ; i++){
					GameObject.Find("WalkChar" + i).GetComponent<walkScript>().turnWalk(0);
				}
				GameObject encount = (GameObject)Instantiate(gmscript.battlePrefab);
				// The battle gets the enemy list and flag stored by setEncount, and then the spun
				// screen is destroyed.
				encount.GetComponent<btlScript>().setBattle(fixenemydata, eventflg);
				Destroy(GameObject.Find("Screen(Clone)"));
			}
		}
	}
	
	/// <summary>
	/// Looks up the one boss of the given dungeon and floor. data[0] is its event flag index,
	/// data[1] onward are enemy ids, and setx/sety is its square. Mode 0 announces or clears the
	/// automap mark. Mode 1 returns data only on the boss square while the flag is 1, and returns
	/// null otherwise.
	/// </summary>
	public string[] alertBoss(int[] place, int mode){
		string[] data = new string[6];
		int setdungeon = -1, setfloor = -1, setx = -1, sety = -1;
		
		// 町の裏（0,0,16,6）
		if(place[0] == 0 && place[1] == 0){
			// Leading zeros such as 06 are plain decimal in C#, which has no octal literals, so
			// sety is 6.
			data[0] = "151";	setdungeon = 0;	setfloor = 0;	setx = 16;	sety = 06;
			data[1] = "0016";	data[2] = "0016";	data[3] = "0016";
		}
		// 道（1,0,15,13）
		if(place[0] == 1 && place[1] == 0){
			data[0] = "152";	setdungeon = 1;	setfloor = 0;	setx = 15;	sety = 13;
			data[1] = "0261";
		}
		// 地下1f（1,1,9,4）
		if(place[0] == 1 && place[1] == 1){
			data[0] = "153";	setdungeon = 1;	setfloor = 1;	setx = 09;	sety = 04;
			data[1] = "0155";
		}
		// 地下2f（1,2,8,1）
		if(place[0] == 1 && place[1] == 2){
			data[0] = "154";	setdungeon = 1;	setfloor = 2;	setx = 08;	sety = 01;
			data[1] = "0019";
		}
		// 地下3f（1,3,5,10）
		if(place[0] == 1 && place[1] == 3){
			data[0] = "155";	setdungeon = 1;	setfloor = 3;	setx = 05;	sety = 10;
			data[1] = "0088";
		}
		// 地下4f（1,4,0,11）
		if(place[0] == 1 && place[1] == 4){
			data[0] = "156";	setdungeon = 1;	setfloor = 4;	setx = 00;	sety = 11;
			data[1] = "0049";	data[2] = "0049";
		}
		// 森のおく（2,0,14,16）
		if(place[0] == 2 && place[1] == 0){
			data[0] = "157";	setdungeon = 2;	setfloor = 0;	setx = 14;	sety = 16;
			data[1] = "0184";
		}
		// 森（2,1,8,9）
		if(place[0] == 2 && place[1] == 1){
			data[0] = "158";	setdungeon = 2;	setfloor = 1;	setx = 08;	sety = 09;
			data[1] = "0009";
		}
		// 森チューリ寄り（2,2,15,8）
		if(place[0] == 2 && place[1] == 2){
			data[0] = "159";	setdungeon = 2;	setfloor = 2;	setx = 15;	sety = 08;
			data[1] = "0235";
		}
		// 森ジュン寄り（2,3,16,13）
		if(place[0] == 2 && place[1] == 3){
			data[0] = "160";	setdungeon = 2;	setfloor = 3;	setx = 16;	sety = 13;
			data[1] = "0198";
		}
		// 湖セイリュー（3,0,12,8）
		if(place[0] == 3 && place[1] == 0){
			data[0] = "161";	setdungeon = 3;	setfloor = 0;	setx = 12;	sety = 08;
			data[1] = "0126";
		}
		// 湖コダコ（3,1,13,3）
		if(place[0] == 3 && place[1] == 1){
			data[0] = "162";	setdungeon = 3;	setfloor = 1;	setx = 13;	sety = 03;
			data[1] = "0067";
		}
		// 湖北西（3,2,16,8）
		if(place[0] == 3 && place[1] == 2){
			data[0] = "163";	setdungeon = 3;	setfloor = 2;	setx = 16;	sety = 08;
			data[1] = "0278";
		}
		// 湖北（3,3,13,5）
		if(place[0] == 3 && place[1] == 3){
			data[0] = "164";	setdungeon = 3;	setfloor = 3;	setx = 13;	sety = 05;
			data[1] = "0229";
		}
		// 辺境山頂（4,0,13,14）
		if(place[0] == 4 && place[1] == 0){
			data[0] = "165";	setdungeon = 4;	setfloor = 0;	setx = 13;	sety = 14;
			data[1] = "0075";
		}
		// 辺境洞窟（4,1,1,0）
		if(place[0] == 4 && place[1] == 1){
			data[0] = "166";	setdungeon = 4;	setfloor = 1;	setx = 01;	sety = 00;
			data[1] = "0143";
		}
		// 辺境山中（4,2,14,10）
		if(place[0] == 4 && place[1] == 2){
			data[0] = "167";	setdungeon = 4;	setfloor = 2;	setx = 14;	sety = 10;
			data[1] = "0030";
		}
		// 辺境塔（4,3,12,9）
		if(place[0] == 4 && place[1] == 3){
			data[0] = "168";	setdungeon = 4;	setfloor = 3;	setx = 12;	sety = 09;
			data[1] = "0079";
		}
		// 辺境走（4,4,12,12）
		if(place[0] == 4 && place[1] == 4){
			data[0] = "169";	setdungeon = 4;	setfloor = 4;	setx = 12;	sety = 12;
			data[1] = "0316";
		}
		// 辺境水（4,5,5,05）
		if(place[0] == 4 && place[1] == 5){
			data[0] = "170";	setdungeon = 4;	setfloor = 5;	setx = 05;	sety = 05;
			data[1] = "0309";
		}
		// 辺境転（4,6,11,04）
		if(place[0] == 4 && place[1] == 6){
			data[0] = "171";	setdungeon = 4;	setfloor = 6;	setx = 11;	sety = 04;
			data[1] = "0036";
		}
		// 辺境絆（4,7,15,04）
		if(place[0] == 4 && place[1] == 7){
			data[0] = "172";	setdungeon = 4;	setfloor = 7;	setx = 15;	sety = 04;
			data[1] = "0118";
		}
		// 辺境道（4,8,2,10）
		if(place[0] == 4 && place[1] == 8){
			data[0] = "173";	setdungeon = 4;	setfloor = 8;	setx = 02;	sety = 10;
			data[1] = "0101";
		}
		
		// 初回
		if(gmscript.playerData.placeData[0] != 50 && mode == 0 && gmscript.playerData.eventflg[int.Parse(data[0])] == 0){
			gmscript.playSe("alertboss");
			GameObject alert = (GameObject)Instantiate(bossalert);
			gmscript.playerData.eventflg[int.Parse(data[0])] = 1;
			for(int i = 0 ; i < gmscript.playerData.automap_mark.Length ; i ++){
				if(gmscript.playerData.automap_mark[i] != null && gmscript.playerData.automap_mark[i].dungeon == gmscript.playerData.placeData[0] && gmscript.playerData.automap_mark[i].floor == gmscript.playerData.placeData[1]){
					int ground = setx * 20 + sety;
					gmscript.playerData.automap_mark[i].maprecord[ground] = new MapRecord();
					gmscript.playerData.automap_mark[i].maprecord[ground].mapchip = 8;
				}
			}
		}
		// This branch is also the boss test initChest uses. It only matches while the flag is 1,
		// so chest placement avoids a boss square only while that boss is announced and unbeaten.
		if(data[0] != null && mode == 1 && gmscript.playerData.eventflg[int.Parse(data[0])] == 1 && setdungeon == place[0] &
		   setfloor == place[1] && setx == place[2] && sety == place[3]){
			return data;
		}
		
		// 撃破後、自動マップ
		if(gmscript.playerData.placeData[0] != 50 && mode == 0 && gmscript.playerData.eventflg[int.Parse(data[0])] == 2){
			for(int i = 0 ; i < gmscript.playerData.automap_mark.Length ; i ++){
				if(gmscript.playerData.automap_mark[i] != null && gmscript.playerData.automap_mark[i].dungeon == gmscript.playerData.placeData[0] && gmscript.playerData.automap_mark[i].floor == gmscript.playerData.placeData[1]){
					int ground = setx * 20 + sety;
					gmscript.playerData.automap_mark[i].maprecord[ground] = new MapRecord();
					gmscript.playerData.automap_mark[i].maprecord[ground].mapchip = 0;
				}
			}
			gmscript.playerData.eventflg[int.Parse(data[0])] = 3;
		}
		return null;
	}
	
	////// エンカウント前の処理 ///////
	public void showIcon(){
		int iconno = 0;
		obj_icon[iconno].transform.FindChild("icon").gameObject.guiTexture.texture = iconhunch;
		
		int[] place = gmscript.playerData.placeData;
		int setrange = 3;
		// The scan window is meant to cover three squares each side. With x 10, fromx 7 and tox 3,
		// the loop runs 7..13. Near the edge, with x 1, fromx becomes 0 and tox 1, so the loop
		// runs 0..4, which still ends at x + 3.
		int fromx = place[2] - setrange;
		int tox = setrange;
		int fromy = place[3] - setrange;
		int toy = setrange;
		if(fromx < 0) {
			tox = setrange + fromx;
			fromx = 0;
		}
		if(fromy < 0) {
			toy = setrange + fromy;
			fromy = 0;
		}
		
		// ステージの宝箱配列を作る
		ChestData[] data = gmscript.playerData.dungeonChest;
		int chestcnt = 0;
		// Two passes: the first counts matching chests and the second copies them into an
		// exact-size array. In the distortion (dungeon 50) every non-null chest matches; otherwise
		// dungeon and floor must equal the party's.
		for(int i = 0 ; i < data.Length ; i++){
			// 位置が合ってるか
			if(gmscript.playerData.placeData[0] == 50 && data[i] != null){
				chestcnt++;
			} else if(data[i] != null && place[0] == data[i].place[0] && place[1] == data[i].place[1]){
				chestcnt++;
			}
		}
		ChestData[] chestdata = new ChestData[chestcnt];
		chestcnt = 0;
		for(int i = 0 ; i < data.Length ; i++){
			// 位置が合ってるか
			if(gmscript.playerData.placeData[0] == 50 && data[i] != null){
				chestdata[chestcnt] = data[i];
				chestcnt ++;
			} else if(data[i] != null && place[0] == data[i].place[0] && place[1] == data[i].place[1]){
				chestdata[chestcnt] = data[i];
				chestcnt ++;
			}
		}
		
		bool alert = false;
		// マップに宝箱があれば
		for(int cntx = fromx ; cntx < fromx + tox + setrange + 1 ; cntx ++){
			for(int cnty = fromy ; cnty < fromy + toy + setrange + 1 ; cnty++){
				for(int i = 0 ; i < chestdata.Length ; i++){
					int[] chestplace = chestdata[i].place;
					// ダンジョン合ってる
					if(place[0] == chestplace[0] || place[0] == 50){
						// 現在の階層にあれば
						if(place[1] == chestplace[1] && cntx == chestplace[2] && cnty == chestplace[3]){
							// flg stays true only when every item slot is null. A chest with at
							// least one item left raises the alert.
							bool flg = true;
							// 一個でも残ってればtrue
							for(int j = 0 ; j < chestdata[i].itemdata.Length ; j++){
								if(chestdata[i].itemdata[j] != null){
									flg = false;
									break;
								}
							}
							if(!flg) alert = true;
						}
					}
				}
			}
		}
		if(alert){
			obj_icon[iconno].transform.FindChild("mark").gameObject.guiTexture.texture = iconalert;
		} else {
			obj_icon[iconno].transform.FindChild("mark").gameObject.guiTexture.texture = null;
		}
		
		iconno++;
		// ドロップ率アップ
		if(gmscript.playerData.upDroprate != 0){
			obj_icon[iconno].transform.FindChild("icon").gameObject.guiTexture.texture = iconupdrop;
			obj_icon[iconno].transform.FindChild("mark").gameObject.guiTexture.texture = null;
			iconno++;
		}
		// エンカウント率調整
		if(gmscript.playerData.downEncount != 0){
			// A positive downEncount shows the lower-encounter icon and a negative one the
			// higher-encounter icon, in the same slot.
			if(gmscript.playerData.downEncount > 0){
				obj_icon[iconno].transform.FindChild("icon").gameObject.guiTexture.texture = icondownencount;
				obj_icon[iconno].transform.FindChild("mark").gameObject.guiTexture.texture = null;
			}
			if(gmscript.playerData.downEncount < 0){
				obj_icon[iconno].transform.FindChild("icon").gameObject.guiTexture.texture = iconupencount;
				obj_icon[iconno].transform.FindChild("mark").gameObject.guiTexture.texture = null;
			}
			iconno++;
		}
		
		// Clears the slots not used this time so that icons from an earlier call don't linger.
		for(int i = iconno ; i < obj_icon.Length ; i++){
			obj_icon[i].transform.FindChild("icon").gameObject.guiTexture.texture = null;
			obj_icon[i].transform.FindChild("mark").gameObject.guiTexture.texture = null;
		}
		
	}

	/// <summary>
	/// Stores the battle parameters for Update, plays the encounter sound and the given BGM, and
	/// removes the map menu and the cover sprite. Setting isencount last starts the spin animation
	/// on the next frame.
	/// </summary>
	public void setEncount(CharData[] fixenemydata, string battlebgm, int eventflg){
		this.fixenemydata = fixenemydata;
		this.eventflg = eventflg;
		// エンカウント
		gmscript.playSe("encount");
		gmscript.playBGM(battlebgm, true);
		if(GameObject.Find("MenuMap(Clone)") != null) Destroy(GameObject.Find("MenuMap(Clone)"));
		Destroy(GameObject.Find("CoverSprite"));
		isencount = true;
	}
	
	////// 移動先の画面を作り、移動の向きを決定する ///////
	public void moveScreen(int[] moveplace,int direct){
		// 奈落以降進行不能
		if(moveplace[0] == 99){
			gmscript.playSe("ng");
			return;
		}
		
		// 街へ帰還
		if(moveplace[0] == -1){
			gmscript.windowMode = "Twn";
			gmscript.playerData.placeData = moveplace;
			gmscript.playSe("move");
			gmscript.ShiftScreen(
				new GameObject[]{GameObject.Find("Dungeon(Clone)"), GameObject.Find("Screen(Clone)"), GameObject.Find("Team(Clone)")},30,
				new GameObject[]{gmscript.townPrefab} , 0, "town",
				new GameObject[]{gmscript.menuTown}, 0, null, new GameObject[1], false, true
			);
			return;
		}

		// 5は元の位置
		if(direct == 5) return;
		GameObject screen = GameObject.Find("Screen(Clone)");
		// 0と上下左右は動く方向
		if(direct == 0){
			// The current screen is renamed "screen" so Update can find both it and the new
			// Screen(Clone) during the slide. Each spawn point is 18 units from the rest position
			// (0,5): 0 above, 1 right, 2 below, 3 left.
			screen.name = "screen";
			screen = (GameObject)Instantiate(screenPrefab);
			screen.transform.position = new Vector3(0, 23, 0);
		}
		if(direct == 1){
			screen.name = "screen";
			screen = (GameObject)Instantiate(screenPrefab);
			screen.transform.position = new Vector3(18, 5, 0);
		}
		if(direct == 2){
			screen.name = "screen";
			screen = (GameObject)Instantiate(screenPrefab);
			screen.transform.position = new Vector3(0, -13, 0);
		}
		if(direct == 3){
			screen.name = "screen";
			screen = (GameObject)Instantiate(screenPrefab);
			screen.transform.position = new Vector3(-18, 5, 0);
		}
		
		// 背景画像切替
		if(moveplace[0] == 0){
			screenimage = fieldImage;
		}else if(moveplace[0] == 1){
			screenimage = dungeonImage;
		}else if(moveplace[0] == 2){
			screenimage = forestImage;
		}else if(moveplace[0] == 3){
			screenimage = lakeImage;
		}else if(moveplace[0] == 4){
			screenimage = heniImage;
		}else if(moveplace[0] == 50){
			screenimage = ijigenImage;
		}

		// The map number from the database, shifted down by one, selects which passage and corner
		// sprites below are drawn on this square.
		int map = DataBase.getDungeonMap(moveplace) - 1;
			
		// Default neighbour targets: direction 0 is x − 1, 1 is y + 1, 2 is x + 1 and 3 is y − 1,
		// with the direction stored in index 4. From (5,7) they are (4,7), (5,8), (6,7) and (5,6).
		// getEventObj runs afterwards so its setMovePlace calls can replace these defaults.
		gmscript.move0 = new int[5];
		gmscript.move0[0] = moveplace[0];
		gmscript.move0[1] = moveplace[1];
		gmscript.move0[2] = moveplace[2] - 1;
		gmscript.move0[3] = moveplace[3];
		gmscript.move0[4] = 0;
		gmscript.move1 = new int[5];
		gmscript.move1[0] = moveplace[0];
		gmscript.move1[1] = moveplace[1];
		gmscript.move1[2] = moveplace[2];
		gmscript.move1[3] = moveplace[3] + 1;
		gmscript.move1[4] = 1;
		gmscript.move2 = new int[5];
		gmscript.move2[0] = moveplace[0];
		gmscript.move2[1] = moveplace[1];
		gmscript.move2[2] = moveplace[2] + 1;
		gmscript.move2[3] = moveplace[3];
		gmscript.move2[4] = 2;
		gmscript.move3 = new int[5];
		gmscript.move3[0] = moveplace[0];
		gmscript.move3[1] = moveplace[1];
		gmscript.move3[2] = moveplace[2];
		gmscript.move3[3] = moveplace[3] - 1;
		gmscript.move3[4] = 3;
		
		int childCount = 0;
		// Overlays fill child slots image0, image1 and so on in order, so they are packed with no
		// gaps. Map 1, for example, draws up, down, left and right, putting sprites 1–4 into
		// image0 to image3.
		screen.GetComponent<SpriteRenderer>().sprite = screenimage[0];
		// 上に移動可能
		if(map == 1 || map == 2 || map == 3 || map == 4 || map == 6 || map == 9 || map == 10 || map == 12 || map == 16 || map == 19 || map == 20 || map == 27 || map == 37){
			screen.transform.FindChild("image" + childCount).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[1];
			childCount ++;
		}
		// 下に移動可能
		if(map == 1 || map == 3 || map == 4 || map == 5 || map == 6 || map == 7 || map == 11 || map == 13 || map == 16 || map == 17 || map == 21 || map == 24 || map == 34){
			screen.transform.FindChild("image" + childCount).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[2];
			childCount ++;
		}
		// 左に移動可能
		if(map == 1 || map == 2 || map == 4 || map == 5 || map == 7 || map == 8 || map == 10 || map == 14 || map == 17 || map == 18 || map == 22 || map == 25 || map == 35){
			screen.transform.FindChild("image" + childCount).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[3];
			childCount ++;
		}
		// 右に移動可能
		if(map == 1 || map == 2 || map == 3 || map == 5 || map == 8 || map == 9 || map == 11 || map == 15 || map == 18 || map == 19 || map == 23 || map == 26 || map == 36){
			screen.transform.FindChild("image" + childCount).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[4];
			childCount ++;
		}
		// 左上に移動可能
		if(map == 18 || map == 22 || map == 26 || map == 30 || map == 33 || map == 35 || map == 36 || map == 39 || map == 40 || map == 43 || map == 44 || map == 45){
			screen.transform.FindChild("image" + childCount).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[5];
			childCount ++;
		}
		// 右上に移動可能
		if(map == 19 || map == 23 || map == 27 || map == 31 || map == 32 || map == 36 || map == 37 || map == 40 || map == 41 || map == 42 || map == 44 || map == 45){
			screen.transform.FindChild("image" + childCount).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[6];
			childCount ++;
		}
		// 左下に移動可能
		if(map == 16 || map == 20 || map == 24 || map == 28 || map == 33 || map == 34 || map == 37 || map == 38 || map == 41 || map == 42 || map == 43 || map == 45){
			screen.transform.FindChild("image" + childCount).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[7];
			childCount ++;
		}
		// 右下に移動可能
		if(map == 17 || map == 21 || map == 25 || map == 29 || map == 32 || map == 34 || map == 35 || map == 38 || map == 39 || map == 42 || map == 43 || map == 44){
			screen.transform.FindChild("image" + childCount).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[8];
			childCount ++;
		}
		// Four further overlay sprites, indices 9–12, are added for the listed higher map numbers
		// after the diagonal passages.
		if(map == 35 || map == 39 || map == 43 || map == 44){
			screen.transform.FindChild("image" + childCount).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[9];
			childCount ++;
		}
		if(map == 36 || map == 40 || map == 44 || map == 45){
			screen.transform.FindChild("image" + childCount).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[10];
			childCount ++;
		}
		if(map == 37 || map == 41 || map == 42 || map == 45){
			screen.transform.FindChild("image" + childCount).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[11];
			childCount ++;
		}
		if(map == 34 || map == 38 || map == 42 || map == 43){
			screen.transform.FindChild("image" + childCount).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[12];
			childCount ++;
		}
		// With a real screen this spawns the square's objects as children of the new screen and
		// overrides move targets; its return value is not needed here.
		getEventObj(screen, moveplace);
		
		if(direct < 4){
			moveDirect = direct + 1;
		}
		// 画面が切り替わる場合はBGM再生
		if(gmscript.playerData.placeData[0] != moveplace[0]){
			playDungeonBgm(moveplace[0]);
		}
		gmscript.playerData.placeData = moveplace;
	}
	
	// ダンジョンBGM再生
	public void playDungeonBgm(int placeno){
		if(placeno == 0) gmscript.playBGM("dungeon0", true);
		if(placeno == 1) gmscript.playBGM("dungeon1", true);
		if(placeno == 2) gmscript.playBGM("dungeon2", true);
		if(placeno == 3) gmscript.playBGM("dungeon3", true);
		if(placeno == 4) gmscript.playBGM("dungeon4", true);
		if(placeno == 50) gmscript.playBGM("dungeonijigen", true);
		
		if(placeno == 50){
			GameObject.Find("Dungeon(Clone)").GetComponent<SpriteRenderer>().sprite = backImage_ijigen;
			GameObject.Find("CoverSprite").GetComponent<SpriteRenderer>().sprite = coverImage_ijigen;
		} else {
			GameObject.Find("Dungeon(Clone)").GetComponent<SpriteRenderer>().sprite = backImage[placeno];
			GameObject.Find("CoverSprite").GetComponent<SpriteRenderer>().sprite = coverImage[placeno];
		}
	}
	
	// 宝箱の作成(初回時)
	private void initChest(){
		DungeonData[] dngdata;
		if(gmscript.playerData.placeData[0] == 50){
			dngdata = new DungeonData[1];
			dngdata[0] = new DungeonData();
			dngdata[0].floorData = new FloorData[1];
			dngdata[0].floorData[0] = new FloorData();
			dngdata[0].floorData[0].mapData = gmscript.playerData.ijigenmap;
		} else {
			dngdata = DataBase.dungeonData;
		}
		int count = 0;
		for(int i = 0 ; i < dngdata.Length ; i++){
			for(int j = 0 ; j < dngdata[i].floorData.Length ; j++){
				count ++;
			}
		}
		// Random.Range(min, max) never returns max, so each floor uses at most max − 1 slots and
		// the array cannot overflow for regular dungeons. The distortion rolls 1–2, or 2–3 with
		// the bonus.
		gmscript.playerData.dungeonChest = new ChestData[count * gmscript.getChestnumMax()];
		// 次元のゆがみで一定レベル以上の場合のみ、ランダム宝箱なし
		if(gmscript.playerData.placeData[0] == 50 && gmscript.playerData.ijigenlevel % 5 == 0 && gmscript.playerData.ijigenlevel >= gmscript.playerData.ijigenmaxlevel){
			// The array stays allocated but empty, so every lookup still finds a non-null
			// dungeonChest and initChest is not rerun.
			return;
		}
		int chestcount = 0;
		count = 0;
		for(int i = 0 ; i < dngdata.Length ; i++){
			for(int j = 0 ; j < dngdata[i].floorData.Length ; j++){
				// 次元のゆがみの場合は1～2(ボーナスで2～3)
				int chestnum;
				if(gmscript.playerData.placeData[0] == 50){
					if(gmscript.playerData.upChestrate > 1){
						chestnum = Random.Range(2, 4);
						Debug.Log("異次元宝箱(ボーナス):" + chestnum);
					} else {
						chestnum = Random.Range(1, 3);
						Debug.Log("異次元宝箱:" + chestnum);
					}
				} else {
					chestnum = Random.Range(gmscript.getChestnumMin(), gmscript.getChestnumMax());
				}
				for(int k = 0 ; k < chestnum ; k++){
					// 配置先を確定
					bool flg = false;
					int[] posinfo;
					int positionx, positiony;
					// Rejection sampling: a random square is drawn until getEventObj (null screen)
					// finds nothing there and the square is not an announced boss square. Chests
					// already stored in dungeonChest also count as occupants, so two chests never
					// share a square.
					do{
						if(gmscript.playerData.placeData[0] == 50){
							// Distortion chests fall in 5–9 on both axes, because the integer
							// upper bound is exclusive; regular floors use 0–19.
							positionx = Random.Range(5, 10);
							positiony = Random.Range(5, 10);
						} else {
							positionx = Random.Range(0, 20);
							positiony = Random.Range(0, 20);
						}
						// posinfo[0] is the loop's dungeon index, which is 0 in the distortion;
						// this matches getEventObj mapping dungeon 50 to 0 when it compares chest
						// squares.
						posinfo = new int[]{i,j,positionx,positiony};
						flg = getEventObj(null, posinfo);
						string[] bossinfo = alertBoss(posinfo, 1);
						if(bossinfo != null) flg = true;
					}while(flg);
					// 配置
					gmscript.playerData.dungeonChest[chestcount] = new ChestData();
					gmscript.playerData.dungeonChest[chestcount].place = posinfo;
					// count is the running floor number across all dungeons, so the third floor
					// overall gives itemLv 5 and a trap roll of 0–4. The value is capped at 16,
					// and the distortion uses 16 directly.
					var itemLv = count+3;
					if(itemLv > 16 || gmscript.playerData.placeData[0] == 50) itemLv = 16;
					// 異次元は固定
					int[] dropdata;
					if(gmscript.playerData.placeData[0] == 50){
						// Fixed drop data for the distortion: the upper rarity bound grows with
						// ijigenlevel. Index 1 and 2 bound item rarity, index 0 feeds the quality
						// roll, and index 3 is the trap level.
						dropdata = new int[]{0,1,12+gmscript.playerData.ijigenlevel,300};
					} else {
						dropdata = DataBase.getDungeonDrop(i, j);
					}
					// 罠
					gmscript.playerData.dungeonChest[chestcount].trap      = Random.Range(0, itemLv);
					gmscript.playerData.dungeonChest[chestcount].traplv    = dropdata[3];
					if(gmscript.playerData.placeData[0] == 50){
						gmscript.playerData.dungeonChest[chestcount].traplv    = 300;
					}
					// 箱ごとの中身用データ
					int datacount = 0;
					// Two passes build the exact-size pool of chest items (chest flag 1) whose
					// rarity falls within dropdata[1]..dropdata[2].
					for(int l = 0 ; l < DataBase.itemData.Length ; l++){
						if(DataBase.itemData[l].chest == 1 && DataBase.itemData[l].rare >= dropdata[1] && DataBase.itemData[l].rare <= dropdata[2]){
							datacount++;
						}
					}
					ItemData[] itemdata = new ItemData[datacount];
					datacount = 0;
					for(int l = 0 ; l < DataBase.itemData.Length ; l++){
						if(DataBase.itemData[l].chest == 1 && DataBase.itemData[l].rare >= dropdata[1] && DataBase.itemData[l].rare <= dropdata[2]){
							itemdata[datacount] = DataBase.itemData[l];
							datacount++;
						}
					}
					// 引いた数をアイテム個数にする
					int itemnum = Random.Range(2, 6);
					gmscript.playerData.dungeonChest[chestcount].itemdata = new ItemData[itemnum];
					int k1 = 0;
					//// 箱の下限はゴールドにする
					if(Random.Range(0, 5) == 0){
						ItemData gold = DataBase.getItemDataId("5800").getClone();
						int goldnum = (int)((dropdata[2] * dropdata[2] * 40 + 100) * Random.Range(0.9f,1.1f));
						for(int j1 = 0 ; j1 < gold.name.Length ; j1++){
							gold.name[j1] = "" + goldnum + DataBaseText.getText("gold", j1);
						}
						gold.price = goldnum;
						gmscript.playerData.dungeonChest[chestcount].itemdata[0] = gold;
						k1++;
					}
					// ファーストダンジョンにて、ロープを持っていなければ持たせる
					bool hasrope = false;
					for(int j1 = 0 ; j1 < gmscript.playerData.itemData.Length; j1++){
						if(gmscript.playerData.itemData[j1] != null && gmscript.playerData.itemData[j1].id == "5505"){
							hasrope = true;
						}
					}
					// Only the first chest created (chestcount 0) receives item 5505, and only
					// when the player's inventory lacks it.
					if(!hasrope && chestcount == 0){
						gmscript.playerData.dungeonChest[chestcount].itemdata[k1] = DataBase.getItemDataId("5505").getClone();
						gmscript.playerData.dungeonChest[chestcount].itemdata[k1].jg = 1;
						k1++;
					}
					for(int k2 = k1 ; k2 < itemnum ; k2++){
						gmscript.playerData.dungeonChest[chestcount].itemdata[k2] = itemdata[Random.Range(0, datacount)].getClone();
						// Items whose id starts with 1, 2 or 3 roll a quality. With dropdata[0] −
						// rare clamped to 3–10, a value of 6 gives a 0–5 roll, and 0 leaves the
						// item's quality unchanged.
						if(gmscript.playerData.dungeonChest[chestcount].itemdata[k2].id.Substring(0, 1) == "1" ||
						   gmscript.playerData.dungeonChest[chestcount].itemdata[k2].id.Substring(0, 1) == "2" || 
						   gmscript.playerData.dungeonChest[chestcount].itemdata[k2].id.Substring(0, 1) == "3")
						{
							// ランク低い装備品ほどレアリティが上がる（ランクの10%以内）
							int qualitynum = 0;
							int rarerate = dropdata[0] - gmscript.playerData.dungeonChest[chestcount].itemdata[k2].rare;
							if(rarerate < 3) rarerate = 3;
							if(rarerate > 10) rarerate = 10;
							qualitynum = Random.Range(0, rarerate);
							if(qualitynum != 0) gmscript.playerData.dungeonChest[chestcount].itemdata[k2].quality = qualitynum;
						}
						gmscript.playerData.dungeonChest[chestcount].itemdata[k2].jg = 0;
					}
					// Contents are sorted before logging, so the log shows the stored order.
					gmscript.sortItemData(gmscript.playerData.dungeonChest[chestcount].itemdata);
					Debug.Log("宝箱No" + chestcount + " / 場所:" + posinfo[0] + " " + posinfo[1] + " " + posinfo[2] + " " + posinfo[3] + " / 罠:" +  gmscript.playerData.dungeonChest[chestcount].trap + " / chestlv:" + dropdata[3]);
					for(int j1 = 0 ; j1 < gmscript.playerData.dungeonChest[chestcount].itemdata.Length ; j1++){
					Debug.Log("中身" + j1 + ": " + gmscript.playerData.dungeonChest[chestcount].itemdata[j1].name[0] );
					}
					chestcount++;
				}
				// Advances once per floor, after all its chests, which is what raises itemLv floor
				// by floor.
				count ++;
			}
		}
	}
	
	
	////// mapObjの作成（画面生成直後と、宝箱開封直後に呼び出される）///////
	public bool getEventObj(GameObject screen, int[] moveplace){
		bool result = false;
		int di;
		// Distortion squares are compared as dungeon 0 so that chest places written by initChest,
		// whose dungeon index is 0 there, match.
		if(moveplace[0] == 50){
			di = 0;
		} else {
			di = moveplace[0];
		}
		int fl = moveplace[1];
		int gx = moveplace[2];
		int gy = moveplace[3];
		int mapmark = 0;
		// ガス帯
		gmscript.playerData.zonestatus = 0;
		if(di == 1 && fl == 4 && gx >= 7 && gx <= 11 && gy >= 8 && gy <= 12){
			result = putMapObj(string.Empty, MapObj_Gas[0], screen, 0, 0, null);
			gmscript.playerData.zonestatus = 3;
		}
		if(di == 4 && fl == 7 && gx >= 7 && gx <= 12 && gy >= 6 && gy <= 14){
			result = putMapObj(string.Empty, MapObj_Gas[1], screen, 0, 0, null);
			gmscript.playerData.zonestatus = 9;
		}
		/////////// 敵 ///////////
		if(di == 0 && fl == 0 && gx == 0 && gy == 11 && gmscript.playerData.eventflg[12] == 0){
			result = putMapObj("enemy_snake", MapObj_Enemy[0], screen, 0, 6, null);
		}
		
		if(di == 1 && fl == 2 && gx == 17 && gy ==  3 && gmscript.playerData.eventflg[1] == 0){
			// The direction-0 target is replaced with a -99 entry while this boss stands here; the
			// object's id names the boss for eventScript.
			result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			result = putMapObj("enemy_slimeboss", MapObj_Enemy[1], screen, 0, 6, null);
		}
		if(di == 1 && fl == 4 && gx ==  3 && gy == 15 && gmscript.playerData.eventflg[2] == 0){
			result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			result = putMapObj("enemy_funkychicken", MapObj_Enemy[2], screen, 0, 6, null);
		}
		if(di == 2 && fl == 1 && gx ==  4 && gy == 19 && gmscript.playerData.eventflg[3] == 0){
			result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			result = putMapObj("enemy_queenbee", MapObj_Enemy[3], screen, 0, 6, null);
		}
		if(di == 2 && fl == 3 && gx ==  1 && gy ==  9 && gmscript.playerData.eventflg[4] == 0){
			result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			result = putMapObj("enemy_trent", MapObj_Enemy[4], screen, 0, 6, null);
		}
		if(di == 3 && fl == 1 && gx == 12 && gy == 19 && gmscript.playerData.eventflg[5] == 0){
			result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			result = putMapObj("enemy_roper", MapObj_Enemy[5], screen, 0, 6, null);
		}
		if(di == 3 && fl == 3 && gx ==  2 && gy == 17 && gmscript.playerData.eventflg[7] == 0){
			result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			result = putMapObj("enemy_whale", MapObj_Enemy[7], screen, 0, 6, null);
		}
		if(di == 4 && fl == 2 && gx == 14 && gy ==  6 && gmscript.playerData.eventflg[6] == 0){
			result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			result = putMapObj("enemy_grifin", MapObj_Enemy[6], screen, 0, 6, null);
		}
		if(di == 4 && fl == 4 && gx == 15 && gy ==  2 && gmscript.playerData.eventflg[8] == 0){
			result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			result = putMapObj("enemy_bag", MapObj_Enemy[8], screen, 0, 6, null);
		}
		if(di == 4 && fl == 6 && gx ==  4 && gy == 19 && gmscript.playerData.eventflg[10] == 0){
			result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			result = putMapObj("enemy_frostdragon", MapObj_Enemy[10], screen, 0, 6, null);
		}
		if(di == 4 && fl == 8 && gx == 17 && gy == 13 && gmscript.playerData.eventflg[9] == 0){
			result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			result = putMapObj("enemy_wyvern", MapObj_Enemy[9], screen, 0, 6, null);
		}
		// 犬
		if(di == 4 && fl == 8 && gx == 14 && gy ==  9 && gmscript.playerData.eventflg[13] == 0){
			result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			result = putMapObj("enemy_dog", MapObj_Enemy[11], screen, 0, 6, null);
		}
		
		///////////看板///////////
		if(di == 0 && fl == 0 && gx == 19 && gy == 3){
			// Direction 2 is redirected to dungeon -1, which moveScreen treats as a return to
			// town.
			result = setMovePlace(screen, new int[]{-1,0,0,0,2});
			result = putMapObj("board_gendum", MapObj_Etc[0], screen, 4, -4, null);
			mapmark = 5;
		}
		if(di == 0 && fl == 0 && gx == 11 && gy == 19){
			result = setMovePlace(screen, new int[]{2,0,11,0,1});
			result = putMapObj("board_forestalert1", MapObj_Etc[0], screen, 4, -4, null);
			mapmark = 7;
		}
		////// 階段///////
		// 町の裏
		if(di == 0 && fl == 0 && gx == 0 && gy == 11){
			if(gmscript.playerData.eventflg[12] == 0){
				result = putMapObj(string.Empty, MapObj_Entrance[0], screen, 0, 7, null);
				// 動けなくなるイベント回避
				if(screen != null) GameObject.Find("dungeon_gate(Clone)").transform.GetComponent<BoxCollider2D>().enabled = false;
			}
			if(gmscript.playerData.eventflg[12] == 1){
				result = putMapObj("dungeon_step", MapObj_Entrance[0], screen, 0, 7, new int[]{1,0,0,1});
			}
			mapmark = 6;
		}
		// ペリ・シュンカン
		if(di == 0 && fl == 0 && gx == 1 && gy == 18){
			if(gmscript.playerData.eventflg[100] == 0){
				result = putMapObj("ido", MapObj_Shortcut[0], screen, 7, 7, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[0], screen, 7, 7, new int[]{3, 3, 1, 18});
				mapmark = 4;
			}
		}
		if(di == 0 && fl == 0 && gx == 1 && gy == 18 && gmscript.playerData.eventflg[53] == 0){
			result = putMapObj("item_rope", MapObj_Etc[4], screen, -4, 5, null);
		}
		// 道階段
		if(di == 1 && fl == 0 && gx == 0 && gy == 1){
			// Stair objects get a four-number destination through eventScript.moveplace instead of
			// overriding a move slot. The paired stairs on each floor point back at each other.
			result = putMapObj("dungeon_step", MapObj_Entrance[1], screen, 0, 7.5f, new int[]{0,0,0,11});
			mapmark = 9;
		}
		if(di == 1 && fl == 0 && gx == 1 && gy == 16){
			result = putMapObj("dungeon_step", MapObj_Entrance[2], screen, 0, 7.5f, new int[]{1,1,1,16});
			mapmark = 3;
		}
		if(di == 1 && fl == 1 && gx == 1 && gy == 16){
			result = putMapObj("dungeon_step", MapObj_Entrance[3], screen, 0, 7.5f, new int[]{1,0,1,16});
			mapmark = 1;
		}
		if(di == 1 && fl == 1 && gx == 14 && gy == 18){
			result = putMapObj("dungeon_step", MapObj_Entrance[2], screen, 0, 7.5f, new int[]{1,2,14,18});
			mapmark = 3;
		}
		if(di == 1 && fl == 2 && gx == 14 && gy == 18){
			result = putMapObj("dungeon_step", MapObj_Entrance[3], screen, 0, 7.5f, new int[]{1,1,14,18});
			mapmark = 1;
		}
		if(di == 1 && fl == 2 && gx == 16 && gy == 18){
			result = putMapObj("dungeon_step", MapObj_Entrance[2], screen, 0, 7.5f, new int[]{1,3,16,18});
			mapmark = 3;
		}
		if(di == 1 && fl == 3 && gx == 16 && gy == 18){
			result = putMapObj("dungeon_step", MapObj_Entrance[3], screen, 0, 7.5f, new int[]{1,2,16,18});
			mapmark = 1;
		}
		if(di == 1 && fl == 3 && gx == 16 && gy == 0){
			if(gmscript.playerData.eventflg[51] == 0){
				result = putMapObj(string.Empty, MapObj_Entrance[4], screen, 0, 7.5f, null);
			}
			if(gmscript.playerData.eventflg[51] == 1){
				result = putMapObj("dungeon_step", MapObj_Entrance[2], screen, 0, 7.5f, new int[]{1,4,16,0});
				mapmark = 3;
			}
		}
		if(di == 1 && fl == 4 && gx == 16 && gy == 0){
			result = putMapObj("dungeon_step", MapObj_Entrance[3], screen, 0, 7.5f, new int[]{1,3,16,0});
			mapmark = 1;
		}
		if(di == 1 && fl == 4 && gx == 2 && gy == 15){
			result = putMapObj("dungeon_step", MapObj_Entrance[2], screen, 0, 7.5f, new int[]{3,0,2,15});
			mapmark = 3;
		}
		// Shortcut ladders are gated by one flag per pair of floors. While the flag is 0, one end
		// shows a closed piece and the other an object with a hashigo id; once set, both become
		// dungeon_step links. Flag 102, for example, links (3,5) on floors 1 and 2.
		if(di == 1 && fl == 0 && gx == 3 && gy ==  5){
			if(gmscript.playerData.eventflg[101] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, -2, 4.5f, new int[]{1,1,3,5});
			}
			mapmark = 4;
		}
		if(di == 1 && fl == 1 && gx == 3 && gy ==  5){
			if(gmscript.playerData.eventflg[101] == 0){
				result = putMapObj("hashigo1", MapObj_Shortcut[5], screen, -2, 5, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, -2, 7, new int[]{1,0,3,5});
			}
			if(gmscript.playerData.eventflg[102] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, 2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, 2, 4.5f, new int[]{1,2,3,5});
			}
			mapmark = 4;
		}
		if(di == 1 && fl == 2 && gx == 3 && gy ==  5){
			if(gmscript.playerData.eventflg[102] == 0){
				result = putMapObj("hashigo2", MapObj_Shortcut[5], screen, 2, 5, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, 2, 7, new int[]{1,1,3,5});
			}
			if(gmscript.playerData.eventflg[103] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, -2, 4.5f, new int[]{1,3,3,5});
			}
			mapmark = 4;
		}
		if(di == 1 && fl == 3 && gx == 3 && gy ==  5){
			if(gmscript.playerData.eventflg[103] == 0){
				result = putMapObj("hashigo3", MapObj_Shortcut[5], screen, -2, 5, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, -2, 7, new int[]{1,2,3,5});
			}
			if(gmscript.playerData.eventflg[104] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, 2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, 2, 4.5f, new int[]{1,4,3,5});
			}
			mapmark = 4;
		}
		if(di == 1 && fl == 4 && gx == 3 && gy ==  5){
			if(gmscript.playerData.eventflg[104] == 0){
				result = putMapObj("hashigo4", MapObj_Shortcut[5], screen, 2, 5, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, 2, 7, new int[]{1,3,3,5});
			}
			mapmark = 4;
		}
		// イベントアイテム
		if(di == 1 && fl == 3 && gx == 0 && gy == 14 && gmscript.playerData.eventflg[50] == 0){
			result = putMapObj("item_pick", MapObj_Etc[1], screen, 0, 6, null);
		}
		if(di == 1 && fl == 4 && gx == 9 && gy == 10 && gmscript.playerData.eventflg[52] == 0){
			result = putMapObj("item_mushiyoke", MapObj_Etc[2], screen, -6, 6, null);
		}
		// 森階段
		if(di == 2 && fl == 0 && gx ==  11 && gy == 0){
			// Forest edge exits override one move slot. Leaving (2,0,11,0) in direction 3 reaches
			// town (0,0,11,19), whose direction-1 exit leads back.
			result = setMovePlace(screen, new int[]{0,0,11,19,3});
			mapmark = 9;
		}
		if(di == 2 && fl == 0 && gx ==  2 && gy == 19){
			result = setMovePlace(screen, new int[]{2,1,2,0,1});
			result = putMapObj("board_forestalert2", MapObj_Etc[0], screen, 4, -4, null);
			mapmark = 7;
		}
		if(di == 2 && fl == 1 && gx ==  2 && gy == 0){
			result = setMovePlace(screen, new int[]{2,0,2,19,3});
			mapmark = 7;
		}
		if(di == 2 && fl == 1 && gx == 19 && gy == 5){
			result = setMovePlace(screen, new int[]{2,2,0,5,2});
			result = putMapObj("board_forestalert2", MapObj_Etc[0], screen, 4, -4, null);
			mapmark = 7;
		}
		if(di == 2 && fl == 2 && gx == 0 && gy == 5){
			result = setMovePlace(screen, new int[]{2,1,19,5,0});
			mapmark = 7;
		}
		if(di == 2 && fl == 2 && gx == 11 && gy == 19){
			result = setMovePlace(screen, new int[]{2,3,11,0,1});
			result = putMapObj("board_forestalert2", MapObj_Etc[0], screen, 4, -4, null);
			mapmark = 7;
		}
		if(di == 2 && fl == 3 && gx == 11 && gy == 0){
			result = setMovePlace(screen, new int[]{2,2,11,19,3});
			mapmark = 7;
		}
		// 穴
		if(di == 2 && fl == 0 && gx == 17 && gy == 1){
			if(gmscript.playerData.eventflg[115] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[9], screen, 2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[10], screen, 2, 4.5f, new int[]{2,1,17,1});
			}
			mapmark = 4;
		}
		if(di == 2 && fl == 1 && gx == 17 && gy == 1){
			if(gmscript.playerData.eventflg[115] == 0){
				result = putMapObj("kemonoana1", MapObj_Shortcut[10], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[10], screen, -2, 4.5f, new int[]{2,0,17,1});
			}
			if(gmscript.playerData.eventflg[116] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[9], screen, 2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[10], screen, 2, 4.5f, new int[]{2,2,17,1});
			}
			mapmark = 4;
		}
		if(di == 2 && fl == 2 && gx == 17 && gy == 1){
			if(gmscript.playerData.eventflg[116] == 0){
				result = putMapObj("kemonoana2", MapObj_Shortcut[10], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[10], screen, -2, 4.5f, new int[]{2,1,17,1});
			}
			if(gmscript.playerData.eventflg[117] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[9], screen, 2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[10], screen, 2, 4.5f, new int[]{2,3,17,1});
			}
			mapmark = 4;
		}
		if(di == 2 && fl == 3 && gx == 17 && gy == 1){
			if(gmscript.playerData.eventflg[117] == 0){
				result = putMapObj("kemonoana3", MapObj_Shortcut[10], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[10], screen, -2, 4.5f, new int[]{2,2,17,1});
			}
			mapmark = 4;
		}
		// イベントアイテム
		if(di == 2 && fl == 1 && gx == 19 && gy == 5 && gmscript.playerData.eventflg[54] == 0){
			result = setMovePlace(screen, new int[]{-99,0,0,0,2});
			result = putMapObj("mushi", MapObj_Etc[5], screen, 0, -6, null);
		}
		// ボス看板
		if(di == 2 && fl == 3 && gx ==  0 && gy ==  9){
			result = putMapObj(string.Empty, MapObj_Etc[8], screen, 1, 4.5f, null);
			if(gmscript.playerData.eventflg[57] == 0){
				result = putMapObj("item_wood", MapObj_Etc[3], screen, -1, 4.5f, null);
			}
		}
		// 湖階段
		if(di == 3 && fl == 0 && gx ==  2 && gy == 15){
			result = putMapObj("dungeon_step", MapObj_Entrance[3], screen, 0, 7.5f, new int[]{1,4,2,15});
			mapmark = 1;
		}
		if(di == 3 && fl == 3 && gx ==  1 && gy == 17){
			result = putMapObj("dungeon_step", MapObj_Entrance[2], screen, 0, 7.5f, new int[]{4,0,1,17});
			mapmark = 3;
		}
		if(di == 3 && fl == 0 && gx == 19 && gy == 10){
			result = setMovePlace(screen, new int[]{3,1,0,10,2});
			result = putMapObj("board_lakealert", MapObj_Etc[0], screen, 4, -4, null);
			result = putMapObj(string.Empty, MapObj_Etc[9], screen, 4, -4, null);
			mapmark = 10;
		}
		if(di == 3 && fl == 0 && gx ==  0 && gy == 19){
			result = setMovePlace(screen, new int[]{3,3,0,0,1});
			result = putMapObj("board_lakealert", MapObj_Etc[0], screen, 4, -4, null);
			mapmark = 10;
		}
		
		if(di == 3 && fl == 1 && gx ==  0 && gy ==  10){
			result = setMovePlace(screen, new int[]{3,0,19,10,0});
			mapmark = 10;
		}
		if(di == 3 && fl == 1 && gx ==  7 && gy ==  19){
			result = setMovePlace(screen, new int[]{3,2,7,0,1});
			result = putMapObj("board_lakealert", MapObj_Etc[0], screen, 4, -4, null);
			result = putMapObj(string.Empty, MapObj_Etc[9], screen, 4, -4, null);
			mapmark = 10;
		}
		if(di == 3 && fl == 2 && gx ==  7 && gy ==  0){
			result = setMovePlace(screen, new int[]{3,1,7,19,3});
			mapmark = 10;
		}
		if(di == 3 && fl == 2 && gx ==  0 && gy ==  13){
			result = setMovePlace(screen, new int[]{3,3,19,13,0});
			result = putMapObj("board_lakealert", MapObj_Etc[0], screen, 4, -4, null);
			result = putMapObj(string.Empty, MapObj_Etc[9], screen, 4, -5, null);
			mapmark = 10;
		}
		if(di == 3 && fl == 3 && gx == 19 && gy ==  13){
			result = setMovePlace(screen, new int[]{3,2,0,13,2});
			mapmark = 10;
		}
		if(di == 3 && fl == 3 && gx ==  0 && gy ==  0){
			result = setMovePlace(screen, new int[]{3,0,0,19,3});
			mapmark = 10;
		}
		// 穴
		if(di == 3 && fl == 0 && gx == 9 && gy ==  19){
			if(gmscript.playerData.eventflg[118] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[11], screen, 2, 7, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[12], screen, 2, 7, new int[]{3,1,9,19});
			}
			mapmark = 4;
		}
		if(di == 3 && fl == 1 && gx == 9 && gy ==  19){
			if(gmscript.playerData.eventflg[118] == 0){
				result = putMapObj("nukeana1", MapObj_Shortcut[12], screen, -2, 7, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[12], screen, -2, 7, new int[]{3,0,9,19});
			}
			if(gmscript.playerData.eventflg[119] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[11], screen, 2, 7, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[12], screen, 2, 7, new int[]{3,2,9,19});
			}
			mapmark = 4;
		}
		if(di == 3 && fl == 2 && gx == 9 && gy ==  19){
			if(gmscript.playerData.eventflg[119] == 0){
				result = putMapObj("nukeana2", MapObj_Shortcut[12], screen, -2, 7, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[12], screen, -2, 7, new int[]{3,1,9,19});
			}
			if(gmscript.playerData.eventflg[120] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[11], screen, 2, 7, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[12], screen, 2, 7, new int[]{3,3,9,19});
			}
			mapmark = 4;
		}
		if(di == 3 && fl == 3 && gx == 9 && gy ==  19){
			if(gmscript.playerData.eventflg[120] == 0){
				result = putMapObj("nukeana3", MapObj_Shortcut[12], screen, -2, 7, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[12], screen, -2, 7, new int[]{3,2,9,19});
			}
			mapmark = 4;
		}
		if(di == 3 && fl == 0 && gx == 0 && gy ==  18 && gmscript.playerData.eventflg[113] == 0){
			result = putMapObj(string.Empty, MapObj_Shortcut[7], screen, 0, 0, null);
			result = setMovePlace(screen, new int[]{-99,0,0,0,2});
		}
		if(di == 3 && fl == 0 && gx == 1 && gy ==  18){
			if(gmscript.playerData.eventflg[113] == 0){
				result = putMapObj("wallcrack", MapObj_Shortcut[8], screen, 0, 0, null);
				result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			}else{
				result = setMovePlace(screen, new int[]{3,0,0,18,0});
			}
		}
		// スイッチイベント
		if(di == 3 && fl == 0 && gx ==  2 && gy ==  15 || 
		   di == 3 && fl == 3 && gx ==  1 && gy ==  17 || 
		   di == 3 && fl == 1 && gx ==  18 && gy ==  0){
			result = putMapObj(string.Empty, MapObj_Etc[6], screen, 0, 0.5f, null);
		}
		// Until flag 55 is set, directions 1–3 are blocked with -99 entries. Afterwards they are
		// reset to (2,16), (3,15) and (2,14), the same neighbours moveScreen computes by default.
		if(di == 3 && fl == 0 && gx ==  2 && gy ==  15){
			if(gmscript.playerData.eventflg[56] == 0){
				result = putMapObj("item_plan", MapObj_Etc[7], screen, 2, 5, null);
			}
			// スイッチが1回も押されていなければ進める
			if(gmscript.playerData.eventflg[55] == 0){
				result = setMovePlace(screen, new int[]{-99,0,0,0,1});
				result = setMovePlace(screen, new int[]{-99,0,0,0,2});
				result = setMovePlace(screen, new int[]{-99,0,0,0,3});
			} else {
				result = setMovePlace(screen, new int[]{3,0,2,16,1});
				result = setMovePlace(screen, new int[]{3,0,3,15,2});
				result = setMovePlace(screen, new int[]{3,0,2,14,3});
			}
		}
		if(di == 3 && fl == 1 && gx ==  18 && gy ==  0 && gmscript.playerData.eventflg[58] == 0){
			result = putMapObj("item_longstick", MapObj_Etc[10], screen, 0, 6, null);
		}
		if(di == 3 && fl == 3 && gx ==  1 && gy ==  18){
			result = putMapObj("hikari", MapObj_Shortcut[1], screen, 4, 7, null);
			if(gmscript.playerData.eventflg[100] == 1){
				result = putMapObj("dungeon_step", MapObj_Shortcut[2], screen, 4, 7, new int[]{0,0,1,18});
				mapmark = 4;
			}
		}
		// 辺境階段
		if(di == 4 && fl == 0 && gx == 1 && gy == 17){
			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{3,3,1,17});
			mapmark = 1;
		}
		if(di == 4 && fl == 0 && gx == 14 && gy == 4){
			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4,1,14,4});
			mapmark = 3;
		}
		if(di == 4 && fl == 1 && gx == 14 && gy == 4){
			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4,0,14,4});
			mapmark = 1;
		}
		if(di == 4 && fl == 1 && gx == 11 && gy == 19){
			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4,2,11,19});
			mapmark = 3;
		}
		if(di == 4 && fl == 1 && gx ==  7 && gy == 9){
			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4,2,7,9});
			mapmark = 3;
		}
		if(di == 4 && fl == 2 && gx == 11 && gy == 19){
			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4,1,11,19});
			mapmark = 1;
		}
		if(di == 4 && fl == 2 && gx == 7 && gy == 9){
			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4,1,7,9});
			mapmark = 1;
		}
		if(di == 4 && fl == 2 && gx == 1 && gy == 4){
			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4,3,1,4});
			mapmark = 3;
		}
		if(di == 4 && fl == 3 && gx == 1 && gy == 4){
			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4,2,1,4});
			mapmark = 1;
		}
		if(di == 4 && fl == 3 && gx ==  12 && gy == 18){
			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4,4,12,18});
			mapmark = 3;
		}
		if(di == 4 && fl == 4 && gx == 12 && gy == 18){
			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4,3,12,18});
			mapmark = 1;
		}
		if(di == 4 && fl == 4 && gx == 16 && gy == 17){
			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4,5,16,17});
			mapmark = 3;
		}
		if(di == 4 && fl == 5 && gx == 16 && gy == 17){
			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4,4,16,17});
			mapmark = 1;
		}
		if(di == 4 && fl == 5 && gx == 2 && gy == 3){
			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4,6,2,3});
			mapmark = 3;
		}
		if(di == 4 && fl == 6 && gx == 2 && gy == 3){
			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4,5,2,3});
			mapmark = 1;
		}
		if(di == 4 && fl == 6 && gx == 16 && gy == 16){
			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4,7,16,16});
			mapmark = 3;
		}
		if(di == 4 && fl == 7 && gx == 16 && gy == 16){
			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4,6,16,16});
			mapmark = 1;
		}
		if(di == 4 && fl == 7 && gx == 10 && gy ==  18){
			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4,8,10,18});
			mapmark = 3;
		}
		if(di == 4 && fl == 7 && gx == 2 && gy == 2){
			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4,8,2,2});
			mapmark = 3;
		}
		if(di == 4 && fl == 8 && gx == 10 && gy ==  18){
			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4,7,10,18});
			mapmark = 1;
		}
		if(di == 4 && fl == 8 && gx == 2 && gy == 2){
			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4,7,2,2});
			mapmark = 1;
		}
		// ペリ・シュンカン
		if(di == 4 && fl == 0 && gx ==  0 && gy ==  18){
			if(gmscript.playerData.eventflg[105] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, -2, 4, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, -2, 4, new int[]{4,1,0,18});
			}
			mapmark = 4;
		}
		if(di == 4 && fl == 1 && gx ==  0 && gy ==  18){
			if(gmscript.playerData.eventflg[105] == 0){
				result = putMapObj("hashigo5", MapObj_Shortcut[5], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, -2, 6.5f, new int[]{4,0,0,18});
			}
			if(gmscript.playerData.eventflg[106] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, 2, 4, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, 2, 4, new int[]{4,2,0,18});
			}
			mapmark = 4;
		}
		if(di == 4 && fl == 2 && gx ==  0 && gy ==  18){
			if(gmscript.playerData.eventflg[106] == 0){
				result = putMapObj("hashigo6", MapObj_Shortcut[5], screen, 2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, 2, 6.5f, new int[]{4,1,0,18});
			}
			if(gmscript.playerData.eventflg[107] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, -2, 4, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, -2, 4, new int[]{4,3,0,18});
			}
			mapmark = 4;
		}
		if(di == 4 && fl == 3 && gx ==  0 && gy ==  18){
			if(gmscript.playerData.eventflg[107] == 0){
				result = putMapObj("hashigo7", MapObj_Shortcut[5], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, -2, 6.5f, new int[]{4,2,0,18});
			}
			if(gmscript.playerData.eventflg[108] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, 2, 4, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, 2, 4, new int[]{4,4,0,18});
			}
			mapmark = 4;
		}
		if(di == 4 && fl == 4 && gx ==  0 && gy ==  18){
			if(gmscript.playerData.eventflg[108] == 0){
				result = putMapObj("hashigo8", MapObj_Shortcut[5], screen, 2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, 2, 6.5f, new int[]{4,3,0,18});
			}
			if(gmscript.playerData.eventflg[109] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, -2, 4, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, -2, 4, new int[]{4,5,0,18});
			}
			mapmark = 4;
		}
		if(di == 4 && fl == 5 && gx ==  0 && gy ==  18){
			if(gmscript.playerData.eventflg[109] == 0){
				result = putMapObj("hashigo9", MapObj_Shortcut[5], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, -2, 6.5f, new int[]{4,4,0,18});
			}
			if(gmscript.playerData.eventflg[110] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, 2, 4, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, 2, 4, new int[]{4,6,0,18});
			}
			mapmark = 4;
		}
		if(di == 4 && fl == 6 && gx ==  0 && gy ==  18){
			if(gmscript.playerData.eventflg[110] == 0){
				result = putMapObj("hashigo10", MapObj_Shortcut[5], screen, 2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, 2, 6.5f, new int[]{4,5,0,18});
			}
			if(gmscript.playerData.eventflg[111] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, -2, 4, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, -2, 4, new int[]{4,7,0,18});
			}
			mapmark = 4;
		}
		if(di == 4 && fl == 7 && gx ==  0 && gy ==  18){
			if(gmscript.playerData.eventflg[111] == 0){
				result = putMapObj("hashigo11", MapObj_Shortcut[5], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, -2, 6.5f, new int[]{4,6,0,18});
			}
			if(gmscript.playerData.eventflg[112] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, 2, 4, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, 2, 4, new int[]{4,8,0,18});
			}
			mapmark = 4;
		}
		if(di == 4 && fl == 8 && gx ==  0 && gy ==  18){
			if(gmscript.playerData.eventflg[112] == 0){
				result = putMapObj("hashigo12", MapObj_Shortcut[5], screen, 2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, 2, 6.5f, new int[]{4,7,0,18});
			}
			mapmark = 4;
		}
		// イベントマス
		if(di == 4 && fl == 8 && gx ==  8 && gy ==  9 && gmscript.playerData.eventflg[11] == 0){
			result = putMapObj("enemy_tree", MapObj_Etc[20], screen, 0, 5.5f, null);
		}
		if(di == 4 && fl == 8 && gx ==  8 && gy ==  9 && gmscript.playerData.eventflg[11] == 1){
			result = putMapObj("cut_tree", MapObj_Etc[21], screen, 0, 4.5f, null);
		}
		// イベントアイテム
		if(di == 4 && fl == 2 && gx == 13 && gy ==  6 && gmscript.playerData.eventflg[59] == 0){
			result = putMapObj("material_0", MapObj_Etc[11], screen, 0, 5.5f, null);
		}
		if(di == 4 && fl == 4 && gx == 14 && gy ==  2 && gmscript.playerData.eventflg[60] == 0){
			result = putMapObj("material_1", MapObj_Etc[12], screen, 0, 5.5f, null);
		}
		if(di == 4 && fl == 6 && gx ==  3 && gy == 19 && gmscript.playerData.eventflg[61] == 0){
			result = putMapObj("material_2", MapObj_Etc[13], screen, 0, 5.5f, null);
		}
		if(di == 4 && fl == 8 && gx == 16 && gy ==  13 && gmscript.playerData.eventflg[62] == 0){
			result = putMapObj("material_3", MapObj_Etc[14], screen, 0, 5.5f, null);
		}
		// イベント（次元の歪み）
		if(!gmscript.playerData.ijigenboss && gmscript.playerData.placeData[0] == 50 && fl == 0 && gx == gmscript.playerData.ijigenstep[0] && gy == gmscript.playerData.ijigenstep[1]){
			result = putMapObj("ijigen_step", MapObj_ijigenstep, screen, 0, 7, new int[]{4,0,14,4});
			mapmark = 0;
			if(screen != null){
				int examine = (gx * 20) + gy;
				if(gmscript.playerData.ijigenautomap_mark[examine] == null){
					gmscript.playerData.ijigenautomap_mark[examine] = new MapData();
				}
				gmscript.playerData.ijigenautomap_mark[examine].map = 1;
			}
		}
		// 強敵
		if(gmscript.playerData.placeData[0] == 50 && fl == 0 && gx == 5 && gy == 10 && gmscript.playerData.ijigenboss){
			result = setMovePlace(screen, new int[]{-99,0,0,0,0});
			result = putMapObj("enemy_ijigenboss", MapObj_EnemyIjigen, screen, 0, 6, null);
		}
		
		
		// 宝箱
		for(int i = 0 ; i < gmscript.playerData.dungeonChest.Length ; i++){
			if(gmscript.playerData.dungeonChest[i] != null){
				int[] place = gmscript.playerData.dungeonChest[i].place;
				if(di == place[0] && fl == place[1] && gx == place[2] && gy == place[3]){
					result = putMapObj("chest_red", chestobj[0], screen, -4, 4, null);
					if(screen != null && gmscript.playerData.tutorial == 10){
						gmscript.playerData.tutorial = 11;
					}
				}
			}
		}
		
		
		for(int i = 0 ; i < gmscript.playerData.fixChest.Length ; i++){
			// Fixed chests are skipped in the distortion.
			if(gmscript.playerData.fixChest[i] != null && gmscript.playerData.placeData[0] != 50){
				int[] place = gmscript.playerData.fixChest[i].place;
				if(di == place[0] && fl == place[1] && gx == place[2] && gy == place[3]){
					result = putMapObj("chest_blue", chestobj[1], screen, 4, 4, null);
					if(screen != null && gmscript.playerData.tutorial == 10){
						gmscript.playerData.tutorial = 12;
					}
				}
			}
		}
		
		if(gmscript.playerData.enemyChest != null){
			int[] place = gmscript.playerData.enemyChest.place;
			if(di == place[0] && fl == place[1] && gx == place[2] && gy == place[3]){
				result = putMapObj("chest_wood", chestobj[2], screen, 4, -4, null);
				if(screen != null && gmscript.playerData.tutorial == 10){
					gmscript.playerData.tutorial = 13;
				}
			}
		}
		
		// 自動マップに記録
		if(screen != null && mapmark != 0){
			for(int i = 0 ; i < gmscript.playerData.automap_mark.Length ; i ++){
				if(gmscript.playerData.automap_mark[i] != null && gmscript.playerData.automap_mark[i].dungeon == di && gmscript.playerData.automap_mark[i].floor == fl){
					int ground = gx * 20 + gy;
					gmscript.playerData.automap_mark[i].maprecord[ground] = new MapRecord();
					gmscript.playerData.automap_mark[i].maprecord[ground].mapchip = mapmark;
				}
			}
		}
		
		return result;
	} // メソッド終わり
	
	/// <summary>
	/// With a null screen this only reports occupancy (true). Otherwise it stores the array itself
	/// into the move slot chosen by index 4, replacing moveScreen's default, and returns false.
	/// </summary>
	private bool setMovePlace(GameObject screen, int[] moveplace){
		if(screen == null) return true;
		if(moveplace[4] == 0){
			gmscript.move0 = moveplace;
		}
		if(moveplace[4] == 1){
			gmscript.move1 = moveplace;
		}
		if(moveplace[4] == 2){
			gmscript.move2 = moveplace;
		}
		if(moveplace[4] == 3){
			gmscript.move3 = moveplace;
		}
		return false;
	}
	
	
	/// <summary>
	/// With a null screen this only reports occupancy (true). Otherwise it spawns the prefab at the
	/// screen position plus (x, y) and parents it to the screen so it slides and is destroyed with
	/// it. It also passes id and the destination array to the object's eventScript.
	/// </summary>
	private bool putMapObj(string id, GameObject mapobj, GameObject screen, float x, float y, int[] move){
		if(screen == null) return true;
		GameObject obj = (GameObject)Instantiate(mapobj);
		Vector3 vec = screen.transform.position;
		vec.x += x;
		vec.y += y;
		obj.transform.position = vec;
		obj.transform.parent = screen.transform;
		obj.transform.localScale = new Vector3(1, 1, 0);
		obj.GetComponent<eventScript>().id = id;
		obj.GetComponent<eventScript>().moveplace = move;
		return false;
	}

	private bool getEventEncount(){
		int[] place = gmscript.playerData.placeData;
		// Four fixed squares on dungeon 1 floor 4 that force a random battle on arrival,
		// regardless of the countdown and margin.
		if(place[0] == 1 && place[1] == 4 && place[2] == 7 && place[3] == 10 || 
		   place[0] == 1 && place[1] == 4 && place[2] == 12 && place[3] == 9 || 
		   place[0] == 1 && place[1] == 4 && place[2] == 10 && place[3] == 11 || 
		   place[0] == 1 && place[1] == 4 && place[2] == 8 && place[3] == 9){
			return true;
		}
		return false;
	}

}
