/*
 * Plays one timed hit effect with a floating damage number. startEffect positions the object and
 * its "damage" text and stores the sprite base, sound, critical kind and category, then sets
 * iseffect. After that, Update steps ten sprites on the "effect1" child, and for criticals a
 * second strip on "effect2". Halfway through it shows and colours the damage text, which then
 * drifts upward. When the effect time is up it clears everything and destroys its own GameObject.
 */
using UnityEngine;

/// <summary>
/// 演出用エフェクトスクリプト。
/// </summary>
public class effectScript : MonoBehaviour {
	
	private telretia2DScript telretia;	 
	
	private gmScript gmscript;
	
	public Sprite[] image;
	
	private bool iseffect;
	private int effectno;
	private int effectimg;
	private int seno;
	private int category;
	private int critical;
	
	private int count;
	private int effectcount;
	private int damagecount;

	private int speedhosei;
	public AudioClip[] se;
	
	private GameObject dmgobj;
	
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript>();
		// Both AudioSources copy systemData.sound as their mute flag, so the effect sounds are
		// silent while that flag is true.
		transform.FindChild("effect1").transform.GetComponent<AudioSource>().mute = gmscript.systemData.sound;
		transform.FindChild("effect2").transform.GetComponent<AudioSource>().mute = gmscript.systemData.sound;
		dmgobj = transform.FindChild("damage").gameObject;
		dmgobj.SetActive(false);
		effectimg = 0;
		count = 0;
		effectcount = 0;
		damagecount = 0;
		speedhosei = 1;
		// Every frame limit in Update is divided by speedhosei with integer division (60/2 = 30,
		// 4/2 = 2), so in auto mode the effect plays about twice as fast.
		if(gmscript.isauto)
			speedhosei = 2;
	}
	
	void Update () {
		if(iseffect){
			if(count < 60/speedhosei){
				if(effectimg < 10){
					// At speed 1, effectcount climbs from 0 to 4 and the image advances on the
					// fifth Update, so ten images take 50 of the 60 frames. At speed 2 the image
					// advances on every third Update, which is 30 frames.
					if(effectcount < 4/speedhosei){
						effectcount++;
					} else {
						// The sound is started only together with the first image, and a negative
						// seno plays no sound.
						if(effectimg == 0){
							AudioSource seplayer = transform.FindChild("effect1").transform.GetComponent<AudioSource>();
							if(seno >= 0){
								seplayer.clip = se[seno];
								seplayer.loop = false;
								seplayer.Play();
							}
						}
						// effectno was already multiplied by ten in startEffect, so effect number
						// 3 shows images 30 through 39.
						transform.FindChild("effect1").transform.GetComponent<SpriteRenderer>().sprite = image[effectno + effectimg];
						// Critical 1 overlays images 240 to 249 with sound 24, and critical 2
						// overlays images 270 to 279 with sound 27.
						if(critical == 1){
							if(effectimg == 0){
								AudioSource seplayer = transform.FindChild("effect2").transform.GetComponent<AudioSource>();
								seplayer.clip = se[24];
								seplayer.loop = false;
								seplayer.Play();
							}
							transform.FindChild("effect2").transform.GetComponent<SpriteRenderer>().sprite = image[240 + effectimg];
						}
						if(critical == 2){
							if(effectimg == 0){
								AudioSource seplayer = transform.FindChild("effect2").transform.GetComponent<AudioSource>();
								seplayer.clip = se[27];
								seplayer.loop = false;
								seplayer.Play();
							}
							transform.FindChild("effect2").transform.GetComponent<SpriteRenderer>().sprite = image[270 + effectimg];
						}
						effectimg++;
						effectcount = 0;
					}
				}
				// At count 30 (15 in auto mode) the text appears. Categories not listed here keep
				// the prefab's colour.
				if(count == 30/speedhosei){
					dmgobj.SetActive(true);
					if(category == 1 || category == 2 || category == 3 || category == 9)dmgobj.GetComponent<TextMesh>().color = Color.red;
					if(category == 4 || category == 10)dmgobj.GetComponent<TextMesh>().color = Color.magenta;
					if(category == 5 || category == 6)dmgobj.GetComponent<TextMesh>().color = Color.blue;
					if(category == 8)dmgobj.GetComponent<TextMesh>().color = Color.green;
					if(dmgobj.GetComponent<TextMesh>().text == "miss")dmgobj.GetComponent<TextMesh>().fontSize = 200;
				}
				// From the next frame until the effect phase ends, the text rises 0.07 units per
				// frame.
				if(count > 30 / speedhosei)transform.FindChild("damage").transform.Translate(0, 0.07f, 0f);
				count++;
			} else {
				// Sprites and text are cleared on every frame of this phase while count keeps
				// running. Destruction waits for count to pass 100, a limit that speedhosei does
				// not scale.
				transform.FindChild("effect1").transform.GetComponent<SpriteRenderer>().sprite = null;
				transform.FindChild("effect2").transform.GetComponent<SpriteRenderer>().sprite = null;
				transform.FindChild("damage").GetComponent<TextMesh>().text = string.Empty;
				if(count > 100){
					iseffect = false;
					Destroy(this.gameObject);
				} else {
					count++;
				}
			}
		}
	}
	
	/// <summary>
	/// エフェクトを再生する
	/// </summary>
	/// <param name="obj">Obj.</param>
	/// <param name="dmgobj">Dmgobj.</param>
	/// <param name="effectno">Effectno.</param>
	/// <param name="effectse">Effectse.</param>
	/// <param name="damage">Damage.</param>
	/// <param name="cat">Cat.</param>
	/// <param name="critical">Critical.</param>
	public void startEffect(GameObject obj, GameObject dmgobj, int effectno, int effectse, int damage, int cat, int critical){
		// An effect number of -1 means there is nothing to show, so the object removes itself at
		// once.
		if(effectno != -1){
			if(obj != null){
				gameObject.transform.position = obj.transform.position;
			}
			if(dmgobj != null){
				transform.FindChild("damage").transform.position = dmgobj.transform.position;
			}
			// The damage text is moved by a random amount of up to one unit on x and on y from its
			// placed position.
			Vector3 newpos = transform.FindChild("damage").transform.position;
			newpos.x += Random.Range(-1f,1f);
			newpos.y += Random.Range(-1f,1f);
			transform.FindChild("damage").transform.position = newpos;
			this.effectno = effectno*10;
			seno = effectse;
			this.critical = critical;
			category = cat;
			// Damage -2 first writes "-2" and is then overwritten with "miss". Damage -1 leaves
			// the prefab text as it is, and critical 2 clears any text afterwards.
			if(damage != -1){
				transform.FindChild("damage").GetComponent<TextMesh>().text = string.Empty + damage;
			}
			if(damage == -2){
				transform.FindChild("damage").GetComponent<TextMesh>().text = "miss";
			}
			if(critical == 2)transform.FindChild("damage").GetComponent<TextMesh>().text = string.Empty;
			iseffect = true;
		} else {
			Destroy(gameObject);
		}
	}
}
