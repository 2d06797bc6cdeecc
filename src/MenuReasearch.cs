/*
 * Fills the research panel with one character's portrait, stats, resistances and six skills, and
 * closes the panel from its cancel button. The component sits on the panel and on button_cancel.
 * Touching that button while gmscript.isCommand is set calls btlscript.startAction and destroys
 * the parent panel.
 */
using UnityEngine;

public class MenuReasearch:MonoBehaviour
{
	private telretia2DScript telretia;
	private gmScript gmscript;
	private btlScript btlscript;
	
	Texture2D image;
	
	void Start()
	{
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		// Start needs a Battle(Clone) object in the scene to get btlscript.
		btlscript = GameObject.Find("Battle(Clone)").GetComponent<btlScript>();
	}
	
	void Update()
	{
		if(telretia.getTouchDown(gameObject) && gmscript.isCommand)
		{
			if(gameObject.name == "button_cancel")
			{
				Debug.Log(gameObject.name);
				btlscript.startAction();
				Destroy(gameObject.transform.parent.gameObject);
			}
		}
	}
	
	//研究所のチャーデータ表示
	public void startResearch(CharData chardata)
	{
		// References are fetched again here because the panel can be filled right after it is
		// instantiated, before Unity has run Start.
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		btlscript = GameObject.Find("Battle(Clone)").GetComponent<btlScript>();
		
		string str = chardata.img;
		// Only the last three characters of img are kept, so an img ending in 012 loads
		// Images/Enemy/enemy012; img needs at least three characters.
		str = str.Substring(str.Length - 3, 3);
		image = Resources.Load("Images/Enemy/enemy" + str) as Texture2D;
		transform.FindChild("charchip").guiTexture.texture = image;
		
		transform.FindChild("name").guiText.text = chardata.name[gmscript.systemData.language];
		transform.FindChild("hp").guiText.text = "" + chardata.getHp() + "/" + chardata.getMaxHp();
		transform.FindChild("str").guiText.text = "" + chardata.getStr();
		transform.FindChild("vit").guiText.text = "" + chardata.getVit();
		transform.FindChild("itl").guiText.text = "" + chardata.getItl();
		transform.FindChild("dex").guiText.text = "" + chardata.getDex();
		transform.FindChild("spr").guiText.text = "" + chardata.getSpr();
		transform.FindChild("at").guiText.text = "" + chardata.getAt();
		transform.FindChild("df").guiText.text = "" + chardata.getDf();
		// getResist1 is read at indices 1 to 4 and getResist2 at indices 0 to 4.
		transform.FindChild("fire").guiText.text = "" + chardata.getResist1(1);
		transform.FindChild("ice").guiText.text = "" + chardata.getResist1(2);
		transform.FindChild("energy").guiText.text = "" + chardata.getResist1(3);
		transform.FindChild("poison").guiText.text = "" + chardata.getResist1(4);
		transform.FindChild("wing").guiText.text = "" + chardata.getResist2(0);
		transform.FindChild("sleep").guiText.text = "" + chardata.getResist2(1);
		transform.FindChild("mahi").guiText.text = "" + chardata.getResist2(2);
		transform.FindChild("confuse").guiText.text = "" + chardata.getResist2(3);
		transform.FindChild("vision").guiText.text = "" + chardata.getResist2(4);
		
		GameObject[] skillinfo = new GameObject[6];
		for(int i = 0; i < 6; i++)
		{
			skillinfo[i] = transform.FindChild("skillinfo" + i).gameObject;
			
			// Each of the six setskill slots is looked up in DataBase, and its icon field indexes
			// gmscript.iconskill; child objects skillinfo0 to skillinfo5 must exist.
			SkillData sd = DataBase.getSkillDataId(chardata.setskill[i]);
			skillinfo[i].transform.FindChild("icon").gameObject.guiTexture.texture = gmscript.iconskill[sd.icon];
			skillinfo[i].transform.FindChild("name").gameObject.guiText.text = sd.name[gmscript.systemData.language];
		}
	}
}
