// The host's "menu" scene: the objects, scripts, children and names the scripts expect (what the scene file holds in Unity).
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Builds the menu scene from code, and drives the built menu with scripted clicks so that GoEditor
/// and GoGame reach the other scenes.
/// </summary>
public static class MenuScene {
	public static void Build() {
		Root("EventSystem", typeof(EventSystem));
		// The camera carries the rider selector, the blur effect and the day light together, so
		// SelectMenu can treat it as the character object.
		var cam = Root("Main Camera", typeof(Camera), typeof(SelectPlayer), typeof(RapidBlurEffect), typeof(DayLight));
		cam.tag = "MainCamera";
		// CameraMain is copied from this position further down, so it must be set before that
		// copy.
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.GetComponent<RapidBlurEffect>().enabled = false;
		// the riders as in the game (GameScene.Rider); the first is the menu's showcase rider (menu_hel), the second off
		var players = cam.GetComponent<SelectPlayer>().Players = new[] { GameScene.Rider("player", null, null), GameScene.Rider("player2", null, null) };
		// Only the first rider gets menu_hel, and the second is hidden.
		players[0].AddComponent<menu_hel>();
		players[1].SetActive(false);
		Root("ObjectsMenu");
		var weather = Root("Weather", typeof(DigitalRuby.WeatherMaker.WeatherMakerConfigurationScript));
		// There are three AudioSources because GameMusic's Awake stores every AudioSource on this
		// object in GB.music, in the order they were added.
		Root("GameMusic", typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(GameMusic));
		var fon = Root("Fon").AddComponent<addFonMenu>();
		fon.bullet = Engine.BuildAsset(() => Root("Cloud", typeof(Rigidbody2D), typeof(ParticleSystem)));
		B.Wire(fon, fon.transform);

		var canvas = B.UI("Canvas", null, typeof(Animator)).transform;
		// All these scripts share one object, so SendMessage and GetComponent calls between them
		// resolve here. Keyboard17 is added before Settings because Settings' Awake calls
		// GetComponent<Keyboard17>().LoginStart() when a saved login exists.
		var menu = Root("Menu", typeof(AudioSource));
		var sm = menu.AddComponent<SelectMenu>();
		var sl = menu.AddComponent<SelectLevel>();
		var gs = menu.AddComponent<Game_start>();
		var kb = menu.AddComponent<Keyboard17>();
		menu.AddComponent<Settings>();
		sm.MainAnim = canvas.GetComponent<Animator>();
		sm.source = menu.GetComponent<AudioSource>();
		sm.character = cam;
		// This holds the camera's start position (0, 0, -10), which is the main menu's stop.
		sm.CameraMain = cam.transform.position;
		// Each screen is a camera stop at z -10. Story and challenge share one stop, and only the
		// character view moves closer, to z -5.
		sm.CameraPlayGame = new Vector3(20f, 0f, -10f);
		sm.CameraStory = sm.CameraChallenge = new Vector3(40f, 0f, -10f);
		sm.CameraCommunity = new Vector3(60f, 0f, -10f);
		sm.CameraEditor = new Vector3(0f, -20f, -10f);
		sm.CameraOptions = new Vector3(-20f, 0f, -10f);
		sm.CameraCharacter = new Vector3(-14f, -4f, -5f);
		sm.MainMenu = B.UI("MainMenu", canvas);
		sm.PlayMenu = B.UI("PlayMenu", canvas);
		// Each button is named after its string and labelled with it in upper case, so "PlayGame"
		// shows "PLAYGAME". The names here are the ones GoEditor and GoGame click.
		sm.MainButtons = Buttons(sm.MainMenu.transform, "PlayGame", "Character", "Editor", "Options", "Shop");
		sm.PlayButtons = Buttons(sm.PlayMenu.transform, "Story", "Challenge", "Community", "BackPlayMenu");
		// This array is extended below with the mission panel's buttons, so "BackStory" and
		// "PlayLevelStory" both end up in sm.Buttons.
		sm.Buttons = Buttons(canvas, "Back", "BackStory", "BackCharacter", "BackChallenge", "BackOptions", "Create", "Exit");
		sm.HB = B.Text("HB", canvas);
		sm.sel_audio = Resources.Load<AudioClip>("Sounds/sel_audio");
		sm.swype_audio = Resources.Load<AudioClip>("Sounds/swype_audio");
		sm.SelectEditor = B.UI("SelectEditor", canvas, typeof(Animator));
		sm.SelectEditorAnim = sm.SelectEditor.GetComponent<Animator>();
		sm.actButton = B.UI("actButton", canvas);
		sm.actButton.SetActive(false);
		sm.GDPR = B.UI("GDPR", canvas);
		// The close listener is wired before the panel is hidden; the panel is reopened by the
		// Privacy buttons through GDPRShow.
		Listen(B.Button("GDPRClose", sm.GDPR.transform), sm, "GDPRClose");
		sm.GDPR.SetActive(false);
		sm.PrivacyButton = Listen(B.Button("PrivacyButton", canvas), sm, "GDPRShow");
		sm.LoginButton = Listen(B.Button("LoginButton", canvas), sm, "Login_show");
		sm.CreateAccount = Listen(B.Button("CreateAccount", canvas), sm, "Register_show");
		sm.Welcome = B.Text("Welcome", canvas).gameObject;
		// Logout is a child of Welcome, so hiding Welcome on the next line hides it too.
		sm.LogoutB = (RectTransform)Listen(B.Button("Logout", sm.Welcome.transform), sm, "Logout").transform;
		sm.Welcome.SetActive(false);

		// missions panel of a story or challenge level (SelStoryLevel; Game_start.missionLoad fills "Missions")
		var mm = B.UI("MissionMenu", canvas);
		sm.MissionMenu = (RectTransform)mm.transform;
		sm.StoryLevelName = B.Text("StoryLevelName", mm.transform);
		sm.StoryLevelImage = B.UI("StoryLevelImage", mm.transform).AddComponent<Image>();
		sm.StoryLevelBest = B.Text("StoryLevelBest", mm.transform);
		sm.StoryLevelBestText = B.Text("StoryLevelBestText", mm.transform, "BEST").gameObject;
		sm.StoryLevelBestPolos = B.UI("StoryLevelBestPolos", mm.transform, typeof(Image));
		sm.TimeMissionName = B.Text("TimeMissionName", mm.transform);
		sm.TextVideo = B.Text("TextVideo", mm.transform);
		gs.MainMenu = true;
		gs.BestText = sm.StoryLevelBest;
		gs.parMission = B.UI("Missions", mm.transform).transform;
		gs.TextCoin = B.Text("TextCoin", mm.transform);
		gs.Weather = weather;
		gs.Pogoda = Root("Pogoda");
		gs.TestLev = Root("TestLev").AddComponent<LevelName>(); // the designer's level-list tool
		// Concat builds a new array, so the field has to be reassigned for the two mission buttons
		// to be kept.
		sm.Buttons = Concat(sm.Buttons, Buttons(mm.transform, "ClosedMission", "PlayLevelStory"));

		var options = B.UI("OptionsMenu", canvas).transform;
		var toggles = new[] { "Sounds", "Music", "Blood" };
		// Sounds, Music and Blood each get a toggle that starts on and carries a label with its
		// own name.
		sm.OptionsButtons = Array.ConvertAll(toggles, n => B.UI(n, options, typeof(Image), typeof(Toggle)));
		foreach (var t in sm.OptionsButtons) { t.GetComponent<Toggle>().isOn = true; B.Text("Label", t.transform, t.name); }
		// This makes OptionsButtons hold four entries in order: Sounds, Music, Blood and then the
		// Privacy button.
		sm.OptionsButtons = Concat(sm.OptionsButtons, new[] { Listen(B.Button("Privacy", options), sm, "GDPRShow") });
		sm.resolutionsDropdown = MakeDropdown("Resolution", options, sm, "SetResolutions");
		sm.graphicsDropdown = MakeDropdown("Quality", options, sm, "SetQuality");
		// Only the quality list is filled here, with six levels from "Very Low" to "Ultra". The
		// resolution dropdown starts empty.
		sm.graphicsDropdown.AddOptions(new System.Collections.Generic.List<string> { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" });
		sm.fullscreenToggle = B.UI("Fullscreen", options, typeof(Image)).AddComponent<Toggle>();
		sm.fullscreenToggle.onValueChanged.AddPersistentListener(sm, "SetFullscreen");

		// the level list (SelectLevel): ScrollSnapRect on content, pages under levs ("Levels")
		var content = B.UI("LevelList", canvas, typeof(ScrollSnapRect));
		((RectTransform)content.transform).sizeDelta = new Vector2(1366f, 768f);
		sl.content = content;
		sl.levs = B.UI("Levels", content.transform);
		// The snap scroller pages through the children of Levels, which is where SelectLevel
		// places its tiles.
		content.GetComponent<ScrollSnapRect>().container = sl.levs.transform;
		sl.EditorNumberLevel = 6;
		sl.EditorNumberRow = 3;
		sl.PosStart = new Vector2(-640f, -40f);
		sl.WeightHeight = new Vector2(320f, 180f);
		var map = B.UI("StoryMap", canvas).transform;
		sl.LevelsStoryLock = new GameObject[6];
		// This makes buttons Story1 to Story6, each labelled "0%", each with a hidden Lock image.
		// LevelsStoryLock[i] belongs to button Story(i+1).
		for (int i = 0; i < 6; i++) {
			sl.LevelsStoryLock[i] = B.UI("Lock", B.Button("Story" + (i + 1), map, "0%").transform, typeof(Image));
			sl.LevelsStoryLock[i].SetActive(false);
		}
		var local = Root("LocalLevels").AddComponent<SelectLevelCommunity>();
		local.content = B.UI("LocalList", canvas);
		local.NumberLevel = 6;
		local.NumberRow = 3;
		// The local list copies the story grid's start and cell size, so both lists lay out alike.
		local.PosStart = sl.PosStart;
		local.WeightHeight = sl.WeightHeight;

		// on-screen keyboard for login and register: fields [0] name, [1] mail (login: password), [2] password, [3] confirm
		var keys = B.UI("Keyboard", canvas);
		// Login and register are the same keyboard panel; only the field meanings in the comment
		// above differ.
		sm.Login = sm.Register = kb.KeyboardGroup = keys;
		kb.message = menu;
		kb.field = Array.ConvertAll(new[] { "Name", "Mail", "Password", "Confirm" }, n => {
			var f = B.UI(n, keys.transform, typeof(Image)).AddComponent<InputField>();
			f.textComponent = B.Text("Text", f.transform);
			// Each field gets a Select button that passes the field itself to SelectField.
			Listen(B.Button("Select" + n, f.transform), kb, "SelectField", f);
			return f;
		});
		B.UI("News", keys.transform, typeof(Image), typeof(Toggle));
		kb.PosStart = new Vector2(-660f, 0f);
		kb.WeightHeight = new Vector2(120f, 100f);
		B.Keys(kb);
		// Name is the first active field, so code that reads active_field.text, such as
		// Popup.popup_yes, never finds it null.
		kb.active_field = kb.field[0];
		// The keyboard is hidden only after its fields and keys are built.
		keys.SetActive(false);

		Customize(canvas, menu);
		// the popup that Keyboard17, SelectMenu and Customize send show_popup to (buttons no, okay, yes)
		B.Popup(menu, canvas);
		var console = Root("Console").AddComponent<ErrorHandlePopUp>();
		console.PopUp = B.UI("PopUp", canvas);
		console.TextObj = B.Text("TextObj", console.PopUp.transform);
		console.ifield = B.UI("ifield", console.PopUp.transform, typeof(Image)).AddComponent<InputField>();
		console.ifield.onEndEdit.AddPersistentListener(console, "SetText", console.ifield); // the field's end-edit event
		// The error popup starts hidden once its field listener is in place.
		console.PopUp.SetActive(false);
		sm.black_fon = B.UI("black_fon", canvas, typeof(Image));
		B.Wire(sm, canvas);
		B.Wire(kb, canvas);
		B.Wire(sl, canvas);
	}

	// The character screen (Customize): groups named by category (GridLayoutGroup + ContentSizeFitter), items named by
	// number with a label; a locked item has a "closed" button whose Text "Coin" is the price.
	static void Customize(Transform canvas, GameObject menu) {
		var cu = Root("Customize").AddComponent<Customize>();
		cu.UIMAN = menu;
		cu.CustomizeMenu = B.UI("CustomizeMenu", canvas);
		// Each tuple holds a group name, its handler, its first item number, its item count and
		// the number of its locked item. For "wheel" (1, 3, 3) this makes items 1, 2 and 3, and
		// item 3 gets a closed button priced 3 × 50 = 150. A locked number outside the item range,
		// such as accessory's 0 or -1, adds no closed button.
		var groups = new (string name, string handler, int first, int count, int locked)[] {
			("skin", "SelSkin", 0, 3, 2), ("frame", "SelFrame", 1, 3, 2), ("wheel", "SelWheel", 1, 3, 3), ("sprocket", "SelSprocket", 1, 2, 2),
			("pedals", "SelPedals", 1, 2, 2), ("accessory", "SelAccessory", 1, 1, 0), ("\u0441haracter", "SelCharacter", 0, 2, -1) };
		foreach (var g in groups) {
			var gr = B.UI(g.name, cu.CustomizeMenu.transform, typeof(GridLayoutGroup), typeof(ContentSizeFitter)).transform;
			for (int n = g.first; n < g.first + g.count; n++) {
				// Items are named by their number and labelled with the group name and number,
				// such as "wheel 2".
				var item = B.Button(n.ToString(), gr, g.name + " " + n);
				Listen(item, cu, g.handler, n);
				// Accessory items are tinted grey.
				if (g.name == "accessory") item.GetComponent<Image>().color = new Color(0.6698113f, 0.6698113f, 0.6698113f, 1f);
				// Only frame 3 gets the DR2Plus marker component.
				if (g.name == "frame" && n == 3) item.gameObject.AddComponent<DR2Plus>();
				if (n != g.locked) continue;
				var closed = B.UI("closed", item.transform, typeof(Image)).AddComponent<Button>();
				B.Text("Coin", closed.transform, (n * 50).ToString());
				// The closed button calls the same handler with the same number as the item
				// beneath it.
				Listen(closed, cu, g.handler, n);
			}
		}
		cu.coin = B.Text("coin", canvas);
		cu.Buy = B.UI("Buy", canvas);
		// ShowBuy takes true to open the buy step. BuyNo and NoMoneyOk pass false to close it.
		Listen(B.Button("BuyButton", cu.Buy.transform), cu, "ShowBuy", true);
		cu.ShowPopup = B.UI("ShowPopup", canvas);
		Listen(B.Button("BuyYes", cu.ShowPopup.transform), cu, "PartBuy");
		Listen(B.Button("BuyNo", cu.ShowPopup.transform), cu, "ShowBuy", false);
		cu.ShowNoMoney = B.UI("ShowNoMoney", canvas);
		Listen(B.Button("NoMoneyOk", cu.ShowNoMoney.transform), cu, "ShowBuy", false);
		cu.Lock = B.UI("Lock", canvas, typeof(Image));
		// The four purchase panels start hidden once their buttons are wired.
		foreach (var p in new[] { cu.Buy, cu.ShowPopup, cu.ShowNoMoney, cu.Lock }) p.SetActive(false);
		B.Wire(cu, canvas);
	}

	static Button[] Buttons(Transform parent, params string[] names) => Array.ConvertAll(names, n => B.Button(n, parent, n.ToUpperInvariant(), n));
	/// <summary>
	/// This returns a new array holding a's items followed by b's, and leaves both inputs
	/// unchanged; lengths 7 and 2 give 9.
	/// </summary>
	static T[] Concat<T>(T[] a, T[] b) { var r = new T[a.Length + b.Length]; a.CopyTo(r, 0); b.CopyTo(r, a.Length); return r; }
	/// <summary>
	/// This creates a parentless root object with the given component types.
	/// </summary>
	static GameObject Root(string name, params Type[] components) => B.Obj(name, (Transform)null, components);
	/// <summary>
	/// A null arg selects the listener without an argument, so null can't be passed as a real
	/// argument. Values such as false or 0 are still passed. The button's GameObject is returned so
	/// the call can be stored directly in a field.
	/// </summary>
	static GameObject Listen(Button b, UnityEngine.Object target, string method, object arg = null) {
		if (arg == null) b.onClick.AddPersistentListener(target, method); else b.onClick.AddPersistentListener(target, method, arg);
		return b.gameObject;
	}
	static Dropdown MakeDropdown(string name, Transform parent, UnityEngine.Object target, string method) {
		var d = B.UI(name, parent, typeof(Image)).AddComponent<Dropdown>();
		d.captionText = B.Text("Label", d.transform);
		d.onValueChanged.AddPersistentListener(target, method);
		return d;
	}

	/// <summary>
	/// Empty or null host answers are not printed.
	/// </summary>
	static void Say(string answer) { if (!string.IsNullOrEmpty(answer)) Console.WriteLine(answer); }
	// Clicks the tile of this level in the list that is shown (tiles are named L<index>).
	static bool Tile(string level) {
		// The tile name L<i> uses the level's index in SelectLevel.LevelName, so the list must
		// already show the wanted section.
		int i = SelectLevel.LevelName.IndexOf(level);
		if (i < 0) { Say("no level " + level + " in the list"); return false; }
		Say(Host.Run("click L" + i));
		return true;
	}

	/// Goes from the menu to the editor the way the menu's own handlers do (Create, or an own level's tile).
	public static void GoEditor(string level) {
		Say(Host.Run("click Editor"));
		// The editor's list is given ten frames to appear before the next click.
		Engine.Frames(10);
		// A null level starts a new one through Create. A level that isn't listed returns before
		// waiting for the editor scene.
		if (level == null) Say(Host.Run("click Create"));
		else if (!Tile(level)) return;
		Host.WaitScene("editor");
	}

	/// Goes from the menu to the game the way the menu's own handlers do (a story level's Play).
	public static void GoGame(string level) {
		Say(Host.Run("click PlayGame"));
		Say(Host.Run("click Story"));
		Engine.Frames(10);
		// A level missing from the story list is looked for in the challenge list: the code goes
		// back, opens Challenge and lets it load for ten frames.
		if (!SelectLevel.LevelName.Contains(level)) {
			Say(Host.Run("click BackStory"));
			Say(Host.Run("click Challenge"));
			Engine.Frames(10);
		}
		if (!Tile(level)) return;
		Engine.Frames(10);
		// A tile click that didn't select the level is taken as a locked level, and Play is not
		// pressed.
		if (GB.LevelName != level) { Say("level " + level + " is locked"); return; }
		Say(Host.Run("click PlayLevelStory"));
		Host.WaitScene("game");
	}
}
