/*
 * Handles the two buttons of the review prompt. Accepting opens the store page for the current OS,
 * sets review to 1, grants item "8000", sorts the items and saves. Declining only sets review to 2
 * and saves. Either choice opens the town menu and destroys this prompt.
 */
using UnityEngine;

public class MenuReview:MonoBehaviour
{
	private gmScript gmscript;
	
	// Use this for initialization
	void Start ()
	{
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void button_okreview()
	{
		gmscript.playSe("get");
		
		//機種で判断しURL飛ぶ
		if(SystemInfo.operatingSystem.Contains("Android"))
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID");
		}
		
		// If the OS string matches neither check, no page opens, but the reward and saves still
		// happen.
		if(SystemInfo.operatingSystem.Contains("iPhone") || SystemInfo.operatingSystem.Contains("iPad"))
		{
			Application.OpenURL("https://itunes.apple.com/app/idYOUR_IOS_APP_ID");
		}
		
		//レビュー済み
		gmscript.systemData.review = 1;
		
		//アイテムもらう。
		gmscript.playerData.addItemData(DataBase.getItemDataId("8000"));
		// The sort runs after the add, so the new item is placed in order before saving.
		gmscript.sortItemData(gmscript.playerData.itemData);
		
		gmscript.SavePlayerdata();
		gmscript.SaveSystemdata();
		
		GameObject winobj = (GameObject)Instantiate(gmscript.menuTown);
		
		Destroy(gameObject);
	}
	
	public void button_noreview()
	{
		gmscript.playSe("touch");
		
		//NO
		gmscript.systemData.review = 2;
		
		gmscript.SavePlayerdata();
		gmscript.SaveSystemdata();
		
		GameObject winobj = (GameObject)Instantiate(gmscript.menuTown);
		
		Destroy(gameObject);
	}
}
