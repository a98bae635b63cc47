/*
 * Saves and restores a pose of the Anima2D bones under this object as JSON. The context-menu save
 * stores each bone's local position, scale and rotation in parallel arrays at
 * Assets/Resources/<NamePos>.json. LoadPos reads that text asset back through Resources and
 * applies the arrays by index.
 */
using UnityEngine;
using System.IO;
using Anima2D;


[System.Serializable]
public class SavePos {
	public Vector3[] pos;
	public Vector3[] sc;
	public Quaternion[] rot;
}

public class load_pose : MonoBehaviour {

	public string NamePos;
	private SavePos SaveJSONpos = new SavePos ();
	public GameObject velik;

	[ContextMenu("Сохранить позу")]
		private void SavePos()
		{
		SaveJSONpos.pos = null;
		SaveJSONpos.sc = null;
		SaveJSONpos.rot = null;
			Bone2D[] bones = GetComponentsInChildren<Bone2D>(true);
			SaveJSONpos.pos=new Vector3[bones.Length];
			SaveJSONpos.sc=new Vector3[bones.Length];
			SaveJSONpos.rot=new Quaternion[bones.Length];
			for (int i=0;i<bones.Length;i++){
				SaveJSONpos.pos[i]=bones[i].gameObject.transform.localPosition;
				SaveJSONpos.sc[i]=bones[i].gameObject.transform.localScale;
				SaveJSONpos.rot[i]=bones[i].gameObject.transform.localRotation;
			}

		string saveJSON = JsonUtility.ToJson (SaveJSONpos);
		File.WriteAllText (Application.dataPath+"/Resources/"+NamePos+".json", saveJSON);

		}

	[ContextMenu("Загрузить позу")]
	public void LoadPosSel(){
		GB.POSE=0;
		LoadPos (NamePos);
	}

	public void LoadPos(string n_p){
		// Level Homalie with a zero checkpoint always loads p1_pos_1, whatever name is passed in.
		if (GB.LevelName == "Homalie" & GB.savCheckpoint==new Vector3(0,0,0)){
			n_p="p1_pos_1";
		}
		NamePos = n_p;
		TextAsset poseFile = Resources.Load<TextAsset> (NamePos);
		JsonUtility.FromJsonOverwrite (poseFile.text, SaveJSONpos);


		Bone2D[] bones = GetComponentsInChildren<Bone2D>(true);
		// Bones are matched by index, so the hierarchy must hold the same bones in the same order
		// as when saved; fewer saved entries throw.
		for (int i=0;i<bones.Length;i++){
			bones[i].gameObject.transform.localPosition=SaveJSONpos.pos[i];
			bones[i].gameObject.transform.localScale=SaveJSONpos.sc[i];
			bones[i].gameObject.transform.localRotation=SaveJSONpos.rot[i];
		}
	}


	void Start () {
	}
}
