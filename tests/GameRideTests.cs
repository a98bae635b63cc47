// The game scene loads a level and the rider rides it; triggers, falls, dismemberment and death.
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameRideTests {
	static objects_prop Obj(int n, string t, float x, float y, float w = 1f, float h = 1f) => new objects_prop {
		t = t, n = n, g = 3, f = 50, c = new Vector4(.3f, .3f, .3f, 1f), s = Vector2.one, p = new Vector3(x, y),
		v = new[] { new Vector3(-w, -h), new Vector3(w, -h), new Vector3(w, h), new Vector3(-w, h) }.Select(p => new RageSplinePoint { point = p }).ToArray()
	};
	// ground p(1), trigger area b(2), its target c(3), a text (6); the switches link them
	static SaveClass Level(params switch_prop[] sw) {
		// Start positions for player and bike are both (0,-1), and fin is (18,-1); the own-level
		// check expects the Finish object at (18,-1). The light value is the string "0.7", and the
		// community load expects GB.Light to be exactly 0.7f even under a comma-decimal culture.
		var s = new SaveClass { player = new Vector2(0, -1), bike = new Vector2(0, -1), fin = new Vector2(18, -1), light = "0.7", b_col = new Vector3(.2f, .4f, .6f), b_col_on = true };
		// Ids go in the order 1, 2, 3, so obj[1] is object 2. Code that appends more objects
		// relies on this order: the next one added is obj[3], then obj[4].
		s.obj.AddRange(new[] { Obj(1, "p", 0, -3, 20), Obj(2, "b", 5, 0), Obj(3, "c", 8, 0) });
		// This is the same o = 1 that Triggers sets on each of its trigger areas.
		s.obj[1].o = 1;
		// Text id 6 is what O(6) returns; its child TextMesh is expected to read "Hello".
		s.tex.Add(new text_prop { t = "Hello", n = 6, p = new Vector3(2, 3), c = Vector4.one, l = 20, a = 1 });
		s.sw.AddRange(sw);
		// Switches are numbered 100, 101, … in argument order. Object ids used here run from 1 to
		// 46, so they never collide with these.
		for (int i = 0; i < sw.Length; i++) sw[i].n = 100 + i;
		// This is mission index 0. TriggerEffects adds a second entry at index 1 and reads it back
		// through mission_obj[1].
		s.m.Add(new mission { m = 0, v = 30, t = "Fast" });
		return s;
	}
	/// <summary>
	/// The switch sits at (5,0), which is where object 2 is placed. o1 and o2 are the two linked
	/// ids; for example, Sw(2,3) gives area 2 a TriggerAct whose target_obj is object 3.
	/// </summary>
	static switch_prop Sw(int o1, int o2, int a = 0) => new switch_prop { o1 = o1, o2 = o2, a = a, p = new Vector3(5, 0), r = 1, s = 1 };
	// an own level: written to levels/Hill, opened in the editor, test-played with Button_play
	static string Play(SaveClass s) {
		// Each call starts from a fresh directory. The file name Hill matches the level name
		// passed to Host.Start("editor", "Hill").
		var dir = TestHost.Fresh();
		Directory.CreateDirectory(Path.Combine(dir, "levels"));
		File.WriteAllBytes(Path.Combine(dir, "levels", "Hill"), TestHost.Pack(s));
		Host.Start("editor", "Hill");
		// The error log is cleared after the editor has started. NoErrors then sees only what is
		// logged from the play click onward.
		Debug.Errors.Clear();
		TestHost.Run("click Button_play");
		// The asserts that follow read objects from the game scene, so the scene change has to
		// finish first.
		Host.WaitScene("game");
		return dir;
	}
	/// <summary>
	/// Looks up the spawned object by its level id. For example, O(3) is the target that Level
	/// places at (8,0).
	/// </summary>
	static GameObject O(int id) => Draw_my.all_object[id].gameObject;
	static void Touch(string part, GameObject o, bool trigger = true, string phase = "enter") {
		// The phase ("enter", "stay" or "exit") and the trigger flag are passed through unchanged.
		// Trigger areas are touched with trigger = true, while ground and kill objects use false.
		Contacts2D.Send(Host.Find(part), o, phase, trigger);
		// One frame is advanced after each contact so its effects are visible to the next assert.
		Engine.Frame();
	}
	/// <summary>
	/// The active rider is Players[GB.PLAYER]. With p_sel = 1, GB.PLAYER is expected to be 1, so
	/// the second rider is returned.
	/// </summary>
	static hel_contr Rider => Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].GetComponent<hel_contr>();
	/// <summary>
	/// Inactive children are included in the search. First throws if no part has exactly this name.
	/// </summary>
	static GameObject Part(string name) => Rider.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
	/// <summary>
	/// Only errors containing one of these three substrings cause a failure; any other logged error
	/// is ignored.
	/// </summary>
	static void NoErrors() => Assert.Empty(Debug.Errors.Where(e => e.Contains("Exception") || e.Contains("Failed to call") || e.Contains("no receiver")));

	[Fact]
	public void LevelLoadsFromEachSource() {
		// story levels from Resources: Levels/Wunomol, and Levels_m/Tualrito once Wunomol has a best time
		foreach (var name in new[] { "Wunomol", "Tualrito" }) {
			var dir = TestHost.Fresh();
			// best/Wunomol holds {"b":10} in every iteration, because Tualrito is only reachable
			// once Wunomol has a best time.
			File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "best")).FullName, "Wunomol"),
				TestHost.Pack("{\"b\":10}"));
			Host.Start("game", name);
			Assert.Equal(name, GB.LevelName);
			Assert.Equal("p", Draw_my.all_object[1].name);
		}
		// This runs after the loop, so it checks the Finish position of Tualrito, the last level
		// loaded.
		Assert.Equal(new Vector3(40, -1, 0), GameObject.Find("Finish").transform.position);
		Assert.True(Host.Find("player").activeSelf);

		// a community level: the downloaded bytes in GB.LoadLevel
		var sw = Sw(2, 3);
		// This level carries a weather trigger, yet Pogoda is still expected to be inactive right
		// after load; it has not been touched.
		sw.w.Add(new weather_trigger { t = 500, s = 10, r = 40, l = 30 });
		var lev = Level(sw);
		// The light gets id 5. Three objects, the text and this light make the five entries in
		// all_object, and O(5) is expected to be named "s".
		lev.lig.Add(new lights_prop { n = 5, p = new Vector3(3, 2), r = 2, c = Vector4.one, w = 3, h = 5, i = 1 });
		TestHost.Fresh();
		Host.Start();
		GB.LevelMenu = GB.Perehod = "community";
		GB.LevelName = "Net";
		// No file is written here. The packed bytes go straight into GB.LoadLevel, and the scene
		// is loaded without going through the menu.
		GB.LoadLevel = TestHost.Pack(lev);
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, while the level stores "0.7" with a dot. The finally
		// block restores the culture even if loading throws.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); // a comma-decimal device
		try {
			SceneManager.LoadScene("game");
			Host.WaitScene("game");
		} finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		Assert.Equal(new Vector3(8, 0, 0), O(3).transform.position);
		Assert.Equal("Hello", O(6).GetComponentInChildren<TextMesh>(true).text);
		Assert.Equal("s", O(5).name);
		Assert.Equal(Draw_my.all_object[3], O(2).GetComponent<TriggerAct>().target_obj);
		Assert.Equal(5, Draw_my.all_object.Count);
		Assert.Equal(new Vector3(0, -1, 0), Host.Find("player").transform.position);
		Assert.Equal(0.7f, GB.Light);
		Assert.Equal(new Color(.2f, .4f, .6f, 1f), Camera.main.backgroundColor);
		Assert.False(Host.Find("Pogoda").activeSelf);
		NoErrors();

		// an own level after the editor's test-play; a restart resets what the triggers changed (tr_stay 0), keeps tr_stay 1
		var o = Sw(2, 3);
		// The objects_trigger with d = 2 is the effect that hides the target when area 2 is
		// touched.
		o.o.Add(new objects_trigger { d = 2 });
		var keep = Sw(2, 4);
		keep.o.Add(new objects_trigger { d = 2 });
		lev = Level(o, keep);
		lev.obj.Add(Obj(4, "l", 10, 0));
		// obj[3] is object 4, the "l" added just above. Its st = 1 is why object 4 stays hidden
		// after the restart, while object 3 comes back.
		lev.obj[3].st = 1;
		Play(lev);
		Assert.Equal(new Vector3(18, -1, 0), GameObject.Find("Finish").transform.position);
		// The two switches from area 2 (to 3 and to 4) give it two TriggerAct components.
		Assert.Equal(2, O(2).GetComponents<TriggerAct>().Length);
		Touch("coleso pered", O(2));
		Assert.False(Draw_my.all_object[3].Visible);
		Assert.False(Draw_my.all_object[4].Visible);
		TestHost.Run("click RestartB");
		Host.WaitScene("game");
		Assert.True(Draw_my.all_object[3].Visible);
		Assert.False(Draw_my.all_object[4].Visible);
		// the rider off the bike (pose 1): the bike is taken from the inactive rider and put at its place
		lev = Level();
		(lev.p_pos, lev.bike) = (1, new Vector2(3, -1));
		Play(lev);
		Assert.Equal((null, new Vector3(3, -1, 0)), (Host.Find("rama").transform.parent, Host.Find("rama").transform.position));
		NoErrors();
	}

	[Fact]
	public void ClockStartsAtTheFirstInput() {
		Play(Level());
		var times = Host.Find("Times").GetComponent<UnityEngine.UI.Text>();
		// Ten frames without input leave timeScale at 0, the clock at "00:00:000" and MenuStart
		// shown.
		TestHost.Run("frames 10");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("00:00:000", times.text);
		Assert.True(Host.Find("MenuStart").activeSelf);
		// The first key press sets timeScale to 1, sets GB.pause_start, hides MenuStart and starts
		// the clock.
		TestHost.Run("key right down", "frames 30");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GB.pause_start);
		Assert.NotEqual("00:00:000", times.text);
		Assert.False(Host.Find("MenuStart").activeSelf);
		var lev = Level();
		// With start_on set, the level runs straight away, with no key press and no MenuStart.
		lev.start_on = true;
		Play(lev);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Host.Find("MenuStart").activeSelf);
	}

	[Fact]
	public void RideWithKeysButtonsAndSounds() {
		Play(Level());
		var h = Rider;
		Rigidbody2D Rb(string n) => Part(n).GetComponent<Rigidbody2D>();
		// pedal (key and on-screen button; the drive needs the bike moving at all), lean, jump only when grounded
		TestHost.Run("send player Push \"rama 0.1 0\"", "key up down", "frames 3");
		Assert.True(Rb("coleso zad").angularVelocity < -h.speedcol1);
		TestHost.Run("key up up");
		// The wheel is reset to 0 so that a negative spin afterwards can only come from the
		// on-screen Up button.
		Rb("coleso zad").angularVelocity = 0;
		TestHost.Run("send Up SetDownState", "frames 3", "send Up SetUpState");
		Assert.True(Rb("coleso zad").angularVelocity < 0);
		var lean = Part("tors_a").GetComponents<SpringJoint2D>()[0];
		float x = lean.connectedAnchor.x;
		TestHost.Run("key left down", "frames 2");
		// Left lean sets rama's angular velocity to exactly ramanacl and moves the first
		// SpringJoint2D anchor of tors_a to the left.
		Assert.Equal(h.ramanacl, Rb("rama").angularVelocity);
		Assert.True(lean.connectedAnchor.x < x);
		TestHost.Run("key left up", "key space down", "key space up");
		// Space pressed with no ground contact leaves the vertical velocity at 0.
		Assert.Equal(0f, Rb("rama").velocity.y);
		// A "stay" collision of the rear wheel with object 1 counts as grounded, and Jump then
		// sets velocity.y to exactly h.jump.
		Touch("coleso zad", O(1), false, "stay");
		TestHost.Run("send Jump SetDownState", "frames 2", "send Jump SetUpState");
		Assert.Equal(h.jump, Rb("rama").velocity.y);
		// engine sound while a wheel touches the ground, wind by the torso's speed
		TestHost.Run("send player Push \"coleso zad 8 0\"", "send player Push \"tors_a 10 0\"", "frames 2");
		// With the wheel on the ground, the gas volume is expected at 0.5 and the wind volume at
		// 0.01, both to three decimals.
		Assert.Equal(0.5f, h.gas_audio.volume, 3);
		Assert.Equal(0.01f, h.wind_audio.volume, 3);
		// Ending the wheel's ground contact drops the gas volume back to 0.
		Touch("coleso zad", O(1), false, "exit");
		Assert.Equal(0f, h.gas_audio.volume);

		// the second rider (p_sel 1): keys w a s d, brake with space
		var lev = Level();
		lev.p_sel = 1;
		Play(lev);
		Assert.Equal(1, GB.PLAYER);
		TestHost.Run("send player2 Push \"rama 0.1 0\"", "key w down", "frames 3", "key w up");
		Assert.True(Rb("coleso zad").angularVelocity < 0);
		// The rear wheel is turned to 30 degrees before braking; the brake must still leave its
		// angular velocity at exactly 0.
		Part("coleso zad").transform.localEulerAngles = new Vector3(0, 0, 30);
		TestHost.Run("key d down", "key space down", "frames 2", "key space up", "key d up");
		Assert.Equal(0f, Rb("coleso zad").angularVelocity);
		// d leans the other way from left, giving -ramanacl.
		Assert.Equal(-h.ramanacl, Rb("rama").angularVelocity);
		NoErrors();
	}

	// a level with trigger areas 10+k (o=1) and their targets 30+k, one switch each
	static SaveClass Triggers(params switch_prop[] sw) {
		var lev = Level(sw);
		for (int k = 0; k < sw.Length; k++) {
			// For index k, the area goes at (3k,5) and its target at (3k,8). For example, k = 2
			// gives area 12 at (6,5) and target 32 at (6,8).
			lev.obj.Add(Obj(10 + k, "b", 3 * k, 5));
			lev.obj.Add(Obj(30 + k, "c", 3 * k, 8));
			// Count - 2 is the area just added, since its target was appended after it.
			lev.obj[lev.obj.Count - 2].o = 1;
			// Only zero links are filled in. A switch made with text: 6 keeps o2 = 6 instead of 30
			// + k.
			if (sw[k].o1 == 0) sw[k].o1 = 10 + k;
			if (sw[k].o2 == 0) sw[k].o2 = 30 + k;
		}
		return lev;
	}
	static switch_prop Hide(int a, float d = 0, int once = 0) {
		// a, the delay d and the once flag vary per switch. Each switch carries the same single d
		// = 2 objects_trigger that hides its target.
		var sw = new switch_prop { a = a, d = d, on = once, p = new Vector3(1, 5) };
		sw.o.Add(new objects_trigger { d = 2 });
		return sw;
	}
	static bool Shown(int id) => Draw_my.all_object[id].Visible;

	[Fact]
	public void TriggersReactToWhatTheySayWithDelayAndOnce() {
		// Seven switches, k = 0 to 6. Their a values are 0 to 4 for k = 0 to 4 and 0 for k = 5 and
		// 6; k = 5 has a delay of 1 and k = 6 is once-only.
		var lev = Triggers(Hide(0), Hide(1), Hide(2), Hide(3), Hide(4), Hide(0, 1f), Hide(0, 0, 1));
		lev.obj.Add(Obj(9, "l", 0, 10));
		// Object 9 gets m = 1, and its spawned object is expected to carry the tag "dynamic".
		lev.obj[lev.obj.Count - 1].m = 1;
		Play(lev);
		TestHost.Run("key right down", "frames 2", "key right up");
		// Target 33 (a = 3) is already hidden after the first input, before any contact.
		Assert.False(Shown(33));
		var box = O(9);
		Assert.Equal("dynamic", box.tag);
		// The front wheel hides 30 and 32 (a = 0 and 2) but leaves 31 and 34 (a = 1 and 4) shown.
		foreach (var k in new[] { 0, 1, 2, 4 }) Touch("coleso pered", O(10 + k));
		Assert.True(Shown(31) && Shown(34));
		Assert.False(Shown(30) || Shown(32));
		Touch("head", O(14));
		Touch("l", O(11));
		// 31 reacts to contact from "l" and 34 to contact from "head", so both are hidden only
		// now.
		Assert.False(Shown(31) || Shown(34));
		Touch("head", O(15));
		Assert.True(Shown(35));
		TestHost.Run("frames 70");
		// With the delay of 1, target 35 is still shown right after the touch and hidden only
		// after 70 frames.
		Assert.False(Shown(35));
		// once: it stays used after the player leaves; the others go again
		Touch("coleso pered", O(10), true, "exit");
		foreach (var k in new[] { 0, 6 }) {
			Touch("head", O(10 + k));
			// The target is shown again by hand between touches, so the second enter shows whether
			// the switch fires again.
			Draw_my.all_object[30 + k].Visible = true;
			Touch("head", O(10 + k), true, "exit");
			Touch("head", O(10 + k));
		}
		Assert.False(Shown(30));
		// The once-only switch (k = 6) leaves 36 shown, while the plain one (k = 0) hides 30
		// again.
		Assert.True(Shown(36));
		NoErrors();
	}

	static switch_prop Sw(objects_trigger o = null, camera_trigger m = null, int text = 0) {
		// o1 stays 0, so Triggers fills it with 10 + k; o2 is 0 unless a text id is given.
		var sw = new switch_prop { o2 = text, p = new Vector3(2, 5) };
		if (o != null) sw.o.Add(o);
		if (m != null) sw.m.Add(m);
		return sw;
	}
	static camera_trigger Cam(int f = 0, int i = 0, int g = 0, int e = 0) => new camera_trigger { v = new Vector3(0, 0, -1), f = f, i = i, g = g, e = e };

	[Fact]
	public void TriggerEffects() {
		var sound = Sw();
		sound.so.Add(new sound_trigger { c = 1, s = 2, v = 0.5f, l = 1 });
		var mission = Sw();
		mission.mi.Add(new mission_trigger { n = 1 });
		var check = Sw();
		check.ch.Add(new checkpoint_trigger());
		var weather = Sw();
		weather.w.Add(new weather_trigger { t = 500, s = 10, r = 40, l = 30 });
		var calm = Sw();
		calm.w.Add(new weather_trigger { t = 500 });
		var fix = Sw();
		fix.f.Add(new fix_trigger { t = 1 });
		// The 17 switches give areas 10 to 26 and targets 30 to 46. For example, the fix switch at
		// k = 13 links area 23 to 43, and the calm weather switch at k = 16 uses area 26.
		var lev = Triggers(Sw(new objects_trigger { d = 1 }), Sw(new objects_trigger { m = 2 }), Sw(new objects_trigger { r = 1 }),
			Sw(new objects_trigger { x = 2, o = 1 }), sound, mission, check, weather, Sw(m: new camera_trigger { v = new Vector3(1, 2, -15) }),
			Sw(m: Cam(f: 1)), Sw(m: Cam(g: 5)), Sw(new objects_trigger { d = 1 }, text: 6), Sw(new objects_trigger { d = 1 }, text: 7), fix,
			Sw(m: Cam(i: 1)), Sw(m: Cam(e: 1)), calm);
		// Text 7 has b = 1 and is expected to appear in the Subtitles UI rather than as a
		// TextMesh.
		lev.tex.Add(new text_prop { t = "Sub", n = 7, p = new Vector3(0, 4), c = Vector4.one, l = 20, b = 1 });
		lev.m.Add(new mission { m = 1, n = 2, t = "Boxes" });
		// Object 33, the one moved by x = 2, is turned 90 degrees first. After 60 frames it must
		// have risen 1.2 to 2.8 with its x unchanged.
		lev.obj.Find(o => o.n == 33).r = 90;
		Play(lev);
		Assert.False(Shown(30));
		Assert.False(O(6).GetComponentInChildren<TextMesh>(true).gameObject.activeSelf);
		TestHost.Run("key right down", "frames 2", "key right up");
		// Only areas 10 to 23 are touched here. 24, 25 and 26 are touched later so their effects
		// can be checked one at a time.
		for (int k = 0; k < 14; k++) Touch("head", O(10 + k));
		Assert.True(Shown(30));
		Assert.Equal((RigidbodyType2D.Dynamic, 2f), (O(31).GetComponent<Rigidbody2D>().bodyType, O(31).GetComponent<Rigidbody2D>().mass));
		Assert.Equal("dynamic", O(31).tag);
		Vector3 p = O(33).transform.position;
		TestHost.Run("frames 60");
		Assert.Equal(RigidbodyType2D.Kinematic, O(32).GetComponent<Rigidbody2D>().bodyType);
		Assert.InRange(O(32).transform.eulerAngles.z, 60f, 140f);
		Assert.InRange(O(33).transform.position.y - p.y, 1.2f, 2.8f);
		Assert.Equal(p.x, O(33).transform.position.x, 3);
		var aud = O(34).GetComponent<AudioSource>();
		Assert.True(aud.isPlaying && aud.loop);
		Assert.Equal("2", aud.clip.name);
		Assert.Equal("1 of 2", Camera.main.GetComponent<Game_start>().mission_obj[1].GetComponentsInChildren<UnityEngine.UI.Text>(true)[1].text);
		// The checkpoint switch is k = 6, so the saved point is the position of area 16.
		Assert.Equal(O(16).transform.position, GB.savCheckpoint);
		Assert.InRange(Camera.main.GetComponent<DayLight>().time, 0.501f, 0.52f);
		Assert.Equal(10, GB.speed_time);
		var w = Host.Find("Weather").GetComponent<DigitalRuby.WeatherMaker.WeatherMakerConfigurationScript>();
		Assert.True(Mathf.Approximately(w.rain, 0.4f) && Mathf.Approximately(w.lightning, 0.3f) && w.lightningOn);
		Touch("head", O(26));
		// The calm trigger, whose only value is t = 500, resets rain, lightning and lightningOn to
		// zero and off.
		Assert.True(w.rain == 0f && w.lightning == 0f && !w.lightningOn);
		// camera: fixed at a place, then following again with another distance; a throttle zone
		Assert.Equal(new Vector3(1, 2, -15), Camera.main.transform.position);
		Assert.True(Host.Find("CinemachineObj").activeSelf);
		Assert.Equal(9f, Host.Find("CinemachineObj").GetComponent<Cinemachine.CinemachineCameraOffset>().m_Offset.z);
		Assert.False(GB.CameraFollowOff);
		Assert.Equal(5, GB.Gaz);
		Assert.True(O(6).GetComponentInChildren<TextMesh>(true).gameObject.activeSelf);
		Assert.True(Host.Find("Subtitles").activeSelf && Host.Find("SubtitlesText").GetComponent<UnityEngine.UI.Text>().text == "Sub");
		// The fix trigger on area 23 welds target 43 to it through a FixedJoint2D.
		Assert.Equal(O(43).GetComponent<Rigidbody2D>(), O(23).GetComponent<FixedJoint2D>().connectedBody);
		// hide the interface and lock the controls; finish
		Touch("head", O(24));
		Assert.False(Host.Find("ButtonMenu").activeSelf);
		// After area 24, ButtonMenu is hidden and GB.Control is true.
		Assert.True(GB.Control);
		Touch("head", O(25));
		Assert.True(GameUI.MenuOpen);
		NoErrors();
	}

	[Fact]
	public void HardHitsMakeTheRiderFallBleedAndLoseLimbs() {
		var lev = Level();
		lev.obj.Add(Obj(4, "l", 10, 0));
		lev.obj.Add(Obj(5, "l", 12, 0));
		// obj[3] and obj[4] are kill objects 4 and 5. k = 1 makes the arm's hinge turn off, and k
		// = 2 welds the leg to the object.
		lev.obj[3].k = 1;
		lev.obj[4].k = 2;
		Play(lev);
		var h = Rider;
		int Blood() => GameObject.FindGameObjectsWithTag("blood").Length;
		TestHost.Run("key right down", "frames 2", "key right up");
		Touch("head", O(1), false);
		// A head contact with no speed behind it leaves join.upal false and spills no blood.
		Assert.False(join.upal);
		Assert.Equal(0, Blood());
		// A downward push of 30 on tors_a followed by a ground collision is hard enough to set
		// upal and spill blood.
		TestHost.Run("send player Push \"tors_a 0 -30\"");
		Touch("tors_a", O(1), false);
		TestHost.Run("frames 2");
		Assert.True(join.upal);
		Assert.True(Blood() > 0);
		Assert.False(Part("arm_r_c").GetComponent<FixedJoint2D>().enabled);
		Assert.False(h.bone.GetComponent<HingeJoint2D>().enabled);
		Assert.True(Host.Find("UpalScreen").activeSelf && h.hag.activeSelf);
		// fallen: crawl with the keys or the joystick, walk, grab with shift
		var motor = h.bone.GetComponents<HingeJoint2D>()[1];
		TestHost.Run("key left down", "frames 2", "key left up");
		// Left gives -SilaNog, and the joystick's positive axis gives +SilaNog.
		Assert.True(motor.useMotor && motor.motor.motorSpeed == -h.SilaNog);
		TestHost.Run("send JoystickH SetAxisPositiveState", "frames 2", "send JoystickH SetAxisNeutralState");
		Assert.Equal(h.SilaNog, motor.motor.motorSpeed);
		TestHost.Run("key up down", "frames 2");
		Assert.True(GB.distance_tors > 0f);
		// The expected force uses the same 1.3 threshold on distance_tors: hodhel below it, zero
		// otherwise.
		Assert.Equal(GB.distance_tors < 1.3f ? h.hodhel : Vector2.zero, h.tors_a.GetComponent<ConstantForce2D>().force);
		TestHost.Run("key up up", "key \"left shift\" down", "frames 2");
		// Holding left shift enables the second hinge of arm_r_c and hides UpalScreen.
		Assert.True(Part("arm_r_c").GetComponents<HingeJoint2D>()[1].enabled);
		Assert.False(Host.Find("UpalScreen").activeSelf);
		TestHost.Run("key \"left shift\" up");
		// kill objects: the limb comes off, or sticks; no blood when it is off
		GB.blood_off = 1;
		int n = Blood();
		Touch("arm_r_a", O(4), false);
		Assert.False(Part("arm_r_a").GetComponent<HingeJoint2D>().enabled);
		Touch("leg_l_b", O(5), false);
		Assert.Equal(O(5).GetComponent<Rigidbody2D>(), Part("leg_l_b").GetComponent<FixedJoint2D>().connectedBody);
		// After the weld, object 5's tr_kill is expected to be 4.
		Assert.Equal(4, Draw_my.all_object[5].tr_kill);
		Assert.Equal(n, Blood());
		// wheel hits: a light one clicks the wheel (random pitch), a hard one or a broken joint plays the bike sound
		TestHost.Run("send player Push \"rama 0 300\"");
		Touch("coleso zad", O(1), false);
		// A hit after a 300 push changes the click pitch from 1. The 1000 hit and the joint break
		// that follow are checked only through NoErrors.
		Assert.NotEqual(1f, h.udar_audio.pitch);
		TestHost.Run("send player Push \"rama 0 1000\"");
		Touch("coleso zad", O(1), false);
		Part("coleso zad").SendMessage("OnJointBreak2D", Part("coleso zad").GetComponent<HingeJoint2D>());
		NoErrors();
	}

	[Fact]
	public void CutsAtTheThresholdAndDeathByTheHead() {
		Play(Level());
		TestHost.Run("key right down", "frames 2", "key right up");
		TestHost.Run("send player Push \"arm_l_a 1000 0\"", "frames 2");
		// A 1000 push keeps the hinge and -1500 breaks it, so the cut threshold lies between these
		// two pushes.
		Assert.True(Part("arm_l_a").GetComponent<HingeJoint2D>().enabled);
		TestHost.Run("send player Push \"arm_l_a -1500 0\"", "frames 2");
		Assert.False(Part("arm_l_a").GetComponent<HingeJoint2D>().enabled);
		// Losing the left arm removes the weld of arm_l_c but keeps the one on arm_r_c.
		Assert.Null(Part("arm_l_c").GetComponent<FixedJoint2D>());
		Assert.NotNull(Part("arm_r_c").GetComponent<FixedJoint2D>());
		// The cut slows time, and after 300 frames timeScale is back at 1 without the rider dying.
		Assert.True(Time.timeScale < 1f);
		TestHost.Run("frames 300");
		Assert.Equal(1f, Time.timeScale, 3);
		Assert.False(GB.dead);
		TestHost.Run("send player Push \"head -1500 0\"", "frames 2");
		Assert.False(Part("head").GetComponent<HingeJoint2D>().enabled);
		Assert.False(Host.Find("s_head").GetComponent<Anima2D.SpriteMeshInstance>().enabled);
		// Losing the head hides the s_head sprite, sets GB.dead, shows Dead and hides both control
		// button sets.
		Assert.True(GB.dead && Host.Find("Dead").activeSelf);
		Assert.False(Host.Find("ControlButtonsVeh").activeSelf || Host.Find("ControlButtonsHel").activeSelf);
		NoErrors();
	}

	// the second rider: cutting on its root with its own rig (p_*), cutting_part on its body parts
	static hel_contr Second() {
		var lev = Level();
		lev.p_sel = 1;
		Play(lev);
		return Rider;
	}
	/// <summary>
	/// Reads the bone weights of the shared mesh on the named part's SkinnedMeshRenderer.
	/// </summary>
	static BoneWeight[] W(string mesh) => Part(mesh).GetComponent<SkinnedMeshRenderer>().sharedMesh.boneWeights;

	[Fact]
	public void CuttingCutsItsRigAndItsToolFillsIt() {
		var c = Second().GetComponent<cutting>();
		TestHost.Run("send player2 Push \"p_r_arm_c -1000 0\"", "frames 2");
		// Below the threshold the bar grip (FixedJoint[0]) holds.
		Assert.True(c.FixedJoint[0].enabled);
		// the hand at the wrist: it lets go of the bar, its bone leaves the skeleton, the weights move to the forearm's bones
		TestHost.Run("send player2 Push \"p_r_arm_c -1500 0\"", "frames 2");
		Assert.True(Part("p_r_arm_c").GetComponents<HingeJoint2D>().All(j => !j.enabled));
		// The hand releases FixedJoint[0] while FixedJoint[1] stays on; FixedJoint[1] only goes
		// with the head.
		Assert.True(!c.FixedJoint[0].enabled && c.FixedJoint[1].enabled);
		Assert.Same(c.transform, Part("r_arm_c_par").transform.parent);
		Assert.True(Part("p_r_arm_b").transform.GetChild(0).gameObject.activeSelf);
		// Weights 0 and 1 of r_arm_c are expected to point at bones 1 and 2 after the cut.
		Assert.Equal((1, 2), (W("r_arm_c")[0].boneIndex0, W("r_arm_c")[1].boneIndex1));
		// the head: the rider lets go of the bike (Connect_false reaches join); this script sends no DeadShow
		TestHost.Run("send player2 Push \"p_Head -1500 0\"", "frames 2");
		Assert.False(Part("p_Head").GetComponent<HingeJoint2D>().enabled || c.Frictionjoint[0].enabled || c.FixedJoint[1].enabled);
		Assert.False(Rider.bone.GetComponent<HingeJoint2D>().enabled);
		Assert.True(c.obj_Tors_a.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal((3, 2), (W("hel_a")[5].boneIndex0, W("hel_b")[3].boneIndex3));
		// The head cut frees the bike and changes the weights, but GB.dead stays false.
		Assert.False(GB.dead);
		// the designer's tool fills the arrays again from the rig's names
		var (skin, joint, bone, tors) = (c.Skin, c.joint, c.Bone, c.obj_Tors_a);
		(c.Skin, c.joint, c.Bone, c.obj_Tors_a) = (null, null, null, null);
		TestHost.Run("send player2 AddObj");
		Assert.True(skin.SequenceEqual(c.Skin) && joint.SequenceEqual(c.joint) && bone.SequenceEqual(c.Bone) && tors == c.obj_Tors_a);
		NoErrors();
	}

	[Fact]
	public void CuttingPartChopsTheBodyAtThePart() {
		var h = Second();
		TestHost.Run("send player2 Push \"arm_r_c -1000 0\"", "frames 2");
		// Below the threshold the hand keeps its weld.
		Assert.NotNull(Part("arm_r_c").GetComponent<FixedJoint2D>());
		// the hand: its weld goes, the body mesh is chopped at it and hidden, the blood comes on; its hinge holds
		TestHost.Run("send player2 Push \"arm_r_c -1500 0\"", "frames 2");
		Assert.Null(Part("arm_r_c").GetComponent<FixedJoint2D>());
		Assert.Same(Part("arm_r_c").transform, Part("player2_chop").transform.parent);
		Assert.False(h.GetComponent<Anima2D.SpriteMeshInstance>().enabled);
		// After the cut, two BloodCollision components are expected under the rider.
		Assert.Equal(2, h.GetComponentsInChildren<BloodCollision>().Length);
		Assert.True(Part("arm_r_c").GetComponent<HingeJoint2D>().enabled);
		// at the shoulder only the hinge lets go
		TestHost.Run("send player2 Push \"arm_l_a -1500 0\"", "frames 2");
		Assert.False(Part("arm_l_a").GetComponent<HingeJoint2D>().enabled);
		// The shoulder cut turns off only that hinge; the hand's weld is untouched.
		Assert.NotNull(Part("arm_l_c").GetComponent<FixedJoint2D>());
		NoErrors();
	}

	[Fact]
	public void BikePartsFromThePrefsAndTheMenuBike() {
		TestHost.Fresh();
		// The prefs are set before Host.Start so that both the menu bike and the game bike read
		// them.
		foreach (var (k, v) in new[] { ("p1_frame", 3), ("p1_wheel", 2), ("p1_sprocket", 4), ("p1_pedals", 2), ("p1_accessory1", 1), ("p1_skin", 2) }) PlayerPrefs.SetInt(k, v);
		Host.Start();
		Assert.Equal(new Vector3(139.76f, 13.9f, 0), GameObject.Find("ObjectsMainMenu").transform.position);
		Assert.NotEmpty(GameObject.Find("ObjectsMainMenu").GetComponentsInChildren<RageSpline>());
		Assert.False(Host.Find("player").GetComponent<hel_contr>().enabled);
		// In the menu, the rider controller is off and the bike is kept in motion: the wheel spins
		// at -400 and zve's motor runs at 500.
		Assert.Equal(-400f, Host.Find("coleso zad").GetComponent<Rigidbody2D>().angularVelocity);
		Assert.Equal(500f, Host.Find("zve").GetComponent<HingeJoint2D>().motor.motorSpeed);
		Host.Start("game", "Wunomol");
		var h = Rider;
		// Sprite names follow the prefs: frame 3, wheel 2, sprocket 4 and pedals 2. GB.frame,
		// however, is expected to be 2.
		Assert.Equal("frame3 wheel2 sprocket4 pedals2", string.Join(" ", new[] { h.rama, h.coleso_per, h.zve, h.ped2 }.Select(g => g.GetComponent<SpriteRenderer>().sprite.name)));
		Assert.True(h.backpack.activeSelf);
		Assert.Equal(2, GB.frame);
		// The two messages remove accessory 1 and swap the rear wheel to wheel1 while the game
		// runs.
		TestHost.Run("send player Set_accessory_false 1", "send player Set_wheel 1");
		Assert.False(h.backpack.activeSelf);
		Assert.Equal("wheel1", h.coleso_zad.GetComponent<SpriteRenderer>().sprite.name);
		NoErrors();
	}

	[Fact]
	public void DesignerToolsFillTheRigAndSaveAndLoadAPose() {
		TestHost.Fresh();
		Host.Start("game", "Wunomol");
		var h = Rider;
		var c = h.GetComponent<cutting_anima>();
		(h.joint, c.Skin, c.joint, c.obj_Tors_b) = (null, null, null, null);
		TestHost.Run("send player AddObj");
		// The joint order is right arm, left arm, right leg, left leg; c.Skin is expected to hold
		// 19 entries and vehspr 8.
		Assert.Equal(new[] { "arm_r_c", "arm_l_c", "leg_r_c", "leg_l_c" }, h.joint.Select(j => j.name));
		Assert.Same(Part("leg_l_c"), h.joint[3].gameObject);
		Assert.Equal(19, c.Skin.Length);
		Assert.Equal(Part("head"), c.joint[0].gameObject);
		Assert.Equal(8, c.vehspr.Length);
		Assert.Same(Part("tors_b"), c.obj_Tors_b);
		// the pose: saved under Resources/<NamePos>.json, loaded back
		var pose = h.GetComponent<load_pose>();
		pose.NamePos = "test_pose8";
		var file = Path.Combine(Application.dataPath, "Resources", "test_pose8.json");
		Part("head").transform.localPosition = new Vector3(5, 5, 0);
		TestHost.Run("send player SavePos");
		Part("head").transform.localPosition = Vector3.zero;
		TestHost.Run("send player LoadPosSel");
		// The pose file under Resources is deleted before the assert, so a failing check leaves no
		// file behind.
		File.Delete(file);
		Assert.Equal(new Vector3(5, 5, 0), Part("head").transform.localPosition);
		// bone weights printed by SkinnedMesh
		var mesh = Host.Find("s_head").GetComponent<SkinnedMeshRenderer>().sharedMesh;
		// The mesh gets a single bone weight of 0.25, so the printed line can be matched exactly.
		mesh.boneWeights = new[] { new BoneWeight { weight0 = 0.25f } };
		var output = new StringWriter();
		var stdout = System.Console.Out;
		// Console output is redirected for one frame to capture what SkinnedMesh prints, then
		// restored.
		System.Console.SetOut(output);
		Host.Find("s_head").AddComponent<SkinnedMesh>();
		TestHost.Run("frames 1");
		System.Console.SetOut(stdout);
		Assert.Contains("nn 0.25", output.ToString());
		NoErrors();
	}
}
