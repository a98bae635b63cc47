// Stand-in for the RageSpline package (Freakow) as modified by the project (not rebuilt): bezier points with control
// handles, colours, widths and physics modes; the collider is built from the sampled curve, no mesh is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RageSplinePoint {
	public Vector3 point, inCtrl, outCtrl;
	public float widthMultiplier = 1f;
	public bool natural;
}

[Serializable]
public class RageCurve {
	public RageSplinePoint[] points = new RageSplinePoint[0];

	internal int Segments(bool closed) => points.Length < 2 ? 0 : closed ? points.Length : points.Length - 1;

	internal Vector3 Bezier(int s, float u) {
		var a = points[s];
		var b = points[(s + 1) % points.Length];
		Vector3 p0 = a.point, p1 = a.point + a.outCtrl, p2 = b.point + b.inCtrl, p3 = b.point;
		float v = 1f - u;
		return v * v * v * p0 + 3f * v * v * u * p1 + 3f * v * u * u * p2 + u * u * u * p3;
	}

	internal void Locate(float t, bool closed, out int s, out float u) {
		int segs = Segments(closed);
		float f = Mathf.Clamp01(t) * segs;
		s = Mathf.Min((int)f, Mathf.Max(segs - 1, 0));
		u = Mathf.Clamp01(f - s);
	}

	internal Vector3 Point(float t, bool closed) {
		if (Segments(closed) == 0) return points.Length > 0 ? points[0].point : Vector3.zero;
		Locate(t, closed, out int s, out float u);
		return Bezier(s, u);
	}
}

public class RageSpline : MonoBehaviour {
	public enum Fill { None, Solid }
	public enum Outline { None, Free }
	public enum Corner { Default, Beak }
	public enum Physics { None, Polygon, Line, Text }
	public struct RageVertex { public Vector3 position; }

	public RageCurve spline = new RageCurve { points = new[] { NewPoint(new Vector3(-1f, 0f, 0f)), NewPoint(new Vector3(1f, 0f, 0f)) } };
	public Fill fill = Fill.Solid;
	public Outline outline = Outline.Free;
	public Corner corners;
	public Physics physics;
	public Color fillColor1 = Color.white, outlineColor1 = Color.black;
	public float OutlineWidth = 1f, antiAliasingWidth = 1f;
	public int vertexCount = 10;
	public bool LockPhysicsToAppearence;
	int density = 5;
	bool physicsIsTrigger;

	// The project's own additions; values that Save reads as "not set" are the defaults.
	public int id, layer, locked, group, friction, bounce, coll, shadow, light, tr_hide, tr_kill, tr_stay, switch_add, o1, o2,
		tr_invert, tr_activate, tr_once, tr_del, tr_relative, tr_follow, tr_interface, tr_finish, tr_gaz, sound_c, sound_l,
		tr_speed_time, tr_rain, tr_lightning, tr_fix_coll, width, height, tip, text_alignment, text_size, text_sub, tg, rot;
	public int mission_n = -1, sound = -1, checkpoint = -1, tr_fix = -1;
	public float mass, tr_delay, tr_mass, sound_v, sound_3D, intensity;
	public float tr_rot = -52f, tr_movex = -51f, tr_movey = -51f, tr_time = -1f;
	public Vector3 tr_cam_pos;
	public bool reload;
	public List<RageSpline> SwSpine = new List<RageSpline>();

	static RageSplinePoint NewPoint(Vector3 p) => new RageSplinePoint { point = p, natural = true };

	void Awake() {
		if (GetComponent<MeshFilter>() == null) gameObject.AddComponent<MeshFilter>();
		if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
		if (GetComponent<MeshRenderer>().sharedMaterial == null) GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("RageSpline/Basic"));
		if (GetComponent<SFPolygon>() == null) gameObject.AddComponent<SFPolygon>();
	}

	bool Closed => physics != Physics.Line;
	RageSplinePoint[] P => spline.points;

	public int VertexDensity {
		get => density;
		set { density = Mathf.Max(1, value); vertexCount = GetVertexCount(); }
	}
	public bool Visible {
		get { var r = GetComponent<MeshRenderer>(); return r != null && r.enabled; }
		set { var r = GetComponent<MeshRenderer>(); if (r != null) r.enabled = value; }
	}
	public bool PhysicsIsTrigger {
		get => physicsIsTrigger;
		set { physicsIsTrigger = value; var c = GetComponent<PolygonCollider2D>(); if (c != null) c.isTrigger = value; }
	}

	public int GetPointCount() => P.Length;
	public int GetVertexCount() => spline.Segments(Closed) * density;

	public void SetFill(Fill f) => fill = f;
	public void SetFillColor1(Color c) => fillColor1 = c;
	public Color GetFillColor1() => fillColor1;
	public void SetOutline(Outline o) => outline = o;
	public void SetOutlineColor1(Color c) => outlineColor1 = c;
	public Color GetOutlineColor1() => outlineColor1;
	public void SetOutlineWidth(float w) => OutlineWidth = w;
	public void SetPhysics(Physics p) { physics = p; vertexCount = GetVertexCount(); RefreshPhysics(); }

	public void SetPoint(int index, Vector3 position) => P[index].point = position;
	public void SetPoint(int index, Vector3 position, Vector3 outCtrl) {
		SetPoint(index, position);
		SetOutControlPositionPointSpace(index, outCtrl);
	}
	public void AddPoint(int index, Vector3 position) => Insert(index, NewPoint(position));
	public void AddPoint(int index, Vector3 position, Vector3 outCtrl) {
		AddPoint(index, position);
		SetOutControlPositionPointSpace(Mathf.Clamp(index, 0, P.Length - 1), outCtrl);
	}
	public int AddPoint(float splinePos) {
		bool closed = Closed;
		if (spline.Segments(closed) == 0) { Insert(P.Length, NewPoint(spline.Point(0f, closed))); return P.Length - 1; }
		spline.Locate(splinePos, closed, out int s, out float u);
		var a = P[s];
		var b = P[(s + 1) % P.Length];
		// de Casteljau split keeps the curve's shape
		Vector3 p0 = a.point, p1 = a.point + a.outCtrl, p2 = b.point + b.inCtrl, p3 = b.point;
		Vector3 q0 = Vector3.Lerp(p0, p1, u), q1 = Vector3.Lerp(p1, p2, u), q2 = Vector3.Lerp(p2, p3, u);
		Vector3 r0 = Vector3.Lerp(q0, q1, u), r1 = Vector3.Lerp(q1, q2, u), m = Vector3.Lerp(r0, r1, u);
		a.outCtrl = q0 - p0;
		b.inCtrl = q2 - p3;
		Insert(s + 1, new RageSplinePoint { point = m, inCtrl = r0 - m, outCtrl = r1 - m });
		return s + 1;
	}
	void Insert(int index, RageSplinePoint p) {
		var list = new List<RageSplinePoint>(P);
		list.Insert(Mathf.Clamp(index, 0, list.Count), p);
		spline.points = list.ToArray();
		vertexCount = GetVertexCount();
	}

	public void SetNatural(int index, bool natural) {
		P[index].natural = natural;
		if (natural) P[index].inCtrl = -P[index].outCtrl;
	}
	public bool GetNatural(int index) => P[index].natural;

	public void SetInControlPositionPointSpace(int index, Vector3 ctrl) {
		P[index].inCtrl = ctrl;
		if (P[index].natural) P[index].outCtrl = -ctrl;
	}
	public void SetOutControlPositionPointSpace(int index, Vector3 ctrl) {
		P[index].outCtrl = ctrl;
		if (P[index].natural) P[index].inCtrl = -ctrl;
	}
	Vector3 ToPointSpace(int index, Vector3 world) {
		var c = transform.InverseTransformPoint(world) - P[index].point;
		return new Vector3(c.x, c.y, 0f);
	}
	public void SetInControlPositionWorldSpace(int index, Vector3 world) => SetInControlPositionPointSpace(index, ToPointSpace(index, world));
	public void SetOutControlPositionWorldSpace(int index, Vector3 world) => SetOutControlPositionPointSpace(index, ToPointSpace(index, world));
	public Vector3 GetInControlPositionWorldSpace(int index) => transform.TransformPoint(P[index].point + P[index].inCtrl);

	public float GetNearestSplinePosition(Vector3 target, int accuracy) {
		accuracy = Mathf.Max(1, accuracy);
		float best = 0f, bestDist = float.MaxValue;
		for (int i = 0; i <= accuracy; i++) {
			float t = (float)i / accuracy;
			var p = spline.Point(t, Closed);
			float dx = p.x - target.x, dy = p.y - target.y, d = dx * dx + dy * dy;
			if (d < bestDist) { bestDist = d; best = t; }
		}
		return best;
	}

	public RageVertex[] GetSplits(int count, float start, float end) {
		count = Mathf.Max(1, count);
		var v = new RageVertex[count + 1];
		for (int i = 0; i <= count; i++) v[i].position = spline.Point(start + (end - start) * i / count, Closed);
		return v;
	}

	public void RefreshMesh() {
		UpdateMesh();
		if (LockPhysicsToAppearence) RefreshPhysics();
	}
	// the mesh keeps the outline's points (nothing is drawn), so the renderer's bounds are the shape's
	void UpdateMesh() {
		var f = GetComponent<MeshFilter>();
		if (f != null) f.mesh.vertices = System.Array.ConvertAll(Outline2D(), p => (Vector3)p);
	}
	public void RefreshMeshInEditor() => RefreshMeshInEditor(true, true, true);
	/// <summary>
	/// No triangles or normals are built in this stub, so triangulation and precalcNormals change
	/// nothing; only forceRefresh is read.
	/// </summary>
	public void RefreshMeshInEditor(bool forceRefresh, bool triangulation, bool precalcNormals) {
		vertexCount = GetVertexCount();
		UpdateMesh();
		if (forceRefresh || LockPhysicsToAppearence) RefreshPhysics();
	}

	public void RefreshPhysics() {
		if (physics == Physics.None) return;
		var col = GetComponent<PolygonCollider2D>();
		if (col == null) {
			col = gameObject.AddComponent<PolygonCollider2D>();
			col.isTrigger = physicsIsTrigger;
		}
		col.points = Outline2D();
	}

	Vector2[] Outline2D() {
		bool closed = Closed;
		int n = Mathf.Max(1, GetVertexCount());
		var pts = new List<Vector2>();
		if (closed) {
			for (int i = 0; i < n; i++) pts.Add(spline.Point((float)i / n, true));
			return pts.ToArray();
		}
		// a line: its outline, out along one side and back along the other
		float h = OutlineWidth * 0.5f;
		var c = new Vector2[n + 1];
		for (int i = 0; i <= n; i++) c[i] = spline.Point((float)i / n, false);
		var back = new List<Vector2>();
		for (int i = 0; i <= n; i++) {
			var d = (c[Mathf.Min(i + 1, n)] - c[Mathf.Max(i - 1, 0)]).normalized;
			var nrm = new Vector2(-d.y, d.x) * h;
			pts.Add(c[i] + nrm);
			back.Add(c[i] - nrm);
		}
		back.Reverse();
		pts.AddRange(back);
		return pts.ToArray();
	}
}
