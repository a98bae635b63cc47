/*
 * Static helpers that instantiate level objects from Resources prefabs and set up their RageSpline
 * components: lights, text labels and trigger switches, plus a shader blend setter and a canvas
 * fade coroutine. Each Create method loads a prefab, instantiates it under the given parent,
 * stores the spline in GB.Rage, fills its fields from the arguments and ends with
 * RefreshMeshInEditor. The editor flag chooses between a visible, selectable version for editing
 * and a hidden or behaviour-only version for play. CreateSwitch indexes Draw_my.all_object with
 * its link arguments, so the objects it links to must already be in that collection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class editorF
{

	/// <summary>
	/// Index of the single linked object when exactly one of o1 and o2 is nonzero; it is static, so
	/// it keeps its last value between CreateSwitch calls.
	/// </summary>
	static int linked;
	/// <summary>
	/// Set to 1 in play mode when the linked object has tr_stay above 0 and switch_add equal to 1;
	/// a value of 1 stops CreateSwitch from adding a TriggerAct.
	/// </summary>
	static int st;
	/// <summary>
	/// Object that receives the TriggerAct in play mode: o1's object when both links are set,
	/// otherwise the single linked one.
	/// </summary>
	static RageSpline rs;

	public static void testObject(GameObject newGameObject)
	{
		Debug.Log ("TEST " + newGameObject.name);
	}

	/// <summary>
	/// Builds a light at (xx, yy) rotated r degrees about the view axis; tip 0 makes a point light
	/// and any other value a spot light, zamok goes to the spline's locked field and gr to its
	/// group.
	/// </summary>
	public static void CreateLight(float xx, float yy, float r, Color col, int w, int h, int tip, float intensity, int zamok, Transform par, bool editor, int gr)
	{
		GameObject res = (GameObject)Resources.Load ("Sprites/s", typeof(GameObject));
		GameObject itemInScene = Object.Instantiate (res, new Vector3 (xx, yy, 0), Quaternion.AngleAxis (r, Vector3.forward));
		SFLight li=itemInScene.GetComponent<SFLight>();
		li.color = col;
		li.intensity= intensity;

		RectTransform rect = itemInScene.GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2 (w, h);
		itemInScene.transform.SetParent(par);
		itemInScene.name = "s";

		GB.Rage = itemInScene.GetComponent<RageSpline> ();
		// Instantiate placed the light at world (xx, yy) and SetParent kept that world position;
		// this applies the same numbers again as coordinates local to par.
		GB.Rage.transform.localPosition = new Vector3 (xx, yy, 0);
		GB.Rage.mass = 0;
		GB.Rage.friction = 0;
		GB.Rage.bounce = 0;
		GB.Rage.intensity = intensity;
		GB.Rage.width = w;
		GB.Rage.height = h;
		GB.Rage.SetFillColor1(col);
		GB.Rage.locked = zamok;
		Renderer rend = GB.Rage.GetComponent<Renderer>();
		// Each light takes the current GB.OrderSpecial as its sorting order and the counter is
		// raised at the end, so successive lights get increasing orders.
		rend.sortingOrder=GB.OrderSpecial;

		// In play mode the handle is hidden and its collider disabled, so it cannot be clicked or
		// collided with.
		if (!editor) {
			GB.Rage.Visible = false;
			GB.Rage.gameObject.GetComponent<PolygonCollider2D> ().enabled = false;
		}

		GB.Rage.tip = tip;
		GB.Rage.group = gr;
		// Point light: round cookie and centred pivot, so the light sits around its position.
		if (tip == 0) {
			GB.Rage.gameObject.GetComponent<SFLight> ().cookieTexture = (Texture2D)Resources.Load ("Sprites/Point");
			GB.Rage.gameObject.GetComponent<RectTransform> ().pivot = new Vector2 (0.5f, 0.5f);
			Texture image = Resources.Load("Sprites/editor/Button_light", typeof(Texture)) as Texture;
			GB.Rage.gameObject.GetComponent<MeshRenderer> ().material.mainTexture = image;
		}
		else {
			// Spot light: the pivot is on the left edge, so the light extends out from its
			// position along the direction set by r.
			GB.Rage.gameObject.GetComponent<SFLight> ().cookieTexture = (Texture2D)Resources.Load ("Sprites/Spot");
			GB.Rage.gameObject.GetComponent<RectTransform> ().pivot = new Vector2 (0, 0.5f);
			Texture image = (Texture)Resources.Load ("Sprites/editor/Button_spot", typeof(Texture));
			GB.Rage.gameObject.GetComponent<MeshRenderer> ().material.mainTexture = image;
		}
		// Called after every field above is set, so the refresh sees the final values.
		GB.Rage.RefreshMeshInEditor (true, true,false); 
		GB.OrderSpecial++;
	}

	/// <summary>
	/// Builds a text label at pos rotated r degrees; i is the layer index, l the sorting order and
	/// sibling index, a the alignment, s the stored size and b goes to text_sub.
	/// </summary>
	public static void CreateText(Vector3 pos,float r, Color col, string loadtext, int i, int l, int zamok,Transform par, int a,int s, int b, bool editor, int gr)
	{
		GameObject res = (GameObject)Resources.Load("Sprites/t", typeof(GameObject));
		GameObject itemInScene = Object.Instantiate(res, pos, Quaternion.AngleAxis(r, Vector3.forward));
		TextMesh te= itemInScene.GetComponentInChildren<TextMesh>();
		te.color = col;
		te.text = loadtext;
		// a selects 0 left, 1 centre, 2 right; any other value leaves the prefab's alignment as it
		// was.
		if (a == 0) {
			te.alignment = TextAlignment.Left;
		}
		if (a == 1) {
			te.alignment = TextAlignment.Center;
		}
		if (a == 2) {
			te.alignment = TextAlignment.Right;
		}
		// The mesh font size is twice the stored text_size, e.g. s = 12 gives fontSize 24.
		te.fontSize = s*2; //или умножить на два для центровки
		itemInScene.transform.SetParent(par);
		itemInScene.name = "t";
		GB.Rage = itemInScene.GetComponent<RageSpline> ();
		GB.Rage.text_alignment = a;
		GB.Rage.text_size = s;
		GB.Rage.text_sub = b;
		GB.Rage.transform.position = pos;
		GB.Rage.mass = 0;
		GB.Rage.friction = 0;
		GB.Rage.bounce = 0;
		GB.Rage.SetFillColor1(col);
		GB.Rage.locked = zamok;
		GB.Rage.group = gr;
		Renderer rend = GB.Rage.GetComponent<Renderer>();
		// Sorting layer names are "z " plus the layer number, e.g. i = 3 uses "z 3", and the same
		// index is kept in the spline's layer field.
		rend.sortingLayerName = "z " + i;
		rend.sortingOrder=l;
		GB.Rage.layer = i;

		if (GB.Rage.name == "t") {
			GB.Rage.SetPhysics (RageSpline.Physics.Text);

			// The child TextMesh renderer gets the same sorting layer and order as the spline so
			// both sort at the same depth.
			Renderer rend2 = te.GetComponent<Renderer> ();
			rend2.sortingLayerName = "z " + i;
			rend2.sortingOrder = l;
			GB.Rage.transform.SetSiblingIndex (l);
			if(!editor)
				GB.Rage.Visible = false;
		}

		GB.Rage.RefreshMeshInEditor (true, true,false); 
		// Labels advance GB.Order, while lights and switches advance GB.OrderSpecial, so the two
		// counts are separate.
		GB.Order++;
	}

	/// <summary>
	/// Creates a switch linking up to two objects by their indices o1 and o2 in Draw_my.all_object,
	/// where 0 means no link. In the editor it builds a visible marker holding all settings; in
	/// play mode it instead attaches a TriggerAct to a linked object. Of each trigger list (o, m,
	/// mi, so, ch, w, f) only the first element is read, and an empty list turns that kind off.
	/// </summary>
	public static void CreateSwitch(float xx, float yy, float r, float s, Color col, int zamok, int o1, int o2, int i, int a, float d, int on, List<objects_trigger> o, List<camera_trigger> m, List<mission_trigger> mi, List<sound_trigger> so, List<checkpoint_trigger> ch, List<weather_trigger> w, List<fix_trigger> f,Transform par, bool editor, int gr)
	{
		// Compared with the linked object's Visible flag, so colliders are re-enabled only on
		// visible objects.
		bool Ok = true;

		if (editor) {
			GameObject res = (GameObject)Resources.Load ("Sprites/w", typeof(GameObject));
			GameObject itemInScene = Object.Instantiate (res, new Vector3 (xx, yy, 0), Quaternion.AngleAxis (0, Vector3.forward));
			itemInScene.name = "w";
			itemInScene.transform.SetParent (par);

			// A zero scale is replaced by 1, since a zero scale would collapse the marker.
			if (s == 0)
				s = 1;
			itemInScene.transform.localScale = new Vector3 (s, s, s);
			GB.Rage = itemInScene.GetComponent<RageSpline> ();
			GB.Rage.SetFillColor1(col);
			
			GB.Rage.o1 = o1;
			GB.Rage.o2 = o2;
			GB.Rage.group = gr;

			// Both links set: the line runs from o1 through the switch to o2, and the switch is
			// added to both objects' SwSpine lists.
			if (o1 != 0 && o2!=0) {
				
				LineRenderer _lr = GB.Rage.GetComponentInChildren<LineRenderer> ();
				_lr.SetPosition (0, Draw_my.all_object[o1].transform.position);
				_lr.SetPosition (1, GB.Rage.transform.position);
				_lr.SetPosition (2, Draw_my.all_object[o2].transform.position);
				_lr.startColor = col;
				_lr.endColor = col;
				Draw_my.all_object[o1].SwSpine.Add (GB.Rage);
				Draw_my.all_object[o2].SwSpine.Add (GB.Rage);
			} 
				
			// Exactly one link set: linked takes that index and the line's last two points both
			// sit on that object, so it draws one segment from the switch.
			if (((o1 == 0) && (o2 != 0)) || ((o2 == 0) && (o1 != 0))) {
				if (o1 != 0)
					linked = o1;
				if (o2 != 0)
					linked = o2;
				LineRenderer _lr = GB.Rage.GetComponentInChildren<LineRenderer> ();
				_lr.SetPosition (0, GB.Rage.transform.position);
				_lr.SetPosition (1, Draw_my.all_object[linked].transform.position);
				_lr.SetPosition (2, Draw_my.all_object[linked].transform.position);
				_lr.startColor = col;
				_lr.endColor = col;
				Draw_my.all_object[linked].SwSpine.Add (GB.Rage);


			} 

			GB.Rage.tr_invert = i;

			GB.Rage.tr_activate = a;

			GB.Rage.tr_delay = d;
			GB.Rage.tr_once = on;

			if (o.Count > 0) {

				GB.Rage.tr_mass = o [0].m;
				GB.Rage.tr_rot = o [0].r;
				GB.Rage.tr_movex = o [0].x;
				GB.Rage.tr_movey = o [0].y;
				GB.Rage.tr_del = o [0].d;
				GB.Rage.tr_relative = o [0].o;

			}

			Renderer mySpritesRender = GB.Rage.GetComponent<Renderer> ();
			mySpritesRender.sortingOrder = GB.OrderSpecial;

			// Each nonempty trigger kind swaps in a new material copy and sets its icon; they run
			// in this order, so when several are present the fix icon wins, then weather,
			// checkpoint, sound, mission and camera.
			if (m.Count > 0) {
				mySpritesRender.material = new Material (mySpritesRender.material) { name = "Mat cam" };
				Texture image = (Texture)Resources.Load ("Sprites/editor/switch_cam", typeof(Texture));
				mySpritesRender.material.mainTexture = image;

				GB.Rage.tr_cam_pos = m [0].v;
				GB.Rage.tr_follow = m [0].f;
				GB.Rage.tr_interface = m [0].i;
				GB.Rage.tr_finish = m [0].e;
				GB.Rage.tr_gaz = m [0].g;
			}

			if (mi.Count > 0) {
				mySpritesRender.material = new Material (mySpritesRender.material) { name = "Mat cam" };
				Texture image = (Texture)Resources.Load ("Sprites/editor/switch_mission", typeof(Texture));
				mySpritesRender.material.mainTexture = image;
				GB.Rage.mission_n = mi [0].n;
				Debug.Log ("mmmmm " + mi [0].n); 
			}

			if (so.Count > 0) {
				mySpritesRender.material = new Material (mySpritesRender.material) { name = "Mat cam" };
				Texture image = (Texture)Resources.Load ("Sprites/editor/switch_sound", typeof(Texture));
				mySpritesRender.material.mainTexture = image;
				GB.Rage.sound = so [0].s;
				GB.Rage.sound_c = so [0].c;
				GB.Rage.sound_v = so [0].v;
				GB.Rage.sound_3D = so [0].d;
				GB.Rage.sound_l = so [0].l;
			}

			if (ch.Count > 0) {
				mySpritesRender.material = new Material (mySpritesRender.material) { name = "Mat cam" };
				Texture image = (Texture)Resources.Load ("Sprites/editor/switch_checkpoint", typeof(Texture));
				mySpritesRender.material.mainTexture = image;
				GB.Rage.checkpoint = ch [0].n;
			}

			if (w.Count > 0) {
				mySpritesRender.material = new Material (mySpritesRender.material) { name = "Mat cam" };
				Texture image = (Texture)Resources.Load ("Sprites/editor/switch_weather", typeof(Texture));
				mySpritesRender.material.mainTexture = image;
				GB.Rage.tr_time = w [0].t;
				GB.Rage.tr_speed_time = w [0].s;
				GB.Rage.tr_rain = w [0].r;
				GB.Rage.tr_lightning = w [0].l;
			}

			if (f.Count > 0) {
				mySpritesRender.material = new Material (mySpritesRender.material) { name = "Mat cam" };
				Texture image = (Texture)Resources.Load ("Sprites/editor/switch_fix", typeof(Texture));
				mySpritesRender.material.mainTexture = image;
				GB.Rage.tr_fix = f [0].t;
				GB.Rage.tr_fix_coll = f [0].c;
			}
			GB.Rage.mass = 0;
			GB.Rage.friction = 0;
			GB.Rage.bounce = 0;

			GB.Rage.RefreshMeshInEditor (true,true,false);
			GB.OrderSpecial++;
		}
		// Play mode: no marker is created; the settings only go into a TriggerAct on a linked
		// object.
		if (!editor) {
			
			// Reset on every call because st is static.
			st = 0;
			if (o1 != 0 && o2!=0) {
				rs = Draw_my.all_object[o1];
				// Re-enables the linked object's collider when it is off and the object is
				// visible, but in the two-link case only when there is no fix trigger.
				if (Draw_my.all_object[o1].gameObject.GetComponent<PolygonCollider2D>().enabled == false && Draw_my.all_object[o1].Visible == Ok && f.Count <= 0) 
					Draw_my.all_object[o1].gameObject.GetComponent<PolygonCollider2D> ().enabled = true;
				if (Draw_my.all_object[o1].tr_stay > 0 && Draw_my.all_object[o1].switch_add == 1) 
					st = 1;
			} 

			if (((o1 == 0) && (o2 != 0)) || ((o2 == 0) && (o1 != 0))) {
					
				if (o1 != 0)
					linked = o1;
				if (o2 != 0)
					linked = o2;
				rs = Draw_my.all_object[linked];
				if (Draw_my.all_object[linked].gameObject.GetComponent<PolygonCollider2D>().enabled == false && Draw_my.all_object[linked].Visible == Ok)
					Draw_my.all_object[linked].gameObject.GetComponent<PolygonCollider2D> ().enabled = true;
				if (Draw_my.all_object[linked].tr_stay > 0 && Draw_my.all_object[linked].switch_add == 1)
					st = 1;


			} 

			// Needs at least one positive link and st still 0; with o1 and o2 both 0 nothing is
			// attached.
			if ((o1 > 0 || o2 > 0) && st == 0) {
				
				
				// The component goes on rs, while target_obj below names the object it acts on:
				// o2's object when both links are set, else the same linked object.
				TriggerAct tr = rs.gameObject.AddComponent<TriggerAct> ();

				if (o.Count > 0) {
					tr.obj_activate = true;
					tr.tr_mass = o [0].m;
					tr.tr_rot = o [0].r;
					tr.tr_movx = o [0].x;
					tr.tr_movy = o [0].y;
					tr.tr_del = o [0].d;
					tr.tr_relative = o [0].o;


				}

				if (m.Count > 0) {
					tr.cam_activate = true;
					tr.tr_cam_pos = m [0].v;
					tr.tr_follow = m [0].f;
					tr.tr_interface = m [0].i;
					tr.tr_finish = m [0].e;
					tr.tr_gaz = m [0].g;
				}

				if (mi.Count > 0) {
					tr.mission_activate = true;
					tr.tr_mission = mi [0].n;
				}

				if (so.Count > 0) {
					tr.sound_activate = true;
					tr.tr_sound_c = so [0].c;
					tr.tr_sound = so [0].s;
					tr.tr_sound_v = so [0].v;
					tr.tr_sound_3D = so [0].d;
					tr.tr_sound_l = so [0].l;
				}

				if (ch.Count > 0) {
					tr.checkpoint_activate = true;
					tr.tr_checkpoint = ch [0].n;
					// A zero-vector saved checkpoint sets checkpoint_on to 0.
					if (GB.savCheckpoint == new Vector3 (0, 0, 0))
						tr.checkpoint_on = 0;
				}

				if (w.Count > 0) {
					tr.weather_activate = true;
					tr.tr_weather = w [0].t;
					tr.tr_speed_time = w [0].s;
					tr.tr_rain = w [0].r;
					tr.tr_lightning = w [0].l;
				}

				if (f.Count > 0) {
					tr.fix_activate = true;
					tr.tr_fix = f [0].t;
					tr.tr_fix_coll = f [0].c;
					// The fix trigger also stores the switch's own position.
					tr.tr_xy = new Vector2 (xx, yy);
				}

				tr.tr_act = a;
				tr.tr_delay = d;
				tr.tr_once = on;
				if ((o1 != 0) && (o2 != 0))
					tr.target_obj = Draw_my.all_object[o2];
				if (((o2 == 0) && (o1 != 0)) || ((o1 == 0) && (o2 != 0)))
					tr.target_obj = Draw_my.all_object[linked];

				// Mode 3 sets alway_activate and sends ActivateSt before ActivateStart;
				// SendMessage calls those methods by name on the components of the TriggerAct's
				// object.
				if (a == 3) {

					tr.alway_activate = true;
					tr.SendMessage ("ActivateSt");
				}
				tr.SendMessage ("ActivateStart");

			}

		}



	}

	/// <summary>
	/// Maps z_val to two shader blend values: positive values scale by 1/100, e.g. z_val 30 gives
	/// _SoftHardMix 0.7 and _AmbientOnlyMix 0.3; 0 gives 1 and 0; negatives give 0 and 1.
	/// </summary>
	public static void LightZ(int z_val, Renderer renderCom)
	{
		if (z_val >= 1) {
			
			renderCom.material.SetFloat("_SoftHardMix",1 - z_val / 100f);
			renderCom.material.SetFloat("_AmbientOnlyMix",z_val / 100f);

		}
		if (z_val == 0) {
			renderCom.material.SetFloat("_SoftHardMix",1);
			renderCom.material.SetFloat("_AmbientOnlyMix",0);

		}
		if (z_val < 0) {

			renderCom.material.SetFloat("_SoftHardMix",0);
			renderCom.material.SetFloat("_AmbientOnlyMix",1);
		}


	}

	/// <summary>
	/// Coroutine, so it must be run with StartCoroutine and advances once per frame.
	/// </summary>
	public static IEnumerator FadeCanvas (CanvasGroup canvas, float startAlpha, float endAlpha, float duration) {
		float startTime = Time.time; //Time.time contains current frame time, so remember starting point
		float endTime = Time.time + duration;
		float elapsedTime = 0;
		canvas.alpha = startAlpha;
		while (Time.time <= endTime) { //until duration passed
			elapsedTime = Time.time - startTime;
			// percentage equals elapsedTime / duration; with duration 2 and 0.5 s elapsed it is
			// 0.25, so fading from 1 to 0 gives alpha 0.75.
			float percentage = 1f / (duration / elapsedTime); //this will go from 0 to 1 in "duration" time
			if (startAlpha > endAlpha) {
				canvas.alpha = startAlpha - percentage * (startAlpha - endAlpha); //for fading out
			} else {
				canvas.alpha = startAlpha + percentage * (endAlpha - startAlpha); //for fading in
			}
			yield return new WaitForEndOfFrame(); //wait until end of frame
		}
		canvas.alpha = endAlpha; //make sure the final value is reached
	}


}
