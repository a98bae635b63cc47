// The menu's login, register, logout, options, character screen,
// rider poses and the designer's context-menu tools, run through the menu scene against the stand-in server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DrawRider2.Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuAccountTests : IDisposable {
	/// <summary>
	/// C is the path prefix of the character screen's item buttons, joined with a section and an
	/// index such as "wheel/2". Zoe is a single account record; the refused-registration test
	/// compares accounts.json with it afterwards to show that the file was never rewritten.
	/// </summary>
	const string C = "Canvas/CustomizeMenu/", Zoe = "{\"zoe\":{\"m\":\"z@x.co\",\"p\":\"secret\",\"t\":0}}";
	/// <summary>
	/// Serve sets this and Dispose stops it. xUnit makes a new instance for each test and disposes
	/// it afterwards, so no listener outlives its test.
	/// </summary>
	DrawRiderServer server;

	// the stand-in server in the test's data folder (accounts/records files given), DR2_SERVER pointed at it
	string Serve(string dir, string file = null, string json = null) {
		// The server keeps its files in a "server" subfolder of the test folder. An optional file
		// is written before Start, so it is in place before the first request.
		var data = Directory.CreateDirectory(Path.Combine(dir, "server")).FullName;
		if (file != null) File.WriteAllText(Path.Combine(data, file), json);
		server = new DrawRiderServer(0, data);
		server.Start();
		// Pointing DR2_SERVER at this server's Url sends the menu's requests here. Dispose clears
		// the variable again, so a later test without a server cannot reach a stopped one.
		Environment.SetEnvironmentVariable("DR2_SERVER", server.Url);
		return data;
	}

	public void Dispose() {
		server?.Stop();
		Environment.SetEnvironmentVariable("DR2_SERVER", null);
	}

	// picks the field, then presses the on-screen keys
	static void Type(string field, string text) {
		// Each character becomes a click on the key labelled with its upper-case form, so "ab"
		// clicks "A" and then "B". Symbols such as '@' and '.' are clicked as they are.
		TestHost.Run("click Select" + field);
		TestHost.Run(text.Select(ch => "click \"" + char.ToUpperInvariant(ch) + "\"").ToArray());
	}

	/// <summary>
	/// This reads the Text of a found object and is used for labels and popup messages alike.
	/// </summary>
	static string Shown(string name) => Host.Find(name).GetComponent<Text>().text;
	static string Settings(string dir) => File.ReadAllText(Path.Combine(dir, "settings"));

	[Fact]
	public void RegisterThenLogInAgainstTheServer() {
		var dir = TestHost.Fresh();
		var data = Serve(dir);
		var asked = new List<string>();
		// Every request the server logs is collected, so the check at the end can look through all
		// of them.
		server.Log = asked.Add;
		Host.Start();
		TestHost.Run("click CreateAccount", "click News");
		Type("Name", "zoe");
		Type("Mail", "z@x.co");
		Type("Password", "secret");
		Type("Confirm", "secret");
		// Three frames give the menu time to send the registration and handle the reply before
		// anything is checked.
		TestHost.Run("click OK", "frames 3");
		// The pattern allows whitespace and line breaks between fields, so indented output from
		// the server still matches. The new record is stored with t at 1, while the Zoe record
		// holds 0.
		Assert.Matches("\"zoe\": {\\s*\"m\": \"z@x.co\",\\s*\"p\": \"secret\",\\s*\"t\": 1", File.ReadAllText(Path.Combine(data, "accounts.json")));
		Assert.Equal("zoe", GB.Login);
		Assert.Equal("zoe", Shown("Welcome"));
		// On success the on-screen keyboard closes and the name goes into the settings file, so
		// the login is kept for the next start.
		Assert.False(Host.Find("Keyboard").activeSelf);
		Assert.Contains("\"login\":\"zoe\"", Settings(dir));
		Assert.DoesNotContain(asked, r => r.Contains("secret") || r.Contains("z@x.co")); // in the form, not in the address
		Assert.DoesNotContain(Debug.Errors, e => e.Contains("Exception"));
	}

	[Fact]
	public void RegisterRefusesBadInputAndATakenName() {
		var data = Serve(TestHost.Fresh(), "accounts.json", Zoe);
		Host.Start();
		TestHost.Run("click CreateAccount");
		// Each row breaks one rule: a two-letter name, a mail without '@', a mismatched
		// confirmation, and finally a valid form whose name already exists in accounts.json. The
		// popup is dismissed after each row, so the next attempt starts from the same screen.
		foreach (var (name, mail, pass, again, popup) in new[] {
			("zo", "z@x.co", "secret", "secret", "The Username must contain more than two characters"),
			("bob", "bx.co", "secret", "secret", "The email address is invalid"),
			("bob", "b@x.co", "secret", "secrets", "The passwords do not match"),
			("zoe", "b@x.co", "secret", "secret", "This Username is already taken") }) {
			// "set" writes the fields directly instead of pressing keys, which keeps the loop
			// short.
			TestHost.Run("set Name " + name, "set Mail " + mail, "set Password " + pass, "set Confirm " + again, "click OK", "frames 3");
			Assert.Equal(popup, Shown("PopupText"));
			TestHost.Run("click PopupOkay");
		}
		Assert.Equal(Zoe, File.ReadAllText(Path.Combine(data, "accounts.json")));
		Assert.False(Host.Find("Welcome").activeSelf);
	}

	[Fact]
	public void LogInShowsTheNameAndKeepsIt() {
		var dir = TestHost.Fresh();
		Serve(dir, "accounts.json", Zoe);
		Host.Start();
		TestHost.Run("click LoginButton");
		Type("Name", "zoe");
		// On the login screen the second field, Mail, receives the password.
		Type("Mail", "secret");
		TestHost.Run("click OK", "frames 3");
		Assert.Equal("zoe", Shown("Welcome"));
		Assert.True(Host.Find("Logout").activeInHierarchy);
		// A successful login hides both entry buttons and leaves the camera blur off.
		Assert.False(Host.Find("LoginButton").activeSelf || Host.Find("CreateAccount").activeSelf);
		Assert.False(Camera.main.GetComponent<RapidBlurEffect>().enabled);
		Assert.Contains("\"login\":\"zoe\"", Settings(dir));
	}

	[Fact]
	public void LogInRefusalsShowTheirPopups() {
		var data = Serve(TestHost.Fresh(), "accounts.json", Zoe);
		var url = server.Url;
		Host.Start();
		TestHost.Run("click LoginButton", "set Name zoe", "set Mail wrong");
		// The server's version file is rewritten before every attempt, and each attempt uses the
		// same wrong password. With "16" the credentials are refused. With "17" the update message
		// is shown instead of the login error. An address that cannot be reached gives the
		// communication error.
		foreach (var (version, at, popup) in new[] {
			("16", url, "Invalid Login. Try again..."),
			("17", url, "You will not be able to use the online features, please update the game"),
			("17", "http://127.0.0.1:1", "There was a problem communicating with servers. Try again later") }) {
			File.WriteAllText(Path.Combine(data, "version"), version);
			Environment.SetEnvironmentVariable("DR2_SERVER", at);
			TestHost.Run("click OK", "frames 3");
			Assert.Equal(popup, Shown("PopupText"));
			TestHost.Run("click PopupOkay");
		}
		Assert.False(Host.Find("Welcome").activeSelf);
	}

	[Fact]
	public void LogOutClearsTheLoginAndSavesIt() {
		var dir = TestHost.Fresh();
		// A saved login and password are present but no server is started, so logout has to work
		// offline and rewrite the file with an empty login.
		File.WriteAllText(Path.Combine(dir, "settings"), "{\"login\":\"zoe\",\"password\":\"secret\"}");
		GB.Login = "zoe";
		Host.Start();
		// The Name field is filled first so the test can see that logout empties it.
		TestHost.Run("set Name zoe", "click Logout");
		Assert.Equal("", GB.Login);
		Assert.Equal("", Host.Find("Name").GetComponent<InputField>().text);
		Assert.True(Host.Find("LoginButton").activeSelf && !Host.Find("Welcome").activeSelf);
		Assert.Contains("\"login\":\"\"", Settings(dir));
	}

	[Fact]
	public void OptionsKeepSoundMusicBloodAndScreen() {
		TestHost.Fresh();
		Host.Start();
		TestHost.Run("click Options", "click Sounds", "click Music", "click Blood", "set Resolution 0", "set Quality 1", "click Fullscreen");
		// Reading each key with a default of -1 tells a missing key apart from one stored as 0.
		// Resolution and full must really be stored as 0.
		Assert.Equal(new[] { 1, 1, 1, 0, 1, 0 }, new[] { "sound_off", "music_off", "blood_off", "resolution", "UnityGraphicsQuality", "full" }.Select(k => PlayerPrefs.GetInt(k, -1)));
		// Turning music off silences the third music source completely. The next click restores
		// 0.1, the same volume a fresh start shows.
		Assert.Equal((1, 1, 1, 0f), (GB.sound_off, GB.music_off, GB.blood_off, GB.music[2].volume));
		Assert.Equal((800, 1, false), (Screen.width, QualitySettings.GetQualityLevel(), Screen.fullScreen));
		TestHost.Run("click Music");
		Assert.Equal((0, 0.1f), (PlayerPrefs.GetInt("music_off"), GB.music[2].volume));
	}

	[Fact]
	public void CharacterScreenSelectsAndBuysItems() {
		TestHost.Fresh();
		// 120 coins is enough for skin 2 but not for wheel 3, as the purchases below show.
		PlayerPrefs.SetInt("coin", 120);
		Host.Start();
		TestHost.Run("click Character");
		Assert.Equal("120", Shown("coin"));
		// Opening the screen writes no accessory keys; only clicking an item saves it.
		Assert.False(PlayerPrefs.HasKey("p1_accessory0") || PlayerPrefs.HasKey("p1_accessory1"));
		var rider = Host.Find("player").GetComponent<hel_contr>();
		// Owned items are chosen by clicking. The pref is stored at once, and the preview rider
		// swaps to the wheel2 sprite and shows the backpack.
		TestHost.Run("click " + C + "wheel/2", "click " + C + "accessory/1");
		Assert.Equal((2, 1), (PlayerPrefs.GetInt("p1_wheel"), PlayerPrefs.GetInt("p1_accessory1")));
		Assert.True(rider.coleso_per.GetComponent<SpriteRenderer>().sprite.name == "wheel2" && rider.backpack.activeSelf);
		// A "closed" child marks an item that is not owned yet. Clicking it opens the Buy panel
		// and the lock instead of equipping the item.
		TestHost.Run("click " + C + "wheel/3/closed");
		Assert.True(Host.Find("Buy").activeSelf && Host.Find("Lock").activeSelf);
		TestHost.Run("click BuyButton");
		Assert.True(Host.Find("ShowNoMoney").activeSelf);
		// Skin 2 costs 100 here: 120 − 100 leaves the 20 checked below. The purchase is appended
		// to the "customize" string, the skin is equipped and its closed marker is destroyed.
		TestHost.Run("click NoMoneyOk", "click " + C + "skin/2/closed", "click BuyButton", "click BuyYes");
		Assert.Equal((20, "skin 2/", 2, 2), (PlayerPrefs.GetInt("coin"), PlayerPrefs.GetString("customize"), PlayerPrefs.GetInt("p1_skin"), GB.frame));
		Assert.Equal("20", Shown("coin"));
		Assert.Null(GameObject.Find(C + "skin/2/closed"));
		// With DR2Free set, a frame item is answered with the store popup and no p1_frame key is
		// saved.
		GB.DR2Free = 1;
		TestHost.Run("click " + C + "frame/3");
		Assert.Equal("This item is only available in Draw Rider 2 Plus, go to the store?", Shown("PopupText"));
		Assert.False(PlayerPrefs.HasKey("p1_frame"));
	}

	[Fact]
	public void ChosenSkinShowsOnThePreviewAndTheGamesRider() {
		TestHost.Fresh();
		Host.Start();
		TestHost.Run("click Character", "click " + C + "skin/1");
		// The preview head uses the skin-1 mesh. The game scene must then dress its rider the same
		// way: every skin_frame part, inactive ones included, is named "skin1/" plus the part's
		// name.
		Assert.Equal("skin1/s_head", Host.Find("s_head").GetComponent<Anima2D.SpriteMeshInstance>().spriteMesh.name);
		Host.Start("game", "Wunomol");
		Assert.All(Host.Find("player").GetComponentsInChildren<skin_frame>(true), s => Assert.Equal("skin1/" + s.name, s.GetComponent<Anima2D.SpriteMeshInstance>().spriteMesh.name));
	}

	[Fact]
	public void SwitchingRiderAppliesTheSavedPose() {
		TestHost.Fresh();
		PlayerPrefs.SetInt("p1_accessory1", 1);
		Host.Start();
		Assert.False(PlayerPrefs.HasKey("p1_accessory0")); // the worn accessory is kept under its own key at start
		// POSE picks the stored pose resource the second rider takes; with 2 that is p1_pos_2.
		GB.POSE = 2;
		// The first letter is an escape because the object's name uses that character rather than
		// a Latin c, so a plain path would not find the button.
		TestHost.Run("click Character", "click " + C + "\u0441haracter/1");
		var pose = JsonUtility.FromJson<SavePosPl>(Resources.Load<TextAsset>("p1_pos_2").text);
		var bones = Host.Find("player2").GetComponentsInChildren<Anima2D.Bone2D>(true);
		// Bones and stored positions and rotations are matched by index, which relies on the bones
		// coming back in the order the pose was saved. The bone's name serves as the failure
		// message.
		for (int i = 0; i < bones.Length; i++)
			Assert.True(bones[i].transform.localPosition == pose.pos[i] && bones[i].transform.localRotation == pose.rot[i], bones[i].name);
		Assert.True(Host.Find("player2").activeSelf && !Host.Find("player").activeSelf);
		// The skin section disappears while the second rider is shown and comes back with the
		// first.
		Assert.Null(GameObject.Find(C + "skin"));
		TestHost.Run("click " + C + "\u0441haracter/0");
		Assert.True(GameObject.Find(C + "skin") != null && Host.Find("player").activeSelf);
		// PlayerOff hides whichever rider is active.
		TestHost.Run("send \"Main Camera\" PlayerOff");
		Assert.False(Host.Find("player").activeSelf || Host.Find("player2").activeSelf);
	}

	[Fact]
	public void DesignersContextMenuTools() {
		var dir = TestHost.Fresh();
		Directory.CreateDirectory(Path.Combine(dir, "levels"));
		// Hill.jpg sits beside the two level files to show that GetLevels lists only levels, not
		// their images.
		foreach (var f in new[] { "Hill", "Hill.jpg", "Dune" }) File.WriteAllText(Path.Combine(dir, "levels", f), "");
		// One online record of 65.25 seconds, later shown as "01:05:250": one minute, five seconds
		// and 250 milliseconds.
		Serve(dir, "records.json", "[{\"b\":\"dr2_rec_online\",\"l\":\"Wunomol\",\"n\":\"zoe\",\"t\":65.25}]");
		var log = new List<string>();
		// The handler collects log messages while the tools run. It is removed before the asserts
		// so later tests do not write into this list.
		Application.LogCallback keep = (m, s, t) => log.Add(m);
		Application.logMessageReceived += keep;
		Host.Start();
		Host.Find("Menu").GetComponent<SelectLevel>().AllCoin = 77;
		// sel_coin stores the menu's AllCoin of 77 as coin_all. UpdateLogout places Logout
		// relative to the width of the welcome text. GetLevels fills TestLev's list. One of these
		// messages logs the coin totals.
		TestHost.Run("send Customize GetMoney", "send Menu sel_coin", "send Menu UpdateLogout", "send TestLev GetLevels");
		Application.logMessageReceived -= keep;
		Assert.Contains(log, l => l.StartsWith("ALL COIN ") && l.EndsWith("   SHOP COIN 550"));
		Assert.Equal(77, PlayerPrefs.GetInt("coin_all"));
		Assert.Equal(Host.Find("Welcome").GetComponent<Text>().preferredWidth - 161, Host.Find("Logout").transform.localPosition.x);
		// Sorting makes the check independent of the order the folder is listed in.
		Assert.Equal(new[] { "Dune", "Hill" }, Host.Find("TestLev").GetComponent<LevelName>().l.OrderBy(n => n));
		MenuScene.GoGame("Wunomol");
		// The leaderboard gets two frames to fetch its rows from the server and fill them.
		TestHost.Run("send \"Main Camera\" Leaderboard", "frames 2");
		var rows = Camera.main.GetComponent<GameUI>().Leaderbords_menu.GetComponentsInChildren<Text>();
		// The first row reads the rank, the record's time in minutes, seconds and milliseconds,
		// the name, and one more field.
		Assert.Equal(new[] { "1:", "01:05:250", "zoe", "2" }, rows.Take(4).Select(t => t.text));
	}
}
