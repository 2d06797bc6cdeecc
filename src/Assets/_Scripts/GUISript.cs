/*
 * Registers its object for scaling with the main camera in Awake, then destroys it after
 * delete_time frames; Start may remove a "camp" object immediately.
 */
using UnityEngine;

public class GUISript : MonoBehaviour
{
	//サイズがかわるんだな、全ての画像オブジェクトに一括で同じ変更を行う、常に呼ばれ続けるやつ

	telretia2DScript telretia;
	gmScript gmscript;
	public bool automode;
	public int delete_time; //オブジェクトを削除までの時間	0なら無限
	
	// 現在のカウント
	private int count;

	void Awake() {
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
	}

	// Use this for initialization
	void Start()
	{
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		// Integer halving: a delete_time of 5 becomes 2.
		if(automode && gmscript.isauto) delete_time /= 2;
		// カウントを初期化
		count = 0;

		if(this.gameObject.name=="camp")
		{
			if(gmscript.getWintop()!="Dgn" || gmscript.playerData.placeData[0]==3)Destroy(this.gameObject);//宝石タイトル用に変更
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Destroys on frame delete_time+2: with 3, count climbs to 4, then the next frame
		// destroys.
		if(delete_time!=0 && count > delete_time){
			Destroy(this.gameObject);
			count=0;
		}else count++;
	}
}
