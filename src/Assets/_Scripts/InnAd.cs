/*
 * When the main camera's component reports a touch on this object, sets the manager's isCommand
 * flag and deactivates the parent object.
 */
using UnityEngine;

public class InnAd : MonoBehaviour
{
	
	telretia2DScript telretia;
	gmScript gmscript;

	void Start()
	{
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
	}
	
	void Update()
	{
		if(telretia.getTouchDown(this.gameObject))
		{
			gmscript.isCommand=true;
			this.gameObject.transform.parent.gameObject.SetActive(false);
		}
	}
}
