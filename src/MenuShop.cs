/*
 * Drives the shop menu buttons. Start creates a textbox, sets category to "0" and destroys
 * gmscript.arrow. It shows a tutorial hint only when the tutorial stage is 3 or 4. On a touch, buy
 * and sell each set a windowMode, reset the shared category and paging, open the list menu and
 * destroy the shop screen. Judge and modify only change windowMode.
 */
using UnityEngine;

/// <summary>
/// ショップメニュー
/// </summary>
public class MenuShop:MonoBehaviour
{
	private telretia2DScript telretia;
	private gmScript gmscript;
	private GameObject textbox;
	
	/// <summary>
	/// Awake runs before Start, so the scaling is applied before the textbox is created and
	/// parented here.
	/// </summary>
	void Awake()
	{
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}
	
	// Use this for initialization
	void Start()
	{
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		
		textbox = (GameObject)Instantiate(gmscript.winText);
		textbox.transform.parent = gameObject.transform;
		
		gmscript.category = "0";
		
		Destroy(gmscript.arrow);
		
		// For any other tutorial stage no text is set, so the textbox starts without a message.
		if(gmscript.playerData.tutorial == 3)
		{
			gmscript.setTextbox(textbox,
				DataBaseText.getText("letsequipablechar1", gmscript.systemData.language),
				DataBaseText.getText("letsequipablechar2", gmscript.systemData.language),
				DataBaseText.getText("letsequipablechar3", gmscript.systemData.language));
		}
		else if(gmscript.playerData.tutorial == 4)
		{
			gmscript.setTextbox(textbox,
				DataBaseText.getText("letsequip1", gmscript.systemData.language),
				DataBaseText.getText("letsequip2", gmscript.systemData.language),
				string.Empty);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(telretia.getTouchDown(gameObject))
		{
			if(gameObject.name == "button_buy")
			{
				gmscript.playSe("touch");
				gmscript.windowMode = "shop_itembuy";
				// The category and paging live on gmscript, so they are cleared here. This keeps
				// values from an earlier list from carrying into the new one.
				gmscript.category = string.Empty;
				gmscript.pagemax = 0;
				gmscript.page = 0;
				GameObject winobj = (GameObject)Instantiate(gmscript.menuList);
				// The parent holds all the shop buttons, so the whole shop screen goes away once
				// the list opens.
				Destroy(gameObject.transform.parent.gameObject);
			}
			if(gameObject.name == "button_sell")
			{
				gmscript.playSe("touch");
				gmscript.windowMode = "shop_itemsell";
				gmscript.category = string.Empty;
				gmscript.pagemax = 0;
				gmscript.page = 0;
				GameObject winobj = (GameObject)Instantiate(gmscript.menuList);
				Destroy(gameObject.transform.parent.gameObject);
			}
			if(gameObject.name == "button_judge")
			{
				gmscript.playSe("touch");
				// Unlike buy and sell, this opens no menu and destroys nothing, so the shop screen
				// stays up.
				gmscript.windowMode = "shop_itemjudge";
			}
			if(gameObject.name == "button_modify")
			{
				gmscript.playSe("touch");
				gmscript.windowMode = "shop_itemmodify";
			}
		}
	}
}
