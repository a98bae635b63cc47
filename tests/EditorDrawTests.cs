// In the editor the player picks tools, draws, places, selects, moves, rotates, scales and edits objects
// with taps and drags (the example's commands), as Draw_my, Drag and the point markers compute it.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorDrawTests {
	/// <summary>
	/// Each test starts from a fresh host in the editor scene and runs five frames, so the scene's
	/// start-up has run before the first click or tap.
	/// </summary>
	static void Editor() {
		TestHost.Fresh();
		Host.Start("editor");
		TestHost.Run("frames 5");
	}

	// the world point under the screen point, on the drawing plane z = 0
	static Vector3 W(float x, float y) {
		var ray = Camera.main.ScreenPointToRay(new Vector3(x, y, 0));
		// Raycast gives the distance along the ray to the plane z = 0, and GetPoint turns it into
		// that world point. Differences such as W(550, 450) - W(450, 450) are how the tests turn a
		// screen drag into a world offset.
		new Plane(Vector3.forward, Vector3.zero).Raycast(ray, out float d);
		return ray.GetPoint(d);
	}

	static RageSpline R(string name) => Host.Find(name).GetComponent<RageSpline>();
	/// <summary>
	/// Keeps the order Engine.All gives, which the tests index into as a, b, c and w[0] to w[6].
	/// </summary>
	static RageSpline[] All(string name) => Engine.All().Where(g => g.name == name).Select(g => g.GetComponent<RageSpline>()).ToArray();
	/// <summary>
	/// Compares only x and y through the Vector2 conversion, within 0.01 world units, so depth
	/// never fails a check.
	/// </summary>
	static void Near(Vector3 a, Vector3 b) => Assert.True(Vector2.Distance(a, b) < 0.01f, a + " != " + b);
	/// <summary>
	/// Checks the count first, then each spline point, taken from the object's local space into
	/// world space, against the expected world point in the same order.
	/// </summary>
	static void Points(RageSpline r, params Vector3[] w) {
		Assert.Equal(w.Length, r.GetPointCount());
		for (int i = 0; i < w.Length; i++) Near(w[i], r.transform.TransformPoint(r.spline.points[i].point));
	}
	/// <summary>
	/// Compares ids sorted, so the order in which objects were selected does not matter.
	/// </summary>
	static void Sel(params RageSpline[] r) => Assert.Equal(r.Select(x => x.id).OrderBy(i => i), Draw_my.object_sel.Select(x => x.id).OrderBy(i => i));
	/// <summary>
	/// Every test ends by requiring that no error was logged.
	/// </summary>
	static void NoErrors() => Assert.Empty(Debug.Errors);

	[Fact]
	public void ToolButtonsPickTheTool() {
		Editor();
		TestHost.Run("click Button_box");
		Assert.Equal("box", GB.tool);
		Assert.Equal("rect_b", Host.Find("Button_draw").GetComponent<Image>().sprite.name);
		// Choosing a shape tool is expected to change Button_draw itself: its sprite and its
		// normal colour (255, 198, 0).
		Assert.Equal(new Color32(255, 198, 0, 255), (Color32)Host.Find("Button_draw").GetComponent<Button>().colors.normalColor);
		TestHost.Run("click Button_polygon", "click Button_draw");
		Assert.Equal("polygon", Host.Find("text_tool").GetComponent<Text>().text);
		Assert.Equal(1, Draw_my.AddPoint);
		// Button_switch after Button_switch_sound is expected to leave the tool at switch sound.
		TestHost.Run("click Button_switch_sound", "click Button_switch");
		Assert.Equal("switch sound", GB.tool);
		NoErrors();
	}

	[Fact]
	public void PolygonByTaps() {
		Editor();
		// Each tap adds one point to p_edit, the shape being drawn. Markers are named by point
		// index, so Point 2 belongs to the third tap.
		TestHost.Run("click Button_polygon", "tap 600 400", "tap 800 400", "tap 700 250");
		var edit = R("p_edit");
		Assert.Equal(3, edit.GetPointCount());
		Near(W(800, 400), edit.transform.TransformPoint(edit.spline.points[1].point));
		Assert.NotNull(Host.Find("Point 2"));
		// Button_create turns p_edit into p with id 1, tagged drag. (700, 350) lies inside the
		// triangle (600, 400), (800, 400), (700, 250), so its collider must contain it.
		TestHost.Run("click Button_create", "frames 10");
		var p = R("p");
		Assert.Same(p, Draw_my.all_object[1]);
		Assert.Equal("drag", p.tag);
		Assert.True(p.GetComponent<PolygonCollider2D>().OverlapPoint(W(700, 350)));
		Assert.Empty(GameObject.FindGameObjectsWithTag("point"));
		TestHost.Run("tap 900 400", "tap 1000 400", "tap 950 300");
		// A second polygon started after the first one is finished gets the next id, 2.
		Assert.Equal(2, R("p_edit").id);
		// a tool change finishes it; a tap on empty space lets it go, back under Objects
		TestHost.Run("click Button_move", "tap 200 600");
		Assert.Equal(2, All("p").Length);
		Assert.All(All("p"), r => Assert.Equal("Objects", r.transform.parent.name));
		NoErrors();
	}

	[Fact]
	public void LineBoxAndEllipseByDragging() {
		Editor();
		// With the line tool each drag adds one point at its first move, not at the down or last
		// position. The three drags give (520, 420), (620, 420) and (710, 310).
		TestHost.Run("click Button_line", "down 500 400", "move 520 420", "move 540 430", "up",
			"down 600 400", "move 620 420", "move 640 430", "up");
		Assert.True(Host.Find("SelectWidth").activeSelf);
		// Switching to the box tool ends the line: it becomes l with Line physics and a collider,
		// and the width panel hides.
		TestHost.Run("down 700 300", "move 710 310", "up", "click Button_box");
		var l = R("l");
		Assert.Equal(RageSpline.Physics.Line, l.physics);
		Points(l, W(520, 420), W(620, 420), W(710, 310));
		Assert.NotNull(l.GetComponent<PolygonCollider2D>());
		Assert.False(Host.Find("SelectWidth").activeSelf);
		// the drag's first move is the first corner, the finger's last place the other
		TestHost.Run("down 800 500", "move 810 490", "move 900 400", "up");
		var b = R("b");
		Points(b, W(810, 490), W(900, 490), W(900, 400), W(810, 400));
		Assert.True(b.GetComponent<PolygonCollider2D>().OverlapPoint(W(850, 450)));
		TestHost.Run("click Button_circle", "down 300 500", "move 310 490", "move 410 390", "up");
		var c = R("c");
		// Corners (310, 490) and (410, 390) give centre (360, 440) and radius 50, so the points
		// are top, right, bottom, left. (312, 488) lies inside the corner of the box but outside
		// the ellipse.
		Points(c, W(360, 490), W(410, 440), W(360, 390), W(310, 440));
		Assert.True(c.GetComponent<PolygonCollider2D>().OverlapPoint(W(360, 440)));
		Assert.False(c.GetComponent<PolygonCollider2D>().OverlapPoint(W(312, 488)));
		// Ids follow creation order.
		Assert.Equal(new[] { 1, 2, 3 }, new[] { l.id, b.id, c.id });
		NoErrors();
	}

	[Fact]
	public void LightTextAndSwitchesPlacedWhereTapped() {
		Editor();
		// Light s and text t go to the tapped points; the light takes Button_color's colour.
		TestHost.Run("click Button_light", "tap 300 600", "click Button_text", "tap 500 600");
		var s = R("s");
		Near(W(300, 600), s.transform.position);
		Assert.Equal(Host.Find("Button_color").GetComponent<Image>().color, s.GetComponent<SFLight>().color);
		Near(W(500, 600), R("t").transform.position);
		Assert.Equal("Text", R("t").GetComponentInChildren<TextMesh>().text);
		string[] kinds = { "object", "camera", "mission", "sound", "checkpoint", "weather", "fix" };
		// i runs 0 to 5, placing object, camera, mission, sound, checkpoint and weather at x =
		// 200, 350, 500, 650, 800, 950. The fix is placed by the drag below, so w[1] is the camera
		// switch at 350 and w[6] the fix at the drag's end.
		for (int i = 0; i < 6; i++) TestHost.Run("click Button_switch_" + kinds[i], "tap " + (200 + 150 * i) + " 200");
		// dragged from where it was put down
		TestHost.Run("click Button_switch_fix", "down 1100 200", "move 1120 250", "move 1150 300", "up");
		var w = All("w");
		Assert.Equal(new[] { "gear", "switch_cam", "switch_mission", "switch_sound", "switch_checkpoint", "switch_weather", "switch_fix" },
			w.Select(x => x.GetComponent<Renderer>().material.mainTexture.name));
		Near(W(350, 200), w[1].transform.position);
		Near(W(1150, 300), w[6].transform.position);
		Assert.Equal(new Vector3(0, 0, -1), w[1].tr_cam_pos);
		Assert.Equal(new[] { 0, 0, 0 }, new[] { w[2].mission_n, w[3].sound, w[4].checkpoint });
		// Nine objects (s, t and seven switches) hold ids 1 to 9, and the last one placed stays
		// selected.
		Assert.Equal(Enumerable.Range(1, 9), Draw_my.all_object.Keys.OrderBy(k => k));
		Assert.Same(w[6], Draw_my.object_sel.Single());
		NoErrors();
	}

	// three boxes a, b, c (ids 1, 2, 3) around (450, 450), (750, 450) and (1050, 450), then the select tool
	static RageSpline[] Boxes() {
		Editor();
		TestHost.Run("click Button_box");
		// Each drag has its first move one pixel on, so the first corner is (x + 1, 401) and the
		// last move (x + 100, 500). The points run (x + 1, 401), (x + 100, 401), (x + 100, 500),
		// (x + 1, 500).
		foreach (var x in new[] { 400, 700, 1000 }) TestHost.Run("down " + x + " 400", "move " + (x + 1) + " 401", "move " + (x + 100) + " 500", "up");
		// The select tool, then a tap on empty space, so nothing starts selected.
		TestHost.Run("click Button_move", "tap 200 200");
		return All("b");
	}

	[Fact]
	public void SelectByTapLassoAndRectangle() {
		var b = Boxes();
		Assert.Equal("select box", GB.tool);
		Assert.Empty(Draw_my.object_sel);
		// Selecting puts a under Centr, adds an outline LineRenderer and shows MenuObj; the tap at
		// (200, 200) below undoes parent and outline.
		TestHost.Run("tap 450 450");
		Sel(b[0]);
		Assert.Equal("Centr", b[0].transform.parent.name);
		Assert.NotNull(b[0].GetComponent<LineRenderer>());
		Assert.True(Host.Find("MenuObj").activeSelf);
		// With Shift held, a tap adds to the selection instead of replacing it.
		TestHost.Run("key LeftShift down", "tap 750 450", "key LeftShift up");
		Sel(b[0], b[1]);
		TestHost.Run("tap 200 200");
		Assert.Empty(Draw_my.object_sel);
		Assert.All(b, r => Assert.Equal("Objects", r.transform.parent.name));
		Assert.All(b, r => Assert.Null(r.GetComponent<LineRenderer>()));
		// lasso (tool select): the objects the finger passes over
		TestHost.Run("click Button_move", "down 300 450", "move 310 450", "move 450 450", "move 600 450", "move 750 450", "move 800 450");
		Assert.Equal("select", GB.tool);
		Sel(b[0], b[1]);
		Assert.Equal(5, Camera.main.GetComponent<LineRenderer>().positionCount);
		TestHost.Run("up", "tap 200 200");
		Assert.Equal(0, Camera.main.GetComponent<LineRenderer>().positionCount);
		// rectangle (tool select box): sel_box's trigger contacts select and let go; a group goes as one
		TestHost.Run("tap 450 450", "key LeftShift down", "tap 750 450", "key LeftShift up", "send MainCamera GroupObjects", "tap 200 200");
		TestHost.Run("click Button_move", "down 300 300", "move 310 310", "move 1100 600");
		var sel = Host.Find("sel_box");
		// Contacts2D.Send plays sel_box's trigger touching a box. Entering a grouped box selects
		// the whole group. An enter then exit of b[2] drops it, and after a frame it is back under
		// Objects. The exit of b[0] drops its group at once.
		Contacts2D.Send(sel, b[0].gameObject, "enter", true);
		Sel(b[0], b[1]);
		Contacts2D.Send(sel, b[2].gameObject, "enter", true);
		Contacts2D.Send(sel, b[2].gameObject, "exit", true);
		TestHost.Run("frames 1");
		Sel(b[0], b[1]);
		Assert.Equal("Objects", b[2].transform.parent.name);
		Contacts2D.Send(sel, b[2].gameObject, "enter", true);
		Contacts2D.Send(sel, b[0].gameObject, "exit", true);
		Sel(b[2]);
		TestHost.Run("up");
		Assert.Null(GameObject.Find("sel_box"));
		NoErrors();
	}

	static string Screen(string cmd, Vector3 world, float dx = 0, float dy = 0) {
		// The world point's screen position plus pixel offsets, written as a command's x and y.
		var p = Camera.main.WorldToScreenPoint(world);
		return cmd + " " + (p.x + dx) + " " + (p.y + dy);
	}

	[Fact]
	public void MoveRotateAndScaleBySelectionDrags() {
		var b = Boxes();
		var corner = W(401, 401);
		// a is dragged 100 pixels right, so its first corner moves by the world offset of that
		// drag while b stays at (701, 401).
		TestHost.Run("tap 450 450", "down 450 450", "move 460 460", "move 550 450", "up", "tap 200 200");
		Near(corner + (W(550, 450) - W(450, 450)), b[0].transform.TransformPoint(b[0].spline.points[0].point));
		Near(W(701, 401), b[1].transform.TransformPoint(b[1].spline.points[0].point));
		// the rider and the finish are dragged by their tags
		var player = Host.Find("PlayerObj").transform;
		// The player is expected to start at (0, 1) and the finish at (10, 1). Each follows its
		// drag's total offset from the down: (100, 50) and (-100, 0) pixels.
		TestHost.Run(Screen("down", player.position), Screen("move", player.position, 5), Screen("move", player.position, 100, 50), "up");
		Near(new Vector3(0, 1) + (W(783, 434) - W(683, 384)), player.position);
		var finish = Host.Find("Finish").transform;
		TestHost.Run(Screen("down", finish.position), Screen("move", finish.position, -5), Screen("move", finish.position, -100), "up");
		Near(new Vector3(10, 1) - (W(100, 0) - W(0, 0)), finish.position);
		// rotate: the angle of the finger around the selection's centre
		TestHost.Run("tap 200 200", "tap 750 450", "click Button_rotate", "down 850 450", "move 851 451", "move 750 550", "up");
		Assert.Equal("rotate", GB.tool);
		Assert.InRange(GameObject.Find("Centr").transform.eulerAngles.z, 89f, 91f);
		TestHost.Run("click Button_rotate", "tap 200 200");
		Assert.InRange(b[1].transform.eulerAngles.z, 89f, 91f);
		// scale: drag the top right handle of the frame
		TestHost.Run("tap 1050 450", "click Button_scale");
		// SizePoint 2 is the frame's top-right handle, on c's corner (1100, 500).
		var handle = Host.Find("SizePoint 2").transform.position;
		Near(W(1100, 500), handle);
		TestHost.Run("frames 30", Screen("tap", handle), Screen("tap", handle), "frames 30"); // a double tap on a handle: no spline point
		// The handle moves (50, 100) pixels from the down. On a box about 100 pixels square that
		// gives 150/100 = 1.5 and 200/100 = 2, and c's point 2, the top-right corner, ends at
		// (1150, 600).
		TestHost.Run(Screen("down", handle), Screen("move", handle, 5, 5), Screen("move", handle, 50, 100), "up");
		Assert.InRange((GameObject.Find("Centr").transform.localScale - new Vector3(1.5f, 2f, 1f)).magnitude, 0f, 0.02f);
		TestHost.Run("click Button_scale", "tap 200 200");
		Assert.Null(GameObject.Find("SizePoint 2"));
		Near(W(1150, 600), b[2].transform.TransformPoint(b[2].spline.points[2].point));
		NoErrors();
	}

	static Vector3 At(string marker) => Host.Find(marker).transform.position;

	[Fact]
	public void EditThePointsOfAShape() {
		Editor();
		// Two taps on the triangle with the select tool open point editing. The shape becomes
		// p_edit with markers tagged point, and handle colliders stay off while a point has no
		// handles.
		TestHost.Run("click Button_polygon", "tap 500 400", "tap 700 400", "tap 600 250", "click Button_move", "tap 600 350", "tap 600 350");
		var p = R("p_edit");
		Assert.Equal(1, Draw_my.AddPoint);
		Near(W(700, 400), At("Point 1"));
		Assert.Equal("point", Host.Find("Point 1").tag);
		Assert.False(Host.Find("HandleIn 1").GetComponent<PolygonCollider2D>().enabled);
		// drag a point: the spline follows, the marker is marked as selected
		TestHost.Run("down 700 400", "move 705 405", "move 750 450", "up");
		Points(p, W(500, 400), W(750, 450), W(600, 250));
		Assert.Equal(new Color(1, 1, 0), R("Point 1").fillColor1);
		// double tap a corner: it gets handles 1 to each side; double tap a handle: natural off
		TestHost.Run("frames 30", "tap 750 450", "tap 750 450");
		Near(W(750, 450) + Vector3.right, At("HandleOut 1"));
		Assert.True(Host.Find("HandleOut 1").GetComponent<PolygonCollider2D>().enabled);
		Assert.Equal(5, R("Point 1").VertexDensity);
		Assert.True(p.GetNatural(1));
		TestHost.Run("frames 30", Screen("tap", At("HandleOut 1")), Screen("tap", At("HandleOut 1")));
		Assert.False(p.GetNatural(1));
		// With natural off, dragging the out handle changes only outCtrl, so inCtrl stays (-1, 0).
		TestHost.Run(Screen("down", At("HandleOut 1")), Screen("move", At("HandleOut 1"), 5), Screen("move", At("HandleOut 1"), 30, 60), "up");
		Assert.Equal(new Vector3(-1, 0), p.spline.points[1].inCtrl);
		Near(At("HandleOut 1"), p.transform.TransformPoint(p.spline.points[1].point + p.spline.points[1].outCtrl));
		// add a point: the add point tool, or Shift with the select tool
		TestHost.Run("click Button_addpoint", "frames 30", "tap 552 330");
		Assert.Equal("add point", Host.Find("text_tool").GetComponent<Text>().text);
		Assert.Equal(4, p.GetPointCount());
		Assert.NotNull(GameObject.Find("Point 3"));
		TestHost.Run("click Button_addpoint", "key LeftShift down", "tap 650 330", "key LeftShift up", "frames 30");
		Assert.Equal(5, p.GetPointCount());
		// a double tap with the select tool ends the editing
		TestHost.Run("tap 600 380", "tap 600 380");
		Assert.Equal("p", p.name);
		Assert.Empty(GameObject.FindGameObjectsWithTag("point"));
		NoErrors();
	}

	[Fact]
	public void EditATextsText() {
		Editor();
		// A double tap on a text opens the keyboard group with the current text.
		TestHost.Run("click Button_text", "tap 600 400", "click Button_move", "tap 600 400", "tap 600 400");
		var group = Host.Find("KeyboardTextGroup");
		Assert.True(group.activeSelf);
		Assert.Equal("Text", Host.Find("KeyboardText").GetComponent<InputField>().text);
		// OK sets the text, hides the group, turns the blur off and sets AddPoint to 0. Cancel,
		// below, leaves the text as it was.
		TestHost.Run("set KeyboardText Hello", "click ButtonOkText");
		var text = R("t").GetComponentInChildren<TextMesh>();
		Assert.Equal("Hello", text.text);
		Assert.False(group.activeSelf);
		Assert.False(Camera.main.GetComponent<RapidBlurEffect>().enabled);
		Assert.Equal(0, Draw_my.AddPoint);
		TestHost.Run("frames 30", "tap 600 400", "tap 600 400", "set KeyboardText Bye", "click ButtonCancelText");
		Assert.Equal("Hello", text.text);
		Assert.False(group.activeSelf);
		NoErrors();
	}

	[Fact]
	public void LockDeleteGroupAndGrid() {
		var b = Boxes();
		TestHost.Run("tap 750 450", "click Button_lock");
		Assert.Equal(1, b[1].locked);
		Assert.Equal("lock_close", Host.Find("Button_lock").GetComponent<Image>().sprite.name);
		// b is locked, so dragging it leaves its first corner at (701, 401).
		TestHost.Run("tap 200 200", "tap 750 450", "down 750 450", "move 760 450", "move 850 450", "up");
		Near(W(701, 401), b[1].transform.TransformPoint(b[1].spline.points[0].point));
		// Two clicks of lock leave c unlocked, with the lock_open sprite.
		TestHost.Run("tap 1050 450", "click Button_lock", "click Button_lock");
		Assert.Equal(0, b[2].locked);
		Assert.Equal("lock_open", Host.Find("Button_lock").GetComponent<Image>().sprite.name);
		// group a with the locked b: a tap on one selects both
		TestHost.Run("tap 450 450", "key LeftShift down", "tap 750 450", "key LeftShift up", "send MainCamera GroupObjects", "tap 200 200", "tap 450 450");
		Assert.Equal(new[] { 1, 1 }, new[] { b[0].group, b[1].group });
		Assert.Equal(new[] { 1, 2 }, Draw_my.all_group[1].g.OrderBy(i => i));
		Sel(b[0], b[1]);
		// erase: the locked one stays, the erased one leaves its group
		TestHost.Run("click Button_erase", "frames 1");
		Assert.True(b[0] == null);
		Assert.False(Draw_my.all_object.ContainsKey(1));
		Assert.Equal(new[] { 2 }, Draw_my.all_group[1].g);
		TestHost.Run("tap 200 200", "tap 750 450");
		Sel(b[1]);
		// grid on: the drawn points are on the grid (GB.Grid 1 in a new level)
		TestHost.Run("tap 200 200", "click Button_grid", "click Button_box", "down 300 600", "move 310 590", "move 370 660", "up");
		Assert.True(GB.Grid_on);
		Assert.Equal("grid_on", Host.Find("Button_grid").GetComponent<Image>().sprite.name);
		Assert.All(All("b").Last().spline.points, p => Assert.Equal(new Vector3(Mathf.Round(p.point.x), Mathf.Round(p.point.y)), (Vector3)(Vector2)p.point));
		TestHost.Run("click Button_grid");
		Assert.False(GB.Grid_on);
		// a new level starts with no groups
		TestHost.Run("click Button_exit");
		Host.WaitScene("menu");
		MenuScene.GoEditor(null);
		Assert.Empty(Draw_my.all_group);
		NoErrors();
	}
}
