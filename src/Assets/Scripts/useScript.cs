/*
 * Plays out a queue of skill uses one entry at a time and applies each skill's effects to
 * character data and to game state. useSkill stores the queue, picks a starting delay and sets
 * isuseskill. Update then counts frames, and each time the delay passes it resolves the current
 * entry's targets, calls setResult twice per target (a main effect, then a secondary effect fed
 * the first result) and spawns two effect objects to show the outcome. setResult applies one named
 * effect and returns an amount and a flag for display; it can also start further useScript
 * instances for follow-up skills and clear isnext. When the queue runs out, Update refreshes
 * TeamInfo, may tell the battle to start its next action while isnext is still set, and destroys
 * its own GameObject, so each instance handles one queue.
 */
using UnityEngine;

public class useScript : MonoBehaviour {
	/// <summary>
	/// Game manager component, looked up by the object name "GameManager" in both Start and
	/// useSkill, so it is set even when useSkill runs before Start.
	/// </summary>
	private gmScript gmscript;
	public GameObject effectPrefab;
	/// <summary>
	/// Stays false until useSkill runs, so Update does nothing before then; Update clears it again
	/// once the queue is exhausted.
	/// </summary>
	private bool isuseskill;
	/// <summary>
	/// Queue handed in by useSkill; entry 0 is read there, so the array must have at least one
	/// element.
	/// </summary>
	private UseSkillData[] useskilldata;
	/// <summary>
	/// Index of the next queue entry to resolve; the run ends when it equals useskilldata.Length.
	/// </summary>
	private int useskillno;
	private UseSkillData warikomiskilldata;
	/// <summary>
	/// Frame counter for the delay between entries; it is compared against 40/speedhosei, so
	/// starting it higher shortens the first wait and starting it negative lengthens it.
	/// </summary>
	private int count;
	/// <summary>
	/// Copy of the next argument of useSkill. setResult clears it for follow-up skills and some
	/// field effects, and when it is false the end of the run does not call btlScript.startAction.
	/// </summary>
	private bool isnext;

	/// <summary>
	/// Divisor for the frame delays, set to 1 or 2 by useSkill; Update only divides by it after
	/// useSkill has set isuseskill.
	/// </summary>
	private int speedhosei;

	// Use this for initialization
	void Start () {
		// Start also resets useskillno to 0; useSkill does not touch it, so the queue always
		// starts at entry 0.
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript>();
		useskillno = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Idle until useSkill has queued entries.
		if(isuseskill){
			if(useskilldata.Length!=useskillno){
				// An entry fires on the first Update where count exceeds 40/speedhosei (integer
				// division). At speedhosei 2 the limit is 20, so after count is reset to 0 the
				// next entry fires on the 22nd Update: 21 increments, then the firing frame.
				if(count>40/speedhosei){
					SkillData skill = useskilldata[useskillno].useskill;
					CharData user = useskilldata[useskillno].user;
					int criticalrate = useskilldata[useskillno].criticalrate;
					CharData[] playermember;
					CharData[] enemies;
					// Side lists are built from the user's point of view. For cate 0 or 2,
					// playermember is the non-null teamData and enemies is the non-null enemyData;
					// for any other cate, playermember is enemyData and enemies is teamData
					// followed by petData. Pets therefore appear only on the opposing list of a
					// user whose cate is not 0 or 2.
					if(user.cate==0||user.cate==2){
						// Each list is built in two passes, first counting the non-null slots and
						// then copying them, so the arrays hold no null gaps and have exactly the
						// right length.
						int clength=0;
						for(int c=0;c<gmscript.playerData.teamData.Length;c++){
							if(gmscript.playerData.teamData[c]!=null){
								clength++;
							}
						}
						playermember = new CharData[clength];
						clength=0;
						for(int c=0;c<gmscript.playerData.teamData.Length;c++){
							if(gmscript.playerData.teamData[c]!=null){
								playermember[clength] = gmscript.playerData.teamData[c];
								clength++;
							}
						}
						clength=0;
						for(int c=0;c<gmscript.playerData.enemyData.Length;c++){
							if(gmscript.playerData.enemyData[c]!=null){
								clength++;
							}
						}
						enemies = new CharData[clength];
						clength=0;
						for(int c=0;c<gmscript.playerData.enemyData.Length;c++){
							if(gmscript.playerData.enemyData[c]!=null){
								enemies[clength] = gmscript.playerData.enemyData[c];
								clength++;
							}
						}
					}else{					
						// Same two-pass pattern with the sides swapped; the count for enemies adds
						// teamData and petData before the single array is allocated, and the fill
						// keeps that order.
						int clength=0;
						for(int c=0;c<gmscript.playerData.enemyData.Length;c++){
							if(gmscript.playerData.enemyData[c]!=null){
								clength++;
							}
						}
						playermember = new CharData[clength];
						clength=0;
						for(int c=0;c<gmscript.playerData.enemyData.Length;c++){
							if(gmscript.playerData.enemyData[c]!=null){
								playermember[clength] = gmscript.playerData.enemyData[c];
								clength++;
							}
						}
						clength=0;
						for(int c=0;c<gmscript.playerData.teamData.Length;c++){
							if(gmscript.playerData.teamData[c]!=null){
								clength++;
							}
						}
						for(int c=0;c<gmscript.playerData.petData.Length;c++){
							if(gmscript.playerData.petData[c]!=null){
								clength++;
							}
						}
						enemies = new CharData[clength];
						clength=0;
						for(int c=0;c<gmscript.playerData.teamData.Length;c++){
							if(gmscript.playerData.teamData[c]!=null){
								enemies[clength] = gmscript.playerData.teamData[c];
								clength++;
							}
						}
						for(int c=0;c<gmscript.playerData.petData.Length;c++){
							if(gmscript.playerData.petData[c]!=null){
								enemies[clength] = gmscript.playerData.petData[c];
								clength++;
							}
						}
					}
					
					// allmember is playermember followed by enemies, so random pick 9 and target
					// code 6 see the user's own side first.
					CharData[] allmember = new CharData[playermember.Length+enemies.Length];
					int p=0;
					for(int c=0;c<playermember.Length;c++){
						allmember[p] = playermember[c];
						p++;
					}
					for(int c=0;c<enemies.Length;c++){
						allmember[p] = enemies[c];
						p++;
					}
					
					// Any target code not handled below leaves this empty array, so the per-target
					// loop is skipped but the entry is still consumed and the delay restarts.
					CharData[] target = new CharData[0];
					// Target codes: 1 is the user alone, 2 and 4 use the target list stored in the
					// queue entry, 3 is the user's side, 5 the opposing side and 6 everyone.
					if(skill.target==1){
						target = new CharData[] {user};
					}
					if(skill.target==2||skill.target==4){
						target = useskilldata[useskillno].target;
					}
					if(skill.target==3){
						target = playermember;
					}
					if(skill.target==5){
						target = enemies;
					}
					if(skill.target==6){
						target = allmember;
					}
					// Codes 7, 8 and 9 pick one member at random; Random.Range with ints excludes
					// the upper bound, so index Length itself is never chosen.
					if(skill.target==7){
						target = new CharData[] {playermember[Random.Range(0,playermember.Length)]};
					}
					if(skill.target==8){
						target = new CharData[] {enemies[Random.Range(0,enemies.Length)]};
					}
					if(skill.target==9){
						target = new CharData[] {allmember[Random.Range(0,allmember.Length)]};
					}
					if(skill.target==10){
						// Code 10 targets the user's petmaster.
						target = new CharData[]{user.petmaster};
					}
					
					// Each target is resolved independently, so multi-target skills roll
					// randomness and status checks separately per target.
					for(int c=0;c<target.Length;c++){
						GameObject userobj = GameObject.Find(user.obj);
						GameObject target2obj = GameObject.Find(target[c].obj);
						GameObject warikomi = null;
						// The names are crossed: warikomitarget is passed as setResult's user
						// parameter and warikomiuser as its target. By default setResult's user is
						// the skill user and its target is target[c]; the branches below can
						// change the receiver to the skill user.
						CharData warikomitarget = user;
						CharData warikomiuser = target[c];
						// power[0] feeds the main effect and power[1] the secondary effect; both
						// may be scaled or zeroed below before setResult sees them.
						int skmaxpower = skill.power[0];
						int skpower = skill.power[1];
						int targetef = skill.targetef;
						int se = skill.se;
						int useref = skill.useref;

						// For targettp 1 the target's statuses are checked in order 54, 53, 57,
						// and only the first match applies. Status 54 (set by the "yousai" effect)
						// turns the main effect back onto the skill user at half maximum power,
						// shows effect and sound 21 on the target, passes the user object as
						// warikomi and shows the skill's own targetef on the user.
						if(skill.targettp==1 && target[c].getStatus(54)!=0){
							targetef = 21;
							se = 21;
							useref = skill.targetef;
							warikomiuser = user;
							warikomi = userobj;
							skmaxpower /= 2;
						}else if(skill.targettp==1 && target[c].getStatus(53)!=0){
							targetef = 21;
							se = 21;
							skmaxpower = 0;
							skpower = 0;
						}else if(skill.targettp==1 && target[c].getStatus(57)!=0 && Random.Range(0,2)==0){
							targetef = 21;
							se = 21;
							skmaxpower = 0;
							skpower = 0;
						}
						
						// The same three-way check for targettp 2, using statuses 56 ("hansha"),
						// 55 ("shadan") and 58 ("mukou"). Because the targettp values differ, at
						// most one of the two chains can apply.
						if(skill.targettp==2 && target[c].getStatus(56)!=0){
							targetef = 21;
							se = 21;
							useref = skill.targetef;
							warikomiuser = user;
							warikomi = userobj;
							skmaxpower /= 2;
						}else if(skill.targettp==2 && target[c].getStatus(55)!=0){
							targetef = 21;
							se = 21;
							skmaxpower = 0;
							skpower = 0;
						}else if(skill.targettp==2 && target[c].getStatus(58)!=0 && Random.Range(0,2)==0){
							targetef = 21;
							se = 21;
							skmaxpower = 0;
							skpower = 0;
						}
						
						// A value of -2 in atri, arm or far means take it from the user's
						// equipment slot 0, directly for atri and through that item's askill skill
						// data for arm and far.
						int atri = skill.atri;
						if(atri==-2){
							atri = user.getEquipmentData(0).atri;
						}
						int armatri = skill.arm;
						if(armatri==-2){
							armatri = DataBase.getSkillDataId(user.getEquipmentData(0).askill).arm;
						}
						int far = skill.far;
						if(far==-2){
							far = DataBase.getSkillDataId(user.getEquipmentData(0).askill).far;
						}
						int[] resultdata = new int[]{-1,-1};
						int[] useresult = new int[]{-1,-1};
						// The main effect runs with damage and drain 0; its result array is
						// [amount or -2/-1, flag].
						resultdata = setResult(skill.effect[0],skmaxpower,warikomitarget,warikomiuser,atri,armatri,criticalrate,0,far,0);
						// The secondary effect receives the main result as both damage and drain,
						// so for example a "kyushu" secondary heals the user by a percentage of
						// the damage the main effect just dealt.
						useresult = setResult(skill.effect[1],skpower,warikomitarget,warikomiuser,atri,armatri,criticalrate,resultdata[0],far,resultdata[0]);
						
						// Effect visuals are spawned after both setResult calls, so they show
						// already-applied numbers. The -2 resolution of targetef, se and useref
						// below only changes what is shown, not what was applied.
						GameObject effect = (GameObject)Instantiate(effectPrefab);
						if(targetef==-2){
							targetef = DataBase.getSkillDataId(user.getEquipmentData(0).askill).targetef;
							se = DataBase.getSkillDataId(user.getEquipmentData(0).askill).se;
						}
						if(useref==-2){
							useref = DataBase.getSkillDataId(user.getEquipmentData(0).askill).targetef;
						}
						// The target-side effect shows the main amount and its flag; warikomi is
						// non-null only when status 54 or 56 redirected the effect.
						effect.GetComponent<effectScript>().startEffect(GameObject.Find(target[c].obj),warikomi,targetef,se,resultdata[0],skill.targettp,resultdata[1]);

						GameObject effect2 = (GameObject)Instantiate(effectPrefab);
						// The user-side effect shows the secondary amount with sound 0 and the
						// skill's usertp.
						effect2.GetComponent<effectScript>().startEffect(GameObject.Find(user.obj),null,useref,0,useresult[0],skill.usertp, useresult[1]);
					}
					// Advance to the next entry and restart the delay from 0.
					useskillno++;
					count = 0;
				}else{
					count++;
				}
			}else{
				// Queue exhausted: refresh the TeamInfo display if present, stop processing, and
				// hand control back.
				GameObject teaminfo = GameObject.Find("TeamInfo");
				if(teaminfo!=null){
					teaminfo.GetComponent<teaminfoScript>().updataTeaminfo();
				}
				isuseskill = false;
				useskillno = 0;
				count = 20/speedhosei;
				// The battle continues only when the window string is "Btl" and no effect in this
				// run cleared isnext; follow-up queues spawned by setResult are created with next
				// true and call startAction from their own end instead.
				if(gmscript.getWinstr()=="Btl"&&isnext){
				   	GameObject.Find("Battle(Clone)").GetComponent<btlScript>().startAction();
				}
				// The instance removes itself, so a new useScript must be instantiated for every
				// queue.
				Destroy(gameObject);
			}
		}
	}
	
	/// <summary>
	/// Starts a run: it stores the queue, picks the initial frame count and arms Update. Entry 0
	/// must exist because its user and skill decide the initial delay.
	/// </summary>
	public void useSkill(UseSkillData[] useskilldata, bool next){
		// Removes any existing "MarkInfo(Clone)" object before the run starts.
		if(GameObject.Find("MarkInfo(Clone)")!=null){
			Destroy(GameObject.Find("MarkInfo(Clone)"));
		}
		// Fetched here as well as in Start, because isauto and getWintop are read below, possibly
		// before Start has run.
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript>();
		// Auto mode halves every frame delay by making speedhosei 2.
		if(gmscript.isauto){
			speedhosei=2;
		}else{
			speedhosei=1;
		}
		this.useskilldata=useskilldata;
		// The initial count checks run in sequence, and later ones override earlier ones. With
		// speedhosei 1, a cate 0 user starts at 30 and fires after 11 increments, while a cate 1
		// user starts at 0 and waits 41.
		if(useskilldata[0].user.cate==0){
			count = 30/speedhosei;
		}
		if(useskilldata[0].user.cate==1){
			count = 0;
		}
		// Outside a "Btl" window top the count starts right at the limit, so the first entry fires
		// on the next Update.
		if(gmscript.getWintop()!="Btl"){
			count = 40/speedhosei;
		}
		// These three skill ids start at -40, which overrides all the cases above; at speedhosei 1
		// that is 81 increments before the first entry fires.
		if(useskilldata[0].useskill.id=="8004"||useskilldata[0].useskill.id=="8005"||useskilldata[0].useskill.id=="8015"){
			count = -40;
		}
		isnext = next;
		isuseskill = true;
	}
	
	/// <summary>
	/// Applies one effect, named by the effect string, from user to target and returns {amount,
	/// flag}. An amount of -1 means nothing was recorded and -2 means a miss or no effect. Flag 1
	/// marks a critical and flag 2 marks the case where damage is replaced by the target's whole
	/// HP. Each effect is a separate string test, so only one block matches; the t, d and kokugan
	/// values are computed for every call.
	/// </summary>
	private int[] setResult(string effect, int power, CharData user, CharData target, int atribute,int armatri, int criticalrate, int damage, int far, int drain){
		int[] result = new int[]{-1,-1};
		int attri = atribute;
		// A neutral attribute (0) is overridden by the user's statuses 40 to 43 (set by "fireatri"
		// to "dokuatri") to 1 to 4; they are checked in order, so if several are set the highest
		// index wins.
		if(attri==0){
			if(user.getStatus(40)!=0){
				attri = 1;
			}
			if(user.getStatus(41)!=0){
				attri = 2;
			}
			if(user.getStatus(42)!=0){
				attri = 3;
			}
			if(user.getStatus(43)!=0){
				attri = 4;
			}
		}
		if(effect=="none"){
			
		}
		// Damage effects first compute attack, defence and a power multiplier per effect, then
		// apply the shared modifiers in order: row halving, attribute resist, physical buffs,
		// status 52, whole-HP replacement, status-based miss, and finally HP loss.
		if(effect=="butsuri"||effect=="kaishin"||effect=="butsurim"||effect=="butsurif"||effect=="kagakum"||effect=="kagakuf"||effect=="statusdm"){
			int attack=0;
			int defence=0;
			float powerhosei=1;
			if(effect=="butsuri"){
				Debug.Log("通常物理攻撃 [攻撃者:"+user.name[0]+" AT:"+user.getAt()+" POWER:"+power+"] [防御側:"+target.name[0]+" DF:"+target.getDf()+"]");
				// "butsuri" uses the skill power itself as attack and the target's Df as defence,
				// each scaled by a random 0.9 to 1.1.
				attack = (int) ((power)*Random.Range(0.9f,1.1f));
				defence = (int) ((target.getDf())*Random.Range(0.9f,1.1f));
				// The critical chance is criticalrate out of 1000, raised by half for job 1. For
				// example, criticalrate 40 for job 1 gives 60, a 6% chance. A critical multiplies
				// attack by 1.5, ignores defence and sets flag 1.
				int inoti = criticalrate;
				if(user.job==1){
					inoti = (int)(inoti * 1.5);
				}
				if(inoti>Random.Range(0,1000)){
					result[1]=1;
					attack = (int)(attack*1.5f);
					defence = 0;
				}
				// For job 11 users or attribute 5 there is a 10% base chance, reduced by the
				// target's resist2(5) percent, of flag 2. For example, resist 50 gives
				// (int)(10*0.5) = 5, a 5% chance; flag 2 later replaces the damage with the
				// target's current HP.
				if(user.job==11||attri==5){
					int residust = (int)(10f*(1f-(target.getResist2(5)*0.01f)));
					if(Random.Range(0,100)<residust){
						result[1] = 2;
					}
				}
			}
			// "kaishin" always sets flag 1: attack is At times 0.9 to 1.1 times 1.5, defence is 0,
			// and the skill power acts as a percentage multiplier.
			if(effect=="kaishin"){
				result[1]=1;
				attack = (int) ((user.getAt())*Random.Range(0.9f,1.1f)*1.5f);
				defence = 0;
				powerhosei = power*0.01f;
			}
			// "butsurim" sets At against Df and uses power as a percentage. For example, At 100,
			// Df 40 and power 150 gives (100-40)*1.5 = 90 before the randomness.
			if(effect=="butsurim"){
				Debug.Log("倍率物理攻撃 [攻撃者:"+user.name[0]+" AT:"+user.getAt()+" POWER:"+power+"] [防御側:"+target.name[0]+" DF:"+target.getDf()+"]");
				attack = (int) ((user.getAt())*Random.Range(0.9f,1.1f));
				defence = (int) ((target.getDf())*Random.Range(0.9f,1.1f));
				powerhosei = power*0.01f;
				if(user.job==11||attri==5){
					int residust = (int)(10f*(1f-(target.getResist2(5)*0.01f)));
					if(Random.Range(0,100)<residust){
						result[1] = 2;
					}
				}
			}
			// "butsurif" uses the flat power against Df with no multiplier.
			if(effect=="butsurif"){
				attack = (int) ((power)*Random.Range(0.9f,1.1f));
				defence = (int) ((target.getDf())*Random.Range(0.9f,1.1f));
				if(user.job==11||attri==5){
					int residust = (int)(10f*(1f-(target.getResist2(5)*0.01f)));
					if(Random.Range(0,100)<residust){
						result[1] = 2;
					}
				}
			}
			// "kagakum" uses Itl with no defence. For cate 0 users it halves unless job 7, then
			// adds 30; for example, Itl 100 gives 50+30 = 80, and with power 150 the result is
			// 120.
			if(effect=="kagakum"){
				attack = (int) ((user.getItl())*Random.Range(0.9f,1.1f));
				if(user.cate==0){
					if(user.job!=7){
						attack = attack / 2;
					}
					attack += 30;
				}
				defence = 0;
				powerhosei = power*0.01f;
				if(user.job==11||attri==5){
					int residust = (int)(10f*(1f-(target.getResist2(5)*0.01f)));
					if(Random.Range(0,100)<residust){
						result[1] = 2;
					}
				}
			}
			// "kagakuf" uses the flat power, doubled for job 7, and ignores defence.
			if(effect=="kagakuf"){
				attack = (int) ((power)*Random.Range(0.9f,1.1f));
				if(user.job==7){
					attack = attack * 2;
				}
				defence = 0;
				if(user.job==11||attri==5){
					int residust = (int)(10f*(1f-(target.getResist2(5)*0.01f)));
					if(Random.Range(0,100)<residust){
						result[1] = 2;
					}
				}
			}
			if(effect=="statusdm"){
				// "statusdm" rolls anywhere from half to double the power and skips the row,
				// status 52 and miss rules below.
				attack = (int) ((power)*Random.Range(0.5f,2f));
				defence = 0;
			}
			// A negative attack minus defence stays negative here and becomes a miss at the
			// totalresult <= 0 check.
			int totalresult = (int)((attack-defence)*powerhosei);
			
			if(effect!="statusdm"){
				// User-side row rule for cate 0 attackers: a user at pos 0, or a skill with far 1,
				// is never halved. A user at pos 1 is halved when any living team member (status 1
				// equal to 0) stands at pos 0.
				bool fukihuzai = false;
				if(user.cate==0){
					if(user.pos==0||far==1){
						fukihuzai = false;
					}else{
						bool fup = false;
						// The scan runs over the whole team and stops at nothing, so one
						// qualifying pos 0 member is enough.
						for(int c=0;c<gmscript.playerData.teamData.Length;c++){
							if(gmscript.playerData.teamData[c]!=null&&gmscript.playerData.teamData[c].getStatus(1)==0&&gmscript.playerData.teamData[c].pos==0){
								fup = true;
							}
						}
						if(fup&&user.pos==1){
							fukihuzai = true;
						}else{
							fukihuzai = false;
						}
					}
				}else if(user.cate==1){
					fukihuzai = false;
				}
				if(fukihuzai){
					totalresult = (int)(totalresult*0.5);
				}		
			}
	

			// The same row rule applied to a cate 0 target. It stacks with the user-side halving,
			// so 100 can drop to 50 and then 25.
			if(effect!="statusdm"){
				bool fukihuzai = false;
				if(target.cate==0){
					if(target.pos==0||far==1){
						fukihuzai=false;
					}else{
						bool fup = false;
						for(int c=0;c<gmscript.playerData.teamData.Length;c++){
							if(gmscript.playerData.teamData[c]!=null&&gmscript.playerData.teamData[c].getStatus(1)==0&&gmscript.playerData.teamData[c].pos==0){
								fup = true;
							}
						}
						if(fup&&target.pos==1){
							fukihuzai = true;
						}else{
							fukihuzai = false;
						}
					}
				}else if(user.cate==1){
					fukihuzai = false;
				}
				if(fukihuzai){
					totalresult = (int)(totalresult*0.5);
				}
			}
			
			// Attribute resistance is a percentage cut; for example, resist1 of 25 turns 90 into
			// (int)(90*0.75) = 67.
			totalresult = (int) (totalresult*(1f-(target.getResist1(attri)*0.01f)));
			// Physical effects get a multiplier from the user's statuses and singing. It starts at
			// 1, loses 0.25 for 14/15, 28/29 and singing 2, and gains 0.5 for 26/27, 16/17 and
			// singing 1. For example, statuses 26 and 28 give 1.25. The multiplier is clamped at
			// 0, so heavy penalties yield a miss rather than a heal.
			if(effect=="butsuri"||effect=="kaishin"||effect=="butsurim"||effect=="butsurif"){
				float ad = 1;
				if(user.getStatus(14)!=0||user.getStatus(15)!=0){
					ad = ad - 0.25f;
				}
				if(user.getStatus(26)!=0||user.getStatus(27)!=0){
					ad += 0.5f;
				}
				if(user.getSinging(1)){
					ad += 0.5f;
				}
				if(user.getStatus(16)!=0||user.getStatus(17)!=0){
					ad += 0.5f;
				}
				if(user.getStatus(28)!=0||user.getStatus(29)!=0){
					ad -= 0.25f;
				}
				if(user.getSinging(2)){
					ad -= 0.25f;
				}
				if(ad<0){
					ad=0;
				}
				totalresult = (int)(totalresult*ad);
			}
			// Target status 52 (set by "bougyo") halves non-"statusdm" damage.
			if(effect!="statusdm"&&target.getStatus(52)!=0){
				totalresult = (int)(totalresult*0.5);
			}
			// Flag 2 replaces every earlier calculation with the target's current HP.
			if(result[1]==2){
				totalresult = target.getHp();
			}
			// For physical effects the user's status 12 gives a 50% and status 13 an 80% chance
			// that the hit becomes -2. Status 13 is checked last, so it wins when both are set.
			if(effect=="butsuri"||effect=="kaishin"||effect=="butsurim"||effect=="butsurif"){
				int maisuu = 0;
				if(user.getStatus(12)!=0){
					maisuu = 50;
				}
				if(user.getStatus(13)!=0){
					maisuu = 80;
				}
				if(Random.Range(0,100)<maisuu){
					totalresult = -2;
				}
			}
			
			// Zero or negative damage is recorded as -2, a miss, and skips every step below that
			// needs a positive total.
			if(totalresult<=0){
				totalresult = -2;
				result[0] = totalresult;
			}
			// Any positive hit can clear target statuses 6 and 10 on a one-in-two roll and 7 and
			// 11 on a one-in-ten roll; each clear also resets the target's ap to 0. This runs even
			// when the target's status 1 is set.
			if(totalresult>0){
				if(target.getStatus(6)>0&&Random.Range(0,2)==0){
					target.setStatus(6,0);
					target.ap = 0;
				}
				if(target.getStatus(7)>0&&Random.Range(0,10)==0){
					target.setStatus(7,0);
					target.ap = 0;
				}	
				if(target.getStatus(10)>0&&Random.Range(0,2)==0){
					target.setStatus(10,0);
					target.ap = 0;
				}
				if(target.getStatus(11)>0&&Random.Range(0,10)==0){
					target.setStatus(11,0);
					target.ap = 0;
				}				
			}
			
			// HP is only reduced while the target's status 1 is 0; otherwise result[0] stays -1.
			// HP is clamped at 0, and "statusdm" never leaves the target below 1 HP.
			if(totalresult>0&&target.getStatus(1)==0){
				target.incHp(-1*totalresult);
				if(target.getHp()<0){
					target.setHp(0);
				}
				if(effect=="statusdm"&&target.getHp()<1){
					target.setHp(1);
				}
				result[0] = totalresult;
			}
			
			// Melee follow-ups: a positive physical hit with far 0 that leaves the target alive
			// triggers one follow-up skill for each of the target's statuses 59 to 68 (set by
			// "oshikaeshi" through "toukon2"), using skill ids "7000" to "7009" in that order.
			if(effect=="butsuri"||effect=="kaishin"||effect=="butsurim"||effect=="butsurif"){
				if(far==0&&totalresult>0&&target.getHp()>0){
					string allkaunta = "0000";
					// Two passes again: count the set statuses, then fill an array of exactly that
					// size.
					int s =0;
					if(target.getStatus(59)!=0){
						s++;
					}
					if(target.getStatus(60)!=0){
						s++;
					}
					if(target.getStatus(61)!=0){
						s++;
					}
					if(target.getStatus(62)!=0){
						s++;
					}
					if(target.getStatus(63)!=0){
						s++;
					}
					if(target.getStatus(64)!=0){
						s++;
					}
					if(target.getStatus(65)!=0){
						s++;
					}
					if(target.getStatus(66)!=0){
						s++;
					}
					if(target.getStatus(67)!=0){
						s++;
					}
					if(target.getStatus(68)!=0){
						s++;
					}
					UseSkillData[] hansha = new UseSkillData[s];
					s=0;
					if(target.getStatus(59)!=0){
						// Each follow-up is cast by the target against the original user with
						// criticalrate 0.
						hansha[s] = new UseSkillData();
						hansha[s].useskill = DataBase.getSkillDataId("7000");
						hansha[s].user = target;
						hansha[s].target = new CharData[] {user};
						hansha[s].criticalrate = 0;
						s++;
						// Clearing isnext stops this instance from starting the next battle
						// action; the follow-up queue is started with next true and takes over
						// that role when it finishes.
						isnext = false;
					}
					
					if(target.getStatus(60)!=0){
						hansha[s] = new UseSkillData();
						hansha[s].useskill = DataBase.getSkillDataId("7001");
						hansha[s].user = target;
						hansha[s].target = new CharData[] {user};
						hansha[s].criticalrate = 0;
						s++;
						isnext = false;
					}
					if(target.getStatus(61)!=0){
						hansha[s] = new UseSkillData();
						hansha[s].useskill = DataBase.getSkillDataId("7002");
						hansha[s].user = target;
						hansha[s].target = new CharData[] {user};
						hansha[s].criticalrate = 0;
						s++;
						isnext = false;
					}
					if(target.getStatus(62)!=0){
						hansha[s] = new UseSkillData();
						hansha[s].useskill = DataBase.getSkillDataId("7003");
						hansha[s].user = target;
						hansha[s].target = new CharData[] {user};
						hansha[s].criticalrate = 0;
						s++;
						isnext = false;
					}
					if(target.getStatus(63)!=0){
						hansha[s] = new UseSkillData();
						hansha[s].useskill = DataBase.getSkillDataId("7004");
						hansha[s].user = target;
						hansha[s].target = new CharData[] {user};
						hansha[s].criticalrate = 0;
						s++;
						isnext = false;
					}
					if(target.getStatus(64)!=0){
						hansha[s] = new UseSkillData();
						hansha[s].useskill = DataBase.getSkillDataId("7005");
						hansha[s].user = target;
						hansha[s].target = new CharData[] {user};
						hansha[s].criticalrate = 0;
						s++;
						isnext = false;
					}
					if(target.getStatus(65)!=0){
						hansha[s] = new UseSkillData();
						hansha[s].useskill = DataBase.getSkillDataId("7006");
						hansha[s].user = target;
						hansha[s].target = new CharData[] {user};
						hansha[s].criticalrate = 0;
						s++;
						isnext = false;
					}
					if(target.getStatus(66)!=0){
						hansha[s] = new UseSkillData();
						hansha[s].useskill = DataBase.getSkillDataId("7007");
						hansha[s].user = target;
						hansha[s].target = new CharData[] {user};
						hansha[s].criticalrate = 0;
						s++;
						isnext = false;
					}
					if(target.getStatus(67)!=0){
						hansha[s] = new UseSkillData();
						hansha[s].useskill = DataBase.getSkillDataId("7008");
						hansha[s].user = target;
						hansha[s].target = new CharData[] {user};
						hansha[s].criticalrate = 0;
						s++;
						isnext = false;
					}
					if(target.getStatus(68)!=0){
						hansha[s] = new UseSkillData();
						hansha[s].useskill = DataBase.getSkillDataId("7009");
						hansha[s].user = target;
						hansha[s].target = new CharData[] {user};
						hansha[s].criticalrate = 0;
						s++;
						isnext = false;
					}
					// The follow-up queue runs in its own useScript instance, and its frames start
					// only after this Update returns.
					if(s>0){
						GameObject skillObj = (GameObject)Instantiate(gmscript.skillPrefab);
						skillObj.GetComponent<useScript>().useSkill(hansha,true);
					}
				}
			}
		}

		// "hinshi" succeeds with power percent chance and removes all but 1 HP, recording that
		// amount; a failed roll records -2.
		if(effect=="hinshi"){
			if(Random.Range(0,100)<power){
				int attack = target.getHp()-1;
				if(target.getStatus(1)==0){
					target.incHp(-1*attack);
					if(target.getHp()<0){
						target.setHp(1);
					}
					result[0] = attack;
				}
			}else{
				result[0] = -2;
			}
		}
		
		// "hangoro" removes half the current HP with integer division. For example, HP 75 loses 37
		// and keeps 38.
		if(effect=="hangoro"){
			if(Random.Range(0,100)<power){
				int attack = target.getHp()/2;
				if(target.getStatus(1)==0){
					target.incHp(-1*attack);
					if(target.getHp()<0){
						target.setHp(1);
					}
					result[0] = attack;
				}
			}else{
				result[0] = -2;
			}
		}
		
		// "shisshin" chance is power reduced by the target's resist2(5) percent. Success removes
		// the whole current HP and leaves result[0] at -1; failure records -2.
		if(effect=="shisshin"){
			int residust = (int)(power*(1f-(target.getResist2(5)*0.01f)));
			if(Random.Range(0,100)<residust){
				int attack = target.getHp();
				target.incHp(-1*attack);
			}else{
				result[0] = -2;
			}
		}
		
		// "seishinf" drains power times 0.9 to 1.1 of SP, clamped at 0, only while status 1 is 0.
		if(effect=="seishinf"){
			int attack = (int) ((power)*Random.Range(0.9f,1.1f));
			if(target.getStatus(1)==0){
				target.incSp(-1*attack);
				if(target.getSp()<0){
					target.setSp(0);
				}
				result[0] = attack;
			}
		}

		// "shock" drains a power-percent share of current SP. For example, SP 80 with power 25
		// loses 20.
		if(effect=="shock"){
			int sp = (int)(target.getSp()*power*0.01f);
			if(target.getStatus(1)==0){
				target.incSp(-1*sp);
				if(target.getSp()<0){
					target.setSp(0);
				}
				result[0] = sp;
			}
		}
		
		// Base ailment chances: t is a fifth of Itl plus power (power doubled for job 7), and d is
		// a fifth of Dex plus power. For example, Itl 50 and power 30 give t = 40, or 70 for job
		// 7.
		int t = (int) (user.getItl()*0.2f) + power;
		if(user.job==7){
			t = (int) (user.getItl()*0.2f) + power * 2;
		}
		int t2 = (int) (user.getItl()*0.2f) + power;
		if(user.job==8){
			t2 = (int) (user.getItl()*0.2f) + power * 2;
		}
		int d = (int) (user.getDex()*0.2f) + power;
		// With power 0 every chance is 0, so no roll of Random.Range(0,100) < 0 can succeed.
		if(power==0){
			t = 0;
			t2 = 0;
			d = 0;
		}
		
		// Target status 38 (set by "teikou1") halves every ailment chance below, and status 39
		// ("teikou2") blocks them entirely, with 39 taking precedence.
		float kokugan = 1;
		if(target.getStatus(38)!=0){
			kokugan = 0.5f;
		}
		if(target.getStatus(39)!=0){
			kokugan = 0;
		}
		
		// "tento" uses d reduced by resist2(0) and sets status 2 to 2 rather than 5; like the
		// ailments below, it resets the target's sing and records -2 on failure.
		if(effect=="tento"){
			int residust = (int)(d*(1f-(target.getResist2(0)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(2,2);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		// "kyushu" heals the user by power percent of drain times 0.9 to 1.1. Drain is the main
		// effect's result, so a -2 miss or -1 is clamped to 0 and heals nothing.
		if(effect=="kyushu"){
			Debug.Log("吸収");
			if(drain<0){ drain = 0; }
			int attack = (int)(drain*Random.Range(0.9f,1.1f)*((float)power*0.01));
			user.incHp(attack);
			result[0]=attack;
		}
		// Ailment pattern: chance = base times (1 - resist1/100) times kokugan, and success also
		// needs target status 1 to be 0. The suffix picks the base: _i uses t, _d uses d, _f uses
		// raw power. For example, t 40, resist 25 and kokugan 0.5 give 15%. Success sets the
		// status to 5 and leaves result[0] at -1; failure records -2.
		if(effect=="doku_i"){
			int residust = (int)(t*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(3,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="doku_d"){
			int residust = (int)(d*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(3,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="doku_f"){
			int residust = (int)(power*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(3,5);
			}else{
				result[0] = -2;
			}
		}
		// The "modoku" variants set status 4 and the "shidoku" variants status 5, both resisted by
		// resist1(4) like "doku".
		if(effect=="modoku_i"){
			int residust = (int)(t*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(4,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="modoku_d"){
			int residust = (int)(d*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(4,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="modoku_f"){
			int residust = (int)(power*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(4,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="shidoku_i"){
			int residust = (int)(t*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(5,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="shidoku_d"){
			int residust = (int)(d*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(5,5);
			}else{
				result[0] = -2;
			}
		}
		// Sleep-type effects use resist1(1) and set status 6 or 7; like paralysis and confusion
		// below, success also resets the target's sing to 0.
		if(effect=="suimin1_i"){
			int residust = (int)(t*(1f-(target.getResist1(1)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(6,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		if(effect=="suimin1_d"){
			int residust = (int)(d*(1f-(target.getResist1(1)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(6,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		if(effect=="suimin2_i"){
			int residust = (int)(t*(1f-(target.getResist1(1)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(7,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		if(effect=="suimin2_d"){
			int residust = (int)(d*(1f-(target.getResist1(1)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(7,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		if(effect=="suimin2_f"){
			int residust = (int)(power*(1f-(target.getResist1(1)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(7,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		// The "mahi" effects use resist1(2) and set status 8 or 9.
		if(effect=="mahi1_i"){
			int residust = (int)(t*(1f-(target.getResist1(2)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(8,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		if(effect=="mahi1_d"){
			int residust = (int)(d*(1f-(target.getResist1(2)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(8,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		if(effect=="mahi2_i"){
			int residust = (int)(t*(1f-(target.getResist1(2)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(9,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		if(effect=="mahi2_d"){
			int residust = (int)(d*(1f-(target.getResist1(2)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(9,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		if(effect=="mahi2_f"){
			int residust = (int)(power*(1f-(target.getResist1(2)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(9,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		// The "konran" effects use resist1(3) and set status 10 or 11; statuses 6, 7, 10 and 11
		// are the ones a later positive damage hit may clear.
		if(effect=="konran1_i"){
			int residust = (int)(t*(1f-(target.getResist1(3)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(10,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		if(effect=="konran1_d"){
			int residust = (int)(d*(1f-(target.getResist1(3)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(10,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		if(effect=="konran2_i"){
			int residust = (int)(t*(1f-(target.getResist1(3)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(11,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		if(effect=="konran2_d"){
			int residust = (int)(d*(1f-(target.getResist1(3)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(11,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		if(effect=="konran2_f"){
			int residust = (int)(power*(1f-(target.getResist1(3)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(11,5);
				target.sing=0;
			}else{
				result[0] = -2;
			}
		}
		// The "genei" effects use resist1(4) and set status 12 or 13; the same statuses on an
		// attacker give its physical hits a 50% or 80% chance to become -2.
		if(effect=="genei1_i"){
			int residust = (int)(t*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(12,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="genei1_d"){
			int residust = (int)(d*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(12,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="genei2_i"){
			int residust = (int)(t*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(13,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="genei2_d"){
			int residust = (int)(d*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(13,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="genei2_f"){
			int residust = (int)(power*(1f-(target.getResist1(4)*0.01f))*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(13,5);
			}else{
				result[0] = -2;
			}
		}
		// Effects from "jakuka" through "sanman" ignore resistance entirely and are only scaled by
		// kokugan; they set statuses 14 to 25, several of which feed the physical damage
		// multiplier.
		if(effect=="jakuka1_i"){
			int residust = (int)(t*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(14,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="jakuka1_d"){
			int residust = (int)(d*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(14,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="jakuka2_i"){
			int residust = (int)(t*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(15,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="jakuka2_d"){
			int residust = (int)(d*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(15,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="nanka1_i"){
			int residust = (int)(t*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(16,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="nanka1_d"){
			int residust = (int)(d*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(16,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="nanka2_i"){
			int residust = (int)(t*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(17,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="nanka2_d"){
			int residust = (int)(d*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(17,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="teinou1_i"){
			int residust = (int)(t*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(18,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="teinou1_d"){
			int residust = (int)(d*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(18,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="teinou2_i"){
			int residust = (int)(t*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(19,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="teinou2_d"){
			int residust = (int)(d*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(19,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="heta1_i"){
			int residust = (int)(t*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(20,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="heta1_d"){
			int residust = (int)(d*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(20,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="heta2_i"){
			int residust = (int)(t*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(21,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="heta2_d"){
			int residust = (int)(d*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(21,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="donka1_i"){
			int residust = (int)(t*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(22,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="donka1_d"){
			int residust = (int)(d*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(22,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="donka2_i"){
			int residust = (int)(t*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(23,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="donka2_d"){
			int residust = (int)(d*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(23,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="sanman1_i"){
			int residust = (int)(t*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(24,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="sanman1_d"){
			int residust = (int)(d*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(24,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="sanman2_i"){
			int residust = (int)(t*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(25,5);
			}else{
				result[0] = -2;
			}
		}
		if(effect=="sanman2_d"){
			int residust = (int)(d*kokugan);
			if(Random.Range(0,100)<residust&&target.getStatus(1)==0){
				target.setStatus(25,5);
			}else{
				result[0] = -2;
			}
		}
		// "shoushitsu" clears every positive status from index 26 to the end of the status array;
		// zero and negative values are left as they are.
		if(effect=="shoushitsu"){
			for(int c=26;c<target.status.Length;c++){
				if(target.getStatus(c)>0){
					target.setStatus(c,0);
				}
			}
		}
		// "kaihukum" heals by Itl (doubled for job 8) times 0.9 to 1.1 times power percent, plus
		// 30. For example, Itl 60 for job 8 with power 100 heals about 150.
		if(effect=="kaihukum"){
			int tk = user.getItl();
			if(user.job==8){
				tk = tk*2;
			}
			int attack = (int)(tk*Random.Range(0.9f,1.1f)*((float)power*0.01)) + 30;
			if(target.getStatus(1)==0){
				target.incHp(attack);
				result[0] = attack;
			}
		}
		// "kaihukuf" heals a flat power times 0.9 to 1.1.
		if(effect=="kaihukuf"){
			int tk = power;
			int attack = (int)(tk*Random.Range(0.9f,1.1f));
			if(target.getStatus(1)==0){
				target.incHp(attack);
				result[0] = attack;
			}
		}
		// "kaihukuv" scales with the target's own Vit instead of the user's stats.
		if(effect=="kaihukuv"){
			int tk = target.getVit();
			int attack = (int)(tk*Random.Range(0.9f,1.1f)*((float)power*0.01));
			if(target.getStatus(1)==0){
				target.incHp(attack);
				result[0] = attack;
			}
		}
		// "kiryokuf" and "kiryokui" restore SP, flat or as a power percent of the user's Itl, only
		// while status 1 is 0.
		if(effect=="kiryokuf"){
			int attack = (int)(power*Random.Range(0.9f,1.1f));
			if(target.getStatus(1)==0){
				target.incSp(attack);
				result[0] = attack;
			}
		}
		if(effect=="kiryokui"){
			int tk = user.getItl();
			int attack = (int)(tk*Random.Range(0.9f,1.1f)*((float)power*0.01));
			if(target.getStatus(1)==0){
				target.incSp(attack);
				result[0] = attack;
			}
		}
		
		// The revive effects only act when status 1 is set: they clear it, set HP to 1 and reset
		// the character's walk speed to 1.
		if(effect=="sosei_i"&&target.getStatus(1)!=0){
			target.setStatus(1,0);
			target.setHp(1);
			GameObject.Find(target.obj).GetComponent<walkScript>().setSpeed(1);
		}
		if(effect=="sosei_f"&&target.getStatus(1)!=0){
			target.setStatus(1,0);
			target.setHp(1);
			GameObject.Find(target.obj).GetComponent<walkScript>().setSpeed(1);
		}
		// The "cdoku" variants zero statuses 3 to 5 unconditionally; the other c-effects clear
		// only positive values of their status pair.
		if(effect=="cdoku_i"){
			target.setStatus(3,0);
			target.setStatus(4,0);
			target.setStatus(5,0);
		}
		if(effect=="cdoku_f"){
			target.setStatus(3,0);
			target.setStatus(4,0);
			target.setStatus(5,0);
		}
		if(effect=="csuimin"){
			if(target.getStatus(6)>0){
				target.setStatus(6,0);
			}
			if(target.getStatus(7)>0){
				target.setStatus(7,0);
			}
		}
		if(effect=="cmahi"){
			if(target.getStatus(8)>0){
				target.setStatus(8,0);
			}
			if(target.getStatus(9)>0){
				target.setStatus(9,0);
			}
		}
		if(effect=="ckonran"){
			if(target.getStatus(10)>0){
				target.setStatus(10,0);
			}
			if(target.getStatus(11)>0){
				target.setStatus(11,0);
			}
		}
		if(effect=="cgenei"){
			if(target.getStatus(12)>0){
				target.setStatus(12,0);
			}
			if(target.getStatus(13)>0){
				target.setStatus(13,0);
			}
		}
		if(effect=="cjakuka"){
			if(target.getStatus(14)>0){
				target.setStatus(14,0);
			}
			if(target.getStatus(15)>0){
				target.setStatus(15,0);
			}
		}
		if(effect=="cnanka"){
			if(target.getStatus(16)>0){
				target.setStatus(16,0);
			}
			if(target.getStatus(17)>0){
				target.setStatus(17,0);
			}
		}
		if(effect=="cteinou"){
			if(target.getStatus(18)>0){
				target.setStatus(18,0);
			}
			if(target.getStatus(19)>0){
				target.setStatus(19,0);
			}
		}
		if(effect=="cheta"){
			if(target.getStatus(20)>0){
				target.setStatus(20,0);
			}
			if(target.getStatus(21)>0){
				target.setStatus(21,0);
			}
		}
		if(effect=="cdonka"){
			if(target.getStatus(22)>0){
				target.setStatus(22,0);
			}
			if(target.getStatus(23)>0){
				target.setStatus(23,0);
			}
		}
		if(effect=="csanman"){
			if(target.getStatus(24)>0){
				target.setStatus(24,0);
			}
			if(target.getStatus(25)>0){
				target.setStatus(25,0);
			}
		}
		// "cijou" clears every positive status from 2 through 25 in one pass.
		if(effect=="cijou"){
			for(int c=2;c<26;c++){
				if(target.getStatus(c)>0){
					target.setStatus(c,0);
				}
			}
		}
		// Buff pattern: each effect name maps to one status index, and the status is raised to
		// power only when the current value is lower, not negative, and the target's status 1 is
		// 0. Buffs therefore never stack or shorten: current 3 with power 5 becomes 5, current 5
		// with power 3 stays 5, and a negative value blocks the buff.
		if(effect=="kyouka1"){
			int clower = 26;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="kyouka2"){
			int clower = 27;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="kouka1"){
			int clower = 28;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="kouka2"){
			int clower = 29;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="kakusei1"){
			int clower = 30;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="kakusei2"){
			int clower = 31;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="jouzu1"){
			int clower = 32;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="jouzu2"){
			int clower = 33;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="kappatsu1"){
			int clower = 34;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="kappatsu2"){
			int clower = 35;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="shuchu1"){
			int clower = 36;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="shuchu2"){
			int clower = 37;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="teikou1"){
			int clower = 38;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="teikou2"){
			int clower = 39;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="fireatri"){
			int clower = 40;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="iceatri"){
			int clower = 41;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="energyatri"){
			int clower = 42;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="dokuatri"){
			int clower = 43;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="fireresist"){
			int clower = 44;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="iceresist"){
			int clower = 45;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="energyresist"){
			int clower = 46;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="dokuresist"){
			int clower = 47;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="saisei1"){
			int clower = 48;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="saisei2"){
			int clower = 49;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="saisei3"){
			int clower = 50;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="chouhatsu"){
			int clower = 51;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="bougyo"){
			int clower = 52;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="jouheki"){
			int clower = 53;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="yousai"){
			int clower = 54;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="shadan"){
			int clower = 55;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="hansha"){
			int clower = 56;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="kaihi"){
			int clower = 57;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="mukou"){
			int clower = 58;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="oshikaeshi"){
			int clower = 59;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="hangeki"){
			int clower = 60;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="kousha"){
			int clower = 61;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="geigeki"){
			int clower = 62;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="kiai1"){
			int clower = 63;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="kiai2"){
			int clower = 64;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="rentai1"){
			int clower = 65;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="rentai2"){
			int clower = 66;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="toukon1"){
			int clower = 67;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="toukon2"){
			int clower = 68;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		// Index 69 has no effect here; the mapping jumps from 68 to 70.
		if(effect=="rengeki"){
			int clower = 70;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="renbu"){
			int clower = 71;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="ranbu"){
			int clower = 72;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="musou"){
			int clower = 73;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="rensa"){
			int clower = 74;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="rinkai"){
			int clower = 75;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="yugou"){
			int clower = 76;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		if(effect=="boucho"){
			int clower = 77;
			if(target.getStatus(clower)<power&&target.getStatus(clower)>-1&&target.getStatus(1)==0){
				target.setStatus(clower,power);
			}
		}
		
		// The singing effects set the user's sing to a code from 1 to 9; physical damage reads
		// sing codes 1 and 2 through getSinging, and ailments that land reset a target's sing to
		// 0.
		if(effect=="skyouka"){
			user.sing = 1;
		}
		if(effect=="skouka"){
			user.sing = 2;
		}
		if(effect=="skakusei"){
			user.sing = 3;
		}
		if(effect=="sshuchu"){
			user.sing =4;
		}
		if(effect=="skapatsu"){
			user.sing = 5;
		}if(effect=="sgenki"){
			user.sing = 6;
		}
		if(effect=="ssaiki"){
			user.sing = 7;
		}
		if(effect=="sfukkatsu"){
			user.sing = 8;
		}
		if(effect=="siyashi"){
			user.sing = 9;
		}
		
		// The "karakuri" effects only act on targets whose obj name starts with "karakuri".
		if(effect=="shuri"&&target!=null&&target.obj.Substring(0,8)=="karakuri"){
			// The digit at position 8 of the user's obj name selects the petData slot to check. If
			// that slot is empty, a "ng" sound plays and nothing is healed; otherwise the target
			// heals by Dex times power percent times 0.9 to 1.1.
			int type = int.Parse(user.obj.Substring(8,1));
			if(gmscript.playerData.petData[type]!=null){
				int attack = (int) (user.getDex()*power*0.01*Random.Range(0.9f,1.1f));
				target.incHp(attack);
				result[0] = attack;
			}else{
				gmscript.playSe("ng");
			}
		}
		if(effect=="kairyo"&&target!=null&&target.obj.Substring(0,8)=="karakuri"){
			target.setStatus(26,5);
			target.setStatus(28,5);
		}
		// "jibaku" sets the target's HP to 0 and queues skill "3900" cast by that target with a
		// null target list in a new useScript instance; isnext is cleared so that instance resumes
		// the battle instead.
		if(effect=="jibaku"&&target!=null&&target.obj.Substring(0,8)=="karakuri"){
			UseSkillData[] jibaku = new UseSkillData[1];
			jibaku[0] = new UseSkillData();
			jibaku[0].useskill = DataBase.getSkillDataId("3900");
			jibaku[0].user = target;
			jibaku[0].target = null;
			jibaku[0].criticalrate = 0;
			isnext = false;
			target.setHp(0);
			GameObject skillObj = (GameObject)Instantiate(gmscript.skillPrefab);
			skillObj.GetComponent<useScript>().useSkill(jibaku,true);
		}
		// "karigoya" clears the playerData karigoya flag, plays "inn" music, switches to the
		// "DgnCmp" window and rebuilds the dungeon and team screens through ShiftScreen.
		if(effect=="karigoya"){
			gmscript.playerData.karigoya = false;
			gmscript.playBGM("inn",true);
			gmscript.windowMode = "DgnCmp";
			
			GameObject[] destroylist = new GameObject[]{GameObject.Find("Dungeon(Clone)"),GameObject.Find("Screen(Clone)"),GameObject.Find("Team(Clone)")};
			int questeventno = 30;
			GameObject[] makelist = new GameObject[]{gmscript.dungeonPrefab,gmscript.teamPrefab};
			int screenalpha = 340;
			string bgm = null;
			GameObject[] makelist2 = new GameObject[]{gmscript.menuCamp};
			int motoscreenalpha = 0;
			string obj = null;
			GameObject[] destroylist2 = new GameObject[]{GameObject.Find("MenuList(Clone)"),GameObject.Find("MenuCamp(Clone)")};
			gmscript.ShiftScreen(destroylist, questeventno, makelist, screenalpha, bgm, makelist2,motoscreenalpha,obj,destroylist2,false,true);
			
			// Team members whose status 1 is 0 are restored to full HP and SP; the others keep
			// their values.
			for(int c=0;c<gmscript.playerData.teamData.Length;c++){
				if(gmscript.playerData.teamData[c]!=null&&gmscript.playerData.teamData[c].getStatus(1)==0){
					gmscript.playerData.teamData[c].setHp(gmscript.playerData.teamData[c].getMaxHp());
					gmscript.playerData.teamData[c].setSp(gmscript.playerData.teamData[c].getMaxSp());
				}
			}
		}
		// "chousa" opens the research menu on the target and clears isnext, so this run does not
		// call startAction.
		if(effect=="chousa"){
			GameObject menuresearch = (GameObject)Instantiate(gmscript.menuResearch);
			menuresearch.GetComponent<MenuReasearch>().startResearch(target);
			isnext=false;
		}
		// "kantei" records the user in judgman, appends "Wim" to the window mode, replaces any
		// existing menu list with a fresh one, closes the camp menu and resets paging to 0.
		if(effect=="kantei"){
			gmscript.judgman = user;
			gmscript.windowMode = gmscript.windowMode+"Wim";
			Destroy(GameObject.Find("MenuList(Clone)"));
			GameObject menuList = (GameObject)Instantiate(gmscript.menuList);
			if(GameObject.Find("MenuCamp(Clone)")!=null){
				Destroy(GameObject.Find("MenuCamp(Clone)"));
			}
			
			gmscript.pagemax=0;
			gmscript.page=0;
		}
		// "koutai" only moves a cate 0 target from pos 0 to pos 1, shifting its scene object down
		// one unit on y to match.
		if(effect=="koutai"&&target.cate==0&&target.pos==0){
			target.pos = 1;
			GameObject charaObj = GameObject.Find(target.obj);
			Vector3 cpos = charaObj.transform.position;
			cpos.y = cpos.y-1;
			charaObj.transform.position = cpos;
		}
		if(effect=="upchest"){
			gmscript.playerData.upChestrate = 1;
		}
		// Both encounter effects store power in downEncount and reload encountcount from
		// getEncountrate; they differ only by name here.
		if(effect=="upencount"){
			gmscript.playerData.downEncount = power;
			gmscript.playerData.encountcount = gmscript.getEncountrate();
		}
		if(effect=="downencount"){
			gmscript.playerData.downEncount = power;
			gmscript.playerData.encountcount = gmscript.getEncountrate();
		}
		if(effect=="updrop"){
			gmscript.playerData.upDroprate = power;
		}
		// "mimic" starts a battle against a clone of enemy "0207" and closes the chest menus,
		// setting isCommand to true.
		if(effect=="mimic"){
			int[] droptable = DataBase.getDungeonDrop(gmscript.playerData.placeData[0],gmscript.playerData.placeData[1]);
			CharData mimic = DataBase.getEnemyData("0207").getClone();
			// The enemy level is four times the drop table's third value. When placeData[0] is 50
			// it is instead (12 + ijigenlevel) * 4; for example, ijigenlevel 3 gives 60. HP is
			// then set from capa[5].
			mimic.lv = droptable[2]*4;
			if(gmscript.playerData.placeData[0]==50){
				mimic.lv = (12+gmscript.playerData.ijigenlevel)*4;
			}
			mimic.hp = mimic.capa[5];
			CharData[] enemies = new CharData[]{mimic};
			GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>().setEncount(enemies,"battle",0);
			Destroy(GameObject.Find("Baloon_chest(Clone)"));
			Destroy(GameObject.Find("MenuChest(Clone)"));
			Destroy(GameObject.Find("MenuDungeon(Clone)"));
			gmscript.isCommand = true;
		}
		// "telepo" moves to random coordinates on the current floor, then rebuilds the dungeon
		// screen with a "teleport" sound.
		if(effect=="telepo"){
			gmscript.windowMode = "Dgn";
			// place is the same array as placeData, so the coordinates are changed in place during
			// the loop.
			int[] place = gmscript.playerData.placeData;
			bool saidan = true;
			int templ =0;
			do{
				place[2] = Random.Range(0,20);
				place[3] = Random.Range(0,20);
				// When placeData[0] is 50, the random draw is replaced. At an ijigenlevel
				// divisible by 5 and at least ijigenmaxlevel the position is fixed at (14, 10);
				// otherwise both coordinates are drawn from 5 to 9.
				if(place[0]==50){
					if(gmscript.playerData.ijigenlevel%5==0&&gmscript.playerData.ijigenlevel>=gmscript.playerData.ijigenmaxlevel){
						place[2] = 14;
						place[3] = 10;
					}else{
						place[2] = Random.Range(5,10);
						place[3] = Random.Range(5,10);
					}
				}
				// When place[0] is 4 and place[1] is 8, a position with x from 8 to 13 and y from
				// 7 to 11 is rejected and rerolled.
				if(place[0]==4&&place[1]==8&&place[2]>7&&place[2]<14&&place[3]>6&&place[3]<12){
					saidan = false;
					Debug.Log("ラスボスの場所にテレポートしない");
				}
				// templ is 1 only after a rejection; saidan is reset to true so each pass starts
				// as accepted.
				templ = saidan ? 0 : 1;
				saidan = true;
			}while(templ!=0);
			gmscript.playerData.placeData = place;
			
			GameObject[] destroylist = new GameObject[]{GameObject.Find("Dungeon(Clone)"),GameObject.Find("Screen(Clone)"),GameObject.Find("Team(Clone)"),GameObject.Find("win_text(Clone)")};
			int questeventno = 30;
			GameObject[] makelist = new GameObject[]{gmscript.dungeonPrefab,gmscript.teamPrefab};
			int screenalpha = 20;
			string bgm = null;
			GameObject[] makelist2 = new GameObject[]{gmscript.menuDungeon[gmscript.systemData.buttontype]};
			int motoscreenalpha = 0;
			string obj = null;
			GameObject[] destroylist2 = new GameObject[]{GameObject.Find("MenuDungeon(Clone)"),GameObject.Find("MenuChest(Clone)"),GameObject.Find("MenuCamp(Clone)")};
			gmscript.playSe("teleport");
			gmscript.ShiftScreen(destroylist, questeventno, makelist, screenalpha, bgm, makelist2,motoscreenalpha,obj,destroylist2,false,true);
		}
		// "fall" moves one floor deeper by incrementing placeData[1] and rebuilds the dungeon
		// screen with a "fall" sound.
		if(effect=="fall"){
			gmscript.windowMode = "Dgn";
			int[] place = gmscript.playerData.placeData;
			place[1]+=1;
			gmscript.playerData.placeData = place;
			
			GameObject[] destroylist = new GameObject[]{GameObject.Find("Dungeon(Clone)"),GameObject.Find("Screen(Clone)"),GameObject.Find("Team(Clone)"),GameObject.Find("win_text(Clone)"),GameObject.Find("fall(Clone)")};
			int questeventno = 30;
			GameObject[] makelist = new GameObject[]{gmscript.dungeonPrefab,gmscript.teamPrefab};
			int screenalpha = 20;
			string bgm = null;
			GameObject[] makelist2 = new GameObject[]{gmscript.menuDungeon[gmscript.systemData.buttontype]};
			int motoscreenalpha = 0;
			string obj = null;
			GameObject[] destroylist2 = new GameObject[]{GameObject.Find("MenuDungeon(Clone)"),GameObject.Find("MenuChest(Clone)")};
			gmscript.playSe("fall");
			gmscript.ShiftScreen(destroylist, questeventno, makelist, screenalpha, bgm, makelist2,motoscreenalpha,obj,destroylist2,false,true);
		}
		// "kikan" sets placeData to {-1, 0, 0, 0}, then switches to the town screen and "town"
		// music.
		if(effect=="kikan"){
			gmscript.windowMode = "Twn";
			gmscript.playerData.placeData = new int[]{-1,0,0,0};

			GameObject[] destroylist = new GameObject[]{GameObject.Find("Dungeon(Clone)"),GameObject.Find("Screen(Clone)"),GameObject.Find("Team(Clone)")};
			int questeventno = 30;
			GameObject[] makelist = new GameObject[]{gmscript.townPrefab};
			int screenalpha = 20;
			string bgm = "town";
			GameObject[] makelist2 = new GameObject[]{gmscript.menuTown};
			int motoscreenalpha = 0;
			string obj = null;
			GameObject[] destroylist2 = new GameObject[]{GameObject.Find("MenuCamp(Clone)")};
			gmscript.playSe("teleport");
			gmscript.ShiftScreen(destroylist, questeventno, makelist, screenalpha, bgm, makelist2,motoscreenalpha,obj,destroylist2,false,true);
		}
		if(effect=="ijigen"){
			gmscript.goIjigen(gmscript.playerData.ijigenmovelevel,3);
		}
		// "tamago" sets the target's pet to the power value, with level 1 and experience 0.
		if(effect=="tamago"){
			target.pet = power;
			target.petlv = 1;
			target.petexp = 0;
		}
		// "tousou" turns all four WalkChar objects, starts the battle's escape with power, and
		// clears isnext so this run does not call startAction.
		if(effect=="tousou"){
			gmscript.playSe("move");
			GameObject.Find("WalkChar0").GetComponent<walkScript>().turnWalk(2);
			GameObject.Find("WalkChar1").GetComponent<walkScript>().turnWalk(2);
			GameObject.Find("WalkChar2").GetComponent<walkScript>().turnWalk(2);
			GameObject.Find("WalkChar3").GetComponent<walkScript>().turnWalk(2);
			GameObject.Find("Battle(Clone)").GetComponent<btlScript>().actionEscape(power);
			isnext = false;
		}
		// Effects that touch only game state return {-1, -1}, unless a failed roll set -2.
		return result;
	}
}
