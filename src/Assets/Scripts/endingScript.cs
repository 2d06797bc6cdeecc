/*
 * Runs the ending sequence; what it does depends on the name of the object it is attached to. On
 * "Ending(Clone)" it waits, starts the ending BGM, then spawns pairs of roll texts at intervals.
 * After the last pair it enables commands and spawns the third prefab. On an object named "touch",
 * a tap after that point returns to the title screen through ShiftScreen.
 */
using UnityEngine;

/// <summary>
/// エンディングスクリプト。
/// </summary>
public class endingScript : MonoBehaviour {

	private telretia2DScript telretia;
	
	private gmScript gmscript;
	
	public GameObject endingrollPrefab1; // エンディングロールのプレハブ
	public GameObject endingrollPrefab2; // エンディングロールのプレハブ
	public GameObject endingrollPrefab3; // エンディングロールのプレハブ
	public string[] endingroll1; // エンディングロールのテキスト
	public string[] endingroll2; // エンディングロールのテキスト
	
	private bool isbgm;
	
	private bool istext;
	private int textnum;
	
	private int count;
	
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript>();
		textnum = 0;
		// count starts at 50 and is decremented each frame, so the BGM starts on the 52nd Update.
		// Count is then reset to 30 before the first roll pair.
		count = 50;
		if(gameObject.name == "Ending(Clone)")isbgm = true;
	}
	
	void Update () {
		// gmscript.isCommand is set to true when the roll finishes, so the tap is accepted only
		// from then on.
		if(telretia.getTouchDown(this.gameObject) && gmscript.isCommand && gameObject.name == "touch"){
			gmscript.windowMode = "Ttl";
			gmscript.ShiftScreen(new GameObject[]{
				GameObject.Find("EndingRoll3(Clone)"),
				GameObject.Find("Ending(Clone)"),
				GameObject.Find("Dungeon(Clone)"),
				GameObject.Find("Screen(Clone)"),
				GameObject.Find("Team(Clone)")},30, new GameObject[]{gmscript.titlePrefab},0, null, null, 0, null, new GameObject[0], false, true);
		}
		if(isbgm){
			if(count < 0){
				gmscript.playBGM("ending", false);
				isbgm = false;
				istext = true;
				count = 30;
			} else {
				count--;
			}
		}
		
		if(istext){
			if(count < 0){
				// Both arrays are read at the same index, so endingroll2 needs at least as many
				// entries as endingroll1. Each later pair follows 341 frames after the previous
				// one.
				if(textnum < endingroll1.Length){
					GameObject roll1 = (GameObject)Instantiate(endingrollPrefab1);
					roll1.transform.GetComponent<TextMesh>().text = endingroll1[textnum];
					GameObject roll2 = (GameObject)Instantiate(endingrollPrefab2);
					roll2.transform.GetComponent<TextMesh>().text = endingroll2[textnum];
					textnum++;
					count = 340;
				} else {
					istext = false;
					gmscript.isCommand = true;
					GameObject obj = (GameObject)Instantiate(endingrollPrefab3);
				}
			} else {
				count--;
			}
		}
	}
}
