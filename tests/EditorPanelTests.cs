// The editor's panels change the selected objects and the level's settings: property panel, switch links,
// colour, depth and order, settings, missions, camera target, rider and pose, line width.
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static System.FormattableString;

/// <summary>
/// Each test draws or selects objects with taps and drags, opens a panel and sets its controls
/// through TestHost.Run. It then checks the selected RageSpline objects, the labels and the GB
/// values.
/// </summary>
public class EditorPanelTests {
	/// <summary>
	/// A new empty level. Five frames let the editor finish starting before any input arrives.
	/// </summary>
	static void Editor() {
		TestHost.Fresh();
		Host.Start("editor");
		TestHost.Run("frames 5");
	}


	// a box dragged from (x, y) to (x + 100, y + 100) with the box tool
	static void Box(int x, int y) => TestHost.Run("down " + x + " " + y, "move " + (x + 1) + " " + (y + 1), "move " + (x + 100) + " " + (y + 100), "up");
	/// <summary>
	/// Converts a world point to a screen tap. The coordinates are formatted with the invariant
	/// culture, so the command parses the same under any culture.
	/// </summary>
	static string Tap(Vector3 world) {
		var p = Camera.main.WorldToScreenPoint(world);
		return Invariant($"tap {p.x} {p.y}");
	}
	static RageSpline R(string name) => Host.Find(name).GetComponent<RageSpline>();
	/// <summary>
	/// Every scene object with this name. Boxes are named "b", so this returns each drawn box in
	/// the order Engine.All lists them.
	/// </summary>
	static RageSpline[] All(string name) => Engine.All().Where(g => g.name == name).Select(g => g.GetComponent<RageSpline>()).ToArray();
	/// <summary>
	/// Includes inactive children, so the label of a hidden control can still be read.
	/// </summary>
	static string Label(string name) => Host.Find(name).GetComponentInChildren<Text>(true).text;
	static bool On(string name) => Host.Find(name).activeSelf;
	/// <summary>
	/// Colours are compared as RGBA vectors within 0.001, because the HSV-to-RGB conversion is not
	/// exact.
	/// </summary>
	static void Near(Color a, Color b) => Assert.True(((Vector4)a - (Vector4)b).magnitude < 0.001f, a + " != " + b);
	/// <summary>
	/// Any logged error fails the test, not only exceptions.
	/// </summary>
	static void NoErrors() => Assert.Empty(Debug.Errors);

	[Fact]
	public void PropertyPanelWritesTheChosenPropertyOnTheSelection() {
		Editor();
		TestHost.Run("click Button_box");
		Box(400, 400);
		Box(700, 400);
		// Places a text at (600, 650) and a switch at (300, 200), then enters move mode. A tap at
		// (200, 650) hits empty space and clears the selection, as the later check that
		// SelectPhysic closes shows.
		TestHost.Run("click Button_text", "tap 600 650", "click Button_switch_object", "tap 300 200", "click Button_move", "tap 200 650");
		// Shift-tap adds the second box, so the panel writes to both boxes.
		TestHost.Run("tap 450 450", "key LeftShift down", "tap 750 450", "key LeftShift up", "click Button_physic");
		Assert.True(On("SelectPhysic"));
		// MASS and FRICTION share one slider. Choosing a button sets what the slider edits, and
		// its value goes to every selected object.
		TestHost.Run("click MASS", "set SLIDER 100", "click FRICTION", "set SLIDER 50");
		Assert.Equal(100, Host.Find("SLIDER").GetComponent<Slider>().maxValue);
		Assert.Equal("Friction", Label("text_slider"));
		Assert.All(All("b"), r => {
			// Both values reach the physics halved: slider 100 gives a mass of 50, and slider 50
			// gives a material friction of 25 while the spline keeps 50.
			Assert.Equal(50f, r.mass);
			Assert.Equal(50, r.friction);
			Assert.Equal(25f, r.GetComponent<PolygonCollider2D>().sharedMaterial.friction, 3);
		});
		Assert.Equal("50.5", Label("MASS"));
		// The button of the chosen property is tinted orange (1, 0.5, 0).
		Assert.Equal(new Color(1, 0.5f, 0), Host.Find("FRICTION").GetComponent<Image>().color);
		TestHost.Run("tap 200 650");
		Assert.False(On("SelectPhysic"));
		// text: the alignment goes to the text and its own label, not to the light panel's
		TestHost.Run("tap 600 650", "click Button_physic", "click ALIGNMENT", "set SLIDER 2");
		Assert.Equal(TextAlignment.Right, R("t").GetComponentInChildren<TextMesh>().alignment);
		Assert.Equal("Right", Label("ALIGNMENT"));
		Assert.Equal("0", Label("WIDTH"));
		// a switch: its settings
		TestHost.Run("tap 200 650", "tap 300 200", "click Button_physic", "click DELAY", "set SLIDER 15");
		Assert.True(On("SelectObject"));
		Assert.Equal(1.5f, R("w").tr_delay);
		Assert.Equal("1.5", Label("DELAY"));
		NoErrors();
	}

	[Fact]
	public void LinkInvertAndUnlinkASwitchAndHearItsSound() {
		Editor();
		TestHost.Run("click Button_box");
		Box(400, 400);
		Box(700, 400);
		TestHost.Run("click Button_switch_object", "tap 600 200", "click Button_move", "tap 200 650");
		var b = All("b");
		// Selects the switch first, then shift-adds both boxes. Opening the panel with this
		// selection links the switch to the boxes, or unlinks it when they are already linked.
		void SelectAll() => TestHost.Run("tap 200 650", "tap 600 200", "key LeftShift down", "tap 450 450", "tap 750 450", "key LeftShift up", "click Button_physic");
		SelectAll();
		var w = R("w");
		// o1 and o2 are the ids of the two targets, 1 and 2, in selection order.
		Assert.Equal((1, 2), (w.o1, w.o2));
		Assert.All(b, r => Assert.Contains(w, r.SwSpine));
		// The second line renderer draws the switch's links. Its point 2 sits on the second box
		// until INVERT swaps the targets.
		var line = w.GetComponentsInChildren<LineRenderer>()[1];
		Assert.Equal(b[1].transform.position, line.GetPosition(2));
		TestHost.Run("tap 200 650", "tap 600 200", "click Button_physic", "click INVERT");
		// INVERT swaps o1 and o2 and sets tr_invert to 1.
		Assert.Equal((2, 1, 1), (w.o1, w.o2, w.tr_invert));
		Assert.Equal(b[0].transform.position, line.GetPosition(2));
		// the same three again: unlinked from both
		SelectAll();
		Assert.Equal((0, 0), (w.o1, w.o2));
		Assert.All(b, r => Assert.DoesNotContain(w, r.SwSpine));
		// a sound switch: volume and 3D go to the preview
		TestHost.Run("tap 200 650", "click Button_switch_sound", "tap 900 200", "click Button_move", "tap 200 650", "tap 900 200", "click Button_physic",
			"click SW_SOUND_C", "set SLIDER 2", "click SW_SOUND_V", "set SLIDER 5", "click SW_SOUND_3D", "set SLIDER 3", "click TEST_SOUND");
		// Slider 2 on SW_SOUND_C selects the category shown as "Nature".
		Assert.Equal("Nature", Host.Find("SW_SOUND_C").GetComponentInChildren<Text>().text);
		var a = Camera.main.GetComponent<AudioSource>();
		// Volume 5 and 3D 3 reach the camera's AudioSource as tenths: 0.5 and 0.3.
		Assert.Equal((0.5f, 0.3f), (a.volume, a.spatialBlend));
		NoErrors();
	}

	[Fact]
	public void ColourPresetAndPipette() {
		Editor();
		TestHost.Run("click Button_box");
		Box(400, 400);
		Box(700, 400);
		TestHost.Run("click Button_move", "tap 200 650", "tap 450 450", "click Button_color");
		Assert.True(On("SelectColor"));
		// Saturation and value 1 with hue 0.5 make cyan. The clicked preset takes that colour, and
		// so do the selected box and the colour button.
		TestHost.Run("set ColorS 1", "set ColorV 1", "set ColorH 0.5", "click Button_preset_c2");
		var b = All("b");
		var cyan = new Color(0, 1, 1);
		Near(cyan, b[0].fillColor1);
		Near(cyan, Host.Find("Button_color").GetComponent<Image>().color);
		Near(cyan, Host.Find("Button_preset_c2").GetComponent<Image>().color);
		// Only the box that was selected changes colour.
		Assert.NotEqual(cyan, b[1].fillColor1);
		// the pipette takes the other box's colour, and the sliders show it
		TestHost.Run("tap 200 650", "click Button_pipet", "tap 750 450");
		Near(b[1].fillColor1, Host.Find("Button_color").GetComponent<Image>().color);
		// The value slider must show the V component of the colour the pipette picked up.
		Color.RGBToHSV(b[1].fillColor1, out _, out _, out float v);
		Assert.Equal(v, Host.Find("ColorV").GetComponent<Slider>().value, 3);
		NoErrors();
	}

	[Fact]
	public void DepthOrderAndJumpToTheLayerOfAnObject() {
		TestHost.Fresh();
		// Set before the editor starts, so it opens on depth 10 and order 3, as the order label
		// shows.
		GB.Depth = 10;
		GB.Order = 3;
		Host.Start("editor");
		Assert.Equal("3", Label("SliderORDER"));
		TestHost.Run("set SliderDEPTH 2", "set SliderORDER 7");
		Assert.Equal((2f, 7), (GB.Depth, GB.Order));
		Assert.Equal("7", Label("SliderORDER"));
		TestHost.Run("click Button_box");
		Box(400, 400);
		Assert.Equal(1f, R("b").transform.position.z); // drawn on layer 2's plane, z = 2/2 as DEPTH puts it
		TestHost.Run("click Button_move", "tap 200 650", "tap 450 450", "click Button_layer");
		Assert.True(On("SelectLayerObj"));
		// The layer panel moves the selected box to depth 10, which gives z 5, sorting layer "z
		// 10" and order 4.
		TestHost.Run("click DEPTH", "set SLIDER 10", "click ORDER", "set SLIDER 4");
		var b = R("b");
		Assert.Equal((10, 5f, "z 10"), (b.layer, b.transform.position.z, b.GetComponent<Renderer>().sortingLayerName));
		Assert.Equal(4, b.GetComponent<Renderer>().sortingOrder);
		Assert.Equal(("10", "4"), (Label("DEPTH"), Label("ORDER")));
		// a double tap on it (now further away) from another layer goes to its layer
		var at = Tap(b.GetComponent<Collider2D>().bounds.center);
		TestHost.Run("tap 200 650", "frames 30", at, at);
		Assert.Equal(10f, GB.Depth);
		Assert.Equal(10f, Host.Find("SliderDEPTH").GetComponent<Slider>().value);
		var rig = Host.Find("CameraRig").transform;
		Assert.Equal(10f, rig.localPosition.z);
		// The camera rig moves to the object's x and y, and its local z goes to the depth.
		Assert.Equal((Vector2)b.transform.position, (Vector2)rig.position);
		NoErrors();
	}

	[Fact]
	public void SettingsSetBackgroundGridLightAndLevelToggles() {
		Editor();
		TestHost.Run("click Button_setting");
		Assert.True(On("SettingMenu"));
		// Grid slider 80 gives 2 and light slider 250 gives 0.25. The light also sets DayLight's
		// time, and the label shows it as a clock.
		TestHost.Run("set BackS 1", "set BackV 1", "set BackH 0.5", "set SliderGrid 80", "set SliderLight 250", "set BACKGROUND on", "set START on", "set NOMUSIC on");
		Assert.Equal(new Color(0, 1, 1), Camera.main.backgroundColor);
		Assert.Equal((2f, 0.25f), (GB.Grid, GB.Light));
		Assert.Equal(0.25f, Camera.main.GetComponent<DayLight>().time);
		Assert.Equal("05:59:59", Label("SliderLight"));
		Assert.Equal((true, true, true), (GB.b_col_on, GB.start_on, GB.no_music));
		// Turning the background colour on hides Pogoda, and turning it off brings Pogoda back.
		Assert.False(On("Pogoda"));
		TestHost.Run("set BACKGROUND off");
		Assert.True(On("Pogoda"));
		NoErrors();
	}

	/// <summary>
	/// Each child of parMission is one mission row.
	/// </summary>
	static Transform Row(int i) => Host.Find("parMission").transform.GetChild(i);
	static InputField[] Fields(int row) => Row(row).GetComponentsInChildren<InputField>(true);
	/// <summary>
	/// Setting InputField.text raises its change event, and the test expects that event to update
	/// SaveJSON.
	/// </summary>
	static void Set(int row, string field, string text) => Fields(row).First(f => f.name == field).text = text;

	[Fact]
	public void MissionRowsShowEditAndDeleteTheLevelsMissions() {
		TestHost.Fresh();
		var save = new SaveClass { cam_scal = 10f / 35.5f };
		// A count mission (m = 1) with n = 4 and 3 coins.
		save.m.Add(new mission { m = 1, n = 4, t = "Many", c = 3 });
		var file = Path.Combine(Application.persistentDataPath, "levels", "M");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllBytes(file, TestHost.Pack(save));
		Host.Start("editor", "M");
		TestHost.Run("frames 5");
		Assert.Equal(new[] { "0", "4", "Many", "3" }, Fields(0).Select(f => f.text));
		Assert.Equal("Count", Row(0).GetComponentInChildren<Dropdown>(true).captionText.text);
		Assert.True(Row(0).Find("NMission").gameObject.activeSelf);
		// A count mission shows its count field and hides the time field.
		Assert.False(Row(0).Find("TimeMission").gameObject.activeSelf);
		// a new row, then the fields of both
		TestHost.Run("click Button_setting", "click Button_add_mission");
		Set(1, "Time", "25");
		Set(1, "MissionText", "Fast");
		Set(0, "Coins", "5");
		// Dropdown value 0 turns the row into a time mission, which shows TimeMission.
		Row(0).GetComponentInChildren<Dropdown>(true).value = 0;
		// The same mission list the rows edit, so later reads of m see every change.
		var m = Camera.main.GetComponent<Draw_my>().SaveJSON.m;
		Assert.Equal((0, 5), (m[0].m, m[0].c));
		Assert.Equal((0, 25f, "Fast"), (m[1].m, m[1].v, m[1].t));
		Assert.True(Row(0).Find("TimeMission").gameObject.activeSelf);
		// a mission switch names its mission
		TestHost.Run("click Button_switch_mission", "tap 600 200", "click Button_move", "tap 200 650", "tap 600 200",
			"click Button_physic", "click SW_MISSION", "set SLIDER 1");
		// Slider 1 picks the mission at index 1, and the label shows its text, "Fast".
		Assert.Equal((1, "Fast"), (R("w").mission_n, Label("SW_MISSION")));
		// deleting the first row: the second is now the first
		TestHost.Run("tap 200 650");
		// Clicks at most twice, because the menu's state after the taps is not fixed.
		for (int i = 0; i < 2 && !On("SettingMenu"); i++) TestHost.Run("click Button_setting");
		// The row's first button deletes that row.
		Row(0).GetComponentInChildren<Button>().Press();
		TestHost.Run("frames 1");
		Set(0, "Coins", "2");
		// Only "Fast" remains, and row 0 now edits it.
		Assert.Equal(("Fast", 2), (m.Single().t, m[0].c));
		NoErrors();
	}

	[Fact]
	public void CameraSwitchTargetAcceptCancelReset() {
		Editor();
		TestHost.Run("click Button_switch_camera", "tap 600 200", "click Button_move", "tap 200 650", "tap 600 200", "click Button_physic");
		var w = R("w");
		var rig = Host.Find("CameraRig").transform;
		var start = rig.position;
		// Opening the camera menu moves the rig to the switch's target when one is set, and
		// otherwise leaves it where it is.
		void Open() => TestHost.Run("click SET_CAMERA", "frames 20");
		Open();
		Assert.True(On("MenuCamera"));
		Assert.False(On("CanvasMenu"));
		Assert.Equal(start, rig.position);
		rig.position = new Vector3(5, 3, rig.position.z);
		TestHost.Run("click ButtonAcceptCamera", "frames 20");
		// Accept stores the main camera's position as the switch's target.
		Assert.Equal(Camera.main.transform.position, w.tr_cam_pos);
		Assert.Equal(new Vector2(5, 3), (Vector2)w.tr_cam_pos);
		Assert.False(On("MenuCamera"));
		// cancel keeps the target; reset clears it
		rig.position = start;
		Open();
		Assert.Equal(new Vector2(5, 3), (Vector2)rig.position);
		rig.position = new Vector3(1, 1, rig.position.z);
		TestHost.Run("click ButtonCancelCamera", "frames 20");
		// Cancel leaves the stored target unchanged.
		Assert.Equal(new Vector2(5, 3), (Vector2)w.tr_cam_pos);
		Open();
		TestHost.Run("click ButtonResetCamera", "frames 30");
		Assert.Equal(new Vector3(0, 0, -1), w.tr_cam_pos);
		Assert.True(On("CanvasMenu"));
		NoErrors();
	}

	[Fact]
	public void RiderPoseAttachesTheBike() {
		Editor();
		var player = Host.Find("PlayerObj");
		TestHost.Run("click Button_move", Tap(player.transform.position), "click Button_physic");
		Assert.True(On("SelectTriggerPlayer"));
		TestHost.Run("click POSE", "set SLIDER 1");
		Assert.Equal(1, GB.POSE);
		Assert.True(On("PlayerBike"));
		// In the bike pose the Capsule is reparented under PlayerBike, and pose 0 puts it back
		// under Player0.
		Assert.Equal("PlayerBike", Host.Find("Capsule").transform.parent.name);
		// Pose 1 takes bone positions from the p0_pos_1 resource, and bone3 of Player0 must match
		// its fourth entry.
		var pose = JsonUtility.FromJson<SavePos>(Resources.Load<TextAsset>("p0_pos_1").text);
		Assert.Equal(pose.pos[3], Host.Find("Player0").transform.Find("bone3").localPosition);
		TestHost.Run("set SLIDER 0");
		Assert.False(On("PlayerBike"));
		Assert.Equal("Player0", Host.Find("Capsule").transform.parent.name);
		// Player 1 shows the Player1 rider and hides Player0.
		TestHost.Run("click PLAYER", "set SLIDER 1");
		Assert.Equal(1, GB.PLAYER);
		Assert.True(On("Player1"));
		Assert.False(On("Player0"));
		TestHost.Run("tap 200 650");
		Assert.False(On("SelectTriggerPlayer"));
		NoErrors();
	}

	[Fact]
	public void LineWidthPanelSetsTheLinesWidth() {
		Editor();
		// Draws two strokes with the line tool, which opens the width panel with a width of 0.1.
		TestHost.Run("click Button_line", "down 500 400", "move 520 420", "move 540 430", "up", "down 600 400", "move 620 420", "move 640 430", "up");
		Assert.True(On("SelectWidth"));
		Assert.Equal(0.1f, Host.Find("LineWidth").GetComponent<Slider>().value, 3);
		TestHost.Run("set LineWidth 0.5");
		// The width goes to GB.Rage and also to the drawn line "l", where it stays after switching
		// to another tool.
		Assert.Equal(0.5f, GB.Rage.OutlineWidth);
		TestHost.Run("click Button_box");
		Assert.False(On("SelectWidth"));
		Assert.Equal(0.5f, R("l").OutlineWidth);
		NoErrors();
	}
}
