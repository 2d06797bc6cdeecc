/*
 * Opens the clinic screen. On Start it creates a textbox under itself, removes the game manager's
 * arrow, advances the tutorial and shows three lines of clinic text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuClinic : MonoBehaviour {

	private telretia2DScript telretia;
	private gmScript gmscript;
	private GameObject textbox;

	// Use this for initialization
	void Start () {
		telretia = GameObject.Find ("Main Camera").GetComponent<telretia2DScript> ();
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		textbox   = Instantiate (gmscript.winText);
		textbox.transform.parent = this.gameObject.transform;
		Destroy(gmscript.arrow);
		
		// Only tutorial step 15 advances, so reopening the clinic later leaves the step unchanged.
		if(gmscript.playerData.tutorial == 15)
		{
			gmscript.playerData.tutorial = 16;
		}
		
		gmscript.setTextbox(textbox,DataBaseText.getText("cliniccomment0",gmscript.systemData.language),DataBaseText.getText("cliniccomment1",gmscript.systemData.language),DataBaseText.getText("cliniccomment2",gmscript.systemData.language));
		
		
		
	}
	
	// Update is called once per frame
	void Update () {

	}
}
