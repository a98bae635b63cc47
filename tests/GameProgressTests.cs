// The game's progress: missions and coins, checkpoints and lives, the finish and records, the menus, ratings,
// leaderboards, ads, subtitles and skipping a cut-scene.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using DrawRider2.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameProgressTests {
	/// <summary>
	/// A 2w × 2 rectangle centred at (x, y).
	/// </summary>
	static objects_prop Obj(int n, string t, float x, float y, float w = 1f) => new objects_prop {
		t = t, n = n, g = 3, f = 50, c = new Vector4(.3f, .3f, .3f, 1f), s = Vector2.one, p = new Vector3(x, y),
		v = new[] { new Vector3(-w, -1), new Vector3(w, -1), new Vector3(w, 1), new Vector3(-w, 1) }.Select(p => new RageSplinePoint { point = p }).ToArray()
	};
	static SaveBestClass Best(string dir, string level) => TestHost.Unpack(Path.Combine(dir, "best", level), new SaveBestClass());
	// ground 1, trigger areas 10+k (one switch each); missions: [0] 30 s (2 coins), [1] two boxes (5 coins)
	static SaveClass Level(params switch_prop[] sw) {
		var s = new SaveClass { player = new Vector2(0, -1), bike = new Vector2(0, -1), fin = new Vector2(18, -1), light = "0.7" };
		s.obj.Add(Obj(1, "p", 0, -3, 20));
		for (int k = 0; k < sw.Length; k++) {
			// Area k sits at (3k, 5). obj[k + 1] is used because obj[0] is the ground. Switch k
			// gets id 100 + k and triggers on area 10 + k.
			s.obj.Add(Obj(10 + k, "b", 3 * k, 5));
			s.obj[k + 1].o = 1;
			sw[k].o1 = 10 + k;
			sw[k].n = 100 + k;
		}
		s.sw.AddRange(sw);
		s.m.Add(new mission { m = 0, v = 30, c = 2, t = "Fast" });
		s.m.Add(new mission { m = 1, n = 2, c = 5, t = "Two boxes" });
		return s;
	}
	/// <summary>
	/// A switch with at most one trigger of each kind; target becomes o2.
	/// </summary>
	static switch_prop Sw(mission_trigger mi = null, checkpoint_trigger ch = null, camera_trigger m = null, objects_trigger o = null, int target = 0) {
		var sw = new switch_prop { o2 = target, p = new Vector3(1, 5) };
		if (mi != null) sw.mi.Add(mi);
		if (ch != null) sw.ch.Add(ch);
		if (m != null) sw.m.Add(m);
		if (o != null) sw.o.Add(o);
		return sw;
	}
	// a community level as downloaded from the list (GB.LoadLevel), played by GB.Login
	static void Community(SaveClass lev, string name = "Prog", string author = "maker") {
		Host.Start();
		(GB.LevelMenu, GB.Perehod, GB.LevelName, GB.LevUser) = ("community", "community", name, author);
		// The level arrives as packed bytes, the way a download would hand them over.
		GB.LoadLevel = TestHost.Pack(lev);
		SceneManager.LoadScene("game");
		Host.WaitScene("game");
		Go();
	}
	// story or challenge levels up to this one played before (a best time on each, unless given), then the level from the menu
	static string Story(string level, string dir = null) {
		dir ??= TestHost.Fresh();
		var best = Directory.CreateDirectory(Path.Combine(dir, "best")).FullName;
		// Order matters. Take(IndexOf + 1) covers every level up to and including the one asked
		// for. An unknown name gives IndexOf −1 and so writes nothing.
		var list = new[] { "Wunomol", "Tualrito", "Homalie", "Yifreno", "Bugforr", "Ulifona", "Loraga", "laborato", "Hometi", "Firstes", "Rotania",
			"Sawjup", "Bigst", "Slabox", "Kiballax", "Rampeano", "Elevaluma", "Errora", "Racacol", "Vedroto", "Spiko", "Monary", "Perifu", "Katapi" };
		// Best files already in dir are kept, so a test can give its own best for a level.
		foreach (var l in list.Take(Array.IndexOf(list, level) + 1).Where(l => !File.Exists(Path.Combine(best, l))))
			File.WriteAllBytes(Path.Combine(best, l), TestHost.Pack("{\"b\":100}"));
		Host.Start("game", level);
		Assert.Equal(level, GB.LevelName);
		return dir;
	}
	/// <summary>
	/// Holding right for 30 frames starts the ride.
	/// </summary>
	static void Go() => TestHost.Run("key right down", "frames 30", "key right up");
	static GameObject O(int id) => Draw_my.all_object[id].gameObject;
	static void Touch(GameObject o, string part = "head") {
		// A contact from a player part, the head by default, followed by one frame so the handlers
		// run.
		Contacts2D.Send(Host.Find(part), o, "enter", true);
		Engine.Frame();
	}
	static string Text(string name) => Host.Find(name).GetComponent<Text>().text;
	static string[] Row(GameObject row) => row.GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();
	static Game_start Gs => Camera.main.GetComponent<Game_start>();
	/// <summary>
	/// The third Image in a mission row is its tick, enabled once the mission is done.
	/// </summary>
	static bool Done(int mission) => Gs.mission_obj[mission].GetComponentsInChildren<Image>()[2].enabled;
	/// <summary>
	/// activeInHierarchy, so an object under a hidden parent counts as hidden.
	/// </summary>
	static bool Shown(string name) => Host.Find(name).activeInHierarchy;
	static void NoErrors() => Assert.Empty(Debug.Errors);
	static string Logged(Action act) {
		var output = new StringWriter();
		var stdout = Console.Out;
		Console.SetOut(output);
		// Console output is captured, and restored in finally even if the action throws.
		try { act(); } finally { Console.SetOut(stdout); }
		return output.ToString();
	}
	static DrawRiderServer Server(string dir, ConcurrentQueue<string> requests) {
		var data = Directory.CreateDirectory(Path.Combine(dir, "server")).FullName;
		// The server starts with one level, Prog, rated 0, and one 12.5 s record on it.
		File.WriteAllText(Path.Combine(data, "levels.json"), "[{\"name\":\"Prog\",\"user\":\"maker\",\"like\":0,\"rate\":0}]");
		File.WriteAllText(Path.Combine(data, "records.json"), "[{\"b\":\"dr2_rec_online\",\"l\":\"Prog\",\"n\":\"maker\",\"t\":12.5}]");
		var server = new DrawRiderServer(0, data) { Log = requests.Enqueue };
		server.Start();
		Environment.SetEnvironmentVariable("DR2_SERVER", server.Url);
		return server;
	}

	[Fact]
	public void StartShowsMissionsBestTimeCoinsAndName() {
		var dir = TestHost.Fresh();
		Directory.CreateDirectory(Path.Combine(dir, "best"));
		File.WriteAllBytes(Path.Combine(dir, "best", "Tualrito"), TestHost.Pack("{\"b\":75.5,\"lev_progress\":[{\"m\":0,\"n\":1},{\"m\":1,\"n\":2}]}"));
		PlayerPrefs.SetInt("coin", 12);
		Story("Tualrito", dir);
		// A best of 75.5 s is shown as "01:15:500": 1 min, 15 s, 500 ms.
		Assert.Equal(("Tualrito", "Tualrito", "01:15:500", "12"), (Text("LevelNameText"), Text("LevelNameStart"), Text("BestText"), Text("TextCoin")));
		Assert.Equal(new[] { "Finish in 45 seconds", "00:45:000", "" }, Row(Gs.mission_obj[0]));
		Assert.Equal(new[] { "Find 3 secrets", "2 / 3", "5" }, Row(Gs.mission_obj[1]));
		Assert.True(Done(0));
		Assert.False(Done(1));
		// a level without missions or a best time: best/<level> is made, the missions' title hidden
		dir = TestHost.Fresh();
		var lev = Level();
		lev.m.Clear();
		Community(lev, "My_hill");
		// The underscore in the level name is shown as a space.
		Assert.Equal(("My hill", "00:00.000"), (Text("LevelNameText"), Text("BestText")));
		// A level without a best file gets one made, with all values zero.
		Assert.Equal((0f, 0, 0), (Best(dir, "My_hill").b, Best(dir, "My_hill").all_m, Best(dir, "My_hill").lev_progress.Count));
		Assert.False(Shown("MISSIONS"));
		NoErrors();
	}

	[Fact]
	public void MissionsMarkTheRowAddCoinsAndSaveProgress() {
		var dir = TestHost.Fresh();
		PlayerPrefs.SetInt("coin", 3);
		// Mission 1 needs two areas, so one switch with a count trigger is placed on each.
		Community(Level(Sw(new mission_trigger { n = 1 }), Sw(new mission_trigger { n = 1 })));
		Touch(O(10));
		Assert.Equal("1 of 2", Row(Gs.mission_obj[1])[1]);
		// A partly done mission gives no coins. Finishing it adds its 5 coins: 3 + 5 = 8.
		Assert.Equal(("Two boxes  1 of 2", ""), (Text("MenuMissionCompleteText"), Text("MenuMissionCompleteCoin")));
		Assert.Equal(3, PlayerPrefs.GetInt("coin"));
		Touch(O(11));
		Assert.Equal(("Two boxes  2 of 2", "5", "8"), (Text("MenuMissionCompleteText"), Text("MenuMissionCompleteCoin"), Text("TextCoin")));
		Assert.True(Done(1));
		Assert.Equal(8, PlayerPrefs.GetInt("coin"));
		var best = Best(dir, "Prog");
		Assert.Equal((2, 1, 2), (best.all_m, best.lev_progress[0].m, best.lev_progress[0].n));
		Assert.True(Camera.main.GetComponent<GameUI>().MainAnim.GetCurrentAnimatorStateInfo(0).IsName("mission_complete"));
		// the time mission at the finish
		Touch(Host.Find("Finish"), "rama");
		Assert.True(Done(0));
		Assert.Equal(10, PlayerPrefs.GetInt("coin"));
		Assert.Contains(Best(dir, "Prog").lev_progress, p => p.m == 0 && p.n == 1);
		NoErrors();
	}

	[Fact]
	public void StoryLevelsHoldTheirMissionsAndACheckpoint() {
		// the cut-scenes run without a key; each level's areas complete its count missions, the last one is its checkpoint
		foreach (var level in new[] { "Wunomol", "Tualrito", "Homalie", "Yifreno", "Bugforr", "Ulifona" }) {
			Story(level);
			// Before the start key, only these two levels run at full time scale.
			Assert.Equal(level is "Wunomol" or "Yifreno", Time.timeScale == 1f);
			Go();
			// The keys are copied first, so the touches do not run over the live dictionary.
			foreach (var k in Draw_my.all_object.Keys.Where(k => k >= 10).ToArray()) Touch(O(k));
			Assert.All(Enumerable.Range(0, Gs.SaveJSON.m.Count).Where(i => Gs.SaveJSON.m[i].m == 1), i => Assert.True(Done(i)));
			// The checkpoint saved is the position of the area with the highest id.
			Assert.Equal(Draw_my.all_object.Keys.Max(), Draw_my.all_object.Single(o => o.Value.transform.position == GB.savCheckpoint).Key);
		}
		NoErrors();
	}

	[Fact]
	public void CheckpointRestartsThereKeepingTheTimerAndCostsLivesInTheStory() {
		TestHost.Fresh();
		Community(Level(Sw(ch: new checkpoint_trigger())));
		TestHost.Run("frames 60");
		Touch(O(10));
		// Area 10 is k = 0 in Level, so it sits at (0, 5).
		Assert.Equal(new Vector3(0, 5, 0), GB.savCheckpoint);
		string time = Text("Times");
		TestHost.Run("click RestartB");
		Host.WaitScene("game");
		Assert.Equal(new Vector3(0, 5, 0), Host.Find("player").transform.position);
		// Restarting at a checkpoint keeps the timer, and on a community level no life is lost.
		Assert.Equal(time, Text("Times"));
		Assert.Equal(3, GB.life);
		// story: each restart at a checkpoint costs a life; none left: LifeMenu, and the rewarded restart (no ad comes) gives three
		Story("Wunomol");
		Go();
		Touch(O(10));
		// The story level starts with 3 lives; each restart costs one, and the fourth restart
		// takes it to −1 and opens LifeMenu.
		foreach (var life in new[] { "2", "1", "0" }) {
			TestHost.Run("click RestartB");
			Host.WaitScene("game");
			Assert.Equal(life, Text("LifeText"));
		}
		TestHost.Run("click RestartB", "frames 5");
		Assert.True(Shown("LifeMenu"));
		Assert.Equal(-1, GB.life);
		Assert.Contains("Appodeal.show(128): no ad", Logged(() => TestHost.Run("click RestartAdsB")));
		Host.WaitScene("game");
		Assert.Equal((3, new Vector3(22, -1, 0)), (GB.life, Host.Find("player").transform.position));
		NoErrors();
	}

	[Fact]
	public void FinishWritesTheBestTimeUploadsTheRecordAndShowsTheTable() {
		var dir = TestHost.Fresh();
		var requests = new ConcurrentQueue<string>();
		using var server = Server(dir, requests);
		try {
			// logged in: a finish trigger; the new best goes up and the table around the player comes back
			GB.Login = "emily";
			Community(Level(Sw(m: new camera_trigger { v = new Vector3(0, 0, -1), e = 1 })));
			Touch(O(10));
			float best = Best(dir, "Prog").b;
			Assert.True(best > 0);
			Assert.Equal(Text("Times"), Text("TimesEnd"));
			// Only a new best is sent, together with its time and the online board name.
			Assert.Contains(requests, r => r.StartsWith("GET /dr2/add_time.php?l=Prog&n=emily&t=" + best + "&b=dr2_rec_online -> 200 true"));
			TestHost.Run("frames 10");
			// Each leaderboard row carries an Outline. The player ranks above the 12.5 s record
			// already stored, and a third row shows "--:".
			var rows = Host.Find("Leaderbords_fin_menu").GetComponentsInChildren<Outline>().Select(o => Row(o.gameObject)).ToArray();
			Assert.Equal(new[] { "1:", Text("TimesEnd"), "emily" }, rows[0]);
			Assert.Equal(new[] { "2:", "00:12:500", "maker" }, rows[1]);
			Assert.Equal("--:", rows[2][0]);
			// The player's own row is coloured gold.
			Assert.Equal(new Color32(253, 198, 1, 255), (Color32)Host.Find("Leaderbords_fin_menu").GetComponentsInChildren<Text>()[2].color);
			Assert.False(Shown("RestartB") || Shown("Pause"));
			// slower: no new best, nothing sent; not logged in: the table without a name
			GB.Login = null;
			// The 130 frames let the finish menu appear. Holding right for 120 frames gives a
			// slower run.
			TestHost.Run("frames 130", "click RestartF");
			Host.WaitScene("game");
			TestHost.Run("key right down", "frames 120");
			requests.Clear();
			Touch(Host.Find("Finish"), "rama");
			TestHost.Run("frames 10");
			Assert.Equal(best, Best(dir, "Prog").b);
			// Substring(9, 32) skips "GET /dr2/" (9 characters) and keeps
			// "get_table_online.php?l=Prog&n=&b" (32), so this checks that only the table was
			// asked for, with an empty name.
			Assert.Equal(new[] { "get_table_online.php?l=Prog&n=&b" }, requests.Select(r => r.Substring(9, 32)));
		} finally { Environment.SetEnvironmentVariable("DR2_SERVER", null); }
		NoErrors();
	}

	[Fact]
	public void StoryEndingsAndChallengeMedals() {
		// Wunomol: the cut-scene's end records it (1 s) and goes back to the story list after the logo
		var dir = Story("Wunomol");
		Assert.True(GB.music[1].isPlaying && GB.music[1].clip.name == "start" && GB.music[0].volume == 0f);
		Go();
		Touch(Host.Find("Finish"), "rama");
		// The cut-scene level records a 1 s best when it ends.
		Assert.Equal(1f, Best(dir, "Wunomol").b);
		Assert.True(Done(0));
		TestHost.Run("frames 150");
		Assert.True(Camera.main.GetComponent<GameUI>().MainAnim.GetCurrentAnimatorStateInfo(0).IsName("backfade"));
		Assert.True(GB.music[1].volume < 0.05f);
		Host.WaitScene("menu");
		Assert.Equal(("BackPlayGame", "playgame"), (GB.Perehod, SelectMenu.showMenu));
		// Ulifona leaves after 7 s; Homalie asks to rate the app
		Story("Ulifona");
		Go();
		Touch(Host.Find("Finish"), "rama");
		TestHost.Run("frames 400");
		Assert.Equal("game", SceneManager.GetActiveScene().name);
		Host.WaitScene("menu");
		dir = Story("Homalie");
		Go();
		Touch(Host.Find("Finish"), "rama");
		Assert.True(Shown("RateMenu"));
		Assert.InRange(Best(dir, "Homalie").b, 0.4f, 0.6f);
		// challenge: all three time missions give the gold medal
		dir = Story("Hometi");
		Go();
		Touch(Host.Find("Finish"), "rama");
		Assert.Equal("PlayChallenge", GB.Perehod);
		Assert.True(Shown("Text_medal_fin") && Shown("Text_medal_finEnd"));
		// All three time missions done give the "n3" medal and three progress entries.
		Assert.Equal("n3", Host.Find("Text_medal_fin").GetComponentInChildren<RawImage>().texture.name);
		Assert.Equal(3, Best(dir, "Hometi").lev_progress.Count);
		NoErrors();
	}

	[Fact]
	public void PauseMenusResumeRestartExitEditAndNextLevel() {
		// story: the pause menu stops the time and the music; resume, restart, exit to the story list
		Story("Tualrito");
		// The story start screen dims music 0, keeps music 2 silent and leaves music 1 stopped.
		Assert.Equal((0.05f, 0f, false), (GB.music[0].volume, GB.music[2].volume, GB.music[1].isPlaying));
		Go();
		TestHost.Run("click Pause");
		Assert.True(Shown("PauseCommunityMenu") && AudioListener.pause);
		Assert.Equal(0f, Time.timeScale);
		TestHost.Run("click ResumeComm");
		Assert.False(Shown("PauseCommunityMenu") || AudioListener.pause);
		Assert.Equal(1f, Time.timeScale);
		TestHost.Run("click Pause", "click RestartComm");
		Host.WaitScene("game");
		Assert.True(Shown("MenuStart"));
		TestHost.Run("click Pause", "click ExitComm");
		Host.WaitScene("menu");
		Assert.Equal(("BackPlayGame", "playgame"), (GB.Perehod, SelectMenu.showMenu));
		// the finish menu's next level; after the last challenge level it goes back to the list
		Story("Tualrito");
		Go();
		Touch(Host.Find("Finish"), "rama");
		// After Tualrito comes Homalie; Katapi is last, so its next button goes back to the
		// challenge list.
		TestHost.Run("frames 130", "click NextPG");
		Host.WaitScene("game");
		Assert.Equal("Homalie", GB.LevelName);
		Story("Katapi");
		Go();
		Touch(Host.Find("Finish"), "rama");
		TestHost.Run("frames 130", "click NextPG");
		Host.WaitScene("menu");
		Assert.Equal(("BackPlayChallenge", "challenge_select"), (GB.Perehod, SelectMenu.showMenu));
		// an own level: Edit (pause) and the finish menu's exit go back to the editor
		var dir = TestHost.Fresh();
		Directory.CreateDirectory(Path.Combine(dir, "levels"));
		File.WriteAllBytes(Path.Combine(dir, "levels", "Hill"), TestHost.Pack(Level()));
		Host.Start("editor", "Hill");
		TestHost.Run("click Button_play");
		Host.WaitScene("game");
		Go();
		TestHost.Run("click Pause");
		Assert.True(Shown("PauseMenu"));
		TestHost.Run("click Edit");
		Host.WaitScene("editor");
		TestHost.Run("click Button_play");
		Host.WaitScene("game");
		Go();
		Touch(Host.Find("Finish"), "rama");
		TestHost.Run("frames 130", "click ExitPG");
		Host.WaitScene("editor");
		Assert.Equal("Hill", GB.LevelName);
		// its author on a community level: remove it? no: stay; yes: back to the community list
		TestHost.Fresh();
		GB.Login = "torraNex"; // a debug build gives the author's menu to this login only
		Community(Level(), author: GB.Login);
		TestHost.Run("click Pause");
		Assert.True(Shown("PauseCommunityMenuLogin"));
		TestHost.Run("click DeleteCommLog");
		Assert.Equal("Are you sure want to remove level from community?", Text("PopupText"));
		TestHost.Run("click PopupNo");
		Assert.False(Shown("Popup"));
		TestHost.Run("click DeleteCommLog", "click PopupYes");
		Host.WaitScene("menu");
		Assert.Equal(("Backcommunity", "community"), (GB.Perehod, SelectMenu.showMenu));
		NoErrors();
	}

	[Fact]
	public void RateALevelSeeTheLeaderboardAndRateTheApp() {
		var dir = TestHost.Fresh();
		var requests = new ConcurrentQueue<string>();
		using var server = Server(dir, requests);
		try {
			GB.Login = "emily";
			Community(Level());
			Touch(Host.Find("Finish"), "rama");
			TestHost.Run("frames 130", "click LeaderboardF", "frames 10");
			var rows = Host.Find("records").GetComponentsInChildren<Outline>().Select(o => Row(o.gameObject)).ToArray();
			Assert.Equal(new[] { "1:", Text("TimesEnd"), "emily" }, rows[0]);
			Assert.Equal(new[] { "2:", "00:12:500", "maker" }, rows[1]);
			// Empty places are filled with dashes.
			Assert.Equal(new[] { "3", "----:----:-----", "----------------" }, rows[2]);
			TestHost.Run("click LeaderboardF");
			Assert.False(Shown("Leaderbords_menu"));
			// four stars, saved on leaving: best/<level> "l" and add_rate.php
			TestHost.Run("click Star4");
			// The chosen star is enlarged to 1.2.
			Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), Host.Find("Star4").transform.localScale);
			TestHost.Run("click ExitF", "frames 10");
			// The rating is saved only on leaving: into best/<level> as "l", and to the server.
			Assert.Equal(4, Best(dir, "Prog").l);
			Assert.Contains("GET /dr2/add_rate.php?n=Prog&r=4 -> 200 true", requests);
			Assert.Contains("\"rate\": 4", File.ReadAllText(Path.Combine(dir, "server", "levels.json")));
			// next time the finish shows that rating and takes no other
			Host.WaitScene("menu");
			Community(Level());
			Touch(Host.Find("Finish"), "rama");
			TestHost.Run("frames 130", "click Star2");
			// Once a level is rated, the stars ignore a new choice.
			Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), Host.Find("Star4").transform.localScale);
			Assert.Equal(Vector3.one, Host.Find("Star2").transform.localScale);
		} finally { Environment.SetEnvironmentVariable("DR2_SERVER", null); }
		// the app: rate it (the store link) or not; either way it is not asked again
		foreach (var button in new[] { "RateB", "CancelRateB" }) {
			Story("Homalie");
			Go();
			Touch(Host.Find("Finish"), "rama");
			string log = Logged(() => TestHost.Run("click " + button));
			Assert.Equal(button == "RateB", log.Contains("OpenURL: market://details?id=com.Melvavel.drawrider2plus"));
			// Either button sets "rate" to 1, so the app is not asked to be rated again.
			Assert.Equal(1, PlayerPrefs.GetInt("rate"));
			Assert.False(Shown("RateMenu"));
			Assert.True(Camera.main.GetComponent<GameUI>().MainAnim.GetCurrentAnimatorStateInfo(0).IsName("Fmenu"));
		}
		NoErrors();
	}

	[Fact]
	public void AdsGoTheWayWithoutAnAd() {
		Story("Tualrito");
		Go();
		// Set so that ten frames later ads_timer reaches 1.
		GBgame.ads_add = 17990;
		TestHost.Run("frames 10");
		Assert.Equal(1, GBgame.ads_timer);
		// death shows a banner; the restart asks for the interstitial (none comes) and the count starts again
		string log = Logged(() => TestHost.Run("send player Push \"head -1500 0\"", "frames 2"));
		Assert.True(Shown("Dead"));
		Assert.Contains("Appodeal.show(8): no ad", log);
		Assert.Contains("Appodeal.show(131): no ad", Logged(() => TestHost.Run("click RestartDead")));
		Host.WaitScene("game");
		// The restart resets the timer to 0 and picks a new ads_add between 1 and 100.
		Assert.Equal(0, GBgame.ads_timer);
		Assert.InRange(GBgame.ads_add, 1, 100);
		NoErrors();
	}

	[Fact]
	public void SubtitlesAndSkippingACutScene() {
		TestHost.Fresh();
		var lev = Level(Sw(o: new objects_trigger { d = 1 }, target: 7), Sw(o: new objects_trigger { d = 2 }, target: 7));
		// Switch 100 shows text 7 as a subtitle, and switch 101 hides it. a = 2 gives a right
		// alignment, and the text in the world stays hidden.
		lev.tex.Add(new text_prop { t = "Hello there", n = 7, p = new Vector3(0, 4), c = new Vector4(1, 0, 0, 1), l = 20, a = 2, b = 1 });
		Community(lev);
		Touch(O(10));
		var sub = Host.Find("SubtitlesText").GetComponent<Text>();
		Assert.Equal((true, "Hello there", TextAnchor.MiddleRight, Color.red), (Shown("Subtitles"), sub.text, sub.alignment, sub.color));
		Assert.False(O(7).GetComponentInChildren<TextMesh>(true).gameObject.activeSelf);
		Touch(O(11));
		Assert.False(Shown("Subtitles"));
		// Wunomol: space skips it (recorded as done, back to the list after 2 s)
		var dir = Story("Wunomol");
		TestHost.Run("key space down", "key space up");
		Assert.Equal(1f, Best(dir, "Wunomol").b);
		TestHost.Run("frames 100");
		Host.WaitScene("menu");
		// holding a finger for 3 s skips it; letting go before does not
		Story("Wunomol");
		TestHost.Run("key right down", "key right up", "down 600 400");
		Assert.Equal((true, "Hold finger on the screen to skip"), (Shown("MenuStartPlayVideo"), Text("Text")));
		// Letting go after 60 frames cancels the skip; a second hold is then needed.
		TestHost.Run("frames 60", "up", "frames 200", "down 600 400", "frames 170");
		Assert.Equal("game", SceneManager.GetActiveScene().name);
		TestHost.Run("frames 20");
		Assert.True(Camera.main.GetComponent<GameUI>().MainAnim.GetCurrentAnimatorStateInfo(0).IsName("backfade"));
		Host.WaitScene("menu");
		NoErrors();
	}
}
