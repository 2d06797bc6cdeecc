/*
 * Lists a character's active status effects as icons with text, and closes the whole panel when
 * touched.
 */
using UnityEngine;

public class MenuIjou : MonoBehaviour
{
	
	telretia2DScript	telretia;
	gmScript			gmscript;
	
	//***************************************
	
	// Use this for initialization
	void Start ()
	{
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(telretia.getTouchDown(gameObject))
		{
			gmscript.isCommand = true;
			Destroy(gameObject.transform.parent.gameObject);
		}
	}
	
	public void showIjou(CharData chardata)
	{
		// Fetched again here because showIjou may be called before Start has run.
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		int iconcount = 0;
		// Status index 0 is skipped, and at most ten effects fill slots icon0 to icon9; any
		// further effects are not shown.
		for(int count=1;count<chardata.status.Length;count++)
		{
			if(chardata.getStatus(count) != 0 && iconcount < 10)
			{
				transform.FindChild("icon" + iconcount).guiTexture.texture = Resources.Load("Images/icon/ijou/GUI/iconijou" + count) as Texture2D;
				transform.FindChild("text" + iconcount).guiText.text = DataBase.getJoutaiData(count).text[gmscript.systemData.language];
				iconcount++;
			}
		}
	}
}
