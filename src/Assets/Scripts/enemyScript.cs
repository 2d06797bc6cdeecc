/*
 * Controls enemy display objects: the enemy image that shrinks away when defeated, and the enemy
 * action window. Awake applies the camera script's scaling. Start removes the window parts in auto
 * mode, or fills the window with the acting character's name and action. After delImage sets
 * islost, Update plays the lost sound, narrows the sprite and destroys the object. The window
 * removes itself after a fixed number of frames.
 */
using UnityEngine;

/// <summary>
/// 敵が倒されたときに画像を縮小して消去するスクリプト。
/// </summary>
public class enemyScript : MonoBehaviour {
	
	private telretia2DScript telretia;	 
	
	private gmScript gmscript;
	private btlScript btlscript;
	
	public AudioClip lost; // 消滅
	
	private bool islost;
	private int count;

	private int speedhosei;
	
	void Awake(){
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
	}
	
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript>();
		btlscript = GameObject.Find ("Battle(Clone)").GetComponent<btlScript>();
		
		// 変数の初期化
		islost = false;
		count = 0;
		
		// In auto mode, objects named "name", "action" or "window" that carry this script delete
		// themselves.
		if(gmscript.isauto && gameObject.name == "name")Destroy(this.gameObject);
		if(gmscript.isauto && gameObject.name == "action")Destroy(this.gameObject);
		if(gmscript.isauto && gameObject.name == "window")Destroy (this.gameObject);
		
		if(gameObject.name == "EnemyWindow(Clone)" && !gmscript.isauto){
			// The character's name array is indexed by the language value from the system data.
			transform.FindChild("name").guiText.text = btlscript.actionchar.name[gmscript.systemData.language];
			transform.FindChild("action").guiText.text = btlscript.action;
		}
		
		// サウンドのミュートのチェック
		if(transform.GetComponent<AudioSource>() != null){
			transform.GetComponent<AudioSource>().mute = gmscript.systemData.sound;
		}
		if(gmscript.isauto){
			speedhosei = 2;
		} else {
			speedhosei = 1;
		}
	}
	
	void Update () {
		if(islost){
			if(count < 100/speedhosei){
				if(count == 60/speedhosei){
					AudioSource seplayer = transform.GetComponent<AudioSource>();
					seplayer.clip = lost;
					seplayer.loop = false;
					seplayer.Play();
				}
				// Each frame the x scale drops by 0.03, clamped at zero. At speed 1 this covers
				// counts 61 to 99, or 39 frames, which is 1.17 in total.
				if(count > 60/speedhosei){
					Vector3 newscale = gameObject.transform.localScale;
					newscale.x -= 0.03f;
					if(newscale.x < 0) newscale.x = 0;
					gameObject.transform.localScale = newscale;
				}
				count++;
			} else if(count > 150/speedhosei){
				Destroy(this.gameObject);
			} else {
				count++;
			}
		}	
		
		// The window uses the same count and destroys itself after 80 frames, or 40 in auto mode.
		if(gameObject.name == "EnemyWindow(Clone)"){
			if(count < 80/speedhosei){
				count++;
			} else {
				Destroy(this.gameObject);
			}
		}
	}
	
	public void delImage(){
		islost = true;
	}
}
