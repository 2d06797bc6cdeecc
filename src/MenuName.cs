/*
 * Runs on the male and female buttons of the character-naming screen. Start shows a three-line
 * prompt. Update waits for a touch while gmscript.isCommand is set, then checks gmscript.charname.
 * A bad name is rejected with a message. A good one records the sex, extends the window mode,
 * opens the job menu and removes this screen.
 */
using UnityEngine;

public class MenuName:MonoBehaviour
{
	private telretia2DScript telretia;
	private gmScript gmscript;
	
	private GameObject textbox;
	
	void Start()
	{
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		
		// Every button with this script creates its own textbox under itself, so the two buttons
		// produce two textboxes.
		textbox = (GameObject)Instantiate(gmscript.winText);
		textbox.transform.parent = gameObject.transform;
		
		gmscript.setTextbox(textbox,
			DataBaseText.getText("inputcomment0", gmscript.systemData.language),
			DataBaseText.getText("inputcomment1", gmscript.systemData.language),
			DataBaseText.getText("inputcomment2", gmscript.systemData.language));
		
	}
	
	void Update()
	{
		if(telretia.getTouchDown(gameObject) && gmscript.isCommand)
		{
			if(gameObject.name == "button_male" || gameObject.name == "button_female")
			{
				gmscript.playSe("touch");
				// The touch sound has already played, so a rejected name plays both "touch" and
				// "ng".
				if(gmscript.charname == string.Empty)
				{
					gmscript.playSe("ng");
					gmscript.setTextbox(textbox, DataBaseText.getText("mozikuhaku", gmscript.systemData.language), string.Empty, string.Empty);
				}
				else if(gmscript.charname.Length > 8)
				{
					gmscript.playSe("ng");
					gmscript.setTextbox(textbox, DataBaseText.getText("moziover", gmscript.systemData.language), string.Empty, string.Empty);
				}
				else
				{
					if(gameObject.name == "button_male")
					{
						gmscript.charsex = 0;
					}
					if(gameObject.name == "button_female")
					{
						gmscript.charsex = 1;
					}
					
					// The text is appended, so whatever windowMode already held is kept in front
					// of "Sjb".
					gmscript.windowMode += "Sjb";
					
					GameObject winobj = (GameObject)Instantiate(gmscript.menuJob);
					
					// Destroying the parent removes the whole naming screen, including both
					// buttons.
					Destroy(gameObject.transform.parent.gameObject);
				}
			}
		}
	}
}
