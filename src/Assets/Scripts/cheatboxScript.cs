/*
 * Shows a one-line text box on screen whose text is kept in the code field of the cloned cheat
 * menu. The box is sized and placed from the camera script's scale and margins.
 */
using UnityEngine;

public class cheatboxScript : MonoBehaviour {

	telretia2DScript telretia;
	gmScript gmscript;
	MenuCheat  cheatscript;

	private GUIStyle style;

	private Rect rect1;
	private string text;

	// Use this for initialization
	void Start () {
		telretia =  GameObject.Find ("Main Camera").GetComponent<telretia2DScript> ();
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		cheatscript = GameObject.Find ("MenuCheat(Clone)").GetComponent<MenuCheat> ();

		// The base box is 160x20 at (80,146), multiplied by the scale and shifted by the margins;
		// scale 2 with zero margins gives 320x40 at (160,292).
		rect1 = new Rect (80 * telretia.getScale() + telretia.spaceWidth, 146 * telretia.getScale() + telretia.spaceHeight, 160 * telretia.getScale(), 20 * telretia.getScale());

	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnGUI(){

		style = new GUIStyle();
		style.fontSize = (int)(20 * telretia.getScale());
		style.normal.textColor = Color.black;

		// Input is capped at 30 characters, and the text is held only in the menu's code field.
		cheatscript.code = GUI.TextField(rect1, cheatscript.code, 30, style);
		
		
		
	}

}
