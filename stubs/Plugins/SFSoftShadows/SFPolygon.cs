// Stand-in for SFPolygon (Super Fast Soft Shadows asset, not rebuilt): the shadow-casting outline of an object, copied
// from its PolygonCollider2D; no shadow is drawn.
using UnityEngine;

public class SFPolygon : MonoBehaviour {
	public Vector2[] verts = new Vector2[0];

	public bool _CopyVertsFromCollider() {
		var c = GetComponent<PolygonCollider2D>();
		if (c == null) return false;
		verts = (Vector2[])c.points.Clone();
		return true;
	}
}
