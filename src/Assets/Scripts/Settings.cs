/*
 * On Awake, creates the levels and best folders and loads the settings file into
 * Keyboard17.SettingsJSON. It writes the file from the current values first if the file is
 * missing. When GB holds no login but the file does, it copies the saved login and password into
 * GB and starts a login through Keyboard17 on the same object. SaveSetting writes GB's login and
 * password back to the file.
 */
using System.IO;
using UnityEngine;

// Папки, настройки и вход при старте
public class Settings : MonoBehaviour {

	void Awake () {
		Directory.CreateDirectory (Application.persistentDataPath + "/levels");
		Directory.CreateDirectory (Application.persistentDataPath + "/best");
		if (!File.Exists (Application.persistentDataPath + "/settings")) {
			File.WriteAllText (Application.persistentDataPath + "/settings", JsonUtility.ToJson (Keyboard17.SettingsJSON));
		}
		// FromJsonOverwrite keeps the current value for any field the file lacks.
		JsonUtility.FromJsonOverwrite (File.ReadAllText (Application.persistentDataPath + "/settings"), Keyboard17.SettingsJSON);
		if (string.IsNullOrEmpty (GB.Login) && !string.IsNullOrEmpty (Keyboard17.SettingsJSON.login)) {
			GB.Login = Keyboard17.SettingsJSON.login;
			GB.password = Keyboard17.SettingsJSON.password;
			GetComponent<Keyboard17> ().LoginStart ();
		}
	}

	void SaveSetting () {
		Keyboard17.SettingsJSON.login = GB.Login;
		Keyboard17.SettingsJSON.password = GB.password;
		File.WriteAllText (Application.persistentDataPath + "/settings", JsonUtility.ToJson (Keyboard17.SettingsJSON));
	}
}
