/*
 * Draws a one-line name field in OnGUI that is bound to gmscript.charname. It sits at design
 * position 80,146 with size 160x20, scaled and shifted by the bars.
 */
using UnityEngine;

public class textboxScript : MonoBehaviour {
	// 自分の2Dカメラのスクリプト
	private telretia2DScript telretia;
	// gmスクリプト
	private gmScript gmscript;
	// テキストフィールドのスタイル
	private GUIStyle style;
	// テキストフィールドの位置とサイズ
	private Rect rect1;
	// テキストフィールドの初期文字列
	private string text;

	// Use this for initialization
	void Start () {
		this.telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		this.gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		rect1         = new Rect( 80*this.telretia.getScale() + this.telretia.spaceWidth , 146*this.telretia.getScale() + this.telretia.spaceHeight , 160*this.telretia.getScale(), 20*this.telretia.getScale() );
	}

	// Update is called once per frame
	void Update () { }


	// ******** テキスト用
	void OnGUI () {
		style  = new GUIStyle();
		style.fontSize = (int)(20*this.telretia.getScale());
		style.normal.textColor = Color.black;
		// The field accepts at most 12 characters.
		gmscript.charname = GUI.TextField( rect1, gmscript.charname, 12, style );
		// Line breaks are removed so the stored name stays on a single line.
		gmscript.charname = gmscript.charname.Replace("\n", string.Empty);
	}
}
