using System.IO;
using UnityEngine;
using UnityEngine.UI;

// The popup that the editor, Keyboard17, GameUI and Customize send "show_popup" to: a[0] the message, a[1] the left
// button ("no"), a[2] the middle one ("okay"), a[3] the right one ("yes"); an empty label hides its button.
// "yes" does what the question asks (remove the level, overwrite it on rename/duplicate, go to the store; the game's
// author menu: leave the community level as GameUI.Exit does, the code sends no removal request); closing
// takes the blur off. nologin: the editor's upload without a login.
public class Popup : MonoBehaviour {
	public GameObject PopupPanel;
	public Text PopupText;
	public Button[] PopupButtons = new Button[3];
	string question;

	void show_popup (object[] a) {
		question = (string)a [0];
		PopupText.text = question;
		for (int i = 0; i < 3; i++) {
			PopupButtons [i].gameObject.SetActive (!string.IsNullOrEmpty ((string)a [i + 1]));
			PopupButtons [i].GetComponentInChildren<Text> (true).text = (string)a [i + 1];
		}
		PopupPanel.SetActive (true);
	}

	public void popup_close () {
		PopupPanel.SetActive (false);
		SendMessage ("Delete_blur", SendMessageOptions.DontRequireReceiver);
	}

	void nologin () {
		show_popup (new object[] { "Log in to upload levels", string.Empty, "okay", string.Empty });
	}

	public void popup_yes () {
		popup_close ();
		if (question.Contains ("remove this level")) {
			File.Delete (Application.persistentDataPath + "/levels/" + GB.LevelName);
			File.Delete (Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg");
			SendMessage ("del_level");
		}
		if (question.Contains ("overwrite level")) {
			string dir = Application.persistentDataPath + "/levels/", to = GetComponent<Keyboard17> ().active_field.text.Replace (" ", "_");
			foreach (string e in new[] { "", ".jpg" }) {
				File.Delete (dir + to + e);
				if (File.Exists (dir + GB.LevelName + e)) {
					if (GB.keyboard_tip == "rename level") File.Move (dir + GB.LevelName + e, dir + to + e);
					else File.Copy (dir + GB.LevelName + e, dir + to + e);
				}
			}
			GB.LevelName = to;
		}
		if (question.Contains ("remove level from community")) {
			SendMessage ("Exit");
		}
		if (question.Contains ("go to the store")) {
			Application.OpenURL ("market://details?id=com.Melvavel.drawrider2plus");
		}
	}
}
