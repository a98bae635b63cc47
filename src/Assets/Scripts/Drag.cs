/*
 * Turns LeanTouch finger events into editing actions in a 2D scene. On finger down, a 2D ray is
 * cast and GetObjectTap picks one hit. The handler then records the target in toDrag, its camera
 * depth in dist and the pointer offset, choosing the action by tag and Draw_my.AddPoint.
 * OnFingerDrag uses these to move the selection pivot Centr, a resize handle, a player or finish
 * object, or an edit point, snapping to GB.Grid when it is on. OnFingerUp clears the flags.
 * Update_ramka fits four frame lines and, with the "scale" tool, eight SizePoint handles around
 * the bounds of Draw_my.object_sel, and a quick double tap toggles a spline point's control
 * handles.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lean;
using UnityEngine.UI;


public class Drag : MonoBehaviour {
	/// <summary>
	/// Depth from the camera to the grabbed object, taken at finger down and reused on every drag
	/// event, so the pointer is projected onto that object's plane.
	/// </summary>
	float dist ;
	public bool ramka_draw;
	/// <summary>
	/// Static and shared: set on finger down when a move is allowed, cleared on finger up and in
	/// OnMouseUp.
	/// </summary>
	public  static bool dragging = false;
	/// <summary>
	/// Target position minus the pointer's world position at finger down; adding it back while
	/// dragging keeps the object at the spot where it was grabbed.
	/// </summary>
	public static Vector3 offset;
	Transform toDrag;
	/// <summary>
	/// The sav_ fields are a snapshot of the frame size and of Centr's scale and local position,
	/// taken when a SizePoint is grabbed; each drag event scales against this snapshot, so the
	/// current values never feed back into the result.
	/// </summary>
	public float sav_wight;
	public float sav_height;
	public Vector3 sav_centr_scale;
	public Vector3 sav_Centr;
	/// <summary>
	/// Index parsed from a "point22" object's name, used into GB.vert and GB.pointMarker.
	/// </summary>
	int marker_index;


	public Camera MainCamera;
	Vector3 v3;
	Vector3 v3cop;
	Vector3 pos;
	RaycastHit hit;

	/// <summary>
	/// Set when the grabbed "drag" object is not a child of "Centr"; while it stays true,
	/// OnFingerDrag does not move Centr.
	/// </summary>
	public static bool reset;
	/// <summary>
	/// Makes GetUgol run once per drag gesture; OnFingerUp clears it.
	/// </summary>
	bool get_sdvig;
	Vector3 sav_pos;
	public GameObject Centr;

	/// <summary>
	/// Set inside GetObjectTap once a Point or Handle hit is found, which stops the depth search;
	/// cleared before that method returns.
	/// </summary>
	bool end_find;
	/// <summary>
	/// Four frame lines placed by Update_ramka: 0 top, 1 bottom, 2 left, 3 right.
	/// </summary>
	public GameObject  [] Ramka;
	 /// <summary>
	 /// Eight resize handles created on demand, going clockwise from the top-left: 0 top-left, 1
	 /// top-middle, 2 top-right, 3 right-middle, 4 bottom-right, 5 bottom-middle, 6 bottom-left, 7
	 /// left-middle.
	 /// </summary>
	 List <GameObject>  SizePoint = new List<GameObject>();
	float wight_ramk;
	float height_ramk;
	/// <summary>
	/// Top-left corner (minimum x, maximum y) of the selection bounds, filled in by GetUgol.
	/// </summary>
	Vector3 end_ugol;


	/// <summary>
	/// Counts taps on the same collider; reset_tap sets it back to 0 0.3 s after a tap.
	/// </summary>
	int tap_obj;
	int obj_id;

	/// <summary>
	/// Drag target coordinates after grid snapping or rounding to three decimals.
	/// </summary>
	float new_obx;
	float new_oby;
 
	protected virtual void OnEnable()
	{
		LeanTouch.OnFingerDown += OnFingerDown;
		LeanTouch.OnFingerUp   += OnFingerUp;
		LeanTouch.OnFingerTap  += OnFingerTap;
		LeanTouch.OnFingerDrag += OnFingerDrag;
	}
	/// <summary>
	/// Removes the same four handlers that OnEnable adds, so a disabled component gets no touch
	/// events.
	/// </summary>
	protected virtual void OnDisable()
	{
		LeanTouch.OnFingerDown -= OnFingerDown;
		LeanTouch.OnFingerUp   -= OnFingerUp;
		LeanTouch.OnFingerTap  -= OnFingerTap;
		LeanTouch.OnFingerDrag -= OnFingerDrag;
	}


		/// <summary>
		/// Unity's mouse-up callback on this object's collider; it also ends a drag.
		/// </summary>
		void OnMouseUp()
		{
	    dragging = false;
		Debug.Log("Heress");
		}

/// <summary>
/// Needs a non-empty array, because hits[0] is the fallback result. A hit whose collider name
/// contains "Point" or "Handle" wins outright; the last such hit in the array is kept. Otherwise,
/// among RageSpline hits on layer GB.Depth, the first pass prefers a higher sortingOrder (above 0)
/// at no greater z. The second pass then takes any strictly smaller z. Example: A at z 0 with order
/// 3 and B at z -1 with order 1. Pass one picks A and sets maxDep to 0, then pass two picks B, so
/// nearer z beats sorting order.
/// </summary>
RaycastHit2D    GetObjectTap( RaycastHit2D[] hits){

		RaycastHit2D tapHit = hits[0];


		int maxLayer =0;
		float maxDep = 999f;


		foreach (RaycastHit2D hit in hits) {
			if (!end_find) {
				RageSpline ob_cl = hit.collider.GetComponent<RageSpline> ();

				if (ob_cl != null) {
					Renderer ren = ob_cl.GetComponent<Renderer> ();
					if (((hit.collider.transform.position.z <= maxDep) && (ren.sortingOrder > maxLayer)) && (ob_cl.layer == GB.Depth)) {
						maxLayer = ren.sortingOrder;
						tapHit = hit;
						maxDep = hit.collider.transform.position.z;
					}
				}
			}
			if (hit.collider.name.Contains ("Point") || hit.collider.name.Contains ("Handle")) {
				tapHit = hit;
				end_find = true;
			}
		}


		foreach (RaycastHit2D hit in hits) {
			if (!end_find) {
				RageSpline ob_cl = hit.collider.GetComponent<RageSpline> ();
			
				if (ob_cl != null) {
					if (((hit.collider.transform.position.z < maxDep ))  && (ob_cl.layer == GB.Depth)) {
						maxDep = hit.collider.transform.position.z;
						tapHit = hit;
					}
				}
			}
		}
		// end_find is a field, so it must be cleared here or the next call would skip the spline
		// search.
		end_find = false;
		return tapHit;
}
	/// <summary>
	/// The first selected object seeds min x and max y, and later objects widen them. With an empty
	/// selection, end_ugol becomes (0,0,0).
	/// </summary>
	void GetUgol(){
		float min_ugol_x = 0.0f;
		float min_ugol_y = 0f;
		float max_ugol_x = 0.0f;
		float max_ugol_y = 0f;

		int count = 0;
		foreach (RageSpline act_objs in Draw_my.object_sel) {
			 PolygonCollider2D poly_ramk = act_objs.gameObject.GetComponent<PolygonCollider2D> ();

			if (count == 0) {

				min_ugol_x = poly_ramk.bounds.min.x;
				max_ugol_y = poly_ramk.bounds.max.y;
				count = 1; 
			}
			if (poly_ramk.bounds.min.x < min_ugol_x) {
				min_ugol_x = poly_ramk.bounds.min.x;
			}
		
			if (poly_ramk.bounds.max.y > max_ugol_y ) {
				max_ugol_y = poly_ramk.bounds.max.y;
			}

		
		}
		count = 0;
		end_ugol = new Vector3(min_ugol_x, max_ugol_y, 0);
	}

 /// <summary>
 /// For each linked spline in joint.SwSpine, uses its second LineRenderer if it has more than one,
 /// otherwise the first. It sets three points: the object at index o1, itself, and the object at
 /// index o2. An index of 0 means no link and falls back to the spline's own position.
 /// </summary>
 public void Update_line_switch(RageSpline joint){
		int j = 0;
		foreach(RageSpline act_slot in joint.SwSpine){
			var lines = act_slot.GetComponentsInChildren<LineRenderer>();
			LineRenderer lr = null;
			if(lines.Length > 1){
				lr = lines[1];
			}else{
				lr = lines[0];
			}


		if (act_slot.o1 != 0) {
				
			lr.SetPosition(0, Draw_my.all_object [act_slot.o1].transform.position);
		}else{
			
			lr.SetPosition(0, act_slot.transform.position);
		}
		lr.SetPosition(1, act_slot.transform.position);
		if (act_slot.o2 != 0) {
			lr.SetPosition(2, Draw_my.all_object [act_slot.o2].transform.position);
		}else{
			lr.SetPosition(2, act_slot.transform.position);
		}
		// With only o1 linked, the earlier settings are overwritten so the line runs from self to
		// o1. Example: o1=5, o2=0 gives self, self, object 5 instead of object 5, self, self.
		if ((act_slot.o1 != 0) & (act_slot.o2 == 0)) {
			lr.SetPosition (0, act_slot.transform.position);
			lr.SetPosition (1, act_slot.transform.position);
			lr.SetPosition(2, Draw_my.all_object[act_slot.o1].transform.position);
		}
			j++;
		}
	}

	/// <summary>
	/// The extents are measured relative to Centr and start at 0, so the frame always contains
	/// Centr. Example: Centr at x 5 and one object spanning 6..8 leaves min at 0 and max at 3, so
	/// the frame spans 5..8.
	/// </summary>
	void Update_ramka(){
		float min_ugol_x = 0.0f;
		float min_ugol_y = 0f;
		float max_ugol_x = 0.0f;
		float max_ugol_y = 0f;

		foreach (RageSpline act_objs in Draw_my.object_sel) {
			PolygonCollider2D poly_ramk = act_objs.gameObject.GetComponent<PolygonCollider2D> ();

			if ((poly_ramk.bounds.min.x - Centr.transform.position.x) < min_ugol_x) {
				min_ugol_x = poly_ramk.bounds.min.x - Centr.transform.position.x;

			}
			if ((poly_ramk.bounds.max.x - Centr.transform.position.x) > max_ugol_x) {
				max_ugol_x = poly_ramk.bounds.max.x - Centr.transform.position.x;
			}
			if ((poly_ramk.bounds.min.y - Centr.transform.position.y) <  min_ugol_y) {
				min_ugol_y = poly_ramk.bounds.min.y - Centr.transform.position.y;
			}
			if ((poly_ramk.bounds.max.y - Centr.transform.position.y)> max_ugol_y ) {
				max_ugol_y = poly_ramk.bounds.max.y - Centr.transform.position.y;
			}

			// Linked lines are refreshed for each selected object that has switch splines.
			if (act_objs.SwSpine.Count > 0) {
		        Update_line_switch(act_objs);
		    }

		}
		float ugol_x, ugol_y;

		// Frame midpoint in world coordinates: the average of the two world-space edges.
		ugol_x = (min_ugol_x + Centr.transform.position.x) + (max_ugol_x  + Centr.transform.position.x);
		ugol_x = ugol_x *0.5f;

		ugol_y = (min_ugol_y + Centr.transform.position.y) + (max_ugol_y + Centr.transform.position.y);
		ugol_y = ugol_y * 0.5f;

		// Each edge line is centred on its side and stretched by localScale to the frame's width
		// (top and bottom) or height (left and right).
		Ramka [0].transform.position = new Vector3(ugol_x, Centr.transform.position.y + max_ugol_y, Centr.transform.position.z);
		Ramka [0].transform.localScale = new Vector3(max_ugol_x - min_ugol_x, 1, 1);
		Ramka [0].SetActive (true);
		Ramka [1].transform.position = new Vector3(ugol_x, Centr.transform.position.y + min_ugol_y, Centr.transform.position.z);
		Ramka [1].transform.localScale = new Vector3(max_ugol_x - min_ugol_x, 1, 1);
		Ramka [1].SetActive (true);
		Ramka [2].transform.position = new Vector3(Centr.transform.position.x + min_ugol_x, ugol_y, Centr.transform.position.z);
		Ramka [2].transform.localScale = new Vector3 (1,  max_ugol_y - min_ugol_y, 1);
		Ramka [2].SetActive (true);
		Ramka [3].transform.position = new Vector3(Centr.transform.position.x + max_ugol_x, ugol_y, Centr.transform.position.z);
		Ramka [3].transform.localScale = new Vector3 (1,  max_ugol_y - min_ugol_y, 1);
		Ramka [3].SetActive (true);


		for (int i = 0; i < 4; i++) {

			LineRenderer lr = Ramka [i].GetComponent<LineRenderer> ();
			// Line widths are Draw_my.line_size times the first camera's localScale.x; Update
			// reapplies this every frame.
			lr.widthMultiplier = Draw_my.line_size * Camera.allCameras [0].transform.localScale.x;
			lr.startWidth = Draw_my.line_size * Camera.allCameras [0].transform.localScale.x;
			lr.endWidth = Draw_my.line_size * Camera.allCameras [0].transform.localScale.x;
		}

		// Stored so that OnFingerDown can snapshot them into sav_wight and sav_height when a
		// handle is grabbed.
		wight_ramk = max_ugol_x - min_ugol_x;
		height_ramk = max_ugol_y - min_ugol_y;


		if (GB.tool == "scale") {

			if (Draw_my.object_sel [0].name == "w") {
			}

			GameObject lPrefab = (GameObject)Resources.Load("Sprites/SizePoint", typeof(GameObject));
			// The handles are instantiated only when the list is empty, so later calls reuse them.
			// Their "SizePoint i" names are what OnFingerDrag matches on.
			if (SizePoint.Count == 0) {
				for (int i = 0; i < 8; i++) {
					GameObject size_point = Instantiate (lPrefab, new Vector3 (0, 0, 0), lPrefab.transform.localRotation);
					size_point.name = "SizePoint " + i;
					SizePoint.Add (size_point);
				}
			}
			SizePoint [0].transform.position = new Vector3 (Centr.transform.position.x + min_ugol_x, Centr.transform.position.y + max_ugol_y, Centr.transform.position.z);
			SizePoint [1].transform.position = new Vector3 (ugol_x, Centr.transform.position.y + max_ugol_y, Centr.transform.position.z);
			SizePoint [2].transform.position = new Vector3(Centr.transform.position.x + max_ugol_x, Centr.transform.position.y +  max_ugol_y, Centr.transform.position.z);
			SizePoint [3].transform.position = new Vector3(Centr.transform.position.x + max_ugol_x, ugol_y, Centr.transform.position.z);
			SizePoint [4].transform.position = new Vector3(Centr.transform.position.x + max_ugol_x, Centr.transform.position.y + min_ugol_y, Centr.transform.position.z);
			SizePoint [5].transform.position = new Vector3(ugol_x, Centr.transform.position.y + min_ugol_y, Centr.transform.position.z);
			SizePoint [6].transform.position = new Vector3(Centr.transform.position.x + min_ugol_x, Centr.transform.position.y + min_ugol_y, Centr.transform.position.z);
			SizePoint [7].transform.position = new Vector3(Centr.transform.position.x + min_ugol_x,  ugol_y, Centr.transform.position.z);

		}
		// Runs whenever handles exist, even outside the "scale" tool.
		for (int i = 0; i < SizePoint.Count; i++) {
			SizePoint [i].transform.localScale = new Vector3 (Draw_my.point_size * MainCamera.transform.localScale.x, Draw_my.point_size * MainCamera.transform.localScale.x, 1);

		}
	}

	/// <summary>
	/// Expects the eight handles to exist: it indexes 0..7 directly, then clears the list so
	/// Update_ramka will recreate them. It then sends "reset_centr" to this GameObject.
	/// </summary>
	void Remove_ramka_point(){
		for (int i = 0; i < 8; i++) {
			Destroy (SizePoint [i]);
		}
		SizePoint.Clear ();

		Ramka [0].SetActive (false);
		Ramka [1].SetActive (false);
		Ramka [2].SetActive (false);
		Ramka [3].SetActive (false);
		SendMessage ("reset_centr");
	}
	/// <summary>
	/// Scheduled by Invoke 0.3 s after each tap; it ends the double-tap window.
	/// </summary>
	void reset_tap(){
		tap_obj = 0;
	}



	public void OnFingerTap(LeanFinger finger)
	{
	
		if(finger.IsOverGui)
			return;


		// The ray comes from Input.mousePosition, not from the finger's own screen position.
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1));
		RaycastHit2D  hit = Physics2D.GetRayIntersection(ray);
		RaycastHit2D[] top_hits = Physics2D.GetRayIntersectionAll(ray);
		if (top_hits != null && top_hits.Length > 0) {
			hit = GetObjectTap (top_hits);
		}



		if (hit.collider != null) {
			// Double-tap trace: the first tap on X stores X's id and counts 1. A second tap on X
			// counts 2 and runs the branches below. A tap on a different collider zeroes obj_id
			// instead. The first tap's reset_tap still fires 0.3 s after that first tap, so both
			// taps must fall inside that window.
			if (tap_obj == 0) {
				obj_id = hit.collider.GetInstanceID ();
			}
			if (obj_id == hit.collider.GetInstanceID ()) {
				tap_obj++;
			} else {
				obj_id = 0;
			}
			Invoke ("reset_tap", 0.3f);

			// The point index is the digits in the collider's name, so "Point 12" gives 12; a name
			// without digits makes int.Parse throw.
			if ((tap_obj == 2) && (obj_id == hit.collider.GetInstanceID ()) && (hit.collider.name.Contains ("Point")) && (hit.collider.tag == "point")) {
				int point = int.Parse (System.Text.RegularExpressions.Regex.Replace (hit.collider.name , @"[^0-9]", string.Empty));
				// When the in-control sits at the point's x (handles collapsed), both controls are
				// spread 1 unit to each side, and the handles are shown and made tappable.
				// Otherwise both controls collapse onto the point and the handles are hidden.
				// VertexDensity switches between 5 and 1 along with this state.
				if (GB.Rage.GetInControlPositionWorldSpace (point).x ==  hit.collider.transform.position.x) {
					GB.Rage.SetInControlPositionWorldSpace (point, new Vector3 (hit.collider.transform.position.x - 1f, hit.collider.transform.position.y, hit.collider.transform.position.z));
					GB.Rage.SetOutControlPositionWorldSpace (point, new Vector3 (hit.collider.transform.position.x + 1f, hit.collider.transform.position.y, hit.collider.transform.position.z));
					RageSplineGo.ToPoint (GB.Rage, point);
					GameObject.Find ("HandleIn " + point).GetComponent<RageSpline> ().Visible = true;
					GameObject.Find ("HandleOut " + point).GetComponent<RageSpline> ().Visible = true;
					GameObject.Find ("HandleIn " + point).GetComponent<PolygonCollider2D> ().enabled = true;
					GameObject.Find ("HandleOut " + point).GetComponent<PolygonCollider2D> ().enabled = true;

					hit.collider.GetComponent<RageSpline> ().VertexDensity = 5;
					hit.collider.GetComponent<RageSpline> ().RefreshMesh ();
				} else {
					GB.Rage.SetInControlPositionWorldSpace (point, hit.collider.transform.position);
					GB.Rage.SetOutControlPositionWorldSpace (point, hit.collider.transform.position);
					GameObject.Find ("HandleIn " + point).GetComponent<RageSpline> ().Visible = false;
					GameObject.Find ("HandleOut " + point).GetComponent<RageSpline> ().Visible = false;
					GameObject.Find ("HandleIn " + point).GetComponent<PolygonCollider2D> ().enabled = false;
					GameObject.Find ("HandleOut " + point).GetComponent<PolygonCollider2D> ().enabled = false;
					hit.collider.GetComponent<RageSpline> ().VertexDensity = 1;
					hit.collider.GetComponent<RageSpline> ().RefreshMesh ();
				}
				// The component on this GameObject that handles "refreshEdit" is told which point
				// changed.
				SendMessage ("refreshEdit", hit.collider.transform);
			}
			// A double tap on a handle flips that point's natural flag. It also flips both
			// handles' VertexDensity between 1 and 5, and the spline mesh is refreshed only when
			// going back to 1.
			if ((tap_obj == 2) && (obj_id == hit.collider.GetInstanceID ()) && (hit.collider.name.Contains ("Handle"))) {
				int point = int.Parse (System.Text.RegularExpressions.Regex.Replace (hit.collider.name , @"[^0-9]", string.Empty));
				GB.Rage.SetNatural(point,!GB.Rage.GetNatural(point));
				if (GameObject.Find ("HandleIn " + point).GetComponent<RageSpline> ().VertexDensity == 1) {
					GameObject.Find ("HandleIn " + point).GetComponent<RageSpline> ().VertexDensity = 5;
					GameObject.Find ("HandleIn " + point).GetComponent<RageSpline> ().RefreshMesh ();
					GameObject.Find ("HandleOut " + point).GetComponent<RageSpline> ().VertexDensity = 5;
					GameObject.Find ("HandleOut " + point).GetComponent<RageSpline> ().RefreshMesh ();
				} else{
					GameObject.Find ("HandleIn " + point).GetComponent<RageSpline> ().VertexDensity = 1;
					GameObject.Find ("HandleIn " + point).GetComponent<RageSpline> ().RefreshMesh ();
					GameObject.Find ("HandleOut " + point).GetComponent<RageSpline> ().VertexDensity = 1;
					GameObject.Find ("HandleOut " + point).GetComponent<RageSpline> ().RefreshMesh ();
					GB.Rage.RefreshMeshInEditor(true,true,false);
				}
				SendMessage ("refreshEdit", hit.collider.transform);
			}
		}

	}




	public void OnFingerDown(LeanFinger finger) {


		if(finger.IsOverGui)
			return;

		// The screen point uses z 0 here, whereas OnFingerTap uses 1.
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		RaycastHit2D  hit = Physics2D.GetRayIntersection(ray);
		RaycastHit2D[] top_hits = Physics2D.GetRayIntersectionAll(ray);
		if (top_hits != null && top_hits.Length > 0) {
			hit = GetObjectTap (top_hits);
	}



		if (hit.collider != null) {
			// With Draw_my.AddPoint 0, grabbing a "drag" object measures the offset from Centr,
			// not from the hit object, because the drag moves Centr as the pivot of the selection.
			if (hit.collider.tag == "drag" && Draw_my.AddPoint == 0) {
				RageSpline ob_cl = hit.collider.GetComponent <RageSpline> ();
					toDrag = hit.transform;
					dist = hit.transform.position.z - Camera.main.transform.position.z;
					v3 = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, dist);
					v3 = Camera.main.ScreenToWorldPoint (v3);
					offset = Centr.transform.position - v3;
					// For an object not parented under "Centr", the pointer is kept in v3cop. The
					// first drag events then only recompute the offset, once Centr's position
					// differs from the one at finger down.
					if (hit.collider.transform.parent.name != "Centr") {
						reset = true;
						v3cop = v3;
					}
				// With nothing selected and the hit object exactly at Centr, that recompute step
				// is skipped.
				if ((Draw_my.object_sel.Count == 0) && (hit.transform.position == Centr.transform.position)) {
						reset = false;
					}
					// Locked objects, or objects on a layer other than GB.Depth, become toDrag but
					// are not moved.
					if ((ob_cl.locked == 0) && (GB.Depth == ob_cl.layer)) {
						dragging = true;
					}

			}
			// With Draw_my.AddPoint 1, grabbing a frame handle snapshots the frame size and
			// Centr's scale and local position for the resize maths in OnFingerDrag.
			if (hit.collider.tag == "ramka" && Draw_my.AddPoint == 1) {
				toDrag = hit.transform;
				dist = hit.transform.position.z - Camera.main.transform.position.z;
				v3 = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, dist);
				v3 = Camera.main.ScreenToWorldPoint (v3);
				offset = toDrag.position - v3;
				ramka_draw = true;
				sav_Centr = Centr.transform.localPosition;
				sav_wight = wight_ramk;
				sav_height = height_ramk;
				sav_centr_scale = Centr.transform.localScale;
			}
			// Matched by name here, but OnFingerDrag moves it only if its tag is "player".
			if (((hit.collider.name == "PlayerObj") | (hit.collider.name == "PlayerBike")) && (Draw_my.AddPoint == 0)) {
				toDrag = hit.transform;
				dist = hit.transform.position.z - Camera.main.transform.position.z;
				v3 = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, dist);
				v3 = Camera.main.ScreenToWorldPoint (v3);
				offset = toDrag.position - v3;
				dragging = true;
			}

			if (hit.collider.tag == "finish" && Draw_my.AddPoint == 0) {

				toDrag = hit.transform;
				dist = hit.transform.position.z - Camera.main.transform.position.z;
				v3 = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, dist);
				v3 = Camera.main.ScreenToWorldPoint (v3);
				offset = toDrag.position - v3;
				dragging = true;

			
		}
			if (hit.collider.tag == "point" && Draw_my.AddPoint == 1 ) {
				
				toDrag = hit.transform;
				dist = hit.transform.position.z - Camera.main.transform.position.z;
				v3 = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, dist);
				v3 = Camera.main.ScreenToWorldPoint (v3);
				offset = toDrag.position - v3;
				dragging = true;
				// Only objects whose name contains "Point" are also sent to "SelectPoint".
				if (hit.collider.name.Contains ("Point")) {
					SendMessage ("SelectPoint", hit.collider.gameObject);
				}

		}
	}
	}

	/// <summary>
	/// Uniform scale for objects named "w": the average of the width and height ratios. Example:
	/// saved scale 1, sav_wight 4, sav_height 2, dx 6, dy 2 gives ratios 1.5 and 1, so the scale is
	/// 1.25. sav_wight and sav_height must be non-zero.
	/// </summary>
	void scale_w (float dx, float dy){
		float w_x = sav_centr_scale.x * (dx / sav_wight);
		float w_y = sav_centr_scale.y * (dy / sav_height);
		float f = (w_x + w_y) * 0.5f;
		Centr.transform.localScale = new Vector3(f,f, 1);
	}

 
	public void OnFingerDrag(LeanFinger finger) {
		if(finger.IsOverGui)
			return;

		if(dragging || ramka_draw ){
			v3 = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, dist);

			v3 = Camera.main.ScreenToWorldPoint (v3);
			// Snap example: with GB.Grid 0.5 and a target x of 1.3, 1.3/0.5 = 2.6 rounds to 3,
			// giving 1.5.
			if (GB.Grid_on) {
				float ob_x = v3.x + offset.x;
				float ob_y = v3.y + offset.y;
				new_obx = GB.Grid * Mathf.Round (ob_x / GB.Grid);
				new_oby = GB.Grid * Mathf.Round (ob_y / GB.Grid);
			} else {
				float ob_x = v3.x + offset.x;
				float ob_y = v3.y + offset.y;
				// Without the grid, the value is rounded to three decimals through formatting and
				// parsing, so 1.23456 becomes 1.235.
				new_obx = float.Parse(string.Format("{0:F3}", ob_x));
				new_oby = float.Parse(string.Format("{0:F3}", ob_y));
			}
			// Each handle keeps the opposite edge or corner fixed at its position in the snapshot;
			// dx and dy are the new width and height. Example for SizePoint 2: saved centre (0,0),
			// size 4 by 2, scale 1, dragged to (3,2). Then dx = 3+2 = 5 and dy = 2+1 = 3, the
			// scale becomes (1.25, 1.5) and the centre moves to (-2+2.5, -1+1.5) = (0.5, 0.5).
			if (toDrag.tag == "ramka" && ramka_draw) {


				toDrag.position = new Vector3 (new_obx, new_oby, Centr.transform.position.z);
				// On the left or bottom side the difference is negated, because moving the handle
				// left or down makes the frame larger.
				if (toDrag.name == "SizePoint 0") {
					float dx = -(new_obx - (sav_Centr.x + sav_wight * 0.5f));
					float dy = new_oby - (sav_Centr.y - sav_height * 0.5f);
					// When the first selected object is named "w", only a uniform scale is applied
					// and Centr's position is left unchanged.
					if (Draw_my.object_sel [0].name == "w") {
						scale_w (dx, dy);
					} else {
						Centr.transform.localScale = new Vector3 (sav_centr_scale.x * (dx / sav_wight), sav_centr_scale.y * (dy / sav_height), 1);
						Centr.transform.localPosition = new Vector3 (sav_Centr.x + sav_wight * 0.5f - 0.5f * dx, sav_Centr.y - sav_height * 0.5f + 0.5f * dy, Centr.transform.localPosition.z);
				}
				}
				// Middle handles change a single axis; for "w", that one size is passed for both
				// ratios.
				if (toDrag.name == "SizePoint 1") {
					float dy = new_oby - (sav_Centr.y - sav_height * 0.5f);
					if (Draw_my.object_sel [0].name == "w") {
						scale_w (dy, dy);
					} else {
						Centr.transform.localScale = new Vector3 (sav_centr_scale.x, sav_centr_scale.y * (dy / sav_height), 1);
						Centr.transform.localPosition = new Vector3 (Centr.transform.localPosition.x, sav_Centr.y - sav_height * 0.5f + 0.5f * dy, Centr.transform.localPosition.z);
				}
				}
				if (toDrag.name == "SizePoint 2") {
					float dx = new_obx - (sav_Centr.x - sav_wight * 0.5f);
					float dy = new_oby - (sav_Centr.y - sav_height * 0.5f);
					if (Draw_my.object_sel [0].name == "w") {
						scale_w (dx, dy);
					} else {
						Centr.transform.localScale = new Vector3 (sav_centr_scale.x * (dx / sav_wight), sav_centr_scale.y * (dy / sav_height), 1);
						Centr.transform.localPosition = new Vector3 (sav_Centr.x - sav_wight * 0.5f + 0.5f * dx, sav_Centr.y - sav_height * 0.5f + 0.5f * dy, Centr.transform.localPosition.z);

				}
			}
				if (toDrag.name == "SizePoint 3") {
					float dx = new_obx - (sav_Centr.x - sav_wight * 0.5f);
					if (Draw_my.object_sel [0].name == "w") {
						scale_w (dx, dx);
					} else {
						Centr.transform.localScale = new Vector3 (sav_centr_scale.x * (dx / sav_wight), sav_centr_scale.y, 1);
						Centr.transform.localPosition = new Vector3 (sav_Centr.x - sav_wight * 0.5f + 0.5f * dx, Centr.transform.localPosition.y, Centr.transform.localPosition.z);
				}
				}
				if (toDrag.name == "SizePoint 4") {
					float dx = new_obx - (sav_Centr.x - sav_wight * 0.5f);
					float dy = -(new_oby - (sav_Centr.y + sav_height * 0.5f));
					if (Draw_my.object_sel [0].name == "w") {
						scale_w (dx, dy);
					} else {
						Centr.transform.localScale = new Vector3 (sav_centr_scale.x * (dx / sav_wight), sav_centr_scale.y * (dy / sav_height), 1);
						Centr.transform.localPosition = new Vector3 (sav_Centr.x - sav_wight * 0.5f + 0.5f * dx, sav_Centr.y + sav_height * 0.5f - 0.5f * dy, Centr.transform.localPosition.z);
				}
				}
				if (toDrag.name == "SizePoint 5") {
					float dy = -(new_oby - (sav_Centr.y + sav_height * 0.5f));
					if (Draw_my.object_sel [0].name == "w") {
						scale_w (dy, dy);
					} else {
						Centr.transform.localScale = new Vector3 (sav_centr_scale.x, sav_centr_scale.y * (dy / sav_height), 1);
						Centr.transform.localPosition = new Vector3 (Centr.transform.localPosition.x, sav_Centr.y + sav_height * 0.5f - 0.5f * dy, Centr.transform.localPosition.z);
				}
				}
				if (toDrag.name == "SizePoint 6") {
					float dx = -(new_obx - (sav_Centr.x + sav_wight * 0.5f));
					float dy = -(new_oby - (sav_Centr.y + sav_height * 0.5f));
					if (Draw_my.object_sel [0].name == "w") {
						scale_w (dx, dy);
					} else {
						Centr.transform.localScale = new Vector3 (sav_centr_scale.x * (dx / sav_wight), sav_centr_scale.y * (dy / sav_height), 1);
						Centr.transform.localPosition = new Vector3 (sav_Centr.x + sav_wight * 0.5f - 0.5f * dx, sav_Centr.y + sav_height * 0.5f - 0.5f * dy, Centr.transform.localPosition.z);
				}
				}
				if (toDrag.name == "SizePoint 7") {
					float dx = -(new_obx - (sav_Centr.x + sav_wight * 0.5f));
					if (Draw_my.object_sel [0].name == "w") {
						scale_w (dx, dx);
					} else {
						Centr.transform.localScale = new Vector3 (sav_centr_scale.x * (dx / sav_wight), sav_centr_scale.y, 1);
						Centr.transform.localPosition = new Vector3 (sav_Centr.x + sav_wight * 0.5f - 0.5f * dx, Centr.transform.localPosition.y, Centr.transform.localPosition.z);
				}
				}
				// Rebuilds the frame and moves all eight handles, the dragged one included, to the
				// new bounds.
				Update_ramka ();
			}


		
			// Moves Centr, and with it the selection, unless the offset is still being re-based
			// after grabbing an object outside Centr.
			if (toDrag.tag == "drag"  && !ramka_draw) {
				if (reset) {
					if (offset != Centr.transform.position - v3cop) {
						offset = Centr.transform.position - v3cop;
						reset = false;
					}
				} else {
					if (GB.Grid_on) {

						// Centr is placed on the grid before GetUgol runs, so the corner's offset
						// from the grid measured there stays the same for the rest of the gesture.
						Centr.transform.position = new Vector3 ( new_obx, new_oby, Centr.transform.position.z);

						if (!get_sdvig) {
							GetUgol ();
							get_sdvig = true;
						}


						// The shift is how far the selection's top-left corner lies from its
						// nearest grid line. Subtracting it puts that corner, rather than Centr,
						// on the grid. Example: grid 1, corner x 2.3, shift 0.3, snapped x 5 gives
						// Centr x 4.7.
						float sdvig_x =  end_ugol.x - GB.Grid * Mathf.Round (end_ugol.x / GB.Grid);
						float sdvig_y =  end_ugol.y - GB.Grid * Mathf.Round (end_ugol.y / GB.Grid);


						Centr.transform.position = new Vector3 ( (float)System.Math.Round (new_obx - sdvig_x, 3),(float)System.Math.Round(new_oby - sdvig_y,3) , (float)System.Math.Round(Centr.transform.position.z,3));
					} else {
						Centr.transform.position = new Vector3 ((float)System.Math.Round(new_obx,3), (float)System.Math.Round(new_oby,3), (float)System.Math.Round(Centr.transform.position.z,3));

					}
				}

				// Refreshes connection lines after the move. Objects named "w" update their second
				// LineRenderer directly, with the same o1 and o2 rule as Update_line_switch.
				foreach (RageSpline act_objs in Draw_my.object_sel) {
					if (act_objs.name != "w") {
						if (act_objs.SwSpine.Count > 0) {
							Update_line_switch (act_objs);

						}


					} else {
						LineRenderer[] lr = act_objs.GetComponentsInChildren<LineRenderer> ();

						if (act_objs.o1 != 0) {
							lr [1].SetPosition (0, Draw_my.all_object [act_objs.o1].transform.position);
						} else {
							lr [1].SetPosition (0, act_objs.transform.position);
						}
						lr [1].SetPosition (1, act_objs.transform.position);
						if (act_objs.o2 != 0) {
							lr [1].SetPosition (2, Draw_my.all_object [act_objs.o2].transform.position);
						} else {
							lr [1].SetPosition (2, act_objs.transform.position);
						}
						if ((act_objs.o1 != 0) && (act_objs.o2 == 0)) {
							lr [1].SetPosition (0, act_objs.transform.position);
							lr [1].SetPosition (1, act_objs.transform.position);
							lr [1].SetPosition (2, Draw_my.all_object [act_objs.o1].transform.position);
						}
					}
				}
			}
			// Player and finish objects are moved at z 0.
			if (toDrag.tag == "player" || toDrag.tag == "finish") {
				toDrag.position = new Vector3 ( new_obx, new_oby, 0);
			}
			// Moves an edit point at Centr's depth, notifies "refreshEdit", and redraws the linked
			// lines of the selection.
			if (toDrag.tag == "point") {

				toDrag.position = new Vector3 ( new_obx, new_oby, Centr.transform.position.z);
				SendMessage ("refreshEdit", toDrag);
				foreach (RageSpline act_objs in Draw_my.object_sel) {
					if (act_objs.SwSpine.Count > 0) {
						Update_line_switch (act_objs);
		}
				}
			}
			// The marker index comes from the name, so "ob3" gives 3. The vertex is stored
			// relative to GB.Rage. The marker's own line starts at it, and the next marker's line
			// (marker 0 after the last) ends at it, which closes the loop.
			if (toDrag.tag == "point22") {
				toDrag.position = new Vector3 ( new_obx, new_oby, Centr.transform.position.z);
				marker_index = int.Parse (toDrag.name.Replace ("ob", string.Empty));
				GB.vert [marker_index] = GB.pointMarker [marker_index].transform.position - GB.Rage.transform.position;
				LineRenderer lr = GB.pointMarker [marker_index].GetComponent<LineRenderer> ();
				if (lr) {
					lr.SetPosition (0, GB.pointMarker [marker_index].transform.position);
				}
				SendMessage ("select_object", GB.Rage.gameObject);
				if (GB.pointMarker.Count > marker_index + 1) {
					LineRenderer lr1 = GB.pointMarker [marker_index + 1].GetComponent<LineRenderer> ();
					if (lr1) {
						lr1.SetPosition (1, GB.pointMarker [marker_index].transform.position);
					}
				} else {
					LineRenderer lr1 = GB.pointMarker [0].GetComponent<LineRenderer> ();
					if (lr1) {
						lr1.SetPosition (1, GB.pointMarker [marker_index].transform.position);
					}
				}
			}
		}

	}

	/// <summary>
	/// A finger lifted over the GUI returns early and leaves these flags set. Clearing get_sdvig
	/// makes the next grid drag measure the corner shift again.
	/// </summary>
	public void OnFingerUp(LeanFinger finger) {
		if(finger.IsOverGui)
			return;

		 dragging = false;
		ramka_draw = false;
		reset = false;
		get_sdvig = false;
	}
	/// <summary>
	/// While handles exist, the frame widths, the "select" sorting layer and the handle scale are
	/// reapplied each frame. This indexes handles 0..7, so it relies on there being eight.
	/// </summary>
	void Update(){
		if (SizePoint.Count > 0) {
			for (int i = 0; i < 4; i++) {
				LineRenderer lr = Ramka [i].GetComponent<LineRenderer> ();
				lr.widthMultiplier = Draw_my.line_size * Camera.allCameras [0].transform.localScale.x;
				lr.startWidth = Draw_my.line_size * Camera.allCameras [0].transform.localScale.x;
				lr.endWidth = Draw_my.line_size * Camera.allCameras [0].transform.localScale.x;
				lr.sortingLayerName = "select";
			}

			for (int i = 0; i < 8; i++) {
				SizePoint [i].transform.localScale = new Vector3 (Draw_my.point_size * MainCamera.transform.localScale.x, Draw_my.point_size * MainCamera.transform.localScale.x, 1);

			}
		}
		
	}

}
