using UnityEngine;

public class helpScript : MonoBehaviour {
	private telretia2DScript telretia;
	private gmScript gmscript;

	// 表示するURL
	public string url;

	// Use this for initialization
	void Start () {
		this.telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		this.gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
	}
	
	// Update is called once per frame
	void Update () {
		// ******** タッチされたらURLを表示する
		if( telretia.getTouchDown(gameObject) && gmscript.isCommand ) {
			Application.OpenURL(url);
		}
	}
}
