/*
 * Holds the player's whole game state as public fields, plus helpers that manage the item bag, the
 * storage array and the character list. initData must run first, because every array the other
 * methods scan is allocated there. It also loads the fixed chests from a JSON resource and builds
 * one automap record per dungeon floor. Items in itemData and kinkoData are identified by a
 * numeric string in bag, which addItemData keeps unique across both arrays. Lookups and deletions
 * are linear scans that act on the first match.
 */
using UnityEngine;

public class PlayerData {

	public int tutorial;
	public int money;
	public int[] eventflg;

	public int charnum;
	public CharData[] charData;
	public CharData[] teamData;
	public CharData[] petData;
	public CharData[] enemyData;
	public ItemData[] itemData;
	public ItemData[] kinkoData;
	public ItemData[] eventitemData;

	// オートマップ情報
	public AutoMapData[] automap;
	public AutoMapData[] automap_onetime;
	public AutoMapData[] automap_mark;

	// 異次元イベント用データ
	public CharData[] ijigenbosschar;
	public MapData[] ijigenmap;
	public MapData[] ijigenautomap;
	public MapData[] ijigenautomap_mark;
	public int[] ijigenstep;
	public int ijigenlevel;
	public int ijigenmaxlevel;
	public int ijigenmovelevel;
	public bool ijigenboss;
	public int ijigencomplete;

	// 転職可能フラグ
	public bool[] jobkaihou;

	// チェスト抽選確率アップ
	public int upChestrate;
	public int upDroprate;
	public int downEncount;

	//chestデータ
	public ChestData[] dungeonChest;
	public ChestData[] fixChest;
	public ChestData enemyChest;

	// 設置物データ
	public int[] placeData;

	// エンカウント用
	public int encountcount;
	public int encountmargin;

	// ゾーンの状態
	public int zonestatus;

	// カリゴヤ
	public bool karigoya;

	// 逃げた回数
	public int escapenum;

	// オートマップの有無
	public bool isautomap;

	// 不正を行ったか
	public bool ischeat;


	/// <summary>
	/// Resets every field to a new-game state by building fresh arrays, so calling it again
	/// discards all existing progress.
	/// </summary>
	public void initData(){

		tutorial = 1;
		money = 1000;
		eventflg = new int[300];
		for(int i = 0; i < eventflg.Length; i++){ eventflg[i] = 0; }
		charnum = 0;
		charData = new CharData[150];
		itemData = new ItemData[100];
		kinkoData = new ItemData[100];
		eventitemData = new ItemData[100];
		teamData = new CharData[4];
		petData = new CharData[4];
		enemyData = new CharData[5];

		// 設置物
		placeData = new int[]{ -1, 0, 0, 0 };
		fixChest = new ChestData[300];
		// Parses the DataChest text resource with LitJson, and entry i lands in fixChest[i], so
		// the resource must hold at most 300 entries.
		TextAsset textAsset = Resources.Load ("DataChest") as TextAsset;
		ChestData[] jsonData;
		jsonData = LitJson.JsonMapper.ToObject<ChestData[]>(textAsset.text);

		for(int i = 0; i < jsonData.Length; i++){
			if(fixChest[i] == null){
				fixChest[i] = jsonData[i];
				fixChest[i].itemdata = new ItemData[fixChest[i].itemid.Length];
				for(int j = 0; j < fixChest[i].itemid.Length; j++){
					// An id of "0000" marks an empty slot, so that itemdata entry stays null; the
					// other entries are clones, so setting jg does not touch the database's copy.
					if(fixChest[i].itemid[j] != "0000"){
						fixChest[i].itemdata[j] = DataBase.getItemDataId( fixChest[i].itemid[j] ).getClone();
						fixChest[i].itemdata[j].jg = 0;
					}
				}
			}
		}
	
		// オートマップ情報
		automap = new AutoMapData[100];
		automap_onetime = new AutoMapData[100];
		automap_mark = new AutoMapData[100];
		// A running index across all floors of all dungeons: for example, a dungeon 0 with 3
		// floors and a dungeon 1 with 2 floors fill indices 0 to 4, so the total floor count must
		// stay within 100.
		int num = 0;
		for(int i = 0; i < DataBase.dungeonData.Length; i++){
			for(int j = 0; j < DataBase.dungeonData[i].floorData.Length; j++){
				if(automap[num] == null){ automap[num] = new AutoMapData(); automap[num].dungeon = i; automap[num].floor = j; automap[num].maprecord = new MapRecord[400]; }
				if(automap_onetime[num] == null){ automap_onetime[num] = new AutoMapData(); automap_onetime[num].dungeon = i; automap_onetime[num].floor = j; automap_onetime[num].maprecord = new MapRecord[400]; }
				if(automap_mark[num] == null){ automap_mark[num] = new AutoMapData(); automap_mark[num].dungeon = i; automap_mark[num].floor = j; automap_mark[num].maprecord = new MapRecord[400]; }
				num++;
			}
		}

		// 転職可能フラグ
		jobkaihou = new bool[30];
		// Indices 0 to 8 of the 30 job flags start true, and the rest stay false.
		for(int i = 0; i < 9; i++){
			jobkaihou[i] = true;
		}

		// その他
		upChestrate = 0;
		upDroprate = 0;
		downEncount = 0;
		encountcount = 0;
		encountmargin = 2;

		// ゾーン
		zonestatus = 0;

		// These four default items take bag numbers 0 to 3, which getItemNum compensates for.
		addItemData( DataBase.getItemDataId("0000") );
		addItemData( DataBase.getItemDataId("0001") );
		addItemData( DataBase.getItemDataId("0002") );
		addItemData( DataBase.getItemDataId("0003") );

		karigoya = true;
		escapenum = 0;

		isautomap = false;
		ischeat = false;

	}

	// IDでcharDataを取る
	public CharData getCharDataId(string id){

		// Returns the first matching character, or null when none matches.
		for(int i = 0; i < charData.Length; i++){
			if(charData[i] != null && charData[i].id == id){
				return charData[i];
			}
		}
		return null;
	}

	// itemDataを追加する
	public void addItemData(ItemData itemdata){

		// アイテムの番号(bag)を調べる
		int num = 0;

		// Rescans both arrays until num matches no bag, which yields the smallest unused number:
		// with bags "0", "2" and "1", num reaches 3, and with bags "0" and "2" it stops at 1.
		bool b;
		do{
			b = false;		

			// 現在のアイテムを見る
			for(int i = 0; i < itemData.Length; i++){
				if(itemData[i] != null && (itemData[i].bag == string.Empty + num)){
					num++;
					b = true;
				}
			}

			// 金庫のアイテムを見る
			for(int i = 0; i < kinkoData.Length; i++){
				if(kinkoData[i] != null && (kinkoData[i].bag == string.Empty + num)){
					num++;
					b = true;
				}

			}
		}while(b);

		// 空きスペースを調べる
		int space = getItemSpace();

		// 追加
		itemData[space] = itemdata.getClone();
		itemData[space].bag = string.Empty + num;

	}

	// EvnetItemを追加する
	public void addEventItem(ItemData itemdata){
		// Fills the first empty slot, and when all 100 slots are taken the item is not stored.
		for(int i = 0; i < eventitemData.Length; i++){
			if(eventitemData[i] == null){
				eventitemData[i] = itemdata.getClone();
				return;
			}
		}
		return;
	}

	// itemDataの削除
	public void delItemData(string bag){
		for(int i = 0; i < itemData.Length; i++){
			if(itemData[i] != null && itemData[i].bag == (string.Empty + bag)){
				itemData[i] = null;
				return;
			}
		}
	}


	// アイテムの空き部屋を見る
	public int getItemSpace(){
		
		for(int i = 0; i < itemData.Length; i++){
			if(itemData[i] == null){ return i; }
		}
		return -1;
	}

	// bagからitemDataを取る
	public ItemData getItemDataId(string bag){

		for(int i = 0; i < itemData.Length; i++){
			if(itemData[i] != null && itemData[i].bag == bag){
				return itemData[i]; 
			}
		}
		return null;
	}

	// 現在のアイテム数を得る
	public int getItemNum(){
		int num = 0;
		for(int i = 0; i < itemData.Length; i++){
			if(itemData[i] != null){
				num++;
			}
		}
		
		// デフォルト装備４つ分は表示しない
		return num - 4;
	}
	
	// パーティの預かり数を得る
	public int getTeamItemRemitNum(){

		int num = 0;
		for(int i = 0; i < teamData.Length; i++){
			if(teamData[i] != null){
				// A job 2 member adds 30 and any other member adds 15, so job 2 plus three others
				// gives 75.
				if(teamData[i].job == 2){
					num += 30;
				}else{
					num += 15;
				}
			}
			
		}
		
		return num;
	}

	
	// bagからkinkoDataを取る
	public ItemData getKinkoDataId(string bag){
		
		for(int i = 0; i < kinkoData.Length; i++){
			if(kinkoData[i] != null && kinkoData[i].bag == bag){ 
				return kinkoData[i]; 
			}
		}
		return null;
	}
	
	// kinkoDataを削除する
	public void delKinkoData(string bag){
		// Clears only the first storage entry whose bag matches.
		for(int i = 0; i < kinkoData.Length; i++){
			if(kinkoData[i] != null && kinkoData[i].bag == (string.Empty + bag)){
				kinkoData[i] = null;
				return;
			}
		}
	}

}
