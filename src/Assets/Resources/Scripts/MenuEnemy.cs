/*
 * Shows a pointer icon over each present enemy and turns a click on an enemy into the pending
 * battle command. Start places the icons only when this object is the MenuEnemy(Clone) root.
 * Update reads the enemy index from the clicked collider's name and, by the current gmScript
 * window string, attacks, uses the selected item or uses the selected skill on that single enemy.
 */
using UnityEngine;

public class MenuEnemy : MonoBehaviour
{
	
	telretia2DScript	telretia;
	gmScript			gmscript;
	btlScript			btlscript;
	public GameObject	iconyubi;
	
	//***************************************
	
	void Awake()
	{
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}
	
	// Use this for initialization
	void Start ()
	{
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		btlscript = GameObject.Find("Battle(Clone)").GetComponent<btlScript>();
		
		if(gameObject.name == "MenuEnemy(Clone)")
		{
			for(int sucount=0;sucount<gmscript.playerData.enemyData.Length;sucount++)
			{
				if(gmscript.playerData.enemyData[sucount] != null)
				{
					GameObject GOicon = (GameObject)Instantiate(iconyubi);
					
					Vector3 workpos = GameObject.Find("Enemy" + sucount).transform.position;
					// Icons sit half the enemy's size above its position, capped at y 8: at y 5
					// with size 8 the value 9 is cut to 8.
					float work_y = workpos.y + gmscript.playerData.enemyData[sucount].size / 2;
					if(work_y > 8f)
					{
						work_y = 8f;
					}
					GOicon.transform.position = new Vector3(workpos.x,work_y,0f);
					GOicon.transform.parent = gameObject.transform;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetMouseButtonDown(0) && gmscript.isCommand)
		{
			Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	    	Collider2D col = Physics2D.OverlapPoint(point);
	        if (col)
	        {
				string		workstr	= col.gameObject.name;
				// Only one character is read, so enemy colliders must end in a digit and indices
				// run 0 to 9; Enemy3 gives 3.
				int			work = int.Parse(workstr.Substring(workstr.Length - 1, 1));  //タッチしたオブジェクト名の最後の１文字を敵の番号とする
				
				CharData	target = gmscript.playerData.enemyData[work];
				
				if(gmscript.getWinstr() == "Sde")
				{
					btlscript.actionAttack(target);
					gmscript.backWinstr();
					Destroy(gameObject);
				}
				if(gmscript.getWinstr() == "Sie")
				{
					ItemData	item = gmscript.playerData.getItemDataId(gmscript.selectitemid);
					CharData	user;
					// With no character selected, the item user is the enemy record with id 9999.
					if(gmscript.selectcharid == "-1")
					{
						user = DataBase.getEnemyData("9999");
					}
					else
					{
						user = gmscript.playerData.getCharDataId(gmscript.selectcharid);
					}
					CharData[]	targets = {
											gmscript.playerData.enemyData[work]
										  };
					
					// The window string is stepped back before the item is used unless the top
					// window is Btl.
					if(gmscript.getWintop() != "Btl")
					{
						gmscript.backWinstr();
					}
					gmscript.useItem(item,user,targets,gameObject);
				}
				if(gmscript.getWinstr() == "Sse")
				{
					SkillData	skill = DataBase.getSkillDataId(gmscript.selectskillid);
					CharData	user = gmscript.playerData.getCharDataId(gmscript.selectcharid);
					CharData[]	targets = {
											gmscript.playerData.enemyData[work]
										  };
					gmscript.useSkill(skill,user,targets,gameObject);
				}
			}
		}
	}
	
	
}
