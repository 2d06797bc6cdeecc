/*
 * Drives the settings menu. Each button carries this component, shows the texture for its current
 * setting in Start and reacts to a touch in Update while gmscript.isCommand is set. Sound,
 * language and button type are flipped in gmscript.systemData and saved at once, and the language
 * and button type buttons then rebuild the whole menu. Other buttons save player data, wipe it
 * after repeated taps, open help, or shift back to the title screen.
 */
using UnityEngine;

public class MenuSetting:MonoBehaviour
{
	private telretia2DScript telretia;
	private gmScript gmscript;
	private GameObject textbox;
	public Texture soundon;
	public Texture soundoff;
	public Texture[] language;
	public Texture[] buttontype;
	
	void Awake()
	{
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}
	
	void Start()
	{
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		
		// Every object with this component makes its own textbox, but the save and delete messages
		// go to the one on the parent panel.
		textbox = (GameObject)Instantiate(gmscript.winText);
		textbox.transform.parent = gameObject.transform;
		
		Destroy(gmscript.arrow);
		
		// Tutorial step 5 prompts the player to save; the save button advances it to 6.
		if(gmscript.playerData.tutorial == 5)
		{
			gmscript.setTextbox(textbox,
			DataBaseText.getText("letssave2", gmscript.systemData.language),
			DataBaseText.getText("letssave3", gmscript.systemData.language),
			string.Empty);
		}
		
		if(gameObject.name == "button_sound" && gmscript.systemData.sound)
		{
			gameObject.guiTexture.texture = soundon;
		}
		if(gameObject.name == "button_sound" && !gmscript.systemData.sound)
		{
			gameObject.guiTexture.texture = soundoff;
		}
		
		// Both counters are reset whenever a menu object starts, so an unfinished delete
		// confirmation starts over when the menu is rebuilt.
		gmscript.cheattouch = 0;
		gmscript.ischecktouch = 0;
		
		if(gameObject.name == "button_language")
		{
			gameObject.guiTexture.texture = language[gmscript.systemData.language];
		}
		if(gameObject.name == "button_type")
		{
			gameObject.guiTexture.texture = buttontype[gmscript.systemData.buttontype];
		}
	}
	
	void Update()
	{
		if(telretia.getTouchDown(gameObject) && gmscript.isCommand)
		{
			if(gameObject.name == "button_backtitle")
			{
				gmscript.playSe("touch");
				gmscript.stopBGM();
				gmscript.windowMode = "Ttl";
				// Scene roots handed to ShiftScreen together with the title prefab and this menu's
				// panel; GameObject.Find returns null for any root not present.
				GameObject[] outprefab =
				{
					GameObject.Find("Town(Clone)"),
					GameObject.Find("Dungeon(Clone)"),
					GameObject.Find("Screen(Clone)"),
					GameObject.Find("Team(Clone)")
				};
				int time1 = 30;
				GameObject[] winobj1 =
				{
					gmscript.titlePrefab
				};
				int wait1 = 0;
				string bgm1 = null;
				GameObject[] winobj2 = null;
				int time2 = 0;
				string bgm2 = null;
				GameObject[] outWin =
				{
					gameObject.transform.parent.gameObject
				};
				gmscript.ShiftScreen(outprefab, time1, winobj1, wait1, bgm1, winobj2, time2, bgm2, outWin, false, false);
			}
			
			//BGM設定
			if(gameObject.name == "button_sound")
			{
				// Flips systemData.sound, sets the mute state of both audio sources and the button
				// texture in the same step, and then saves.
				if(gmscript.systemData.sound)
				{
					GameObject.Find("BGM(Clone)").GetComponent<AudioSource>().mute = false;
					GameObject.Find("SE").GetComponent<AudioSource>().mute = false;
					gmscript.playSe("touch");
					gameObject.guiTexture.texture = soundoff;
					gmscript.systemData.sound = false;
				}
				else
				{
					GameObject.Find("BGM(Clone)").GetComponent<AudioSource>().mute = true;
					GameObject.Find("SE").GetComponent<AudioSource>().mute = true;
					gameObject.guiTexture.texture = soundon;
					gmscript.systemData.sound = true;
				}
				
				gmscript.SaveSystemdata();
			}
			
			//言語切り替え
			if(gameObject.name == "button_language")
			{
				gmscript.playSe("touch");
				
				// Only values 0 and 1 toggle; any other value is left unchanged.
				if(gmscript.systemData.language == 0)
				{
					gmscript.systemData.language = 1;
				}
				else if(gmscript.systemData.language == 1)
				{
					gmscript.systemData.language = 0;
				}
				
				gmscript.SaveSystemdata();
				
				//再読み込み
				GameObject winobj = (GameObject)Instantiate(gmscript.menuSetting);
				
				// A fresh menu is instantiated and the old panel destroyed, so every button runs
				// Start again and shows the textures for the new language.
				Destroy(gameObject.transform.parent.gameObject);
			}
			
			//ボタンタイプ切り替え
			if(gameObject.name == "button_type")
			{
				gmscript.playSe("touch");
				
				if(gmscript.systemData.buttontype == 0)
				{
					gmscript.systemData.buttontype = 1;
				}
				else if(gmscript.systemData.buttontype == 1)
				{
					gmscript.systemData.buttontype = 0;
				}
				
				gmscript.SaveSystemdata();
				
				//再読み込み
				GameObject winobj = (GameObject)Instantiate(gmscript.menuSetting);
				
				// Rebuilt the same way so the button type texture is refreshed on every button.
				Destroy(gameObject.transform.parent.gameObject);
			}
			
			//データセーブ
			if(gameObject.name == "button_datasave")
			{
				if(gmscript.playerData.tutorial == 5)
				{
					gmscript.playerData.tutorial = 6;
				}
				
				gmscript.SavePlayerdata();
				gmscript.playSe("chestok");
				
				gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuSetting>().textbox,
					DataBaseText.getText("datasave", gmscript.systemData.language), string.Empty, string.Empty);
			}
			
			//データ削除
			if(gameObject.name == "button_datadelete")
			{
				gmscript.playSe("touch");
				
				// Deletion needs three taps: the first shows the warning and sets the counter to
				// 1, the second only raises it to 2, and the third clears the saved player data
				// and returns to the title with the title music.
				if(gmscript.ischecktouch == 0)
				{
					gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuSetting>().textbox,
						DataBaseText.getText("checkdeldata0", gmscript.systemData.language), 
						DataBaseText.getText("checkdeldata1", gmscript.systemData.language), DataBaseText.getText("checkdeldata2", gmscript.systemData.language));
					gmscript.ischecktouch++;
				}
				else if(gmscript.ischecktouch == 2)
				{
					//データ削除
					PlayerPrefs.SetString("playerdata", null);
					gmscript.ischecktouch = 0;
					
					gmscript.windowMode = "Ttl";
					GameObject[] outprefab =
					{
						GameObject.Find("Town(Clone)"),
						GameObject.Find("Dungeon(Clone)"),
						GameObject.Find("Screen(Clone)"),
						GameObject.Find("Team(Clone)")
					};
					int time1 = 30;
					GameObject[] winobj1 =
					{
						gmscript.titlePrefab
					};
					int wait1 = 0;
					string bgm1 = "title";
					GameObject[] winobj2 = null;
					int time2 = 0;
					string bgm2 = null;
					GameObject[] outWin =
					{
						gameObject.transform.parent.gameObject
					};
					gmscript.ShiftScreen(outprefab, time1, winobj1, wait1, bgm1, winobj2, time2, bgm2, outWin, false, false);
				}
				else
				{
					gmscript.ischecktouch += 1;
				}
			}
			
			//ヘルプ
			if(gameObject.name == "button_helpsite")
			{
				gmscript.playSe("touch");
				// Opens the help page in the external browser.
				Application.OpenURL("http://helpsite.example/dungeonrpg/help_jp");
			}
		}
	}
}
