/*
 * Builds and drives an item detail window, with the same component on the panel and on each of its
 * child buttons. On the instance named "MenuItem(Clone)", Start reads the window mode string from
 * gmScript, destroys the buttons and price parts that mode does not keep, loads the selected item,
 * and fills in its icon, name, text, experience bar, equip info, stats and modify slots. Button
 * instances do no setup. Their Update reacts to touches using the panel's itemdata, which it
 * reaches through GameObject.Find. Most buttons change playerData money, items or windowMode, then
 * spawn a new menuList and destroy the panel.
 */
using UnityEngine;

public class MenuItem : MonoBehaviour {

	private telretia2DScript telretia;
	private gmScript gmscript;
	/// <summary>
	/// Every instance, buttons included, points this at the MenuItem on the object named
	/// "MenuItem(Clone)". Buttons read the selected item through it, so they depend on the panel's
	/// Start having assigned itemdata.
	/// </summary>
	private MenuItem itemscript;
	/// <summary>
	/// Assigned only in the panel's Start; on button instances it stays unset.
	/// </summary>
	private ItemData itemdata;
	private GameObject textbox;

	// Use this for initialization
	void Awake() {
		// Awake runs before any Start, so every instance, panel and buttons alike, is scaled
		// before the panel fills in its contents.
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}

	void Start () {

		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		// The lookup is by name and relies on Unity appending "(Clone)" to an instantiated prefab
		// named MenuItem.
		itemscript = GameObject.Find("MenuItem(Clone)").GetComponent<MenuItem>();

		// Only the panel builds the window; the buttons share this script but have nothing to do
		// until Update.
		if(gameObject.name == "MenuItem(Clone)"){

			// The text box is parented to the panel, so it is destroyed along with the panel.
			textbox = (GameObject)Instantiate(gmscript.winText);
			textbox.transform.parent = gameObject.transform;

			Destroy(gmscript.arrow);

			// Each block compares getWinstr() to a different string and keeps a different set of
			// children. "Iiu" keeps use and dump, "Iie" keeps equip, "Iib" keeps buy, "Iis" keeps
			// sell, and "Iic" keeps modify, remove and extract. Modes without buy or sell also
			// drop the coin and price display.
			if(gmscript.getWinstr()=="Iiu"){
				itemdata = gmscript.playerData.getItemDataId(gmscript.selectitemid);
				Destroy(transform.FindChild("button_equip").gameObject);
				Destroy(transform.FindChild("button_buy").gameObject);
				Destroy(transform.FindChild("button_sell").gameObject);
				Destroy(transform.FindChild("button_modify").gameObject);
				Destroy(transform.FindChild("button_remove").gameObject);
				Destroy(transform.FindChild("button_extract").gameObject);
				Destroy(transform.FindChild("coin").gameObject);
				Destroy(transform.FindChild("price").gameObject);
			}
			if(gmscript.getWinstr()=="Iie"){
				itemdata = gmscript.playerData.getItemDataId(gmscript.selectitemid);
				Destroy(transform.FindChild("button_use").gameObject);
				Destroy(transform.FindChild("button_buy").gameObject);
				Destroy(transform.FindChild("button_sell").gameObject);
				Destroy(transform.FindChild("button_modify").gameObject);
				Destroy(transform.FindChild("button_remove").gameObject);
				Destroy(transform.FindChild("button_extract").gameObject);
				Destroy(transform.FindChild("button_dump").gameObject);
				Destroy(transform.FindChild("coin").gameObject);
				Destroy(transform.FindChild("price").gameObject);
			}
			if(gmscript.getWinstr()=="Iib"){
				// In this mode the item is taken from the static DataBase rather than from
				// playerData, and its full price is shown.
				itemdata = DataBase.getItemDataId(gmscript.selectitemid);
				Destroy(transform.FindChild("button_use").gameObject);
				Destroy(transform.FindChild("button_equip").gameObject);
				Destroy(transform.FindChild("button_sell").gameObject);
				Destroy(transform.FindChild("button_modify").gameObject);
				Destroy(transform.FindChild("button_remove").gameObject);
				Destroy(transform.FindChild("button_extract").gameObject);
				Destroy(transform.FindChild("button_dump").gameObject);
				transform.FindChild("price").guiText.text = "" + itemdata.price;
			}
			if(gmscript.getWinstr()=="Iis"){
				itemdata = gmscript.playerData.getItemDataId(gmscript.selectitemid);
				Destroy(transform.FindChild("button_use").gameObject);
				Destroy(transform.FindChild("button_equip").gameObject);
				Destroy(transform.FindChild("button_buy").gameObject);
				Destroy(transform.FindChild("button_modify").gameObject);
				Destroy(transform.FindChild("button_remove").gameObject);
				Destroy(transform.FindChild("button_extract").gameObject);
				Destroy(transform.FindChild("button_dump").gameObject);
				transform.FindChild("price").guiText.color = Color.red;
				// The price is an int (it is assigned to an int at the buy button), so this is
				// integer division: a price of 25 shows 12, which matches the amount the sell
				// button adds.
				transform.FindChild("price").guiText.text = "" + (itemdata.price/2);
			}
			if(gmscript.getWinstr()=="Iic"){
				itemdata = gmscript.playerData.getItemDataId(gmscript.selectitemid);
				Destroy(transform.FindChild("button_use").gameObject);
				Destroy(transform.FindChild("button_equip").gameObject);
				Destroy(transform.FindChild("button_buy").gameObject);
				Destroy(transform.FindChild("button_sell").gameObject);
				Destroy(transform.FindChild("button_dump").gameObject);
				Destroy(transform.FindChild("coin").gameObject);
				Destroy(transform.FindChild("price").gameObject);
			}
			
			// The first two characters of the id choose which three help-text keys go into the
			// text box. Ids with any other prefix leave the text box as it was instantiated.
			if(itemdata.id.Substring(0,2)=="10"){
				gmscript.setTextbox(textbox,DataBaseText.getText("rodtext0",gmscript.systemData.language),DataBaseText.getText("rodtext1",gmscript.systemData.language),DataBaseText.getText("rodtext2",gmscript.systemData.language));
			}
			if(itemdata.id.Substring(0,2)=="11"){
				gmscript.setTextbox(textbox,DataBaseText.getText("hummertext0",gmscript.systemData.language),DataBaseText.getText("hummertext1",gmscript.systemData.language),DataBaseText.getText("hummertext2",gmscript.systemData.language));
			}
			if(itemdata.id.Substring(0,2)=="12"){
				gmscript.setTextbox(textbox,DataBaseText.getText("axetext0",gmscript.systemData.language),DataBaseText.getText("axetext1",gmscript.systemData.language),DataBaseText.getText("axetext2",gmscript.systemData.language));
			}
			if(itemdata.id.Substring(0,2)=="15"){
				gmscript.setTextbox(textbox,DataBaseText.getText("bowtext0",gmscript.systemData.language),DataBaseText.getText("bowtext1",gmscript.systemData.language),DataBaseText.getText("bowtext2",gmscript.systemData.language));
			}
			if(itemdata.id.Substring(0,2)=="16"){
				gmscript.setTextbox(textbox,DataBaseText.getText("booktext0",gmscript.systemData.language),DataBaseText.getText("booktext1",gmscript.systemData.language),DataBaseText.getText("booktext2",gmscript.systemData.language));
			}
			if(itemdata.id.Substring(0,2)=="20"){
				gmscript.setTextbox(textbox,DataBaseText.getText("armertext0",gmscript.systemData.language),DataBaseText.getText("armertext1",gmscript.systemData.language),DataBaseText.getText("armertext2",gmscript.systemData.language));
			}
			if(itemdata.id.Substring(0,2)=="30"){
				gmscript.setTextbox(textbox,DataBaseText.getText("shieldtext0",gmscript.systemData.language),DataBaseText.getText("shieldtext1",gmscript.systemData.language),DataBaseText.getText("shieldtext2",gmscript.systemData.language));
			}
			
			// Loaded through Resources with an "as" cast, so a missing image leaves the icon
			// texture null.
			transform.FindChild("icon").guiTexture.texture = Resources.Load("Images/icon/item/" + itemdata.icon) as Texture2D;

			// When jg is 0, the name comes from the unknown array and the text from the "mikantei"
			// entry, both indexed by language. The stats section below is also skipped whenever jg
			// is 0.
			if(itemdata.jg==0){
				transform.FindChild("name").guiText.text = itemdata.unknown[gmscript.systemData.language];
				transform.FindChild("text").guiText.text = DataBaseText.getText("mikantei",gmscript.systemData.language);
			}else{
				transform.FindChild("name").guiText.text = itemdata.getName(gmscript.systemData.language);
				transform.FindChild("text").guiText.text = itemdata.text[gmscript.systemData.language];
			}

			// A chara value of "-1" marks an item no character holds. Any other value is used as a
			// character id, as in getCharDataId below.
			if(itemscript.itemdata.chara!="-1"){
				transform.FindChild("equip").guiText.text = "E";
			}

		
			float per=0;
			// The guard avoids dividing by zero. For example, exp 30 and next 120 give 0.25, so at
			// scale 2 the width is 40 × 0.25 × 2 = 20 pixels, truncated by the int cast. If exp
			// exceeds next, the bar grows past its base width.
			if(itemdata.getNextExp()!=0){ per = ((float)itemdata.exp) / ((float)itemdata.getNextExp());}
			Rect r = transform.FindChild("exp_bar").guiTexture.pixelInset;
			r.width = (int)(40 * per * telretia.getScale());
			transform.FindChild("exp_bar").guiTexture.pixelInset = r;

			// The second bar is shown only when exp has reached a nonzero next value.
			if(itemdata.exp < itemdata.getNextExp() || itemdata.getNextExp()==0){
				transform.FindChild("exp_bar2").transform.gameObject.SetActive(false);
			}else{
				transform.FindChild("exp_bar2").transform.gameObject.SetActive(true);
			}
			
			if(itemdata.jg!=0){
				
				// eq becomes an index into gmscript.iconequip. hand 1 gives 2; otherwise eq 0→0,
				// 1→1, 2→3, 3→4. Any other eq stays -1, and the "soubihuka" text is shown instead.
				int eq = -1;
				if(itemdata.hand==1){
					eq = 2;
				}else{
					if(itemdata.eq==0){eq=0;}
					if(itemdata.eq==1){eq=1;}
					if(itemdata.eq==2){eq=3;}
					if(itemdata.eq==3){eq=4;}
				}
				
				if(eq==-1){
					transform.FindChild("equip_text").guiText.text = DataBaseText.getText("soubihuka",gmscript.systemData.language);
				}else{
					if(itemdata.chara!="-1"){
						transform.FindChild("equip_text").guiText.text = gmscript.playerData.getCharDataId(itemdata.chara).name[0] + DataBaseText.getText("soubichu",gmscript.systemData.language);
					}else{
						
						// For an item no one holds, every team slot whose member's job has a
						// nonzero entry in itemdata.job gets a job icon in icon_equiper plus the
						// slot index. Sex 0 takes the icon from iconjob_m and sex 1 from
						// iconjob_f, indexed by job. Empty team slots are skipped.
						transform.FindChild("equip_info").guiTexture.texture = gmscript.iconequip[eq];
						transform.FindChild("equip_text").guiText.text = string.Empty;
						for(int i=0;i<gmscript.playerData.teamData.Length;i++){
							
							if(gmscript.playerData.teamData[i] != null && itemdata.job[gmscript.playerData.teamData[i].job]!=0){

								Texture[] textures = null;
								if(gmscript.playerData.teamData[i].sex==0){textures = gmscript.iconjob_m;}
								if(gmscript.playerData.teamData[i].sex==1){textures = gmscript.iconjob_f;}
								transform.FindChild("icon_equiper" + i).guiTexture.texture = textures[gmscript.playerData.teamData[i].job];
								
							}
						}
					}
				}
				
				// A negative atri leaves the attribute icon untouched.
				if(itemdata.atri > -1){transform.FindChild("icon_atri").guiTexture.texture = gmscript.iconatri[itemdata.atri];}
				
				transform.FindChild("at").guiText.text = "" + itemdata.getAt();
				transform.FindChild("df").guiText.text = "" + itemdata.getDf();
				transform.FindChild("itl").guiText.text = "" + itemdata.getItl();
				transform.FindChild("dex").guiText.text = "" + itemdata.getTcn();
				transform.FindChild("spr").guiText.text = "" + itemdata.getSpr();
				// getResist1 is read at indices 1 to 4 and getResist2 at 0 to 4, one per label.
				transform.FindChild("fire").guiText.text = "" + itemdata.getResist1(1);
				transform.FindChild("ice").guiText.text = "" + itemdata.getResist1(2);
				transform.FindChild("energy").guiText.text = "" + itemdata.getResist1(3);
				transform.FindChild("poison").guiText.text = "" + itemdata.getResist1(4);
				transform.FindChild("wing").guiText.text = "" + itemdata.getResist2(0);
				transform.FindChild("sleep").guiText.text = "" + itemdata.getResist2(1);
				transform.FindChild("mahi").guiText.text = "" + itemdata.getResist2(2);
				transform.FindChild("confuse").guiText.text = "" + itemdata.getResist2(3);
				transform.FindChild("vision").guiText.text = "" + itemdata.getResist2(4);

				// Filled slots get their icon and name from the DataBase entry for the stored id,
				// and empty slots are cleared. The null checks skip any slot index without
				// matching child objects, so modify may have more entries than the panel shows.
				for(int i=0;i<itemdata.modify.Length;i++){
					if(itemdata.modify[i]!=null){

						if(transform.FindChild("icon_modify"+i)!=null){
							transform.FindChild("icon_modify"+i).guiTexture.texture = Resources.Load("Images/icon/item/" + DataBase.getItemDataId(itemdata.modify[i]).icon) as Texture2D;
						}
						if(transform.FindChild("modify_name"+i)!=null){
							transform.FindChild("modify_name"+i).guiText.text = DataBase.getItemDataId(itemdata.modify[i]).getName(gmscript.systemData.language);
						}
					}else{
						if(transform.FindChild("icon_modify"+i)!=null){
							transform.FindChild("icon_modify"+i).guiTexture.texture = null;
						}if(transform.FindChild("modify_name"+i)!=null){
							transform.FindChild("modify_name"+i).guiText.text = string.Empty;
						}
					}
				}

			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Each instance tests a touch on its own object, acts only while gmscript.isCommand is
		// set, and then branches on its own name.
		if(telretia.getTouchDown(gameObject) && gmscript.isCommand){
			if(gameObject.name == "button_use"){
				gmscript.selectItem(gmscript.selectitemid,gmscript.selectcharid,gameObject.transform.parent.gameObject);
			}
			if(gameObject.name == "button_buy"){

				// Price comes from the panel's item; isfree makes the purchase cost 0.
				int price = itemscript.itemdata.price;
				if(gmscript.isfree) {price = 0;}

				// A price equal to the current money is allowed and leaves 0.
				if(price > gmscript.playerData.money){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("okanegatarinai",gmscript.systemData.language),string.Empty,string.Empty);
					return;
				}
				// Buying is refused once the item count reaches the array length minus 4. With 100
				// slots, for example, it is refused at 96 items.
				if(gmscript.playerData.getItemNum() >= gmscript.playerData.itemData.Length - 4){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("nimotsumotenai",gmscript.systemData.language),string.Empty,string.Empty);
					return;
				}
				
				gmscript.playSe("money");
				gmscript.playerData.money -= price;
				gmscript.playerData.addItemData(itemscript.itemdata);
				gmscript.sortItemData(gmscript.playerData.itemData);
				
				// The first digit of the id decides the tutorial step. An id starting with "2"
				// gives 2, which lies between 1 and 4, so tutorial 3 moves to 4.
				int i = int.Parse(itemscript.itemdata.id.Substring(0,1));
				if(i>0 && i<5){
					if(gmscript.playerData.tutorial==3){
						gmscript.playerData.tutorial= 4;
					}
				}

				// Steps the mode back, opens a fresh list, then destroys the panel; this button
				// goes with it as a child.
				gmscript.backWinstr();
				GameObject obj = (GameObject)Instantiate(gmscript.menuList);
				Destroy(gameObject.transform.parent.gameObject);
			}
			if(gameObject.name == "button_sell"){
				// Items held by a character cannot be sold; the player gets a sound and a message,
				// and nothing changes.
				if(itemscript.itemdata.chara!="-1"){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("soubiurenai",gmscript.systemData.language),string.Empty,string.Empty);
					return;
				}
				gmscript.playSe("money");
				gmscript.playerData.money += itemscript.itemdata.price/2;
				// The item is removed by its bag index, and the array is re-sorted before the list
				// is rebuilt.
				gmscript.playerData.delItemData(itemscript.itemdata.bag);
				gmscript.sortItemData(gmscript.playerData.itemData);
				gmscript.backWinstr();
				GameObject obj = (GameObject)Instantiate(gmscript.menuList);
				Destroy(gameObject.transform.parent.gameObject);
			}
			if(gameObject.name == "button_equip"){
				gmscript.playSe("equip");
				// Equips the panel's item on the selected character, then updates the panel's
				// labels in place instead of rebuilding it. The holder's name is looked up from
				// itemdata.chara after setArm has run.
				CharData chardata = gmscript.playerData.getCharDataId(gmscript.selectcharid);
				chardata.setArm(itemscript.itemdata);
				GameObject.Find("MenuItem(Clone)").transform.FindChild("equip").guiText.text = "E";
				GameObject.Find("MenuItem(Clone)").transform.FindChild("equip_text").guiText.text = gmscript.playerData.getCharDataId(itemscript.itemdata.chara).name[0] + DataBaseText.getText("soubichu",gmscript.systemData.language);
				GameObject.Find("MenuItem(Clone)").transform.FindChild("equip_info").guiTexture.texture = null;
				// Clears every equiper icon, one per team slot.
				for(int i=0;i<gmscript.playerData.teamData.Length;i++){
					GameObject.Find("MenuItem(Clone)").transform.FindChild("icon_equiper" + i).guiTexture.texture = null;
				}

				// Advances the tutorial from step 4 to 5 only.
				if(gmscript.playerData.tutorial==4){
					gmscript.playerData.tutorial = 5;
				}

			}
			if(gameObject.name == "button_modify"){
				
				// Only the first 9 slots are checked; if none is empty, modifying is refused.
				bool kara=false;
				for(int i=0;i<9;i++){
					if(itemscript.itemdata.modify[i]==null){
						kara=true;
						break;
					}
				}
				if(!kara){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("kaizouakinashi",gmscript.systemData.language),string.Empty,string.Empty);
					return;
				}
				
				int num = 0;
				for(int i=0;i<itemscript.itemdata.modify.Length;i++){
					if(itemscript.itemdata.modify[i]!=null){
						num++;
					}
				}
				// um becomes true if any owned item with jg 1 has craft flag 1 at the index equal
				// to the selected item's item value (0 to 3). Any other item value never matches,
				// and modifying is refused.
				bool um = false;
				for(int i=0;i<gmscript.playerData.itemData.Length;i++){
					if(gmscript.playerData.itemData[i]!=null){
						if(gmscript.playerData.itemData[i].jg==1){
							if((itemscript.itemdata.item==0 && gmscript.playerData.itemData[i].craft[0]==1) || 
							   (itemscript.itemdata.item==1 && gmscript.playerData.itemData[i].craft[1]==1) ||
							   (itemscript.itemdata.item==2 && gmscript.playerData.itemData[i].craft[2]==1) ||
							   (itemscript.itemdata.item==3 && gmscript.playerData.itemData[i].craft[3]==1)){
								um=true;
							}
						}
					}
				}
				
				if(!um){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("hougyokunai",gmscript.systemData.language),string.Empty,string.Empty);
					return;
				}

				gmscript.playSe("touch");
				// Appends "Smo" to windowMode and resets paging before the new list is created, so
				// the list starts on its first page.
				gmscript.windowMode += "Smo";
				gmscript.pagemax = 0;
				gmscript.page = 0;
				GameObject obj = (GameObject)Instantiate(gmscript.menuList);
				Destroy(gameObject.transform.parent.gameObject);
			}
			if(gameObject.name == "button_remove"){
				gmscript.playSe("touch");
				// Like modify, but appends "Sro" and also sets category to "4" for the new list.
				gmscript.windowMode += "Sro";
				gmscript.category = "4";
				gmscript.pagemax = 0;
				gmscript.page = 0;
				GameObject obj = (GameObject)Instantiate(gmscript.menuList);
				Destroy(gameObject.transform.parent.gameObject);
			}
			if(gameObject.name == "button_extract"){

				// Extract reads the item from playerData by selectitemid rather than from the
				// panel. It is refused if the item is held or has no filled modify slot.
				ItemData it = gmscript.playerData.getItemDataId(gmscript.selectitemid);

				if(it.chara!="-1"){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("soubitoridasanai",gmscript.systemData.language),string.Empty,string.Empty);
					return;
				}

				bool hasorb = false;
				for(int i=0;i<it.modify.Length;i++){
					if(it.modify[i]!=null){
						hasorb=true;
					}
				}
				if(!hasorb){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("hougyokunashi",gmscript.systemData.language),string.Empty,string.Empty);
					return;
				}
				
				gmscript.playSe("touch");
				gmscript.windowMode += "Seo";
				gmscript.pagemax = 0;
				gmscript.page = 0;
				GameObject obj = (GameObject)Instantiate(gmscript.menuList);
				Destroy(gameObject.transform.parent.gameObject);
			}
			if(gameObject.name=="button_dump"){

				// Dumping is refused for held items. Otherwise the item is deleted by bag index,
				// the array is re-sorted, the mode is stepped back, and paging is reset before the
				// new list opens.
				ItemData it = gmscript.playerData.getItemDataId(gmscript.selectitemid);
				
				if(it.chara!="-1"){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("soubisutenai",gmscript.systemData.language),string.Empty,string.Empty);
					return;
				}
				gmscript.playSe("dump");
				gmscript.playerData.delItemData(it.bag);
				gmscript.sortItemData(gmscript.playerData.itemData);
				gmscript.backWinstr();

				gmscript.pagemax = 0;
				gmscript.page = 0;
				GameObject obj = (GameObject)Instantiate(gmscript.menuList);
				Destroy(gameObject.transform.parent.gameObject);
			}
		}
	}
}
