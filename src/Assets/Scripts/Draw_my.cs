/*
 * Handles the editor's tool buttons and the start of each touch that creates something on the
 * canvas. move_point and sel_pipet choose the current tool in GB.tool, OnEnable and OnDisable
 * attach and detach the LeanTouch finger handlers, and the began methods run when a touch starts,
 * acting only while exactly one finger is down. The spline builders share the count field: the
 * call that finds count at 0 builds a new RageSpline in GB.Rage, adds two more points in the same
 * call and leaves count at 2. Later calls with count at 2 only reshape the spline through
 * update_box, update_circle or update_boxSel. Lights, texts and switches are built by editorF
 * instead, then selected and given an id. UpdateLineAdd copies spline samples into the
 * LineRenderer on a child of GB.Rage.
 */
using System;
using Cinemachine;
using UnityEngine;
using Lean;
using System.Collections.Generic;

using UnityEngine.UI;
using Object = UnityEngine.Object;

using Random = UnityEngine.Random;
using Vector2 = UnityEngine.Vector2;

public partial class Draw_my : MonoBehaviour {
    /// <summary>
    /// Selects the move/select tool. GB.tool is first forced to "select", then set again from
    /// GB.selmov so the tool and the button sprite match the mode: 0 gives "select" with
    /// Button_move, and 1 gives "select box" with Button_move_b.
    /// </summary>
    public void move_point() {
        GB.tool = "select";
        Image Image_button = b["Button_move"].GetComponent<Image>();
        // These two checks only show the current mode. When open_draw is false nothing advances,
        // so the button keeps the mode GB.selmov already holds.
        if (GB.selmov == 0) {
            GB.tool = "select";
            Image_button.sprite =
                Resources.Load("Sprites/editor/Button_move", typeof(Sprite)) as Sprite;
        }

        if (GB.selmov == 1) {
            GB.tool = "select box";
            Image_button.sprite =
                Resources.Load("Sprites/editor/Button_move_b", typeof(Sprite)) as Sprite;
        }

        // With open_draw set, each call advances GB.selmov and flips the mode. From 0 it becomes
        // 1, giving "select box" with the Button_move_b sprite. From 1 it becomes 2, giving
        // "select" with the plain sprite, and is then wrapped back to 0, so between calls the
        // value only alternates between 0 and 1.
        if (open_draw) {
            GB.selmov += 1;
            Image Image_button2 = b["Button_move"].GetComponent<Image>();
            if (GB.selmov == 1) {
                GB.tool = "select box";
                Image_button2.sprite =
                    Resources.Load("Sprites/editor/Button_move_b", typeof(Sprite)) as Sprite;
            }

            if (GB.selmov == 2) {
                GB.tool = "select";
                Image_button2.sprite =
                    Resources.Load("Sprites/editor/Button_move", typeof(Sprite)) as Sprite;
            }

            if (GB.selmov == 2) GB.selmov = 0;
        }

        // Choosing a selection tool clears any pending point-adding or object-creation state and
        // highlights the move button. It also finishes editing the current GB.Rage, if there is
        // one, before the add-object menu is closed.
        AddPoint = 0;
        CreateObj = 0;
        set_color(b["Button_move"]);
        str_image_mov.color = new Color32(255, 198, 0, 255);
        if (GB.Rage != null) endObject(GB.Rage.gameObject);
        MenuAddObj_false();
    }

    /// <summary>
    /// Switches to the pipet tool. Like move_point it highlights its button, finishes editing any
    /// current GB.Rage and closes the add-object menu. It leaves GB.selmov, AddPoint and CreateObj
    /// as they are.
    /// </summary>
    void sel_pipet() {
        GB.tool = "pipet";
        set_color(b["Button_pipet"]);
        if (GB.Rage != null) endObject(GB.Rage.gameObject);
        MenuAddObj_false();
    }

    /// <summary>
    /// The same four handlers are added here and removed in OnDisable. A disabled component
    /// therefore gets no LeanTouch callbacks, and enabling it again does not subscribe it twice.
    /// </summary>
    protected virtual void OnEnable() {
        LeanTouch.OnFingerDown += OnFingerDown;
        LeanTouch.OnFingerUp += OnFingerUp;
        LeanTouch.OnFingerTap += OnFingerTap;
        LeanTouch.OnFingerDrag += OnFingerDrag;
    }

    protected virtual void OnDisable() {
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerUp -= OnFingerUp;
        LeanTouch.OnFingerTap -= OnFingerTap;
        LeanTouch.OnFingerDrag -= OnFingerDrag;
    }
    //////////////////////////  НАЧАЛО ВЫДЕЛИТЬ

    public void beganBoxSel() {
        // Starts a selection area, but only for one finger while drawingLine is set. The call that
        // finds count at 0 builds the hidden "sel_box" spline. The count 1 block then runs in that
        // same call because count was just raised. Count ends at 2, so later calls reach only
        // update_boxSel.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, pos_z);
        if (LeanTouch.Fingers.Count == 1 && drawingLine) {
            if (count == 0) {
                addbeganBoxSel = true;
                // The spline sits at z = pos_z with its first two points on the touch point. Its
                // fill comes from ColorButton, and its polygon physics is locked to the drawn
                // shape so the collider follows it.
                boxColliderObj = new GameObject();
                boxColliderObj.name = "sel_box";
                boxColliderObj.transform.position = new Vector3(0, 0, pos_z);
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.layer = (int)GB.Depth;
                GB.Rage.SetFillColor1(ColorButton.color);
                GB.Rage.SetFill(RageSpline.Fill.Solid);
                GB.Rage.SetPoint(0, start_mousePos);
                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, pos_z));
                GB.Rage.VertexDensity = 1;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0.0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                GB.Rage.LockPhysicsToAppearence = true;
                GB.Rage.RefreshMeshInEditor();
                GB.Rage.gameObject.AddComponent<coliss_box>();
                var r = GB.Rage.GetComponent<Renderer>();
                // The sorting layer name comes from the depth layer, so layer 3 gives "z 3". When
                // sav_order equals -2000 the global GB.Order is used, otherwise the saved order.
                r.sortingLayerName = "z " + GB.Rage.layer;
                if (sav_order == -2000) r.sortingOrder = GB.Order;
                else r.sortingOrder = sav_order;
                // Copying the material gives this renderer its own instance. Later changes, such
                // as the _Reff value below, then affect only this object and not the shared
                // material.
                r.material = new Material(r.material);
                r.material.name = "newMat";
                if (GB.Depth != 0) {
                    r.material = new Material(r.material);
                    r.material.SetInt("_Reff", 0); // т.е.если 0, то делаем выключено
                }

                // The selection spline is kept invisible; only its trigger collider and its
                // outline LineRenderer are used.
                GB.Rage.Visible = false;
                count++;
            }

            if (count == 1) {
                // Two more points are added at indices 1 and 2, both on the current touch position
                // with their in-handles on the same spot. The shape starts collapsed, and
                // update_boxSel is what stretches it as the finger moves.
                GB.Rage.AddPoint(count,
                    new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count,
                    new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                count++;
                GB.Rage.AddPoint(count,
                    new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count,
                    new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.RefreshMesh();
                GB.Rage.RefreshMeshInEditor();
                draw_line = true;
                var p = GB.Rage.GetComponent<PolygonCollider2D>();
                // The collider becomes a trigger on a kinematic Rigidbody2D. It can then report
                // overlaps with other colliders without being pushed by physics; the coliss_box
                // component added earlier sits on the same object.
                GB.Rage.PhysicsIsTrigger = true;

                GB.Rage.gameObject.AddComponent<Rigidbody2D>();
                GB.Rage.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;

                // The outline uses local space, so update_line has to write positions relative to
                // this object. Its positionCount is one more than the spline's vertex count.
                var l = GB.Rage.gameObject.AddComponent<LineRenderer>();
                l.material = new Material(Shader.Find("Sprites/Default"));
                l.useWorldSpace = false;
                l.startColor = Color.white;
                l.endColor = Color.white;
                l.startWidth = 0.3f;
                l.endWidth = 0.3f;
                l.numCapVertices = 10;
                l.positionCount = GB.Rage.vertexCount + 1;
                update_line(l);
                // Line width scales with the camera's x scale and replaces the fixed 0.3 set
                // above. For example, line_size 0.1 at scale 3 gives 0.3.
                l.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                l.startWidth = line_size * MainCamera.transform.localScale.x;
                l.endWidth = line_size * MainCamera.transform.localScale.x;
                l.sortingLayerName = "select";
                GB.Rage.GetComponent<SFPolygon>().enabled = false;
            }

            update_boxSel();
        }
    }

    //    #############################ДОБАВИТЬ
    public void beganBox() {
        // Creates a solid box on a single-finger touch, sets Draw to 1 and clears CreateObj. It
        // follows the same count stages as beganBoxSel: "b_edit" is built and extended in one
        // call, and afterwards only update_box runs while count is 2.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, pos_z);
        if (LeanTouch.Fingers.Count == 1) {
            Draw = 1;
            CreateObj = 0;
            if (count == 0) {
                boxColliderObj = new GameObject();
                boxColliderObj.name = "b_edit";
                boxColliderObj.transform.position = new Vector3(0, 0, pos_z);
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.layer = (int)GB.Depth;
                GB.Rage.SetFillColor1(ColorButton.color);
                GB.Rage.SetFill(RageSpline.Fill.Solid);
                GB.Rage.SetPoint(0, start_mousePos);
                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, pos_z));
                GB.Rage.VertexDensity = 1;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0.0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                GB.Rage.LockPhysicsToAppearence = true;
                GB.Rage.RefreshMeshInEditor();
                var r = GB.Rage.GetComponent<Renderer>();
                r.sortingLayerName = "z " + GB.Rage.layer;
                if (sav_order == -2000) r.sortingOrder = GB.Order;
                else r.sortingOrder = sav_order;
                Debug.Log("ADD Order" + GB.Order);
                // LightZ gets the depth layer and the renderer before the material is copied. The
                // per-object copy below therefore starts from the material as LightZ leaves it.
                editorF.LightZ(GB.Rage.layer, r);
                r.material = new Material(r.material);
                r.material.name = "newMat";
                if (GB.Depth != 0) {
                    r.material = new Material(r.material);
                    r.material.SetInt("_Reff", 0); // т.е.если 0, то делаем выключено
                }

                // Sets the spline's physics values to zero mass, friction 10 and no bounce. GetId
                // supplies the id stored on the spline.
                GB.Rage.mass = 0;
                GB.Rage.friction = 10;
                GB.Rage.bounce = 0;
                GB.Rage.id = GetId(GB.Rage);
                count++;
            }

            if (count == 1) {
                GB.Rage.AddPoint(count,
                    new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count,
                    new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                count++;
                GB.Rage.AddPoint(count,
                    new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count,
                    new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.RefreshMesh();
                GB.Rage.RefreshMeshInEditor();
                draw_line = true;
                // The LineRenderer is fetched here, not added. It must already be on the object
                // after select_object, because unlike beganBoxSel this method never adds one.
                select_object(boxColliderObj);
                var l = GB.Rage.gameObject.GetComponent<LineRenderer>();
                l.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                l.startWidth = line_size * MainCamera.transform.localScale.x;
                l.endWidth = line_size * MainCamera.transform.localScale.x;
                l.sortingLayerName = "select";
                // A new PhysicsMaterial2D with friction 1 and no bounciness goes to the collider
                // made by the polygon physics setting.
                PhysicsMaterial2D physMat = new PhysicsMaterial2D();
                physMat.name = "m";
                physMat.friction = 1f;
                physMat.bounciness = 0;
                var p = GB.Rage.GetComponent<PolygonCollider2D>();
                p.sharedMaterial = physMat;
            }

            update_box();
        }
    }

    public void beganLight() {
        // Places a light at the touch point through editorF.CreateLight, parented under Special.
        // It then selects whatever GB.Rage refers to after that call and gives it an id. There are
        // no count stages, so each single-finger call makes one light.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, pos_z);
        if (LeanTouch.Fingers.Count == 1) {
            Draw = 1;
            editorF.CreateLight(mousePos.x, mousePos.y, 0, ColorButton.color, 20, 20, 0, 1, 0,
                Special.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
        }
    }

    public void beganText() {
        // Creates a text object reading "Text" under Objects, using the same order rule as the
        // splines (-2000 falls back to GB.Order). Its z is half the depth, so depth 4 puts it at z
        // 2.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, pos_z);
        if (LeanTouch.Fingers.Count == 1) {
            Draw = 1;
            int order = 0;
            if (sav_order == -2000) order = GB.Order;
            else order = sav_order;
            editorF.CreateText(new Vector3(mousePos.x, mousePos.y, GB.Depth / 2f), 0,
                ColorButton.color, "Text", (int)GB.Depth, order, 0, Objects.transform, 0, 50, 0, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
        }
    }

    public void beganSwitchObj() {
        // Every switch variant builds the same seven trigger lists and leaves all but one of them
        // empty. This variant seeds the objects list with one entry whose m is 0.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, pos_z);
        if (LeanTouch.Fingers.Count == 1) {
            Draw = 1;
            List<objects_trigger> objects_triggers = new List<objects_trigger>();
            objects_trigger objects_trigger = new objects_trigger();
            objects_trigger.m = 0;
            objects_triggers.Add(objects_trigger);
            List<fix_trigger> fix_triggers = new List<fix_trigger>();
            List<camera_trigger> camera_triggers = new List<camera_trigger>();
            List<mission_trigger> mission_triggers = new List<mission_trigger>();
            List<sound_trigger> sound_triggers = new List<sound_trigger>();
            List<checkpoint_trigger> checkpoint_triggers = new List<checkpoint_trigger>();
            List<weather_trigger> weather_triggers = new List<weather_trigger>();
            Debug.Log("sss " + objects_triggers);
            // Switch size follows the first camera's x scale: at scale 2 the radius is 10.
            float r = 5 * Camera.allCameras[0].transform.localScale.x;
            editorF.CreateSwitch(mousePos.x, mousePos.y, 0, r, ColorButton.color, 0, 0, 0, 0, 0, 0, 0,
                objects_triggers, camera_triggers, mission_triggers, sound_triggers, checkpoint_triggers,
                weather_triggers, fix_triggers,
                Special.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
        }
    }

    public void beganSwitchCam() {
        // Same as beganSwitchObj, except that the single seeded entry is a camera trigger with v =
        // (0, 0, -1) and f = 0.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, pos_z);
        if (LeanTouch.Fingers.Count == 1) {
            Draw = 1;
            List<objects_trigger> objects_triggers = new List<objects_trigger>();
            List<camera_trigger> camera_triggers = new List<camera_trigger>();
            camera_trigger camera_trigger = new camera_trigger();
            camera_trigger.v = new Vector3(0, 0, -1);
            camera_trigger.f = 0;
            camera_triggers.Add(camera_trigger);
            List<fix_trigger> fix_triggers = new List<fix_trigger>();
            List<mission_trigger> mission_triggers = new List<mission_trigger>();
            List<sound_trigger> sound_triggers = new List<sound_trigger>();
            List<checkpoint_trigger> checkpoint_triggers = new List<checkpoint_trigger>();
            List<weather_trigger> weather_triggers = new List<weather_trigger>();
            Debug.Log("sss " + camera_triggers[0].v);
            float r = 5 * Camera.allCameras[0].transform.localScale.x;
            editorF.CreateSwitch(mousePos.x, mousePos.y, 0, r, ColorButton.color, 0, 0, 0, 0, 0, 0, 0,
                objects_triggers, camera_triggers, mission_triggers, sound_triggers, checkpoint_triggers,
                weather_triggers, fix_triggers,
                Special.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
        }
    }

    public void beganSwitchMission() {
        // Same switch setup, except that the single seeded entry is a mission trigger with n = 0.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, pos_z);
        if (LeanTouch.Fingers.Count == 1) {
            Draw = 1;
            List<objects_trigger> objects_triggers = new List<objects_trigger>();
            List<camera_trigger> camera_triggers = new List<camera_trigger>();
            List<mission_trigger> mission_triggers = new List<mission_trigger>();
            List<sound_trigger> sound_triggers = new List<sound_trigger>();
            mission_trigger mission_trigger = new mission_trigger();
            mission_trigger.n = 0;
            mission_triggers.Add(mission_trigger);
            List<fix_trigger> fix_triggers = new List<fix_trigger>();
            List<checkpoint_trigger> checkpoint_triggers = new List<checkpoint_trigger>();
            List<weather_trigger> weather_triggers = new List<weather_trigger>();
            Debug.Log("sss " + mission_triggers[0].n);
            float r = 5 * Camera.allCameras[0].transform.localScale.x;
            editorF.CreateSwitch(mousePos.x, mousePos.y, 0, r, ColorButton.color, 0, 0, 0, 0, 0, 0, 0,
                objects_triggers, camera_triggers, mission_triggers, sound_triggers, checkpoint_triggers,
                weather_triggers, fix_triggers,
                Special.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
        }
    }

    public void beganSwitchSound() {
        // Same switch setup, except that the single seeded entry is a sound trigger with s = 0 and
        // c, d and v all 1.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, pos_z);
        if (LeanTouch.Fingers.Count == 1) {
            Draw = 1;
            List<objects_trigger> objects_triggers = new List<objects_trigger>();
            List<camera_trigger> camera_triggers = new List<camera_trigger>();
            List<mission_trigger> mission_triggers = new List<mission_trigger>();
            List<sound_trigger> sound_triggers = new List<sound_trigger>();
            sound_trigger sound_trigger = new sound_trigger();
            sound_trigger.s = 0;
            sound_trigger.c = 1;
            sound_trigger.d = 1;
            sound_trigger.v = 1;
            sound_triggers.Add(sound_trigger);
            List<fix_trigger> fix_triggers = new List<fix_trigger>();
            List<checkpoint_trigger> checkpoint_triggers = new List<checkpoint_trigger>();
            List<weather_trigger> weather_triggers = new List<weather_trigger>();
            float r = 5 * Camera.allCameras[0].transform.localScale.x;
            editorF.CreateSwitch(mousePos.x, mousePos.y, 0, r, ColorButton.color, 0, 0, 0, 0, 0, 0, 0,
                objects_triggers, camera_triggers, mission_triggers, sound_triggers, checkpoint_triggers,
                weather_triggers, fix_triggers,
                Special.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
        }
    }

    public void beganSwitchCheckpoint() {
        // Seeds one checkpoint trigger with n = 0. Unlike the other switches, it is parented under
        // Objects instead of Special.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, pos_z);
        if (LeanTouch.Fingers.Count == 1) {
            Draw = 1;
            List<objects_trigger> objects_triggers = new List<objects_trigger>();
            List<camera_trigger> camera_triggers = new List<camera_trigger>();
            List<mission_trigger> mission_triggers = new List<mission_trigger>();
            List<sound_trigger> sound_triggers = new List<sound_trigger>();
            List<checkpoint_trigger> checkpoint_triggers = new List<checkpoint_trigger>();
            List<fix_trigger> fix_triggers = new List<fix_trigger>();
            checkpoint_trigger checkpoint_trigger = new checkpoint_trigger();
            checkpoint_trigger.n = 0;
            checkpoint_triggers.Add(checkpoint_trigger);
            List<weather_trigger> weather_triggers = new List<weather_trigger>();
            float r = 5 * Camera.allCameras[0].transform.localScale.x;
            editorF.CreateSwitch(mousePos.x, mousePos.y, 0, r, ColorButton.color, 0, 0, 0, 0, 0, 0, 0,
                objects_triggers, camera_triggers, mission_triggers, sound_triggers, checkpoint_triggers,
                weather_triggers, fix_triggers,
                Objects.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
        }
    }

    public void beganSwitchWeather() {
        // Same switch setup, except that the single seeded entry is a weather trigger with t = 0.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, pos_z);
        if (LeanTouch.Fingers.Count == 1) {
            Draw = 1;
            List<objects_trigger> objects_triggers = new List<objects_trigger>();
            List<camera_trigger> camera_triggers = new List<camera_trigger>();
            List<weather_trigger> weather_triggers = new List<weather_trigger>();
            List<fix_trigger> fix_triggers = new List<fix_trigger>();
            weather_trigger weather_trigger = new weather_trigger();
            weather_trigger.t = 0;
            weather_triggers.Add(weather_trigger);
            List<mission_trigger> mission_triggers = new List<mission_trigger>();
            List<sound_trigger> sound_triggers = new List<sound_trigger>();
            List<checkpoint_trigger> checkpoint_triggers = new List<checkpoint_trigger>();
            float r = 5 * Camera.allCameras[0].transform.localScale.x;
            editorF.CreateSwitch(mousePos.x, mousePos.y, 0, r, ColorButton.color, 0, 0, 0, 0, 0, 0, 0,
                objects_triggers, camera_triggers, mission_triggers, sound_triggers, checkpoint_triggers,
                weather_triggers, fix_triggers,
                Special.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
        }
    }

    public void beganSwitchFix() {
        // Same switch setup, except that the single seeded entry is a fix trigger with t = 0 and c
        // = 1.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, pos_z);
        if (LeanTouch.Fingers.Count == 1) {
            Draw = 1;
            List<objects_trigger> objects_triggers = new List<objects_trigger>();
            List<camera_trigger> camera_triggers = new List<camera_trigger>();
            List<weather_trigger> weather_triggers = new List<weather_trigger>();
            List<fix_trigger> fix_triggers = new List<fix_trigger>();
            fix_trigger fix_Trigger = new fix_trigger();
            fix_Trigger.t = 0;
            fix_Trigger.c = 1;
            fix_triggers.Add(fix_Trigger);
            List<mission_trigger> mission_triggers = new List<mission_trigger>();
            List<sound_trigger> sound_triggers = new List<sound_trigger>();
            List<checkpoint_trigger> checkpoint_triggers = new List<checkpoint_trigger>();
            float r = 5 * Camera.allCameras[0].transform.localScale.x;
            editorF.CreateSwitch(mousePos.x, mousePos.y, 0, r, ColorButton.color, 0, 0, 0, 0, 0, 0, 0,
                objects_triggers, camera_triggers, mission_triggers, sound_triggers, checkpoint_triggers,
                weather_triggers, fix_triggers,
                Special.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
        }
    }

    public void beganCircle() {
        // Creates a rounded spline named "c_edit" with VertexDensity 5 instead of 1. It uses the
        // same count stages as beganBox, followed by update_circle.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, pos_z);
        if (LeanTouch.Fingers.Count == 1) {
            Draw = 1;
            CreateObj = 0;
            // v and d are half the drag width and height, and h and j are 0.275 of them, used as
            // handle offsets. A drag of 10 by 6 would give v 5, d 3, h 2.75 and j 1.65. Here
            // start_mousePos was just set from mousePos, so all four are 0 and the points and
            // handles start on the touch point.
            float v = (mousePos.x - start_mousePos.x) * 0.5f;
            float d = (mousePos.y - start_mousePos.y) * 0.5f;
            float h = (mousePos.x - start_mousePos.x) * 0.275f;
            float j = (mousePos.y - start_mousePos.y) * 0.275f;
            if (count == 0) {
                boxColliderObj = new GameObject();
                boxColliderObj.name = "c_edit";
                boxColliderObj.transform.position = new Vector3(0, 0, pos_z);
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.layer = (int)GB.Depth;
                GB.Rage.SetFillColor1(ColorButton.color);
                GB.Rage.SetFill(RageSpline.Fill.Solid);
                GB.Rage.SetPoint(0, new Vector3(start_mousePos.x, start_mousePos.y, pos_z));
                // Point 0's in-handle is placed j below the start point, and point 1's in-handle
                // is placed h to the left of that point.
                GB.Rage.SetInControlPositionWorldSpace(0,
                    new Vector3(start_mousePos.x, start_mousePos.y - j,
                        GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetPoint(1, new Vector3(mousePos.x - v, start_mousePos.y + d, pos_z));
                GB.Rage.SetInControlPositionWorldSpace(1,
                    new Vector3(mousePos.x - v - h, start_mousePos.y + d,
                        GB.Rage.gameObject.transform.position.z));
                GB.Rage.VertexDensity = 5;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0.0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                GB.Rage.LockPhysicsToAppearence = true;
                GB.Rage.RefreshMeshInEditor();
                var r = GB.Rage.GetComponent<Renderer>();
                r.sortingLayerName = "z " + GB.Rage.layer;
                if (sav_order == -2000) r.sortingOrder = GB.Order;
                else r.sortingOrder = sav_order;
                editorF.LightZ(GB.Rage.layer, r);
                r.material = new Material(r.material);
                r.material.name = "newMat";
                if (GB.Depth != 0) {
                    r.material = new Material(r.material);
                    r.material.SetInt("_Reff", 0); // т.е.если 0, то делаем выключено
                }

                GB.Rage.mass = 0;
                GB.Rage.friction = 10;
                GB.Rage.bounce = 0;
                GB.Rage.id = GetId(GB.Rage);
                count++;
            }

            if (count == 1) {
                // The two added points sit on the touch point, with in-handles at (x, start.y + j)
                // and (x - v + h, start.y - d). Only RefreshMeshInEditor is called after them
                // here.
                GB.Rage.AddPoint(count,
                    new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count,
                    new Vector3(mousePos.x, start_mousePos.y + j,
                        GB.Rage.gameObject.transform.position.z));
                count++;
                GB.Rage.AddPoint(count,
                    new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count,
                    new Vector3(mousePos.x - v + h, start_mousePos.y - d,
                        GB.Rage.gameObject.transform.position.z));
                GB.Rage.RefreshMeshInEditor();
                draw_line = true;
                select_object(boxColliderObj);
                var l = GB.Rage.gameObject.GetComponent<LineRenderer>();
                l.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                l.startWidth = line_size * MainCamera.transform.localScale.x;
                l.endWidth = line_size * MainCamera.transform.localScale.x;
                l.sortingLayerName = "select";
                PhysicsMaterial2D physMat = new PhysicsMaterial2D();
                physMat.name = "m";
                physMat.friction = 1f;
                physMat.bounciness = 0;
                var p = GB.Rage.GetComponent<PolygonCollider2D>();
                p.sharedMaterial = physMat;
            }

            update_circle();
        }
    }

    /// <summary>
    /// Mirrors the current GB.Rage spline into the LineRenderer on its first child. It samples
    /// points along the spline and writes them flat at z 0.
    /// </summary>
    public void UpdateLineAdd() {
        var boxPolygonCollider2D =
            GB.Rage.gameObject.GetComponent<PolygonCollider2D>();
        var rageSpline =
            GB.Rage.gameObject.GetComponent<RageSpline>();
        // GetComponentsInChildren lists the object's own Transform first, so index 1 is its first
        // descendant. The spline needs at least one child for this indexing to work.
        var lines = GB.Rage.transform.GetComponentsInChildren<Transform>(true);
        LineRenderer lineR = lines[1].GetComponent<LineRenderer>();

        if (boxPolygonCollider2D != null) {
            // Takes vertexCount - floor(vertexCount / pointCount) samples from t 0 to 1 -
            // 1/pointCount. With 20 vertices and 4 points that is 15 samples from 0 to 0.75, which
            // leaves out the last of the four segments.
            var rageVertices =
                rageSpline.GetSplits(
                    rageSpline.GetVertexCount() -
                    Mathf.FloorToInt(rageSpline.GetVertexCount() * 1f / rageSpline.GetPointCount()),
                    0f, 1 - (1f / rageSpline.GetPointCount()));
            lineR.positionCount = rageVertices.Length;
            if (boxPolygonCollider2D != null)
                for (int i = 0; i < rageVertices.Length; i++) {
                    lineR.SetPosition(i, new Vector3(rageVertices[i].position.x, rageVertices[i].position.y, 0));
                }
        }


        // While CreateObj is 1 and count is above 0, the same samples are computed again. With a
        // collider present this rewrites the positions from the block above; without one, only
        // positionCount changes.
        if (CreateObj == 1 && count > 0) {
            var rageVertices =
                rageSpline.GetSplits(
                    rageSpline.GetVertexCount() -
                    Mathf.FloorToInt(rageSpline.GetVertexCount() * 1f / rageSpline.GetPointCount()),
                    0f, 1 - (1f / rageSpline.GetPointCount()));
            lineR.positionCount = rageVertices.Length;
            if (boxPolygonCollider2D != null)
                for (int i = 0; i < rageVertices.Length; i++) {
                    lineR.SetPosition(i, new Vector3(rageVertices[i].position.x, rageVertices[i].position.y, 0));
                }
        }
    }
}
