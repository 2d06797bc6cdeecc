/*
 * Runs one turn-based battle, driven by frame counters in Update. setBattle fills
 * gmscript.playerData.enemyData, either from a random roll limited by a size budget or from a
 * fixed list. It then spawns and scales the enemy sprites, attaches companions to team members and
 * applies equipment status bonuses before calling startAction. startAction clears knocked-out
 * characters, rolls loot, detects boss form changes and the end of the battle, then raises every
 * AP until one passes 10000 and makes that character actionchar. Update plays out that turn, the
 * win, loss and escape sequences, the sing icons and the boss transformation, reusing the single
 * count field for each of them.
 */
using UnityEngine;

public class btlScript : MonoBehaviour
{

	/// <summary>
	/// Camera component used for touch detection; it is looked up in Start, so Update relies on
	/// Start having run first.
	/// </summary>
	private telretia2DScript telretia;
	/// <summary>
	/// Shared game manager that holds playerData, the prefabs, the menus and the audio; all battle
	/// state lives in its playerData arrays.
	/// </summary>
	private gmScript gmscript;
	/// <summary>
	/// enemyPrefab is cloned once per enemy slot, enemyWin each time an enemy acts, and resultWin
	/// for both the victory screen and the defeat screen.
	/// </summary>
	public GameObject enemyPrefab;
	public GameObject enemyWin;
	public GameObject resultWin;

	public Sprite[] enemyimg;
	/// <summary>
	/// Element 0 is shown while auto mode is off and element 1 while it is on; startAction also
	/// reads element 0 from the button_auto object's instance.
	/// </summary>
	public Texture[] iconauto;
	/// <summary>
	/// Indexed by a sing value minus one, so sing 1 uses element 0; Update reads sing values 1 to
	/// 9.
	/// </summary>
	public Texture[] iconsing;
	/// <summary>
	/// Element 0 is spawned next to each team member whose job is 9.
	/// </summary>
	public GameObject[] robot;
	/// <summary>
	/// Indexed by a team member's pet number; the matching data record id is "900" followed by that
	/// number.
	/// </summary>
	public GameObject[] pet;
	/// <summary>
	/// Marker shown over the acting character: index 3 when status slot 10 or 11 is set, otherwise
	/// 1 for slot 2, otherwise 2 for slot 6 or 7, otherwise 0.
	/// </summary>
	public GameObject[] markaction;

	/// <summary>
	/// Character whose turn it is, chosen by startAction as the highest AP; Update and actionAttack
	/// both act on it.
	/// </summary>
	public CharData actionchar;
	/// <summary>
	/// When an actor that is not cate 0 has renzoku above 0, it is stored here with isnextchar set,
	/// and the next turn selection takes it regardless of AP. That repeat turn clears the flag, so
	/// the extra turn comes only once per selection.
	/// </summary>
	public CharData nextchar;
	public bool isnextchar;
	/// <summary>
	/// Label of the enemy's chosen action, either the attack text or the skill name, set just after
	/// the enemyWin window is created.
	/// </summary>
	public string action;
	/// <summary>
	/// Gold and experience are added by startAction as each enemy falls, and paid out only when the
	/// victory screen is clicked.
	/// </summary>
	private int getgold;
	private int getexp;
	/// <summary>
	/// Set by startAction at the end of the battle; Update then plays the result sequence on count.
	/// </summary>
	private bool iswin;
	private bool islost;
	/// <summary>
	/// True while Update counts the current turn's phase up to countmax.
	/// </summary>
	private bool iscommand;
	/// <summary>
	/// One-shot guards for the current turn, reset by startAction. Each status effect can fire once
	/// per turn, and firing restarts count at 0.
	/// </summary>
	private bool ismark;
	private bool ispoison;
	private bool issaisei;
	private bool isgenki;
	private bool isiyashi;
	/// <summary>
	/// Frame counter shared by the command, victory, defeat and escape sequences; countmax is the
	/// length of the command phase.
	/// </summary>
	private int count;
	private int countmax;
	private bool isnext;
	/// <summary>
	/// Index into playerData.eventflg that is incremented on victory; -1 means none, and 11 plays
	/// the ending instead of returning to the dungeon.
	/// </summary>
	private int eventflg;
	private bool isescape;
	/// <summary>
	/// Escape chance in percent, stored by actionEscape and checked after 100 frames.
	/// </summary>
	private int successrate;

	/// <summary>
	/// Ten slots of loot gathered as enemies fall; on victory the array becomes the chest contents,
	/// and a drop that finds no free slot is not kept.
	/// </summary>
	private ItemData[] dropitem;
	private bool isauto;
	/// <summary>
	/// Divisor for countmax: 2 in auto mode, which halves each phase, and 1 otherwise.
	/// </summary>
	private int speedhosei;
	private int count_sing;
	/// <summary>
	/// Boss transformation state: bosscount times the transformation, while changecount and
	/// changedirect make the sprite shake left and right every fourth frame.
	/// </summary>
	private bool isbosschange;
	private int bosscount;
	private int changecount;
	private int changedirect;


	/// <summary>
	/// Hands this object to the camera's setScaling in Awake, before any Start runs.
	/// </summary>
	private void Awake(){

		GameObject.Find ("Main Camera").GetComponent<telretia2DScript> ().setScaling (this.gameObject);
	
	}


	/// <summary>
	/// Looks up the camera and manager, switches the window mode to "Btl" and turns auto mode off.
	/// </summary>
	void Start (){

		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		gmscript.windowMode = "Btl";
		gmscript.isauto = false;

	}

	/// <summary>
	/// Sets up a new battle and starts the first turn; fixenemydata null means a random encounter.
	/// gmscript is fetched again here because this can run before Start.
	/// </summary>
	public void setBattle(CharData[] fixenemydata, int eventflg){
		this.eventflg = eventflg;
		getgold = 0;
		getexp = 0;
		// Fresh loot slots and counters for this battle; the rewards gathered by startAction start
		// from zero.
		dropitem = new ItemData[10];
		iswin = false;
		islost = false;
		iscommand = false;
		count = 0;
		isescape = false;
		count_sing = 0;
		isbosschange = false;

		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		// Five enemy slots; code elsewhere scans them and treats null as empty or defeated.
		gmscript.playerData.enemyData = new CharData[5];

		// Width budget for the enemy row: each enemy placed subtracts its size, and whatever is
		// left is later halved to centre the row.
		int size = 20;

		if(fixenemydata == null){
			CharData[] alldata = null;

			// The ijigenboss flag selects variant 1 of the current place's enemy table instead of
			// variant 0.
			if(gmscript.playerData.ijigenboss){
				alldata  = DataBase.getDungeonEnemy( gmscript.playerData.placeData, 1 );
			}else{
				alldata  = DataBase.getDungeonEnemy( gmscript.playerData.placeData, 0 );
			}

			// Slot 0 is always tried; slot i is tried only when a 0 to 9 roll exceeds i plus the
			// herd total so far. For slot 2 with herd 3, only rolls 6 to 9 pass, a 40% chance.
			int herd = 0;
			for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
				bool isset = false;
				if(i == 0 || Random.Range(0, 10) > i + herd){
					// Needs at least 4 units of budget left, then draws random table entries, up
					// to about ten thousand tries, until one fits the remaining size.
					if(size >= 4){
						int count = 0;
						do{

							CharData vsdata = alldata[ Random.Range(0, alldata.Length) ];
							if( vsdata.size <= size ){
								gmscript.playerData.enemyData[i] = vsdata.getClone();
								// In area 50 the level is 46 plus half of ijigenlevel, rounded
								// down, so ijigenlevel 7 gives 49; herd is not added in that area.
								if(gmscript.playerData.placeData[0] == 50){
									gmscript.playerData.enemyData[i].lv = 46 + gmscript.playerData.ijigenlevel / 2;
									gmscript.playerData.enemyData[i].hp = gmscript.playerData.enemyData[i].getMaxHp();
								}else{
									gmscript.playerData.enemyData[i].hp = gmscript.playerData.enemyData[i].getMaxHp();
									herd += gmscript.playerData.enemyData[i].herd;
								}
								size -= vsdata.size;
								isset = true;
							}

							count++;
						}while(!isset && count <= 10000);
					}
				}

				// This keeps the filled slots contiguous from index 0, which the positioning loop
				// relies on when it finds the previous enemy's object.
				if(!isset){ break; }//エネミーをセットできなかったら、それ以下のエネミーもセットしない

			}
		}else{
			// A fixed list is copied by index with null entries skipped, and each size still comes
			// off the budget so the row is centred the same way.
			for(int i = 0; i < fixenemydata.Length; i++){
				CharData data = fixenemydata[i];
				if(data != null){
					gmscript.playerData.enemyData[i] = data.getClone();
					gmscript.playerData.enemyData[i].hp = gmscript.playerData.enemyData[i].getMaxHp();
					size -= data.size;
				}
			}
		}


		for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
			if(gmscript.playerData.enemyData[i] != null){
				GameObject enemy = (GameObject)Instantiate(enemyPrefab);
				enemy.transform.parent = this.gameObject.transform;
				enemy.name = "Enemy" + i;
				gmscript.playerData.enemyData[i].obj = enemy.name;
				Vector3 position = enemy.transform.position;
				// Enemies larger than size 4 are raised by half the excess, using integer
				// division, and then by their own height.
				position.y = -2 + (gmscript.playerData.enemyData[i].size - 4) / 2 + gmscript.playerData.enemyData[i].height;
				if(i == 0){
					// The row spans x from -10 to 10 with the leftover budget split at both ends.
					// Sizes 8 and 6 leave 6, so the first enemy sits at -10+3+4 = -3 and the
					// second at -3+4+3 = 4, filling -7 to 7.
					position.x = -10 + size / 2 + gmscript.playerData.enemyData[i].size / 2;
				}else{
					float x = GameObject.Find("Enemy" + (i - 1)).transform.position.x;
					float size2 = gmscript.playerData.enemyData[i - 1].size / 2f;
					position.x = x + size2 + gmscript.playerData.enemyData[i].size / 2f;
				}
				enemy.transform.position = position;

				// The scale makes the image's longer side equal size times 16 pixels; for example,
				// size 8 with a 128-pixel image gives rate 1.
				int imgy = ((Texture2D)Resources.Load("Images/enemy/" + gmscript.playerData.enemyData[i].img)).height;
				int imgx = ((Texture2D)Resources.Load("Images/enemy/" + gmscript.playerData.enemyData[i].img)).width;
				float rate = 0;
				if(imgy > imgx){
					rate = gmscript.playerData.enemyData[i].size * 16 / (float)imgy ;
				}else{
					rate = gmscript.playerData.enemyData[i].size * 16 / (float)imgx;
				}
				enemy.transform.localScale = new Vector3(rate, rate, 0);
				enemy.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/enemy/" + gmscript.playerData.enemyData[i].img);

				float colscale = 1 + (1 - rate);
				// Dividing by rate cancels the object's scale, so the collider covers size by size
				// in world units.
				Vector2 colsize = new Vector2( gmscript.playerData.enemyData[i].size / rate, gmscript.playerData.enemyData[i].size  / rate);
				enemy.transform.GetComponent<BoxCollider2D>().size = colsize;
				
			}
		}



		// petData mirrors teamData by index: a job 9 member gets a robot, a member with pet above
		// -1 gets that pet, and every other slot is cleared.
		for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
			if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].job == 9){
				GameObject karakuri = (GameObject)Instantiate(robot[0]);
				karakuri.name = "karakuri" + i;
				// The companion stands 2 units to the right of its member at y -6, under the
				// Team(Clone) object.
				Vector3 position = GameObject.Find(gmscript.playerData.teamData[i].obj).transform.position;
				position.x  = position.x + 2;
				position.y = -6;
				karakuri.transform.position = position;
				karakuri.transform.parent = GameObject.Find("Team(Clone)").transform;

				gmscript.playerData.petData[i] = DataBase.getEnemyData("8000").getClone();
				gmscript.playerData.petData[i].obj = karakuri.name;
				// The robot's level follows its member's job level, and it starts with three times
				// its maximum HP.
				gmscript.playerData.petData[i].lv = gmscript.playerData.teamData[i].getJobLv();
				gmscript.playerData.petData[i].setHp( gmscript.playerData.petData[i].getMaxHp() * 3 );

				// Member and companion link to each other through petmaster; the win, loss and
				// escape paths all clear these links and null petData.
				gmscript.playerData.teamData[i].petmaster = gmscript.playerData.petData[i];
				gmscript.playerData.petData[i].petmaster = gmscript.playerData.teamData[i];

			}else if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].pet > -1){
				int no = gmscript.playerData.teamData[i].pet;
				int level = gmscript.playerData.teamData[i].petlv;
				GameObject petobj = (GameObject)Instantiate(pet[no]);
				petobj.name = "pet" + i;
				Vector3 position = GameObject.Find(gmscript.playerData.teamData[i].obj).transform.position;
				position.x  = position.x + 2;
				position.y = -6;
				petobj.transform.position = position;
				petobj.transform.parent = GameObject.Find("Team(Clone)").transform;

				gmscript.playerData.petData[i] = DataBase.getEnemyData("900" + no).getClone();
				gmscript.playerData.petData[i].obj = petobj.name;
				// The pet's level is kept in joblv[0] rather than lv.
				gmscript.playerData.petData[i].joblv[0] = gmscript.playerData.teamData[i].petlv;

				gmscript.playerData.teamData[i].petmaster = gmscript.playerData.petData[i];
				gmscript.playerData.petData[i].petmaster = gmscript.playerData.teamData[i];

			}else{
				gmscript.playerData.petData[i] = null;
			}
		}
		// Everyone on the player's side starts at 0 AP, so the first turn order comes only from
		// the AP ticks in startAction.
		for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
			if(gmscript.playerData.teamData[i] != null){
				gmscript.playerData.teamData[i].ap = 0;
			}
		}
		for(int i = 0; i < gmscript.playerData.petData.Length; i++){
			if(gmscript.playerData.petData[i] != null){
				gmscript.playerData.petData[i].ap = 0;
			}
		}

		//戦闘開始時パッシブスキル発動（仮）
		for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
			// Each equipped item with a status above -1, and each of its non-null modifiers looked
			// up in DataBase, adds 5 to that status slot. The end of each of the member's turns
			// lowers slots from 2 upward by one, so the bonus lasts five of their turns.
			if( gmscript.playerData.teamData[i] != null){
				CharData tc = gmscript.playerData.teamData[i];
				for(int j = 0; j < tc.eq.Length; j++){
					ItemData it = gmscript.playerData.getItemDataId( tc.eq[j] );
					if(it.status > -1){
						tc.status[it.status] += 5;
					}
					for(int k = 0; k < it.modify.Length; k++){
						if(it.modify[k] != null){
							ItemData mo = DataBase.getItemDataId( it.modify[k] );
							if(mo.status > -1){
								tc.status[mo.status] += 5;
							}
						}
					}
				}
			}
		}

		// Runs the first turn selection immediately; the battle then advances through Update.
		startAction();
		gmscript.DebugLog("BattleStart!");
	}

	/// <summary>
	/// The same script runs on the battle object and on the button_auto object, and each block
	/// below checks which object or which phase applies.
	/// </summary>
	void Update () {

		// The auto toggle works only on the button_auto instance, only while commands are
		// accepted, and only when no enemy or list menu is open.
		if ( telretia.getTouchDown(this.gameObject) && gmscript.isCommand 
		    && this.gameObject.name == "button_auto" && GameObject.Find("MenuEnemy(Clone)") == null && GameObject.Find("MenuList(Clone)") == null) {
			gmscript.playSe("touch");
			if (gmscript.isauto) {
				gmscript.isauto = false;
				transform.guiTexture.texture = iconauto [0];
			} else {
				gmscript.isauto = true;
				transform.guiTexture.texture = iconauto [1];

				// If the battle menu is already waiting, turning auto on closes it and attacks the
				// first non-null enemy through the parent's btlScript, so the pending turn still
				// resolves.
				if(GameObject.Find("MenuBattle(Clone)") != null){
					CharData enemydata = null;
					bool is1  = false;
					for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
						if(gmscript.playerData.enemyData[i] != null && !is1){
							enemydata = gmscript.playerData.enemyData[i];
							is1 = true;
						}
					}

					Destroy(GameObject.Find("MenuBattle(Clone)"));
					transform.parent.gameObject.GetComponent<btlScript>().actionAttack(enemydata);
				}
			}
			

		}

		// Victory: count runs to 120 frames, and at frame 90 any post-battle skills are cast.
		if(iswin){
			if(count < 120){
				if(count == 90){

					bool is1 = false;
					CharData yousha = null;
					// Takes the last team member whose job is 3 and whose getStatus(1) is 0, and
					// casts skill 1200 from them with a single null target.
					for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
						if(gmscript.playerData.teamData[i] != null &&
						   gmscript.playerData.teamData[i].getStatus(1) == 0 && gmscript.playerData.teamData[i].job == 3){
							is1 = true;
							yousha = gmscript.playerData.teamData[i];
						}					
					}

					if(is1){
						SkillData useskill = DataBase.getSkillDataId("1200");
						UseSkillData[] useskills = new UseSkillData[]{ new UseSkillData() };
						useskills[0].useskill = useskill;
						useskills[0].user = yousha;
						useskills[0].target = new CharData[]{null};
						GameObject skill = (GameObject)Instantiate(gmscript.skillPrefab);
						skill.GetComponent<useScript>().useSkill(useskills, false);
					}

					// Does the same for job 6 with skill 1500, reusing yousha for the caster.
					bool is2 = false;
					for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
						if(gmscript.playerData.teamData[i] != null &&
						   gmscript.playerData.teamData[i].getStatus(1) == 0 && gmscript.playerData.teamData[i].job == 6){
							is2 = true;
							yousha = gmscript.playerData.teamData[i];
						}					
					}

					if(is2){
						SkillData useskill = DataBase.getSkillDataId("1500");
						UseSkillData[] useskills = new UseSkillData[]{ new UseSkillData() };
						useskills[0].useskill = useskill;
						useskills[0].user = yousha;
						useskills[0].target = new CharData[]{null};
						GameObject skill = (GameObject)Instantiate(gmscript.skillPrefab);
						skill.GetComponent<useScript>().useSkill(useskills, false);
					}
					
				
				}
				count ++;
			}else{
				// The window is built only at exactly 120; the increment to 121 keeps it from
				// being rebuilt while the game waits for a click. Language 0 shows Japanese text
				// and 1 shows English.
				if(count == 120){
					gmscript.isauto = false;

					GameObject result = (GameObject)Instantiate(resultWin);
					if(gmscript.systemData.language == 0){
						result.transform.FindChild("gold").guiText.text = getgold + "G獲得";
						result.transform.FindChild("exp").guiText.text = "経験値" + getexp;
					}
					if(gmscript.systemData.language == 1){
						result.transform.FindChild("gold").guiText.text = getgold + "G was got.";
						result.transform.FindChild("exp").guiText.text = "Experience" + getexp;
					}
					
					
					count ++;
				}

				// A click pays out the rewards and resets the escape counter.
				if(Input.GetMouseButtonDown(0)){
					gmscript.playerData.escapenum = 0;
					int exp = getexp;
					// Every conscious member with job 1 multiplies the value by 1.5 with
					// truncation, so two of them turn 100 into 150 and then 225. Only equipment
					// experience below uses this value; character, job and pet experience add
					// getexp.
					for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
						if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0 && gmscript.playerData.teamData[i].job == 1){
							exp = (int)(exp * 1.5f);	
						}
					}
					for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
						if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0 ){
							CharData team = gmscript.playerData.teamData[i];
							team.charexp += getexp;
							// The 999999 cap applies only once the level, or the job level, has
							// reached 50.
							if(team.getLv() >= 50 && team.charexp > 999999){
								team.charexp = 999999;
							}
							team.jobexp[team.job] += getexp;
							if(team.getJobLv() >= 50 && team.jobexp[team.job] > 999999){
								team.jobexp[team.job] = 999999;
							}
							for(int j = 0; j < team.eq.Length; j++){
								ItemData data = gmscript.playerData.getItemDataId( team.eq[j]);
								// Equipment whose id starts with "0" or "4" gains nothing; any
								// other piece gains experience up to its getNextExp value and
								// stops there.
								if(data.id.Substring(0, 1) != "0" && data.id.Substring(0, 1) != "4"){
									data.exp += exp;
									if(data.exp >= data.getNextExp()){
										data.exp = data.getNextExp();
									}
								}
							}

							// Pets of members who are not job 9 level up while petexp covers petlv
							// squared times 10. For example, petlv 3 with 100 exp spends 90,
							// reaches level 4 and keeps 10, and the next level needs 160.
							if(gmscript.playerData.petData[i] != null && team.job != 9){
								team.petexp += getexp;
								while(team.petexp >= team.petlv * team.petlv * 10){
									team.petexp -= team.petlv * team.petlv * 10;
									team.petlv++;
								}
							}
							
						}
					}
					gmscript.playerData.money += getgold;
					bool ch = false;
					// A chest is built only if at least one loot slot is filled.
					for(int i = 0; i < dropitem.Length; i++){
						if(dropitem[i] != null){
							Debug.Log(i + " " + dropitem[i]);
							ch = true;
						}
					}
					if(ch){
						gmscript.playerData.enemyChest = new ChestData();

						// The chest records the current place, with area 50 replaced by 0 in the
						// first element.
						int imgnum = gmscript.playerData.placeData[0];
						if(gmscript.playerData.placeData[0] == 50){ imgnum = 0; }
						int a = gmscript.playerData.placeData[1];
						int b = gmscript.playerData.placeData[2];
						int c = gmscript.playerData.placeData[3];
						gmscript.playerData.enemyChest.place = new int[]{imgnum, a, b, c};

						// cnt becomes the running index of the current floor counted across every
						// floor of every dungeon before it.
						int cnt = 0;
						int cnt2 = 0;
						for(int i = 0; i < DataBase.dungeonData.Length; i ++){
							for(int j = 0; j < DataBase.dungeonData[i].floorData.Length; j++){
								if(i == gmscript.playerData.placeData[0] && j == gmscript.playerData.placeData[1]){
									cnt = cnt2;
								}
								cnt2 ++;
							}
						}

						// Traps are drawn from 0 up to floor index plus 2, capped at 0 to 15, and
						// a roll of 5 becomes 6. On floor index 2 the range is 0 to 4, so 5 is
						// never drawn there.
						int traphosei = cnt +  3;
						if(traphosei > 16){ traphosei = 16;}

						int[] droptable = DataBase.getDungeonDrop( gmscript.playerData.placeData[0], gmscript.playerData.placeData[1] );

						int trap = Random.Range(0,  traphosei);
						if(trap == 5){ trap = 6;}
						gmscript.playerData.enemyChest.trap = trap;
						// The trap level comes from element 3 of the floor's drop table, or is 300
						// in area 50.
						gmscript.playerData.enemyChest.traplv = droptable[3];
						if(gmscript.playerData.placeData[0] == 50){
							gmscript.playerData.enemyChest.traplv = 300;
						}
						// The chest takes the dropitem array itself as its items.
						gmscript.playerData.enemyChest.itemdata = dropitem;
						Debug.Log("ドロップアイテムあり");
					}

					for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
						if(gmscript.playerData.teamData[i] != null){
							gmscript.playerData.teamData[i].petmaster = null;
						}
					}
					for(int i = 0; i < gmscript.playerData.petData.Length; i++){
						if(gmscript.playerData.petData[i] != null){
							gmscript.playerData.petData[i] = null;
						}
					}
					// Positive slots from 2 upward are zeroed, except slots 3, 4, 5, 7, 9, 11 and
					// 13, which keep their remaining counts after the battle.
					for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
						if(gmscript.playerData.teamData[i] != null ){
							gmscript.playerData.teamData[i].sing = 0;
							//戦闘終了時のパッシブ解除
							for(int j = 2; j < gmscript.playerData.teamData[i].status.Length; j++){
								if(gmscript.playerData.teamData[i].getStatus(j) > 0 &&
								   j != 3 && j != 4 && j != 5 && j != 7 && j != 9 && j != 11 && j != 13){
									gmscript.playerData.teamData[i].setStatus(j, 0);
								}
							}
							gmscript.playerData.teamData[i].sing = 0;
						}
					}
					if(eventflg > -1){
						gmscript.playerData.eventflg[eventflg] ++;
					}
					// In area 50, winning at a level that is a multiple of 5 and equal to the
					// maximum level clears ijigenbosschar.
					if(gmscript.playerData.placeData[0] == 50){
						if(gmscript.playerData.ijigenlevel %5 == 0 && gmscript.playerData.ijigenlevel >= gmscript.playerData.ijigenmaxlevel 
						   && gmscript.playerData.ijigenmaxlevel == gmscript.playerData.ijigenlevel){
							gmscript.playerData.ijigenbosschar = null;
						}
					}
					gmscript.windowMode = "Dgn";
					// Event 11 destroys the battle, result and dungeon screens and plays the
					// ending; any other battle shifts back to the dungeon and team screens.
					if( eventflg == 11 ){
						gmscript.isCommand = false;
						GameObject ending = (GameObject)Instantiate(gmscript.endingPrefab);
						gmscript.stopBGM();
						Destroy(GameObject.Find("Battle(Clone)"));
						Destroy(GameObject.Find("ResultWindow(Clone)"));
						Destroy(GameObject.Find("Dungeon(Clone)"));

					}else{
						gmscript.ShiftScreen(new GameObject[]{GameObject.Find("Dungeon(Clone)"), GameObject.Find("Team(Clone)")}, 30, 
						                     new GameObject[]{gmscript.dungeonPrefab, gmscript.teamPrefab},20, null,
						                     new GameObject[]{gmscript.menuDungeon[gmscript.systemData.buttontype]}, 0, null,
						                     new GameObject[]{GameObject.Find("Battle(Clone)"), GameObject.Find("ResultWindow(Clone)")}, false, true);
					}

				}
			}

		}

		// Defeat: waits 120 frames, then shows the result once, plays the defeat music, resets the
		// place to -1 and clears companions.
		if(islost){
			if(count < 120){
				count ++;
			}else{
				if(count == 120){
					gmscript.isauto = false;
					GameObject result = (GameObject)Instantiate(resultWin);
					gmscript.playBGM("defeated", true);

					gmscript.playerData.placeData = new int[]{-1, 0, 0, 0};
					for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
						if(gmscript.playerData.teamData[i] != null){
							gmscript.playerData.teamData[i].petmaster = null;
						}
					}
					for(int i = 0; i < gmscript.playerData.petData.Length; i++){
						if(gmscript.playerData.petData[i] != null){
							gmscript.playerData.petData[i] = null;
						}
					}
					if(gmscript.systemData.language == 0){
						result.transform.FindChild("defeated").guiText.text = "全員が気絶してしまった";
					}
					if(gmscript.systemData.language == 1){
						result.transform.FindChild("defeated").guiText.text = "Your team was defeated.";
					}
					count ++;
				}

				// The click revives every member with status[1] 0 and 1 HP, deletes every item
				// whose jg is 0, re-sorts the bag and returns to town. Drops are given jg 0 when
				// stored, and the boss ticket is given jg 1.
				if(Input.GetMouseButtonDown(0)){
					for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
						if(gmscript.playerData.teamData[i]!= null){
							gmscript.playerData.teamData[i].status[1] = 0;
							gmscript.playerData.teamData[i].hp = 1;
						}
					}
					for(int i = 0; i < gmscript.playerData.itemData.Length; i++){
						if(gmscript.playerData.itemData[i] != null && gmscript.playerData.itemData[i].jg == 0){
							gmscript.playerData.delItemData(gmscript.playerData.itemData[i].bag);
						}
					}
					gmscript.sortItemData(gmscript.playerData.itemData);
					gmscript.windowMode = "Twn";
					gmscript.ShiftScreen(new GameObject[]{GameObject.Find("Dungeon(Clone)"), GameObject.Find("Team(Clone)")}, 30, 
					                     new GameObject[]{gmscript.townPrefab},20, "town",
					                     new GameObject[]{gmscript.menuTown}, 0, null,
					                     new GameObject[]{GameObject.Find("Battle(Clone)"), GameObject.Find("ResultWindow(Clone)")}, false, true);
				}

			}
		}



		// Turn phase: the trigger frame is countmax/1.5 for cate 0 and countmax/2 otherwise. With
		// cate 0 and countmax 80 that is frame 53, or frame 26 in auto mode, where countmax is 40.
		if(iscommand){
			if(count < countmax){
				if(!ismark){
					// A player's marker appears only in auto mode; otherwise obj stays null and
					// ismark stays false.
					if(actionchar.cate == 0 && count == (int)(countmax / 1.5)){
						GameObject obj = null;
						if(gmscript.isauto){
							if(actionchar.getStatus(10) != 0 || actionchar.getStatus(11) != 0){
								obj = (GameObject)Instantiate(markaction[3]);
							}else if(actionchar.getStatus(2) != 0){
								obj = (GameObject)Instantiate(markaction[1]);
							}else if(actionchar.getStatus(6) != 0 || actionchar.getStatus(7) != 0){
								obj = (GameObject)Instantiate(markaction[2]);
							}else{
								obj = (GameObject)Instantiate(markaction[0]);
							}
						}

						if(obj != null){
							Vector3 pos1 = GameObject.Find( actionchar.obj ).transform.position;
							Vector3 pos2 = new Vector3(pos1.x, pos1.y + 2, 0);
							obj.transform.position = pos2;
							ismark = true;
						}
					}

					if(actionchar.cate == 1 && count == countmax /2){
						GameObject obj = null;
						if(actionchar.getStatus(10) != 0 || actionchar.getStatus(11) != 0){
							obj = (GameObject)Instantiate(markaction[3]);
						}else if(actionchar.getStatus(2) != 0){
							obj = (GameObject)Instantiate(markaction[1]);
						}else if(actionchar.getStatus(6) != 0 || actionchar.getStatus(7) != 0){
							obj = (GameObject)Instantiate(markaction[2]);
						}else{
							obj = (GameObject)Instantiate(markaction[0]);
						}
						Vector3 pos1 = GameObject.Find( actionchar.obj ).transform.position;
						// An enemy's marker sits half its size above its position but no higher
						// than y 8.
						float y1 = pos1.y + actionchar.size /2;
						if(y1 > 8){ y1 = 8;}
						Vector3 pos2 = new Vector3(pos1.x, y1, 0);
						obj.transform.position = pos2;
						ismark = true;
					}
					if(actionchar.cate == 2 && count == countmax / 2){
						GameObject obj = null;
						if(actionchar.getStatus(10) != 0 || actionchar.getStatus(11) != 0){
							obj = (GameObject)Instantiate(markaction[3]);
						}else if(actionchar.getStatus(2) != 0){
							obj = (GameObject)Instantiate(markaction[1]);
						}else if(actionchar.getStatus(6) != 0 || actionchar.getStatus(7) != 0){
							obj = (GameObject)Instantiate(markaction[2]);
						}else{
							obj = (GameObject)Instantiate(markaction[0]);
						}
						Vector3 pos1 = GameObject.Find( actionchar.obj ).transform.position;
						Vector3 pos2 = new Vector3(pos1.x, pos1.y + 1, 0);
						obj.transform.position = pos2;
						ismark = true;
					}
				}


				// Each status effect below fires once per turn at the trigger frame and resets
				// count to 0, so the phase replays before the next effect or the action. Cate 0
				// with countmax 70 and both effects runs about 46+46+70 frames.
				if((actionchar.cate == 0 && count == (int)(countmax / 1.5)) || ( actionchar.cate > 0 && count == countmax / 2)){
					if(!ispoison){
						// Among slots 3, 4 and 5, the highest set slot decides the skill because
						// each later assignment overwrites the earlier one.
						if(actionchar.getStatus(3) != 0 || actionchar.getStatus(4) != 0 || actionchar.getStatus(5) != 0){
							string id = null;
							if(actionchar.getStatus(3) != 0){ id = "0901"; }
							if(actionchar.getStatus(4) != 0){ id = "0902"; }
							if(actionchar.getStatus(5) != 0){ id = "0903"; }
							SkillData useskill = DataBase.getSkillDataId(id);
							UseSkillData[] useskills = new UseSkillData[]{ new UseSkillData() };
							useskills[0].useskill = useskill;
							useskills[0].user = actionchar;
							useskills[0].target = new CharData[]{actionchar};
							GameObject skill = (GameObject)Instantiate(gmscript.skillPrefab);
							skill.GetComponent<useScript>().useSkill(useskills, false);
							ispoison = true;
							count = 0;
						}
					}

				}

				if((actionchar.cate == 0 && count == (int)(countmax / 1.5)) || ( actionchar.cate > 0 && count == countmax / 2)){
					if(!issaisei){
						// Slot 50 takes priority over 49, and 49 over 48.
						if(actionchar.getStatus(48) != 0 || actionchar.getStatus(49) != 0 || actionchar.getStatus(50) != 0){
							string id = null;
							if(actionchar.getStatus(50) != 0){ id = "0906"; }
							else if(actionchar.getStatus(49) != 0){ id = "0905"; }
							else if(actionchar.getStatus(48) != 0){ id = "0904"; }
							SkillData useskill = DataBase.getSkillDataId(id);
							UseSkillData[] useskills = new UseSkillData[]{ new UseSkillData() };
							useskills[0].useskill = useskill;
							useskills[0].user = actionchar;
							useskills[0].target = new CharData[]{actionchar};
							GameObject skill = (GameObject)Instantiate(gmscript.skillPrefab);
							skill.GetComponent<useScript>().useSkill(useskills, false);
							issaisei = true;
							count = 0;
						}
					}
					
				}

				if((actionchar.cate == 0 && count == (int)(countmax / 1.5)) || ( actionchar.cate > 0 && count == countmax / 2)){
					if(!isgenki){

						// Singing 8 wins over 7, and 7 over 6, by overwriting.
						if(actionchar.getSinging(6) || actionchar.getSinging(7) || actionchar.getSinging(8)){
							string id = null;
							if(actionchar.getSinging(6)){ id = "0907"; }
							if(actionchar.getSinging(7)){ id = "0908"; }
							if(actionchar.getSinging(8)){ id = "0909"; }
							SkillData useskill = DataBase.getSkillDataId(id);
							UseSkillData[] useskills = new UseSkillData[]{ new UseSkillData() };
							useskills[0].useskill = useskill;
							useskills[0].user = actionchar;
							useskills[0].target = new CharData[]{actionchar};
							GameObject skill = (GameObject)Instantiate(gmscript.skillPrefab);
							skill.GetComponent<useScript>().useSkill(useskills, false);
							isgenki = true;
							count = 0;
						}
					}
				}
				
				if((actionchar.cate == 0 && count == (int)(countmax / 1.5)) || ( actionchar.cate > 0 && count == countmax / 2)){
					// Singing 9 fires its own effect, so it can run after one of the effects above
					// in a later pass.
					if(!isiyashi && actionchar.getSinging(9) ){
						string id = "0910";
						SkillData useskill = DataBase.getSkillDataId(id);
						UseSkillData[] useskills = new UseSkillData[]{ new UseSkillData() };
						useskills[0].useskill = useskill;
						useskills[0].user = actionchar;
						useskills[0].target = new CharData[]{actionchar};
						GameObject skill = (GameObject)Instantiate(gmscript.skillPrefab);
						skill.GetComponent<useScript>().useSkill(useskills, false);
						isiyashi = true;
						count = 0;
					}
				}

				count ++;

			}else{
				// At the end of the phase singing stops, and every positive slot from 2 upward
				// drops by one, so durations count the owner's turns.
				actionchar.sing = 0;
				for(int i = 2; i < actionchar.status.Length; i++){
					if(actionchar.status[i] > 0 ){
						actionchar.status[i] --;
					}
				}

				// With slot 2, 6 or 7 set, the character does nothing and startAction picks the
				// next actor at once. Otherwise the phase ends after acting, and this branch does
				// not call startAction.
				if(actionchar.getStatus(2) == 0 && actionchar.getStatus(6) == 0 && actionchar.getStatus(7) == 0 ){
					if(actionchar.cate == 0){
						// A player with slots 10 and 11 clear either auto-attacks the first enemy
						// or opens the battle menu for selectcharid; with either slot set, the
						// player attacks a random character from getAllCharData.
						if(actionchar.getStatus(10) == 0 && actionchar.getStatus(11) == 0){
							if(gmscript.isauto){
								CharData enemydata = null;
								for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
									if(gmscript.playerData.enemyData[i] != null){
										enemydata = gmscript.playerData.enemyData[i];
										break;
									}
								}
								GameObject.Find("Battle(Clone)").GetComponent<btlScript>().actionAttack(enemydata);
							}else{
								gmscript.selectcharid = "" + actionchar.id;
								GameObject menubattle = (GameObject)Instantiate(gmscript.menuBattle[gmscript.systemData.buttontype]);
							}
						}else{
							CharData[] allchar = gmscript.getAllCharData();
							CharData thetarget = allchar[ Random.Range(0, allchar.Length) ];
							GameObject.Find("Battle(Clone)").GetComponent<btlScript>().actionAttack(thetarget);
						}

					}
					// Targets are counted first, then filled: conscious members and all pets, plus
					// the enemies when slot 10 or 11 is set.
					if(actionchar.cate == 1){
						int target = 0;
						for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
							if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0){
								target ++;
							}
						}
						for(int i = 0; i < gmscript.playerData.petData.Length; i++){
							if(gmscript.playerData.petData[i] != null){
								target ++;
							}
						}
						if(actionchar.getStatus(10) != 0 || actionchar.getStatus(11) != 0){
							for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
								if(gmscript.playerData.enemyData[i] != null){
									target ++;
								}
							}
						}

						CharData[] targetdata = new CharData[target];
						target = 0;
						for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
							if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0){
								targetdata[target] = gmscript.playerData.teamData[i];
								target ++;
							}
						}
						for(int i = 0; i < gmscript.playerData.petData.Length; i++){
							if(gmscript.playerData.petData[i] != null){
								targetdata[target] = gmscript.playerData.petData[i];
								target ++;
							}
						}
						if(actionchar.getStatus(10) != 0 || actionchar.getStatus(11) != 0){
							for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
								if(gmscript.playerData.enemyData[i] != null){
									targetdata[target] = gmscript.playerData.enemyData[i];
									target ++;
								}
							}
						}

						//おとり判定
						CharData[] otori;
						// Characters with slot 51 set draw the attack: those in pos 0, or those in
						// pos 1 when pos 0 is empty. Without any, the target row is front, with a
						// 1-in-5 chance of middle when both rows are occupied, then middle alone,
						// otherwise 9.
						int otorinum = 0;
						bool frontdance = false;
						bool middledance = false;
						for(int i = 0; i < targetdata.Length; i++){
							if(targetdata[i] != null && targetdata[i].pos == 0){ frontdance = true; }
							if(targetdata[i] != null && targetdata[i].pos == 1){ middledance = true; }
						}
						for(int i = 0; i < targetdata.Length; i++){
							if(targetdata[i] != null && targetdata[i].getStatus(51) != 0){
								if(targetdata[i].pos == 0){ otorinum ++; }
								if(targetdata[i].pos == 1 && !frontdance){ otorinum ++; }
							}
						}
						if(otorinum > 0){
							otori = new CharData[otorinum];
							otorinum = 0;
							for(int i = 0; i < targetdata.Length; i++){
								if(targetdata[i] != null && targetdata[i].getStatus(51) != 0){
									if(targetdata[i].pos == 0){ 
										otori[otorinum] = targetdata[i];
										otorinum ++;
									}
									if(targetdata[i].pos == 1 && !frontdance){
										otori[otorinum] = targetdata[i];
										otorinum ++;
									}
								}
							}
						}else{
							otorinum = 0;
							int targetpos = 9;
							if(frontdance){
								if(middledance){
									if(Random.Range(0, 5) == 0){
										targetpos = 1;
									}else{
										targetpos = 0;
									}
								}
							}
							if(frontdance && !middledance){
								targetpos = 0;
							}
							if(!frontdance){
								if(middledance){
									targetpos = 1;
								}
							}

							for(int i = 0; i < targetdata.Length; i++){
								if(targetdata[i] != null && targetdata[i].pos == targetpos ){
									otorinum ++;
								}
							}
							otori = new CharData[otorinum];
							otorinum = 0;
							for(int i = 0; i < targetdata.Length; i++){
								if(targetdata[i] != null && targetdata[i].pos == targetpos){ 
									otori[otorinum] = targetdata[i];
									otorinum ++;
								}
							}

						}

						// The HP band picks the weights: above half uses rateskill1, between a
						// quarter and a half uses rateskill2, and below a quarter uses rateskill3.
						// HP of exactly half or exactly a quarter keeps rateskill1.
						if(actionchar.getStatus(10) == 0 && actionchar.getStatus(11) == 0){
							

							//スキル選択
							string skillid = "0000";

							int[] rateskill = actionchar.rateskill1;
							if( actionchar.getHp() > actionchar.getMaxHp() / 2 ){
								rateskill = actionchar.rateskill1;
							}else if( actionchar.getHp() < actionchar.getMaxHp() / 2 && actionchar.getHp() > actionchar.getMaxHp() / 4 ){
								rateskill = actionchar.rateskill2;
							}else if( actionchar.getHp() < actionchar.getMaxHp() / 4 ){
								rateskill = actionchar.rateskill3;
							}
							// A 0 to 99 roll walks the positive weights, adding each to rate3.
							// With weights 30 and 50, a roll of 45 passes 30 and lies below 80, so
							// setskill[1] is picked. A roll matching no band leaves "0000", a
							// normal attack. Picking the previous skill again restarts the roll.
							int rate2 = Random.Range(0, 100);
							int rate3 = 0;
							for(int i = 0; i < rateskill.Length; i++){
								if(rateskill[i] > 0){
									if(rate2 > rate3 && rate2 < rateskill[i] + rate3){
										if(actionchar.setskill[i] != actionchar.preskill ){
											skillid = actionchar.setskill[i];
											break;
										}else{
											i = -1;
											rate2 = Random.Range(0, 100);
											rate3 = 0;
										}
									}else{
										rate3 += rateskill[i];
									}
								}
							}

							// Slot 8 or 9 forces a normal attack.
							if(actionchar.getStatus(8) != 0 || actionchar.getStatus(9) != 0){
								skillid = "0000";
								actionchar.preskill = skillid;
							}
							if(skillid == "0000"){
								actionchar.preskill = skillid;
								// The target is a random entry from the decoy or row list.
								CharData thetarget = otori[Random.Range(0, otori.Length)];
								GameObject msg = (GameObject)Instantiate(enemyWin);
								action = DataBaseText.getText("attack", gmscript.systemData.language);	
								actionAttack(thetarget);
							}else{
								actionchar.preskill = skillid;
								GameObject msg = (GameObject)Instantiate(enemyWin);
								action = DataBase.getSkillDataId(skillid).name[gmscript.systemData.language];	
								SkillData useskill = DataBase.getSkillDataId(skillid);
								CharData userchar = actionchar;
								CharData[] targetchar = new CharData[]{ otori[Random.Range(0, otori.Length)] };
								// The skill goes through gmscript.useSkill with one random target
								// from that list.
								gmscript.useSkill( useskill, userchar, targetchar, null);
							}
						}else{
							CharData[] allchar = gmscript.getAllCharData();
							CharData thetarget = allchar[ Random.Range(0, allchar.Length) ];
							GameObject.Find("Battle(Clone)").GetComponent<btlScript>().actionAttack(thetarget);
						}
						
					}
					// cate 2 targets only enemyData, rolls weights the same way without the repeat
					// check, and casts through useScript with criticalrate 0.
					if(actionchar.cate == 2){
						int target = 0;
						for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
							if(gmscript.playerData.enemyData[i] != null){
								target ++;
							}
						}
						CharData[] targetdata = new CharData[target];
						target = 0;
						for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
							if(gmscript.playerData.enemyData[i] != null){
								targetdata[target] = gmscript.playerData.enemyData[i];
								target ++;
							}
						}
						if(actionchar.getStatus(10) == 0 && actionchar.getStatus(11) == 0){
							

							//スキル選択
							string skillid = "0000";

							int[] rateskill = actionchar.rateskill1;
							if( actionchar.getHp() > actionchar.getMaxHp() / 2 ){
								rateskill = actionchar.rateskill1;
							}else if( actionchar.getHp() < actionchar.getMaxHp() / 2 && actionchar.getHp() > actionchar.getMaxHp() / 4 ){
								rateskill = actionchar.rateskill2;
							}else if( actionchar.getHp() < actionchar.getMaxHp() / 4 ){
								rateskill = actionchar.rateskill3;
							}
							int rate2 = Random.Range(0, 100);
							int rate3 = 0;
							for(int i = 0; i < rateskill.Length; i++){
								if(rateskill[i] > 0){
									if(rate2 > rate3 && rate2 < rateskill[i] + rate3){
										skillid = actionchar.setskill[i];
										break;
									}else{
										rate3 += rateskill[i];
									}
								}
							}

							if(actionchar.getStatus(8) != 0 || actionchar.getStatus(9) != 0){
								skillid = "0000";
							}
							if(skillid == "0000"){
								CharData thetarget = targetdata[ Random.Range(0, targetdata.Length) ];
								GameObject msg = (GameObject)Instantiate(enemyWin);
								action = DataBaseText.getText("attack", gmscript.systemData.language);	
								actionAttack(thetarget);
							}else{
								GameObject msg = (GameObject)Instantiate(enemyWin);
								action = DataBase.getSkillDataId(skillid).name[gmscript.systemData.language];	
								UseSkillData[] useskills = new UseSkillData[1];
								CharData akuma = targetdata[ Random.Range(0, targetdata.Length) ];
								useskills[0] = new UseSkillData();
								useskills[0].useskill = DataBase.getSkillDataId(skillid);
								useskills[0].user = actionchar;
								useskills[0].target = new CharData[]{akuma};
								useskills[0].criticalrate = 0;
								GameObject skill = (GameObject)Instantiate(gmscript.skillPrefab);
								skill.GetComponent<useScript>().useSkill(useskills, true);
							}
						}else{
							CharData[] allchar = gmscript.getAllCharData();
							CharData thetarget = allchar[ Random.Range(0, allchar.Length) ];
							GameObject.Find("Battle(Clone)").GetComponent<btlScript>().actionAttack(thetarget);
						}
					}
					// Marks the phase done; count restarts for whatever phase runs next.
					iscommand = false;
					count = 0;
				}else{
					startAction();
				}


			}
		}

		// Escape resolves after 100 frames. It fails when any remaining enemy has escape 0, or
		// when the 0 to 99 roll exceeds successrate, so a rate of 60 succeeds on 61 rolls out of
		// 100.
		if(isescape){
			if(count > 100){

				bool is1 = false;
				for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
					if(gmscript.playerData.enemyData[i] != null && gmscript.playerData.enemyData[i].escape == 0){
						is1 = true;
					}
				}

				if ( Random.Range(0, 100) > successrate || is1) {
					gmscript.playSe("ng");
					// On failure the four walkers are turned and the next turn begins.
					GameObject.Find("WalkChar0").GetComponent<walkScript>().turnWalk(0);
					GameObject.Find("WalkChar1").GetComponent<walkScript>().turnWalk(0);
					GameObject.Find("WalkChar2").GetComponent<walkScript>().turnWalk(0);
					GameObject.Find("WalkChar3").GetComponent<walkScript>().turnWalk(0);
					startAction();
				} else {
					for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
						if(gmscript.playerData.teamData[i] != null){
							gmscript.playerData.teamData[i].petmaster = null;
						}
					}
					for(int i = 0; i < gmscript.playerData.petData.Length; i++){
						if(gmscript.playerData.petData[i] != null){
							gmscript.playerData.petData[i] = null;
						}
					}
					// On success the passive release matches the victory path, escapenum goes up
					// and the screens shift back to the dungeon.
					for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
						if(gmscript.playerData.teamData[i] != null ){
							gmscript.playerData.teamData[i].sing = 0;
							//戦闘終了時のパッシブ解除
							for(int j = 2; j < gmscript.playerData.teamData[i].status.Length; j++){
								if(gmscript.playerData.teamData[i].getStatus(j) > 0 &&
								   j != 3 && j != 4 && j != 5 && j != 7 && j != 9 && j != 11 && j != 13){
									gmscript.playerData.teamData[i].setStatus(j, 0);
								}
							}
						}
					}
					gmscript.playerData.escapenum ++;

					gmscript.windowMode = "Dgn";
					gmscript.ShiftScreen(new GameObject[]{this.gameObject, GameObject.Find("Dungeon(Clone)"), GameObject.Find("Team(Clone)")}, 30, 
					                     new GameObject[]{gmscript.dungeonPrefab, gmscript.teamPrefab},20, null,
					                     new GameObject[]{gmscript.menuDungeon[gmscript.systemData.buttontype]}, 0, null,
					                     new GameObject[]{GameObject.Find("TeamInfo"), GameObject.Find("button_auto")}, false, true);
				}
				isescape = false;
				count = 0;
			}else{
				count ++;
			}
		}
		// For each sing value 1 to 9 held by any member, the next icon slot shows
		// iconsing[value-1], and the rest of the four slots are cleared. Members singing 3 and 7
		// fill slots 0 and 1 with elements 2 and 6.
		if(this.gameObject.name == "Battle(Clone)"){
			int iconno = 0;
			for(int i = 1; i < 10; i++){
				for(int j = 0; j < gmscript.playerData.teamData.Length; j++){
					if(gmscript.playerData.teamData[j] != null && gmscript.playerData.teamData[j].sing == i){
						transform.FindChild("icon_sing" + iconno).gameObject.guiTexture.texture = iconsing[i - 1];
						iconno ++;
						break;
					}
				}
			}
			for(int i = iconno; i < 4; i++){
				GameObject.Find("icon_sing" + i ).guiTexture.texture = null;
			}
		}

		// Boss transformation: after bosscount passes 200, enemy 0 becomes its next form, 0213 to
		// 0215 to 0216 to 0217. The 0216 step starts at -100, so it waits 301 frames and also
		// swaps the background and music.
		if(isbosschange){
			if(bosscount > 200){
				string oid = gmscript.playerData.enemyData[0].obj;
				GameObject enemy = GameObject.Find(oid);


				if(gmscript.playerData.enemyData[0].id == "0213"){
					gmscript.playerData.enemyData[0] = DataBase.getEnemyData("0215");
				}else if(gmscript.playerData.enemyData[0].id == "0215"){
					gmscript.playerData.enemyData[0] = DataBase.getEnemyData("0216");
				}else if(gmscript.playerData.enemyData[0].id == "0216"){
					GameObject.Find("Dungeon(Clone)").GetComponent<SpriteRenderer>().sprite 
					= GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>().backImage[5];
					gmscript.playSe("bossvoice");
					gmscript.playBGM("battle_last2", true);
					gmscript.playerData.enemyData[0] = DataBase.getEnemyData("0217");
				}
				
				// The new form starts with full HP and 0 AP and takes over the old form's scene
				// object name.
				gmscript.playerData.enemyData[0].hp = gmscript.playerData.enemyData[0].getMaxHp();
				gmscript.playerData.enemyData[0].ap = 0;
				gmscript.playerData.enemyData[0].obj = oid;

				int imgy = ((Texture2D)Resources.Load("Images/enemy/" + gmscript.playerData.enemyData[0].img)).height;
				int imgx = ((Texture2D)Resources.Load("Images/enemy/" + gmscript.playerData.enemyData[0].img)).width;
				float rate = 0;
				if(imgy > imgx){
					rate = gmscript.playerData.enemyData[0].size * 16 / (float)imgy ;
				}else{
					rate = gmscript.playerData.enemyData[0].size * 16 / (float)imgx;
				}

				Vector3 pos = enemy.transform.position;
				pos.x = 0;
				pos.y = -2 + (gmscript.playerData.enemyData[0].size - 4) / 2 + gmscript.playerData.enemyData[0].height;
				enemy.transform.position = pos;

				enemy.transform.localScale = new Vector3(rate, rate, 0);
				enemy.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/enemy/" + gmscript.playerData.enemyData[0].img);

				float colscale = 1 + (1 - rate);
				// Here the collider is size times 1 plus (1 minus rate); for example, rate 0.5
				// gives 1.5 times size.
				Vector2 colsize = new Vector2( gmscript.playerData.enemyData[0].size * colscale, gmscript.playerData.enemyData[0].size * colscale);
				enemy.transform.GetComponent<BoxCollider2D>().size = colsize;
					
				isbosschange = false;
				bosscount = 0;

				startAction();
			}else{
				// Until then, every fourth frame moves the sprite to x -0.5 or 0.5 alternately.
				if(changecount == 3){
					string oid = gmscript.playerData.enemyData[0].obj;
					GameObject enemy = GameObject.Find(oid);
					
					if(changedirect == 0){
						Vector3 pos = enemy.transform.position;
						pos.x = -0.5f;
						enemy.transform.position = pos;
						changedirect = 1;
					}else{
						Vector3 pos = enemy.transform.position;
						pos.x = 0.5f;
						enemy.transform.position = pos;
						changedirect = 0;
					}

					changecount = 0;
				}else{
					changecount ++;
				}

				bosscount ++;
			}
		}
	}

	/// <summary>
	/// Settles the results of the last action and picks the next actor. It loops AP ticks until
	/// someone passes 10000, and returns early on defeat, victory or a boss change.
	/// </summary>
	public void startAction(){
		ismark = false;
		ispoison = false;
		issaisei = false;
		isgenki = false;
		isiyashi = false;
		while(true){
			for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
				// A member at 0 HP whose status[1] is still 0 has positive slots cleared, singing
				// stopped, AP zeroed and walking stopped. status[1] becomes -1 so this branch does
				// not run again for them.
				if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getHp() == 0 
				   && gmscript.playerData.teamData[i].status[1] == 0){
					for(int j = 2; j < gmscript.playerData.teamData[i].status.Length; j++){
						if(gmscript.playerData.teamData[i].status[j] > 0){
							gmscript.playerData.teamData[i].status[j] = 0;
						}
					}
					gmscript.playerData.teamData[i].sing = 0;
					gmscript.playerData.teamData[i].status[1] = -1;
					gmscript.playerData.teamData[i].ap = 0;
					GameObject.Find( gmscript.playerData.teamData[i].obj ).GetComponent<walkScript>().setSpeed(0);
					GameObject.Find("TeamInfo").GetComponent<teaminfoScript>().updataTeaminfo();
				}
			}
			// A fallen companion loses its image and its petData slot.
			for(int i = 0; i < gmscript.playerData.petData.Length; i++){
				if(gmscript.playerData.petData[i] != null && gmscript.playerData.petData[i].getHp() == 0){
					GameObject.Find( gmscript.playerData.petData[i].obj ).GetComponent<enemyScript>().delImage();
					gmscript.playerData.petData[i] = null;
				}
			}
			for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
				if(gmscript.playerData.enemyData[i] != null && gmscript.playerData.enemyData[i].getHp() == 0 ){
					// The boss forms 0213, 0215 and 0216 are not removed at 0 HP. Auto mode goes
					// off, the transformation starts, and the early return skips the end checks
					// until Update finishes the change.
					if( gmscript.playerData.enemyData[i].id == "0213" ||  gmscript.playerData.enemyData[i].id == "0215"
					    || gmscript.playerData.enemyData[i].id == "0216"){
						gmscript.isauto = false;
						GameObject.Find("button_auto").transform.guiTexture.texture 
							= GameObject.Find("button_auto").GetComponent<btlScript>().iconauto[0];

						if(gmscript.playerData.enemyData[i].id == "0216"){
							gmscript.stopBGM();
							bosscount = -100;
						}else{
							bosscount = 0;
						}
						changecount = 0;
						changedirect = 0;
						isbosschange = true;
						return;
					}else{
						// An ordinary enemy is removed, adds its gold and experience, and rolls
						// loot.
						GameObject.Find( gmscript.playerData.enemyData[i].obj ).GetComponent<enemyScript>().delImage();
						getgold += gmscript.playerData.enemyData[i].getGold();
						getexp += gmscript.playerData.enemyData[i].getExp();
						//ドロップテーブル計算
						int[] droptable = DataBase.getDungeonDrop( gmscript.playerData.placeData[0], gmscript.playerData.placeData[1] );
						string[] raredroptable = DataBase.getDungeonRareDrop( gmscript.playerData.placeData[0], gmscript.playerData.placeData[1] );
						// This single roll is used for both the rare check and the normal drop
						// check.
						int rand = Random.Range(0, 100);
						ItemData drop = null;
						bool isboss = false;
						bool israre = false;
						//	レアアイテムかどうか？
						if(gmscript.playerData.enemyData[i].drop[1] != "" || raredroptable.Length > 0){
							if( rand < gmscript.getRareDroprate() ){
								Debug.Log("レア");
								if( gmscript.playerData.enemyData[i].drop[0] != "" || gmscript.playerData.enemyData[i].drop[1] != "" ){
									if(gmscript.playerData.enemyData[i].drop[1] == ""){
										drop = DataBase.getItemDataId( gmscript.playerData.enemyData[i].drop[0] ).getClone() ;
									}else{
										drop = DataBase.getItemDataId( gmscript.playerData.enemyData[i].drop[1] ).getClone() ;
									}
								}else{
									drop = DataBase.getItemDataId( raredroptable[Random.Range(0, raredroptable.Length)] ).getClone() ;
								}
								israre = true;
							}
						}

						//	固定アイテムがあるか？	
						if(!israre && gmscript.playerData.enemyData[i].drop[0] != "" ){
							drop = DataBase.getItemDataId( gmscript.playerData.enemyData[i].drop[0] ).getClone() ;
						}else if(!israre && (rand < gmscript.getDroprate() || gmscript.playerData.enemyData[i].boss != 0) ){
							//	通常ドロップ
							int iteml1 = droptable[1];
							if( gmscript.playerData.enemyData[i].boss != 0 ){
								//	ボスのときはレア3以上
								iteml1 = 7;
								isboss = true;
							}
							int iteml2 = Random.Range(droptable[1], droptable[2]);
							if(gmscript.playerData.placeData[0] == 50){
								//	時限は特殊仕様
								iteml2 = Random.Range(7, 12 + gmscript.playerData.ijigenlevel);
							}
							int length1 = 0;
							// Two passes over DataBase.itemData count and then collect the
							// droppable items in the band, and one of them is cloned at random.
							for(int j = 0; j < DataBase.itemData.Length; j++){
								if ( DataBase.itemData[j].drop == 1 && DataBase.itemData[j].rare >= iteml1
								    && DataBase.itemData[j].rare <= iteml2 ) {
									length1 ++;
								}
							}
							ItemData[] droptable1 = new ItemData[length1];
							length1 = 0;
							for(int j = 0; j < DataBase.itemData.Length; j++){
								if ( DataBase.itemData[j].drop == 1 && DataBase.itemData[j].rare >= iteml1
								    && DataBase.itemData[j].rare <= iteml2 ) {
									droptable1[length1] = DataBase.itemData[j];
									length1 ++;
								}
							}
							drop = droptable1[ Random.Range(0, droptable1.Length) ].getClone();
						}
						//	ドロップ装備が自力装備であるか？
						if (gmscript.playerData.enemyData[i].id != "0206" && gmscript.playerData.enemyData[i].id != "0207" && gmscript.playerData.enemyData[i].id != "0208"){
						bool get = false;
							for(int j = 0; j < dropitem.Length; j++){
								if(drop != null && dropitem[j] == null && !get){
									dropitem[j] = drop;
									dropitem[j].jg = 0;
									get = true;
								}
							}
						}
						// A boss adds ticket 5506 at most once per battle, with jg 1 and rare set
						// to ijigenlevel + 1. Each name gets that level appended, so ijigenlevel 4
						// gives " Lv5".
						if(isboss){
							bool hasticket = false;
							for(int q = 0; q < dropitem.Length; q++){
								if(dropitem[q] != null && dropitem[q].id == "5506"){ hasticket = true; }
							}
							for(int q = 0; q < dropitem.Length; q++){
								if(dropitem[q] == null && !hasticket){
									dropitem[q] = DataBase.getItemDataId("5506").getClone();
									dropitem[q].jg = 1;
									dropitem[q].rare = gmscript.playerData.ijigenlevel + 1;
									for(int qq = 0; qq < dropitem[q].name.Length; qq++){
										dropitem[q].name[qq] += " Lv" + dropitem[q].rare;
									}
									hasticket = true;
								}
							}
						}


						// Nulling the slot makes the win check below see this enemy as gone.
						gmscript.playerData.enemyData[i] = null;
						

					}
				}
			}



			//戦闘終了条件１　自チーム全滅
			bool is1 = true;
			// Only teamData HP counts here, so living pets do not prevent a loss.
			for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
				if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getHp() > 0){
					is1 = false;
				}
			}
			//戦闘終了条件２　敵全滅
			bool is2 = true;
			for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
				if(gmscript.playerData.enemyData[i] != null){
					is2 = false;
				}
			}

			//戦闘終了処理
			if(is1){
				// Defeat is tested first, so when both sides are wiped out in the same step the
				// battle is lost.
				islost = true;
				return;
			}else if(is2){
				iswin = true;
				return;
			}
			if(gmscript.isauto){
				speedhosei = 2;
			}else{
				speedhosei = 1;
			}

			// A turn is ready once any conscious member, pet or enemy has more than 10000 AP.
			bool iswaza = false;
			for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
				if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].ap > 10000 && gmscript.playerData.teamData[i].getStatus(1) == 0 ){ iswaza = true;}
			}
			for(int i = 0; i < gmscript.playerData.petData.Length; i++){
				if(gmscript.playerData.petData[i] != null && gmscript.playerData.petData[i].ap > 10000){ iswaza = true;}
			}
			for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
				if(gmscript.playerData.enemyData[i] != null && gmscript.playerData.enemyData[i].ap > 10000){ iswaza = true;}
			}

			if(iswaza){
				// The highest AP acts; with the strict comparison, ties go to team members first,
				// then pets, then enemies.
				CharData[] allchar = new CharData[gmscript.playerData.teamData.Length + gmscript.playerData.petData.Length + gmscript.playerData.enemyData.Length];
				int cnt = 0;
				for(int i = 0; i < gmscript.playerData.teamData.Length; i++){ allchar[cnt] = gmscript.playerData.teamData[i]; cnt++;}
				for(int i = 0; i < gmscript.playerData.petData.Length; i++){ allchar[cnt] = gmscript.playerData.petData[i]; cnt++;}
				for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){ allchar[cnt] = gmscript.playerData.enemyData[i]; cnt++;}
				actionchar = null;
				for(int i = 0; i < allchar.Length; i++){
					if(allchar[i] != null){
						if(actionchar == null){
							actionchar = allchar[i];
						}else if(allchar[i].ap > actionchar.ap){
							actionchar = allchar[i];
						}
					}
				}
				if(isnextchar){
					actionchar = nextchar;
				}

				// preskill is cleared whenever the actor is not cate 1, so the no-repeat rule
				// covers only consecutive cate 1 turns.
				if(actionchar.cate != 1){
					for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
						if(gmscript.playerData.enemyData[i] != null){
							gmscript.playerData.enemyData[i].preskill = "0000";
						}
					}
				}
				actionchar.ap = 0;
				// The phase lasts 70 frames with slot 3, 4, 5, 48, 49 or 50 set and 80 otherwise,
				// halved in auto mode. During a boss change iscommand stays off.
				if(actionchar.cate == 0){
					if(actionchar.getStatus(3) != 0 || actionchar.getStatus(4) != 0 || actionchar.getStatus(5) != 0
					   || actionchar.getStatus(48) != 0 || actionchar.getStatus(49) != 0 || actionchar.getStatus(50) != 0){
						countmax = 70 / speedhosei;
					}else{
						countmax = 80 / speedhosei;
					}

					if(!isbosschange){
						iscommand = true;
					}
					return;
				}else{
					// For other actors the status case lasts 110 frames, leaving room at
					// countmax/2 for the effect passes.
					if(actionchar.getStatus(3) != 0 || actionchar.getStatus(4) != 0 || actionchar.getStatus(5) != 0 
					   || actionchar.getStatus(48) != 0 || actionchar.getStatus(49) != 0 || actionchar.getStatus(50) != 0){
						countmax = 110 / speedhosei;
					}else{
						countmax = 80 / speedhosei;
					}
					if(isnextchar){
						isnextchar = false;
					}else if (actionchar.renzoku > 0){
						isnextchar = true;
						nextchar = actionchar;
					}
					if(!isbosschange){
						iscommand = true;
					}
					return;
				}
			}else{
				// Each round adds 1000 plus a random value below getSpr. With spr 500 a gain runs
				// from 1000 to 1499, so reaching above 10000 from 0 takes 7 to 11 rounds.
				for(int i = 0; i < gmscript.playerData.teamData.Length; i++){
					if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0 ){
						int rand1 = gmscript.playerData.teamData[i].getSpr();
						gmscript.playerData.teamData[i].ap = 1000 + gmscript.playerData.teamData[i].ap + Random.Range(0, rand1);
					}
				}
				for(int i = 0; i < gmscript.playerData.petData.Length; i++){
					if(gmscript.playerData.petData[i] != null){
						int rand1 = gmscript.playerData.petData[i].getSpr();
						gmscript.playerData.petData[i].ap = 1000 + gmscript.playerData.petData[i].ap + Random.Range(0, rand1);
					}
				}
				for(int i = 0; i < gmscript.playerData.enemyData.Length; i++){
					if(gmscript.playerData.enemyData[i] != null){
						int rand1 = gmscript.playerData.enemyData[i].getSpr();
						gmscript.playerData.enemyData[i].ap = 1000 + gmscript.playerData.enemyData[i].ap + Random.Range(0, rand1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds one skill use per hit from every equipped item whose askill is not "0000", then runs
	/// them all through a useScript object. The counting pass and the filling pass must produce the
	/// same total.
	/// </summary>
	public void actionAttack(CharData enemydata){
		int target = 0;
		int weponmart = 1;
		// The last set slot among 70 to 73 decides the multiplier, from 2 to 5 times the attack
		// count.
		if(actionchar.getStatus(70) != 0){ weponmart = 2; }
		if(actionchar.getStatus(71) != 0){ weponmart = 3; }
		if(actionchar.getStatus(72) != 0){ weponmart = 4; }
		if(actionchar.getStatus(73) != 0){ weponmart = 5; }
		for(int i = 0; i < actionchar.eq.Length; i++){
			ItemData dt = actionchar.getEquipmentData (i);
			if(dt.askill != "0000"){
				// Entries are getAtnum times weponmart, times the skill's num, times one plus the
				// extra attacks. One item with atnum 2, multiplier 1, num 1 and one extra attack
				// gives 4 entries.
				for(int j = 0; j < dt.getAtnum() * weponmart; j++){
					for(int k = 0; k < DataBase.getSkillDataId( dt.askill ).num ; k ++ ){
						target ++;
						target += dt.getAddAttack().Length;
					}
				}
			}
		}
		UseSkillData[] useskills = new UseSkillData[target];
		target = 0;
		for(int i = 0; i < actionchar.eq.Length; i++){
			ItemData dt = actionchar.getEquipmentData (i);
			if(dt.askill != "0000"){
				for(int j = 0; j < dt.getAtnum() * weponmart ; j++){
					for(int k = 0; k < DataBase.getSkillDataId( dt.askill ).num ; k ++ ){
						int powerhosei = actionchar.getAtWeapon(i);
						useskills[target] = new UseSkillData();
						useskills[target].useskill = DataBase.getSkillDataId( dt.askill ).getClone();
						useskills[target].useskill.atri = dt.getAtribute();
						// Power is a percentage of getAtWeapon for that slot; weapon 120 with
						// skill power 150 gives 180.
						useskills[target].useskill.power[0] = (int)( powerhosei * (useskills[target].useskill.power[0] * 0.01) );
						useskills[target].user = actionchar;
						useskills[target].target = new CharData[]{enemydata};
						// Critical rate is getCh raised by dex percent; ch 10 with dex 50 gives
						// 15.
						useskills[target].criticalrate = (int)( dt.getCh() * (1 + actionchar.getDex() * 0.01) );
						int skilltarget = useskills[target].useskill.target;
						target ++;
						SkillData[] addwazadt = dt.getAddAttack();
						for(int n = 0; n < addwazadt.Length; n ++){
							useskills[target] = new UseSkillData();
							useskills[target].useskill = addwazadt[n];
							useskills[target].user = actionchar;
							useskills[target].target = new CharData[]{enemydata};
							useskills[target].criticalrate = 0;
							// Extra attacks take the main skill's target setting and never crit.
							useskills[target].useskill.target = skilltarget;

							target ++;
						}
						isnext = true;

					}
				}
			}
		}

		GameObject skill = (GameObject)Instantiate(gmscript.skillPrefab);
		skill.GetComponent<useScript>().useSkill(useskills,true);
	}

	/// <summary>
	/// Only records the chance and starts the escape wait; Update resolves it after 100 frames.
	/// </summary>
	public void actionEscape(int success){
		successrate = success;
		isescape = true;
	}
}
