/*
 * Holds the game's static data tables and the item and skill records read from JSON resources.
 * DataBase.loadData must run first, because every lookup and every derived item stat goes through
 * its arrays. ItemData computes effective stats from its base fields plus the items whose ids sit
 * in its modify slots, resolved through DataBase.getItemDataId. Dungeon helpers read map, enemy
 * and drop data by a place array of dungeon, floor and two map coordinates. Dungeon 50 is handled
 * apart: it reads from the player's data instead of the dungeon tables.
 */
using UnityEngine;

/// <summary>
/// Its public fields are filled by LitJson from the DataItem resource. The modify array holds ids
/// of items fitted into slots, and null marks an empty slot.
/// </summary>
public class ItemData
{
	public string id;
	public string[] name;
	public string[] unknown;
	public string[] text;
	public string icon;
	public string bag;
	public string chara;
	public int item;
	public int exp;
	public int quality;
	public string[] modify;
	public int jg;
	public int rare;
	public int sell;
	public int eve;
	public int chest;
	public int drop;
	public int dungeon;
	public int price;
	public int cons;
	public int eq;
	public int atri;
	public int hand;
	public int at;
	public int df;
	public int itl;
	public int tcn;
	public int spr;
	public int hp;
	public int sp;
	public int ch;
	public int[] craft;
	public string askill;
	public int atnum;
	public string uskill;
	public int utarget;
	public int uplace;
	public int[] resist1;
	public int[] resist2;
	public int status;
	public string atadd;
	public int[] job;
	public int sex;
	/// <summary>
	/// The quality suffix is added only when quality is positive. For example, name "X" with
	/// quality 3 gives "X+3".
	/// </summary>
	public string getName(int language)
	{
		string name2 = name[language];
		if(quality > 0)
		name2 = name2 + "+" + quality;
		return name2;
	}
	public void setName(string name, int language)
	{
		this.name[language] = name;
	}
	public int getNameLanguageNum()
	{
		return name.Length;
	}
	/// <summary>
	/// Adds four parts: base at, an exp share of up to about 20% of base, a quality bonus, and
	/// fitted items' attack. Example: at 50, exp 900, rare 2 gives a next exp of 1800, so the exp
	/// bonus is 50*0.5*0.2 = 5.
	/// </summary>
	public int getAt()
	{
		int exbonus = 0;
		// Only ids whose first two characters are 10, 11, 12 or 15 get the bonus. Quality 3 adds
		// 6.
		if(id.Substring(0,2) == "10" || id.Substring(0,2) == "11" || id.Substring(0,2) == "12"  || id.Substring(0,2) == "15" )
		{
			exbonus = quality * 2;
		}
		
		int expbonus = 0 ;
		// This part is skipped at zero exp. At zero rarity getNextExp returns 0, so the divisor
		// here would be zero.
		if(exp > 0)
		expbonus = (int)((float)(at) * ((float)exp / (float)getNextExp()) * 0.2f ) ;
		
		int modifybonus = 0 ;
		// Each fitted item is looked up in the shared table, and its own getAt counts its own
		// slots too. Only positive values are added, so a negative modifier never lowers the stat.
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] != null && DataBase.getItemDataId(modify[i]).getAt() > 0)
			modifybonus += DataBase.getItemDataId(modify[i]).getAt();
		}
		
		
		
		return (at + expbonus + exbonus + modifybonus);
	}
	public void setAt(int at)
	{
		this.at = at;
	}
	/// <summary>
	/// Defence follows the getAt pattern. Only ids starting with 20 or 30 get the quality bonus.
	/// </summary>
	public int getDf()
	{
		int exbonus = 0;
		if(id.Substring(0,2) == "20" || id.Substring(0,2) == "30" )
		{
			exbonus = quality * 2;
		}
		
		int expbonus = 0 ;
		if(exp > 0)
		expbonus = (int)((float)(df) * ((float)exp / (float)getNextExp()) * 0.2f ) ;
		
		
		int modifybonus = 0 ;
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] != null && DataBase.getItemDataId(modify[i]).getDf() > 0)
			modifybonus += DataBase.getItemDataId(modify[i]).getDf();
		}
		
		return (df + expbonus + exbonus + modifybonus);		
	}
	public void setDf(int df)
	{
		this.df = df;
	}
	/// <summary>
	/// Only ids starting with 16 get the quality bonus here.
	/// </summary>
	public int getItl()
	{
		int exbonus = 0;
		if(id.Substring(0,2) == "16" )
		{
			exbonus = quality * 2;
		}
		
		int expbonus = 0 ;
		if(exp > 0)
		expbonus = (int)((float)(itl) * ((float)exp / (float)getNextExp()) * 0.2f ) ;
		
		
		int modifybonus = 0 ;
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] != null && DataBase.getItemDataId(modify[i]).getItl() > 0)
			modifybonus += DataBase.getItemDataId(modify[i]).getItl();
		}
		
		
		return (itl + expbonus + exbonus + modifybonus);	
	}
	public void setItl(int itl)
	{
		this.itl = itl;
	}
	/// <summary>
	/// Tcn, spr and ch have no quality bonus, only the base, the exp share and positive slot
	/// bonuses.
	/// </summary>
	public int getTcn()
	{
		
		int expbonus = 0 ;
		if(exp > 0)
		expbonus = (int)((float)(tcn) * ((float)exp / (float)getNextExp()) * 0.2f ) ;
		
		
		int modifybonus = 0 ;
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] != null && DataBase.getItemDataId(modify[i]).getTcn() > 0)
			modifybonus += DataBase.getItemDataId(modify[i]).getTcn();
		}
		
		
		return (tcn + expbonus + modifybonus);	
	}
	public void setTcn(int tcn)
	{
		this.tcn = tcn;
	}
	public int getSpr()
	{
		
		int expbonus = 0 ;
		if(exp > 0)
		{
			expbonus = (int)((float)(spr) * ((float)exp / (float)getNextExp()) * 0.2f ) ;
		}
		
		
		int modifybonus = 0 ;
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] != null && DataBase.getItemDataId(modify[i]).getSpr() > 0)
			modifybonus += DataBase.getItemDataId(modify[i]).getSpr();
		}
		return (spr + expbonus + modifybonus);	
	}
	public void setSpr(int spr)
	{
		this.spr = spr;
	}
	public int getCh()
	{
		
		int expbonus = 0 ;
		if(exp > 0)
		{
			expbonus = (int)((float)(ch) * ((float)exp / (float)getNextExp()) * 0.2f ) ;
		}
		
		
		int modifybonus = 0 ;
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] != null && DataBase.getItemDataId(modify[i]).getCh() > 0)
			modifybonus += DataBase.getItemDataId(modify[i]).getCh();
		}
		return (ch + expbonus + modifybonus);	
	}
	public void setCh(int ch)
	{
		this.ch = ch;
	}
	/// <summary>
	/// HP and SP add only positive slot bonuses, with no exp or quality part.
	/// </summary>
	public int getHp()
	{
		int modifybonus = 0 ;
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] != null && DataBase.getItemDataId(modify[i]).getHp() > 0)
			modifybonus += DataBase.getItemDataId(modify[i]).getHp();
		}
		return (hp + modifybonus);	
	}
	public void setHp(int hp)
	{
		this.hp = hp;
	}
	public int getSp()
	{
		int modifybonus = 0 ;
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] != null && DataBase.getItemDataId(modify[i]).getSp() > 0)
			modifybonus += DataBase.getItemDataId(modify[i]).getSp();
		}
		return (sp + modifybonus);	
	}
	public void setSp(int sp)
	{
		this.sp = sp;
	}
	public int getAtribute()
	{
		return atri;
	}
	/// <summary>
	/// The base is the item's own resist1 at index no, plus each fitted item's positive value at
	/// that index.
	/// </summary>
	public int getResist1(int no)
	{
		int modifybonus = resist1[no];
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] != null && DataBase.getItemDataId(modify[i]).getResist1(no) > 0)
			modifybonus += DataBase.getItemDataId(modify[i]).getResist1(no);
		}
		return modifybonus;	
	}
	public int getResist2(int no)
	{
		int modifybonus = resist2[no];
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] != null && DataBase.getItemDataId(modify[i]).getResist2(no) > 0)
			modifybonus += DataBase.getItemDataId(modify[i]).getResist2(no);
		}
		return modifybonus;	
	}
	/// <summary>
	/// Reads the fitted items' atnum field directly, so their own slots are not counted.
	/// </summary>
	public int getAtnum()
	{
		int modifybonus = atnum ;
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] != null && DataBase.getItemDataId(modify[i]).atnum > 0)
			modifybonus += DataBase.getItemDataId(modify[i]).atnum;
		}
		return modifybonus;	
	}
	/// <summary>
	/// Rarity 2 gives 2*2*400+200 = 1800, and rarity 0 or below gives 0.
	/// </summary>
	public int getNextExp()
	{
		int nextexp = 0;
		if(rare > 0)
		nextexp = rare * rare * 400 + 200 ;
		return nextexp ;
	}
	/// <summary>
	/// Rarity 2 with a rarity 3 material costs 400+900 = 1300. getRemoveCost below scales the same
	/// by 10, giving 130.
	/// </summary>
	public int getModifyCost(ItemData material)
	{
		return rare*rare*100 + material.rare*material.rare*100;
	}
	public int getRemoveCost(ItemData material)
	{
		return rare*rare*10 + material.rare*material.rare*10;
	}
	/// <summary>
	/// The base is the added item's rarity squared times 100, plus the same figure for every item
	/// already fitted.
	/// </summary>
	public int getExtractCost(ItemData additem)
	{
		int removeslotcost = additem.rare*additem.rare*100;
		
		for(int i=0;i<modify.Length;i++)
		{
			if(modify[i] != null)
			{
				ItemData slotitem = DataBase.getItemDataId(modify[i]);
				removeslotcost += slotitem.rare*slotitem.rare*100;
			}
		}
		return removeslotcost;
	}
	/// <summary>
	/// Fills the first empty slot. A material with atri other than -1 also overwrites this item's
	/// attribute.
	/// </summary>
	public void modifyItem(ItemData material)
	{
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] == null)
			{
				modify[i] = material.id;
				break;
			}
		}
		
		if(material.atri != -1)
		atri = material.atri;
	}
	/// <summary>
	/// Scans from the last slot and clears only the last slot matching id. The attribute resets to
	/// 0 if the removed item carries one.
	/// </summary>
	public void removeItem(string id)
	{
		ItemData removeitem = DataBase.getItemDataId(id);
		for(int i=modify.Length-1; i>=0 ; i--)
		{
			if(modify[i] != null && modify[i] == id)
			{
				modify[i] = null;
				break;
			}
		}
		
		if(removeitem.atri != -1)
		atri = 0;
	}
	/// <summary>
	/// Gathers the own atadd and each fitted item's atadd. Skills that share their first three id
	/// characters are merged into one whose powers are summed and raised by 10% per merged entry.
	/// Each merged skill then repeats num times in the result.
	/// </summary>
	public SkillData[] getAddAttack()
	{
		int adcount1 = 0;
		string[] adtemp = new string[ 15 ] ;
		SkillData[] adtemp2 = new SkillData[ 15 ] ;
		
		adtemp[adcount1] = atadd;
		adcount1++;
		
		for(int i=0; i<modify.Length ; i++)
		{
			if(modify[i] != null )
			{
				adtemp[adcount1] = DataBase.getItemDataId(modify[i]).atadd;
				adcount1++;
			}
		}
		
		// Setting matched entries to null, including the current one, keeps a group from being
		// merged twice. "0000" entries are not started as groups.
		adcount1 = 0;
		for(int i=0; i<adtemp.Length ; i++)
		{
			int adpow1 = 0,adpow2 = 0,adpright = 0;
			
			if(adtemp[i] != null && adtemp[i] != "0000")
			{
				string fname = adtemp[i];
				
				for(int j=0; j<adtemp.Length ; j++)
				{
					if(adtemp[j] != null && fname.Substring(0,3) == adtemp[j].Substring(0,3))
					{
						adpow1 += DataBase.getSkillDataId(adtemp[j]).power[0];
						adpow2 += DataBase.getSkillDataId(adtemp[j]).power[1];
						adpright++;
						adtemp[j] = null ;
					}
				}
				
				adtemp2[adcount1] = DataBase.getSkillDataId(fname) ;
				// Example: two entries with power[0] of 10 and 20 give 30*(1+2*0.1) = 36.
				// getSkillDataId returns a copy, so the table keeps its values.
				adtemp2[adcount1].power[0] = (int)((float)adpow1 * (1 + adpright * 0.1f ));
				adtemp2[adcount1].power[1] = (int)((float)adpow2 * (1 + adpright * 0.1f ));
				adcount1++;
			}
		}
		
		// Sums num across merged skills to size the output array exactly.
		adcount1 = 0;
		for(int i=0; i<adtemp2.Length ; i++)
		{
			if(adtemp2[i] != null)
			adcount1 += adtemp2[i].num;
		}
		
		SkillData[] adarr = new SkillData[adcount1];
		adcount1 = 0;
		
		
		for(int i=0; i<adtemp2.Length ; i++)
		{
			if(adtemp2[i] != null )
			{
				for(int j=0; j<adtemp2[i].num ; j++)
				{
					adarr[adcount1] = adtemp2[i];
					adcount1++;
				}
			}
		}
		
		
		return adarr;
	}
	/// <summary>
	/// Round-tripping through JSON gives a separate object, so edits to the copy, such as its
	/// modify slots, stay off the table entry.
	/// </summary>
	public ItemData getClone()
	{
		ItemData clone;
		string json = LitJson.JsonMapper.ToJson(this);
		clone = LitJson.JsonMapper.ToObject<ItemData>(json);
		return clone;
	}


}

public class SkillData
{
	public string id;
	public string[] name;
	public string[] text;
	public int icon;
	public int useref;
	public int usertp;
	public int targetef;
	public int targettp;
	public int se;
	public int user;
	public int cat;
	public int far;
	public int atri;
	public int arm;
	public int target;
	public int num;
	public string[] effect; //効果詠唱文
	public int[] power; //効果パワー
	public int hp;
	public int sp;
	public int ct;
	public int[] job;
	public int[] need;
	public int[] reject;
	public int item;
	
	public SkillData getClone()
	{
		SkillData clone;
		string json = LitJson.JsonMapper.ToJson(this);
		clone = LitJson.JsonMapper.ToObject<SkillData>(json);
		return clone;
	}
}


public class AutoMapData
{
	public int dungeon;
	public int floor;
	public MapRecord[] maprecord;
}

public class MapRecord
{
	public int mapchip;
	public int mapmark;
}

public class UseSkillData
{
	public SkillData useskill;
	public CharData user;
	public CharData[] target;
    public int criticalrate;
}


public class DungeonData
{
	public string[] name;
	public FloorData[] floorData;
}
public class FloorData
{
	public string[] name;
	public string[] enemy1;
	public string[] enemy2;
	public int[] drop;
	public string[] rare;
	public MapData[] mapData;
}
public class MapData
{
	public int map;
}

public class ChestData
{
	public int[] place;
	public int trap;
	public int traplv;
	public ItemData[] itemdata;
	public string[] itemid;
}

public class JoutaiData
{
	public int id;
	public string[] name;
	public string[] text;
	
}

public static class DataBase
{
	public static JobData[] jobData;
	public static ItemData[] itemData;
	public static SkillData[] skillData;
	public static DungeonData[] dungeonData;
	public static CharData[] enemyData;
	public static DungeonData[] dungeonenemyData;
	public static JoutaiData[] joutaiData;
	/// <summary>
	/// Each resource must exist as a TextAsset whose JSON maps onto the target type. The arrays
	/// stay shared and static for all later lookups.
	/// </summary>
	public static void loadData()
	{
		TextAsset jobdata = Resources.Load("DataJob") as TextAsset;
		jobData = LitJson.JsonMapper.ToObject<JobData[]>(jobdata.text);
			
		TextAsset itemdata = Resources.Load("DataItem") as TextAsset;
		itemData = LitJson.JsonMapper.ToObject<ItemData[]>(itemdata.text);
		
		TextAsset skilldata = Resources.Load("DataSkill") as TextAsset;
		skillData = LitJson.JsonMapper.ToObject<SkillData[]>(skilldata.text);
		
		TextAsset dungeondata = Resources.Load("DataDungeon") as TextAsset;
		dungeonData = LitJson.JsonMapper.ToObject<DungeonData[]>(dungeondata.text);
		
		TextAsset enemydata = Resources.Load("DataEnemy") as TextAsset;
		enemyData = LitJson.JsonMapper.ToObject<CharData[]>(enemydata.text);
		
		TextAsset dungenemydata = Resources.Load("DataDungeonEnemy") as TextAsset;
		dungeonenemyData = LitJson.JsonMapper.ToObject<DungeonData[]>(dungenemydata.text);
		
		TextAsset joutaidata = Resources.Load("DataJoutai") as TextAsset;
		joutaiData = LitJson.JsonMapper.ToObject<JoutaiData[]>(joutaidata.text);

		return;
	}
	
	
	
	/// <summary>
	/// Returns the shared table instance, not a copy, and returns null when no id matches.
	/// </summary>
	public static ItemData getItemDataId(string id)
	{
		for(int i=0 ; i<itemData.Length ; i++)
		{
			if(itemData[i].id == id)
			{
				return itemData[i];
			}

		}
		return null;
	}
	
	//ClassのInstanceをcloneしないとスキルが強化されてしまうのでここでクローンを作成
	public static SkillData getSkillDataId(string id)
	{
		SkillData skillclone = null;
		
		for(int i=0 ; i<skillData.Length ; i++)
		{
			if(skillData[i].id == id)
			{
				string json = LitJson.JsonMapper.ToJson(skillData[i]);
				skillclone = LitJson.JsonMapper.ToObject<SkillData>(json);
				return skillclone;
			}

		}
		if(skillclone == null)
			Debug.LogError("スキルデータが見つからない Skillno:" + id);
		
		return null;
	}
	
	/// <summary>
	/// The special name is chosen by the player's current dungeon in gmScript, not by place[0]. The
	/// returned pair reads as two language entries.
	/// </summary>
	public static string[] getDungeonName(int[] place)
	{
		gmScript gm = GameObject.Find("GameManager").GetComponent<gmScript>() ;
		if(gm.playerData.placeData[0] == 50)
		{
			return new string[2]{"異次元","Another World"};
		}
		
		return dungeonData[place[0]].name;
	}
	public static string[] getDungeonFloorName(int[] place)
	{
		gmScript gm = GameObject.Find("GameManager").GetComponent<gmScript>() ;
		if(gm.playerData.placeData[0] == 50)
		{
			return new string[2]{"レベル " + gm.playerData.ijigenlevel,"Level " + gm.playerData.ijigenlevel};
		}
		
		return dungeonData[place[0]].floorData[place[1]].name;
	}
	/// <summary>
	/// Map entries are stored 20 to a row, so place[2]=3 and place[3]=5 give index 65.
	/// </summary>
	public static int getDungeonMap(int[] place)
	{
		int maparrayno = place[2]*20 + place[3];
		if(place[0] == 50)
		{
			gmScript gm = GameObject.Find("GameManager").GetComponent<gmScript>();
			return gm.playerData.ijigenmap[maparrayno].map;
		}
		
		return dungeonData[place[0]].floorData[place[1]].mapData[maparrayno].map;
	}
	/// <summary>
	/// In dungeon 50 enemies are picked by type: 0 takes non-boss enemies with lv above 0, and 1
	/// takes boss values 1 or 2. Elsewhere an enemy qualifies when any of its group entries equals
	/// the group number stored for this map cell.
	/// </summary>
	public static CharData[] getDungeonEnemy(int[] place,int enemytype)
	{
		int maparrayno = place[2]*20 + place[3];
		int groupno = -1;
		
		if(place[0] == 50)
		{
			groupno = -1;
		}
		else
		{
			groupno = dungeonenemyData[place[0]].floorData[place[1]].mapData[maparrayno].map;
		}
		
		// The first pass only counts matches so the array can be sized. The second pass must apply
		// the same test, or the fill would not match the size.
		int arrcount = 0;
		for(int i=0 ; i<enemyData.Length ; i++)
		{
			bool enemyusedcheck = false;
			// The inner loop runs once per group entry, so an enemy with an empty group array
			// never qualifies, even in dungeon 50.
			for(int j=0 ; j<enemyData[i].group.Length ; j++)
			{
				if(place[0] == 50)
				{
					if(enemytype == 0 && enemyData[i].lv  > 0 && enemyData[i].boss == 0) enemyusedcheck = true;
					
					if(enemytype == 1 && (enemyData[i].boss == 1 || enemyData[i].boss == 2)) enemyusedcheck = true;
				}
				else
				{
					if(enemyData[i].group[j] == groupno)
					enemyusedcheck = true;
				}
			}
			
			if(enemyusedcheck)
			arrcount++;
			
		}
		
		CharData[] retarr = new CharData[arrcount];
		
		arrcount = 0;
		for(int i=0 ; i<enemyData.Length ; i++)
		{
			bool enemyusedcheck = false;
			for(int j=0 ; j<enemyData[i].group.Length ; j++)
			{
				if(place[0] == 50)
				{
					if(enemytype == 0 && enemyData[i].lv  > 0 && enemyData[i].boss == 0) enemyusedcheck = true;
					
					if(enemytype == 1 && (enemyData[i].boss == 1 || enemyData[i].boss == 2)) enemyusedcheck = true;
				}
				else
				{
					if(enemyData[i].group[j] == groupno)
					enemyusedcheck = true;
				}
			}
			
			if(enemyusedcheck)
			{
				retarr[arrcount] = enemyData[i];
				arrcount++;
			}
		}
		
		if(retarr.Length == 0)
		Debug.LogError("凶獣データなし グループ番号:" + groupno );
		
		return retarr;
	}
	
	/// <summary>
	/// Dungeon 50 gets four zero drop values and no rare drops instead of table data.
	/// </summary>
	public static int[] getDungeonDrop(int dungeon,int floor)
	{
		if(dungeon == 50)
		return new int[4] {0,0,0,0};
		return dungeonData[dungeon].floorData[floor].drop;
	}
	public static string[] getDungeonRareDrop(int dungeon,int floor)
	{
		if(dungeon == 50)
		return new string[0] ;
		return dungeonData[dungeon].floorData[floor].rare;
	}
	
	/// <summary>
	/// The first match wins. A miss logs an error and returns null to the caller.
	/// </summary>
	public static CharData getEnemyData(string id)
	{
		CharData retdata = null;
		for(int i=0; i<enemyData.Length;i++)
		{
			if(enemyData[i].id == id)
			{
				retdata = enemyData[i];
				break;
			}
		}
		if(retdata == null)
		Debug.LogError("該当するエネミーデータがありません:(" + id + ")");
		return retdata;
	}
	
		public static JoutaiData getJoutaiData(int id)
	{
		JoutaiData retdata = null;
		for(int i=0; i<joutaiData.Length;i++)
		{
			if(joutaiData[i].id == id)
			{
				retdata = joutaiData[i];
				break;
			}
		}
		if(retdata == null)
		Debug.LogError("該当する状態異常データがありません:(" + id + ")");
		return retdata;
	}
	
}
