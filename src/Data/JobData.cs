/*
 * A plain data holder for one job: an id, string arrays and integer values, with no behaviour.
 */
using UnityEngine;

public class JobData {

	// ID
	public string id;
	public string[] name;

	public int str;
	public int vit;
	public int itl;
	public int dex;
	public int spr;
	public int lvdif;
	public string[] comment1;
	public string[] comment2;
}
