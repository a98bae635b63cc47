// The menu — start-up, navigation, the story, challenge, community and own level lists, the missions panel,
// play, the loading canvas, GDPR, background clouds, the debug console and the legacy local list.
using System;
using System.IO;
using System.Linq;
using System.Text;
using DrawRider2.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	/// <summary>
	/// This is a 4×2 JPEG in base64. Its width and height reappear later as proof that a preview
	/// was decoded from a level's jpg.
	/// </summary>
	static readonly string Jpg = Convert.ToBase64String(new Texture2D(4, 2).EncodeToJPG());

	/// <summary>
	/// Writes the best-result file for one level, with one lev_p entry per value in ms. The entry
	/// count against allM sets the tile's completion: 2 entries with allM 4 show "50%".
	/// </summary>
	static void Best(string dir, string name, float b, int allM = 0, params int[] ms) {
		var s = new SaveBestClass { b = b, all_m = allM };
		foreach (var m in ms) s.lev_progress.Add(new lev_p { m = m });
		Directory.CreateDirectory(Path.Combine(dir, "best"));
		File.WriteAllBytes(Path.Combine(dir, "best", name), TestHost.Pack(s));
	}
	static GameObject Tile(int i) => Host.Find("L" + i);
	/// <summary>
	/// The lock is a tile's second Image, inactive ones included; the tile counts as locked while
	/// that image is active.
	/// </summary>
	static bool Locked(int i) => Tile(i).GetComponentsInChildren<Image>(true)[1].gameObject.activeSelf;
	static string[] Texts(int i) => Tile(i).GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
	static RawImage[] Raw(int i) => Tile(i).GetComponentsInChildren<RawImage>(true);
	static void NoExceptions() => Assert.DoesNotContain(Debug.Errors, e => e.Contains("Exception"));
	/// <summary>
	/// A tolerance of 0.05 allows for the camera gliding into place over several frames; z stays at
	/// -10.
	/// </summary>
	static void CameraAt(float x, float y) => Assert.True(Vector3.Distance(new Vector3(x, y, -10), Camera.main.transform.position) < 0.05f);

	[Fact]
	public void StartUpMakesFoldersAndRestoresLoginAndSettings() {
		var dir = TestHost.Fresh();
		// Starting in an empty folder must create levels and best, write settings with an empty
		// login and set the menu music to 0.1.
		Host.Start();
		Assert.True(Directory.Exists(Path.Combine(dir, "levels")) && Directory.Exists(Path.Combine(dir, "best")));
		Assert.Contains("\"login\":\"\"", File.ReadAllText(Path.Combine(dir, "settings")));
		Assert.Equal("menu", GB.LevelName);
		Assert.NotNull(GameObject.Find("ObjectsMainMenu"));
		Assert.Equal(0.1f, GB.music[2].volume);

		// Second start in a new folder: the server holds an account that matches the saved login,
		// and the three off flags are set in PlayerPrefs beforehand.
		dir = TestHost.Fresh();
		Directory.CreateDirectory(Path.Combine(dir, "server"));
		File.WriteAllText(Path.Combine(dir, "server", "accounts.json"), "{\"emily\":{\"m\":\"e@x\",\"p\":\"pw\",\"t\":0}}");
		File.WriteAllText(Path.Combine(dir, "settings"), "{\"login\":\"emily\",\"password\":\"pw\",\"help_editor\":1}");
		foreach (var k in new[] { "sound_off", "music_off", "blood_off" }) PlayerPrefs.SetInt(k, 1);
		// "using var" disposes the server when the method ends, after every assert has run.
		using var server = new DrawRiderServer(0, Path.Combine(dir, "server"));
		var requests = new System.Collections.Concurrent.ConcurrentQueue<string>();
		server.Log = requests.Enqueue;
		server.Start();
		// The variable is cleared right after Host.Start, because the login happens during
		// start-up and no later step needs the server.
		Environment.SetEnvironmentVariable("DR2_SERVER", server.Url);
		try {
			Host.Start();
		} finally { Environment.SetEnvironmentVariable("DR2_SERVER", null); }
		Assert.Contains("POST /dr2/login.php -> 200 true", requests); // the name and password in the form, not in the address
		Assert.Equal("emily", GB.Login);
		Assert.True(Host.Find("Welcome").activeSelf);
		Assert.Equal("emily", Host.Find("Welcome").GetComponent<Text>().text);
		Assert.False(Host.Find("LoginButton").activeSelf);
		// The restored flags silence the third music source and leave the Sounds toggle off.
		Assert.Equal((1, 1, 1), (GB.sound_off, GB.music_off, GB.blood_off));
		Assert.Equal(0f, GB.music[2].volume);
		Assert.False(Host.Find("Sounds").GetComponent<Toggle>().isOn);
		NoExceptions();
	}

	[Fact]
	public void MenuButtonsLeadToEachScreenAndBack() {
		TestHost.Fresh();
		Host.Start();
		// Each row holds the button, then the expected SelectMenu.showMenu and GB.LevelMenu.
		// LevelMenu keeps the last list after a Back and changes only when another list opens.
		// Including the click in the compared tuple puts the failing button's name in the message.
		foreach (var (click, menu, level) in new[] { ("PlayGame", "selectmode", "selectmode"), ("Story", "playgame", "playgame"),
			("BackStory", "selectmode", "playgame"), ("Challenge", "challenge_select", "challenge"), ("Back", "selectmode", "challenge"),
			("Community", "community", "community"), ("Back", "selectmode", "community"), ("BackPlayMenu", "main", "community"),
			("Character", "character", "character"), ("BackCharacter", "main", "character"), ("Options", "options", "options"),
			("BackOptions", "main", "options"), ("Editor", "editor", "leveleditor") }) {
			TestHost.Run("click " + click, "frames 5");
			Assert.Equal((click, menu, level), (click, SelectMenu.showMenu, GB.LevelMenu));
		}
		Assert.True(Host.Find("Create").activeSelf);
		// After 60 frames the camera has reached the editor list at (0, -20); Back returns it to
		// the origin.
		TestHost.Run("frames 60");
		CameraAt(0, -20);
		TestHost.Run("click Back", "frames 60");
		CameraAt(0, 0);
		// The Exit button is hidden, yet the Exit message still requests quitting.
		Assert.False(Host.Find("Exit").activeSelf);
		TestHost.Run("send Menu Exit");
		Assert.True(Engine.QuitRequested);
		NoExceptions();
	}

	[Theory]
	[InlineData("BackPlayGame", "playgame", 40, 0)]
	[InlineData("BackPlayChallenge", "challenge", 40, 0)]
	[InlineData("BackGameEditor", "leveleditor", 0, -20)]
	[InlineData("Backcommunity", "community", 60, 0)]
	public void ReturnFromGameOrEditorOpensItsList(string perehod, string list, float x, float y) {
		var dir = TestHost.Fresh();
		Host.Start();
		// Thirteen own levels give the editor list a second page, as the eighteen challenge levels
		// do, so NextScreen has a page to move to.
		for (int i = 0; i < 13; i++) File.WriteAllBytes(Path.Combine(dir, "levels", "Own" + i), new byte[0]);
		TestHost.Run("click PlayGame", "click " + (list == "leveleditor" ? "Editor" : "Challenge"), "frames 20", "send LevelList NextScreen", "click L7", "frames 5");
		// Perehod tells the reloaded menu where the player came from. The story list comes back on
		// page 0, while the challenge and editor lists stay on page 1, where they were left. The
		// community list has no page to check.
		GB.Perehod = perehod;
		Engine.LoadSceneNow("menu");
		TestHost.Run("frames 20");
		Assert.Equal(list, GB.LevelMenu);
		CameraAt(x, y);
		if (list != "community") Assert.Equal(list == "playgame" ? 0 : 1, ScrollSnapRect._currentPage);
		NoExceptions();
	}

	[Fact]
	public void StoryListShowsLocksAndCompletion() {
		var dir = TestHost.Fresh();
		Host.Start();
		// Two entries out of 4 show "50%" on the first tile and open the second level. That makes
		// sav_openlev 2 and leaves tiles 2 to 5 locked.
		Best(dir, "Wunomol", 12.5f, 4, 0, 1);
		TestHost.Run("click PlayGame", "click Story", "frames 20");
		Assert.Equal(new[] { "Wunomol", "Tualrito", "Homalie", "Yifreno", "Bugforr", "Ulifona" }, SelectLevel.LevelName);
		Assert.Equal(new[] { false, false, true, true, true, true }, Enumerable.Range(0, 6).Select(Locked));
		Assert.Equal("50%", Texts(0)[2]);
		// Only the tile with a record shows its fourth raw image.
		Assert.True(Raw(0)[3].gameObject.activeSelf && !Raw(1)[3].gameObject.activeSelf);
		Assert.Equal("Wunomol", Raw(0)[0].texture.name);
		// Opening the list writes a best file for every story level, not only for the one with a
		// record.
		Assert.All(SelectLevel.LevelName, n => Assert.True(File.Exists(Path.Combine(dir, "best", n))));
		Assert.Equal(2, GB.sav_openlev);
		NoExceptions();
	}

	[Fact]
	public void NewlyOpenedLevelPlaysTheUnlockAnimation() {
		var dir = TestHost.Fresh();
		Host.Start();
		TestHost.Run("click PlayGame", "click Story", "frames 20");
		// The record is written after the list was first shown, so on the return from the game
		// level 1 counts as newly opened.
		Best(dir, "Wunomol", 10f);
		GB.Perehod = "BackPlayGame";
		Engine.LoadSceneNow("menu");
		TestHost.Run("frames 20");
		// The unlock plays out over frames: the tile is still locked at first, its lock sprite
		// turns to lock_open, and then the lock disappears. Level 2 stays locked throughout.
		Assert.True(Locked(1));
		TestHost.Run("frames 60");
		Assert.Equal("lock_open", Tile(1).GetComponentsInChildren<Image>(true)[2].sprite.name);
		TestHost.Run("frames 120");
		Assert.False(Locked(1));
		Assert.True(Locked(2));

		// the last level completed: every level open, nothing left to animate
		foreach (var n in SelectLevel.LevelName.ToArray()) Best(dir, n, 10f);
		// With every record present and all six levels open, a reload starts no animation and
		// leaves no tile locked.
		GB.sav_openlev = 6;
		Engine.LoadSceneNow("menu");
		TestHost.Run("frames 200");
		Assert.DoesNotContain(true, Enumerable.Range(0, 6).Select(Locked));
		NoExceptions();
	}

	[Fact]
	public void ChallengeListShowsMissionsLeft() {
		var dir = TestHost.Fresh();
		Host.Start();
		// Three entries with allM 3: the first tile shows the n2 badge, while the second, which
		// has no record, hides it.
		Best(dir, "Loraga", 30f, 3, 0, 1, 5);
		TestHost.Run("click PlayGame", "click Challenge", "frames 20");
		Assert.Equal(18, SelectLevel.LevelName.Count);
		Assert.Equal("Katapi", Texts(17)[0]);
		Assert.Equal("n2", Raw(0)[2].texture.name);
		Assert.False(Raw(1)[2].gameObject.activeSelf);
		Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(Locked));
		NoExceptions();
	}

	[Fact]
	public void MissionsPanelShowsDescriptionOrMissions() {
		TestHost.Fresh();
		Host.Start();
		// A story level opens a description panel with blur behind it. Closing the panel returns
		// to the story list and turns the blur off.
		TestHost.Run("click PlayGame", "click Story", "frames 20", "click L0", "frames 10");
		Assert.Equal(("Wunomol", "DESCRIPTION", "missionStory"), (GB.LevelName, Host.Find("TimeMissionName").GetComponent<Text>().text, SelectMenu.showMenu));
		Assert.StartsWith("Here begins the story of Emily", Host.Find("TextVideo").GetComponent<Text>().text);
		Assert.True(Camera.main.GetComponent<RapidBlurEffect>().enabled);
		TestHost.Run("click ClosedMission", "frames 20");
		Assert.Equal("playgame", SelectMenu.showMenu);
		Assert.False(Camera.main.GetComponent<RapidBlurEffect>().enabled);

		// In the challenge list, clicking L1 leaves the selected level unchanged, while L0 selects
		// the first challenge level and opens its missions.
		TestHost.Run("click Back", "click Challenge", "frames 20", "click L1", "frames 10");
		Assert.Equal("Wunomol", GB.LevelName);
		TestHost.Run("click L0", "frames 10");
		Assert.Equal(("Loraga", "MISSIONS", "mission"), (GB.LevelName, Host.Find("TimeMissionName").GetComponent<Text>().text, SelectMenu.showMenu));
		var missions = Host.Find("Missions").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
		// Each mission time is shown twice, in seconds and as minutes:seconds:milliseconds, so 72
		// s reads "01:12:000". Empty texts are filtered out.
		Assert.Equal(new[] { "Bronze: 72 s", "01:12:000", "Silver: 54 s", "00:54:000", "Gold: 36 s", "00:36:000" }, missions.Where(t => t != ""));
		Assert.Equal("Loraga", Host.Find("StoryLevelImage").GetComponent<Image>().sprite.texture.name);
		NoExceptions();
	}

	[Theory]
	[InlineData("Story", "PlayGame", "Wunomol")]
	[InlineData("Challenge", "PlayChallenge", "Loraga")]
	public void PlayGoesToTheGameThroughTheLoadingCanvas(string list, string perehod, string level) {
		TestHost.Fresh();
		Host.Start();
		// Three frames after the play button the loading canvas is partway through its fade, and
		// GB.Perehod records which list the game was started from.
		TestHost.Run("click PlayGame", "click " + list, "frames 20", "click L0", "frames 10", "click PlayLevelStory", "frames 3");
		Assert.Equal((perehod, level), (GB.Perehod, GB.LevelName));
		var fade = Host.Find("Loading").GetComponent<CanvasGroup>();
		Assert.InRange(fade.alpha, 0.1f, 0.9f);
		Host.WaitScene("game");
		TestHost.Run("frames 20");
		Assert.Equal(level, GB.LevelName);
		// The loading canvas is gone once the game scene has run.
		Assert.Null(GameObject.Find("Loading"));
		NoExceptions();
	}

	[Fact]
	public void CommunityListFromTheServerPagesAndPlays() {
		var dir = TestHost.Fresh();
		var srv = Path.Combine(dir, "server");
		Directory.CreateDirectory(Path.Combine(srv, "lev"));
		Directory.CreateDirectory(Path.Combine(srv, "lev_im"));
		// Thirty levels with i % 3 likes and a rate of i % 3 × 4. Level 29 has 2 likes and a rate
		// of 8, which the tile shows as "4" and "2 votes". Level 27 has no likes, and its rating
		// image is hidden.
		var levels = Enumerable.Range(0, 30).Select(i => new Level { name = "Hill_" + i, user = "rider_" + i, like = i % 3, rate = i % 3 * 4 }).ToList();
		// IncludeFields makes the serializer write public fields as well as properties.
		File.WriteAllText(Path.Combine(srv, "levels.json"), System.Text.Json.JsonSerializer.Serialize(levels, new System.Text.Json.JsonSerializerOptions { IncludeFields = true }));
		foreach (var l in levels) {
			File.WriteAllBytes(Path.Combine(srv, "lev", l.name), Encoding.UTF8.GetBytes("level " + l.name));
			File.WriteAllBytes(Path.Combine(srv, "lev_im", l.name + ".jpg"), Convert.FromBase64String(Jpg));
		}
		using var server = new DrawRiderServer(0, srv);
		server.Start();
		Environment.SetEnvironmentVariable("DR2_SERVER", server.Url);
		try {
			Host.Start();
			TestHost.Run("click PlayGame", "click Community", "frames 20");
			// The first page holds 25 levels, newest first, and underscores in names and authors
			// are shown as spaces.
			Assert.Equal(25, SelectLevel.LevelName.Count);
			Assert.Equal(new[] { "Hill 29", "rider 29" }, Texts(0).Take(2));
			Assert.Equal(new[] { "4", "2 votes" }, Raw(0)[1].GetComponentsInChildren<Text>().Select(t => t.text));
			Assert.Equal("s4", Raw(0)[1].texture.name);
			Assert.False(Raw(2)[1].gameObject.activeSelf);
			// A width of 4 is the test JPEG's, so the preview came from lev_im.
			Assert.Equal(4, Raw(0)[0].material.mainTexture.width);
			// the next page fails once: it loads when the server answers again
			Environment.SetEnvironmentVariable("DR2_SERVER", "http://127.0.0.1:1");
			TestHost.Run("send LevelList NextScreen", "send LevelList NextScreen", "frames 5");
			Environment.SetEnvironmentVariable("DR2_SERVER", server.Url);
			// Once the address points back, 20 frames bring the list to all 30, ending with the
			// oldest level.
			TestHost.Run("frames 20");
			Assert.Equal(30, SelectLevel.LevelName.Count);
			Assert.Equal("Hill 0", Texts(29)[0]);
			// a level added meanwhile: the second visit shows it with its own author
			File.WriteAllBytes(Path.Combine(srv, "lev", "New_one"), Encoding.UTF8.GetBytes("level New_one"));
			// The new level is registered directly through new_lev.php, with its author passed as
			// n, so it heads the list on the next visit.
			new System.Net.Http.HttpClient().GetStringAsync(server.Url + "/dr2/new_lev.php?l=New_one&n=newbie&v=0&s=0").Wait();
			TestHost.Run("click Back", "click Community", "frames 20");
			Assert.Equal(new[] { "New one", "newbie" }, Texts(0).Take(2));
			// a failed download stays in the menu
			Environment.SetEnvironmentVariable("DR2_SERVER", "http://127.0.0.1:1");
			// With the server unreachable the download fails and the menu scene stays active. The
			// second click, with the server back, loads the game.
			TestHost.Run("click L0", "frames 30");
			Assert.Equal("menu", SceneManager.GetActiveScene().name);
			Environment.SetEnvironmentVariable("DR2_SERVER", server.Url);
			TestHost.Run("click L0");
			Host.WaitScene("game");
		} finally { Environment.SetEnvironmentVariable("DR2_SERVER", null); }
		Assert.Equal(("New_one", "newbie", "community"), (GB.LevelName, GB.LevUser, GB.Perehod));
		// LoadLevel holds exactly the bytes stored in the server's lev folder.
		Assert.Equal("level New_one", Encoding.UTF8.GetString(GB.LoadLevel));
	}

	[Fact]
	public void CommunityListWithoutServerStaysEmpty() {
		TestHost.Fresh();
		// DR2_SERVER is not set here, so the list stays empty without raising exceptions.
		Host.Start();
		TestHost.Run("click PlayGame", "click Community", "frames 20");
		Assert.Empty(SelectLevel.LevelName);
		Assert.Equal("community", GB.LevelMenu);
		NoExceptions();
	}

	[Fact]
	public void OwnLevelsListOpensInTheEditorAndCreates() {
		var dir = TestHost.Fresh();
		Host.Start();
		// Files written after start-up still appear, because the list is read when the editor
		// screen opens.
		File.WriteAllBytes(Path.Combine(dir, "levels", "My_Hill"), new byte[0]);
		File.WriteAllBytes(Path.Combine(dir, "levels", "My_Hill.jpg"), Convert.FromBase64String(Jpg));
		TestHost.Run("click Editor", "frames 20");
		Assert.Equal(new[] { "My_Hill" }, SelectLevel.LevelName);
		Assert.Equal("My Hill", Texts(0)[0]);
		// A height of 2 is the test JPEG's, so the preview came from My_Hill.jpg.
		Assert.Equal(2, Raw(0)[0].material.mainTexture.height);
		// Opening a level sets Perehod to GameEditor, which is how a return from the editor lands
		// on this list.
		TestHost.Run("click L0");
		Assert.Equal(("GameEditor", "My_Hill"), (GB.Perehod, GB.LevelName));
		Host.WaitScene("editor");

		TestHost.Fresh();
		Host.Start();
		TestHost.Run("click Editor", "frames 20", "click Create");
		Host.WaitScene("editor");
		// Create opens the editor with no level name set.
		Assert.Null(GB.LevelName);
	}

	[Fact]
	public void GdprPanelAndDriftingClouds() {
		TestHost.Fresh();
		Host.Start();
		// Clouds are found by their clone name among all loaded objects.
		Func<GameObject[]> clouds = () => Engine.All().Where(g => g.name == "Cloud(Clone)").ToArray();
		Assert.Equal(4, clouds().Length);
		// Four clouds exist at start, each drifting left at between 3 and 7 units per second.
		Assert.All(clouds(), c => Assert.InRange(c.GetComponent<Rigidbody2D>().velocity.x, -7f, -3f));
		Assert.False(Host.Find("GDPR").activeSelf);
		// The GDPR panel shows on the PlayGame click while result_gdpr is unset. Once it is set,
		// BackPlayMenu does not bring the panel back, but PrivacyButton opens it.
		TestHost.Run("click PlayGame");
		Assert.True(Host.Find("GDPR").activeSelf);
		TestHost.Run("click GDPRClose");
		Assert.False(Host.Find("GDPR").activeSelf);
		PlayerPrefs.SetInt("result_gdpr", 1);
		TestHost.Run("click BackPlayMenu");
		Assert.False(Host.Find("GDPR").activeSelf);
		TestHost.Run("click PrivacyButton");
		Assert.True(Host.Find("GDPR").activeSelf);
		TestHost.Run("frames 300");
		// Within 300 frames one more cloud appears at x = 100. After 3000 frames in total there
		// are ten, six more than at start.
		Assert.Equal(5, clouds().Length);
		Assert.Equal(100f, clouds()[4].transform.position.x);
		TestHost.Run("frames 2700");
		Assert.Equal(10, clouds().Length);
	}

	[Fact]
	public void ConsoleCommandsSetCoinsAndClearMissions() {
		var dir = TestHost.Fresh();
		Host.Start();
		Best(dir, "Homalie", 5f);
		Best(dir, "menu", 5f);
		TestHost.Run("key f1 down", "key f1 up"); // the tests run the Debug build: a debug build
		Assert.True(Host.Find("PopUp").activeSelf);
		// Commands are entered through the field. coin and coinall set the two totals, "clear
		// mission" with a name deletes that level's best file, and the bare command removes the
		// menu's file as well.
		foreach (var command in new[] { "coin 250", "coinall 900", "clear mission Homalie", "clear mission" }) TestHost.Run("set ifield " + command);
		Assert.Equal((250, 900), (PlayerPrefs.GetInt("coin"), PlayerPrefs.GetInt("coin_all")));
		Assert.False(File.Exists(Path.Combine(dir, "best", "Homalie")) || File.Exists(Path.Combine(dir, "best", "menu")));
		Assert.Contains("Command accepted! Clear Mission Homalie", Host.Find("TextObj").GetComponent<Text>().text);
		// deleteall resets coin to 0, and the field is emptied after the command.
		TestHost.Run("set ifield deleteall");
		Assert.Equal(0, PlayerPrefs.GetInt("coin"));
		Assert.Equal("", Host.Find("ifield").GetComponent<InputField>().text);
	}

	[Fact]
	public void LegacyLocalListPlaysAnOwnLevel() {
		var dir = TestHost.Fresh();
		Host.Start();
		// A bundled level is copied in as an own level named Own_one.
		File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "Homalie.bytes"), Path.Combine(dir, "levels", "Own_one"));
		// LoadLevels fills the older local list directly, without going through the menu screens.
		TestHost.Run("send LocalLevels LoadLevels");
		Assert.Equal("Own_one", Host.Find("LocalList").GetComponentInChildren<Text>().text);
		TestHost.Run("click L0");
		Host.WaitScene("game");
		Assert.Equal("Own_one", GB.LevelName);
		NoExceptions();
	}
}
