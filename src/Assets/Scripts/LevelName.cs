/*
 * Runs in edit mode too; a context-menu command clears l and refills it with the names of files
 * without a dot in persistentDataPath/levels, printing each file name it sees.
 */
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
		string fileName = Path.GetFileName (f);
		print (fileName);
		if (!fileName.Contains (".")) {
		 l.Add (fileName);

	
		}
	}
		}


		void Update () {
	}
}
