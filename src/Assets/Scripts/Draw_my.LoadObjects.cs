/*
 * Loads saved level objects into the scene and keeps three shared static registries up to date:
 * all_object maps object ids to splines, all_group maps group ids to member id lists, and
 * object_sel holds the current selection. The load_* methods create objects, give each one an id
 * from nn_load or from the saved data, register it in all_object, and then call load_add_group.
 * load_add_group reads GB.Rage, so GB.Rage must point at the new object before it is called.
 * GroupObjects and remove_obj work on object_sel and edit both registries. load_obj_physic returns
 * objects that are already loaded to their saved, non-physical state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;

public partial class Draw_my : MonoBehaviour
{

	public static int AddPoint = 0;
	/// <summary>
	/// Keyed by RageSpline.id. Dictionary.Add throws on a duplicate id, so two loaded objects must
	/// never end up with the same id.
	/// </summary>
	public static Dictionary<int, RageSpline> all_object = new Dictionary<int, RageSpline> ();
	/// <summary>
	/// Keyed by group id. groupClass.g lists the ids of the group's members, and 0 on a spline
	/// means it belongs to no group.
	/// </summary>
	public static Dictionary<int, groupClass> all_group = new Dictionary<int, groupClass> ();
	public static List<RageSpline> object_sel = new List<RageSpline> ();
	public static SettingsClass SettingsJSON = new SettingsClass ();
	public static float point_size = 0.2f;
	public static float line_size = 0.05f;
	public static float point_line_size = 0.04f;


	/// <summary>
	/// Runs only while no point is being edited. It merges the selection into one group: the lowest
	/// existing group id among the selected objects, or a new group when none of them has a group.
	/// </summary>
	public void GroupObjects ()
	{
			if (EditPoint == 0) {
					int ngr = 0;
					int id_gr = 0;
					// Finds the smallest positive group id. ngr takes the first positive id it
					// meets and is then replaced only by ids that are equal or lower. For example,
					// groups 0, 5, 3 give ngr = 3.
					foreach (RageSpline r in object_sel.Reverse<RageSpline>()) {
							if (r.group > 0 && (r.group <= ngr || ngr == 0)) {
									ngr = r.group;
									print ("Add " + ngr);
							}
					}
					print ("End gr_sell " + ngr);
					if (ngr > 0) {
							id_gr = ngr;
							// Ungrouped objects are added to id_gr. An object in another group
							// drops that group's whole all_group entry and moves to id_gr. Objects
							// already in id_gr are left as they are.
							foreach (RageSpline r in object_sel.Reverse<RageSpline>()) {
									if (r.group == 0) {
											r.group = id_gr;
											all_group [id_gr].g.Add (r.id);
									} else if (r.group != id_gr) {
											all_group.Remove (r.group);
											r.group = id_gr;
											all_group [id_gr].g.Add (r.id);
									}
							}
					} else {
							// Needs at least one selected object. all_group.Add below throws if
							// GetIdGroup returns an id that is already a key.
							id_gr = GetIdGroup (object_sel [0]);
							groupClass classGroup = new groupClass ();
							foreach (RageSpline r in object_sel.Reverse<RageSpline>()) {
									r.group = id_gr;
									classGroup.g.Add (r.id);
									print ("Add new obj " + r.id);
							}
							all_group.Add (id_gr, classGroup);
							print ("Add new group " + id_gr);
					}
			}
	}

	/// <summary>
	/// Deletes every unlocked selected object and unregisters it. The loop runs backwards because
	/// object_sel shrinks during the loop.
	/// </summary>
	public void remove_obj ()
	{
			if (EditPoint == 0) {
					print (object_sel.Count + "IDDD");
					for (int t = object_sel.Count - 1; t >= 0; t--) {	
							if (object_sel [t].locked == 0) {
									RageSpline new_del = object_sel [t].gameObject.GetComponent<RageSpline> ();
									// Unity's Destroy is deferred until the end of the frame, so
									// new_del and its fields can still be read below.
									Destroy (object_sel [t].gameObject);
									all_object.Remove (object_sel [t].id);
									// Relies on short-circuit evaluation: the group entry is
									// deleted only when the id was actually removed and the member
									// list is now empty.
									if (new_del.group > 0 && all_group [new_del.group].g.Remove (new_del.id) && all_group [new_del.group].g.Count == 0) {
										all_group.Remove (new_del.group);
									}
									object_sel.Remove (new_del);
									// An object named "w" links the objects with ids o1 and o2.
									// Each endpoint's SwSpine list drops this link, and the
									// special-object counter goes down by one.
									if (new_del.name == "w") {
											if (new_del.o1 != 0) {
													all_object [new_del.o1].SwSpine.Remove (new_del);
											}
											if (new_del.o2 != 0) {
													all_object [new_del.o2].SwSpine.Remove (new_del);
											}
											GB.OrderSpecial--;
									}
									// The deleted object may be an endpoint of links. Any link
									// that points to it clears that end and pulls line point 0
									// (o1) or point 2 (o2) back to its own position. A link left
									// with only o1 is redrawn with points 0 and 1 at itself and
									// point 2 at o1.
									if (new_del.SwSpine.Count > 0) {
											foreach (RageSpline sw in new_del.SwSpine) {
													if (sw.o1 != 0 && sw.o1 == new_del.id) {
															sw.o1 = 0;
															LineRenderer[] Linens = sw.GetComponentsInChildren<LineRenderer> ();
															Linens [0].SetPosition (0, sw.transform.position);
													}
													if (sw.o2 != 0 && sw.o2 == new_del.id) {
															sw.o2 = 0;
															LineRenderer[] Linens = sw.GetComponentsInChildren<LineRenderer> ();
															Linens [0].SetPosition (2, sw.transform.position);
													}
													if (sw.o1 != 0 && sw.o2 == 0) {
															LineRenderer[] Linens = sw.GetComponentsInChildren<LineRenderer> ();
															Linens [0].SetPosition (0, sw.transform.position);
															Linens [0].SetPosition (1, sw.transform.position);
															Linens [0].SetPosition (2, all_object [sw.o1].transform.position);
													}
											}
									}
							}
					}
			}
	}

	/// <summary>
	/// Walks the children of "Objects", including inactive ones, in hierarchy order. i indexes
	/// obj_load for shapes named p, b, l and c, and t indexes SaveJSON.tex for text named "t". Both
	/// lists must be in the same order as the children.
	/// </summary>
	public void load_obj_physic (List<objects_prop> obj_load)
	{
			RageSpline[] LinesSplines = GameObject.Find ("Objects").GetComponentsInChildren<RageSpline> (true);
			int i = 0;
			int t = 0;
			foreach (RageSpline sp in LinesSplines) {
					sp.gameObject.tag = "drag";
					GB.Rage = sp;
					boxColliderObj = sp.gameObject;
					sp.switch_add = 0;
					// For text, the object is deactivated, its trigger, audio, joint and rigidbody
					// components are removed, and its saved position and z rotation are restored
					// before it is reactivated.
					if (sp.gameObject.name == "t") {
							sp.gameObject.GetComponentInChildren<TextMesh> (true).gameObject.SetActive (true);
							sp.gameObject.GetComponent<PolygonCollider2D> ().enabled = false;
							sp.Visible = true;
							boxColliderObj.SetActive (false);
							Rigidbody2D rb = boxColliderObj.GetComponent<Rigidbody2D> ();
							if (sp.gameObject.GetComponent<TriggerAct> ()) {
									foreach (TriggerAct Tr in sp.gameObject.GetComponents<TriggerAct> ()) {
											Destroy (Tr);
									}
							}
							if (sp.gameObject.GetComponent<AudioSource> ()) {
									foreach (AudioSource Tr in sp.gameObject.GetComponents<AudioSource> ()) {
											Destroy (Tr);
									}
							}
							if (rb) {
									if (rb.GetComponent<obj_trig_rot> ()) {
											DestroyImmediate (rb.GetComponent<obj_trig_rot> ());
									}
									HingeJoint2D hj = boxColliderObj.GetComponent<HingeJoint2D> ();
									Destroy (hj);
									FixedJoint2D fixH = boxColliderObj.GetComponent<FixedJoint2D> ();
									if (fixH) {
											Destroy (fixH);
									}
									rb.isKinematic = true;
									Destroy (rb);
							}
							boxColliderObj.transform.position = new Vector3 (SaveJSON.tex [t].p.x, SaveJSON.tex [t].p.y, SaveJSON.tex [t].p.z);
							boxColliderObj.transform.eulerAngles = new Vector3 (0, 0, SaveJSON.tex [t].r);
							boxColliderObj.SetActive (true);
							sp.gameObject.GetComponent<PolygonCollider2D> ().enabled = true;
							t++;
					}
					// Shapes always take one obj_load entry, so i advances even when reload is
					// false.
					if (sp.gameObject.name == "p" || sp.gameObject.name == "b" || sp.gameObject.name == "l" || sp.gameObject.name == "c") {
							// With reload set, the saved fill colour is restored and the runtime
							// components are stripped. ChildCol[1] is the first child, because
							// GetComponentsInChildren lists the object's own Transform first. The
							// transform is then reset with zero rotation, reload is cleared and
							// the mesh is rebuilt.
							if (GB.Rage.reload) {
									sp.SetFillColor1 (new Color (obj_load [i].c.x, obj_load [i].c.y, obj_load [i].c.z, obj_load [i].c.w));
									boxColliderObj.SetActive (false);
									GB.Rage.Visible = true;
									Rigidbody2D rb = boxColliderObj.GetComponent<Rigidbody2D> ();
									if (sp.gameObject.GetComponent<TriggerAct> ()) {
											foreach (TriggerAct Tr in sp.gameObject.GetComponents<TriggerAct> ()) {
													Destroy (Tr);
											}
									}
									if (sp.gameObject.GetComponent<AudioSource> ()) {
											foreach (AudioSource Tr in sp.gameObject.GetComponents<AudioSource> ()) {
													Destroy (Tr);
											}
									}
									if (rb) {
											if (rb.GetComponent<obj_trig_rot> ()) {
													Destroy (rb.GetComponent<obj_trig_rot> ());
											}
											Transform[] ChildCol = boxColliderObj.GetComponentsInChildren<Transform> (true);
											if (ChildCol.Length > 1) {
													Destroy (ChildCol [1].gameObject);
											}
											ConstantForce2D constF = boxColliderObj.GetComponent<ConstantForce2D> ();
											if (constF) {
													Destroy (constF);
											}
											FixedJoint2D[] Fix = boxColliderObj.GetComponents<FixedJoint2D> ();
											foreach (FixedJoint2D f in Fix) {
													Destroy (f);
											}
											HingeJoint2D[] hj = boxColliderObj.GetComponents<HingeJoint2D> ();
											foreach (HingeJoint2D h in hj) {
													Destroy (h);	
											}
											Rigidbody2D rigi = boxColliderObj.GetComponent<Rigidbody2D> ();
											rigi.isKinematic = true;
											Destroy (rigi);
											rb.isKinematic = true;
											Destroy (rb);
									}
									boxColliderObj.transform.position = new Vector3 (obj_load [i].p.x, obj_load [i].p.y, obj_load [i].p.z);
									boxColliderObj.transform.eulerAngles = new Vector3 (0, 0, 0);
									boxColliderObj.transform.localScale = new Vector3 (obj_load [i].s.x, obj_load [i].s.y, 1);
									boxColliderObj.SetActive (true);
									GB.Rage.reload = false;
									GB.Rage.RefreshMeshInEditor (true, true, false);
							} 
							sp.gameObject.GetComponent<PolygonCollider2D> ().enabled = true;
							
							// m is the saved mass. Massless objects only get their saved transform
							// back.
							if (obj_load [i].m == 0) {
									boxColliderObj.transform.position = new Vector3 (obj_load [i].p.x, obj_load [i].p.y, obj_load [i].p.z);
									boxColliderObj.transform.rotation = Quaternion.AngleAxis (obj_load [i].r, Vector3.forward);
									boxColliderObj.transform.localScale = new Vector3 (obj_load [i].s.x, obj_load [i].s.y, 1);
									boxColliderObj.SetActive (true);
							}
							// Objects with mass are deactivated, have _Reff set to 0 and lose
							// their rigidbody, and then get their saved transform. The object is
							// reactivated below in every case.
							if (obj_load [i].m > 0) {
									Renderer rend = sp.GetComponent<Renderer> ();
									if (obj_load [i].m > 0) {
											boxColliderObj.SetActive (false);
											rend.material.SetInt ("_Reff", 0);
											Rigidbody2D rb = boxColliderObj.GetComponent<Rigidbody2D> ();
											if (rb) {
													rb.isKinematic = true;
													Destroy (rb);
											}
									}
									boxColliderObj.transform.position = new Vector3 (obj_load [i].p.x, obj_load [i].p.y, obj_load [i].p.z);
									boxColliderObj.transform.rotation = Quaternion.AngleAxis (obj_load [i].r, Vector3.forward);
									boxColliderObj.transform.localScale = new Vector3 (obj_load [i].s.x, obj_load [i].s.y, 1);
							}
							boxColliderObj.SetActive (true);
							i++;
					}
			}
			// In "Special", "s" objects become visible with their collider on. "w" links are
			// activated, and any TriggerAct on their endpoints is removed.
			RageSpline[] LinesSpecial = GameObject.Find ("Special").GetComponentsInChildren<RageSpline> (true);
			int t8 = 0;
			foreach (RageSpline sp in LinesSpecial) {
					sp.gameObject.tag = "drag";
					GB.Rage = sp;
					boxColliderObj = sp.gameObject;
					if (sp.gameObject.name == "s") {
							sp.Visible = true;
							sp.gameObject.GetComponent<PolygonCollider2D> ().enabled = true;
					}
					if (sp.gameObject.name == "w") {
							sp.gameObject.SetActive (true);
							if (sp.o1 != 0 && all_object [sp.o1].GetComponent<TriggerAct> ()) {
									Destroy (all_object [sp.o1].GetComponent<TriggerAct> ());
							}
							if (sp.o2 != 0 && all_object [sp.o2].GetComponent<TriggerAct> ()) {
									Destroy (all_object [sp.o2].GetComponent<TriggerAct> ());
							}
					}
					t8++;
			}
	}

	/// <summary>
	/// Adds GB.Rage to its group and creates the group entry when the first member arrives. Group 0
	/// is skipped.
	/// </summary>
	void load_add_group ()
	{
			if (GB.Rage.group > 0) {
					if (all_group.ContainsKey (GB.Rage.group)) {
							all_group [GB.Rage.group].g.Add (GB.Rage.id);
					} else {
							groupClass classGroup = new groupClass ();
							classGroup.g.Add (GB.Rage.id);
							all_group.Add (GB.Rage.group, classGroup);
					}
			}
	}

	/// <summary>
	/// The id and registration are applied to GB.Rage, so this relies on CreateLight leaving
	/// GB.Rage at the new light.
	/// </summary>
	public void load_lights (List<lights_prop> obj_load)
	{
			for (int i = 0; i < obj_load.Count; i++) {
					editorF.CreateLight (obj_load [i].p.x, obj_load [i].p.y, obj_load [i].r, new Color (obj_load [i].c.x, obj_load [i].c.y, obj_load [i].c.z, obj_load [i].c.w), obj_load [i].w, obj_load [i].h, obj_load [i].t, obj_load [i].i, obj_load [i].z, Special.transform, true, obj_load [i].gr);
					// n is the saved id, and 0 means there is none. nn_load advances in both
					// branches. For example, with nn_load = 4, n = 0 gives id 5, while n = 9 gives
					// id 9 and nn_load becomes 5.
					if (obj_load [i].n == 0) {
							nn_load++;
							GB.Rage.id = nn_load;
							all_object.Add (GB.Rage.id, GB.Rage);
					} else {
							nn_load++;
							GB.Rage.id = obj_load [i].n;
							all_object.Add (GB.Rage.id, GB.Rage);
					}
					load_add_group ();
			}
	}

	/// <summary>
	/// Same id and group steps as load_lights, applied to the text that CreateText leaves in
	/// GB.Rage, which is parented under Objects.
	/// </summary>
	public void load_text (List<text_prop> obj_load)
	{
			for (int i = 0; i < obj_load.Count; i++) {
					editorF.CreateText (obj_load [i].p, obj_load [i].r, new Color (obj_load [i].c.x, obj_load [i].c.y, obj_load [i].c.z, obj_load [i].c.w), obj_load [i].t, obj_load [i].i, obj_load [i].l, obj_load [i].z, Objects.transform, obj_load [i].a, obj_load [i].s, obj_load [i].b, true, obj_load [i].gr);
					if (obj_load [i].n == 0) {
							nn_load++;
							GB.Rage.id = nn_load;
							all_object.Add (GB.Rage.id, GB.Rage);
					} else {
							nn_load++;
							GB.Rage.id = obj_load [i].n;
							all_object.Add (GB.Rage.id, GB.Rage);
					}
					load_add_group ();

			}
	}

	/// <summary>
	/// Same id and group steps, applied to switches created under Special with their endpoint ids
	/// o1 and o2.
	/// </summary>
	public void load_switch (List<switch_prop> obj_load)
	{
			for (int i = 0; i < obj_load.Count; i++) {
					editorF.CreateSwitch (obj_load [i].p.x, obj_load [i].p.y, obj_load [i].r, obj_load [i].s, new Color (obj_load [i].c.x, obj_load [i].c.y, obj_load [i].c.z, obj_load [i].c.w), obj_load [i].z, obj_load [i].o1, obj_load [i].o2, obj_load [i].i, obj_load [i].a, obj_load [i].d, obj_load [i].on, obj_load [i].o, obj_load [i].m, obj_load [i].mi, obj_load [i].so, obj_load [i].ch, obj_load [i].w, obj_load [i].f, Special.transform, true, obj_load [i].gr);
					if (obj_load [i].n == 0) {
							nn_load++;
							GB.Rage.id = nn_load;
							all_object.Add (GB.Rage.id, GB.Rage);
					} else {
							nn_load++;
							GB.Rage.id = obj_load [i].n;
							all_object.Add (GB.Rage.id, GB.Rage);
					}
					load_add_group ();
			}
	}

	/// <summary>
	/// Builds a new spline object for each saved entry. The object's name comes from t and decides
	/// its physics type.
	/// </summary>
	public void load_obj (List<objects_prop> obj_load)
	{
			for (int i = 0; i < obj_load.Count; i++) {
					boxColliderObj = new GameObject ();
					boxColliderObj.name = obj_load [i].t;
					boxColliderObj.tag = "drag";
					boxColliderObj.transform.position = new Vector3 (obj_load [i].p.x, obj_load [i].p.y, obj_load [i].p.z);
					boxColliderObj.transform.rotation = Quaternion.AngleAxis (obj_load [i].r, Vector3.forward);
					boxColliderObj.transform.localScale = new Vector3 (obj_load [i].s.x, obj_load [i].s.y, 1);
					boxColliderObj.transform.parent = Objects.transform;
					GB.Rage = boxColliderObj.AddComponent<RageSpline> ();
					GB.Rage.SetFill (RageSpline.Fill.Solid);
					GB.Rage.SetFillColor1 (new Color (obj_load [i].c.x, obj_load [i].c.y, obj_load [i].c.z, obj_load [i].c.w));
					// Every spline starts with two points, so the first two are set in place and
					// any further points are inserted from index 2 on. Each saved entry therefore
					// needs at least two vertices.
					GB.Rage.SetNatural (0, obj_load [i].v [0].natural);
					GB.Rage.SetPoint (0, obj_load [i].v [0].point);
					GB.Rage.SetInControlPositionPointSpace (0, obj_load [i].v [0].inCtrl);
					GB.Rage.SetOutControlPositionPointSpace (0, obj_load [i].v [0].outCtrl);
					GB.Rage.SetNatural (1, obj_load [i].v [1].natural);
					GB.Rage.SetPoint (1, obj_load [i].v [1].point);
					GB.Rage.SetInControlPositionPointSpace (1, obj_load [i].v [1].inCtrl);
					GB.Rage.SetOutControlPositionPointSpace (1, obj_load [i].v [1].outCtrl);
					for (int p = 2; p < obj_load [i].v.Length; p++) { 
							GB.Rage.AddPoint (p, obj_load [i].v [p].point);
							GB.Rage.SetNatural (p, obj_load [i].v [p].natural);
							GB.Rage.SetInControlPositionPointSpace (p, obj_load [i].v [p].inCtrl);
							GB.Rage.SetOutControlPositionPointSpace (p, obj_load [i].v [p].outCtrl);
					}
					GB.Rage.VertexDensity = obj_load [i].g;
					GB.Rage.antiAliasingWidth = 0;
					GB.Rage.LockPhysicsToAppearence = true;
					if (GB.Rage.name == "t") {
							GB.Rage.SetPhysics (RageSpline.Physics.Text);
					}
					else if (GB.Rage.name == "l") {
							GB.Rage.SetOutline (RageSpline.Outline.Free); 
							GB.Rage.fill = RageSpline.Fill.None;
							GB.Rage.SetPhysics (RageSpline.Physics.Line);
							GB.Rage.corners = RageSpline.Corner.Beak;
							GB.Rage.SetOutlineColor1 (new Color (obj_load [i].c.x, obj_load [i].c.y, obj_load [i].c.z, obj_load [i].c.w));
							GB.Rage.OutlineWidth = obj_load [i].w;
					} else {
							GB.Rage.SetPhysics (RageSpline.Physics.Polygon);
					}
					Renderer rend = GB.Rage.GetComponent<Renderer> ();
					// The sorting layer name comes from the layer number i. For example, i = 2
					// gives "z 2".
					rend.sortingLayerName = "z " + obj_load [i].i;
					rend.sortingOrder = obj_load [i].l;
					if (obj_load [i].n == 0) {
							nn_load++;
							GB.Rage.id = nn_load;
							all_object.Add (GB.Rage.id, GB.Rage);
					} else {
							nn_load++;
							GB.Rage.id = obj_load [i].n;
							all_object.Add (GB.Rage.id, GB.Rage);
					}
					// group has to be set before load_add_group, which reads it from GB.Rage.
					GB.Rage.group = obj_load [i].gr;
					load_add_group ();
					GB.Rage.layer = obj_load [i].i;
					GB.Rage.shadow = obj_load [i].h;
					GB.Rage.light = obj_load [i].li;
					GB.Rage.tr_hide = obj_load [i].hi;
					GB.Rage.tr_stay = obj_load [i].st;
					GB.Rage.tr_kill = obj_load [i].k;
					GB.Rage.RefreshMeshInEditor (true, true, true);
					if (GB.Rage.light == 1) {
							GB.Rage.GetComponent<Renderer> ().material = new Material (Shader.Find ("Sprites/SFSoftShadowNoLight"));
					}
					// The material is copied so that later per-object changes, such as _Reff for
					// non-zero layers, affect only this object.
					rend.material = new Material (rend.material);
					rend.material.name = "newMat";
					if (obj_load [i].i != 0) {
							rend.material = new Material (rend.material);
							rend.material.SetInt ("_Reff", 0);
					}
					editorF.LightZ (obj_load [i].i, rend);
					GB.Rage.locked = obj_load [i].z;
					// Needs a PolygonCollider2D on the object by this point. Friction grows with
					// the square of f: f = 10 gives 10 * 10 * 0.01 = 1.0. Bounciness is linear: b
					// = 50 gives 1.0.
					PhysicsMaterial2D m = new PhysicsMaterial2D ();
					m.name = "m";
					m.friction = obj_load [i].f * obj_load [i].f * 0.01f;
					m.bounciness = obj_load [i].b * 0.02f;
					boxColliderObj.GetComponent<PolygonCollider2D> ().sharedMaterial = m;
					GB.Rage.mass = obj_load [i].m;
					GB.Rage.friction = obj_load [i].f;
					GB.Rage.bounce = obj_load [i].b;
					GB.Rage.coll = obj_load [i].o;
			}
	}

	/// <summary>
	/// Puts boxColliderObj into edit mode. It is renamed to tip and untagged, so it is no longer
	/// "drag", and the drawing menu replaces the object menu.
	/// </summary>
	public void edit_obj (string tip)
	{
			count = 0;
			boxColliderObj.name = tip;
			boxColliderObj.tag = "Untagged";
			GB.Rage = boxColliderObj.GetComponent<RageSpline> ();
			MenuDraw.SetActive (true);
			MenuObj.SetActive (false);
		
			// A speed of -1 on animator layer 2 is taken to mean the lower menu is hidden, so it
			// is played back in.
			if (CanvasMenu.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (2).speed == -1) {
					CanvasMenu.GetComponent<Animator> ().Play ("down_menu_show");
			}
			if (GB.Rage.name == "l_edit") {

					SendMessage ("show_width");
			}
		
			// SendMessage calls StartObj(2) on every MonoBehaviour on this GameObject.
			SendMessage ("StartObj", 2);
	}

	public void edit_obj_old (string tip)
	{
			// Refreshes the LineRenderer on each selected object through update_line.
			foreach (RageSpline rs in object_sel) {
					LineRenderer myLine = rs.gameObject.GetComponent<LineRenderer> ();
					update_line (myLine);
			}
	}

}
