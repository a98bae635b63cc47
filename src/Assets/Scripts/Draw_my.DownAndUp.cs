/*
 * Turns pointer input into editor actions for Draw_my. Each frame, and on every finger-down,
 * update_mouse casts the pointer onto the plane z = GB.Depth / 2. It stores the raw hit in
 * mousePos_no_grid and the hit snapped to the grid in mousePos. Finger-down starts the current
 * tool unless the pointer is over the GUI or a two-finger camera gesture is under way. Finger-up
 * finishes a stroke, so an edited b_edit or c_edit shape becomes a level object through add_obj,
 * and the point list and preview line are then cleared.
 */
using UnityEngine;
using Lean;

public partial class Draw_my : MonoBehaviour {

	// Мышь на плоскости слоя
	void update_mouse()
	{
		pos_z = GB.Depth / 2f;
		Vector3 mouse_pos = new Vector3(0, 0, pos_z);
		Plane plane = new Plane(new Vector3(0, 0, 1), new Vector3(0, 0, pos_z));
		Ray ray_scene = Camera.main.ScreenPointToRay(Input.mousePosition);
		float d = 0.0f;
		// If the ray misses the plane, the point stays at (0, 0, pos_z).
		if (plane.Raycast(ray_scene, out d)) { mouse_pos = ray_scene.GetPoint(d); }
		mousePos_no_grid = mouse_pos;
		if (GB.Grid_on && GB.Grid > 0)
		{
			// This rounds to the nearest grid step. With Grid 0.5, x = 1.3 gives 1.3 / 0.5 = 2.6,
			// which rounds to 3, so x becomes 1.5.
			mouse_pos.x = GB.Grid * Mathf.Round(mouse_pos.x / GB.Grid);
			mouse_pos.y = GB.Grid * Mathf.Round(mouse_pos.y / GB.Grid);
		}
		mousePos = mouse_pos;
	}

	void Update()
	{
		update_mouse();
		// Обводка не зависит от зума
		foreach (RageSpline osel in object_sel)
		{
			LineRenderer lr = osel.GetComponent<LineRenderer>();
			if (lr != null)
			{
				lr.widthMultiplier = line_size*MainCamera.transform.localScale.x;
				lr.startWidth = line_size*MainCamera.transform.localScale.x;
				lr.endWidth = line_size*MainCamera.transform.localScale.x;
			}
		}
	}

	public void OnFingerDown(LeanFinger finger)
	{
		update_mouse();
		if (LeanTouch.Fingers.Count > 1) fingersCount = 1; // Два пальца - камера
		draw_line = !finger.IsOverGui;
		drag = 0;
		// Over the GUI, or while fingersCount marks a camera gesture, no tool starts.
		if (finger.IsOverGui || fingersCount != 0) return;

		if (GB.tool == "rotate")
		{
			Vector3 targetPosition = Camera.main.WorldToScreenPoint(Centr.transform.position);
			targetPosition = Input.mousePosition - targetPosition;
			// baseAngle is the pointer's screen angle around Centr minus Centr's current z
			// rotation. A pointer straight above Centr gives 90°, so with Centr at 30° baseAngle
			// is 60.
			baseAngle = Mathf.Atan2(targetPosition.y, targetPosition.x) * Mathf.Rad2Deg - Centr.transform.localEulerAngles.z;
		}

		// Placement tools act only when AddPoint is 1, and they are chosen by the GB.tool string.
		if (AddPoint == 1)
		{
			if (GB.tool == "light") beganLight();
			if (GB.tool == "text") beganText();
			if (GB.tool == "switch object") beganSwitchObj();
			if (GB.tool == "switch camera") beganSwitchCam();
			if (GB.tool == "switch mission") beganSwitchMission();
			if (GB.tool == "switch sound") beganSwitchSound();
			if (GB.tool == "switch checkpoint") beganSwitchCheckpoint();
			if (GB.tool == "switch weather") beganSwitchWeather();
			if (GB.tool == "switch fix") beganSwitchFix();
		}
	}

	public void OnFingerUp(LeanFinger finger)
	{
		// The gesture flag clears only once at most one finger is left.
		if (LeanTouch.Fingers.Count <= 1) fingersCount = 0;
		if (Draw == 1)
		{
			// The first letter of "b_edit" or "c_edit" is passed, and add_obj looks that letter
			// plus "_edit" up again.
			if (GB.Rage != null && (GB.Rage.name == "b_edit" || GB.Rage.name == "c_edit")) add_obj(GB.Rage.name.Substring(0, 1));
			if (CreateObj == 1 && (GB.tool == "polygon" || GB.tool == "line")) count = count + 1;
		}
		Draw = 0;

		drawingLine = false;
		// The temporary box-selection object is destroyed only when it is the one named "sel_box".
		if (addbeganBoxSel)
		{
			addbeganBoxSel = false;
			if (boxColliderObj != null && boxColliderObj.name == "sel_box") Destroy(boxColliderObj);
			count = 0;
		}

		pointsList.Clear();
		lineDraw.positionCount = 0;
	}

	// Фигура становится объектом уровня
	public void add_obj(string tip)
	{
		// The shape is found by its "_edit" name and then renamed to the bare type letter, so it
		// isn't found as an edit shape again. Children of Centr keep their parent; anything else
		// moves under Objects.
		GameObject obj = GameObject.Find(tip + "_edit");
		if (obj == null) return;
		obj.name = tip;
		obj.tag = "drag";
		if (obj.transform.parent != Centr.transform) obj.transform.parent = Objects.transform;

		// Every object tagged "point" is removed, which includes the markers made by PointMarkers.
		GameObject[] allObjects = GameObject.FindGameObjectsWithTag("point");
		foreach (GameObject myObject in allObjects) Destroy(myObject);

		obj.GetComponent<RageSpline>().RefreshMeshInEditor(true, true, true);
		count = 0;
		Draw = 0;
		update_line_mes();
	}

	void CreateMesh()
	{
		// Fewer than three vertices leave the mesh unchanged. The triangles fan out from vertex 0,
		// so 5 vertices give (0,1,2), (0,2,3) and (0,3,4).
		if (GB.vert.Count < 3) return;
		Vector3[] v = new Vector3[GB.vert.Count];
		for (int i = 0; i < v.Length; i++) v[i] = GB.vert[i];
		int[] t = new int[(v.Length - 2) * 3];
		for (int i = 0; i < v.Length - 2; i++)
		{
			t[i * 3] = 0;
			t[i * 3 + 1] = i + 1;
			t[i * 3 + 2] = i + 2;
		}
		Mesh mesh = new Mesh();
		mesh.vertices = v;
		mesh.triangles = t;
		mesh.RecalculateNormals();
		GB.Rage.GetComponent<MeshFilter>().mesh = mesh;
	}

	public int GetIdGroup(RageSpline rs)
	{
		// This returns the smallest id from 1 up that all_group doesn't use; with keys {1, 2, 4}
		// it returns 3.
		int id_gr = 1;
		while (all_group.ContainsKey(id_gr)) id_gr++;
		return id_gr;
	}
}
