/*
 * Runs the job-selection menu, both for choosing a new character's job and for changing an
 * existing character's job. The same script sits on the root menu and on each of its buttons. The
 * root instance sets up the description textbox and the button art, and removes the job buttons
 * that are not available. Touched buttons either write their jobno into gmscript.charjob, or
 * confirm the choice. Confirming reads gmscript.getWinstr(): "Sjb" saves a new character into the
 * first empty slot, and "Scb" changes the selected character's job. Both then open the guild menu.
 */
using UnityEngine;
//職業選択
public class MenuJob : MonoBehaviour {

	//カメラのスクリプト
	private telretia2DScript telretia;
	private gmScript gmscript;

	//セリフのテキストボックスを入れる変数
	private GameObject textbox;

	/// <summary>
	/// Job index this button writes into gmscript.charjob when touched; it also indexes
	/// DataBase.jobData for the textbox text.
	/// </summary>
	public int jobno;


	/// <summary>
	/// Indexed 0 to 11 by button number in Start; gmscript.charsex 0 picks job_male and 1 picks
	/// job_female.
	/// </summary>
	public Texture[] job_male;
	public Texture[] job_female;

	void Awake () {
		GameObject.Find ("Main Camera").GetComponent<telretia2DScript> ().setScaling (gameObject);
	}

	// Use this for initialization
	void Start () {
		telretia = GameObject.Find ("Main Camera").GetComponent<telretia2DScript> ();
		gmscript  = GameObject.Find ("GameManager").GetComponent<gmScript> ();



		
	
		// Only the root menu instance builds the textbox, sets the button textures and removes
		// locked buttons; the button instances skip this block.
		if (gameObject.name == "MenuJob(Clone)") {
	
			

			//しゃべる君ウィンドウの作成
			textbox = (GameObject)Instantiate(gmscript.winText);
			textbox.transform.parent =  gameObject.transform;
					
			// Shows the job already held in gmscript.charjob, in the language given by
			// systemData.language.
			gmscript.setTextbox(textbox,"<"+DataBase.jobData[gmscript.charjob].name[gmscript.systemData.language]+">",
			                   	           DataBase.jobData[gmscript.charjob].comment1[gmscript.systemData.language],
			                   	           DataBase.jobData[gmscript.charjob].comment2[gmscript.systemData.language] );


						//初期職業
			Texture[] temp=null;
			if(gmscript.charsex==0){
				temp=job_male;
			}
			if(gmscript.charsex==1){
				temp=job_female;
			}
			
			for(int i=0;i<12;i++){
				// Pads to two digits by keeping the last two characters: i=5 gives "005" then
				// "05", and i=11 gives "0011" then "11".
				string str = "00" + i;
				str=str.Substring(str.Length - 2, 2);
				transform.FindChild("button_job"+str).gameObject.transform.guiTexture.texture=temp[i];
			}

			//隠し職
			if(gmscript.getWinstr()=="Sjb"){
				Destroy(transform.FindChild("button_job08").gameObject);
				Destroy(transform.FindChild("button_job09").gameObject);
				Destroy(transform.FindChild("button_job10").gameObject);
				Destroy(transform.FindChild("button_job11").gameObject);
			}
			//転職ボタン
			if(gmscript.getWinstr()=="Scb"){

				bool kaihou7=false;
				bool kaihou8=false;
				bool kaihou9=false;
				bool kaihou10=false;
				
				CharData chardata= gmscript.playerData.getCharDataId(gmscript.selectcharid);

				//昏睡　モンク=レンジャー
				if(chardata.joblv[1]>=20 && chardata.joblv[5]>=20 ){
					kaihou7=true;
					gmscript.playerData.jobkaihou[8]=true;			
				}
				//忍者　アサシン=ウィザード
				if(chardata.joblv[2]>=20 && chardata.joblv[3]>=20 ){
					kaihou8=true;
					gmscript.playerData.jobkaihou[9]=true;	
				}
				//幻想　プリースト=クレリック
				if(chardata.joblv[4]>=20 && chardata.joblv[6]>=20 ){
					kaihou9=true;
					gmscript.playerData.jobkaihou[10]=true;	
				}
				//邪神　ウォーリア=パラディン
				if(chardata.joblv[7]>=20 && chardata.joblv[8]>=20 ){
					kaihou10=true;
					gmscript.playerData.jobkaihou[11]=true;	
				}
				
				// Buttons are removed by this character's own levels only, even if jobkaihou was
				// already true from another character.
				if(kaihou7==false){
					Destroy(transform.FindChild("button_job08").gameObject);
				}
				if(kaihou8==false){
					Destroy(transform.FindChild("button_job09").gameObject);
				}
				if(kaihou9==false){
					Destroy(transform.FindChild("button_job10").gameObject);
				}
				if(kaihou10==false){
					Destroy(transform.FindChild("button_job11").gameObject);
				}

			}

		}
	
	}


	
	// Update is called once per frame
	void Update () 
	{

		if (gameObject.name == "select") {
			// The symbol index is one below charjob: charjob=3 gives "02", and charjob=11 gives
			// "010" then "10".
			string str = "0" + (gmscript.charjob-1);
			str=str.Substring(str.Length - 2, 2);
			GameObject.Find("select").guiTexture.pixelInset=GameObject.Find("symbol_job"+str).guiTexture.pixelInset;
		}



		//選択ボタン
		if (telretia.getTouchDown (gameObject) && gmscript.isCommand) {
			if( gameObject.tag == "job_select") {
				
				gmscript.playSe ("touch");

				gmscript.charjob=jobno;

				gmscript.setTextbox(textbox,"<"+DataBase.jobData[gmscript.charjob].name[gmscript.systemData.language]+">",
				                    DataBase.jobData[gmscript.charjob].comment1[gmscript.systemData.language],
				                    DataBase.jobData[gmscript.charjob].comment2[gmscript.systemData.language] );



				
			}
			//決定ボタン
			if (gameObject.name == "button_check")   {
			gmscript.playSe ("touch");

			//初作成
			if(gmscript.getWinstr()=="Sjb"){

				//キャラデータ製作
				CharData	chardata = new CharData();
				// The new character's id is the current charnum as a string.
				chardata.createNewchar(""+gmscript.playerData.charnum,gmscript.charname,
				                       gmscript.charsex,gmscript.charjob);
				gmscript.charname="";
				
				int ii=0;
				
				// ii stops at the first null slot, so the new character fills the lowest free
				// entry.
				for(ii=0;ii<gmscript.playerData.charData.Length;ii++){
					if(gmscript.playerData.charData[ii]==null){
						break;
					}
				}

				//代入
				gmscript.playerData.charData[ii]=chardata; 
				// Incrementing charnum gives the next created character a different id.
				gmscript.playerData.charnum ++;

				//チュートリアルのフラグ変更 1->2
				if(gmscript.playerData.tutorial==1){
					gmscript.playerData.tutorial=2;
				}
				
				//プレイヤーセーブ
				gmscript.SavePlayerdata();
				
			}

			//転職
			if(gmscript.getWinstr()=="Scb"){
				
				CharData chardata = gmscript.playerData.getCharDataId(gmscript.selectcharid);
				
				//装備　色を初期化する
				chardata.setArm(gmscript.playerData.getItemDataId("0"));
				chardata.setArm(gmscript.playerData.getItemDataId("1"));
				chardata.setArm(gmscript.playerData.getItemDataId("2"));
				chardata.setArm(gmscript.playerData.getItemDataId("3"));
				
				//転職
				chardata.job=gmscript.charjob;
				
				//HP MP回復
				chardata.setHp(chardata.getMaxHp());
				chardata.setSp(chardata.getMaxSp());
				
				//状態異常回復
				for(int ii=26;ii<chardata.status.Length;ii++){
					if(chardata.status[ii] >0){
						chardata.status[ii]=0;
					}
				}		

				//スキル
				chardata.getNewskill(0);

				//ポケットスキル初期化
				for(int ii=0; ii<chardata.setskill.Length; ii++){
					chardata.setskill[ii]="0000";
				}

			}


				// Both the creation and the job-change paths end here, returning to "TwnBar" with
				// a new guild menu.
				gmscript.playSe ("lvup");
				gmscript.windowMode = "TwnBar";
			
				GameObject temp = (GameObject)Instantiate(gmscript.menuGuild);
			

				// Destroys the confirm button's parent rather than the button itself, after the
				// guild menu has been created.
				Destroy(gameObject.transform.parent.gameObject);

			}
		}


	}

}
