using UnityEngine;
using System.IO;
using System.Collections.Generic;


[ExecuteInEditMode]
public class LevelName : MonoBehaviour {
		
	[HideInInspector]
	public List<string> l = new List<string> ();
	[HideInInspector]
	public int indx;

	public int SelectPlayers;
	public string TestLevel;


	[ContextMenu("Обновить уровни")]
		private void GetLevels()
		{
		l.Clear();
		foreach (string f in Directory.GetFiles(Application.persistentDataPath+"/levels"))
		{
		string nn = Path.GetFileName (f);
		print (nn);
		if (!nn.Contains (".")) {
		 string nnn = Path.GetFileName (f);
		 l.Add (nnn);

	
		}
	}
		}


		void Update () {
	}
}
