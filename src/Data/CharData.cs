/*
 * Holds one character's data and derives its combat figures from it, with cate choosing where gear
 * and party members are looked up. createNewchar fills every field for a new character and seeds
 * its skills from DataBase. upLevel and upJobLevel spend stored experience, and upJobLevel also
 * grants skills through getNewskill. The stat getters combine job or capa base values, gear found
 * through getEquipmentData, multipliers from the status array and singing effects from the whole
 * side. Many methods find the GameManager's gmScript on each call, so that object must be in the
 * scene.
 */
using UnityEngine;

public class CharData {

	// ID
	public string id;
	public string obj;
	public int boss;

	// カテゴリー
	public int cate;

	// ステータス
	public string[] name;
	public int sex;
	public int[] group;

	// 画像とサイズ
	public string img;
	public int size;
	public int height;

	public int herd;
	public int job;
	public int lv;
	public int charexp;
	/// <summary>
	/// Indexed by job; only the current job's slot is read or raised by the job-level methods.
	/// </summary>
	public int[] joblv;
	public int[] jobexp;

	// レベルアップ情報
	public int lvupinfo1;
	public int lvupinfo2;

	// 装備
	// 0～3は武器または防具
	public string[] eq;

	// 現在のHP
	public int hp;
	public int sp;
	public int renzoku;
	public string preskill;
	/// <summary>
	/// Base stats for cate 1 and 2, read by getCapa at indexes 0-6 and summed by getGold and
	/// getExp; createNewchar leaves it null.
	/// </summary>
	public int[] capa;

	// 防御力
	public int[] resist1;
	public int[] resist2;
	public int[] resist3;

	// 状態異常
	public int[] status;

	// 詠唱状態を表す 
	public int sing;

	// Petの番号
	public int pet;
	public int petlv;
	public int petexp;
	public CharData petmaster;

	// パーティの位置(pos) -1:未所属、0:前衛、1:後衛
	public int pos;
	public int ap;

	// スキル
	public string[] skill;
	/// <summary>
	/// Six equipped skill IDs, where "0000" is an empty slot; getGold, getExp and the affinity
	/// checks test entries against these IDs.
	/// </summary>
	public string[] setskill;
	public int[] cooltime;

	// スキルの使う確率
	public int[] rateskill1;
	public int[] rateskill2;
	public int[] rateskill3;

	// 倒したら
	public int gold;
	public int exp;
	public string[] drop;

	// 逃げる確率
	public int escape;

	// データの生成

	public void createNewchar(string id, string name, int sex, int job){

		this.id = id;
		this.obj = string.Empty;

		this.cate = 0;

		this.name = new string[]{ name , name};
		this.sex = sex;

		this.size = 0;
		this.height = 0;

		this.herd = 0;

		this.job = job;
		this.lv = 1;
		this.charexp = 0;
		// Thirteen slots, one per job index; slot 0 starts at level 0 and all the others at 1.
		this.joblv = new int[]{ 0, 1,1,1,1,1,1,1,1,1,1,1,1}; ;
		this.jobexp = new int[13];

		// レベルアップ情報
		this.lvupinfo1 = 0;
		this.lvupinfo2 = 0;

		// 初期装備
		eq = new string[]{ "0", "1", "2", "3" };

		// 初期入力
		hp = getMaxHp();
		// Both maxima depend on cate, job, lv and eq, which is why those are assigned above; a new
		// character starts with full HP and SP.
		sp = getMaxSp();
		renzoku = 0;
		capa = null;

		// 詠唱状態ゼロ
		sing = 0;

		// Petの番号
		pet = -1;
		petlv = 0;
		petexp = 0;
		petmaster = null;

		// -1:未所属、0:前衛、1:後衛
		pos = -1;
		ap = 0;

		// 防御力
		resist1 = new int[5];
		resist2 = new int[6];
		resist3 = new int[5];
		
		// 状態異常
		status = new int[78];
		for(int i = 0; i < status.Length; i++){
			status[i] = 0;
		}
		
		
		// 詠唱状態を表す
		sing = 0;
		
		// スキル
		skill = new string[300];
		setskill = new string[]{ "0000", "0000", "0000", "0000", "0000", "0000" };
		cooltime = null;
		
		// スキルの使う確率
		rateskill1 = null;
		rateskill2 = null;
		rateskill3 = null;
		
		// 倒したら
		gold = 0;
		exp = 0;
		drop = null;

		// 初期スキル
		int num = 0;
		// Every skill whose job entry for this job is exactly 1 is learned in DataBase order; the
		// first six also fill setskill.
		for(int i = 0; i < DataBase.skillData.Length; i++){
			if(DataBase.skillData[i].job[job] == 1){ if(num < 6){ setskill[num] = DataBase.skillData[i].id; } skill[num] = DataBase.skillData[i].id; num++; }
		}

	}
	
	// 経験値が足りればレベルを上げる
	public int upLevel(){
		
		// Spends charexp one level at a time: at lv 1 the cost is 50, so 120 exp gives lv 2 with
		// 70 left, and the lv 2 cost of 80 stops the loop. At lv 50 the loop still uses up
		// experience without raising lv. Returns 1 if any level was gained, else 0.
		lvupinfo1 = 0;
		bool b1 = false;
		bool b2 = false;

		while(charexp >= getNextExp()){
			charexp -= getNextExp();
			if(lv < 50){ lv++;  b1 = true;}
		}
		
		if(b1){ lvupinfo1++; }

		return lvupinfo1;
	}
	
	// 職業経験値が足りればジョブレベルを上げる
	public int upJobLevel(){
	

		// Same loop on the current job's jobexp with getNextJobExp as the cost, calling
		// getNewskill(0) on each pass. Returns 0 to 2: one for a job level gained, one for any
		// skill learned.
		lvupinfo2 = 0;
		bool b1 = false;
		bool b2 = false;

		while(jobexp[job] >= getNextJobExp()){
			jobexp[job] -= getNextJobExp();
			if(joblv[job] < 50){ joblv[job]++; b1 = true; }
			
			// 新しいスキルの習得
			if(getNewskill(0)){	b2 = true;	}

		}
		if(b1){ lvupinfo2++; }
		if(b2){ lvupinfo2++; }

		return lvupinfo2;
	}
	
	// 新しいスキルを習得する
	public bool getNewskill(int mode){

		// Mode 0 takes skills whose job entry is between 1 and the current job level; mode 1 takes
		// every skill. A skill not already held goes into the first null slot only, as b2 stops
		// further writes. gmScript then sorts the array, and the result is true if anything was
		// added.
		gmScript gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		bool b3 = false;
		for(int i = 0; i < DataBase.skillData.Length; i++){
			if((DataBase.skillData[i].job[job] > 0 && DataBase.skillData[i].job[job] <= joblv[job]) || mode == 1){
				bool b = false;
				for(int j = 0; j < skill.Length; j++){
					if(skill[j] == DataBase.skillData[i].id){
						b = true;
					}
				}
				if(!b){
					bool b2 = false;
					for(int j = 0; j < skill.Length; j++){
						if(skill[j] == null && !b2){
							skill[j] = DataBase.skillData[i].id;
							b2 = true;
							b3 = true;
						}
					}
				}
			}
		}
		gmscript.sortSkillData(skill);
		return b3;
	}
	
	// レベルを得る
	public int getLv(){
		return lv;
	}
	
	// ペットのLvを得る
	public string getPetLv(){
		// A pet of -1 means none, giving empty text; otherwise the level is returned as text.
		if(pet == -1){
			return string.Empty;
		}else{
			return string.Empty + petlv;
		}
	}
	
	public int getJobLv(){
		return joblv[job];
	}
	
	// 次の経験値を得る
	public int getNextExp(){
		// lv 1 needs 50, lv 5 needs 290, lv 10 needs 1040.
		return (lv * lv * 10) + 40;
	}
	
	// 職業の上がりやすさ
	public int getNextJobExp(){
		// The same curve, scaled by the job's lvdif as a percent and truncated: job level 2 costs
		// 80, so lvdif 150 gives 120.
		return (int)((joblv[job] * joblv[job] * 10 + 40) * DataBase.jobData[job].lvdif * 0.01);
	}
	
	// 能力値を得る
	public int getCapa(int no){	// 0 strength   1 vitality   2 Intelligence   3 Dexterity   4 Spirit  5 最大HP  6 最大SP

		// For cate 0 each stat is the job's base times 1 + 0.1 per level, floored; str 10 at lv 5
		// gives 15. Max HP is vit times 3, or times 4 for job 3, and max SP uses itl.
		if(cate == 0){
			if(no == 0){	return Mathf.FloorToInt(DataBase.jobData[job].str * (1 + getLv() * 0.1f));}
			if(no == 1){	return Mathf.FloorToInt(DataBase.jobData[job].vit * (1 + getLv() * 0.1f));}
			if(no == 2){	return Mathf.FloorToInt(DataBase.jobData[job].itl * (1 + getLv() * 0.1f));}
			if(no == 3){	return Mathf.FloorToInt(DataBase.jobData[job].dex * (1 + getLv() * 0.1f));}
			if(no == 4){	return Mathf.FloorToInt(DataBase.jobData[job].spr * (1 + getLv() * 0.1f));}
			if(no == 5){	if(job == 3){	return Mathf.FloorToInt(DataBase.jobData[job].vit * 4 * (1 + getLv() * 0.1f));
				}else{	return Mathf.FloorToInt(DataBase.jobData[job].vit * 3 * (1 + getLv() * 0.1f));
				}
			}
			if(no == 6){	return Mathf.FloorToInt(DataBase.jobData[job].itl * (1 + getLv() * 0.1f));}
		}
		
		// Cate 1 and 2 grow capa entries at a separate rate per stat; any other cate or index
		// returns 0.
		if(cate == 1 || cate == 2){
			if(no == 0){	return  Mathf.FloorToInt(capa[0] * ( 1 + getLv() * 0.17f ));}
			if(no == 1){	return  Mathf.FloorToInt(capa[1] * ( 1 + getLv() * 0.30f ));}
			if(no == 2){	return  Mathf.FloorToInt(capa[2] * ( 1 + getLv() * 0.15f ));}
			if(no == 3){	return  Mathf.FloorToInt(capa[3] * ( 1 + getLv() * 0.20f ));}
			if(no == 4){	return  Mathf.FloorToInt(capa[4] * ( 1 + getLv() * 0.15f ));}
			if(no == 5){	return  Mathf.FloorToInt(capa[5] * ( 1 + getLv() * 0.20f ));}
			if(no == 6){	return  Mathf.FloorToInt(capa[6] * ( 1 + getLv() * 0.10f ));}
		}
		return 0;

	}
	
	// 装備の番号からアイテムデータを取る
	public ItemData getEquipmentData(int no){
		
		// Cate 0 looks up eq entries among the player's items, cate 1 and 2 in DataBase; any other
		// cate gives null.
		gmScript gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		
		if(cate == 0){
			return gmscript.playerData.getItemDataId(eq[no]);
		}
		if(cate == 1){
			return DataBase.getItemDataId(eq[no]);
		}
		if(cate == 2){
			return DataBase.getItemDataId(eq[no]);
		}
		
		return null;
	}
	
	// 詠唱状態の物
	public bool getSinging(int no){

		gmScript gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		bool b = false;
		
		// Starts empty so an unknown cate finds nothing. Team for cate 0 and 2, enemies for cate
		// 1: one member with a matching sing, this character included, makes the result true.
		CharData[] chara = new CharData[0];


		if(cate == 0){ chara = gmscript.playerData.teamData; }
		if(cate == 1){ chara = gmscript.playerData.enemyData; }
		if(cate == 2){ chara = gmscript.playerData.teamData; }
		for(int i = 0; i < chara.Length; i++){
			if(chara[i] != null && chara[i].sing == no){ b = true; }
		}
		
		return b;
	}

	public int getStr(){

		gmScript gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		int v = getCapa(0);
		for(int i = 0; i < eq.Length; i++){
			ItemData itemdata = getEquipmentData(i);
			// Only gear whose ID starts with "4" adds its attack to strength; getAtWeapon adds
			// each slot's own attack separately.
			if(itemdata.id.Substring(0,1) == "4"){
				v += itemdata.getAt();
			}
		}
		return v;
	}
	
	public int getVit(){
		
		gmScript gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		int v = getCapa(1);
		for(int i = 0; i < eq.Length; i++){
			ItemData itemdata = getEquipmentData(i);
			// Only "4"-prefixed gear adds defence to vitality; getDf adds the other items'
			// defence.
			if(itemdata.id.Substring(0,1) == "4"){	v += itemdata.getDf();	}
		}
		
		
		
		return v;
	}
	
	public int getItl(){
		
		gmScript gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		int v = getCapa(2);
		for(int i = 0; i < eq.Length; i++){
			ItemData itemdata = getEquipmentData(i);
			v += itemdata.getItl();
		}
		
		// The multiplier starts at 1; flags 18 and 30 cancel back to 1, flag 19 alone gives 0, and
		// 18 with 19 would be -0.5 but is clamped to 0. Base plus gear of 40 at 1.5 gives 60.
		float v2 = 1;
		
		
		// 能力ダウン
		if(status[18] != 0){ v2 -= 0.5f; }
		if(status[19] != 0){ v2 -= 1f; }
		// 能力アップ
		if(status[30] != 0){ v2 += 0.5f; }
		if(status[31] != 0){ v2 += 1f; }
		
		// 詠唱状態の物
		if(getSinging(3)){ v2 += 0.5f; }
		if(v2 < 0){ v2 = 0; }
		
		return (int)(v * v2);
		
	}
	
	public int getDex(){
		
		gmScript gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		int v = getCapa(3);
		for(int i = 0; i < eq.Length; i++){
			ItemData itemdata = getEquipmentData(i);
			v += itemdata.getTcn();
		}
		
		float v2 = 1;
		
		// 能力ダウン
		if(status[20] != 0 || status[24] != 0){ v2 -= 0.5f; }
		if(status[21] != 0 || status[25] != 0){ v2 -= 1f; }
		// 能力アップ
		if(status[32] != 0 || status[36] != 0){ v2 += 0.5f; }
		if(status[33] != 0 || status[37] != 0){ v2 += 1f; }
		
		// 詠唱状態の物
		if(getSinging(4)){ v2 += 1f; }
		if(v2 < 0){ v2 = 0; }
		return (int)(v * v2);
		
	}
	
	public int getSpr(){
		
		gmScript gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		int v = getCapa(4);
		for(int i = 0; i < eq.Length; i++){
			ItemData itemdata = getEquipmentData(i);
			v += itemdata.getSpr();
		}
		
		float v2 = 1;
		
		// 能力ダウン
		if(status[22] != 0 || status[24] != 0){ v2 -= 0.5f; }
		if(status[23] != 0 || status[25] != 0){ v2 -= 1f; }
		// 能力アップ
		if(status[34] != 0 || status[36] != 0){ v2 += 0.5f; }
		if(status[35] != 0 || status[37] != 0){ v2 += 1f; }
		
		// 詠唱状態の物
		if(getSinging(5)){ v2 += 1f; }
		if(v2 < 0){ v2 = 0; }
		return (int)(v * v2);
		
	}


	// 最大HPの取得
	public int getMaxHp(){
		
		// Job or capa base plus every equipped item's HP bonus.
		int num = getCapa(5);
		for(int i = 0; i < eq.Length; i++){
			ItemData itemdata = getEquipmentData(i);
			num += itemdata.getHp();
		}

		return num;
	}
	
	// 現在のHPの取得
	public int getHp(){
		
		// Lowers the stored value when the maximum has fallen, so reading HP can change it.
		if(hp > getMaxHp()){
			hp = getMaxHp();
		}
		return hp;
	}
	
	// HPの強制設定
	public void setHp(int hp){
		// No bounds are applied here; getHp and incHp apply them later.
		this.hp = hp;
	}
	
	// HPを加算減算する
	public void incHp(int cp){
		
		hp += cp;
		// Keeps hp between 0 and the current maximum.
		if(hp > getMaxHp()){ hp = getMaxHp(); }
		if(hp < 0){ hp = 0; }
	}
	
	// 最大SPの取得
	public int getMaxSp(){
		
		int num = getCapa(6);
		for(int i = 0; i < eq.Length; i++){
			ItemData itemdata = getEquipmentData(i);
			num += itemdata.getSp();
		}
		
		return num;
	}
	
	// 現在のSPの取得
	public int getSp(){
		
		// Lowers stored SP to the current maximum on read, as getHp does.
		if(sp > getMaxSp()){
			sp = getMaxSp();
		}
		return sp;
	}
	
	
	// SPの強制設定
	public void setSp(int sp){
		this.sp = sp;
	}
	
	// SPを加算減算する
	public void incSp(int cp){
		sp += cp;
		if(sp > getMaxSp()){ sp = getMaxSp(); }
		if(sp < 0){ sp = 0; }
	}
	
	// 武器番号で攻撃力を見る
	public int getAtWeapon(int equipno){
		
		int num = 0;
		
		// 武器攻撃力
		ItemData itemdata = getEquipmentData(equipno);
		int weapon = 0;
		// Only an item whose attack skill is not "0000" counts; any other slot gives 0. A counted
		// slot gives strength plus weapon attack plus affinity powers, so getAt adds strength once
		// per counted slot.
		if(itemdata.askill != "0000"){
			
			// 武力
			num = getStr();
			// 武器攻撃力
			weapon = itemdata.getAt();
			
			
			// 相性
			string id1 = string.Empty;
			string id2 = string.Empty;
			// 剣
			if(itemdata.id.Substring(0,2) == "11") { id1 = "1001"; id2 = "1002"; }
			// 刀
			if(itemdata.id.Substring(0,2) == "12") { id1 = "1201"; id2 = "1202"; }
			// 棒
			if(itemdata.id.Substring(0,2) == "15") { id1 = "1301"; id2 = "1302"; }
			
			bool b1 = false;
			bool b2 = false;
			
			for(int i = 0; i < setskill.Length; i++){
				if(id1 == setskill[i]){ b1 = true; }
				if(id2 == setskill[i]){ b2 = true; }
			}
			
			// Each affinity skill found in setskill adds its first power value, so having both
			// adds both.
			int ap = 0;
			if(b1){ ap = DataBase.getSkillDataId(id1).power[0]; }
			if(b2){ ap += DataBase.getSkillDataId(id2).power[0]; }
			weapon += ap;
			
			
		}
		
		return num + weapon;
	}
	
	// 全装備の攻撃力を見る
	public int getAt(){
		
		int num = 0;
		for(int i = 0; i < eq.Length; i++){
			num += getAtWeapon(i);
		}
		
		return num;
	}
	
	// 防御力を見る
	public int getDf(){
		
		// 装備による防御力
		int num = getVit();
		int num2 = 0;
		for(int i = 0; i < eq.Length; i++){
			ItemData itemdata = getEquipmentData(i);
			
			if(itemdata.id.Substring(0,1) != "4"){
				num2 += itemdata.getDf();
				
				// 相性
				if(itemdata.id.Substring(0,1) == "3"){
					string id1 = "1101";
					string id2 = "1102";
					
					bool b1 = false;
					bool b2 = false;
					
					for(int j = 0; j < setskill.Length; j++){
						if(id1 == setskill[j]){ b1 = true; }
						if(id2 == setskill[j]){ b2 = true; }
					}
					
					int ap = 0;
					if(b1){ ap = DataBase.getSkillDataId(id1).power[0]; }
					if(b2){ ap += DataBase.getSkillDataId(id2).power[0]; }
					num2 += ap;
				}
			}
			
			
		}
		return num + num2;
	}
	
	// 耐性を見る
	public int getResist1(int no){
		
		// 装備品と自分の耐性補正
		int num = 0;
		// Adds each slot's resistance for this index and the 1101/1102 affinity powers for each
		// "3" item. Then it adds the character's own resist1 value, 10 for job 2 and 50 for
		// indexes 1-4 when status 44-47 is active.
		for(int i = 0; i < eq.Length; i++){
			ItemData itemdata = getEquipmentData(i);
			num += itemdata.getResist1(no);
			
			// 相性
			if(itemdata.id.Substring(0,1) == "3"){
				string id1 = "1101";
				string id2 = "1102";
				
				bool b1 = false;
				bool b2 = false;
				
				for(int j = 0; j < setskill.Length; j++){
					if(id1 == setskill[j]){ b1 = true; }
					if(id2 == setskill[j]){ b2 = true; }
				}
				
				int ap = 0;
				if(b1){ ap = DataBase.getSkillDataId(id1).power[0]; }
				if(b2){ ap += DataBase.getSkillDataId(id2).power[0]; }
				num += ap;
			}
		}
		num += resist1[no];
		
		
		// 職業ごとの耐性
		if(job == 2){	num += 10; }
		
		// getStatus gives -1 when the zone status matches, which is non-zero, so the zone alone
		// grants the 50.
		if(no == 1 && getStatus(44) != 0){	num += 50; }
		if(no == 2 && getStatus(45) != 0){	num += 50; }
		if(no == 3 && getStatus(46) != 0){	num += 50; }
		if(no == 4 && getStatus(47) != 0){	num += 50; }
		
		
		// 最大100%
		if(num > 100){ num = 100; }
		
		return num;
	}
	
	// 耐性を見る
	public int getResist2(int no){
		
		// 装備品と自分の耐性補正
		int num = 0;
		// Works as getResist1 does, but uses resist2, gives job 2 a bonus of 20 and adds no status
		// bonuses.
		for(int i = 0; i < eq.Length; i++){
			ItemData itemdata = getEquipmentData(i);
			num += itemdata.getResist2(no);
			
			// 相性
			if(itemdata.id.Substring(0,1) == "3"){
				string id1 = "1101";
				string id2 = "1102";
				
				bool b1 = false;
				bool b2 = false;
				
				for(int j = 0; j < setskill.Length; j++){
					if(id1 == setskill[j]){ b1 = true; }
					if(id2 == setskill[j]){ b2 = true; }
				}
				
				int ap = 0;
				if(b1){ ap = DataBase.getSkillDataId(id1).power[0]; }
				if(b2){ ap += DataBase.getSkillDataId(id2).power[0]; }
				num += ap;
			}
		}
		num += resist2[no];
		
		
		// 職業ごとの耐性
		if(job == 2){	num += 20; }
		
		
		// 最大100%
		if(num > 100){ num = 100; }
		
		return num;
	}
	
	
	// 耐性を見る
	public int getResist3(int no){
		
		// Gives 0 for every index; resist3 is not read.
		return 0;
	}
	
	
	// 状態異常の状態を調べる
	public int getStatus(int no){
		gmScript gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		// If the player's zone status equals this index the result is -1, overriding the stored
		// value.
		int num = status[no];
		
		// ゾーンの状態と一致するならば
		if(gmscript.playerData.zonestatus == no){ num = -1; }
		return num;
	}
	
	public void setStatus(int no, int num){
		this.status[no] = num;
	}
	
	// 武器を装備する
	public void setArm(ItemData itemdata){
		
		gmScript gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		
		// 装備させる配列番号を検索する
		ItemData itemdata2 = getEquipmentData(itemdata.eq);
		
		// 装備品を装備する場合は外す
		if(itemdata.hand == 1){
			if(gmscript.playerData.getItemDataId(eq[0]).id.Substring(0,2) != "00"){	gmscript.playerData.getItemDataId(eq[0]).chara = "-1"; }
			if(gmscript.playerData.getItemDataId(eq[1]).id.Substring(0,2) != "00"){	gmscript.playerData.getItemDataId(eq[1]).chara = "-1"; }
		}else{
			itemdata2.chara = "-1";
		}
		
		// 左に装備する場合 右武器が両手であるならば右武器を外す
		if(itemdata.eq == 1 && gmscript.playerData.getItemDataId(eq[0]).hand == 1){
			gmscript.playerData.getItemDataId(eq[0]).chara = "-1";
			eq[0] = "0";
		}
		
		// デフォルト装備でないならば装備品に書く
		if(itemdata.id.Substring(0,2) != "00"){	itemdata.chara = id; }
		
		// 装備を変える
		if(itemdata.hand == 1){ eq[0] = itemdata.bag;  eq[1] = "1";   }else{	eq[itemdata.eq] = itemdata.bag;	}
		
	}
	
	// 装備を全て脱着する
	public void disArm(){
		
		gmScript gmscript = GameObject.Find ("GameManager").GetComponent<gmScript> ();
		for(int i = 0; i < eq.Length; i++){
			// Frees each item and resets slot i to the text of i, the same "0"-"3" defaults as
			// createNewchar.
			gmscript.playerData.getItemDataId(eq[i]).chara = "-1";
			eq[i] = string.Empty + i;
		}
	}
	
	// このキャラクターを倒したらもらえるお金
	public int getGold(){
		
		// Base = (lv squared / 2 + capa sum / 30) times (1 + 0.1 per set skill); lv 4, capa sum
		// 300 and three skills give (8 + 10) x 1.3 = 23.4, truncated to 23. Ten is added and the
		// sum is divided by gold in integers, so gold 2 gives 16.
		float  num1 = getLv() * getLv();
		float  num2 = 0;
		for(int i = 0; i < capa.Length; i++){
			num2 += capa[i];
		}
		float num3 = 0;
		for(int i = 0; i < setskill.Length; i++){
			if(setskill[i] != "0000"){ num3 ++; }
		}
		int num  = (int)(((num1 / 2) + (num2 / 30)) * (1 + num3 * 0.1f));
		
		return (num + 10) / gold;
	}
	
	// このキャラクターを倒したらもらえる経験値
	public int getExp(){
	
		// Same formula as getGold, divided by exp instead.
		float  num1 = getLv() * getLv();
		float  num2 = 0;
		for(int i = 0; i < capa.Length; i++){
			num2 += capa[i];
		}
		float  num3 = 0;
		for(int i = 0; i < setskill.Length; i++){
			if(setskill[i] != "0000"){ num3 ++; }
		}
		int num  = (int)(((num1 / 2) + (num2 / 30)) * (1 + num3 * 0.1f));
		
		return (num + 10) / exp;
	}
	
	// 記憶を参照せずにクローンを取る
	public CharData getClone(){
		
		// Writing to JSON and parsing back builds new objects, so changes to the clone's arrays
		// leave this character unchanged.
		string json = LitJson.JsonMapper.ToJson(this);
		return LitJson.JsonMapper.ToObject<CharData>(json);
		
	}

}
