/*
 * Drives on-screen debug readouts: each object with this script uses its own name to pick what its
 * GUIText shows. Start caches the GameManager's gmScript and applies the camera's scaling. Update
 * then shows system info, the window mode and the player's place, or one of ten log lines.
 */
using UnityEngine;

public class debugScript : MonoBehaviour {
	
	private telretia2DScript telretia ;
	private gmScript gmscript;
	private GameObject[] debuglog;
	// Use this for initialization
	void Awake () {
		// An object named "debugreset" is scaled in Awake, before the other objects run their
		// Start.
		if(this.gameObject.name == "debugreset")
		{
			GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
		}
	}
	
	void Start () {
	
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript=  GameObject.Find("GameManager").GetComponent<gmScript>();
		// Every instance gets scaled here, so "debugreset" is scaled a second time.
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(this.gameObject.name == "debugtext1")
		{
			this.gameObject.guiText.text  =  SystemInfo.operatingSystem + " " +
			Application.systemLanguage + " " +gmscript.gameVersion;
		}
		
		if(this.gameObject.name == "debugtext2")
		{
			
			this.gameObject.guiText.text = gmscript.windowMode;
			// The place suffix is added only once player data exists. Before that, only the window
			// mode shows.
			if(gmscript.playerData != null)
			{
				this.gameObject.guiText.text +=  " Place:" + gmscript.playerData.placeData[0] + " "
				+ gmscript.playerData.placeData[1] + " "
				+ gmscript.playerData.placeData[2] + " "
				+ gmscript.playerData.placeData[3] ;
			}
		}
		
		// Objects named "debuglog0" through "debuglog9" each mirror the matching entry of
		// gmscript.log.
		for(int i=0 ; i<10; i++)
		{
			if(this.gameObject.name == "debuglog" + i)
			{
				this.gameObject.guiText.text  = gmscript.log[i];
			}	
		}
	}
}
