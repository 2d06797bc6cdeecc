/*
 * Settings record: version text, sound flag, language, button type, review number.
 */
using UnityEngine;

public class SystemData {

	public string version;
	public bool sound;
	public int language;
	public int buttontype;
	public int review;


}
