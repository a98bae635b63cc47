// The host's "game" scene: the objects, scripts, children and names the scripts expect (what the scene file holds in Unity).
using System;
using System.Linq;
using Cinemachine;
using DigitalRuby.WeatherMaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using B = Build;

/// <summary>
/// Builds every object of the game scene in one pass. Rider must run before anything sets Player =
/// 2 or reads the riders' joints, since Rider sets those itself.
/// </summary>
public static class GameScene {
	// The rider's body parts (each an Anima2D bone, in this order: the rider pose files p<P>_pos_<POSE> hold one entry each).
	public static readonly string[] Parts = { "tors_b", "tors_a", "head", "arm_r_a", "arm_r_b", "arm_r_c", "arm_l_a", "arm_l_b",
		"arm_l_c", "leg_r_a", "leg_r_b", "leg_r_c", "leg_l_a", "leg_l_b", "leg_l_c" };
	/// <summary>
	/// Two floats per entry of Parts, x then y, in the same order. Part i sits at (PartXY[2i],
	/// PartXY[2i+1]); head, for example, sits at (0.1, 1.45). The length must stay 2 *
	/// Parts.Length.
	/// </summary>
	static readonly float[] PartXY = { -0.25f, 0.55f, -0.05f, 1f, 0.1f, 1.45f, 0f, 0.95f, 0.25f, 0.75f, 0.5f, 0.6f, 0f, 0.95f, 0.25f,
		0.75f, 0.5f, 0.6f, -0.15f, 0.45f, 0.1f, 0.1f, 0.1f, -0.25f, -0.15f, 0.45f, 0f, 0.05f, -0.1f, -0.3f };
	/// <summary>
	/// Layer-0 states of the camera's animator. "idle" is also defined on layer 1, which is a
	/// separate state.
	/// </summary>
	static readonly string[] MainAnimStates = { "idle", "pause_menu_m", "pause_menu_m_b", "logo", "backfade", "startfade",
		"mission_complete_n", "mission_complete", "mission_complete_star", "online_fin_m", "Fmenu_end_m", "Fmenu", "Fmenu_online_m" };

	public static void Build() {
		var cam = B.Obj("Main Camera", (Transform)null, typeof(Camera), typeof(Animator), typeof(AudioSource), typeof(Game_start),
			typeof(GameUI), typeof(SelectPlayer), typeof(adsTimer), typeof(DayLight));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -20f);
		// one animator: the UI's states (GameUI.MainAnim) on layer 0, the camera's own on layer 1; the finish clips' events:
		// halfway the buttons of the finish menu (nex_b_show, fin_b_show on a community level), at the end Finish_level_end
		var anim = cam.GetComponent<Animator>();
		foreach (var s in MainAnimStates) anim.DefineState(s);
		foreach (var s in new[] { "idle", "buttonhide", "polos", "polos_b" }) anim.DefineState(s, 1);
		foreach (var (s, e) in new[] { ("Fmenu", "nex_b_show"), ("Fmenu_online_m", "fin_b_show") }) {
			anim.DefineEvent(s, 0.5f, e);
			anim.DefineEvent(s, 1f, "Finish_level_end");
		}
		var gs = cam.GetComponent<Game_start>();
		var ui = cam.GetComponent<GameUI>();
		gs.Objects = B.Obj("Objects");
		gs.Special = B.Obj("Special");
		gs.CinemachineObj = B.Obj("CinemachineObj", (Transform)null, typeof(CinemachineVirtualCamera), typeof(CinemachineCameraOffset));
		// The z offset equals the Main Camera's z of -20.
		gs.CinemachineObj.GetComponent<CinemachineCameraOffset>().m_Offset = new Vector3(0f, 0f, -20f);
		gs.Weather = B.Obj("Weather", (Transform)null, typeof(WeatherMakerConfigurationScript));
		gs.Pogoda = B.Obj("Pogoda");
		gs.Finish = B.Obj("Finish", (Transform)null, typeof(BoxCollider2D), typeof(FinishCollision));
		// A trigger, so the rider passes through the finish instead of colliding with it.
		gs.Finish.GetComponent<BoxCollider2D>().isTrigger = true;
		gs.MusicLevel = Resources.Load<AudioClip>("Sounds/music/level");
		gs.MusicStartLevel = Resources.Load<AudioClip>("Sounds/music/start");

		// Built once and shared by both riders and by every AddBlood and cutting_anima that holds
		// it.
		var blood = Engine.BuildAsset(() => { var b = B.Obj("blood", (Transform)null, typeof(ParticleSystem), typeof(meat)); b.tag = "blood"; return b; });
		var sp = cam.GetComponent<SelectPlayer>();
		sp.Players = new[] { Rider("player", null, blood), Rider("player2", null, blood) };
		foreach (var p in sp.Players) p.SetActive(false);
		// This must follow Rider, which sets Player = 1 on every rider.
		sp.Players[1].GetComponent<hel_contr>().Player = 2;

		var canvas = B.UI("Canvas", null, typeof(AudioSource)).transform;
		ui.MainAnim = anim;
		ui.source = canvas.GetComponent<AudioSource>();
		ui.swype_audio = Resources.Load<AudioClip>("Sounds/swype");
		ui.PolosCam = B.UI("PolosCam", canvas, typeof(mob_polos_sdvig));

		// the level's panel (name, best time, mission rows: active while Game_start fills it) and the start panel
		var start = B.UI("LevelPanel", canvas);
		ui.MenuStart = B.UI("MenuStart", canvas);
		B.Text("Text", ui.MenuStart.transform, "Tap to start");
		gs.LevelNameText = B.Text("LevelNameText", start.transform);
		gs.LevelNameStart = B.Text("LevelNameStart", start.transform);
		gs.BestText = B.Text("BestText", start.transform, "00:00:000");
		gs.MISSIONS = B.Text("MISSIONS", start.transform, "MISSIONS").gameObject;
		B.UI("Image", gs.MISSIONS.transform, typeof(Image));
		ui.TextMISSIONS = gs.MISSIONS;
		ui.TextPOSITION = B.Text("TextPOSITION", start.transform, "POSITION").gameObject;
		gs.parMission = B.UI("Missions", start.transform).transform;
		ui.MenuStartPlayGame = B.UI("MenuStartPlayGame", canvas);
		ui.MenuStartPlayVideo = B.UI("MenuStartPlayVideo", canvas);
		B.Text("Text", ui.MenuStartPlayVideo.transform);

		// the top bar: timer, coins, lives, pause and restart
		var bar = B.UI("ButtonMenu", canvas);
		ui.ButtonMenu = bar;
		ui.Times = B.Text("Times", bar.transform, "00:00:000");
		gs.TextCoin = B.Text("TextCoin", bar.transform, "0");
		ui.LifeText = B.Text("LifeText", bar.transform, "3");
		var pause = B.Button("Pause", bar.transform);
		ui.PauseB = pause.gameObject;
		var restartB = B.Button("RestartB", bar.transform);
		// The top bar's restart uses the same handler as the death menu's RestartDead.
		restartB.onClick.AddPersistentListener(ui, "RestartFast");
		ui.RestartB = restartB.gameObject;
		ui.ControlButtonsVeh = B.UI("ControlButtonsVeh", canvas);
		ui.ControlButtonsHel = B.UI("ControlButtonsHel", canvas);
		ui.im_btn = B.UI("im_btn", ui.ControlButtonsVeh.transform, typeof(Image)).GetComponent<Image>();
		// on-screen controls (Standard Assets' ButtonHandler): pedal, lean, brake/jump; the fallen rider's joystick axes H and V
		foreach (var (n, v) in new[] { ("Left", "left"), ("Right", "right"), ("Up", "up"), ("Down", "down"), ("Jump", "space"), ("Grab", "left shift") })
			B.UI(n, ui.ControlButtonsVeh.transform, typeof(Image), typeof(ButtonHandler)).GetComponent<ButtonHandler>().Name = v;
		foreach (var a in new[] { "H", "V" }) B.UI("Joystick" + a, ui.ControlButtonsHel.transform, typeof(ButtonHandler)).GetComponent<ButtonHandler>().Name = a;
		var upal = B.UI("UpalScreen", canvas);
		B.Text("Text", upal.transform, "Hold Shift to grab the bike");
		upal.SetActive(false);
		// Both riders share the one UpalScreen.
		foreach (var p in sp.Players) p.GetComponent<join>().UpalScreen = upal;

		// pause menus (their buttons are wired by name in GameUI.Start)
		ui.MenuFon = B.UI("MenuFon", canvas, typeof(Image));
		ui.PauseMenu = Menu("PauseMenu", canvas, out ui.PauseButtons, "Resume", "Restart", "Edit");
		ui.PauseCommunityMenu = Menu("PauseCommunityMenu", canvas, out ui.PauseCommunityButtons, "ResumeComm", "RestartComm", "ExitComm");
		ui.PauseCommunityMenuLogin = Menu("PauseCommunityMenuLogin", canvas, out ui.PauseCommunityButtonsLog,
			"ResumeCommLog", "RestartCommLog", "DeleteCommLog", "ExitCommLog");

		// finish menus (the panels the animations move in stay active; the code shows the button groups)
		ui.FinishMenu = B.UI("FinishMenu", canvas);
		var fin = ui.FinishMenu.transform;
		ui.TimesEnd = B.Text("TimesEnd", fin, "00:00:000");
		gs.BestEnd = B.Text("BestEnd", fin);
		gs.Text_medal_fin = Medal("Text_medal_fin", fin);
		gs.Text_medal_finEnd = Medal("Text_medal_finEnd", fin);
		// Only the Next button of this menu joins Pause in MainButtons.
		ui.FinishMenuPlayGame = Menu("FinishMenuPlayGame", fin, out var nextButtons, "NextPG", "RestartPG", "ExitPG");
		ui.MainButtons = new[] { pause, nextButtons[0] };
		// Wire pairs buttons and methods by index: NextPG calls NextLev, RestartPG calls Restart,
		// ExitPG calls ExitB.
		Wire(nextButtons, ui, "NextLev", "Restart", "ExitB");
		ui.FinishMenuCommunity = Menu("FinishMenuCommunity", fin, out var finButtons, "RestartF", "ExitF", "LeaderboardF");
		Wire(finButtons, ui, "Restart", "ExitB", "Leaderboard");
		ui.TextRate = B.UI("TextRate", ui.FinishMenuCommunity.transform);
		// Star1 to Star5 call RateLevel with 1 to 5.
		for (int i = 1; i <= 5; i++) B.Button("Star" + i, ui.TextRate.transform).onClick.AddPersistentListener(ui, "RateLevel", i);
		// Five rows in the finish menu and ten in the full leaderboard; row i starts out as
		// "i+1:".
		ui.Leaderbords_fin_menu = Rows("Leaderbords_fin_menu", fin, 5);
		ui.Leaderbords_menu = B.UI("Leaderbords_menu", canvas);
		ui.records = Rows("records", ui.Leaderbords_menu.transform, 10);

		// mission complete banner
		var done = B.UI("MenuMissionComplete", canvas);
		gs.MenuMissionCompleteText = B.Text("MenuMissionCompleteText", done.transform);
		gs.MenuMissionCompleteTextF = B.Text("MenuMissionCompleteTextF", done.transform);
		gs.MenuMissionCompleteCoin = B.Text("MenuMissionCompleteCoin", done.transform);
		B.UI("Image", gs.MenuMissionCompleteCoin.transform, typeof(Image));
		gs.MenuMissionCompleteCoinF = B.Text("MenuMissionCompleteCoinF", done.transform);

		// life, death, rate, subtitles
		ui.LifeMenu = Menu("LifeMenu", canvas, out var lifeButtons, "RestartAdsB", "ExitLife");
		Wire(lifeButtons, ui, "RestartAds", "Exit");
		ui.Dead = Menu("Dead", canvas, out var deadButtons, "RestartDead", "ExitDead");
		Wire(deadButtons, ui, "RestartFast", "ExitB");
		ui.RateMenu = Menu("RateMenu", canvas, out var rateButtons, "RateB", "CancelRateB");
		Wire(rateButtons, ui, "RateB", "CancelRateB");
		ui.BackgroundSubtitles = B.UI("BackgroundSubtitles", canvas);
		ui.Subtitles = B.UI("Subtitles", ui.BackgroundSubtitles.transform, typeof(Image));
		ui.SubtitlesText = B.Text("SubtitlesText", ui.Subtitles.transform);
		B.Wire(ui, canvas);
		// These are built active and hidden only after the wiring above. LevelPanel, ButtonMenu
		// and FinishMenu are left out, so they stay active.
		foreach (var g in new[] { ui.MenuStart, ui.MenuStartPlayGame, ui.MenuStartPlayVideo, ui.MenuFon, ui.PauseMenu, ui.PauseCommunityMenu,
			ui.PauseCommunityMenuLogin, ui.FinishMenuPlayGame, ui.FinishMenuCommunity, ui.Leaderbords_menu,
			ui.LifeMenu, ui.Dead, ui.RateMenu, ui.Subtitles, ui.MissionMenu, gs.Text_medal_fin, gs.Text_medal_finEnd })
			g.SetActive(false);

		// the popup GameUI asks its question in (Delete: the author's "remove level from community?")
		B.Popup(cam, canvas);

		// UI buttons get no clicks without an EventSystem in the scene.
		B.Obj("EventSystem", (Transform)null, typeof(EventSystem));
		B.Obj("LeanTouch", (Transform)null, typeof(Lean.LeanTouch));
	}

	/// The host's push (the physics is not rebuilt): `send player Push "PART X Y"` gives that body part the velocity (X, Y),
	/// as a blow would; contacts then carry it and its joints' reaction forces follow from it.
	public class Pusher : MonoBehaviour {
		/// <summary>
		/// Parses "NAME X Y", where the last two tokens are the velocity and everything before them
		/// is the name. Names with spaces work: "coleso zad 3 -2" sets (3, -2) on "coleso zad".
		/// Numbers parse with the invariant culture, so "1.5" works under any locale. Inactive
		/// children are searched too. An unknown name or a bad number throws.
		/// </summary>
		void Push(string v) {
			var a = v.Split(' ');
			float F(int i) => float.Parse(a[a.Length - i], System.Globalization.CultureInfo.InvariantCulture);
			var name = string.Join(" ", a.Take(a.Length - 2));
			GetComponentsInChildren<Transform>(true).First(t => t.name == name).GetComponent<Rigidbody2D>().velocity = new Vector2(F(2), F(1));
		}
	}

	/// <summary>
	/// A panel with an Image, and one Button per name, in the order the names are given.
	/// </summary>
	static GameObject Menu(string name, Transform parent, out Button[] buttons, params string[] names) {
		var go = B.UI(name, parent, typeof(Image));
		buttons = names.Select(n => B.Button(n, go.transform)).ToArray();
		return go;
	}
	/// <summary>
	/// Button i calls methods[i]. There must be at least as many methods as buttons.
	/// </summary>
	static void Wire(Button[] buttons, GameUI ui, params string[] methods) {
		for (int i = 0; i < buttons.Length; i++) buttons[i].onClick.AddPersistentListener(ui, methods[i]);
	}
	static GameObject Medal(string name, Transform parent) {
		var go = B.UI(name, parent);
		B.UI("RawImage", go.transform, typeof(RawImage));
		return go;
	}
	// Leaderboard rows: an Outline marking each row, its place Text, then the time and name Texts.
	static GameObject Rows(string name, Transform parent, int n) {
		var go = B.UI(name, parent);
		for (int i = 0; i < n; i++) {
			var row = B.Text("Row" + i, go.transform, (i + 1) + ":");
			row.gameObject.AddComponent<Outline>();
			B.Text("Time", row.transform, "----:----:-----");
			B.Text("Name", row.transform, "----------------");
		}
		return go;
	}

	/// <summary>
	/// Every part is tagged "player" and has exactly one Rigidbody2D, even when types already lists
	/// one. The other joints connect to it.
	/// </summary>
	static GameObject Part(string name, Transform parent, float x, float y, params Type[] types) {
		var go = B.Obj(name, parent, types);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.tag = "player";
		if (go.GetComponent<Rigidbody2D>() == null) go.AddComponent<Rigidbody2D>();
		return go;
	}
	/// <summary>
	/// connectedBody comes from to's Rigidbody2D. A target without one leaves the joint attached to
	/// a fixed point in the world.
	/// </summary>
	static T Joint<T>(GameObject go, GameObject to) where T : Joint2D {
		var j = go.AddComponent<T>();
		j.connectedBody = to.GetComponent<Rigidbody2D>();
		return j;
	}
	// a skinned mesh on go: a material and ten vertices, vertex k on bone k
	static SkinnedMeshRenderer Skin(GameObject go) {
		var r = go.AddComponent<SkinnedMeshRenderer>();
		r.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
		// weight0 = 1 makes each vertex follow only bone k.
		r.sharedMesh = new Mesh { vertices = new Vector3[10],
			boneWeights = Enumerable.Range(0, 10).Select(k => new BoneWeight { boneIndex0 = k, boneIndex1 = k, boneIndex2 = k, boneIndex3 = k, weight0 = 1f }).ToArray() };
		return r;
	}
	/// <summary>
	/// Loads path1 to pathn: ("Sounds/hit/", 15) gives Sounds/hit/1 to Sounds/hit/15. A missing
	/// asset leaves a null entry.
	/// </summary>
	static AudioClip[] Clips(string path, int n) => Enumerable.Range(1, n).Select(i => Resources.Load<AudioClip>(path + i)).ToArray();

	/// A rider on the bike as SelectPlayer.Players holds them: hel_contr, join and cutting_anima on the root, the bike
	/// (rama, the only CapsuleCollider2D, with wheels, sprocket and pedals) and the body parts with their joints.
	/// The second rider is cut by the other two scripts instead: cutting_part on its body parts (their mesh: the root's),
	/// cutting on the root with the rig it names (Endless).
	public static GameObject Rider(string name, Transform parent, GameObject blood) {
		// Only the exact name "player2" selects the second variant.
		bool second = name == "player2";
		var root = B.Obj(name, parent, typeof(hel_contr), typeof(join), second ? typeof(cutting) : typeof(cutting_anima), typeof(load_pose), typeof(Pusher));
		root.tag = "player";
		var t = root.transform;
		// Built first, because every bike part is parented and hinged to it.
		var rama = Part("rama", t, 0f, 0f, typeof(SpriteRenderer), typeof(CapsuleCollider2D));
		rama.layer = LayerMask.NameToLayer("vehicle");
		GameObject Bike(string n, float x, float y, params Type[] types) {
			// Each bike part gets a SpriteRenderer, which c.vehspr reads, takes rama's layer and
			// is hinged to rama.
			var go = Part(n, rama.transform, x, y, types.Append(typeof(SpriteRenderer)).ToArray());
			go.layer = rama.layer;
			Joint<HingeJoint2D>(go, rama);
			return go;
		}
		var zad = Bike("coleso zad", -0.8f, -0.4f, typeof(CircleCollider2D), typeof(colission_zad), typeof(coliss_jump_zad), typeof(AddSoundHit));
		var per = Bike("coleso pered", 0.8f, -0.4f, typeof(CircleCollider2D), typeof(colission), typeof(coliss_jump), typeof(AddSoundHit));
		var zve = Bike("zve", 0f, -0.3f);
		var ped = Bike("ped", 0.15f, -0.45f);
		var pedf = Bike("pedf", -0.15f, -0.15f);
		// pedp and pedpf are not kept in variables; c.vehspr finds them by name, so renaming them
		// breaks that lookup.
		Bike("pedp", 0.15f, -0.45f);
		Bike("pedpf", -0.15f, -0.15f);
		foreach (var w in new[] { zad, per }) {
			var hit = w.GetComponent<AddSoundHit>();
			hit.player = root;
			hit.hj = w.GetComponent<HingeJoint2D>();
		}
		var backpack = B.Obj("backpack", rama.transform, typeof(SpriteRenderer));
		backpack.SetActive(false);
		var com = B.Obj("com", rama.transform);
		var centr = B.Obj("centr", rama.transform);
		centr.transform.localPosition = new Vector3(0f, 0.5f, 0f);

		var p = new GameObject[Parts.Length];
		for (int i = 0; i < Parts.Length; i++) {
			// Every body part has BoxCollider2D, Bone2D and AddBlood, and the same blood and
			// Sensitivity of 25.
			p[i] = Part(Parts[i], t, PartXY[2 * i], PartXY[2 * i + 1], typeof(BoxCollider2D), typeof(Anima2D.Bone2D), typeof(AddBlood));
			var ab = p[i].GetComponent<AddBlood>();
			ab.blood = blood; ab.player = root; ab.Sensitivity = 25f;
			// not on tors_a: cutting_part's tors_a cut destroys six SpringJoint2Ds under it (a nested rig); this one has two
			if (second && Parts[i] != "tors_a") p[i].AddComponent<cutting_part>().Force = 50000f;
		}
		// Looks a part up by name. A name not in Parts gives index -1 and throws.
		GameObject P(string n) => p[Array.IndexOf(Parts, n)];
		var torsB = P("tors_b");
		var torsA = P("tors_a");
		Joint<HingeJoint2D>(torsB, rama);
		// The second hinge from tors_b to rama has its motor off.
		Joint<HingeJoint2D>(torsB, rama).useMotor = false;
		torsB.AddComponent<ConstantForce2D>();
		Joint<SpringJoint2D>(torsB, rama);
		Joint<SpringJoint2D>(torsB, rama);
		Joint<FrictionJoint2D>(torsB, rama);
		Joint<HingeJoint2D>(torsA, torsB);
		// These are tors_a's two springs to rama, at anchors (0.3, 0.6) and (0.5, 0.6).
		Joint<SpringJoint2D>(torsA, rama).connectedAnchor = new Vector2(0.3f, 0.6f);
		Joint<SpringJoint2D>(torsA, rama).connectedAnchor = new Vector2(0.5f, 0.6f);
		torsA.AddComponent<ConstantForce2D>();
		Joint<HingeJoint2D>(P("head"), torsA);
		P("head").AddComponent<HelEnd>().Sensitivity = 25f;
		torsA.AddComponent<HelEnd>().Sensitivity = 25f;
		foreach (var side in new[] { "r", "l" }) {
			Joint<HingeJoint2D>(P("arm_" + side + "_a"), torsA);
			Joint<HingeJoint2D>(P("arm_" + side + "_b"), P("arm_" + side + "_a"));
			var hand = P("arm_" + side + "_c");
			// The hinge to arm_b must be added before the hinge to rama, so that
			// GetComponent<HingeJoint2D> (c.joint) returns the limb hinge.
			Joint<HingeJoint2D>(hand, P("arm_" + side + "_b"));
			// The hand's hinge and spring to rama start disabled; the FixedJoint2D holds the hand
			// on the bar.
			Joint<HingeJoint2D>(hand, rama).enabled = false;
			Joint<SpringJoint2D>(hand, rama).enabled = false;
			Joint<FixedJoint2D>(hand, rama);
			Joint<HingeJoint2D>(P("leg_" + side + "_a"), torsB);
			Joint<HingeJoint2D>(P("leg_" + side + "_b"), P("leg_" + side + "_a"));
			var foot = P("leg_" + side + "_c");
			Joint<HingeJoint2D>(foot, P("leg_" + side + "_b"));
			Joint<SpringJoint2D>(foot, rama).enabled = false;
			// The right foot is welded to ped, the left to pedf.
			Joint<FixedJoint2D>(foot, side == "r" ? ped : pedf);
		}
		var hag = Part("hag", t, 0f, 0f);
		Joint<HingeJoint2D>(hag, torsB);
		var ruk = Part("ruk", t, 0f, 0f);
		Joint<HingeJoint2D>(ruk, torsA);
		// hag and ruk are hinged, but start inactive.
		hag.SetActive(false);
		ruk.SetActive(false);
		var skin = B.Obj("skin", t);
		var meshes = new[] { "s_head", "s_neck", "s_tors_a", "s_tors_b", "s_arm_r_a", "s_arm_r_b", "s_arm_r_c", "s_arm_l_a", "s_arm_l_b",
			"s_arm_l_c", "s_leg_r_a", "s_leg_r_b", "s_leg_r_c", "s_leg_l_a", "s_leg_l_b", "s_leg_l_c", "s_cl_tors_a", "s_cl_tors_b", "s_cl_tors_c", "s_cl_tors_d" }
			.Select(n => {
				var r = B.Obj(n, skin.transform, typeof(SkinnedMeshRenderer), typeof(Anima2D.SpriteMeshInstance), typeof(skin_frame)).GetComponent<SkinnedMeshRenderer>();
				// the part in each of the menu's three skins (no art: named placeholders)
				r.GetComponent<skin_frame>().frames = Enumerable.Range(0, 3).Select(k => new Anima2D.SpriteMesh { name = "skin" + k + "/" + n }).ToArray();
				r.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
				r.sharedMesh = new Mesh();
				return r;
			}).ToArray();
		var audio = B.Obj("audio", t);
		// Five sources on one object. Indices 0 to 4 become gas, stop, wind, standart and udar;
		// only gas and wind get clips here.
		var src = Enumerable.Range(0, 5).Select(i => audio.AddComponent<AudioSource>()).ToArray();
		src[0].clip = Resources.Load<AudioClip>("Sounds/bike/gas");
		src[2].clip = Resources.Load<AudioClip>("Sounds/bike/wind");
		foreach (var s in src) s.playOnAwake = false;

		var h = root.GetComponent<hel_contr>();
		h.Player = 1;
		h.bone = torsB; h.zve = zve; h.coleso_zad = zad; h.coleso_per = per; h.ped1 = ped; h.ped2 = pedf; h.backpack = backpack;
		h.hag = hag; h.ruk = ruk; h.rama = rama; h.com = com; h.centr = centr;
		h.gas_audio = src[0]; h.stop_audio = src[1]; h.wind_audio = src[2]; h.standart_audio = src[3]; h.udar_audio = src[4];
		h.arm_ra = P("arm_r_a"); h.arm_la = P("arm_l_a"); h.arm_rd = P("arm_r_c"); h.arm_ld = P("arm_l_c");
		h.leg_ra = P("leg_r_a"); h.leg_la = P("leg_l_a"); h.leg_rc = P("leg_r_c"); h.leg_lc = P("leg_l_c"); h.tors_a = torsA;
		// Each hand and foot has only one SpringJoint2D: the disabled one to rama.
		h.joint = new[] { "arm_r_c", "arm_l_c", "leg_r_c", "leg_l_c" }.Select(n => P(n).GetComponent<SpringJoint2D>()).ToArray();
		h.blood_audio = Clips("Sounds/blood/", 8); h.hit_max = Clips("Sounds/hit/", 15); h.hit_bmx_audio = Clips("Sounds/bmx/", 5);
		h.bmx_wheel_audio = Clips("Sounds/wheel/", 3);
		h.speed = 10f; h.centram = new Vector2(0f, -0.2f); h.SpeedPed = 800f; h.jump = 300f;
		h.st1 = 2f; h.st2 = 5f; h.st3 = 10f; h.st4 = 1000f;
		h.speedmax1 = 900f; h.speedmax2 = 1200f; h.speedmax3 = 1500f; h.speedmax4 = 1800f;
		h.speedcol1 = 20f; h.speedcol2 = 30f; h.speedcol3 = 40f; h.speedcol4 = 50f;
		h.ramanacl = 150f; h.rama_nacl_max = 200f; h.SilaNog = 200f; h.speed_naklon = 0.02f;
		h.sj_l_new = new Vector2(0.1f, 0.5f); h.sj_r_new = new Vector2(0.7f, 0.5f); h.hodhel = new Vector2(50f, 0f);
		h.speedhag = 200f; h.speedruk = 200f;
		root.GetComponent<join>().centr = centr;
		root.GetComponent<load_pose>().NamePos = "p0_pos_0";
		// The second rider returns here, so it gets none of cutting_anima's fields.
		if (second) {
			Skin(root);
			root.AddComponent<Anima2D.SpriteMeshInstance>();
			for (int i = 0; i < 2; i++) B.Obj("BloodCollision", t, typeof(BloodCollision)).SetActive(false);
			Endless(root.GetComponent<cutting>(), rama, ped, pedf);
			return root;
		}
		var c = root.GetComponent<cutting_anima>();
		c.Skin = meshes;
		// Fourteen hinges, tors_a through leg_l_c, taking each part's first hinge: the one to its
		// parent.
		c.joint = Parts.Skip(1).Select(n => P(n).GetComponent<HingeJoint2D>()).ToArray();
		// Eight renderers in this order: frame, both wheels, the four pedal parts, then zve.
		c.vehspr = new[] { rama, zad, per, ped, pedf, rama.transform.Find("pedp").gameObject, rama.transform.Find("pedpf").gameObject, zve }
			.Select(g => g.GetComponent<SpriteRenderer>()).ToArray();
		c.obj_Tors_b = torsB; c.Hel = root; c.standart_audio = src[3]; c.blood_audio = Clips("Sounds/blood/", 5); c.SimpleBlood = blood;
		c.ForceHead = c.ForceTors = c.ForceRArmA = c.ForceLArmA = c.ForceRArmB = c.ForceLArmB = c.ForceRArmC = c.ForceLArmC = 50000f;
		c.ForceRLegA = c.ForceLLegA = c.ForceRLegB = c.ForceLLegB = c.ForceRLegC = c.ForceLLegC = 50000f;
		return root;
	}

	/// cutting's rig, with names of its own. hel_contr's joint dictionary, join's <part>_off, the pose files and cutting_part
	/// want the rider's parts named arm_r_c, head...; cutting keys the same parts as p_r_arm_c, p_Head...: so a rig of its own.
	/// p_Tors_a (five hidden blood children), the hinged parts p_* (a hidden blood child each; hands also hinged to the bar),
	/// hands and feet welded to bar and pedals, both torso parts on the bike by friction; the meshes, their bones <mesh>_par.
	static void Endless(cutting c, GameObject rama, GameObject pedR, GameObject pedL) {
		var rig = B.Obj("p_rig", c.transform).transform;
		var tors = B.Obj("p_Tors_a", rig, typeof(Rigidbody2D));
		for (int i = 0; i < 5; i++) B.Obj("blood", tors.transform).SetActive(false);
		// A p_ part hinged to `to`, with one hidden "blood" child.
		GameObject P(string n, GameObject to) {
			var go = B.Obj("p_" + n, rig);
			Joint<HingeJoint2D>(go, to);
			B.Obj("blood", go.transform).SetActive(false);
			return go;
		}
		P("Head", tors);
		var torsB = P("Tors_b", tors);
		c.Frictionjoint = new[] { Joint<FrictionJoint2D>(tors, rama), Joint<FrictionJoint2D>(torsB, rama) };
		c.FixedJoint = new FixedJoint2D[4];
		// k is the FixedJoint slot: right arm 0, left arm 1, right leg 2, left leg 3. Arms start
		// on p_Tors_a and are also hinged to rama; legs start on p_Tors_b and are welded to their
		// pedal.
		foreach (var (l, k) in new[] { ("l_arm", 1), ("r_arm", 0), ("l_leg", 3), ("r_leg", 2) }) {
			// The innermost call runs first, so _a, _b and _c are created in that order as rig
			// children.
			var end = P(l + "_c", P(l + "_b", P(l + "_a", k < 2 ? tors : torsB)));
			if (k < 2) Joint<HingeJoint2D>(end, rama);
			c.FixedJoint[k] = Joint<FixedJoint2D>(end, k < 2 ? rama : k == 2 ? pedR : pedL);
		}
		// Child 0 is p_Tors_a, which has no hinge. Children 1 to 14 are p_Head, p_Tors_b and the
		// twelve limb parts; each hand's first hinge is the one to its _b.
		c.joint = Enumerable.Range(1, rig.childCount - 1).Select(i => rig.GetChild(i).GetComponent<HingeJoint2D>()).ToArray();
		c.obj_Tors_a = tors;
		var meshes = B.Obj("p_meshes", c.transform).transform;
		c.Skin = "hel_a hel_b hel_c l_arm_a l_arm_b l_arm_c r_arm_a r_arm_b r_arm_c l_leg_t l_leg_a l_leg_b l_leg_c r_leg_a r_leg_b r_leg_c volos rubaha"
			.Split(' ').Select(n => Skin(B.Obj(n, meshes))).ToArray();
		var bones = B.Obj("p_bones", c.transform).transform;
		c.Bone = "l_arm_b l_arm_c r_arm_b r_arm_c l_leg_a l_leg_b l_leg_c r_leg_b r_leg_c Head Tors_a".Split(' ').Select(n => B.Obj(n + "_par", bones)).ToArray();
		// Every public field of cutting whose name starts with "Force" must be a float, or
		// SetValue throws.
		foreach (var f in typeof(cutting).GetFields().Where(f => f.Name.StartsWith("Force"))) f.SetValue(c, 50000f);
	}
}
