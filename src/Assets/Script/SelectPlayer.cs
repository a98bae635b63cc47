/*
 * Restores a saved pose onto one player rig. LoadPos reads the JSON resource named from GB.PLAYER
 * and GB.POSE into SavePosPl, copies entry i of its arrays onto bone i of the chosen rig, then
 * activates that rig; PlayerOff deactivates every player.
 */
using UnityEngine;
using System;

[Serializable]
public class SavePosPl
{
    public Vector3[] pos;
    public Vector3[] sc;
    public Quaternion[] rot;
}
public class SelectPlayer : MonoBehaviour {    

    public GameObject[] Players;
    public int SelectPlayers;
    string NamePos;
    SavePosPl SaveJSONpos = new SavePosPl();

    public void LoadPos()
    {
        NamePos = "p" + GB.PLAYER + "_pos_" + GB.POSE;
        TextAsset data = Resources.Load<TextAsset>(NamePos);

        JsonUtility.FromJsonOverwrite(data.text, SaveJSONpos);

        // Inactive bones are included too; each pose array must hold at least one entry per bone
        // found here, in the same order.
        Anima2D.Bone2D[] bone = Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].GetComponentsInChildren<Anima2D.Bone2D>(true);

        for (int i = 0; i < bone.Length; i++)
        {
            bone[i].gameObject.transform.localPosition = SaveJSONpos.pos[i];
            bone[i].gameObject.transform.localScale = SaveJSONpos.sc[i];
            bone[i].gameObject.transform.localRotation = SaveJSONpos.rot[i];
        }
        Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SetActive(true);
    }
    public void PlayerOff()
    {
        foreach (GameObject obj in Players)
        {
            obj.SetActive(false);
        }
    }
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }
}
