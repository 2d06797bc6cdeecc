/*
 * Handles the language choice screen. On a click while commands are allowed, it checks for a 2D
 * collider under the pointer and sets the language from the hit button's name. It then saves the
 * system data, switches to the title window, and starts the title music and logos. Finally it
 * removes itself.
 */
using UnityEngine;

public class MenuLanguage : MonoBehaviour {

	//カメラのスクリプト
	private telretia2DScript telretia;
	private gmScript gmscript;

	
	// Use this for initialization
	void Start () {
		telretia = GameObject.Find ("Main Camera").GetComponent<telretia2DScript> ();
		gmscript  = GameObject.Find ("GameManager").GetComponent<gmScript> ();
	}



	
	// Update is called once per frame
	void Update () 
	{
		//ボタン部分がクリックされたとき
		if(Input.GetMouseButtonDown(0) && gmscript.isCommand){
			//タッチした座標にあるめにゅーが取れる		
			Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			//RayCast使う		
			Collider2D col = Physics2D.OverlapPoint(pos);
			
			//nullでない
			if(col){	        	

				// Any collider counts as a hit; a name other than Button_ja or Button_en keeps the
				// old language but still saves and goes on to the title.
				GameObject temp = col.gameObject;

				//オブジェクトの名前でコマンド判断
				if (temp.name == "Button_ja"){
					
					gmscript.systemData.language = 0;
				}
				
				if (temp.name == "Button_en"){					
					gmscript.systemData.language = 1;
				}
				//セーブ
				gmscript.SaveSystemdata();
				Debug.Log("言語:"+gmscript.systemData.language);



				//タイトルウィンドウ生成
				gmscript.windowMode="Wtc";


				//ロゴ表示
				gmscript.playBGM("title",true);//BGMスタート
				// The logo is picked by the language just saved, 0 or 1; an object named
				// "Title(Clone)" must already exist to parent it.
				GameObject logo_title = (GameObject)Instantiate(gmscript.logo_title[gmscript.systemData.language]);
				logo_title.transform.parent = GameObject.Find("Title(Clone)").transform;
				
				GameObject takibi = (GameObject)Instantiate(gmscript.logo_start);
				takibi.transform.parent = GameObject.Find("Title(Clone)").transform;
				

				// Removing itself stops any later click from running this again.
				Destroy(gameObject);


			}
			
		}

	}
}
