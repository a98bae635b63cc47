// The host's "editor" scene: the objects, scripts, children and names the scripts expect (what the scene file holds in Unity).
using System.Collections.Generic;
using System.Linq;
using Lean;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// menu is shared by Btns, Btn and Stroke while Build runs; Build copies it to Draw_my.MenuButtons
/// when it ends.
/// </summary>
public static class EditorScene {
	static readonly List<Button> menu = new List<Button>();

	public static void Build() {
		// menu is static, so without clearing it a second build would keep the buttons of the
		// earlier, destroyed scene.
		menu.Clear();
		new GameObject("EventSystem", typeof(EventSystem));
		// camera rig: the zoomed parent (Draw_my.MainCamera/inputCamera, Camera.allCameras[0]) and Camera.main at z -35.5 in it
		var rig = new GameObject("CameraRig", typeof(Camera)).GetComponent<Camera>();
		// The child camera sits at local z -35.5, and with this scale it ends 35.5 × 10 / 35.5 =
		// 10 units in front of the rig along z.
		rig.transform.localScale = Vector3.one * (10f / 35.5f);
		var cam = B.Obj("MainCamera", rig.transform, typeof(Camera), typeof(AudioSource));
		// The tag makes this camera Camera.main, the object that MissionRow and the popup send
		// their messages to.
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, 0, -35.5f);
		// Camera.main carries the editor: Draw_my and the scripts it messages (SendMessage to its own object)
		var sp = cam.AddComponent<SelectPlayer>();
		// All editor scripts share this one object, so a SendMessage to the camera reaches every
		// one of them.
		var dm = cam.AddComponent<Draw_my>();
		var drag = cam.AddComponent<Drag>();
		var kb = cam.AddComponent<Keyboard17>();
		var st = cam.AddComponent<SliderTrigger>();
		var col = cam.AddComponent<SliderColorHSV>();
		var bg = cam.AddComponent<SliderBackgroundColor>();
		cam.AddComponent<RapidBlurEffect>().enabled = false;
		cam.AddComponent<PointMarkers>();
		cam.AddComponent<DayLight>();
		new GameObject("LeanTouch", typeof(LeanTouch));
		// The scaled rig is what Draw_my and Drag use as their camera, not the child camera.
		dm.MainCamera = dm.inputCamera = drag.MainCamera = rig;

		// level objects
		dm.Objects = B.Obj("Objects");
		dm.Special = B.Obj("Special");
		// One object is shared as Centr by three scripts.
		dm.Centr = drag.Centr = st.Centr = B.Obj("Centr");
		dm.PlayerObj = Icon("PlayerObj", "player", new Vector3(0, 1, 0));
		dm.PlayerBike = Icon("PlayerBike", "player", new Vector3(0, 1, 0));
		// The bike marker gets a capsule collider child and starts hidden.
		B.Obj("Capsule", dm.PlayerBike, typeof(CapsuleCollider2D));
		dm.PlayerBike.SetActive(false);
		dm.Finish = Icon("Finish", "finish", new Vector3(10, 1, 0));
		// Both riders hang under PlayerObj; the second starts hidden.
		sp.Players = new[] { B.Obj("Player0", dm.PlayerObj), B.Obj("Player1", dm.PlayerObj) };
		sp.Players[1].SetActive(false);
		// the riders' bones that a pose (Resources p{PLAYER}_pos_{POSE}) places
		foreach (var pl in sp.Players) { pl.AddComponent<load_pose>(); for (int i = 0; i < 15; i++) B.Obj("bone" + i, pl.transform, typeof(Anima2D.Bone2D)); }
		dm.Pogoda = B.Obj("Pogoda");
		dm.Star = new GameObject("Star", typeof(ParticleSystem), typeof(ParticleSystemRenderer)).GetComponent<ParticleSystemRenderer>();
		// Four frame edges, each a unit-long segment in local space: the first two run along x,
		// the last two along y, and all start hidden.
		drag.Ramka = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			drag.Ramka[i] = new GameObject("Ramka" + i, typeof(LineRenderer));
			var lr = drag.Ramka[i].GetComponent<LineRenderer>();
			lr.useWorldSpace = false;
			lr.SetPosition(0, i < 2 ? new Vector3(-0.5f, 0, 0) : new Vector3(0, -0.5f, 0));
			lr.SetPosition(1, i < 2 ? new Vector3(0.5f, 0, 0) : new Vector3(0, 0.5f, 0));
			drag.Ramka[i].SetActive(false);
		}

		// Root of every panel below; it has no Canvas component, only a RectTransform.
		var canvas = B.UI("Canvas", null).transform;
		// top menu (CanvasMenu: layer 0 draw sub-menu, 1 switch sub-menu, 2 bottom object menu; "_b" states run backwards)
		var cm = B.UI("CanvasMenu", canvas);
		dm.CanvasMenu = cm;
		var an = cm.AddComponent<Animator>();
		// The six states pair up by layer: each state name ending in _b gets -1f, its partner 1f.
		foreach (var (s, l) in new[] { ("menu_obj_b", 0), ("menu_obj", 0), ("menu_switch_b", 1), ("menu_switch", 1), ("down_menu_show_b", 2), ("down_menu_show", 2) })
			an.DefineState(s, l, s.EndsWith("_b") ? -1f : 1f);
		var top = B.UI("TopMenu", cm.transform).transform;
		dm.text_tool = B.Text("text_tool", top);
		Btns(top, "Button_play", "Button_move", "Button_draw", "Button_switch", "Button_light", "Button_color", "Button_pipet", "Button_layer_set", "Button_grid", "Button_foto", "Button_setting", "Button_help", "Button_exit");
		// Stroke looks its button up in menu, so the top buttons must already be added by Btns;
		// otherwise Btn returns null and this throws.
		dm.str_image_mov = Stroke("Button_move");
		dm.str_image = Stroke("Button_draw");
		dm.str_image_switch = Stroke("Button_switch");
		Btn("Button_draw").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/editor/polygon");
		Btn("Button_switch").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/editor/switch_obj");
		// The colour script and Draw_my get the same Image.
		dm.ColorButton = col.ColorButton = Btn("Button_color").GetComponent<Image>();
		dm.MenuAddObj = B.UI("MenuAddObj", cm.transform);
		Btns(dm.MenuAddObj.transform, "Button_polygon", "Button_box", "Button_line", "Button_circle", "Button_text");
		dm.MenuAddSwitch = B.UI("MenuAddSwitch", cm.transform);
		Btns(dm.MenuAddSwitch.transform, "Button_switch_object", "Button_switch_camera", "Button_switch_mission", "Button_switch_sound", "Button_switch_checkpoint", "Button_switch_weather", "Button_switch_fix");
		dm.MenuObj = B.UI("MenuObj", cm.transform);
		Btns(dm.MenuObj.transform, "Button_rotate", "Button_scale", "Button_layer", "Button_physic", "Button_lock", "Button_erase");
		// The object menu starts hidden.
		dm.MenuObj.SetActive(false);
		dm.MenuDraw = B.UI("MenuDraw", cm.transform);
		Btns(dm.MenuDraw.transform, "Button_create", "Button_addpoint");

		// drawing depth and order (layer_show)
		dm.SelectLayer = Panel("SelectLayer", canvas, false);
		// Whole-number ranges: depth -50..100, order -1000..1000, both starting at 0.
		dm.DEPTH = Slider("SliderDEPTH", dm.SelectLayer.transform, -50, 100, 0, true);
		dm.ORDER = Slider("SliderORDER", dm.SelectLayer.transform, -1000, 1000, 0, true);

		// colour panel (SliderColorHSV) with the presets
		col.SelectColor = Panel("SelectColor", canvas);
		col.SliderHSV = Slider("ColorH", col.SelectColor.transform, 0, 1, 0);
		col.SliderS = Slider("ColorS", col.SelectColor.transform, 0, 1, 0);
		col.SliderV = Slider("ColorV", col.SelectColor.transform, 0, 1, 0);
		col.SliderA = Slider("ColorA", col.SelectColor.transform, 0, 1, 0);
		col.SliderA_spr = B.UI("SliderA_spr", col.SelectColor.transform, typeof(Image)).GetComponent<Image>();
		// Adds Button_preset_c1 to Button_preset_c6; these also land in MenuButtons.
		for (int i = 1; i <= 6; i++) Btns(col.SelectColor.transform, "Button_preset_c" + i);

		// level settings (SliderBackgroundColor), level actions and missions
		var set = bg.SettingMenu = dm.SettingMenu = Panel("SettingMenu", canvas);
		dm.SettingMenuFon = Panel("SettingMenuFon", canvas, false);
		bg.SliderH = Slider("BackH", set.transform, 0, 1, 0);
		bg.SliderS = Slider("BackS", set.transform, 0, 1, 0);
		bg.SliderV = Slider("BackV", set.transform, 0, 1, 0);
		// Grid size runs 1..80 from 40, light 0..1000 from 540, both in whole steps.
		bg.SliderGrid = Slider("SliderGrid", set.transform, 1, 80, 40, true);
		bg.SliderLight = Slider("SliderLight", set.transform, 0, 1000, 540, true);
		bg.BACKGROUND = Toggle("BACKGROUND", set.transform);
		bg.START = Toggle("START", set.transform);
		bg.NOMUSIC = Toggle("NOMUSIC", set.transform);
		Btns(set.transform, "Button_rename", "Button_duplicate", "Button_delete", "Button_upload", "Button_makephoto");
		dm.Text_MISSION_button = B.Text("Text_MISSION_button", set.transform, "MISSIONS").gameObject;
		var missions = B.UI("Missions", set.transform).transform;
		dm.parMission = B.UI("parMission", missions).transform;
		// This button is made directly rather than through Btns, so it is not part of MenuButtons.
		B.Button("Button_add_mission", missions, "+").onClick.AddPersistentListener(dm, "AddMission");

		// property panel (SliderTrigger): one slider, one panel per kind, a button per property (name = property)
		var ct = B.UI("CanvasTrigger", canvas);
		st.Canvas = ct.AddComponent<Animator>();
		foreach (var s in new[] { "menu_animation_b", "menu_animation", "menu_animation2", "menu_animation_b2" })
			st.Canvas.DefineState(s, 0, s.Contains("_b") ? -1f : 1f);
		st.text_slider = B.Text("text_slider", ct.transform);
		st.SLIDER = Slider("SLIDER", ct.transform, 0, 1, 0, true);
		B.Button("SliderMinus", ct.transform, "-").onClick.AddPersistentListener(st, "SetSlider", -1);
		// Both buttons call SetSlider, with -1 and 1 as their arguments.
		B.Button("SliderPlus", ct.transform, "+").onClick.AddPersistentListener(st, "SetSlider", 1);
		// These three property buttons come first on each panel that is given std.
		string[] std = { "ACTIVATE_OBJECT", "DELAY", "ONCE" };
		// "SET_CAMERA:SetCamF" makes a button named SET_CAMERA that calls SetCamF; names without a
		// colon call SetSwitch.
		st.SelectTriggerCamera = Props(ct, st, "SelectTriggerCamera", std, "SET_CAMERA:SetCamF", "GAZ_HEL", "FOLLOW", "CINEMATIC", "FINISH");
		st.SelectPhysic = Props(ct, st, "SelectPhysic", null, "MASS", "FRICTION", "BOUNCE", "COLLISION", "SMOOTH", "SHADOW", "LIGHT", "HIDE", "STAY", "KILL");
		// The panel is named SelectLayerObj, while the field is SelectLayer.
		st.SelectLayer = Props(ct, st, "SelectLayerObj", null, "DEPTH", "ORDER");
		st.SelectText = Props(ct, st, "SelectText", null, "ALIGNMENT", "SIZE", "SUB");
		st.SelectObject = Props(ct, st, "SelectObject", std, "INVERT:invertF", "SW_MASS", "ROTATE", "MOVE_X", "MOVE_Y", "RELATIVE", "OBJECT");
		st.SelectTriggerMission = Props(ct, st, "SelectTriggerMission", std, "SW_MISSION");
		st.SelectTriggerSound = Props(ct, st, "SelectTriggerSound", std, "SW_SOUND_C", "SW_SOUND", "SW_SOUND_V", "SW_SOUND_3D", "SW_SOUND_L", "TEST_SOUND:TestSound");
		st.SelectTriggerWeather = Props(ct, st, "SelectTriggerWeather", std, "TIME_OF_DAY", "SPEED", "RAIN", "LIGHTNING");
		st.SelectTriggerFix = Props(ct, st, "SelectTriggerFix", null, "COLLISION_FIX", "FIX");
		st.SelectTriggerPlayer = Props(ct, st, "SelectTriggerPlayer", null, "PLAYER", "POSE");
		st.SelectTriggerLight = Props(ct, st, "SelectTriggerLight", null, "POINTLIGHT", "WIDTH", "HEIGHT", "INTENSITY");
		// Three sound categories with three sounds each.
		st.SoundList = new List<ItemToDrop> {
			new ItemToDrop { category = "Signals", sound = new[] { "beep", "bell", "horn" } },
			new ItemToDrop { category = "Machines", sound = new[] { "motor", "saw", "gear" } },
			new ItemToDrop { category = "Nature", sound = new[] { "wind", "rain", "thunder" } },
		};

		// level-name keyboard (Keyboard17; keys from the Sprites/ButtonKey* prefabs) and the text editor of "t" objects
		dm.KeyboardGroup = kb.KeyboardGroup = Panel("KeyboardGroup", canvas);
		// The keyboard's target object is the camera itself.
		kb.message = cam;
		kb.field = new[] { EditorPrefabs.Field("LevelNameField", dm.KeyboardGroup.transform) };
		kb.WeightHeight = new Vector2(120, 110);
		// The keys are built while the group is still active; the group is hidden only afterwards.
		B.Keys(kb);
		dm.KeyboardGroup.SetActive(false);
		dm.KeyboardTextGroup = Panel("KeyboardTextGroup", canvas, false);
		dm.KeyboardText = EditorPrefabs.Field("KeyboardText", dm.KeyboardTextGroup.transform);
		B.Button("ButtonOkText", dm.KeyboardTextGroup.transform, "OK").onClick.AddPersistentListener(dm, "enter_edit_text");
		B.Button("ButtonCancelText", dm.KeyboardTextGroup.transform, "CANCEL").onClick.AddPersistentListener(dm, "closed_edit_text");

		// the popup (show_popup is sent to the camera): buttons no, okay, yes
		B.Popup(cam, canvas);
		// line width panel (show_width / hide_width)
		var sw = cam.AddComponent<SliderWidth>();
		sw.SelectWidth = Panel("SelectWidth", canvas, false);
		// Non-whole range 0.05..1, starting at 0.1.
		sw.WIDTH = Slider("LineWidth", sw.SelectWidth.transform, 0.05f, 1f, 0.1f);
		// other menus
		dm.PauseMenu = Panel("PauseMenu", canvas, false);
		dm.PauseMenuFon = Panel("PauseMenuFon", canvas, false);
		dm.MenuHelpMobile = Panel("MenuHelpMobile", canvas, false);
		B.Button("ButtonClosedHelp", dm.MenuHelpMobile.transform, "OK").onClick.AddPersistentListener(dm, "closed_help");
		dm.MenuCamera = Panel("MenuCamera", canvas, false);
		Btns(dm.MenuCamera.transform, "ButtonCancelCamera", "ButtonAcceptCamera");
		B.Button("ButtonResetCamera", dm.MenuCamera.transform, "RESET").onClick.AddPersistentListener(dm, "ResetCamera");
		dm.MenuPhoto = Panel("MenuPhoto", canvas, false);
		dm.MenuPhoto.AddComponent<CanvasGroup>();
		dm.ImagePhoto = B.UI("ImagePhoto", dm.MenuPhoto.transform, typeof(Image)).GetComponent<Image>();
		dm.ImageText = B.Text("ImageText", dm.MenuPhoto.transform);
		Btns(dm.MenuPhoto.transform, "Button_BackPhoto");
		// upload panel: Text[1] level name, Text[2] login, Image[2] preview
		dm.LevelUpload = Panel("LevelUpload", canvas, false);
		// With the panel's own Image first, Frame and Preview become Image[1] and Image[2]; Title
		// is Text[0].
		foreach (var t in new[] { "Title", "LevelName", "Login" }) B.Text(t, dm.LevelUpload.transform, t == "Title" ? "UPLOAD LEVEL" : "");
		B.UI("Frame", dm.LevelUpload.transform, typeof(Image));
		B.UI("Preview", dm.LevelUpload.transform, typeof(Image));
		Btns(dm.LevelUpload.transform, "OkayUpload", "CancelUpload");
		// The copy is taken last, so only buttons made through Btns, and none made directly with
		// B.Button, are in MenuButtons.
		dm.MenuButtons = menu.ToArray();
	}

	/// <summary>
	/// Returns the first button with that name, or null if none was added yet.
	/// </summary>
	static Button Btn(string name) => menu.Find(b => b.name == name);

	// Buttons of Draw_my.MenuButtons (Start wires them by name).
	static void Btns(Transform parent, params string[] names) {
		foreach (var n in names) menu.Add(B.Button(n, parent));
	}

	static Image Stroke(string button) => B.UI("Stroke", Btn(button).transform, typeof(Image)).GetComponent<Image>();

	static GameObject Panel(string name, Transform parent, bool active = true) {
		var go = B.UI(name, parent, typeof(Image));
		go.SetActive(active);
		return go;
	}

	// Slider with its background (Image[0]), fill (Image[1]) and label (Text[0]).
	static Slider Slider(string name, Transform parent, float min, float max, float value, bool whole = false) {
		// The slider's Image is the background and Fill is a second Image, matching the indexes
		// the comment above names.
		var s = B.UI(name, parent, typeof(Image)).AddComponent<Slider>();
		B.UI("Fill", s.transform, typeof(Image));
		B.Text("Text", s.transform);
		// wholeNumbers, min and max are set before value; with the default 0..1 range, 540 would
		// be clamped to 1.
		s.wholeNumbers = whole;
		s.minValue = min;
		s.maxValue = max;
		s.value = value;
		return s;
	}

	static Toggle Toggle(string name, Transform parent) {
		var t = B.UI(name, parent, typeof(Image)).AddComponent<Toggle>();
		B.UI("Checkmark", t.transform, typeof(Image));
		B.Text("Label", t.transform, name);
		return t;
	}

	// A SliderTrigger panel: one button per property (Image + one Text), wired to SetSwitch ("NAME:Method" to another method).
	static GameObject Props(GameObject ct, SliderTrigger st, string name, string[] first, params string[] props) {
		// A null first list counts as empty, and each property button starts with the text "0".
		var p = Panel(name, ct.transform, false);
		foreach (var n in (first ?? new string[0]).Concat(props)) {
			var a = n.Split(':');
			B.Button(a[0], p.transform, "0").onClick.AddPersistentListener(st, a.Length > 1 ? a[1] : "SetSwitch");
		}
		return p;
	}

	// Rider, bike and finish markers: RageSpline icons the editor drags by their tag.
	static GameObject Icon(string name, string tag, Vector3 pos) {
		// The name doubles as the icon, so PlayerObj loads the texture Sprites/editor/PlayerObj.
		var go = EditorPrefabs.Shape(new GameObject(name), 0.5f, 0.5f, name);
		go.tag = tag;
		go.transform.position = pos;
		return go;
	}
}
