/*
 * Sends Finish_level to the main camera the first time a player-tagged collider enters this
 * trigger while GB.dead is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Concurrent;


public class FinishCollision : MonoBehaviour{
	public bool one;
	/// <summary>
	/// Static, so once any finish zone fires, every instance ignores further entries while it stays
	/// true.
	/// </summary>
	public static bool fin;

	void OnTriggerEnter2D(Collider2D coll)
	{
		// The tag test uses Contains, so any tag including "player" counts.
		if (!fin)
			if (!GB.dead)
				if (coll.gameObject.tag.Contains("player") == true)
					if (!one) 
					{
						Camera.main.SendMessage ("Finish_level");
						fin = true;
						one = true;
					}
	}


}

internal static class GBgame{

	public static List<GameObject> add_blood = new List<GameObject>();

	public static int index_add=1;
	public static int index_blood=0;

	public static int ads_timer = 0;
	public static int ads_add = 0;

	public static bool load_level = false;
	public static bool StartGame = false;
	public static bool StartAds = false;
}
