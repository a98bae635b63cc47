/*
 * Moves the "HandleIn n" and "HandleOut n" markers, when they exist, to the world position of
 * point n plus its in or out control, keeping each marker's own z.
 */
using UnityEngine;

public static class RageSplineGo {
	// Ручки к точке n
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
