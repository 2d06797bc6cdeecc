/*
 * Scales its own GUI element to the camera's factor on Awake, then lists each team slot's name, HP
 * and SP in child GUIText objects. The colours come from each member's status values. The list is
 * filled at Start only when the object is named TeamInfo.
 */
using UnityEngine;

public class teaminfoScript : MonoBehaviour {
	private telretia2DScript telretia;
	private gmScript gmscript;

	/// <summary>
	/// setScaling multiplies the current pixel values, so it must run once per object; a second
	/// call would scale them again.
	/// </summary>
	private void Awake() {
		// 背景のサイズ調整
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}


	// Use this for initialization
	void Start () {
		this.telretia  = GameObject.Find( "Main Camera" ).GetComponent<telretia2DScript>();
		this.gmscript  = GameObject.Find( "GameManager" ).GetComponent<gmScript>();
		if( gameObject.name == "TeamInfo" ) {
			updataTeaminfo();
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	// **************************************************
	// チーム情報の更新
	// **************************************************
	public void updataTeaminfo() {
		// Slot i needs children named CharName i, CharHp i and CharSp i. If one is missing,
		// FindChild returns null and .gameObject throws.
		for( int i = 0 ; i < gmscript.playerData.teamData.Length ; i++ ) {
			GameObject textbox = gameObject.transform.FindChild( "CharName" + i ).gameObject;
			if( gmscript.playerData.teamData[i] != null ) {
				bool isAilment = false;
				// Status indices 3 through 24 count as ailments. Any nonzero one turns the name
				// magenta, unless status 1 is also nonzero.
				for( int j = 3 ; j < 25 ; j++ ) {
					if( gmscript.playerData.teamData[i].getStatus( j ) != 0 ) {
						isAilment = true;
						break;
					}
				}
				// Status 1 is checked first for the name, HP and SP, so a nonzero value there
				// always shows red.
				if( gmscript.playerData.teamData[i].getStatus( 1 ) != 0 ) {
					textbox.transform.guiText.color = Color.red;
				}else if ( isAilment == true ) {
					textbox.transform.guiText.color = Color.magenta;
				}else {
					textbox.transform.guiText.color = Color.white;
				}
				textbox.transform.guiText.text  = gmscript.playerData.teamData[i].name[0];
			}else {
				// An empty slot only clears the text. The colour keeps whatever it was last set
				// to.
				textbox.transform.guiText.text  = string.Empty;
			}
			// **********
			textbox = gameObject.transform.FindChild( "CharHp" + i ).gameObject;
			if( gmscript.playerData.teamData[i] != null ) {
				if( gmscript.playerData.teamData[i].getStatus( 1 ) != 0 ) {
					textbox.transform.guiText.color = Color.red;
				}else if( (float)gmscript.playerData.teamData[i].getHp() / (float)gmscript.playerData.teamData[i].getMaxHp() <= 0.25f ) {
					textbox.transform.guiText.color = new Color( 1.0f, 0.7f, 0.7f, 1.0f );
				}else {
					textbox.transform.guiText.color = Color.white;
				}
				textbox.transform.guiText.text  = gmscript.playerData.teamData[i].getHp() + "/" + gmscript.playerData.teamData[i].getMaxHp();
			}else {
				textbox.transform.guiText.text  = string.Empty;
			}
			// **********
			textbox = gameObject.transform.FindChild( "CharSp" + i ).gameObject;
			if( gmscript.playerData.teamData[i] != null ) {
				if( gmscript.playerData.teamData[i].getStatus( 1 ) != 0 ) {
					textbox.transform.guiText.color = Color.red;
				}else {
					textbox.transform.guiText.color = Color.white;
				}
				textbox.transform.guiText.text  = gmscript.playerData.teamData[i].getSp() + "/" + gmscript.playerData.teamData[i].getMaxSp();
			}else {
				textbox.transform.guiText.text  = string.Empty;
			}
		}
	}

}
