/*
 * Creates and updates the draggable markers for the points and handles of the shape in GB.Rage.
 * Each marker is a small four-point RageSpline circle tagged "point" and named "Point n",
 * "HandleIn n" or "HandleOut n". refreshEdit reads n back from a dragged marker's name and writes
 * its position into the spline. It then realigns the handle markers through RageSplineGo.ToPoint
 * and sends update_line_mes. Marker size follows the camera's scale, so markers look the same at
 * every zoom.
 */
using System.Text.RegularExpressions;
using UnityEngine;

// Маркеры точек и ручек фигуры
public class PointMarkers : MonoBehaviour {
	Draw_my draw;

	void Awake () {
		draw = GetComponent<Draw_my> ();
	}

	// 1 - новая фигура, 2 - правка
	void StartObj (int mode) {
		// A new shape gets markers for point 0 only. Editing marks every point, and shows its
		// handles only when either control is non-zero.
		for (int i = 0; i < (mode == 1 ? 1 : GB.Rage.GetPointCount ()); i++) {
			RageSplinePoint p = GB.Rage.spline.points [i];
			Markers (i, mode == 1 || (Vector2)p.inCtrl != Vector2.zero || (Vector2)p.outCtrl != Vector2.zero);
		}
	}

	void addPoint (bool handles) {
		Markers (draw.count, handles);
	}

	// Маркер передвинут
	void refreshEdit (Transform t) {
		RageSpline rs = GB.Rage;
		// All non-digits are stripped, so "HandleIn 12" gives 12.
		int n = int.Parse (Regex.Replace (t.name, "[^0-9]", string.Empty));
		Vector3 w = new Vector3 (t.position.x, t.position.y, rs.transform.position.z);
		if (t.name.StartsWith ("Point")) {
			Vector3 l = rs.transform.InverseTransformPoint (w);
			// The point is written in the shape's local space, and its own z is kept.
			rs.SetPoint (n, new Vector3 (l.x, l.y, rs.spline.points [n].point.z));
		}
		if (t.name.StartsWith ("HandleIn")) rs.SetInControlPositionWorldSpace (n, w);
		if (t.name.StartsWith ("HandleOut")) rs.SetOutControlPositionWorldSpace (n, w);
		RageSplineGo.ToPoint (rs, n);
		rs.RefreshMeshInEditor (true, true, false);
		SendMessage ("update_line_mes");
	}

	void clear_point () {
		foreach (GameObject m in GameObject.FindGameObjectsWithTag ("point")) {
			// Only point markers are reset to white; handle markers keep their grey.
			if (m.name.StartsWith ("Point")) Colour (m.GetComponent<RageSpline> (), Color.white);
		}
	}

	void Markers (int n, bool handles) {
		RageSplinePoint p = GB.Rage.spline.points [n];
		// The vertex density is 5 when handles are shown and 1 otherwise.
		Marker ("Point " + n, p.point, true, Color.white, handles ? 5 : 1);
		Marker ("HandleIn " + n, p.point + p.inCtrl, handles, Color.gray, p.natural ? 5 : 1);
		Marker ("HandleOut " + n, p.point + p.outCtrl, handles, Color.gray, p.natural ? 5 : 1);
	}

	void Marker (string name, Vector3 local, bool on, Color c, int density) {
		GameObject go = new GameObject (name);
		go.tag = "point";
		Vector3 w = GB.Rage.transform.TransformPoint (local);
		go.transform.position = new Vector3 (w.x, w.y, GB.Rage.transform.position.z);
		// The marker scale follows the camera's scale, so zooming out enlarges markers in the
		// world and keeps them the same on screen.
		float s = Draw_my.point_size * draw.MainCamera.transform.localScale.x;
		go.transform.localScale = new Vector3 (s, s, 1f);
		RageSpline rs = go.AddComponent<RageSpline> ();
		for (int i = 0; i < 4; i++) {
			// The four points sit at 0°, 90°, 180° and 270° on radius 0.5. Each tangent is the
			// point turned 90° and scaled by 0.55, a length of 0.275, which rounds the square into
			// a circle.
			Vector3 v = new Vector3 (Mathf.Cos (i * Mathf.PI * 0.5f), Mathf.Sin (i * Mathf.PI * 0.5f), 0f) * 0.5f;
			if (i < 2) rs.SetPoint (i, v); else rs.AddPoint (i, v);
			rs.SetOutControlPositionPointSpace (i, new Vector3 (-v.y, v.x, 0f) * 0.55f);
		}
		rs.SetPhysics (RageSpline.Physics.Polygon);
		rs.VertexDensity = density;
		go.GetComponent<Renderer> ().sortingLayerName = "select";
		Colour (rs, c);
		rs.Visible = on;
		// A hidden marker also loses its collider, so it can't be picked.
		go.GetComponent<PolygonCollider2D> ().enabled = on;
	}

	static void Colour (RageSpline rs, Color c) {
		rs.SetFillColor1 (c);
		rs.SetOutlineColor1 (Color.black);
		rs.RefreshMeshInEditor (true, true, false);
	}
}
