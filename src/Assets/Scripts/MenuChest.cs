/*
 * Runs a timed trap-disarm sequence on a chest. removeTrap sets gmscript, opens a status textbox
 * and starts the frame counter, and it must run before Start, which reads gmscript to place a
 * balloon above the disarming character. Update counts frames, rolls the disarm check at frame 200
 * and, after frame 300, opens the item menu and destroys the balloon and itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;



public class MenuChest : MonoBehaviour {


	private telretia2DScript telretia;
	private gmScript gmscript; 
	private GameObject textbox;

	public  GameObject baloon;
	/// <summary>
	/// isremove gates Update, count is a per-frame counter, and trapno keeps the triggered trap
	/// after the chest's own trap is cleared.
	/// </summary>
	private bool isremove = false;
	private int  count = 0;
	private int  trapno = 0;

	void Awake(){
		GameObject.Find ("Main Camera").GetComponent<telretia2DScript> ().setScaling (this.gameObject);
	}

	// Use this for initialization
	void Start () {
		telretia = GameObject.Find ("Main Camera").GetComponent<telretia2DScript> ();

	
		GameObject tempbaloon = Instantiate(baloon);
		// The balloon hangs under the team object rather than this chest, so Update has to find
		// and destroy it by name.
		tempbaloon.transform.parent = GameObject.Find ("Team(Clone)").transform;
		Vector3 temppos = GameObject.Find (gmscript.removeman.obj).transform.position;
		temppos.y += 2.5f;
		tempbaloon.transform.position = temppos;
	
	}
	


	// Update is called once per frame
	void Update () {
		if (isremove) {
				// This first fires at frame 301, and never fires if the triggered trap was 5 or 6.
				if (count > 300  &&  trapno != 5 && trapno != 6){
						Debug.Log (gmscript.charangechest.trap);
						gmscript.playSe("open");
						count = 0;
						isremove = false;
						gmscript.isCommand = true;
						gmscript.windowMode += "Cim";
						gmscript.pagemax = 0;
						gmscript.page = 0;
						GameObject loot = Instantiate(gmscript.menuList);
						Destroy(GameObject.Find ("Baloon_chest(Clone)").gameObject);
						Destroy (this.gameObject);
				}
				if(count == 200){
						int dex = gmscript.removeman.getDex();
						if(gmscript.removeman.job == 5){
								dex *=2;
						}
						
						// Integer Random.Range excludes its upper bound, so with traplv 10 and dex
						// 4, rolls 5 to 9 fail, which is half the time; job 5 doubles dex to 8 and
						// leaves only roll 9.
						if(UnityEngine.Random.Range(0, gmscript.charangechest.traplv) > dex){
								gmscript.playSe("chestng");
								gmscript.setTextbox(textbox, DataBaseText.getText("trapfailed",gmscript.systemData.language) + DataBaseText.getText("trap"+ gmscript.charangechest.trap,gmscript.systemData.language),"","");
								GameObject.Find("Baloon_chest(Clone)").transform.GetComponent<Animator>().Play("chest_failed");
								
								
								
								
								//スキルデータを作成
								SkillData skill = DataBase.getSkillDataId(""+(8000 + (gmscript.charangechest.trap-1)));
								//スキルを使用するキャラ
								CharData user   = gmscript.removeman;
								// The trapped character casts the trap's skill on itself; trap 3
								// maps to skill id 8002.
								UseSkillData[] usedata = new UseSkillData[1];
								usedata[0] = new UseSkillData();
								usedata[0].useskill = skill;
								usedata[0].user     = user;
								usedata[0].target   = new CharData[]{user};
								usedata[0].criticalrate = 0;
								GameObject use = Instantiate (gmscript.skillPrefab);
								use.GetComponent<useScript>().useSkill(usedata,false);

								// Clearing the chest's trap stops it from firing again, and trapno
								// keeps the value for the frame-300 check.
								trapno = gmscript.charangechest.trap;
								gmscript.charangechest.trap = 0;
								
								
								count ++;
						}else{
								gmscript.playSe("chestok");
								gmscript.setTextbox(textbox, DataBaseText.getText("trapsuccess",gmscript.systemData.language),"","");
								GameObject.Find("Baloon_chest(Clone)").transform.GetComponent<Animator>().Play("chest_success");
								trapno = 0;
								gmscript.charangechest.trap = 0;
								count ++;
						}
				}else if(count == 20 || count  == 40 || count == 120 || count == 140){
				gmscript.playSe("unlock");
				count ++;
				}else{
						count ++;
				}
		}

	}
	
	
	public void removeTrap(){
		
		// Commands stay blocked until Update turns isCommand back on when the chest opens.
		GameObject.Find("GameManager").GetComponent<gmScript>().isCommand = false ;
		count = 0;
		isremove = true;
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		textbox   = Instantiate (gmscript.winText);
		textbox.transform.parent = this.gameObject.transform;
		
		gmscript.setTextbox(textbox, gmscript.removeman.name[0] + DataBaseText.getText("trapremoving",gmscript.systemData.language),"","");
		
	}
	



}
