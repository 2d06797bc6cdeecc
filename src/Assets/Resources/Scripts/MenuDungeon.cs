/*
 * Drives the dungeon command menu: the same component sits on the menu root clones and on their
 * child buttons, and the object name decides which role it plays. On the root, Start shows
 * tutorial text and arrows, removes direction buttons that cannot be used here, refreshes or opens
 * the automap and checks whether the current map is fully recorded. Update lets the root pass
 * clicks on colliders to their eventScript, while each button reacts to a touch on itself by
 * stepping the tutorial, starting a move through dgnScript or toggling the map. Both input paths
 * in Update are gated on gmScript.isCommand, which Start sets to true.
 */
using System;
using UnityEngine;

public class MenuDungeon : MonoBehaviour
{
	
	/// <summary>
	/// Found by object name in Start and used by Update for touch tests, game state and screen
	/// moves.
	/// </summary>
	telretia2DScript	telretia;
	gmScript			gmscript;
	dgnScript			dgnscript;
	
	/// <summary>
	/// Created as a child of the menu root, so it is destroyed together with the menu.
	/// </summary>
	GameObject			textbox;
	
	//***************************************
	
	void Awake()
	{
		// Scaling is applied in Awake so the object is sized before its own Start and first frame.
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
		
	}
	
	// Use this for initialization
	void Start ()
	{
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		dgnscript = GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>();
		// Reference to the player's position array; place[0] is the dungeon index compared with 50
		// below.
		int[]	place = gmscript.playerData.placeData;
		
		// Only the menu root clones run this setup; the child buttons share the script but skip
		// it.
		if(gameObject.name == "MenuDungeon(Clone)" ||
			gameObject.name == "MenuDungeon1(Clone)" ||	
			gameObject.name == "MenuDungeon2(Clone)")
		{
			textbox = (GameObject)Instantiate(gmscript.winText);
			textbox.transform.parent = gameObject.transform;
			// Removes any tutorial arrow left from an earlier menu before a new one may be placed.
			Destroy(gmscript.arrow);
			
			// Each tutorial step shows its own pair of text lines; steps 11 to 13 share one text
			// but place the arrow in different spots, and step 14 shows text with no arrow.
			if(gmscript.playerData.tutorial == 7)
			{
				gmscript.setTextbox(textbox,
									DataBaseText.getText("letsmapobject1",gmscript.systemData.language),
									DataBaseText.getText("letsmapobject2",gmscript.systemData.language),
									"");
				gmscript.arrow = (GameObject)Instantiate(gmscript.tutorial_arrow[2]);
				gmscript.arrow.transform.position = new Vector3(6f,2.5f,0f);
			}
			else if(gmscript.playerData.tutorial == 9)
			{
				gmscript.setTextbox(textbox,
									DataBaseText.getText("letschestmark1",gmscript.systemData.language),
									DataBaseText.getText("letschestmark2",gmscript.systemData.language),
									"");
				gmscript.arrow = (GameObject)Instantiate(gmscript.tutorial_arrow[0]);
				gmscript.arrow.transform.position = new Vector3(-8f,13f,0f);
			}
			else if(gmscript.playerData.tutorial == 11)
			{
				gmscript.setTextbox(textbox,
									DataBaseText.getText("letschest1",gmscript.systemData.language),
									DataBaseText.getText("letschest2",gmscript.systemData.language),
									"");
				gmscript.arrow = (GameObject)Instantiate(gmscript.tutorial_arrow[3]);
				gmscript.arrow.transform.position = new Vector3(-6f,10.5f,0f);
			}
			else if(gmscript.playerData.tutorial == 12)
			{
				gmscript.setTextbox(textbox,
									DataBaseText.getText("letschest1",gmscript.systemData.language),
									DataBaseText.getText("letschest2",gmscript.systemData.language),
									"");
				gmscript.arrow = (GameObject)Instantiate(gmscript.tutorial_arrow[2]);
				gmscript.arrow.transform.position = new Vector3(6f,10.5f,0f);
			}
			else if(gmscript.playerData.tutorial == 13)
			{
				gmscript.setTextbox(textbox,
									DataBaseText.getText("letschest1",gmscript.systemData.language),
									DataBaseText.getText("letschest2",gmscript.systemData.language),
									"");
				gmscript.arrow = (GameObject)Instantiate(gmscript.tutorial_arrow[0]);
				gmscript.arrow.transform.position = new Vector3(6f,-1f,0f);
			}
			else if(gmscript.playerData.tutorial == 14)
			{
				gmscript.setTextbox(textbox,
									DataBaseText.getText("letsjudg1",gmscript.systemData.language),
									DataBaseText.getText("letsjudg2",gmscript.systemData.language),
									"");
			}
			
			
			// Reopens input for both Update paths and clears the selected character.
			gmscript.isCommand = true;
			gmscript.selectcharid = "-1";
			
			// mapno is the map number less one. Each of the four switches removes its direction
			// button either because mapno is listed for it or because that direction's move array
			// starts with -99. For mapno 45, listed for buttons 0, 1 and 2, only button_go3 can
			// remain, and only if move3[0] is not -99.
			int mapno = DataBase.getDungeonMap(gmscript.playerData.placeData) - 1;
			switch(mapno)
			{
			case 18:case 22:case 26:
			case 30:case 33:case 35:
			case 36:case 39:case 40:
			case 43:case 44:case 45:
				Destroy(GameObject.Find("button_go0"));
				break;
			default:
				if(gmscript.move0[0] == -99)
				{
					Destroy(GameObject.Find("button_go0"));
				}
				break;
			}

			switch(mapno)
			{
			case 19:case 23:case 27:
			case 31:case 32:case 36:
			case 37:case 40:case 41:
			case 42:case 44:case 45:
				Destroy(GameObject.Find("button_go1"));
				break;
			default:
				if(gmscript.move1[0] == -99)
				{
					Destroy(GameObject.Find("button_go1"));
				}
				break;
			}
			switch(mapno)
			{
			case 16:case 20:case 24:
			case 28:case 33:case 34:
			case 37:case 38:case 41:
			case 42:case 43:case 45:
				Destroy(GameObject.Find("button_go2"));
				break;
			default:
				if(gmscript.move2[0] == -99)
				{
					Destroy(GameObject.Find("button_go2"));
				}
				break;
			}
			switch(mapno)
			{
			case 17:case 21:case 25:
			case 29:case 32:case 34:
			case 35:case 38:case 39:
			case 42:case 43:case 44:
				Destroy(GameObject.Find("button_go3"));
				break;
			default:
				if(gmscript.move3[0] == -99)
				{
					Destroy(GameObject.Find("button_go3"));
				}
				break;
			}
			
			// recAutomap runs before the map view is refreshed or created below.
			gmscript.recAutomap();

			if(GameObject.Find("MenuMap(Clone)") != null)
			{
				GameObject.Find("MenuMap(Clone)").GetComponent<MenuMap>().MapUpData();
			}
			else if(gmscript.playerData.isautomap == true)
			{
				// The map prefab is picked by the button type setting and renamed so that the
				// lookup above and the button_map toggle in Update find it.
				GameObject work = (GameObject)Instantiate(gmscript.menuMap[gmscript.systemData.buttontype]);
				work.name = "MenuMap(Clone)";
				work.transform.parent = GameObject.Find("Dungeon(Clone)").transform;
			}
			
			// Stays true only if every checked map cell is recorded.
			bool judge = true;

			// For dungeon 50 not yet marked complete, only the inner 10 by 10 block of a 20 by 20
			// grid is checked, x and y from 5 to 14 at index y*20+x, so the first cell is 105 and
			// the last 294. Dungeon 50 already marked complete skips both checks.
			if(place[0] == 50 && gmscript.playerData.ijigencomplete == 0)
			{
				for(int ycount=0;ycount<20;ycount++)
				{
					for(int xcount=0;xcount<20;xcount++)
					{
						if(ycount > 4 && ycount < 15 && xcount > 4 && xcount < 15)
						{
							int workcount = ycount * 20 + xcount;
							if(gmscript.playerData.ijigenautomap[workcount] == null)
							{
								judge = false;
							}
						}
					}
				}
				if(judge)
				{
					gmscript.playerData.ijigencomplete = 1;
				}
			}
			else if(place[0] != 50)
			{
				// floorkeep becomes the flat index of the current floor across all dungeons: the
				// floor counts of earlier dungeons plus the floor number. With dungeons of 3 and 4
				// floors and placeData (1,2) it is 3+2=5. If no floor matches it stays 0.
				int	floorcount = 0,	floorkeep = 0;
				
				for(int countd=0;countd<DataBase.dungeonData.Length;countd++)
				{
					for(int countf=0;countf<DataBase.dungeonData[countd].floorData.Length;countf++)
					{
						if(countd == gmscript.playerData.placeData[0] &&
							countf == gmscript.playerData.placeData[1])
						{
							floorkeep = floorcount;
							// Leaves only the inner loop; floorcount keeps growing afterwards but
							// floorkeep is already set.
							break;
						}
						floorcount++;
					}
				}
				for(int count=0;count<gmscript.playerData.automap[floorkeep].maprecord.Length;count++)
				{
					if(gmscript.playerData.automap[floorkeep].maprecord[count] == null)
					{
						judge = false;
					}
				}
				// A fully recorded floor triggers the boss alert through dgnScript.
				if(judge)
				{
					dgnscript.alertBoss(gmscript.playerData.placeData,0);
				}
			}
			dgnscript.showIcon();
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only the menu root forwards clicks; the buttons handle their own touches in the block
		// below.
		if(gameObject.name.IndexOf("MenuDungeon") != -1)
		{
			if(Input.GetMouseButtonDown(0) && gmscript.isCommand)
			{
				Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		    	Collider2D col = Physics2D.OverlapPoint(point);
		        if (col)
		        {
		        	GameObject go = col.gameObject;
		        	// Every collider under the point must carry an eventScript; only a non-empty
		        	// id fires its event.
		        	if(go.GetComponent<eventScript>().id != "")
		        	{
		        		go.GetComponent<eventScript>().getEvent();
		        	}
		        }
			}
		}
		if(telretia.getTouchDown(gameObject))
		{
			if(gmscript.isCommand)
			{
				// Any touch while commands are open first advances the tutorial: 9 goes to 10, 11
				// to 13 go to 10 with the arrow removed, 14 goes to 15.
				if(gmscript.playerData.tutorial == 9)
				{
					gmscript.playerData.tutorial = 10;
				}
				if(gmscript.playerData.tutorial == 11 ||
					gmscript.playerData.tutorial == 12 ||
					gmscript.playerData.tutorial == 13)
				{
					Destroy(gmscript.arrow);
					gmscript.playerData.tutorial = 10;
				}
				if(gmscript.playerData.tutorial == 14)
				{
					gmscript.playerData.tutorial = 15;
				}
				
				if(gameObject.name == "button_go0")
				{
					// Checked after the step 9 rule above, so a touch on this button at step 7 or
					// 8 ends on 9 rather than 10.
					if(gmscript.playerData.tutorial == 7 ||
						gmscript.playerData.tutorial == 8)
					{
						gmscript.playerData.tutorial = 9;
					}
					// A move starts when move0[4] is not 0 or move0[0] is not -99; otherwise the
					// ng sound plays. The other three buttons follow the same pattern, each
					// comparing moveN[4] with its own number.
					if(gmscript.move0[4] != 0 || (gmscript.move0[0] != -99))
					{
						// All four party walkers turn to the chosen direction before the screen
						// moves, and destroying the menu root removes every button at once.
						for(int charcount=0;charcount<4;charcount++)
						{
							GameObject.Find("WalkChar" + charcount).GetComponent<walkScript>().turnWalk(0);
						}
						dgnscript.moveScreen(gmscript.move0,gmscript.move0[4]);
						Destroy(gameObject.transform.parent.gameObject);
					}
					else
					{
						gmscript.playSe("ng");
					}
				}
				if(gameObject.name == "button_go1")
				{
					if(gmscript.move1[4] != 1 || (gmscript.move1[0] != -99))
					{
						for(int charcount=0;charcount<4;charcount++)
						{
							GameObject.Find("WalkChar" + charcount).GetComponent<walkScript>().turnWalk(1);
						}
						dgnscript.moveScreen(gmscript.move1,gmscript.move1[4]);
						Destroy(gameObject.transform.parent.gameObject);
					}
					else
					{
						gmscript.playSe("ng");
					}
				}
				if(gameObject.name == "button_go2")
				{
					if(gmscript.move2[4] != 2 || (gmscript.move2[0] != -99))
					{
						for(int charcount=0;charcount<4;charcount++)
						{
							GameObject.Find("WalkChar" + charcount).GetComponent<walkScript>().turnWalk(2);
						}
						dgnscript.moveScreen(gmscript.move2,gmscript.move2[4]);
						Destroy(gameObject.transform.parent.gameObject);
					}
					else
					{
						gmscript.playSe("ng");
					}
				}
				if(gameObject.name == "button_go3")
				{
					if(gmscript.move3[4] != 3 || (gmscript.move3[0] != -99))
					{
						for(int charcount=0;charcount<4;charcount++)
						{
							GameObject.Find("WalkChar" + charcount).GetComponent<walkScript>().turnWalk(3);
						}
						dgnscript.moveScreen(gmscript.move3,gmscript.move3[4]);
						Destroy(gameObject.transform.parent.gameObject);
					}
					else
					{
						gmscript.playSe("ng");
					}
				}
				if(gameObject.name == "button_map")
				{
					gmscript.playSe("touch");
					if(GameObject.Find("MenuMap(Clone)") == null)
					{
						// The open or closed state is kept in playerData, so Start opens the map
						// again on later menus.
						gmscript.playerData.isautomap = true;
						GameObject work = (GameObject)Instantiate(gmscript.menuMap[gmscript.systemData.buttontype]);
						work.name = "MenuMap(Clone)";
						work.transform.parent = GameObject.Find("Dungeon(Clone)").transform;
					}
					else
					{
						gmscript.playerData.isautomap = false;
						Destroy(GameObject.Find("MenuMap(Clone)"));
					}
					
				}
			}
		}

	}
	
	
}
