// The editor's level actions: new level, save, load, photo, test-play, rename, duplicate, delete, upload, exit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from TestHost.Fresh, writes any level files it needs into the levels folder
/// under the persistent data path, then starts the editor scene. It drives the editor through
/// TestHost.Run commands and finally checks the files on disk, the GB state and the scene objects.
/// </summary>
public class EditorLevelTests {
	/// <summary>
	/// Path of a level file. A level's picture sits beside it as the level name plus ".jpg", which
	/// the tests pass in as the name.
	/// </summary>
	static string Lev(string name) => Path.Combine(Application.persistentDataPath, "levels", name);
	/// <summary>
	/// The shared popup's message. The tests read it to tell which refusal or question an action
	/// raised.
	/// </summary>
	static string PopupText => Host.Find("PopupText").GetComponent<Text>().text;

	// Opens the settings menu (its button toggles a counter that the level actions leave as it was).
	static void Settings() {
		// Clicks the settings button at most twice and stops as soon as the menu is active. This
		// works whatever state the previous action left the toggle in, and the assert fails if two
		// clicks were not enough.
		for (int i = 0; i < 2 && !Host.Find("SettingMenu").activeSelf; i++) TestHost.Run("click Button_setting");
		Assert.True(Host.Find("SettingMenu").activeSelf);
	}

	/// <summary>
	/// True while the camera's blur effect is on. Overlays such as help turn it on, and closing
	/// them must turn it off.
	/// </summary>
	static bool Blur => Camera.main.GetComponent<RapidBlurEffect>().enabled;

	// A level with one thing of each kind, written as the game writes it (SaveClass, JsonUtility, LZMAtools).
	static void Write(string name) {
		// The light value is a string in the save, so "0.6" must come back as 0.6f on load even
		// under a comma-decimal culture.
		var save = new SaveClass { player = new Vector2(1, 2), fin = new Vector2(30, 1), light = "0.6", grid = 2, b_col_on = true, start_on = true,
			cam_pos = new Vector3(4, 2, -10), cam_scal = 0.5f };
		// Object 7 is a polygon ("p") centred at (5, 0, 0) with four corners. The switch below
		// targets it through o1 = 7, and the load test finds that switch in the object's SwSpine.
		save.obj.Add(new objects_prop { t = "p", n = 7, g = 4, c = new Vector4(1, 0, 0, 1), s = Vector2.one, p = new Vector3(5, 0, 0),
			v = new[] { new Vector3(-2, -1), new Vector3(2, -1), new Vector3(2, 1), new Vector3(-2, 1) }.Select(p => new RageSplinePoint { point = p }).ToArray() });
		// The ids n = 8, 9 and 10 on the light, text and switch are the keys the tests later use
		// with Draw_my.all_object.
		save.lig.Add(new lights_prop { p = new Vector3(3, 4), c = Vector4.one, w = 3, h = 5, i = 0.8f, n = 8 });
		save.tex.Add(new text_prop { p = new Vector3(-3, 2), c = Vector4.one, t = "12.05.2018", a = 1, s = 5, n = 9 });
		// Switch 10 targets object 7 with a delay of 0.5 and holds one objects_trigger.
		var sw = new switch_prop { p = new Vector3(8, 3), s = 1, c = Vector4.one, o1 = 7, n = 10, d = 0.5f, on = 1 };
		sw.o.Add(new objects_trigger { o = 1 });
		save.sw.Add(sw);
		// A time mission (m = 0) with value 25, which the editor exposes after loading as
		// GB.mission_time.
		save.m.Add(new mission { m = 0, v = 25, t = "Fast", c = 3 });
		// The levels folder may not exist after Fresh, so it is created before the file is
		// written.
		Directory.CreateDirectory(Path.GetDirectoryName(Lev(name)));
		File.WriteAllBytes(Lev(name), TestHost.Pack(save));
	}

	/// <summary>
	/// Unpacks a level the way the game does, so the assertions see exactly what the editor wrote.
	/// </summary>
	static SaveClass Read(string name) => TestHost.Unpack(Lev(name), new SaveClass());

	// Runs the action in a culture that writes "0,6" (the level file must not depend on it).
	static void InGerman(Action a) {
		// The finally block restores the saved culture even when the action throws, so later tests
		// keep their own culture.
		var c = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { a(); } finally { CultureInfo.CurrentCulture = c; }
	}

	[Fact]
	public void NewLevelIsNamedOnTheKeyboard() {
		TestHost.Fresh();
		Host.Start("editor");
		Assert.True(Host.Find("KeyboardGroup").activeSelf);
		// Two letters are refused, because the name needs more than two characters.
		TestHost.Run("click H", "click I", "click OK");
		Assert.Equal("The level name must contain more than two characters", PopupText);
		// DEL twice erases the two letters. SHIFT before and after H makes only that letter upper
		// case, and the space key becomes an underscore, which gives "Hill_top".
		TestHost.Run("click PopupOkay", "click DEL", "click DEL", "click SHIFT", "click H", "click SHIFT", "click I", "click L", "click L",
			"click \" \"", "click T", "click O", "click P", "click OK", "frames 20");
		Assert.Equal("Hill_top", GB.LevelName);
		Assert.False(Host.Find("KeyboardGroup").activeSelf);
		// Starting a new level opens the help panel and records in the settings file that the
		// editor help was shown.
		Assert.True(Host.Find("MenuHelpMobile").activeSelf);
		Assert.Contains("\"help_editor\":1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "settings")));
		TestHost.Run("send MainCamera Save");
		// Saving a new level without edits puts the finish at (10, 1).
		Assert.Equal(new Vector2(10, 1), Read("Hill_top").fin);
		// Any logged error that mentions an exception fails the test, even when every visible
		// result looked right.
		Assert.Empty(Debug.Errors.Where(e => e.Contains("Exception")));
	}

	[Fact]
	public void SaveWritesEveryThingOfTheLevel() {
		TestHost.Fresh();
		Write("Hill");
		InGerman(() => {
			Host.Start("editor", "Hill");
			// GB.Light is changed after loading, so Save must write the current value, 0.25,
			// rather than the 0.6 from the file.
			GB.Light = 0.25f;
			TestHost.Run("send MainCamera Save");
		});
		var s = Read("Hill");
		Assert.Equal(new Vector3(5, 0, 0), s.obj.Single().p);
		Assert.Equal(new Vector3(2, 1), s.obj[0].v[2].point);
		Assert.Equal((8, new Vector3(3, 4), 0.8f), (s.lig.Single().n, s.lig[0].p, s.lig[0].i));
		Assert.Equal("12.05.2018", s.tex.Single().t);
		Assert.Equal((7, 0.5f, 1), (s.sw.Single().o1, s.sw[0].d, s.sw[0].o.Single().o));
		Assert.Equal(("Fast", 25f), (s.m.Single().t, s.m[0].v));
		// Under de-DE the light must still be written as "0.25", with a dot.
		Assert.Equal(("0.25", 2f, true, true), (s.light, s.grid, s.b_col_on, s.start_on));
		Assert.Equal((new Vector2(1, 2), new Vector2(30, 1)), (s.player, s.fin));
	}

	[Fact]
	public void LoadBringsBackEveryThing() {
		TestHost.Fresh();
		Write("Hill");
		InGerman(() => Host.Start("editor", "Hill"));
		// The all_object keys are the ids given in Write: 7 is the ground, 8 the light, 9 the text
		// and 10 the switch.
		var light = Draw_my.all_object[8];
		Assert.Equal(("s", new Vector3(3, 4), 0.8f), (light.name, light.transform.position, light.GetComponent<SFLight>().intensity));
		Assert.Equal("12.05.2018", Draw_my.all_object[9].GetComponentInChildren<TextMesh>().text);
		var sw = Draw_my.all_object[10];
		Assert.Equal(("w", 7, 0.5f), (sw.name, sw.o1, sw.tr_delay));
		// Loading rebuilds the link from switch 10 to object 7 in that object's SwSpine list.
		Assert.Contains(sw, Draw_my.all_object[7].SwSpine);
		Assert.Equal((0.6f, 2f, true, true), (GB.Light, GB.Grid, GB.b_col_on, GB.start_on));
		// With b_col_on set in the file, the Pogoda object stays hidden.
		Assert.False(Host.Find("Pogoda").activeSelf);
		Assert.Equal(25f, GB.mission_time);
		var cam = Camera.main.transform.parent;
		// The camera's parent takes its position from cam_pos and its x scale from cam_scal.
		Assert.Equal((new Vector3(4, 2, -10), 0.5f), (cam.position, cam.localScale.x));
	}

	[Fact]
	public void PhotoWritesThePictureAndShowsIt() {
		TestHost.Fresh();
		Write("Hill");
		Host.Start("editor", "Hill");
		// Sixty frames let the capture and the file write finish before the file is read.
		TestHost.Run("click Button_foto", "frames 60");
		// LoadImage replaces the 2×2 placeholder, so the width and height come from the written
		// JPEG.
		var tex = new Texture2D(2, 2);
		Assert.True(tex.LoadImage(File.ReadAllBytes(Lev("Hill.jpg"))));
		Assert.Equal((640, 360), (tex.width, tex.height));
		Assert.True(Host.Find("MenuPhoto").activeSelf);
		Assert.NotNull(Host.Find("ImagePhoto").GetComponent<Image>().sprite);
		Assert.False(Host.Find("Special").activeSelf);
		TestHost.Run("click Button_BackPhoto");
		Assert.False(Host.Find("MenuPhoto").activeSelf);
		Assert.True(Host.Find("Special").activeSelf && Host.Find("CanvasMenu").activeSelf);
	}

	[Fact]
	public void TestPlayGoesToTheGameAndBack() {
		TestHost.Fresh();
		Write("Hill");
		Host.Start("editor", "Hill");
		// Kept so the test can check that the same object survives the trip to the game scene and
		// back.
		var ground = Draw_my.all_object[7];
		TestHost.Run("click Button_play");
		Host.WaitScene("game");
		Assert.Equal(("GameEditor", true), (GB.Perehod, GBgame.load_level));
		Assert.True(File.Exists(Lev("Hill.jpg")));
		// Unity's overloaded != treats a destroyed object as null, so this checks the ground
		// object is still alive and not merely referenced.
		Assert.True(ground != null);
		TestHost.Run("click Pause", "click Edit");
		Host.WaitScene("editor");
		Assert.Same(ground, Draw_my.all_object[7]);
		// Back in the editor the object is again under the Objects parent at its saved position,
		// with no Rigidbody2D left over from play. Only one Objects parent may exist.
		Assert.True(ground != null && ground.transform.parent.name == "Objects");
		Assert.Equal(new Vector3(5, 0, 0), ground.transform.position);
		Assert.Null(ground.GetComponent<Rigidbody2D>());
		Assert.Single(Engine.All(), g => g.name == "Objects");
		Assert.Empty(Debug.Errors.Where(e => e.Contains("Exception")));
	}

	[Fact]
	public void RenameAndDuplicateMoveAndCopyTheFiles() {
		TestHost.Fresh();
		Write("Hill");
		Write("Big_hill");
		Host.Start("editor", "Hill");
		// The level's bytes before renaming. The moved and copied files must match them byte for
		// byte.
		var bytes = File.ReadAllBytes(Lev("Hill"));
		// rename a level without a picture
		Settings();
		TestHost.Run("click Button_rename");
		Assert.Equal("Hill", Host.Find("LevelNameField").GetComponent<InputField>().text);
		// The space in "Old hill" is stored as an underscore.
		TestHost.Run("set LevelNameField Old hill", "click OK", "frames 20");
		Assert.Equal("Old_hill", GB.LevelName);
		Assert.False(File.Exists(Lev("Hill")));
		Assert.Equal(bytes, File.ReadAllBytes(Lev("Old_hill")));
		Assert.False(Host.Find("KeyboardGroup").activeSelf || Blur);
		// duplicate under the same name: refused
		Settings();
		TestHost.Run("click Button_duplicate", "click OK", "frames 20");
		Assert.Equal("You have not changed the name of the level", PopupText);
		TestHost.Run("click PopupOkay");
		// duplicate onto a taken name with a space: asks, then overwrites (level and picture)
		File.WriteAllBytes(Lev("Old_hill.jpg"), new byte[] { 1 });
		Settings();
		// Big_hill already exists from Write, so OK asks before overwriting it.
		TestHost.Run("click Button_duplicate", "set LevelNameField Big hill", "click OK", "frames 20");
		Assert.Equal("Are you sure want to overwrite level with the same name?", PopupText);
		TestHost.Run("click PopupYes", "frames 20");
		Assert.Equal("Big_hill", GB.LevelName);
		Assert.Equal(bytes, File.ReadAllBytes(Lev("Big_hill")));
		// Duplicating copies rather than moves: the source level stays, and Big_hill gets the
		// picture.
		Assert.True(File.Exists(Lev("Old_hill")) && File.Exists(Lev("Big_hill.jpg")));
		Assert.Empty(Debug.Errors.Where(e => e.Contains("Exception")));
	}

	[Fact]
	public void DeleteLevelRemovesItsFilesAndLeaves() {
		TestHost.Fresh();
		Write("Hill");
		File.WriteAllBytes(Lev("Hill.jpg"), new byte[] { 1 });
		Host.Start("editor", "Hill");
		Settings();
		TestHost.Run("click Button_delete");
		Assert.Equal("Are you sure want to remove this level?", PopupText);
		var ground = Draw_my.all_object[7];
		TestHost.Run("click PopupYes");
		Assert.False(File.Exists(Lev("Hill")) || File.Exists(Lev("Hill.jpg")));
		// Deleting also clears LevelName and sets Perehod, and the menu scene loads next.
		Assert.Equal(("BackGameEditor", null), (GB.Perehod, GB.LevelName));
		Host.WaitScene("menu");
		// Unity's null comparison becomes true once the editor scene is unloaded and the object is
		// destroyed.
		Assert.True(ground == null);
	}

	[Fact]
	public void UploadPostsTheLevelOrSaysWhyNot() {
		// Fresh returns this test's data folder, and the local server keeps its files inside it.
		var dir = TestHost.Fresh();
		Write("Hill");
		// A local server whose Url reaches the game through the DR2_SERVER variable.
		var server = new DrawRider2.Server.DrawRiderServer(0, Path.Combine(dir, "server"));
		server.Start();
		Environment.SetEnvironmentVariable("DR2_SERVER", server.Url);
		try {
			Host.Start("editor", "Hill");
			// An empty login is refused before any request is made.
			GB.Login = "";
			Settings();
			TestHost.Run("click Button_upload", "frames 30");
			Assert.Equal("Log in to upload levels", PopupText);
			GB.Login = "rider one";
			// Taking a photo first writes Hill.jpg, which the upload sends with the level. The 200
			// frames let the picture be written.
			TestHost.Run("click Button_foto", "frames 200");
			Settings();
			TestHost.Run("click Button_upload", "frames 5");
			// The upload dialog's third text shows the login as the author.
			Assert.Equal("rider one", Host.Find("LevelUpload").GetComponentsInChildren<Text>()[2].text);
			TestHost.Run("click OkayUpload", "frames 30");
			Assert.Equal("Level Hill uploaded successfully", PopupText);
			// The server keeps the level under lev and the picture under lev_im, and both must
			// match the local files byte for byte.
			Assert.Equal(File.ReadAllBytes(Lev("Hill")), File.ReadAllBytes(Path.Combine(dir, "server", "lev", "Hill")));
			Assert.Equal(File.ReadAllBytes(Lev("Hill.jpg")), File.ReadAllBytes(Path.Combine(dir, "server", "lev_im", "Hill.jpg")));
			Settings();
			TestHost.Run("click Button_upload", "click OkayUpload", "frames 30");
			// A second upload with the same name is refused by the server.
			Assert.Equal("Error upload, level Hill already exists", PopupText);
			// With the server stopped the request fails, and the game shows its communication
			// error.
			server.Stop();
			Settings();
			TestHost.Run("click Button_upload", "click OkayUpload", "frames 30");
			Assert.Equal("There was a problem communicating with servers. Try again later", PopupText);
		} finally {
			server.Stop();
			Environment.SetEnvironmentVariable("DR2_SERVER", null);
		}
	}

	[Fact]
	public void HelpSettingsBlurAndExit() {
		TestHost.Fresh();
		Write("Hill");
		Host.Start("editor", "Hill");
		TestHost.Run("click Button_help");
		// Opening help also turns on the blur.
		Assert.True(Host.Find("MenuHelpMobile").activeSelf && Blur);
		TestHost.Run("click ButtonClosedHelp");
		Assert.False(Host.Find("MenuHelpMobile").activeSelf || Blur);
		TestHost.Run("click Button_setting");
		Assert.True(Host.Find("SettingMenu").activeSelf);
		TestHost.Run("click Button_setting");
		Assert.False(Host.Find("SettingMenu").activeSelf);
		// The blur is switched on directly, so Delete_blur is tested on its own.
		Camera.main.GetComponent<RapidBlurEffect>().enabled = true;
		TestHost.Run("send MainCamera Delete_blur");
		Assert.False(Blur);
		var ground = Draw_my.all_object[7];
		// Exit behaves like delete: LevelName is cleared, the menu loads and the level's objects
		// are destroyed.
		TestHost.Run("click Button_exit");
		Assert.Equal(("BackGameEditor", null), (GB.Perehod, GB.LevelName));
		Host.WaitScene("menu");
		Assert.True(ground == null);
	}
}
