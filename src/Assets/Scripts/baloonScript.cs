/*
 * A balloon over a character that shows the icon of one active status at a time and opens the
 * status window when tapped. Taps are read through a 2D collider hit at the mouse point and sent
 * as "showIjou" with the character data, and isCommand is cleared to block other input.
 */
using UnityEngine;

public class baloonScript : MonoBehaviour {
	telretia2DScript telretia;
	gmScript gmscript;
	public GameObject menuIjou;
	public Sprite[] icon;
	public CharData chardata;
	public string name;
	int no;
	int count;
	
	void Start () {
		telretia=GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript=GameObject.Find("GameManager").GetComponent<gmScript>();
		no=1;
		// Starting at 60 makes the first Update pick an icon at once.
		count=60;
	}
	
	void Update () {
		if (chardata!=null)name=chardata.name[0];
		
		if (Input.GetMouseButtonDown (0) && gmscript.isCommand == true) {
			Vector2 tapPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Collider2D col = Physics2D.OverlapPoint(tapPoint);
			if(col && col.gameObject == gameObject){
				//何かにタッチした
				string itemobj=col.gameObject.name.ToString();
				Debug.Log(itemobj.IndexOf("baloon"));
				if (itemobj.IndexOf("baloon")!=-1){
					//吹き出し
					GameObject menu=(GameObject)Instantiate(menuIjou);
					menu.SendMessage("showIjou",col.GetComponent<baloonScript>().chardata);
					gmscript.isCommand=false;
				}
			}
			
		}
		
		//三秒ごとに画像を規定順に切り替え
		//何かのステータスになったここのメンバーならば吹き出し表示
		if (count < 60) {
			count ++;
		}else{
			bool breakflg=true;
			int tries=0;
			// Searches from no for a nonzero status, skipping index 0 and wrapping to 1, with at
			// most status.Length tries; with no active status the icon stays unchanged.
			do{
				if (chardata.getStatus(no)!=0){
					transform.FindChild("icon").GetComponent<SpriteRenderer>().sprite=icon[no];
					breakflg=false;
				}
				no++;
				if (no >= chardata.status.Length)no=1;
			}while(breakflg && ++tries < chardata.status.Length);
			
			//最後
			count=0;
		}
	}
	
}
