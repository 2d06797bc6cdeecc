/*
 * Drives a paged list menu whose rows, contents and tap handling are chosen by the three-letter
 * code returned from gmscript.getWinstr(). The same component sits on the menu object, on each row
 * it spawns and on its paging, info-change and position buttons. Only the copy named
 * MenuList(Clone) builds data in Start, but every copy polls for taps in Update and reaches the
 * owning menu through menuscript. UpdataDataBase recreates the rows, filters character, item or
 * skill data into chardata, itemdata or skilldata and sets gmscript.pagemax, then UpdataPage
 * writes the current gmscript.page into the rows. Row taps read the row's id and eleno, change
 * playerData through gmscript, and then either refresh this menu or replace it with another menu
 * prefab.
 */
using UnityEngine;
using System;

public class MenuList : MonoBehaviour {
	private telretia2DScript telretia;
	private gmScript gmscript;
	/// <summary>
	/// Points at the MenuList on the top object of this hierarchy, so button and row copies can
	/// call UpdataPage and UpdataDataBase and read posmode on the menu that owns them.
	/// </summary>
	private MenuList menuscript;
	private GameObject textbox;
	public GameObject listcharPrefab;
	public GameObject listitemPrefab;
	public GameObject listskillPrefab;
	/// <summary>
	/// Holds the spawned row objects. The destroy loop walks all six slots, while rows are created
	/// only in the first maxlist slots.
	/// </summary>
	private GameObject[] list= new GameObject[6];
	private int listno;
	/// <summary>
	/// Count of entries filled into the active data array by the last rebuild. UpdataPage shows a
	/// row only while its absolute index is below this value, so trailing empty slots in an array
	/// are never displayed.
	/// </summary>
	private int listnum;
	/// <summary>
	/// Rows per page, set to 5 in Start. Every pagemax formula divides by it, and row positions and
	/// data indexes are derived from it.
	/// </summary>
	private int maxlist;
	public GameObject buttonright;
	public GameObject buttonleft;
	/// <summary>
	/// Filtered data for the current window code; which array is read depends on that code, and
	/// UpdataPage indexes it with i + page * maxlist.
	/// </summary>
	private CharData[] chardata;
	private ItemData[] itemdata;
	private SkillData[] skilldata;
	public string category;
	/// <summary>
	/// On a row copy, the value UpdataPage copies in: a character's id, a skill's id, an item's id
	/// or an item's bag, depending on the window code. It is read when the row is tapped.
	/// </summary>
	public string id;
	/// <summary>
	/// On a row copy, the absolute index of its entry in itemdata; Cim taps use it to index the
	/// chest's itemdata array directly.
	/// </summary>
	public int eleno;
	/// <summary>
	/// Set on the menu copy after a Sta row is tapped; while it is true, list taps are ignored
	/// until button_front or button_back places the character.
	/// </summary>
	private bool posmode;
	/// <summary>
	/// Looked up by the name position in Start and hidden there; a Sta row tap shows it.
	/// </summary>
	private GameObject posbutton;
	// Use this for initialization
	private void Awake(){
		//スケーリング対象を設定
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}
	/// <summary>
	/// Runs on every copy of this component. The text box setup always runs, but only the copy
	/// named MenuList(Clone) resets paging info and builds the list.
	/// </summary>
	void Start () {
		//参照
		telretia=GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript=GameObject.Find("GameManager").GetComponent<gmScript>();
		menuscript=transform.root.gameObject.GetComponent<MenuList>();
		// The paging buttons are looked up by name in the scene, replacing whatever was assigned,
		// and UpdataPage toggles them.
		buttonright=GameObject.Find("button_right");
		buttonleft=GameObject.Find("button_left");
		//ロード中を削除
		if(GameObject.Find("loading(Clone)")!=null){Destroy(GameObject.Find("loading(Clone)"));}
		//テキストボックスを生成
		textbox=(GameObject)Instantiate(gmscript.winText);
		// The text box is parented under this object, so destroying the menu object also removes
		// it.
		textbox.transform.parent=gameObject.transform;
		//テキスト代入
		if(gmscript.getWinstr()=="Ssc"){
			// Each window code picks its own group of text keys from DataBaseText in the current
			// language; Ssc fills only the first line. Codes without a branch here get no
			// setTextbox call.
			gmscript.setTextbox(textbox,DataBaseText.getText("daregaskill",gmscript.systemData.language),string.Empty,string.Empty);
		}
		if(gmscript.getWinstr()=="Rmc"){
			gmscript.setTextbox(textbox,DataBaseText.getText("rmctext0",gmscript.systemData.language),DataBaseText.getText("rmctext1",gmscript.systemData.language),DataBaseText.getText("rmctext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Sic" || gmscript.getWinstr()=="Stc"){
			gmscript.setTextbox(textbox,DataBaseText.getText("sictext0",gmscript.systemData.language),DataBaseText.getText("sictext1",gmscript.systemData.language),DataBaseText.getText("sictext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Suc"){
			gmscript.setTextbox(textbox,DataBaseText.getText("suctext0",gmscript.systemData.language),DataBaseText.getText("suctext1",gmscript.systemData.language),DataBaseText.getText("suctext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Sta"){
			gmscript.setTextbox(textbox,DataBaseText.getText("statext0",gmscript.systemData.language),DataBaseText.getText("statext1",gmscript.systemData.language),DataBaseText.getText("statext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Sjc"){
			gmscript.setTextbox(textbox,DataBaseText.getText("sjctext0",gmscript.systemData.language),DataBaseText.getText("sjctext1",gmscript.systemData.language),DataBaseText.getText("sjctext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Usk"){
			gmscript.setTextbox(textbox,DataBaseText.getText("usktext0",gmscript.systemData.language),DataBaseText.getText("usktext1",gmscript.systemData.language),DataBaseText.getText("usktext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Bim"){
			gmscript.setTextbox(textbox,DataBaseText.getText("bimtext0",gmscript.systemData.language),DataBaseText.getText("bimtext1",gmscript.systemData.language),DataBaseText.getText("bimtext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Sim"){
			gmscript.setTextbox(textbox,DataBaseText.getText("simtext0",gmscript.systemData.language),DataBaseText.getText("simtext1",gmscript.systemData.language),DataBaseText.getText("simtext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Uim"){
			gmscript.setTextbox(textbox,DataBaseText.getText("uimtext0",gmscript.systemData.language),DataBaseText.getText("uimtext1",gmscript.systemData.language),DataBaseText.getText("uimtext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Kii"){
			gmscript.setTextbox(textbox,DataBaseText.getText("kiitext0",gmscript.systemData.language),DataBaseText.getText("kiitext1",gmscript.systemData.language),DataBaseText.getText("kiitext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Koi"){
			gmscript.setTextbox(textbox,DataBaseText.getText("koitext0",gmscript.systemData.language),DataBaseText.getText("koitext1",gmscript.systemData.language),DataBaseText.getText("koitext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Jim"){
			gmscript.setTextbox(textbox,DataBaseText.getText("jimtext0",gmscript.systemData.language),DataBaseText.getText("jimtext1",gmscript.systemData.language),DataBaseText.getText("jimtext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Smi"){
			gmscript.setTextbox(textbox,DataBaseText.getText("smitext0",gmscript.systemData.language),DataBaseText.getText("smitext1",gmscript.systemData.language),DataBaseText.getText("smitext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Smo"){
			gmscript.setTextbox(textbox,DataBaseText.getText("smotext0",gmscript.systemData.language),DataBaseText.getText("smotext1",gmscript.systemData.language),DataBaseText.getText("smotext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Sro"){
			gmscript.setTextbox(textbox,DataBaseText.getText("srotext0",gmscript.systemData.language),DataBaseText.getText("srotext1",gmscript.systemData.language),DataBaseText.getText("srotext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Seo"){
			gmscript.setTextbox(textbox,DataBaseText.getText("seotext0",gmscript.systemData.language),DataBaseText.getText("seotext1",gmscript.systemData.language),DataBaseText.getText("seotext2",gmscript.systemData.language));
		}
		if(gmscript.getWinstr()=="Uei"){
			gmscript.setTextbox(textbox,DataBaseText.getText("ueitext0",gmscript.systemData.language),DataBaseText.getText("ueitext1",gmscript.systemData.language),DataBaseText.getText("ueitext2",gmscript.systemData.language));
		}
		//二つ目のテキストボックスを生成
		GameObject o=(GameObject)Instantiate(gmscript.winText);
		// A second text box is created and parented the same way but receives no text here.
		o.transform.parent=gameObject.transform;
		//最大リスト生成数
		maxlist=5;
		//インベントリを初期化
		if(gameObject.name=="MenuList(Clone)"){
			posmode=false;
			posbutton=GameObject.Find("position");
			posbutton.SetActive(false);
			// Picks the first info view: codes in this group start at 1, Eim starts at 3 and every
			// other code starts at 2. button_infochange cycles onward from here.
			if(gmscript.getWinstr()=="Bim" || gmscript.getWinstr()=="Sim" || gmscript.getWinstr()=="Smo" || gmscript.getWinstr()=="Jim" || gmscript.getWinstr()=="Sro" || gmscript.getWinstr()=="Seo"){
				gmscript.infocategory=1;
			}else if(gmscript.getWinstr()=="Eim"){
				gmscript.infocategory=3;
			}else{
				gmscript.infocategory=2;
			}
			//--------------------ここから特別なリスト生成ーーーーーーーーーーーーーーーーーーー
			//品定め用アイテム所持一覧
			if(gmscript.getWinstr()=="Jim" || gmscript.getWinstr()=="Wim"){
				// Jim and Wim get a two-pass build of player items whose jg is 0: first count
				// them, then allocate one slot more than the count and copy them in order.
				// UpdataDataBase has no Jim or Wim branch, so this array, built once in Start,
				// keeps serving later refreshes. An item whose jg changes to 1 during this screen
				// therefore stays listed and then shows its real name.
				listnum=0;
				for (int i=0;i<gmscript.playerData.itemData.Length;i++){
					if (gmscript.playerData.itemData[i]!=null && gmscript.playerData.itemData[i].jg==0){
						listnum++;
					}
				}
				itemdata=new ItemData [listnum+1];
				listnum=0;
				for (int i=0;i<gmscript.playerData.itemData.Length;i++){
					if (gmscript.playerData.itemData[i]!=null && gmscript.playerData.itemData[i].jg==0){
						itemdata[listnum]=gmscript.playerData.itemData[i];
						listnum++;
					}
				}
				// Max covers the empty case: 0 matches gives pagemax 0 rather than -1, and 6
				// matches give floor(5 / 5) = 1, meaning pages 0 and 1.
				gmscript.pagemax=Mathf.FloorToInt(Mathf.Max(listnum-1,0)/(float)maxlist);
			}
			//---------------------------------------------------------------------------------
			//リストを更新
			UpdataDataBase();
		}
	}
	/// <summary>
	/// Every copy polls here, but only for its own object: telretia.getTouchDown(gameObject) must
	/// report a touch on it and gmscript.isCommand must be true. The object's name then decides its
	/// role: a paging, info-change or position button, or a row named list followed by its index.
	/// Row branches are keyed by the current window code. They usually either play ng and show a
	/// refusal text in the menu's text box, or append a code to windowMode and open the next menu
	/// prefab.
	/// </summary>
	void Update () {
		//タッチ時のイベント
		if (telretia.getTouchDown(gameObject) && gmscript.isCommand){
			//ページを次へ
			if(gameObject.name=="button_right"){
				gmscript.playSe("touch");
				gmscript.page++;
				// Paging wraps around. With pagemax 2, pressing right on page 2 goes to page 0,
				// and pressing left on page 0 goes to page 2. Only UpdataPage runs, because the
				// data arrays do not change.
				if(gmscript.pagemax<gmscript.page){gmscript.page=0;}
				menuscript.UpdataPage();
			}
			//ページを戻す
			if(gameObject.name=="button_left"){
				gmscript.playSe("touch");
				gmscript.page--;
				if(0>gmscript.page){gmscript.page=gmscript.pagemax;}
				menuscript.UpdataPage();
			}
			//情報表示の変更
			if(gameObject.name=="button_infochange"){
				gmscript.playSe("touch");
				// infocategory runs up to 4 and then wraps. The codes in this group restart at 1,
				// and all others restart at 2, so those others never return to 1. A full
				// UpdataDataBase is used because the row children for each view are shown or
				// hidden when the rows are built.
				gmscript.infocategory++;
				if(gmscript.infocategory>4){
					if(gmscript.getWinstr()=="Bim" || gmscript.getWinstr()=="Sim" || gmscript.getWinstr()=="Smo" || gmscript.getWinstr()=="Jim" || gmscript.getWinstr()=="Sro" || gmscript.getWinstr()=="Seo"){
						gmscript.infocategory=1;
					}else{
						gmscript.infocategory=2;
					}
				}
				menuscript.UpdataDataBase();
			}
			//配置ボタン
			if(gameObject.name=="button_front" || gameObject.name=="button_back"){
				// Places the character chosen in Sta. gmscript.selectid is parsed as an int to
				// pick the teamData slot, which is overwritten with the character whose id is
				// selectcharid. That character's pos is then set to 0 for front or 1 for back.
				// int.Parse throws if selectid is not numeric.
				gmscript.playSe("touch");
				//交換対象のキャラを取得
				gmscript.playerData.teamData[int.Parse(gmscript.selectid)]=gmscript.playerData.getCharDataId(gmscript.selectcharid);
				//交換先のポジションを取得
				if(gameObject.name=="button_front"){gmscript.playerData.teamData[int.Parse(gmscript.selectid)].pos=0;}
				if(gameObject.name=="button_back"){gmscript.playerData.teamData[int.Parse(gmscript.selectid)].pos=1;}
				//チュートリアル
				if(gmscript.playerData.tutorial==2){gmscript.playerData.tutorial=3;}
				//退避
				gmscript.backWinstr();
				//メニュー
				GameObject obj=(GameObject)Instantiate(gmscript.menuTeam);
				Destroy(transform.root.gameObject);
			}
			//リストを選択した場合
			if(gameObject.name.IndexOf("list")!=-1 && !menuscript.posmode){
				//キャラ選択画面
				if(gmscript.getWinstr()=="Sic" || gmscript.getWinstr()=="Stc"){
					// Sic and Stc open the character menu for the tapped row: Ich is appended to
					// windowMode, selectcharid takes the row's id, and destroying the parent
					// removes the list menu.
					gmscript.playSe("touch");
					gmscript.windowMode=gmscript.windowMode+"Ich";
					gmscript.selectcharid=string.Empty+id;
					gmscript.category="person";
					GameObject obj=(GameObject)Instantiate(gmscript.menuChar);
					Destroy(gameObject.transform.parent.gameObject);
				}else if (gmscript.getWinstr()=="Sjc"){
					//転職可能かどうかのチェック
					CharData charData=gmscript.playerData.getCharDataId(id);
					// charjob is stored before the checks, so it is set even when the job change
					// is refused. The change is refused while any status from 1 to 25 is nonzero,
					// or when getJobLv() is below 20; a character at job level 19 with no status
					// gets the second text. Only when both checks pass are sex and selectcharid
					// stored and the Scb job menu opened.
					gmscript.charjob=charData.job;
					bool isstatus=false;
					for (int i=1;i<26;i++){
						if (charData.getStatus(i)!=0){isstatus=true;}
					}
					if (isstatus){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("tenshokudekinai1",gmscript.systemData.language),string.Empty,string.Empty);
					}else if (charData.getJobLv()<20){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("tenshokudekinai2",gmscript.systemData.language),string.Empty,string.Empty);
					}else{
						gmscript.playSe("touch");
						gmscript.charsex=charData.sex;
						gmscript.windowMode=gmscript.windowMode+"Scb";
						gmscript.selectcharid=string.Empty+id;
						gmscript.category="person";
						GameObject obj=(GameObject)Instantiate(gmscript.menuJob);
						Destroy(gameObject.transform.parent.gameObject);
					}
				//隊列選択
				}else if (gmscript.getWinstr()=="Sta"){
					// Sta only arms placement here: selectcharid is remembered, posmode is set on
					// the menu copy and the position button is shown. The team change itself
					// happens when button_front or button_back is tapped.
					gmscript.playSe("touch");
					gmscript.selectcharid=id;
					menuscript.posmode=true;
					menuscript.posbutton.SetActive(true);
				//スキル選択
				}else if (gmscript.getWinstr()=="Ssc"){
					// Skill use is blocked when any of statuses 1, 6, 7, 8 or 9 is nonzero.
					// Otherwise the Usk skill list opens for this character.
					CharData charData=gmscript.playerData.getCharDataId(id);
					if (charData.getStatus(1)!=0 || charData.getStatus(6)!=0 || charData.getStatus(7)!=0 || charData.getStatus(8)!=0 || charData.getStatus(9)!=0){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("skilltsukaenai",gmscript.systemData.language),string.Empty,string.Empty);
					}else{
						gmscript.playSe("touch");
						gmscript.selectcharid=id;
						gmscript.windowMode+="Usk";
						GameObject obj=(GameObject)Instantiate(gmscript.menuList);
						Destroy(gameObject.transform.parent.gameObject);
					}
				}else if (gmscript.getWinstr()=="Scc"){
					// Scc reads the fee back from the price text that UpdataPage wrote on this
					// row, so the charge matches what the row shows; int.Parse throws if that text
					// is not a number. The touch sound plays before the checks, so a refused tap
					// plays both sounds.
					gmscript.playSe("touch");
					//メニューにある料金データ(変数名price)を操作
					int price=int.Parse(transform.FindChild("price").guiText.text);
					if (price==0){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("chiryouiranai",gmscript.systemData.language),string.Empty,string.Empty);
					}else if (gmscript.playerData.money<price){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("okanegatarinai",gmscript.systemData.language),string.Empty,string.Empty);
					}else{
						gmscript.playSe("money");
						// Payment clears statuses 1 to 25, lifts a character at 0 HP to 1, deducts
						// the price and rebuilds the list so the fee is recalculated. A treated
						// row then shows 0, and a second tap gets the first refusal text.
						CharData charData=gmscript.playerData.getCharDataId(id);
						for (int i=1;i<26;i++){
							charData.status[i]=0;
						}
						//HPに応じて状態を変更
						if (charData.getHp()==0){
							charData.setHp(1);
						}
						gmscript.playerData.money-=price;
						menuscript.UpdataDataBase();
					}
				}else if (gmscript.getWinstr()=="Rmc"){
					// Rmc refuses a character whose status 1 is nonzero. Otherwise tutorial is
					// raised to at least 14 before the chest is handled.
					if (gmscript.playerData.getCharDataId (id).getStatus(1)!=0){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("akerarenai",gmscript.systemData.language),string.Empty,string.Empty);
					}else{
						gmscript.playSe("touch");
						//チュートリアル対応
						if(gmscript.playerData.tutorial<14){gmscript.playerData.tutorial=14;}
						//解除
						if (gmscript.charangechest.trap==0){
							//トラップなしならさっきのメニューに戻る
							gmscript.playSe("open");
							// With a trap value of 0, windowMode is replaced outright with DgnCim
							// and paging is reset, so the new menuList opens on the chest's items
							// from page 0.
							gmscript.windowMode="DgnCim";
							gmscript.pagemax=0;
							gmscript.page=0;
							GameObject obj=(GameObject)Instantiate(gmscript.menuList);
							Destroy(gameObject.transform.parent.gameObject);
						}else{
							// With any other trap value, the tapped character is stored in
							// removeman and the chest menu is opened with removeTrap called on it
							// straight away.
							gmscript.removeman=gmscript.playerData.getCharDataId(id);
							gmscript.backWinstr();
							GameObject obj=(GameObject)Instantiate(gmscript.menuChest);
							obj.GetComponent<MenuChest>().removeTrap();
							Destroy(gameObject.transform.parent.gameObject);
						}
					}
				}else if (gmscript.getWinstr()=="Bim"){
					// Bim and Sim only record the tapped row's id and hand over to the item menu
					// with Iib or Iis. For Bim that id is the DataBase item id, and for Sim it is
					// the bag value (see UpdataPage).
					gmscript.playSe("touch");
					//追加するアイテムをセット
					gmscript.selectitemid=id;
					gmscript.windowMode+="Iib";
					GameObject obj=(GameObject)Instantiate(gmscript.menuItem);
					Destroy(gameObject.transform.parent.gameObject);
				}else if (gmscript.getWinstr()=="Sim"){
					gmscript.playSe("touch");
					//追加するアイテムをセット
					gmscript.selectitemid=id;
					gmscript.windowMode+="Iis";
					GameObject obj=(GameObject)Instantiate(gmscript.menuItem);
					Destroy(gameObject.transform.parent.gameObject);
				}else if (gmscript.getWinstr()=="Smi"){
					gmscript.playSe("touch");
					//修理するアイテムをセット
					gmscript.selectitemid=id;
					// Smi refuses items whose jg is 0, though selectitemid is already set either
					// way. On success the item menu opens with Iic.
					if (gmscript.playerData.getItemDataId(id).jg==0){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("mikanteikaizoumuri",gmscript.systemData.language),string.Empty,string.Empty);
					}else{
						gmscript.windowMode=gmscript.windowMode+"Iic";
						GameObject obj=(GameObject)Instantiate(gmscript.menuItem);
						Destroy(GameObject.Find("MenuList(Clone)"));
					}
				}else if (gmscript.getWinstr()=="Smo"){
					// Smo treats the tapped item as material for the item held in selectitemid.
					// getModifyCost on that target gives the fee, and isfree lowers it to 0.
					ItemData baseitem=gmscript.playerData.getItemDataId(id);
					//必要な費用を計算
					int modifyprice=gmscript.playerData.getItemDataId(gmscript.selectitemid).getModifyCost(gmscript.playerData.getItemDataId(id));
					//デバックなので費用を０にする
					if (gmscript.isfree){modifyprice=0;}
					//所持金チェック
					if (gmscript.playerData.money<modifyprice){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("okanegatarinai",gmscript.systemData.language),string.Empty,string.Empty);
					}else if (baseitem.atri!=-1 && gmscript.playerData.getItemDataId(gmscript.selectitemid).atri!=0){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("zokuseihenkouhuka",gmscript.systemData.language),string.Empty,string.Empty);
					}else{
						// The target receives a clone of the material through modifyItem. The
						// material is then deleted by its bag and the bag array is sorted, and
						// paging is reset before the item menu replaces this one.
						gmscript.playSe("modify");
						gmscript.playerData.money-=modifyprice;
						gmscript.playerData.getItemDataId(gmscript.selectitemid).modifyItem(gmscript.playerData.getItemDataId(id).getClone());
						gmscript.playerData.delItemData(gmscript.playerData.getItemDataId(id).bag);
						gmscript.sortItemData(gmscript.playerData.itemData);
						gmscript.backWinstr();
						gmscript.pagemax=0;
						gmscript.page=0;
						GameObject obj=(GameObject)Instantiate(gmscript.menuItem);
						Destroy(GameObject.Find("MenuList(Clone)"));
					}
				}else if (gmscript.getWinstr()=="Sro"){
					// Sro rows carry DataBase item ids built from the target's modify list. The
					// fee comes from getRemoveCost on that DataBase item, and removeItem receives
					// the same id.
					ItemData baseitem=gmscript.playerData.getItemDataId(gmscript.selectitemid);
					//必要な費用を計算
					int extractprice=gmscript.playerData.getItemDataId(gmscript.selectitemid).getRemoveCost(DataBase.getItemDataId(id));
					//デバックなので費用を０にする
					if (gmscript.isfree){extractprice=0;}
					//所持金チェック
					if (gmscript.playerData.money<extractprice){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("okanegatarinai",gmscript.systemData.language),string.Empty,string.Empty);
					}else{
						gmscript.playSe("modify");
						gmscript.playerData.money-=extractprice;
						gmscript.playerData.getItemDataId(gmscript.selectitemid).removeItem(id);
						gmscript.backWinstr();
						gmscript.pagemax=0;
						gmscript.page=0;
						GameObject obj=(GameObject)Instantiate(gmscript.menuItem);
						Destroy(GameObject.Find("MenuList(Clone)"));
					}
				}else if (gmscript.getWinstr()=="Seo"){
					//対象のアイテムデータを取得
					ItemData baseitem=gmscript.playerData.getItemDataId(gmscript.selectitemid);
					// Seo moves entries from the item in selectitemid into the tapped item, and is
					// refused while the source's chara is not -1.
					ItemData removeitem=gmscript.playerData.getItemDataId(id);
					//装備を外してから抽出
					if(baseitem.chara!="-1"){
						gmscript.playSe("ng");
						gmscript.setTextbox(null,DataBaseText.getText("soubitoridasanai",gmscript.systemData.language),string.Empty,string.Empty);
					}else{
						//必要な費用を計算
						int extractprice=gmscript.playerData.getItemDataId(gmscript.selectitemid).getExtractCost(removeitem);
						//デバックなので費用を０にする
						if (gmscript.isfree){extractprice=0;}
						//所持金チェック
						if (gmscript.playerData.money<extractprice){
							gmscript.playSe("ng");
							gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("okanegatarinai",gmscript.systemData.language),string.Empty,string.Empty);
						}else{
							//抽出の実行
							gmscript.playSe("modify");
							// Each non-null modify entry of the source overwrites the same index
							// in the tapped item, and empty source slots leave the target's
							// entries in place. For example, source [A, null, B] onto target [C,
							// D, null] gives [A, D, B].
							gmscript.playerData.money-=extractprice;
							for(int i=0;i<baseitem.modify.Length;i++){
								if(baseitem.modify[i]!=null){
									removeitem.modify[i]=baseitem.modify[i];
								}
							}
							//対象のアイテムを消去
							gmscript.playerData.delItemData(gmscript.selectitemid);
							// The source item is deleted by selectitemid, which holds its bag
							// value, and the bag array is sorted again.
							gmscript.sortItemData(gmscript.playerData.itemData);
							//退避
							gmscript.backWinstr();
							// backWinstr runs twice here, compared with once in the other
							// branches, before a fresh menuList opens with paging reset.
							gmscript.backWinstr();
							gmscript.pagemax=0;
							gmscript.page=0;
							//メニュー
							GameObject obj=(GameObject)Instantiate(gmscript.menuList);
							Destroy(gameObject.transform.parent.gameObject);
						}
					}
				}else if (gmscript.getWinstr()=="Eim"){
					//装備したキャラデータとアイテムデータを取得
					CharData charData=gmscript.playerData.getCharDataId(gmscript.selectcharid);
					// Eim refuses items whose jg is 0. For the rest, the row id is the item's bag
					// value: a value below 4 equips the item at once through setArm and returns to
					// the character menu. Any other value opens the item menu with Iie and the
					// item in selectitemid.
					ItemData itemData=gmscript.playerData.getItemDataId(id);
					//その昔の品定めアイテムに装備させないようにする
					if(itemData.jg==0){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("mikanteisoubi",gmscript.systemData.language),string.Empty,string.Empty);
					}else{
						gmscript.playSe("touch");
						if(int.Parse(id)<4){
							gmscript.playSe("equip");
							//ここで装備！
							charData.setArm(gmscript.playerData.getItemDataId(id));
							//退避
							gmscript.backWinstr();
							//メニュー
							GameObject obj=(GameObject)Instantiate(gmscript.menuChar);
							Destroy(GameObject.Find("MenuList(Clone)"));
						}else{
							gmscript.selectitemid=id;
							gmscript.windowMode=gmscript.windowMode+"Iie";
							GameObject obj=(GameObject)Instantiate(gmscript.menuItem);
							Destroy(GameObject.Find("MenuList(Clone)"));
						}
					}
				}else if (gmscript.getWinstr()=="Kii"){
					// Kii moves a bag item whose chara is -1 into the first empty kinkoData slot.
					// The slot receives a clone, kinkoData is sorted, the original is deleted by
					// bag and itemData is sorted. If no slot is null, nothing moves and the
					// overflow text is shown.
					ItemData itemData=gmscript.playerData.getItemDataId(id);
					//装備してるもの以外は金庫にいれよう
					if(itemData.chara!="-1"){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("soubiirenai",gmscript.systemData.language),string.Empty,string.Empty);
					}else{
						//金庫に入れれるかどうかいれれないなら終了
						bool bagfree=false;
						for (int i=0;i<gmscript.playerData.kinkoData.Length;i++){
							if(gmscript.playerData.kinkoData[i]==null){
								gmscript.playerData.kinkoData[i]=itemData.getClone();
								gmscript.sortItemData(gmscript.playerData.kinkoData);
								//移動元の削除
								gmscript.playerData.delItemData(itemData.bag);
								gmscript.sortItemData(gmscript.playerData.itemData);
								bagfree=true;
								break;
							}
						}
						//金庫かばんあふれメッセージ
						if(!bagfree){
							gmscript.playSe("ng"); 
							gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("kinkoover",gmscript.systemData.language),string.Empty,string.Empty);
						}else{
							gmscript.playSe("dump");
							menuscript.UpdataDataBase();
						}
					}
				}else if (gmscript.getWinstr()=="Koi"){
					// Koi is the reverse move: a clone of the kinkoData entry goes into the first
					// null slot of itemData, the kinko entry is deleted by bag and both arrays are
					// sorted. There is no chara check here, and the free-slot scan covers itemData
					// from index 0, including the first four slots that the Sim, Kii and Uim lists
					// skip.
					ItemData itemData=gmscript.playerData.getKinkoDataId(id);
					//かばんに入れれるかどうかいれれないなら終了
					bool bagfree=false;
					for (int i=0;i<gmscript.playerData.itemData.Length;i++){
						if(gmscript.playerData.itemData[i]==null){
							gmscript.playerData.itemData[i]=itemData.getClone();
							gmscript.sortItemData(gmscript.playerData.itemData);
							//移動元の削除
							gmscript.playerData.delKinkoData(itemData.bag);
							gmscript.sortItemData(gmscript.playerData.kinkoData);
							bagfree=true;
							break;
						}
					}
					//金庫かばんあふれメッセージ
					if(!bagfree){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("bagover",gmscript.systemData.language),string.Empty,string.Empty);
					}else{
						gmscript.playSe("dump");
						menuscript.UpdataDataBase();
					}
				}else if (gmscript.getWinstr()=="Cim"){
					// Cim reaches the chest entry by eleno, not by id. Entries whose id begins
					// with 58 add their price to money instead of entering the bag. Other entries
					// need getItemNum() below getTeamItemRemitNum(); when the bag is full the
					// method returns early and the entry stays in the chest. On success the entry
					// is nulled, the chest array is sorted and the list is rebuilt.
					ItemData itemData=gmscript.charangechest.itemdata[eleno];
					//はずれなら
					if(itemData.id.Substring(0,2)=="58"){
						gmscript.playSe("money");
						gmscript.playerData.money+=gmscript.charangechest.itemdata[eleno].price;
					}else{
						//アイテムは持ち運べる限界数に考慮して取ろうね
						if(gmscript.playerData.getItemNum()>=gmscript.playerData.getTeamItemRemitNum()){
							gmscript.playSe("ng");
							gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("bagover",gmscript.systemData.language),string.Empty,string.Empty);
							return;
						}else{
							gmscript.playSe("touch");
							gmscript.playerData.addItemData(gmscript.charangechest.itemdata[eleno]);
							gmscript.sortItemData(gmscript.playerData.itemData);
						}
					}
					//持ち出す(消す)
					gmscript.charangechest.itemdata[eleno]=null;
					gmscript.sortItemData(gmscript.charangechest.itemdata);
					menuscript.UpdataDataBase();
				}else if (gmscript.getWinstr()=="Jim"|| gmscript.getWinstr()=="Wim"){
					// Items whose jg is already 1 are refused in both Jim and Wim. Jim charges
					// price / 10 in integer division, so a price of 255 costs 25, and checks it
					// against money. Wim instead checks and spends the sp of skill 2100 from
					// gmscript.judgman.
					ItemData itemData=gmscript.playerData.getItemDataId(id);
					//品定め済みなら
					if(itemData.jg==1){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("kanteizumi",gmscript.systemData.language),string.Empty,string.Empty);
					//品定め料金が所持金より多い場合
					}else if(gmscript.getWinstr()=="Jim" && itemData.price/10>gmscript.playerData.money){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("okanegatarinai",gmscript.systemData.language),string.Empty,string.Empty);
					//品定め詠唱の消費SPが足りない場合
					}else if(gmscript.getWinstr()=="Wim" && DataBase.getSkillDataId("2100").sp>gmscript.judgman.sp){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("sptarinai",gmscript.systemData.language),string.Empty,string.Empty);
					}else{
						//使用可能なら
						if(gmscript.getWinstr()=="Jim"){gmscript.playSe("money");gmscript.playerData.money-=itemData.price/10;}
						if(gmscript.getWinstr()=="Wim"){gmscript.playSe("judg");gmscript.judgman.setSp(gmscript.judgman.sp-DataBase.getSkillDataId("2100").sp);}
						// Setting jg to 1 on this ItemData makes the rebuilt rows show its name,
						// text and stats.
						itemData.jg=1;
						menuscript.UpdataDataBase();
					}
				}else if (gmscript.getWinstr()=="Suc"){
					//アイテムプレゼント
					if(gmscript.selectitemid!=string.Empty){
						//使用アイテムとかけられる人
						ItemData itemData=gmscript.playerData.getItemDataId(gmscript.selectitemid);
						// Suc applies whatever the previous screen picked: a non-empty
						// selectitemid uses that item and a non-empty selectskillid uses that
						// skill, each on the single tapped character. When selectcharid is -1, the
						// item user is DataBase enemy data 9999.
						CharData selectman=null;
						if(gmscript.selectcharid=="-1"){
							//使用者がいない場合は仮の敵キャラデータ
							selectman=DataBase.getEnemyData("9999");
						}else{
							selectman=gmscript.playerData.getCharDataId(gmscript.selectcharid);
						}
						CharData[] target={gmscript.playerData.getCharDataId(id)};
						gmscript.useItem(itemData,selectman,target,transform.parent.gameObject);
					}
					//スキルプレゼント
					if(gmscript.selectskillid!=string.Empty){
						//使用スキルとスキルをかけられる人
						SkillData skillData=DataBase.getSkillDataId(gmscript.selectskillid);
						CharData selectman=gmscript.playerData.getCharDataId(gmscript.selectcharid);
						CharData[] target={gmscript.playerData.getCharDataId(id)};
						gmscript.useSkill(skillData,selectman,target,transform.parent.gameObject);
					}
				}else if (gmscript.getWinstr()=="Uim"){
					//アイテム使用
					//相手決定に回す
					gmscript.selectitemid=id;
					// Uim clears selectskillid so later steps treat this as item use. When
					// getWintop() is Btl, selectItem takes over directly; otherwise the Iiu item
					// menu opens and return skips the rest of Update.
					gmscript.selectskillid=string.Empty;
					//戦闘中の場合掛ける相手を決定
					if (gmscript.getWintop()=="Btl"){
						gmscript.selectItem(id,gmscript.selectcharid,transform.parent.gameObject);
					}else{
						gmscript.playSe("touch");
						gmscript.windowMode=gmscript.windowMode+"Iiu";
						GameObject obj=(GameObject)Instantiate(gmscript.menuItem);
						Destroy(GameObject.Find("MenuList(Clone)"));
						return;
					}
				}
				else if (gmscript.getWinstr()=="Uei"){
					// Uei passes the ItemData returned by DataBase.getItemDataId for the tapped id
					// to the eventScript on the parent menu object.
					gmscript.selectitemid=id;
					gmscript.selectskillid=string.Empty;
					//使用アイテムデータ
					ItemData itemData=DataBase.getItemDataId(id);
					//イベントアイテムを使用！削除で一つたりないのに注意
					transform.parent.gameObject.GetComponent<eventScript>().useEventItem(itemData);
				}else if (gmscript.getWinstr()=="Usk"){
					//スキル使用
					gmscript.selectitemid=string.Empty;
					// Usk checks in order: getSp() must reach the skill's sp; skill 1900 needs
					// playerData.karigoya; user 2, 3 and 4 need getWintop() to be Dgn, Btl and Twn
					// respectively; and target 10 needs a petData entry at this character's team
					// element. The first failing check plays ng, and only the first two also show
					// a text.
					gmscript.selectskillid=id;
					//使用スキルデータと使用キャラデータ
					SkillData skillData=DataBase.getSkillDataId(id);
					CharData charData=gmscript.playerData.getCharDataId(gmscript.selectcharid);
				
				
					//SPがだめならだめダメ
					if(charData.getSp()<skillData.sp){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("sptarinai",gmscript.systemData.language),string.Empty,string.Empty);
					}else if(skillData.id=="1900" && !gmscript.playerData.karigoya){
						gmscript.playSe("ng");
						gmscript.setTextbox(gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("karigoyadekinai",gmscript.systemData.language),string.Empty,string.Empty);
					}else if (skillData.user==2 && gmscript.getWintop()!="Dgn"){
						gmscript.playSe("ng");
					}else if (skillData.user==3 && gmscript.getWintop()!="Btl"){
						gmscript.playSe("ng");
					}else if (skillData.user==4 && gmscript.getWintop()!="Twn"){
						gmscript.playSe("ng");
					}else{
						int petnum=gmscript.getTeamElement(charData);
						if(skillData.target==10 && gmscript.playerData.petData[petnum]==null){
							gmscript.playSe("ng");
						}else{
							gmscript.playSe("touch");
							// target 2 opens the Suc character list and target 4 opens the enemy
							// menu with Sse. Any other target calls useSkill with a null target
							// array and this menu object.
							if(skillData.target==2){
								//かける相手選ぶ人が出てくる
								gmscript.windowMode=gmscript.windowMode+"Suc";
								GameObject obj=(GameObject)Instantiate(gmscript.menuList);
								Destroy(transform.parent.gameObject);
							}else if(skillData.target==4){
								//敵対象のスキル
								gmscript.windowMode=gmscript.windowMode+"Sse";
								GameObject obj=(GameObject)Instantiate(gmscript.menuEnemy);
								Destroy(transform.parent.gameObject);
							}else{
								//かける相手をきめてスキルを使用
								gmscript.useSkill(skillData,charData,null,transform.parent.gameObject);
							}
						}
					}
				}else if (gmscript.getWinstr()=="Csk"){
					// Csk stores the tapped skill id into setskill at the slot parsed from
					// selectequipid, moves tutorial 17 to 18 and returns to the character menu.
					gmscript.playSe("touch");
					//装備したキャラ特殊スキル格納用
					CharData charData=gmscript.playerData.getCharDataId(gmscript.selectcharid);
					int equipno=int.Parse(gmscript.selectequipid);
					charData.setskill[equipno]=id;
					//チュートリアル対応
					if(gmscript.playerData.tutorial==17){gmscript.playerData.tutorial=18;}
					//退避
					gmscript.backWinstr();
					//メニュー
					GameObject obj=(GameObject)Instantiate(gmscript.menuChar);
					Destroy(GameObject.Find("MenuList(Clone)"));
				}
			}
		}
	}
	//リストを更新
	public void UpdataDataBase(){
		//リストの削除
		for (int i=0;i<list.Length;i++){
			// Every slot is passed to Destroy before maxlist fresh rows are instantiated, so each
			// rebuild starts from new rows whose children are then hidden or removed below.
			Destroy(list[i]);
		}
		//リストを生成
		for (int i=0;i<maxlist;i++){
			//プレハブを生成
			if(gmscript.getWinstr()=="Sic" || gmscript.getWinstr()=="Lup" || gmscript.getWinstr()=="Scc" || gmscript.getWinstr()=="Sta" || gmscript.getWinstr()=="Suc" || gmscript.getWinstr()=="Stc" || gmscript.getWinstr()=="Sdc" || gmscript.getWinstr()=="Sjc" || gmscript.getWinstr()=="Rmc" || gmscript.getWinstr()=="Ssc"){
				// Character codes use the character row prefab and remove the menu's info-change
				// button when it is present. The coin and price children stay only for Scc.
				list[i]=(GameObject)Instantiate(listcharPrefab);
				if(transform.FindChild("button_infochange")!=null){Destroy(gameObject.transform.FindChild("button_infochange").gameObject);}
				if(gmscript.getWinstr()!="Scc"){
					Destroy(list[i].transform.FindChild("icon_coin").gameObject);
					Destroy(list[i].transform.FindChild("price").gameObject);
				}
				//レベルアップ画面は対応がちがうね
				if(gmscript.getWinstr()=="Lup"){
					// Lup rows lose their HP and SP children and keep lvup and jobup. Every other
					// character code loses lvup and jobup instead, and Scc also drops HP and SP.
					Destroy(list[i].transform.FindChild("hp_cap").gameObject);
					Destroy(list[i].transform.FindChild("hp").gameObject);
					Destroy(list[i].transform.FindChild("sp_cap").gameObject);
					Destroy(list[i].transform.FindChild("sp").gameObject);
				}else{
					Destroy(list[i].transform.FindChild("lvup").gameObject);
					Destroy(list[i].transform.FindChild("jobup").gameObject);
				}
				//治療の場合は
				if(gmscript.getWinstr()=="Scc"){
					Destroy(list[i].transform.FindChild("hp_cap").gameObject);
					Destroy(list[i].transform.FindChild("hp").gameObject);
					Destroy(list[i].transform.FindChild("sp_cap").gameObject);
					Destroy(list[i].transform.FindChild("sp").gameObject);
				}
			}
			if(gmscript.getWinstr()=="Uim" || gmscript.getWinstr()=="Bim" || gmscript.getWinstr()=="Sim" || gmscript.getWinstr()=="Eim" || gmscript.getWinstr()=="Cim" || gmscript.getWinstr()=="Jim" || gmscript.getWinstr()=="Wim" || gmscript.getWinstr()=="Kii" || gmscript.getWinstr()=="Koi" || gmscript.getWinstr()=="Smi" || gmscript.getWinstr()=="Smo"|| gmscript.getWinstr()=="Uei" || gmscript.getWinstr()=="Sro" || gmscript.getWinstr()=="Seo"){
				// Item codes use the item row prefab. Every optional child starts hidden, and
				// infocategory picks the group to show: 1 shows coin and price, 2 shows text, 3
				// shows the status icon and five stat fields, and 4 shows the four job icons plus
				// text.
				list[i]=(GameObject)Instantiate(listitemPrefab);
				//イベントアイテムならフッターボタンを削除
				if(gmscript.getWinstr()=="Uei"){
					if(transform.FindChild("button_infochange")!=null){Destroy(gameObject.transform.FindChild("button_infochange").gameObject);}
				}
				GameObject icon_coin=list[i].transform.FindChild("icon_coin").gameObject;
				GameObject price=list[i].transform.FindChild("price").gameObject;
				GameObject text=list[i].transform.FindChild("text").gameObject;
				GameObject icon_status=list[i].transform.FindChild("icon_status").gameObject;
				GameObject at=list[i].transform.FindChild("at").gameObject;
				GameObject df=list[i].transform.FindChild("df").gameObject;
				GameObject itl=list[i].transform.FindChild("itl").gameObject;
				GameObject dex=list[i].transform.FindChild("dex").gameObject;
				GameObject spr=list[i].transform.FindChild("spr").gameObject;
				icon_coin.SetActive(false);
				price.SetActive(false);
				text.SetActive(false);
				icon_status.SetActive(false);
				at.SetActive(false);
				df.SetActive(false);
				itl.SetActive(false);
				dex.SetActive(false);
				spr.SetActive(false);
				// Only the first four of the twelve slots are filled, matching the children
				// icon_job0 to icon_job3.
				GameObject[] icon_job=new GameObject[12];
				for (int j=0;j<4;j++){
					icon_job[j]=list[i].transform.FindChild("icon_job"+j).gameObject;
					icon_job[j].SetActive(false);
				}
				//--価格の表示非表示と内容
				if(gmscript.infocategory==1){
					icon_coin.SetActive(true);
					price.SetActive(true);
					//アイテム移動画面なら色変更
					if(gmscript.getWinstr()=="Sim"){
						// Sim draws its prices in red.
						price.guiText.color=Color.red;
					}
				}
				//--説明の表示非表示
				if(gmscript.infocategory==2){
					text.SetActive(true);
				}
				//--ステータスの表示非表示
				if(gmscript.infocategory==3){
					icon_status.SetActive(true);
					at.SetActive(true);
					df.SetActive(true);
					itl.SetActive(true);
					dex.SetActive(true);
					spr.SetActive(true);
				}
				//----装備可能職業の表示非表示とアイコン
				if(gmscript.infocategory==4){
					for (int j=0;j<4;j++){
						icon_job[j].SetActive(true);
					}
					text.SetActive(true);
				}
			}
			//スキルリスト
			if(gmscript.getWinstr()=="Usk" || gmscript.getWinstr()=="Csk"){
				// Skill codes use the skill row prefab and always remove the info-change button.
				list[i]=(GameObject)Instantiate(listskillPrefab);
				Destroy(gameObject.transform.FindChild("button_infochange").gameObject);
			}
			//目印の種類に応じて名前をつける
			list[i].transform.parent=gameObject.transform;
			list[i].name="list"+i;
			//リストを場所を調整
			Rect r=list[i].transform.guiTexture.pixelInset;
			r.y-=48*i*telretia.getScale();
			list[i].transform.guiTexture.pixelInset=r;
			//リストないすべてのオブジェクトを整列
			for(int j=0;j<list[i].transform.childCount;j++){
				GameObject obj=list[i].transform.GetChild(j).gameObject;
				//子のオブジェクトがGUITextureの場合子のオブジェクトも範囲を同じだけずらす
				if(list[i].transform.GetChild(j).GetComponent<GUITexture>()!=null){
					r=obj.transform.guiTexture.pixelInset;
					r.y-=48*i*telretia.getScale();
					obj.transform.guiTexture.pixelInset=r;
				}
				//子のオブジェクトがGUITextの場合子のオブジェクトも範囲を同じだけずらす
				if(list[i].transform.GetChild(j).GetComponent<GUIText>()!=null){
					Vector2 pos=obj.transform.guiText.pixelOffset;
					pos.y-=48*i*telretia.getScale();
					obj.transform.guiText.pixelOffset=pos;
				}
			}
			//装備可能職業アイコンも移動
			if(gmscript.windowMode.IndexOf("equip")!=-1){
				// When windowMode contains equip, the GUIText children of icon_status are moved as
				// well, because they sit one level below the direct children handled above.
				for (int k=0;k<list[i].transform.FindChild("icon_status").transform.childCount;k++){
					GameObject obj=list[i].transform.FindChild("icon_status").GetChild(k).gameObject;
					Vector2 pos=obj.transform.guiText.pixelOffset;
					pos.y-=48*i*telretia.getScale();
					obj.transform.guiText.pixelOffset=pos;
				}
			}
		}
		//総数をだしてデータベースを準備
		if(gmscript.getWinstr()=="Sic" || gmscript.getWinstr()=="Sjc" || gmscript.getWinstr()=="Sdc"){
			// Sic, Sjc and Sdc list every non-null entry of playerData.charData. Like the sources
			// below, this branch counts first, sizes the array to the count, then fills it in
			// order so it has no gaps. With 0 characters, pagemax becomes floor(-1 / 5) = -1,
			// which hides the paging buttons.
			listnum=0;
			//総数のカウント
			for (int i=0;i<gmscript.playerData.charData.Length;i++){
				if(gmscript.playerData.charData[i]!=null){
					listnum++;
				}
			}
			//データ入れ
			//存在するデータ分ベースを再構成
			chardata=new CharData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=0;i<gmscript.playerData.charData.Length;i++){
				if(gmscript.playerData.charData[i]!=null){
					chardata[listnum]=gmscript.playerData.charData[i];
					listnum++;
				}
			}
			gmscript.pagemax=Mathf.FloorToInt((chardata.Length-1)/(float)maxlist);
		}
		// Stc, Scc, Rmc and Ssc list non-null teamData entries instead; 7 members would give
		// pagemax floor(6 / 5) = 1.
		if(gmscript.getWinstr()=="Stc"  || gmscript.getWinstr()=="Scc" || gmscript.getWinstr()=="Rmc" || gmscript.getWinstr()=="Ssc"){
			listnum=0;
			//総数のカウント
			for (int i=0;i<gmscript.playerData.teamData.Length;i++){
				if(gmscript.playerData.teamData[i]!=null){
					listnum++;
				}
			}
			//データ入れ
			//存在するデータ分ベースを再構成
			chardata=new CharData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=0;i<gmscript.playerData.teamData.Length;i++){
				if(gmscript.playerData.teamData[i]!=null){
					chardata[listnum]=gmscript.playerData.teamData[i];
					listnum++;
				}
			}
			gmscript.pagemax=Mathf.FloorToInt((chardata.Length-1)/(float)maxlist);
		}
		// Suc uses the same teamData source as the branch above.
		if(gmscript.getWinstr()=="Suc"){
			listnum=0;
			//総数のカウント
			for (int i=0;i<gmscript.playerData.teamData.Length;i++){
				if(gmscript.playerData.teamData[i]!=null){
					listnum++;
				}
			}
			//データ入れ
			//存在するデータ分ベースを再構成
			chardata=new CharData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=0;i<gmscript.playerData.teamData.Length;i++){
				if(gmscript.playerData.teamData[i]!=null){
					chardata[listnum]=gmscript.playerData.teamData[i];
					listnum++;
				}
			}
			gmscript.pagemax=Mathf.FloorToInt((chardata.Length-1)/(float)maxlist);
		}
		// Lup keeps only team members whose lvupinfo1 or lvupinfo2 is above 0.
		if(gmscript.getWinstr()=="Lup"){
			listnum=0;
			//総数のカウント
			for (int i=0;i<gmscript.playerData.teamData.Length;i++){
				if(gmscript.playerData.teamData[i]!=null){
					if(gmscript.playerData.teamData[i].lvupinfo1>0 || gmscript.playerData.teamData[i].lvupinfo2>0){
						listnum++;
					}
				}
			}
			//データ入れ
			//存在するデータ分ベースを再構成
			chardata=new CharData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=0;i<gmscript.playerData.teamData.Length;i++){
				if(gmscript.playerData.teamData[i]!=null){
					if(gmscript.playerData.teamData[i].lvupinfo1>0 || gmscript.playerData.teamData[i].lvupinfo2>0){
						chardata[listnum]=gmscript.playerData.teamData[i];
						listnum++;
					}
				}
			}
			gmscript.pagemax=Mathf.FloorToInt((chardata.Length-1)/(float)maxlist);
		}
		// Uim scans itemData from index 4. Outside battle every non-null entry is listed; when
		// getWintop() is Btl, only entries with eq 4 or with chara equal to selectcharid are
		// listed.
		if(gmscript.getWinstr()=="Uim"){
			listnum=0;
			//総数のカウント
			for (int i=4;i<gmscript.playerData.itemData.Length;i++){
				if(gmscript.playerData.itemData[i]!=null){
					//戦闘中なら自分が使えて消耗なら所持でOK
					ItemData itemData=gmscript.playerData.itemData[i];
					if(gmscript.getWintop()=="Btl"){
						if(itemData.eq==4 || (itemData.eq!=4 && itemData.chara==gmscript.selectcharid)){
							listnum++;
						}
					}else{
						listnum++;
					}
				}
			}
			//データ入れ
			//存在するデータ分ベースを再構成
			itemdata=new ItemData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=4;i<gmscript.playerData.itemData.Length;i++){
				if(gmscript.playerData.itemData[i]!=null){
					ItemData itemData=gmscript.playerData.itemData[i];
					if(gmscript.getWintop()=="Btl"){
						if(itemData.eq==4 || (itemData.eq!=4 && itemData.chara==gmscript.selectcharid)){
							itemdata[listnum]=gmscript.playerData.itemData[i];
							listnum++;
						}
					}else{
						itemdata[listnum]=gmscript.playerData.itemData[i];
						listnum++;
					}
				}
			}
			//NULLならページ生成しない
			if(itemdata.Length!=0){
				// When nothing matches, pagemax keeps its previous value; the other guarded
				// branches below behave the same way.
				gmscript.pagemax=Mathf.FloorToInt((itemdata.Length-1)/(float)maxlist);
			}
		}
		// Bim reads DataBase.itemData. An entry qualifies when its sell is nonzero and its item
		// value as a string equals gmscript.category, or when isallsell is set. Among those, eve
		// -1 is always listed, otherwise eventflg[eve] must be above 0, and isallsell admits the
		// rest.
		if(gmscript.getWinstr()=="Bim"){
			listnum=0;
			//総数のカウント
			//カテゴリが同じと販売可能アイテムなら必要な条件に応じてカウントネ
			for (int i=0;i<DataBase.itemData.Length;i++){
				if((DataBase.itemData[i].sell!=0 && (string.Empty+DataBase.itemData[i].item)==gmscript.category) || gmscript.isallsell){
					//常時可能販売アイテムは無条件でリストに入る
					if(DataBase.itemData[i].eve==-1){
						listnum++;
					//イベントフラグが決められたものは条件付きでカウント
					}else if(DataBase.itemData[i].eve!=-1 && gmscript.playerData.eventflg[DataBase.itemData[i].eve]>0){
						listnum++;
					//デバック機能
					}else if(gmscript.isallsell){
						listnum++;
					}
				}
			}
			//存在するデータ分ベースを再構成
			itemdata=new ItemData [listnum];
			//もう一回カウントしてデータを入れていく
			listnum=0;
			for (int i=0;i<DataBase.itemData.Length;i++){
				if((DataBase.itemData[i].sell!=0 && (string.Empty+DataBase.itemData[i].item)==gmscript.category) || gmscript.isallsell){
					if(DataBase.itemData[i].eve==-1){
						itemdata[listnum]=DataBase.itemData[i];
						listnum++;
					}else if(DataBase.itemData[i].eve!=-1 && gmscript.playerData.eventflg[DataBase.itemData[i].eve]>0){
						itemdata[listnum]=DataBase.itemData[i];
						listnum++;
					}else if(gmscript.isallsell){
						itemdata[listnum]=DataBase.itemData[i];
						listnum++;
					}
				}
			}
			gmscript.pagemax=Mathf.FloorToInt((itemdata.Length-1)/(float)maxlist);
		}
		// Sim and Kii list every non-null itemData entry from index 4.
		if(gmscript.getWinstr()=="Sim" || gmscript.getWinstr()=="Kii"){
			listnum=0;
			//総数のカウント
			for (int i=4;i<gmscript.playerData.itemData.Length;i++){
				if(gmscript.playerData.itemData[i]!=null){
					listnum++;
				}
			}
			//データ入れ
			//存在するデータ分ベースを再構成
			itemdata=new ItemData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=4;i<gmscript.playerData.itemData.Length;i++){
				if(gmscript.playerData.itemData[i]!=null){
					itemdata[listnum]=gmscript.playerData.itemData[i];
					listnum++;
				}
			}
			//NULLならページ生成しない
			if(itemdata.Length!=0){
				gmscript.pagemax=Mathf.FloorToInt((itemdata.Length-1)/(float)maxlist);
			}
		}
		// Smi narrows the same scan to entries whose item value is below 4.
		if(gmscript.getWinstr()=="Smi"){
			listnum=0;
			//総数のカウント
			for (int i=4;i<gmscript.playerData.itemData.Length;i++){
				if(gmscript.playerData.itemData[i]!=null && gmscript.playerData.itemData[i].item<4){
					listnum++;
				}
			}
			//データ入れ
			//存在するデータ分ベースを再構成
			itemdata=new ItemData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=4;i<gmscript.playerData.itemData.Length;i++){
				if(gmscript.playerData.itemData[i]!=null && gmscript.playerData.itemData[i].item<4){
					itemdata[listnum]=gmscript.playerData.itemData[i];
					listnum++;
				}
			}
			//NULLならページ生成しない
			if(itemdata.Length!=0){
				gmscript.pagemax=Mathf.FloorToInt((itemdata.Length-1)/(float)maxlist);
			}
		}
		// Smo lists items with jg 1 whose craft flag at the target's item value is 1; a target
		// with item 2 admits entries with craft[2] == 1. A target with an item value outside 0 to
		// 3 matches nothing.
		if(gmscript.getWinstr()=="Smo"){
			//該当の値段のために装着するアイテム応じて修理費用をだしてみる
			ItemData baseitem=gmscript.playerData.getItemDataId(gmscript.selectitemid);
			listnum=0;
			//総数のカウント
			for (int i=4;i<gmscript.playerData.itemData.Length;i++){
				if(gmscript.playerData.itemData[i]!=null){
					//フィルター処理は修理突出力が合致した場合
					if(gmscript.playerData.itemData[i].jg==1 && ((baseitem.item==0 && gmscript.playerData.itemData[i].craft[0]==1) || (baseitem.item==1 && gmscript.playerData.itemData[i].craft[1]==1) || (baseitem.item==2 && gmscript.playerData.itemData[i].craft[2]==1) || (baseitem.item==3 && gmscript.playerData.itemData[i].craft[3]==1))){
						listnum++;
					}
				}
			}
			//データ入れ
			//存在するデータ再構成した場合に一番前に空白ができない処理
			itemdata=new ItemData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=4;i<gmscript.playerData.itemData.Length;i++){
				if(gmscript.playerData.itemData[i]!=null){
					//フィルター処理は修理突出力が合致した場合
					if(gmscript.playerData.itemData[i].jg==1 && ((baseitem.item==0 && gmscript.playerData.itemData[i].craft[0]==1) || (baseitem.item==1 && gmscript.playerData.itemData[i].craft[1]==1) || (baseitem.item==2 && gmscript.playerData.itemData[i].craft[2]==1) || (baseitem.item==3 && gmscript.playerData.itemData[i].craft[3]==1))){
						itemdata[listnum]=gmscript.playerData.itemData[i];
						listnum++;
					}
				}
			}
			//NULLならページ生成しない
			if(itemdata.Length!=0){
				gmscript.pagemax=Mathf.FloorToInt((itemdata.Length-1)/(float)maxlist);
			}
		}
		// Sro turns each non-null id in the target's modify array into DataBase.getItemDataId and
		// sets jg to 1 on the result, so the row shows its real name.
		if(gmscript.getWinstr()=="Sro"){
			ItemData baseitem=gmscript.playerData.getItemDataId(gmscript.selectitemid);
			listnum=0;
			//総数のカウント
			for (int i=0;i<baseitem.modify.Length;i++){
				//空白は除外
				if(baseitem.modify[i]!=null){
					listnum++;
				}
			}
			//データ入れ
			//存在するデータ再構成した場合に一番前に空白ができない処理
			itemdata=new ItemData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=0;i<baseitem.modify.Length;i++){
				//空白は除外
				if(baseitem.modify[i]!=null){
					//テキストを新アイテムにしておかないと取り出しカウント不能
					itemdata[listnum]=DataBase.getItemDataId(baseitem.modify[i]);
					//こいつも品定め処理!
					itemdata[listnum].jg=1;
					listnum++;
				}
			}
			//NULLならページ生成しない
			if(itemdata.Length!=0){
				gmscript.pagemax=Mathf.FloorToInt((itemdata.Length-1)/(float)maxlist);
			}
		}
		// Seo lists other bag items whose id starts with the same first character as the target's
		// id, and excludes the target by bag. A target with id 3120 would admit 3505 but not 4100.
		if(gmscript.getWinstr()=="Seo"){
			//該当の値段のために装着するアイテム応じて修理費用をだしてみる
			ItemData baseitem=gmscript.playerData.getItemDataId(gmscript.selectitemid);
			string category=baseitem.id.Substring(0,1);
			listnum=0;
			//総数のカウント
			for (int i=0;i<gmscript.playerData.itemData.Length;i++){
				//空白とアイテムIDの類は表示しない
				if(gmscript.playerData.itemData[i]!=null && gmscript.playerData.itemData[i].id.Substring(0,1)==category  && gmscript.playerData.itemData[i].bag!=baseitem.bag){
					listnum++;
				}
			}
			//データ入れ
			//存在するデータ再構成した場合に一番前に空白ができない処理
			itemdata=new ItemData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=0;i<gmscript.playerData.itemData.Length;i++){
				if(gmscript.playerData.itemData[i]!=null && gmscript.playerData.itemData[i].id.Substring(0,1)==category  && gmscript.playerData.itemData[i].bag!=baseitem.bag){
					itemdata[listnum]=gmscript.playerData.itemData[i];
					listnum++;
				}
			}
			//NULLならページ生成しない
			if(itemdata.Length!=0){
				gmscript.pagemax=Mathf.FloorToInt((itemdata.Length-1)/(float)maxlist);
			}
		}
		// Koi lists the non-null kinkoData entries.
		if(gmscript.getWinstr()=="Koi"){
			listnum=0;
			//総数のカウント
			for (int i=0;i<gmscript.playerData.kinkoData.Length;i++){
				if(gmscript.playerData.kinkoData[i]!=null){
					listnum++;
				}
			}
			//データ入れ
			//存在するデータ分ベースを再構成
			itemdata=new ItemData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=0;i<gmscript.playerData.kinkoData.Length;i++){
				if(gmscript.playerData.kinkoData[i]!=null){
					itemdata[listnum]=gmscript.playerData.kinkoData[i];
					listnum++;
				}
			}
			//NULLならページ生成しない
			if(itemdata.Length!=0){
				gmscript.pagemax=Mathf.FloorToInt((itemdata.Length-1)/(float)maxlist);
			}
		}
		// Eim lists items whose job flag for the selected character's job is nonzero and whose eq
		// equals the slot parsed from selectequipid. Those items must also have chara -1 or be
		// held by this character. The array gets one slot more than the count.
		if(gmscript.getWinstr()=="Eim"){
			//転職とフィルター用ナンバー
			int job=gmscript.playerData.getCharDataId(gmscript.selectcharid).job;
			int equipno=int.Parse(gmscript.selectequipid);
			listnum=0;
			//総数のカウント
			for (int i=0;i<gmscript.playerData.itemData.Length;i++){
				if(gmscript.playerData.itemData[i]!=null && gmscript.playerData.itemData[i].job[job]!=0 && gmscript.playerData.itemData[i].eq==equipno){
					if(gmscript.playerData.itemData[i].chara=="-1" || gmscript.playerData.itemData[i].chara==gmscript.playerData.getCharDataId(gmscript.selectcharid).id){
						listnum++;
					}
				}
			}
			//データ入れ
			//存在するデータ再構成した場合に一番前に空白ができない処理
			itemdata=new ItemData [listnum+1];
			//総数のカウント
			listnum=0;
			for (int i=0;i<gmscript.playerData.itemData.Length;i++){
				if(gmscript.playerData.itemData[i]!=null && gmscript.playerData.itemData[i].job[job]!=0 && gmscript.playerData.itemData[i].eq==equipno){
					if(gmscript.playerData.itemData[i].chara=="-1" || gmscript.playerData.itemData[i].chara==gmscript.playerData.getCharDataId(gmscript.selectcharid).id){
						itemdata[listnum]=gmscript.playerData.itemData[i];
						listnum++;
					}
				}
			}
			//NULLならページ生成しない
			if(itemdata.Length!=0){
				// Because the array has an extra slot, pagemax comes from listnum: 0 matches give
				// 0 and 6 matches give floor(5 / 5) = 1.
				gmscript.pagemax=Mathf.FloorToInt(Mathf.Max(listnum-1,0)/(float)maxlist);
			}
		}
		// Cim copies the chest's non-null entries into an array one slot longer than their count,
		// and sets jg to 1 on entries whose id starts with 58.
		if(gmscript.getWinstr()=="Cim"){
			listnum=0;
			//中身のリストを作ろう
			for (int i=0;i<gmscript.charangechest.itemdata.Length;i++){
				if(gmscript.charangechest.itemdata[i]!=null){
					listnum++;
				}
			}
			itemdata=new ItemData [listnum+1];
			listnum=0;
			for (int i=0;i<gmscript.charangechest.itemdata.Length;i++){
				if(gmscript.charangechest.itemdata[i]!=null){
					itemdata[listnum]=gmscript.charangechest.itemdata[i];
					//かずざりはさようなら
					if(itemdata[listnum].id.Substring(0,2)=="58"){
						itemdata[listnum].jg=1;
					}
					listnum++;
				}
			}
			//NULLならページ生成しない
			if(itemdata.Length!=0){
				gmscript.pagemax=Mathf.FloorToInt(Mathf.Max(listnum-1,0)/(float)maxlist);
			}
		}
		// Uei lists the non-null eventitemData entries.
		if(gmscript.getWinstr()=="Uei"){
			listnum=0;
			//総数のカウント
			for (int i=0;i<gmscript.playerData.eventitemData.Length;i++){
				if(gmscript.playerData.eventitemData[i]!=null){
					listnum++;
				}
			}
			//データ入れ
			//存在するデータ分ベースを再構成
			itemdata=new ItemData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=0;i<gmscript.playerData.eventitemData.Length;i++){
				if(gmscript.playerData.eventitemData[i]!=null){
					itemdata[listnum]=gmscript.playerData.eventitemData[i];
					listnum++;
				}
			}
			//NULLならページ生成しない
			if(itemdata.Length!=0){
				gmscript.pagemax=Mathf.FloorToInt((itemdata.Length-1)/(float)maxlist);
			}
		}
		//スキル系
		if(gmscript.getWinstr()=="Usk"){
			//カウンター
			listnum=0;
			//キャラの覚えているスキル数
			for (int i=0;i<gmscript.playerData.getCharDataId(gmscript.selectcharid).setskill.Length;i++){
				//スキルIDが設定されてたら
				if(gmscript.playerData.getCharDataId(gmscript.selectcharid).setskill[i]!="0000"){
					//スキルデータ取得
					SkillData skilldata=DataBase.getSkillDataId(gmscript.playerData.getCharDataId(gmscript.selectcharid).setskill[i]);
					//自分に対して使うスキルなら使用場所は問わない
					if(skilldata.user==1){
						listnum++;
					}
					//相手に対して使うスキルなら使用場所を条件にカウント
					if(skilldata.user==2){
						if(gmscript.getWintop()=="Dgn" || gmscript.getWintop()=="Twn"){
							if(gmscript.getCallstr()!="Btl"){
								listnum++;
							}
						}
					}
					//戦闘のみで使うスキルなら使用場所を条件にカウント
					if(skilldata.user==3){
						if(gmscript.getCallstr()=="Btl"){
							listnum++;
						}
					}
				}
			}
			//データ入れ
			//ベース作成
			skilldata=new SkillData [listnum];
			//カウンターを戻してスキルを入れてしまう
			listnum=0;
			// Slots holding 0000 are skipped, and the same user filter is applied in both passes:
			// user 1 is always listed, user 2 only when getWintop() is Dgn or Twn and getCallstr()
			// is not Btl, and user 3 only when getCallstr() is Btl. Other user values are never
			// listed.
			for (int i=0;i<gmscript.playerData.getCharDataId(gmscript.selectcharid).setskill.Length;i++){
				//スキルIDが設定されてたら
				if(gmscript.playerData.getCharDataId(gmscript.selectcharid).setskill[i]!="0000"){
					//スキルデータ取得
					SkillData getskilldata=DataBase.getSkillDataId(gmscript.playerData.getCharDataId(gmscript.selectcharid).setskill[i]);
					//自分に対して使うスキルは無条件
					if(getskilldata.user==1){
						skilldata[listnum]=getskilldata;
						listnum++;
					}
					//相手に対して使うスキルは条件付き
					if(getskilldata.user==2){
						if(gmscript.getWintop()=="Dgn" || gmscript.getWintop()=="Twn"){
							if(gmscript.getCallstr()!="Btl"){
								skilldata[listnum]=getskilldata;
								listnum++;
							}
						}
					}
					//戦闘スキルは条件付き
					if(getskilldata.user==3){
						if(gmscript.getCallstr()=="Btl"){
							skilldata[listnum]=getskilldata;
							listnum++;
						}
					}
				}
			}
			//空白の可能性があるのでNULLならページ生成しない
			if(skilldata.Length!=0){
				// pagemax is set to 0 whenever any skill is listed, and UpdataPage then hides the
				// paging buttons.
				gmscript.pagemax=0;
			}
		}
		if(gmscript.getWinstr()=="Csk"){
			int equipno=int.Parse(gmscript.selectequipid);
			//0番はいつでも空白
			if (gmscript.selectequipid=="0"){
				// Equip slot 0 offers a single skill whose id is (9 + job) followed by 00; job 3
				// gives 1200.
				listnum=1;
				//スキル格納カウント
				skilldata=new SkillData [1];
				//本能をくわえてやるだけ
				skilldata[0]=DataBase.getSkillDataId((9+gmscript.playerData.getCharDataId(gmscript.selectcharid).job)+"00");
			}else{
				//開始を1にしている理由は0は空白なのですでにカウントされているから
				listnum=1;
				//スキルのデータ再構成によって空白できないための調査
				for (int i=1;i<gmscript.playerData.getCharDataId(gmscript.selectcharid).skill.Length;i++){
					//空白じゃないなら
					if(gmscript.playerData.getCharDataId(gmscript.selectcharid).skill[i]!=null && gmscript.playerData.getCharDataId(gmscript.selectcharid).skill[i].Substring(2,2)!="00"){
						listnum++;
					}
				}
				//スキル格納
				skilldata=new SkillData [listnum];
				// Other slots always list 0000 first. After it come entries from index 1 of the
				// character's skill array that are non-null and whose third and fourth characters
				// are not 00; 1203 would be listed, 1200 would not.
				listnum=1;
				skilldata[0]=DataBase.getSkillDataId("0000");
				//スキルのデータ再構成によって空白できないための調査
				for (int i=1;i<gmscript.playerData.getCharDataId(gmscript.selectcharid).skill.Length;i++){
					//空白じゃないなら
					if(gmscript.playerData.getCharDataId(gmscript.selectcharid).skill[i]!=null && gmscript.playerData.getCharDataId(gmscript.selectcharid).skill[i].Substring(2,2)!="00"){
						skilldata[listnum]=DataBase.getSkillDataId(gmscript.playerData.getCharDataId(gmscript.selectcharid).skill[i]);
						listnum++;
					}
				}
			}
			//NULLなら表示ページを１にしない
			if(skilldata.Length!=0){
				gmscript.pagemax=Mathf.FloorToInt((skilldata.Length-1)/(float)maxlist);
			}
		}
		//隊列に入っていないキャラ
		if(gmscript.getWinstr()=="Sta"){
			// Sta lists characters whose id matches none of teamData[0] to teamData[3].
			listnum=0;
			//総数のカウント
			for (int i=0;i<gmscript.playerData.charData.Length;i++){
				if(gmscript.playerData.charData[i]!=null){
					bool isteam=false;
					//すでにチームにいる場合は除外する処理
					for (int j=0;j<4;j++){
						if(gmscript.playerData.teamData[j]!=null && gmscript.playerData.teamData[j].id==gmscript.playerData.charData[i].id){
							isteam=true;
						}
					}
					if(!isteam){
						listnum++;
					}
				}
			}
			//データ入れ
			//存在するデータ分ベースを再構成
			chardata=new CharData [listnum];
			//総数のカウント
			listnum=0;
			for (int i=0;i<gmscript.playerData.charData.Length;i++){
				if(gmscript.playerData.charData[i]!=null){
					bool isteam=false;
					//すでにチームにいる場合は除外する処理
					for (int j=0;j<4;j++){
						if(gmscript.playerData.teamData[j]!=null && gmscript.playerData.teamData[j].id==gmscript.playerData.charData[i].id){
							isteam=true;
						}
					}
					if(!isteam){
						chardata[listnum]=gmscript.playerData.charData[i];
						listnum++;
					}
				}
			}
			gmscript.pagemax=Mathf.FloorToInt((chardata.Length-1)/(float)maxlist);
		}
		//表示する
		UpdataPage();
	}
	//リストにデータを格納
	private void UpdataPage(){
		// Row i shows entry i + page * maxlist while that index is below listnum. With listnum 7
		// on page 1, rows 0 and 1 show entries 5 and 6 and rows 2 to 4 are hidden.
		for (int i=0;i<maxlist;i++){
			//ここからしたのデータはわかれてるぞ
			//総数以内ならリストはonに
			if((i+gmscript.page*maxlist)<listnum){
				list[i].SetActive(true);
				//キャラ関連(キャラ選択、転職、隊列、強制交代、装備品選択、スキル出力先、休憩、レベル上昇、スキル選択、スキル変更、スキル消去)
				if(gmscript.getWinstr()=="Sic" || gmscript.getWinstr()=="Lup" || gmscript.getWinstr()=="Sta" || gmscript.getWinstr()=="Suc" || gmscript.getWinstr()=="Stc" || gmscript.getWinstr()=="Sdc" || gmscript.getWinstr()=="Sjc" || gmscript.getWinstr()=="Rmc" || gmscript.getWinstr()=="Ssc" ){
					//自分が何番目かの印を付ける
					list[i].GetComponent<MenuList>().id=string.Empty+chardata[i+gmscript.page*maxlist].id;
					//アイコン設定
					Texture[] iconjob=null;
					// Job icons come from the male set for sex 0 and the female set for sex 1,
					// indexed by job.
					if(chardata[i+gmscript.page*maxlist].sex==0){iconjob=gmscript.iconjob_m;}
					if(chardata[i+gmscript.page*maxlist].sex==1){iconjob=gmscript.iconjob_f;}
					list[i].transform.FindChild("charchip").guiTexture.texture=iconjob[chardata[i+gmscript.page*maxlist].job];
					//名前設定
					list[i].transform.FindChild("name").guiText.text=chardata[i+gmscript.page*maxlist].name[gmscript.systemData.language];
					//スキル、レベルアップ以外
					if(gmscript.getWinstr()!="Lup"){
						//レベル表示
						list[i].transform.FindChild("lv").guiText.text=string.Empty+chardata[i+gmscript.page*maxlist].getLv();
					}else{
						//上記以外
						list[i].transform.FindChild("lv_cap").guiText.text=string.Empty;
						// Lup rows blank both the level caption and the level value.
						list[i].transform.FindChild("lv").guiText.text=string.Empty;
					}
					//キャラのポジションアイコン
					if(chardata[i+gmscript.page*maxlist].pos==0){
						// pos 0 and pos 1 choose the position icon, and any other value clears it.
						list[i].transform.FindChild("pos").guiTexture.texture=gmscript.iconpos[0];
					}else if(chardata[i+gmscript.page*maxlist].pos==1){
						list[i].transform.FindChild("pos").guiTexture.texture=gmscript.iconpos[1];
					}else{
						list[i].transform.FindChild("pos").guiTexture.texture=null;
					}
					//スキル、レベルアップ以外
					if(gmscript.getWinstr()!="Lup"){
						//HP,SP表記
						list[i].transform.FindChild("hp").guiText.text=string.Empty+chardata[i+gmscript.page*maxlist].getHp()+"/"+chardata[i+gmscript.page*maxlist].getMaxHp();
						list[i].transform.FindChild("sp").guiText.text=string.Empty+chardata[i+gmscript.page*maxlist].getSp()+"/"+chardata[i+gmscript.page*maxlist].getMaxSp();
					}else{
						//レベルアップ
						if(chardata[i+gmscript.page*maxlist].lvupinfo1==0){
							// A zero lvupinfo1 or lvupinfo2 clears the matching badge texture. An
							// lvupinfo2 above 1 shows the new-skill text, and at tutorial 16 also
							// moves the tutorial to 17 and saves player data.
							list[i].transform.FindChild("lvup").guiTexture.texture=null;
						}
						//転職
						if(chardata[i+gmscript.page*maxlist].lvupinfo2==0){
							list[i].transform.FindChild("jobup").guiTexture.texture=null;
						}
						//新しい特殊スキルを獲得したか
						if(chardata[i+gmscript.page*maxlist].lvupinfo2>1){
							if(gmscript.playerData.tutorial==16){
								gmscript.playerData.tutorial=17;
								gmscript.SavePlayerdata();
							}
							//スキルを覚えましたを表示
							list[i].transform.FindChild("newskill").guiText.text=DataBaseText.getText("getnewskill",gmscript.systemData.language);
						}
					}
				}
				//治療処理
				if(gmscript.getWinstr()=="Scc" ){
					//Scは対象キャラのID
					list[i].GetComponent<MenuList>().id=string.Empty+chardata[i+gmscript.page*maxlist].id;
					//アイコン設定
					Texture[] iconjob=null;
					if(chardata[i+gmscript.page*maxlist].sex==0){iconjob=gmscript.iconjob_m;}
					if(chardata[i+gmscript.page*maxlist].sex==1){iconjob=gmscript.iconjob_f;}
					list[i].transform.FindChild("charchip").guiTexture.texture=iconjob[chardata[i+gmscript.page*maxlist].job];
					//名前設定
					list[i].transform.FindChild("name").guiText.text=chardata[i+gmscript.page*maxlist].name[gmscript.systemData.language]+"ID:"+chardata[i+gmscript.page*maxlist].id;
					list[i].transform.FindChild("lv").guiText.text=string.Empty+chardata[i+gmscript.page*maxlist].getLv();
					//治療料金の計算と状態表示(レベル*10)
					if(gmscript.getWinstr()=="Scc" ){
						// The treatment fee adds getLv() * 10 for each of statuses 1 to 25 that is
						// active; status 1 counts when nonzero and the others count when above 0.
						// A level 12 character with two active statuses costs 240. Up to nine
						// active statuses also get icons in icon_status0 to icon_status8.
						int baseprice=0;
						int num=0;
						for (int j=1;j<26;j++){
							if(chardata[i+gmscript.page*maxlist].getStatus(j)>0 || (j==1 && chardata[i+gmscript.page*maxlist].getStatus(1)!=0) ){
								if(j==1){
									baseprice+=chardata[i+gmscript.page*maxlist].getLv()*10;
								}else if(j==4){
									baseprice+=chardata[i+gmscript.page*maxlist].getLv()*10;
								}else if(j==5){
									baseprice+=chardata[i+gmscript.page*maxlist].getLv()*10;
								}else{
									baseprice+=chardata[i+gmscript.page*maxlist].getLv()*10;
								}
								if(num<9){
									list[i].transform.FindChild("icon_status"+num).guiTexture.texture=gmscript.iconijou[j];
									num++;
								}
								
							}
						}
						// Update parses this text back as the amount to charge.
						list[i].transform.FindChild("price").guiText.text=string.Empty+baseprice;
					}
				}
				//アイテム関連(アイテム使用、道具屋ｂｙ値段、アイテム整理、アイテム変更、修理品選択、アイテム譲渡、質屋ｓｙ値段、材料選択、金庫入れ、金庫だし、アイテム所得、気に入った、鑑定)
				if(gmscript.getWinstr()=="Uim"  || gmscript.getWinstr()=="Bim" || gmscript.getWinstr()=="Sim" || gmscript.getWinstr()=="Eim" || gmscript.getWinstr()=="Cim" || gmscript.getWinstr()=="Jim" || gmscript.getWinstr()=="Wim" || gmscript.getWinstr()=="Kii" || gmscript.getWinstr()=="Koi" || gmscript.getWinstr()=="Smi" || gmscript.getWinstr()=="Smo" || gmscript.getWinstr()=="Uei" || gmscript.getWinstr()=="Sro" || gmscript.getWinstr()=="Seo"){
					//アイコン設定
					list[i].transform.FindChild("icon").guiTexture.texture=Resources.Load("Images/icon/item/"+itemdata[i+gmscript.page*maxlist].icon) as Texture2D;
					//装備中のアイテムに印を表示する処理
					if(itemdata[i+gmscript.page*maxlist].chara!="-1"){
						// E marks an item whose chara is not -1.
						list[i].transform.FindChild("equip").guiText.text="E";
					}else{
						list[i].transform.FindChild("equip").guiText.text=string.Empty;
					}
					//未知の場合はすべて未表示
					if(itemdata[i+gmscript.page*maxlist].jg==1){
						// Real names show only when jg is 1; otherwise the unknown name in the
						// current language is used.
						list[i].transform.FindChild("name").guiText.text=itemdata[i+gmscript.page*maxlist].getName(gmscript.systemData.language);
					}else{
						list[i].transform.FindChild("name").guiText.text=itemdata[i+gmscript.page*maxlist].unknown[gmscript.systemData.language];
					}
					// The exp bar width is 40 * exp / getNextExp() * scale, truncated to an int;
					// exp 30 of 60 at scale 1 gives 20 pixels. A getNextExp() of 0 leaves the bar
					// at width 0 and skips the division.
					float expbar=0;
					if((itemdata[i+gmscript.page*maxlist].getNextExp())!=0){expbar=(float)itemdata[i+gmscript.page*maxlist].exp/(float)itemdata[i+gmscript.page*maxlist].getNextExp();}
					Rect r=list[i].transform.FindChild("exp_bar").guiTexture.pixelInset;
					r.width=(int)(40*expbar*telretia.getScale());
					list[i].transform.FindChild("exp_bar").guiTexture.pixelInset=r;
					
					
					// exp_bar2 appears once exp reaches getNextExp(), and never when that value is
					// 0.
					if(itemdata[i+gmscript.page*maxlist].exp>=itemdata[i+gmscript.page*maxlist].getNextExp() && itemdata[i+gmscript.page*maxlist].getNextExp()!=0){
						list[i].transform.FindChild("exp_bar2").transform.gameObject.SetActive(true);
					}else{
						list[i].transform.FindChild("exp_bar2").transform.gameObject.SetActive(false);
					}
					
					//情報表示
					if(gmscript.infocategory==1){
						//ショップならそのまま金額表示
						if(gmscript.getWinstr()=="Scc"){
							list[i].transform.FindChild("price").guiText.text=string.Empty+itemdata[i+gmscript.page*maxlist].price;
						}
						if(gmscript.getWinstr()=="Bim"){
							list[i].transform.FindChild("price").guiText.text=string.Empty+itemdata[i+gmscript.page*maxlist].price;
						}
						//質屋なら半値で表示
						if(gmscript.getWinstr()=="Sim"){
							// Sim shows half the price in integer division, so a price of 155
							// shows 77; Bim shows the full price.
							list[i].transform.FindChild("price").guiText.text=string.Empty+itemdata[i+gmscript.page*maxlist].price/2;
						}
						//修理なら増加値段を表示
						if(gmscript.getWinstr()=="Smo"){
							// Smo, Sro and Seo show the fee computed from the target item in
							// selectitemid, which matches the fee the tap handler computes.
							list[i].transform.FindChild("price").guiText.text=string.Empty+gmscript.playerData.getItemDataId(gmscript.selectitemid).getModifyCost(itemdata[i+gmscript.page*maxlist]);
						}
						//取り外しなら取り外し費用を表示
						if(gmscript.getWinstr()=="Sro"){
							list[i].transform.FindChild("price").guiText.text=string.Empty+gmscript.playerData.getItemDataId(gmscript.selectitemid).getRemoveCost(itemdata[i+gmscript.page*maxlist]);
						}
						//抽出なら抽出費用を表示
						if(gmscript.getWinstr()=="Seo"){
							list[i].transform.FindChild("price").guiText.text=string.Empty+gmscript.playerData.getItemDataId(gmscript.selectitemid).getExtractCost(itemdata[i+gmscript.page*maxlist]);
						}
						//鑑定な感定の料金を表示する
						if(gmscript.getWinstr()=="Jim"){
							if(itemdata[i+gmscript.page*maxlist].jg==0){
								// Jim shows price / 10 for items whose jg is 0, the same amount a
								// tap deducts, and a fixed text for the others.
								list[i].transform.FindChild("price").guiText.text=string.Empty+itemdata[i+gmscript.page*maxlist].price/10;
							}else{
								list[i].transform.FindChild("price").guiText.text=DataBaseText.getText("kanteichokugo",gmscript.systemData.language);
							}
						}
					}
					//アイテム説明
					if(gmscript.infocategory==2){
						if(itemdata[i+gmscript.page*maxlist].jg==1){
							list[i].transform.FindChild("text").guiText.text=string.Empty+itemdata[i+gmscript.page*maxlist].text[gmscript.systemData.language];
						}else{
							list[i].transform.FindChild("text").guiText.text=DataBaseText.getText("mikantei",gmscript.systemData.language);
						}
					}
					//ステータス強化
					if(gmscript.infocategory==3){
						//未鑑定でなければ情報オープン
						if(itemdata[i+gmscript.page*maxlist].jg==1){
							// Stats appear only when jg is 1; other items show ? in each field.
							list[i].transform.FindChild("at").guiText.text=string.Empty+itemdata[i+gmscript.page*maxlist].getAt();
							list[i].transform.FindChild("df").guiText.text=string.Empty+itemdata[i+gmscript.page*maxlist].getDf();
							list[i].transform.FindChild("itl").guiText.text=string.Empty+itemdata[i+gmscript.page*maxlist].getItl();
							list[i].transform.FindChild("dex").guiText.text=string.Empty+itemdata[i+gmscript.page*maxlist].getTcn();
							list[i].transform.FindChild("spr").guiText.text=string.Empty+itemdata[i+gmscript.page*maxlist].getSpr();
						}else{
							list[i].transform.FindChild("at").guiText.text="?";
							list[i].transform.FindChild("df").guiText.text="?";
							list[i].transform.FindChild("itl").guiText.text="?";
							list[i].transform.FindChild("dex").guiText.text="?";
							list[i].transform.FindChild("spr").guiText.text="?";
						}
					}
					//装備可能職業
					if(gmscript.infocategory==4){
						for (int j=0;j<4;j++){
							// The four job icons are cleared first. An eq 4 item shows a fixed
							// text, and a held item shows its holder's name plus a suffix text. A
							// free item sets icon_job j for each team slot j whose member's job
							// the item allows.
							list[i].transform.FindChild("icon_job"+j).guiTexture.texture=null;
						}
						//獣用ならその表示
						if(itemdata[i+gmscript.page*maxlist].eq==4){
							list[i].transform.FindChild("text").guiText.text=DataBaseText.getText("soubihuka",gmscript.systemData.language);
						//今装備してるキャラの名前
						}else if(itemdata[i+gmscript.page*maxlist].chara!="-1"){
							list[i].transform.FindChild("text").guiText.text=gmscript.playerData.getCharDataId(itemdata[i+gmscript.page*maxlist].chara).name[gmscript.systemData.language]+DataBaseText.getText("soubichu",gmscript.systemData.language);
						}else{
							//非装備なら装備可能職業表示
							list[i].transform.FindChild("text").guiText.text=string.Empty;
							for (int j=0;j<gmscript.playerData.teamData.Length;j++){
								if(gmscript.playerData.teamData[j]!=null && itemdata[i+gmscript.page*maxlist].job[gmscript.playerData.teamData[j].job]!=0){
									Texture[] iconjob=null;
									if(gmscript.playerData.teamData[j].sex==0){iconjob=gmscript.iconjob_m;}
									if(gmscript.playerData.teamData[j].sex==1){iconjob=gmscript.iconjob_f;}
									list[i].transform.FindChild("icon_job"+j).guiTexture.texture=iconjob[gmscript.playerData.teamData[j].job];
								}
							}
						}
					}
					//アイテム変更のフィルター処理
					if(gmscript.getWinstr()=="Bim" || gmscript.getWinstr()=="Cim" || gmscript.getWinstr()=="Uei" || gmscript.getWinstr()=="Sro"){
						// Bim, Cim, Uei and Sro rows carry the item id, since their entries come
						// from DataBase or the chest. All other item rows carry the bag value that
						// the tap handler passes to getItemDataId. eleno records the absolute
						// index used by Cim taps.
						list[i].GetComponent<MenuList>().id=itemdata[i+gmscript.page*maxlist].id;
					}else{
						//アイテム使用の際にフィルター処理
						list[i].GetComponent<MenuList>().id=itemdata[i+gmscript.page*maxlist].bag;
					}
					//目印の移動
					list[i].GetComponent<MenuList>().eleno=i+gmscript.page*maxlist;
				}
				//スキル関連(スキル使用、装備スキル選択）
				if(gmscript.getWinstr()=="Usk" || gmscript.getWinstr()=="Csk"){
					//スキルフィルター用
					list[i].GetComponent<MenuList>().id=skilldata[i+gmscript.page*maxlist].id;
					//アイテム取得
					list[i].transform.FindChild("icon").guiTexture.texture=gmscript.iconskill[skilldata[i+gmscript.page*maxlist].icon];
					// Skill rows show the icon chosen from gmscript.iconskill, the name, the sp
					// value and the text in the current language.
					list[i].transform.FindChild("name").guiText.text=string.Empty+skilldata[i+gmscript.page*maxlist].name[gmscript.systemData.language];
					list[i].transform.FindChild("sp").guiText.text=string.Empty+skilldata[i+gmscript.page*maxlist].sp;
					list[i].transform.FindChild("text").guiText.text=string.Empty+skilldata[i+gmscript.page*maxlist].text[gmscript.systemData.language];
				}
			}else{
				//総数以上ならdataを初期化して非表示
				listno=-1;
				// Rows past listnum are hidden instead of destroyed, so a later page can show them
				// again.
				list[i].SetActive(false);
			}
		}
		//ページ数に応じて遷移ボタンの表示非表示
		if(gmscript.pagemax<1) {
			// Both paging buttons hide when pagemax is below 1, which covers a single page and the
			// empty case with pagemax -1.
			buttonright.SetActive(false);
			buttonleft.SetActive(false);
		}else{
			buttonright.SetActive(true);
			buttonleft.SetActive(true);
		}
		
	}
}
