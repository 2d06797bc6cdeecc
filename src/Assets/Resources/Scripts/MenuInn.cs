/*
 * Scales the object through the main camera's script, then on start removes a leftover loading
 * object, gives this menu a textbox and fills it with three inn comment lines.
 */
using UnityEngine;

public class MenuInn : MonoBehaviour
{
	
	telretia2DScript	telretia;
	gmScript			gmscript;
	MenuInn				innscript;
	
	GameObject			textbox;

	
	public int		sleepmode;

	private int		count;
	private int		count_max;
	private bool	lvupchar;
		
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
		
		// A loading object from the previous screen is found by its cloned name and destroyed once
		// this menu starts.
		if(GameObject.Find("loading(Clone)") != null)
		{
			Destroy(GameObject.Find("loading(Clone)"));
		}
		textbox = (GameObject)Instantiate(gmscript.winText);
		textbox.transform.parent = gameObject.transform;
		Destroy(gmscript.arrow);
		
		// Reaching this menu at tutorial stage 15 moves the stage on to 16; other stages stay as
		// they are.
		if(gmscript.playerData.tutorial == 15)
		{
			gmscript.playerData.tutorial = 16;
		}
		
		gmscript.setTextbox(textbox,
							DataBaseText.getText("inncomment0",gmscript.systemData.language),
							DataBaseText.getText("inncomment1",gmscript.systemData.language),
							DataBaseText.getText("inncomment2",gmscript.systemData.language));
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(telretia.getTouchDown(gameObject))
		{
			if(gmscript.isCommand)
			{
				
			}
		}
	}
}
