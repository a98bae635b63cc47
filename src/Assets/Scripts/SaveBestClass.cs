/*
 * Serializable best-result data: a float, two ints and a list of lev_p entries holding three ints
 * each.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class lev_p{
	public int m;
	public int n;
	public int z;
}

[System.Serializable]
public class SaveBestClass{
	public float b;
	public int l;
	public int all_m;
	public List <lev_p> lev_progress = new List<lev_p>();
}
