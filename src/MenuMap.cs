/*
 * Shows the saved automap of the current floor as a 20 by 20 grid of GUI textures, with marks,
 * treasure chests and a blinking team marker. The same component sits on the menu root, named
 * MenuMap(Clone), and on its teammark child. Start lays out and fills the grid only on the root,
 * and Update blinks only on the child. MapUpData picks the map records for the current place from
 * gmscript.playerData and finds every cell object by its map and mark names to set its texture. It
 * then moves the team marker and fills the dungeon and floor labels.
 */
using UnityEngine;

public class MenuMap:MonoBehaviour
{
	private telretia2DScript telretia;
	private gmScript gmscript;
	
	public GameObject mapchip;
	public Texture teamimage;
	public Texture[] mapimage1;
	public Texture[] mapimage2;
	public Texture[] markimage;
	
	/// <summary>
	/// Frame counter for the teammark blink; it stays at its default zero on that object, since
	/// Start only sets it on the root.
	/// </summary>
	private int count;
	private bool ismark;
	
	private AutoMapData mapdata;
	private AutoMapData mapdata_onetime;
	private AutoMapData mapdata_mark;
	
	/// <summary>
	/// Layout in screen pixels, derived from the camera scale in Start; with scale 1.5, size is 15,
	/// start_x 150 and start_y 675.
	/// </summary>
	private float scale;
	private int size;
	private int start_x;
	private int start_y;
	
	void Awake()
	{
		// Awake runs before Start, so scaling is applied to every object carrying this component
		// before any layout happens.
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}
	
	// Use this for initialization
	void Start () 
	{
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		if(gameObject.name == "MenuMap(Clone)")
		{
			scale = telretia.getScale();
			size = (int)(10 * scale);
			start_x = (int)(100 * scale);
			start_y = (int)(450 * scale);
			count = 0;
			MapUpData();
		}
	}
	
	public void MapUpData()
	{
		mapdata = null;
		mapdata_onetime = null;
		mapdata_mark = null;
		
		// Place id 50 keeps its maps in the ijigenautomap arrays, indexed directly by cell, so no
		// search is done for it.
		if(gmscript.playerData.placeData[0] != 50)
		{
			// automap, automap_onetime and automap_mark are read at the same index, so the entry
			// matching dungeon and floor yields the base, one-time and mark records together.
			for(int i = 0; i < gmscript.playerData.automap.Length; i++)
			{
				if(gmscript.playerData.automap[i] != null)
				{
					if(gmscript.playerData.automap[i].dungeon ==  gmscript.playerData.placeData[0]
						&& gmscript.playerData.automap[i].floor == gmscript.playerData.placeData[1])
					{
						mapdata = gmscript.playerData.automap[i];
						mapdata_onetime = gmscript.playerData.automap_onetime[i];
						mapdata_mark = gmscript.playerData.automap_mark[i];
					}
				}
			}
		}
		for(int i = 0; i < 20; i++)
		{
			for(int j = 0; j < 20; j++)
			{
				GameObject mapobj = GameObject.Find("map" + i + "_" + j);
				mapobj.transform.guiTexture.texture = null;
				// Cells are stored row by row: row 3, column 5 gives 3 * 20 + 5 = 65.
				int num = i * 20 + j;
				if(gmscript.playerData.placeData[0] == 50)
				{
					if(gmscript.playerData.ijigenautomap[num] != null)
					{
						int map = gmscript.playerData.ijigenautomap[num].map;
						mapobj.transform.guiTexture.texture = mapimage1[map];
					}
				}
				else
				{
					if(mapdata.maprecord[num] != null)
					{
						int map = mapdata.maprecord[num].mapchip;
						mapobj.transform.guiTexture.texture = mapimage1[map];
					}
					// This check comes after the base record, so a one-time chip replaces the base
					// chip and is drawn from mapimage2.
					if(mapdata_onetime.maprecord[num] != null)
					{
						int map = mapdata_onetime.maprecord[num].mapchip;
						mapobj.transform.guiTexture.texture = mapimage2[map];
					}
				}
				
				GameObject markobj = GameObject.Find("mark" + i + "_" + j);
				// The mark is cleared on every cell first, so marks from an earlier call do not
				// remain.
				markobj.transform.guiTexture.texture = null;
				num = i * 20 + j;
				if(gmscript.playerData.placeData[0] == 50)
				{
					if(gmscript.playerData.ijigenautomap_mark[num] != null)
					{
						int mark = gmscript.playerData.ijigenautomap_mark[num].map;
						markobj.transform.guiTexture.texture = markimage[mark];
					}
				}
				else
				{
					if(mapdata_mark.maprecord[num] != null)
					{
						int mark = mapdata_mark.maprecord[num].mapchip;
						markobj.transform.guiTexture.texture = markimage[mark];
					}
				}
				
				//宝箱
				bool isexplorer = false;
				// Chest marks are enabled by any team member with job 4 or by the
				// gmscript.ismapchest flag.
				for(int k = 0; k < gmscript.playerData.teamData.Length; k++)
				{
					if(gmscript.playerData.teamData[k] != null)
					{
						if(gmscript.playerData.teamData[k].job == 4)
						{
							isexplorer = true;
							break;
						}
					}
				}
				if(isexplorer || gmscript.ismapchest)
				{
					for(int k = 0; k < gmscript.playerData.dungeonChest.Length; k++)
					{
						//トレジャーチェック
						if(gmscript.playerData.dungeonChest[k] != null)
						{
							int[] yourPlace = gmscript.playerData.placeData;
							int[] trePlace = gmscript.playerData.dungeonChest[k].place;
							if(trePlace[0] == yourPlace[0] || yourPlace[0] == 50)
							{
								// The chest must be on this cell and floor and within three cells
								// of the player on both axes, because the bounds are strict: with
								// the player on row 10, rows 7 to 13 pass and row 6 fails. A chest
								// whose itemdata is all null gets no mark.
								if(trePlace[1] == yourPlace[1] && trePlace[2] == i && trePlace[3] == j
									&& trePlace[2] > yourPlace[2] - 4 && trePlace[2] < yourPlace[2] + 4
									&& trePlace[3] > yourPlace[3] - 4 && trePlace[3] < yourPlace[3] + 4)
								{
									//中身が空なら消去
									bool isempty = true;
									for(int l = 0; l < gmscript.playerData.dungeonChest[k].itemdata.Length; l++)
									{
										if(gmscript.playerData.dungeonChest[k].itemdata[l] != null)
										{
											isempty = false;
											break;
										}
									}
									if(!isempty)
									{
										markobj.transform.guiTexture.texture = markimage[20];
									}
								}
							}
							//宝箱地図SSレアチェック
							if(gmscript.ismapchest)
							{
								// With ismapchest, every chest on this floor is marked whatever
								// its distance or contents, after the nearby check.
								if(trePlace[0] == yourPlace[0] || yourPlace[0] == 50)
								{
									if(trePlace[1] == yourPlace[1] && trePlace[2] == i && trePlace[3] == j)
									{
										markobj.transform.guiTexture.texture = markimage[20];
									}
								}
							}
							
						}
					}
				}
				
			}
		}
		
		//自分位置
		GameObject obj = this.transform.FindChild("teammark").gameObject;
		// Row placeData[2] moves the marker down by subtracting from start_y; at scale 1, row 3
		// and column 5 give x 150 and y 420.
		Rect rect = obj.transform.guiTexture.pixelInset;
		rect.x = start_x + gmscript.playerData.placeData[3] * size;
		rect.y = start_y - gmscript.playerData.placeData[2] * size;
		obj.transform.guiTexture.pixelInset = rect;
		
		// Both name lookups return one string per language, indexed by systemData.language.
		this.transform.FindChild("TextDungeon").gameObject.guiText.text =
			DataBase.getDungeonName(gmscript.playerData.placeData)[gmscript.systemData.language];
		this.transform.FindChild("TextFloor").gameObject.guiText.text =
			DataBase.getDungeonFloorName(gmscript.playerData.placeData)[gmscript.systemData.language];
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(gameObject.name == "teammark")
		{
			// count climbs from 0 to 10 and the toggle fires on the following frame, so the marker
			// flips every 12 frames; ismark starts false, so the first flip shows teamimage.
			if(count > 10)
			{
				if(ismark)
				{
					transform.guiTexture.texture = null;
					ismark = false;
				}
				else
				{
					transform.guiTexture.texture = teamimage;
					ismark = true;
				}
				count = 0;
			}
			else
			{
				count++;
			}
		}
	}
}
