/*
 * Drives an on-screen keyboard built from prefab keys, types into whichever InputField is active,
 * and on OK acts on GB.keyboard_tip: logging in, registering, or creating, renaming or duplicating
 * level files under persistentDataPath/levels. The key-creation methods share one counter, count,
 * which indexes both ButtonsName and Buttons, so they must be called in label order. Login and
 * registration post forms through coroutines that wait on WWW and report results by sending
 * messages such as show_popup. Update filters the active field every frame and shows underscores
 * as spaces, while names are saved with underscores.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml.Serialization;
using System.IO;
using System;
using System.Collections.Generic;


public class Keyboard17 : MonoBehaviour {

	public GameObject message;
	/// <summary>
	/// Index of the next key to create, shared by all four CreateButtons methods; Buttons[count]
	/// works only while the list grows by exactly one per call.
	/// </summary>
	private int count;
	/// <summary>
	/// Layout cursor; it starts at (0,0), not at PosStart, and each key is placed at Pos plus
	/// WeightHeight.
	/// </summary>
	private Vector2 Pos;
	public Vector2 PosStart;
	/// <summary>
	/// Key width in x and row height in y, used both as the placement offset and as the step
	/// between keys and rows.
	/// </summary>
	public Vector2 WeightHeight;
	public GameObject KeyboardGroup;
	/// <summary>
	/// Register mode reads [0] username, [1] email, [2] and [3] the password twice; login mode
	/// reads [0] and [1]; ResetField clears four entries.
	/// </summary>
	public InputField[] field;
	public InputField active_field;
	private List<GameObject> Buttons = new List<GameObject> ();
	/// <summary>
	/// Labels in creation order: 0–9 digits, 10–35 letters, 36 SHIFT, 37 DEL, 38 CANCEL, 39 OK, 40
	/// space, 41 @, 42 dot; the creation methods choose behaviour by these indices.
	/// </summary>
	private string[] ButtonsName = new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P", "A", "S", "D", "F", "G", "H", "J", "K", "L", "Z", "X", "C", "V", "B", "N", "M", "SHIFT", "DEL", "CANCEL", "OK", " ", "@", "." };
	/// <summary>
	/// At 0 letters are typed in lower case; ShiftButton cycles it 0, 1, back to 0.
	/// </summary>
	private int ShiftTrue;
	/// <summary>
	/// Static, so every Keyboard17 shares it; it is refilled from the settings file before each
	/// edit.
	/// </summary>
	public static SettingsClass SettingsJSON = new SettingsClass ();

	#region Keyboard

	/// <summary>
	/// Labels are upper case, so letters are lowered unless Shift is on; digits and symbols pass
	/// through ToLower unchanged. Shift stays on after a key press until it is pressed again.
	/// </summary>
	public void EnterText (string textB) {
		if (ShiftTrue == 0) {
			textB = textB.ToLower ();
		}
		active_field.text = active_field.text + textB;
	}

	/// <summary>
	/// Later key presses, DeleteText and the filtering in Update all act on this field.
	/// </summary>
	public void SelectField (InputField fieldNew) {
		active_field = fieldNew;
	}

	public void DeleteText () {
		// Empty text is left alone, since Remove(-1) would throw.
		if (active_field.text.Length != 0) {
			active_field.text = active_field.text.Remove (active_field.text.Length - 1);
		}
	}

	/// <summary>
	/// True if persistentDataPath/levels holds a file without a dot whose name equals the active
	/// field text with spaces turned into underscores; .jpg previews are skipped by the dot test.
	/// Directory.GetFiles throws if the folder does not exist.
	/// </summary>
	private bool GetLevels () {
		bool exists = false;
		foreach (string f in Directory.GetFiles(Application.persistentDataPath + "/levels")) {
			string fileName = Path.GetFileName (f);
			if (!fileName.Contains (".")) {
				if (active_field.text.Replace (" ", "_") == Path.GetFileName (f)) {
					print ("sovpalo");
					exists = true;
				}
			}
		}
		return exists;
	}

	
	/// <summary>
	/// Stores the raw field text, spaces included, unlike OkText, which turns spaces into
	/// underscores.
	/// </summary>
	public void ok_keyboard () {
		GB.LevelName = active_field.text;
		KeyboardGroup.SetActive (false);
	}

	/// <summary>
	/// The body "true" means the login was accepted and "false" that it was rejected; any other
	/// body changes nothing.
	/// </summary>
	IEnumerator name_log (string url, WWWForm form) {
		WWW www = new WWW (url, form);
		yield return www;
		
		if (www.error == null) {
			if (www.text == "true") {
				KeyboardGroup.SetActive (false);
				// The accepted login is copied into the shared settings before SaveSetting is
				// requested on the message object.
				SettingsJSON.login = GB.Login;
				message.SendMessage ("LoginButton_show");
				message.SendMessage ("SaveSetting");
			}
			if (www.text == "false") {
				// Clearing these means a later LoginStart fills the fields with empty text.
				GB.Login = string.Empty;
				GB.password = string.Empty;
				print ("Log false");
				message.SendMessage ("show_popup", new object[] {
					"Invalid Login. Try again...",
					string.Empty,
					"okay",
					string.Empty
				});
			}
											
			
		}
		else {
			// A request error is split by reachability: no network gets its own popup, and
			// anything else gets a generic server popup with the error logged.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				Debug.Log ("Error. Check internet connection!");
				message.SendMessage ("show_popup", new object[] {
					"No Internet connection :(",
					string.Empty,
					"okay",
					string.Empty
				});
			}
			else {
				message.SendMessage ("show_popup", new object[] {
					"There was a problem communicating with servers. Try again later",
					string.Empty,
					"okay",
					string.Empty
				});
				Debug.Log ("ERROR: " + www.error);
			}
		}
	}
			

	WWWForm LoginForm (string n, string p) { // имя и пароль — в теле запроса, не в адресе
		WWWForm form = new WWWForm ();
		// OkText adds m, the email, and t, the toggle as 0 or 1, to this same form for
		// registration.
		form.AddField ("n", n);
		form.AddField ("p", p);
		return form;
	}

	/// <summary>
	/// The registration reply reads the other way round from login: "false" means the name was
	/// accepted and "true" means it is taken.
	/// </summary>
	IEnumerator name_reg (string url, WWWForm form) {
		WWW www = new WWW (url, form);
		yield return www;

		if (www.error == null) {
			Debug.Log ("text: " + www.text);
			if (www.text == "false") {
				print ("Reg ok");
				// The new account is logged in at once through name_log; the credentials are
				// stored raw but sent with spaces turned into underscores.
				GB.Login = field [0].text;
				GB.password = field [2].text;
				string login = System.Text.RegularExpressions.Regex.Replace (field [0].text, " ", "_");
				string password = System.Text.RegularExpressions.Regex.Replace (field [2].text, " ", "_");
				StartCoroutine (name_log ("https://gameserver.example/dr2/login.php", LoginForm (login, password)));
			}
			if (www.text == "true") {
				print ("Reg false");
				// These popups, like those in OkText, go to components on this object rather than
				// to message, so a show_popup receiver must be attached here.
				SendMessage ("show_popup", new object[] {
					"This Username is already taken",
					string.Empty,
					"okay",
					string.Empty
				});
			}
		}
		else {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				Debug.Log ("Error. Check internet connection!");
				SendMessage ("show_popup", new object[] {
					"No Internet connection :(",
					string.Empty,
					"okay",
					string.Empty
				});
			}
			else {
				SendMessage ("show_popup", new object[] {
					"There was a problem communicating with servers. Try again later",
					string.Empty,
					"okay",
					string.Empty
				});
				Debug.Log ("ERROR: " + www.error);
			}
		}
	}


	public void ResetField () {
		field [0].text = string.Empty;
		field [1].text = string.Empty;
		field [2].text = string.Empty;
		field [3].text = string.Empty;
	}


	/// <summary>
	/// Fills the first two fields from the stored credentials and starts the version check, which
	/// logs in again if the version passes.
	/// </summary>
	public void LoginStart () {
		field [0].text = GB.Login;
		field [1].text = GB.password;
		string login = System.Text.RegularExpressions.Regex.Replace (GB.Login, " ", "_");
		string password = System.Text.RegularExpressions.Regex.Replace (GB.password, " ", "_");
		StartCoroutine (Getv ("http://gameserver.example/dr2/getv.php?"));	
	}
	
	/// <summary>
	/// The response body must be an integer, because int.Parse throws on anything else.
	/// </summary>
	IEnumerator Getv (string url)
	{
		WWW www = new WWW (url);
		yield return www;
		
		if (www.error == null)
		{
			int version=int.Parse(www.text);
			// Example: a body of "16" goes on to log in, while "17" clears the stored credentials
			// and shows the update popup.
			if(version<=16) {
				string login = System.Text.RegularExpressions.Regex.Replace (GB.Login, " ", "_");
				string password = System.Text.RegularExpressions.Regex.Replace (GB.password, " ", "_");
				StartCoroutine (name_log ("https://gameserver.example/dr2/login.php", LoginForm (login, password)));
			}
			else {
				GB.Login = string.Empty;
				GB.password = string.Empty;
				Debug.Log("You will not be able to use the online features, please update the game");
				message.SendMessage ("show_popup", new object[] {
					"You will not be able to use the online features, please update the game",
					string.Empty,
					"okay",
					string.Empty
				});
			}
		}
		else{
			if(Application.internetReachability == NetworkReachability.NotReachable) {
				Debug.Log ("Error. Check internet connection!");
				message.SendMessage ("show_popup", new object[] {
					"No Internet connection :(",
					string.Empty,
					"okay",
					string.Empty
				});
			} else {
				message.SendMessage ("show_popup", new object[] {
					"There was a problem communicating with servers. Try again later",
					string.Empty,
					"okay",
					string.Empty
				});
				Debug.Log("ERROR: "+ www.error);
			}
		}
	}



	public void OkText () { // нажатие на кноп- Ok  в клаве
		// Each mode is a separate if on one string, so at most one block runs, and an unknown mode
		// does nothing.
		if (GB.keyboard_tip == "login") {
			// In login mode field[1] holds the password; Getv decides whether the login request is
			// sent.
			GB.Login = field [0].text;
			GB.password = field [1].text;
			StartCoroutine (Getv ("http://gameserver.example/dr2/getv.php?"));			
		}
		if (GB.keyboard_tip == "register") {
			// Checks run in order and the first failure shows its popup: username over two
			// characters ("abc" passes, "ab" fails), email over four characters containing @, then
			// both password fields equal and over four characters.
			if (field [0].text.Length > 2) {
				if (field [1].text.Length > 4 && field [1].text.Contains ("@")) {
					if (field [2].text == field [3].text && field [2].text.Length > 4 && field [3].text.Length > 4) {
						// The first Toggle found under KeyboardGroup supplies t, 1 when on and 0
						// when off.
						Toggle SR = KeyboardGroup.GetComponentInChildren<Toggle> ();
						int SRint = 0;
						if (SR.isOn == true) {
							SRint = 1;
						}
						string login = System.Text.RegularExpressions.Regex.Replace (field [0].text, " ", "_");
						string password = System.Text.RegularExpressions.Regex.Replace (field [2].text, " ", "_");
						WWWForm form = LoginForm (login, password);
						form.AddField ("m", field [1].text);
						form.AddField ("t", SRint);
						StartCoroutine (name_reg ("https://gameserver.example/dr2/nick_r.php", form));
					}
					else {
						SendMessage ("show_popup", new object[] {
							"The passwords do not match",
							string.Empty,
							"okay",
							string.Empty
						});
					}
				}
				else {
					SendMessage ("show_popup", new object[] {
						"The email address is invalid",
						string.Empty,
						"okay",
						string.Empty
					});
				}
			}
			else {
				SendMessage ("show_popup", new object[] {
					"The Username must contain more than two characters",
					string.Empty,
					"okay",
					string.Empty
				});
			}
		}

		if (GB.keyboard_tip == "create level") {
			// Length is checked on field[0] while the name is read from active_field; the two are
			// the same while field[0] is selected.
			if (field [0].text.Length > 2) {
				var levelnameFree = GB.LevelName;
				// Spaces become underscores to match how GetLevels and Update treat names.
				GB.LevelName = System.Text.RegularExpressions.Regex.Replace (active_field.text, " ", "_");
				// Invoke finds the method by name after 0.2 seconds, so renaming CancelTextBlur or
				// CancelTextKeyboardGroup breaks these calls without a compile error.
				Invoke ("CancelTextBlur", 0.2f);
				// The settings file must exist; its JSON overwrites only the fields it contains in
				// the shared SettingsJSON.
				string LoadJSONset = File.ReadAllText (Application.persistentDataPath + "/settings");
				JsonUtility.FromJsonOverwrite (LoadJSONset, SettingsJSON);
				// help_editor is a once-only flag: the first level creation sets it to 1, saves
				// the file and sends help_menu, and later ones skip this.
				if (SettingsJSON.help_editor == 0) {
					SettingsJSON.help_editor = 1;
					File.WriteAllText (Application.persistentDataPath + "/settings", JsonUtility.ToJson (SettingsJSON));
					SendMessage ("help_menu");
				}
			}
			else {
				SendMessage ("show_popup", new object[] {
					"The level name must contain more than two characters",
					string.Empty,
					"okay",
					string.Empty
				});
			}
		}
		if (GB.keyboard_tip == "rename level") {
			string newName = System.Text.RegularExpressions.Regex.Replace (active_field.text, " ", "_");
			// With an unchanged name only the popup and close run, because the branches below both
			// need a different name.
			if (newName == GB.LevelName) {
				SendMessage ("show_popup", new object[] {
					"You have not changed the name of the level",
					string.Empty,
					"okay",
					string.Empty
				});
				Invoke ("CancelTextKeyboardGroup", 0.2f);
			}
			// The active field shows spaces, and GetLevels turns them back into underscores before
			// matching.
			bool exists = GetLevels ();
			print ("rename ok" + GB.LevelName + " ff" + exists);
			// A taken name only raises a no/yes popup and closes the keyboard; no file is moved
			// here.
			if (exists == true && newName != GB.LevelName) {
				SendMessage ("show_popup", new object[] {
					"Are you sure want to overwrite level with the same name?",
					"no",
					string.Empty,
					"yes"
				});

				Invoke ("CancelTextKeyboardGroup", 0.2f);
			}

			if (exists == false && newName != GB.LevelName) {
				print ("rename" + exists);
				// Old paths must be built before GB.LevelName changes, since both pairs come from
				// it. Example: renaming a_b to c moves levels/a_b to levels/c, and a_b.jpg to
				// c.jpg if that file exists.
				string or_pach = Application.persistentDataPath + "/levels/" + GB.LevelName;
				string or_pach_img = Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg";
				GB.LevelName = newName;
				string new_pach = Application.persistentDataPath + "/levels/" + GB.LevelName;
				string new_pach_img = Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg";
				File.Move (or_pach, new_pach);
				// The preview image is optional, but the level file must exist or File.Move
				// throws.
				if (File.Exists (or_pach_img)) File.Move (or_pach_img, new_pach_img);
				Invoke ("CancelTextBlur", 0.2f);
			}
		}
		// Same flow as rename, except the files are copied and GB.LevelName then names the new
		// copy.
		if (GB.keyboard_tip == "duplicate level") {
			string plus = System.Text.RegularExpressions.Regex.Replace (active_field.text, " ", "_");
			if (plus == GB.LevelName) {
				SendMessage ("show_popup", new object[] {
					"You have not changed the name of the level",
					string.Empty,
					"okay",
					string.Empty
				});
				Invoke ("CancelTextKeyboardGroup", 0.2f);
			}
			bool exists = GetLevels ();
			if (exists == true && plus != GB.LevelName) {
				SendMessage ("show_popup", new object[] {
					"Are you sure want to overwrite level with the same name?",
					"no",
					string.Empty,
					"yes"
				});

				Invoke ("CancelTextKeyboardGroup", 0.2f);
			}
			if (exists == false && plus != GB.LevelName) {
				print ("duplicate");
				string or_pach = Application.persistentDataPath + "/levels/" + GB.LevelName;
				string or_pach_img = Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg";
				GB.LevelName = plus;
				string new_pach = Application.persistentDataPath + "/levels/" + GB.LevelName;
				string new_pach_img = Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg";
				File.Copy (or_pach, new_pach);
				if (File.Exists (or_pach_img)) File.Copy (or_pach_img, new_pach_img);
				Invoke ("CancelTextBlur", 0.2f);
			}
		}
	}


	/// <summary>
	/// Hides the keyboard only, leaving the blur in place.
	/// </summary>
	private void CancelTextKeyboardGroup () {
		KeyboardGroup.SetActive (false);
	}

	/// <summary>
	/// Hides the keyboard and asks the message object to run Delete_blur.
	/// </summary>
	private void CancelTextBlur () {
		KeyboardGroup.SetActive (false);
		message.SendMessage ("Delete_blur");
	}

	public void CancelText () {// нажатие на кноп- Cancel  в клаве
		// Create level cancels through exit_level on this object; rename, duplicate, register and
		// login close after 0.2 seconds; any other mode leaves the keyboard open.
		if (GB.keyboard_tip == "create level") {
			SendMessage ("exit_level");
		}
		if (GB.keyboard_tip == "rename level" || GB.keyboard_tip == "duplicate level" || GB.keyboard_tip == "register" || GB.keyboard_tip == "login") {
			Invoke ("CancelTextBlur", 0.2f); 
		}
					
	}

	/// <summary>
	/// Counter goes 0 to 1 (red, upper case), then 2, which is reset to 0 (white, lower case).
	/// ColorBlock is a struct, so it is copied, changed and assigned back.
	/// </summary>
	public void ShiftButton (Button sButton) {
		ShiftTrue++;
		if (ShiftTrue == 1) {
			ColorBlock colorsRed = sButton.colors;
			colorsRed.normalColor = new Color32 (255, 0, 0, 255);
			colorsRed.highlightedColor = new Color32 (255, 0, 0, 255);
			sButton.colors = colorsRed;
		}
		if (ShiftTrue == 2) {
			ColorBlock colorsRed = sButton.colors;
			colorsRed.normalColor = new Color32 (255, 255, 255, 255);
			colorsRed.highlightedColor = new Color32 (255, 255, 255, 255);
			sButton.colors = colorsRed;
			ShiftTrue = 0;
		}
	}

	#endregion

	#region CreateButtons

	/// <summary>
	/// Creates the key at ButtonsName[count] from the ButtonKey prefab, places it, wires it to
	/// EnterText and advances Pos; it is meant for indices 0–35.
	/// </summary>
	public void CreateButtons () {
		Buttons.Add (Instantiate (Resources.Load ("Sprites/ButtonKey")) as GameObject);
		RectTransform ActivButton = Buttons [count].GetComponent<RectTransform> ();
		Buttons [count].transform.SetParent (KeyboardGroup.transform); 
		ActivButton.anchoredPosition3D = new Vector3 (Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);
		Buttons [count].transform.localScale = new Vector3 (1, 1, 1);
		Text[] LevelText = Buttons [count].transform.GetComponentsInChildren<Text> ();
		LevelText [0].text = ButtonsName [count];
		Buttons [count].name = LevelText [0].text;
		Button GoButton = Buttons [count].GetComponent<Button> ();
		// The delegate captures LevelText, so it types whatever the label says when clicked.
		GoButton.onClick.AddListener (
			delegate {
				EnterText (LevelText [0].text);
			});
		Pos.x += WeightHeight.x;
		// Row breaks follow the label order: after 9 ("0") the next row starts at PosStart.x,
		// after 19 ("P") half a key in, and after 28 ("L") one and a half keys in. With
		// WeightHeight.x = 100 the rows start at PosStart.x, +50 and +150, plus the 100 added at
		// placement.
		if (count == 9) { //cifri
			Pos.x = PosStart.x;
			Pos.y -= WeightHeight.y;
		}
		if (count == 19) {//top
			Pos.x = PosStart.x + WeightHeight.x * 0.5f;
			Pos.y -= WeightHeight.y;
		}
		if (count == 28) {//sredina
			Pos.x = PosStart.x + WeightHeight.x + WeightHeight.x * 0.5f;
			Pos.y -= WeightHeight.y;
		}
		count++;
	}


	/// <summary>
	/// Handles 36 SHIFT and 37 DEL: each is placed like a letter key, then its x is replaced by a
	/// fixed offset from PosStart.x while y stays on the current row, since Pos.y is not changed.
	/// </summary>
	public void CreateButtons2 () {
		Buttons.Add (Instantiate (Resources.Load ("Sprites/ButtonKey2")) as GameObject);
		RectTransform ActivButton = Buttons [count].GetComponent<RectTransform> ();
		Buttons [count].transform.SetParent (KeyboardGroup.transform); 
		ActivButton.anchoredPosition3D = new Vector3 (Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);
		Buttons [count].transform.localScale = new Vector3 (1, 1, 1);
		Text[] LevelText = Buttons [count].transform.GetComponentsInChildren<Text> ();
		LevelText [0].text = ButtonsName [count];
		Buttons [count].name = LevelText [0].text;
		Button GoButton = Buttons [count].GetComponent<Button> ();
		// This reset only sets where the next key is first placed before its own x override.
		Pos.x = PosStart.x + 9;
		if (count == 36) {// SHIFT
			Pos.x = PosStart.x + WeightHeight.x + 33.5f;
			ActivButton.anchoredPosition3D = new Vector3 (Pos.x, ActivButton.anchoredPosition3D.y, 0);
			GoButton.onClick.AddListener (
				delegate {
					ShiftButton (GoButton);
				});
		}
		if (count == 37) {// DEL
			Pos.x = PosStart.x + 1316.5f;
			ActivButton.anchoredPosition3D = new Vector3 (Pos.x, ActivButton.anchoredPosition3D.y, 0);
			// DEL gets no EnterText listener, only DeleteText.
			GoButton.onClick.AddListener (DeleteText);
		}
		count++;
	}

	/// <summary>
	/// Handles 38 CANCEL, 39 OK and 40 space; space uses the ButtonKey4 prefab and types its " "
	/// label through EnterText.
	/// </summary>
	public void CreateButtons3 () {
		if (count == 40) { 
			Buttons.Add (Instantiate (Resources.Load ("Sprites/ButtonKey4")) as GameObject);
		} else {
			Buttons.Add (Instantiate (Resources.Load ("Sprites/ButtonKey3")) as GameObject);
		}
		RectTransform ActivButton = Buttons [count].GetComponent<RectTransform> ();
		Buttons [count].transform.SetParent (KeyboardGroup.transform); 
		ActivButton.anchoredPosition3D = new Vector3 (Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);
		Buttons [count].transform.localScale = new Vector3 (1, 1, 1);
		Text[] LevelText = Buttons [count].transform.GetComponentsInChildren<Text> ();
		LevelText [0].text = ButtonsName [count];
		Buttons [count].name = LevelText [0].text;
		Button GoButton = Buttons [count].GetComponent<Button> ();
		Pos.x = PosStart.x + 9;
		if (count == 38) {// CANCEL
			Pos.x = PosStart.x + WeightHeight.x + 71.5f;
			ActivButton.anchoredPosition3D = new Vector3 (Pos.x, ActivButton.anchoredPosition3D.y, 0);
			GoButton.onClick.AddListener (CancelText);
		}
		if (count == 39) {// OK
			Pos.x = PosStart.x + 1278.5f;
			ActivButton.anchoredPosition3D = new Vector3 (Pos.x, ActivButton.anchoredPosition3D.y, 0);
			GoButton.onClick.AddListener (OkText);
		}
		if (count == 40) {// пробел
			Pos.x = PosStart.x + 743;
			ActivButton.anchoredPosition3D = new Vector3 (Pos.x, ActivButton.anchoredPosition3D.y, 0);
			GoButton.onClick.AddListener (
				delegate {
					EnterText (LevelText [0].text);
				});
		}
		count++;
	}

	/// <summary>
	/// Handles 41 @ and 42 dot, which type their labels like letter keys but sit at fixed x
	/// offsets.
	/// </summary>
	public void CreateButtons4 () {
		Buttons.Add (Instantiate (Resources.Load ("Sprites/ButtonKey")) as GameObject);
		RectTransform ActivButton = Buttons [count].GetComponent<RectTransform> ();
		Buttons [count].transform.SetParent (KeyboardGroup.transform); 
		ActivButton.anchoredPosition3D = new Vector3 (Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);
		Buttons [count].transform.localScale = new Vector3 (1, 1, 1);
		Text[] LevelText = Buttons [count].transform.GetComponentsInChildren<Text> ();
		LevelText [0].text = ButtonsName [count];
		Buttons [count].name = LevelText [0].text;
		Button GoButton = Buttons [count].GetComponent<Button> ();
		GoButton.onClick.AddListener (
			delegate {
				EnterText (LevelText [0].text);
			});
		Pos.x = PosStart.x + 9;
		if (count == 41) { //@
			Pos.x = PosStart.x + WeightHeight.x + 278;
			ActivButton.anchoredPosition3D = new Vector3 (Pos.x, ActivButton.anchoredPosition3D.y, 0);
		}
		if (count == 42) {// .
			Pos.x = PosStart.x + 1071;
			ActivButton.anchoredPosition3D = new Vector3 (Pos.x, ActivButton.anchoredPosition3D.y, 0);
		}
		count++;
	}

	#endregion
  
	// Use this for initialization
	void Start () {
		// Key presses go to field[0] until SelectField picks another, so field must not be empty.
		active_field = field [0];		
	}


	/// <summary>
	/// Selects the active field and activates it for input.
	/// </summary>
	private void SelKeyboard () {
		active_field.Select ();
		active_field.ActivateInputField ();
	}

	/// <summary>
	/// For rename and duplicate, prefills the active field with the current level name, which
	/// Update then shows with spaces.
	/// </summary>
	public void TipKeyboard () {
		if (GB.keyboard_tip == "rename level" || GB.keyboard_tip == "duplicate level") {
			active_field.text = GB.LevelName;
		}
	}
	


	/// <summary>
	/// A field whose GameObject is named Mail keeps letters, digits, @, dot and underscore; any
	/// other field keeps letters, digits, space and underscore, then shows underscores as spaces.
	/// Example: "my_lvl!" becomes "my lvl", which OkText saves back as my_lvl.
	/// </summary>
	void Update () {
		if (active_field.name == "Mail") {
			active_field.text = System.Text.RegularExpressions.Regex.Replace (active_field.text, "[^a-zA-Z0-9@._]", string.Empty);
		} else {
			active_field.text = System.Text.RegularExpressions.Regex.Replace (active_field.text, "[^a-zA-Z0-9 _]", string.Empty);
			active_field.text = System.Text.RegularExpressions.Regex.Replace (active_field.text, "_", " ");
		}
	}
}
