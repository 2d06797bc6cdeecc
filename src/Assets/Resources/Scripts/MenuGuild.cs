/*
 * Prepares the menu's tutorial guidance when it starts. Start makes a textbox under this object
 * from the game manager's prefab and removes the previous arrow. It then picks message keys and an
 * arrow by the saved tutorial stage. Stages 1 to 5 and 17 are handled; any other stage leaves the
 * textbox without text set here.
 */
using UnityEngine;

public class MenuGuild : MonoBehaviour
{
	
	telretia2DScript	telretia;
	gmScript			gmscript;
	
	GameObject			textbox;
	
	//***************************************
	
	// Use this for initialization
	void Start ()
	{
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		textbox = (GameObject)Instantiate(gmscript.winText);
		// Parenting ties the textbox to this menu, so it is destroyed along with it.
		textbox.transform.parent = gameObject.transform;
		// The old arrow is removed first so that each branch below that needs one can store a
		// fresh instance in gmscript.arrow.
		Destroy(gmscript.arrow);
		
		if(gmscript.playerData.tutorial == 1)
		{
			gmscript.setTextbox(textbox,
								DataBaseText.getText("letscreatechar1",gmscript.systemData.language),
								DataBaseText.getText("letscreatechar2",gmscript.systemData.language),
								DataBaseText.getText("letscreatechar3",gmscript.systemData.language));
			// Stage 1 uses arrow prefab 0; stages 2, 3, 4 and 17 use prefab 3, placed per stage.
			gmscript.arrow = (GameObject)Instantiate(gmscript.tutorial_arrow[0]);
			Vector3 workpos = new Vector3(-5f,3f,0f);
			gmscript.arrow.transform.position = workpos;
		}
		else if(gmscript.playerData.tutorial == 2)
		{
			gmscript.setTextbox(textbox,
								DataBaseText.getText("letseditteam",gmscript.systemData.language),
								"",
								"");
			gmscript.arrow = (GameObject)Instantiate(gmscript.tutorial_arrow[3]);
			Vector3 workpos = new Vector3(4.5f,12f,0f);
			gmscript.arrow.transform.position = workpos;
		}
		else if(gmscript.playerData.tutorial == 3)
		{
			gmscript.setTextbox(textbox,
								DataBaseText.getText("letsshopping",gmscript.systemData.language),
								"",
								"");
			gmscript.arrow = (GameObject)Instantiate(gmscript.tutorial_arrow[3]);
			Vector3 workpos = new Vector3(5f,-2f,0f);
			gmscript.arrow.transform.position = workpos;
		}
		else if(gmscript.playerData.tutorial == 4)
		{
			gmscript.setTextbox(textbox,
								DataBaseText.getText("letsequip3",gmscript.systemData.language),
								DataBaseText.getText("letsequip4",gmscript.systemData.language),
								"");
			gmscript.arrow = (GameObject)Instantiate(gmscript.tutorial_arrow[3]);
			Vector3 workpos = new Vector3(4.5f,12f,0f);
			gmscript.arrow.transform.position = workpos;
		}
		else if(gmscript.playerData.tutorial == 5)
		{
			// Stage 5 shows only text; with the old arrow already destroyed, no arrow is on screen
			// for this stage.
			gmscript.setTextbox(textbox,
								DataBaseText.getText("letsdisarm1",gmscript.systemData.language),
								DataBaseText.getText("letsdisarm2",gmscript.systemData.language),
								"");
		}
		else if(gmscript.playerData.tutorial == 17)
		{
			gmscript.setTextbox(textbox,
								DataBaseText.getText("letssetskill3",gmscript.systemData.language),
								DataBaseText.getText("letssetskill4",gmscript.systemData.language),
								"");
			gmscript.arrow = (GameObject)Instantiate(gmscript.tutorial_arrow[3]);
			Vector3 workpos = new Vector3(4.5f,12f,0f);
			gmscript.arrow.transform.position = workpos;
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
}
