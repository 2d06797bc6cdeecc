/*
 * Holds the logo on screen for a count of frames, then spawns the title screen and the ad object
 * and removes itself.
 */
using UnityEngine;

public class logoScript : MonoBehaviour {

	public GameObject admob;
	
	gmScript gmscript;
	int count;

	// Use this for initialization
	void Start () {
		this.gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		this.count    = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Starting from 0, the spawn happens on the 202nd Update, once count has reached 201, so
		// the wait depends on frame rate rather than on seconds.
		if( this.count > 200 ) {
			GameObject obj      = Instantiate( gmscript.titlePrefab ) as GameObject;
			GameObject objAdmob = Instantiate( admob ) as GameObject;
			Destroy(gameObject);
			this.count = 0;
		}else {
			this.count++;
		}
	}
}
