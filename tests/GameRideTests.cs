// Issue 8: the game scene loads a level and the rider rides it; triggers, falls, dismemberment and death.
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class GameRideTests {
	static objects_prop Obj(int n, string t, float x, float y, float w = 1f, float h = 1f) => new objects_prop {
		t = t, n = n, g = 3, f = 50, c = new Vector4(.3f, .3f, .3f, 1f), s = Vector2.one, p = new Vector3(x, y),
		v = new[] { new Vector3(-w, -h), new Vector3(w, -h), new Vector3(w, h), new Vector3(-w, h) }.Select(p => new RageSplinePoint { point = p }).ToArray()
	};
	static byte[] Pack(SaveClass s) => LZMAtools.CompressByteArrayToLZMAByteArray(Encoding.UTF8.GetBytes(JsonUtility.ToJson(s)));
	// ground p(1), trigger area b(2), its target c(3), a text (6); the switches link them
	static SaveClass Level(params switch_prop[] sw) {
		var s = new SaveClass { player = new Vector2(0, -1), bike = new Vector2(0, -1), fin = new Vector2(18, -1), light = "0.7", b_col = new Vector3(.2f, .4f, .6f), b_col_on = true };
		s.obj.AddRange(new[] { Obj(1, "p", 0, -3, 20), Obj(2, "b", 5, 0), Obj(3, "c", 8, 0) });
		s.obj[1].o = 1;
		s.tex.Add(new text_prop { t = "Hello", n = 6, p = new Vector3(2, 3), c = Vector4.one, l = 20, a = 1 });
		s.sw.AddRange(sw);
		for (int i = 0; i < sw.Length; i++) sw[i].n = 20 + i;
		s.m.Add(new mission { m = 0, v = 30, t = "Fast" });
		return s;
	}
	static switch_prop Sw(int o1, int o2, int a = 0) => new switch_prop { o1 = o1, o2 = o2, a = a, p = new Vector3(5, 0), r = 1, s = 1 };
	// an own level: written to levels/Hill, opened in the editor, test-played with Button_play
	static string Play(SaveClass s) {
		var dir = TestHost.Fresh();
		Directory.CreateDirectory(Path.Combine(dir, "levels"));
		File.WriteAllBytes(Path.Combine(dir, "levels", "Hill"), Pack(s));
		Host.Start("editor", "Hill");
		Debug.Errors.Clear();
		TestHost.Run("click Button_play");
		Host.WaitScene("game");
		return dir;
	}
	static GameObject O(int id) => Draw_my.all_object[id].gameObject;
	static void Touch(string part, GameObject o, bool trigger = true, string phase = "enter") {
		Contacts2D.Send(Host.Find(part), o, phase, trigger);
		Engine.Frame();
	}
	static hel_contr Rider => Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].GetComponent<hel_contr>();
	static GameObject Part(string name) => Rider.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
	static void NoErrors() => Assert.Empty(Debug.Errors.Where(e => e.Contains("Exception") || e.Contains("Failed to call") || e.Contains("no receiver") && !e.Contains("SetLight")));

	[Fact]
	public void LevelLoadsFromEachSource() {
		// story levels from Resources: Levels/Wunomol, and Levels_m/Tualrito once Wunomol has a best time
		foreach (var name in new[] { "Wunomol", "Tualrito" }) {
			var dir = TestHost.Fresh();
			File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "best")).FullName, "Wunomol"),
				LZMAtools.CompressByteArrayToLZMAByteArray(Encoding.UTF8.GetBytes("{\"b\":10}")));
			Host.Start("game", name);
			Assert.Equal(name, GB.LevelName);
			Assert.Equal("p", Draw_my.all_object[1].name);
		}
		Assert.Equal(new Vector3(40, -1, 0), GameObject.Find("Finish").transform.position);
		Assert.Equal("game", SceneManager.GetActiveScene().name);
		Assert.Equal("Tualrito", GB.LevelName);
		Assert.True(Host.Find("player").activeSelf);

		// a community level: the downloaded bytes in GB.LoadLevel
		var sw = Sw(2, 3);
		sw.w.Add(new weather_trigger { t = 500, s = 10, r = 40, l = 30 });
		var lev = Level(sw);
		lev.lig.Add(new lights_prop { n = 5, p = new Vector3(3, 2), r = 2, c = Vector4.one, w = 3, h = 5, i = 1 });
		TestHost.Fresh();
		Host.Start();
		GB.LevelMenu = GB.Perehod = "community";
		GB.LevelName = "Net";
		GB.LoadLevel = Pack(lev);
		SceneManager.LoadScene("game");
		Host.WaitScene("game");
		Assert.Equal(new Vector3(8, 0, 0), O(3).transform.position);
		Assert.Equal("Hello", O(6).GetComponentInChildren<TextMesh>(true).text);
		Assert.Equal("s", O(5).name);
		Assert.NotNull(O(2).GetComponent<TriggerAct>());
		Assert.Equal(Draw_my.all_object[3], O(2).GetComponent<TriggerAct>().target_obj);
		Assert.Equal(5, Draw_my.all_object.Count);
		Assert.Equal(new Vector3(0, -1, 0), Host.Find("player").transform.position);
		Assert.Equal(0.7f, GB.Light);
		Assert.Equal(new Color(.2f, .4f, .6f, 1f), Camera.main.backgroundColor);
		Assert.False(Host.Find("Pogoda").activeSelf);
		NoErrors();

		// an own level after the editor's test-play; a restart resets what the triggers changed (tr_stay 0), keeps tr_stay 1
		var o = Sw(2, 3);
		o.o.Add(new objects_trigger { d = 2 });
		var keep = Sw(2, 4);
		keep.o.Add(new objects_trigger { d = 2 });
		lev = Level(o, keep);
		lev.obj.Add(Obj(4, "l", 10, 0));
		lev.obj[3].st = 1;
		Play(lev);
		Assert.Equal(new Vector3(18, -1, 0), GameObject.Find("Finish").transform.position);
		Assert.Equal(2, O(2).GetComponents<TriggerAct>().Length);
		Touch("coleso pered", O(2));
		Assert.False(Draw_my.all_object[3].Visible);
		Assert.False(Draw_my.all_object[4].Visible);
		TestHost.Run("click RestartB");
		Host.WaitScene("game");
		Assert.True(Draw_my.all_object[3].Visible);
		Assert.False(Draw_my.all_object[4].Visible);
		NoErrors();
	}

	[Fact]
	public void ClockStartsAtTheFirstInput() {
		Play(Level());
		var times = Host.Find("Times").GetComponent<UnityEngine.UI.Text>();
		TestHost.Run("frames 10");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("00:00:000", times.text);
		Assert.True(Host.Find("MenuStart").activeSelf);
		TestHost.Run("key right down", "frames 30");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GB.pause_start);
		Assert.NotEqual("00:00:000", times.text);
		Assert.False(Host.Find("MenuStart").activeSelf);
		var lev = Level();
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
		Rb("coleso zad").angularVelocity = 0;
		TestHost.Run("send Up SetDownState", "frames 3", "send Up SetUpState");
		Assert.True(Rb("coleso zad").angularVelocity < 0);
		TestHost.Run("key left down", "frames 2");
		Assert.Equal(h.ramanacl, Rb("rama").angularVelocity);
		Assert.True(Part("tors_a").GetComponents<SpringJoint2D>()[0].connectedAnchor.x < 0.3f);
		TestHost.Run("key left up", "key space down", "key space up");
		Assert.Equal(0f, Rb("rama").velocity.y);
		Touch("coleso zad", O(1), false, "stay");
		TestHost.Run("send Jump SetDownState", "frames 2", "send Jump SetUpState");
		Assert.Equal(h.jump, Rb("rama").velocity.y);
		// engine sound while a wheel touches the ground, wind by the torso's speed
		TestHost.Run("send player Push \"coleso zad 8 0\"", "send player Push \"tors_a 10 0\"", "frames 2");
		Assert.Equal(0.5f, h.gas_audio.volume, 3);
		Assert.Equal(0.01f, h.wind_audio.volume, 3);
		Touch("coleso zad", O(1), false, "exit");
		Assert.Equal(0f, h.gas_audio.volume);

		// the second rider (p_sel 1): keys w a s d, brake with space
		var lev = Level();
		lev.p_sel = 1;
		Play(lev);
		Assert.Equal(1, GB.PLAYER);
		TestHost.Run("send player2 Push \"rama 0.1 0\"", "key w down", "frames 3", "key w up");
		Assert.True(Rb("coleso zad").angularVelocity < 0);
		Part("coleso zad").transform.localEulerAngles = new Vector3(0, 0, 30);
		TestHost.Run("key d down", "key space down", "frames 2", "key space up", "key d up");
		Assert.Equal(0f, Rb("coleso zad").angularVelocity);
		Assert.Equal(-h.ramanacl, Rb("rama").angularVelocity);
		NoErrors();
	}

	// a level with trigger areas 10+k (o=1) and their targets 30+k, one switch each
	static SaveClass Triggers(params switch_prop[] sw) {
		var lev = Level(sw);
		for (int k = 0; k < sw.Length; k++) {
			lev.obj.Add(Obj(10 + k, "b", 3 * k, 5));
			lev.obj.Add(Obj(30 + k, "c", 3 * k, 8));
			lev.obj[lev.obj.Count - 2].o = 1;
			if (sw[k].o1 == 0) sw[k].o1 = 10 + k;
			if (sw[k].o2 == 0) sw[k].o2 = 30 + k;
		}
		return lev;
	}
	static switch_prop Hide(int a, float d = 0, int once = 0) {
		var sw = new switch_prop { a = a, d = d, on = once, p = new Vector3(1, 5) };
		sw.o.Add(new objects_trigger { d = 2 });
		return sw;
	}
	static bool Shown(int id) => Draw_my.all_object[id].Visible;

	[Fact]
	public void TriggersReactToWhatTheySayWithDelayAndOnce() {
		var lev = Triggers(Hide(0), Hide(1), Hide(2), Hide(3), Hide(4), Hide(0, 1f), Hide(0, 0, 1));
		lev.obj.Add(Obj(9, "l", 0, 10));
		lev.obj[lev.obj.Count - 1].m = 1;
		Play(lev);
		TestHost.Run("key right down", "frames 2", "key right up");
		Assert.False(Shown(33));
		var box = O(9);
		Assert.Equal("dynamic", box.tag);
		foreach (var k in new[] { 0, 1, 2, 4 }) Touch("coleso pered", O(10 + k));
		Assert.True(Shown(31) && Shown(34));
		Assert.False(Shown(30) || Shown(32));
		Touch("head", O(14));
		Touch("l", O(11));
		Assert.False(Shown(31) || Shown(34));
		Touch("head", O(15));
		Assert.True(Shown(35));
		TestHost.Run("frames 70");
		Assert.False(Shown(35));
		// once: it stays used after the player leaves; the others go again
		Touch("coleso pered", O(10), true, "exit");
		foreach (var k in new[] { 0, 6 }) {
			Touch("head", O(10 + k));
			Draw_my.all_object[30 + k].Visible = true;
			Touch("head", O(10 + k), true, "exit");
			Touch("head", O(10 + k));
		}
		Assert.False(Shown(30));
		Assert.True(Shown(36));
		NoErrors();
	}
}
