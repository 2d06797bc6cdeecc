/*
 * Scales the object through the main camera's script, then sets it up by its name in the scene. A
 * clone gets a textbox and, at tutorial stage 6, a prompt with an arrow; an object named Button
 * deletes itself while event flag 11 is 0.
 */
using UnityEngine;

public class MenuEntrance : MonoBehaviour
{

	telretia2DScript	telretia;
	gmScript			gmscript;
	
	GameObject			textbox;
	
	//***************************************
	
	void Awake()
	{
		GameObject work = GameObject.Find("Main Camera");
		work.GetComponent<telretia2DScript>().setScaling(gameObject);
		
	}
	
	// Use this for initialization
	void Start ()
	{
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		// Instantiated copies carry the (Clone) suffix, so only spawned entrances get a textbox.
		if(gameObject.name == "MenuEntrance(Clone)")
		{
			textbox = (GameObject)Instantiate(gmscript.winText);
			textbox.transform.parent = gameObject.transform;
			Destroy(gmscript.arrow);
			
			if(gmscript.playerData.tutorial == 6)
			{
				gmscript.setTextbox(textbox,
									DataBaseText.getText("letssougen",gmscript.systemData.language),
									"",
									"");
				gmscript.arrow = (GameObject)Instantiate(gmscript.tutorial_arrow[0]);
				Vector3 workpos = new Vector3(1.5f,9.5f,0f);
				gmscript.arrow.transform.position = workpos;
			}
		}
		if(gameObject.name == "Button")
		{
			if(gmscript.playerData.eventflg[11] == 0)
			{
				Destroy(gameObject);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	

	
}
