using UnityEngine;

// Helpers for the spline being edited
public static class RageSplineGo {
	// puts the markers "HandleIn n" / "HandleOut n" on the control handles of point n
	public static void ToPoint (RageSpline rs, int n) {
		RageSplinePoint p = rs.spline.points [n];
		GameObject hIn = GameObject.Find ("HandleIn " + n);
		GameObject hOut = GameObject.Find ("HandleOut " + n);
		if (hIn) {
			Vector3 w = rs.transform.TransformPoint (p.point + p.inCtrl);
			hIn.transform.position = new Vector3 (w.x, w.y, hIn.transform.position.z);
		}
		if (hOut) {
			Vector3 w = rs.transform.TransformPoint (p.point + p.outCtrl);
			hOut.transform.position = new Vector3 (w.x, w.y, hOut.transform.position.z);
		}
	}
}
