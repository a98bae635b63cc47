/*
 * Shows a dialog with a question and up to three buttons, no, okay and yes, and acts on the
 * answer. show_popup takes an object array of the question followed by the three labels; an empty
 * label hides its button. popup_yes closes the dialog and then picks its action by looking for
 * phrases in the question text, so the question wording and these checks must match.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// Окно: текст и кнопки нет, ок, да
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
		// Only the okay button is shown.
		show_popup (new object[] { "Log in to upload levels", string.Empty, "okay", string.Empty });
	}

	public void popup_yes () {
		popup_close ();
		// This deletes the level file and its .jpg preview, then sends del_level.
		if (question.Contains ("remove this level")) {
			File.Delete (Application.persistentDataPath + "/levels/" + GB.LevelName);
			File.Delete (Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg");
			SendMessage ("del_level");
		}
		if (question.Contains ("overwrite level")) {
			// The new name comes from the keyboard's active field, with spaces turned into
			// underscores.
			string dir = Application.persistentDataPath + "/levels/", to = GetComponent<Keyboard17> ().active_field.text.Replace (" ", "_");
			if (to == GB.LevelName) return; // тот же файл: не удалять
			foreach (string e in new[] { "", ".jpg" }) {
				// The target file is deleted first. A rename then moves the current file, and any
				// other action copies it.
				File.Delete (dir + to + e);
				if (File.Exists (dir + GB.LevelName + e)) {
					if (GB.keyboard_tip == "rename level") File.Move (dir + GB.LevelName + e, dir + to + e);
					else File.Copy (dir + GB.LevelName + e, dir + to + e);
				}
			}
			// From here on, GB.LevelName refers to the new name.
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
