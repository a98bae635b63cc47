/*
 * Turns contact with a player or a "drag"/"dynamic" object into a timed set of scene effects on
 * `target_obj`. Collision and trigger callbacks filter the touching object by `tr_act` and
 * schedule `Activate` after `tr_delay` seconds. `Activate` runs only while `tr_on` is 0 and
 * `start_act` is false, and each `*_activate` flag switches on one group of effects: mission and
 * checkpoint messages, sound, weather, camera and interface, showing or hiding, physics, and
 * rotation or movement through `obj_trig_rot`. It then sets `tr_on` to 1, and exit callbacks reset
 * it to 0 so the trigger can fire again. `ActivateStart` applies the initial hidden state and
 * builds joints, and `RotDelay` drives `trRot` with a hinge motor.
 */
using System.Collections.Generic;
using UnityEngine;
public class TriggerAct : MonoBehaviour {



    /// <summary>
    /// 1 after `Activate` has run, while something still touches the trigger; while it is 1, later
    /// scheduled `Activate` calls return at once. The exit callbacks put it back to 0.
    /// </summary>
    public int tr_on;



    public bool alway_activate;
    public bool obj_activate;
    /// <summary>
    /// Serves both as a mass and as a mode: 0 makes the `RotDelay` anchor static, exactly 0.5
    /// forces a kinematic body, and above 0.5 gives a dynamic body with this mass.
    /// </summary>
    public float tr_mass;
    /// <summary>
    /// Motor and rotation speed; -51 means no rotation, so `Activate` skips the rotation block for
    /// that value.
    /// </summary>
    public float tr_rot;
    /// <summary>
    /// -51 on either axis means no movement on it; `Activate` overwrites such a value with 0 on its
    /// first run.
    /// </summary>
    public float tr_movx;
    public float tr_movy;
    public int tr_del;
    public int tr_relative;
    public bool cam_activate;
    /// <summary>
    /// (0, 0, -1) means leave the camera where it is; any other value is written to the main
    /// camera's position.
    /// </summary>
    public Vector3 tr_cam_pos;
    public int tr_follow;
    public int tr_interface;
    public int tr_finish;
    public int tr_gaz;
    public bool mission_activate;
    public int tr_mission;
    public int mission_on;
    public bool sound_activate;
    public int tr_sound;
    public int tr_sound_c;
    public float tr_sound_v;
    public float tr_sound_3D;
    public int tr_sound_l;
    public bool checkpoint_activate;
    public int tr_checkpoint;
    public int checkpoint_on;

    public bool weather_activate;
    public float tr_weather;
    public int tr_speed_time;
    public int tr_rain;
    public int tr_lightning;
    public int tr_intensity;

    public bool fix_activate;
    public int tr_fix;
    public int tr_fix_coll;
    public Vector2 tr_xy;
    public bool tr_one;
    public bool tr_ok;
    /// <summary>
    /// Chooses who can fire the trigger: 0 any player-tagged object, 1 "drag" or "dynamic" objects,
    /// 2 both, 4 player-tagged objects not on the "vehicle" layer. Any other value leaves only
    /// `ActivateSt` as a way to fire it.
    /// </summary>
    public int tr_act;
    public float tr_delay;
    /// <summary>
    /// Like `alway_activate`, a value of 1 latches `start_act` on the first run so the trigger
    /// fires only once.
    /// </summary>
    public float tr_once;

    List<RageSpline> target_sav = new List<RageSpline>();

    public RageSpline target_obj;
    /// <summary>
    /// Number of matching colliders inside the trigger. Enter and exit use the same filters, and
    /// the trigger re-arms when the count drops to 0 or below.
    /// </summary>
    public int Ncontacts;
    /// <summary>
    /// `JointMotor2D` is a struct, so it is filled here and then assigned to `hin.motor`; changing
    /// it later does nothing until it is assigned again.
    /// </summary>
    private JointMotor2D jm;
    int nn;
    RageSpline trRot;

    /// <summary>
    /// True while a sound from this trigger is playing or looping; it blocks a second `AudioSource`
    /// from starting.
    /// </summary>
    bool start_sound;
    /// <summary>
    /// Once-only latch set in `Activate`; nothing in this class clears it.
    /// </summary>
    bool start_act;

	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// Shared by collision enter and stay. It runs every physics step while contact lasts, so it
    /// queues many `Invoke` calls. Only the first one that finds `tr_on == 0` has any effect.
    /// </summary>
    void coll_test(Collision2D col)
    {
        if (col.gameObject.tag.Contains("player") == true && (tr_act == 0 || tr_act == 2)
            )
        {
            Invoke("Activate", tr_delay);
        }

        // A player on the "vehicle" layer does not count for mode 4, while modes 0 and 2 accept
        // players on any layer.
        if (col.gameObject.tag.Contains("player") == true && col.gameObject.layer != LayerMask.NameToLayer("vehicle") && tr_act == 4
           )
        {
            Invoke("Activate", tr_delay);
        }

        if ((col.gameObject.tag == "drag" || col.gameObject.tag == "dynamic") && (tr_act == 1 || tr_act == 2)
            )
        {
            Invoke("Activate", tr_delay);
        }

       

    }


    void OnCollisionEnter2D(Collision2D col)
    {
        coll_test(col);
    }

    void OnCollisionStay2D(Collision2D col)
    {
        coll_test(col);
    }

    void OnCollisionExit2D(Collision2D col)
    {
        // Resets only when the exiting collision reports no remaining contact points, which
        // re-arms the trigger for the next touch.
        if ((col.gameObject.tag.Contains("player") == true || col.gameObject.tag == "drag" || col.gameObject.tag == "dynamic") && col.contacts.Length == 0)
        {
            tr_on = 0;
        }
    }

    /// <summary>
    /// Same filter as `coll_test`, but for trigger colliders; it queues an `Invoke` on every step
    /// while the object stays inside.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag.Contains("player") == true && (tr_act == 0 || tr_act == 2)
            )
        {
            Invoke("Activate", tr_delay);
        }

        if (col.gameObject.tag.Contains("player") == true && col.gameObject.layer != LayerMask.NameToLayer("vehicle") && tr_act == 4
           )
        {
            Invoke("Activate", tr_delay);
        }


        if ((col.gameObject.tag == "drag" || col.gameObject.tag == "dynamic") && (tr_act == 1 || tr_act == 2)
            )
        {
            Invoke("Activate", tr_delay);
        }

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag.Contains("player") == true && (tr_act == 0 || tr_act == 2)
            )
        {
            // Counting only happens for colliders that pass the filter, so the exit callback must
            // use exactly the same conditions to keep the count balanced.
            Ncontacts++;
            Invoke("Activate", tr_delay);
        }

        if (col.gameObject.tag.Contains("player") == true && col.gameObject.layer != LayerMask.NameToLayer("vehicle") && tr_act == 4
          )
        {
            Ncontacts++;
            Invoke("Activate", tr_delay);
        }


        if ((col.gameObject.tag == "drag" || col.gameObject.tag == "dynamic") && (tr_act == 1 || tr_act == 2)
            )
        {
            Ncontacts++;
             Invoke("Activate", tr_delay);
        }

    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag.Contains("player") == true && (tr_act == 0 || tr_act == 2)
            )
        {
            Ncontacts--;
        }

        if (col.gameObject.tag.Contains("player") == true && col.gameObject.layer != LayerMask.NameToLayer("vehicle") && tr_act == 4
          )
        {
            Ncontacts--;
        }


        if ((col.gameObject.tag == "drag" || col.gameObject.tag == "dynamic") && (tr_act == 1 || tr_act == 2)
            )
        {
            Ncontacts--;
        }

        // This check runs for every exiting collider, matching or not. A non-matching collider
        // leaving while the count is 0 also clears `tr_on`.
        if (Ncontacts <= 0)
        {
            tr_on = 0;
        }
    }

   

    /// <summary>
    /// Makes `trRot` spin with a motorized hinge. The first call builds the hinge, and later calls
    /// only change its speed. Example: `tr_rot` 0.5 gives a motor speed of 50.
    /// </summary>
    public void RotDelay()
    {
        nn = 0;
        // `GetComponentsInChildren` includes `trRot`'s own transform, so a length of 1 means it
        // has no children yet. This is the setup case. Once `cont` is parented under it, later
        // calls take the else branch.
        if (trRot.gameObject.GetComponentsInChildren<Transform>().Length == 1)
        {
            print("ROT_START " + trRot.id);
            trRot.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

            // The object is kept inactive while its body, anchor and hinge are added, then
            // `r.gameObject.SetActive(true)` turns it back on.
            trRot.gameObject.SetActive(false);
            Rigidbody2D r = trRot.GetComponent<Rigidbody2D>();
                if (!trRot.GetComponent<Rigidbody2D>())
                {
                    // A heavy default mass is used only when `trRot` has no body yet; an existing
                    // body keeps its mass.
                    r = trRot.gameObject.AddComponent<Rigidbody2D>();
                    r.mass = 8000f;
                    r.interpolation = RigidbodyInterpolation2D.Interpolate;
                }

            GameObject emp = (GameObject)Resources.Load("Sprites/EmptyRot", typeof(GameObject));
            GameObject cont = Instantiate(emp, new Vector3(0, 0, 0), emp.transform.localRotation);
            // With `tr_mass` 0 the anchor body is static, so the hinge turns around a fixed point.
            // Otherwise the anchor keeps the body type it has in the "Sprites/EmptyRot" prefab.
            if (tr_mass == 0) {
                
                cont.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            }
            cont.transform.parent = r.transform;
            cont.transform.position = r.transform.position;
            HingeJoint2D hin = trRot.gameObject.AddComponent<HingeJoint2D>();
                hin.useMotor = true;
                hin.connectedBody = cont.GetComponent<Rigidbody2D>();

                // The setup branch uses a torque of 100000, while later speed updates use 10000,
                // so the torque drops after the first call.
                jm.maxMotorTorque = 100000f;
                jm.motorSpeed = 100f * tr_rot;
                hin.motor = jm;

                r.gameObject.SetActive(true);
            r.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }
        else
        {
            
            // Assumes the hinge added by the setup branch is present on `trRot`.
            HingeJoint2D hin = trRot.gameObject.GetComponent<HingeJoint2D>();
            jm.maxMotorTorque = 10000f;
            jm.motorSpeed = 100f * tr_rot;
            hin.motor = jm;
        }
        trRot.reload = true;
    }

    /// <summary>
    /// Prepares the state the trigger needs before it fires: it hides targets that `Activate` will
    /// later show, and joins objects with joints at `tr_xy`.
    /// </summary>
    public void ActivateStart () {
        nn = 0;
        RageSpline target = target_obj;

        // `tr_del` 1 means show on activation, so the target starts hidden: not visible, no
        // collider, and with any body made kinematic so it stays in place.
        if (obj_activate == true && tr_del == 1 
            )
        {
            

            if (target.gameObject.name == "t")
            {
                TextMesh gt = target.GetComponentInChildren<TextMesh>(true);
               

                gt.gameObject.SetActive(false);
            }

                target.Visible = false;
               
            target.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            Rigidbody2D r = target.GetComponent<Rigidbody2D>();
            if (r)
            {
                r.isKinematic = true;

            }

                target.reload = true;
            
        }

        // When the target is this object, it is pinned to a new static anchor at `tr_xy`.
        // Otherwise this object is joined to the target with a fixed joint (`tr_fix` 1) or a hinge
        // at `tr_xy`.
        if (fix_activate == true
           )
        {
            if (target.gameObject == gameObject)
            {
                if (!target.GetComponent<Rigidbody2D>())
                {

                    // Objects named "t" get a nearly massless dynamic body, and all others get a
                    // heavy kinematic one.
                    if (gameObject.name == "t")
                    {
                        Rigidbody2D r = target.gameObject.AddComponent<Rigidbody2D>();
                        r.mass = 0.0001f;
                        r.interpolation = RigidbodyInterpolation2D.Interpolate;

                    }
                    else
                    {
                        Rigidbody2D r = target.gameObject.AddComponent<Rigidbody2D>();
                        r.mass = 8000f;
                        r.interpolation = RigidbodyInterpolation2D.Interpolate;
                        r.isKinematic = true;
                    }

                }

                GameObject emp = (GameObject)Resources.Load("Sprites/EmptyRot", typeof(GameObject));
                GameObject cont = Instantiate(emp, new Vector3(0, 0, 0), emp.transform.localRotation);
                Rigidbody2D r_col = target.GetComponent<Rigidbody2D>();
                cont.transform.parent = r_col.transform;
                // The anchor is placed at world `tr_xy` but keeps the target's z.
                cont.transform.position = new Vector3(tr_xy.x, tr_xy.y, r_col.transform.position.z);
                cont.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;


                HingeJoint2D hin = target.gameObject.AddComponent<HingeJoint2D>();
                hin.connectedBody = cont.GetComponent<Rigidbody2D>();
                // A hinge anchor is given in the body's local space, so the world point `tr_xy` is
                // converted with `InverseTransformPoint`.
                Vector3 v = target.transform.InverseTransformPoint(new Vector3(tr_xy.x, tr_xy.y, r_col.transform.position.z));

                hin.anchor = new Vector2(v.x, v.y);
                // With `tr_fix_coll` 1 the joined bodies keep colliding with each other; otherwise
                // the joint leaves collision between them off.
                if (tr_fix_coll == 1)
                {
                        hin.enableCollision = true;
                    }

                target.reload = true;
            }
            else
            {
                
                if (!gameObject.GetComponent<Rigidbody2D>())
                {

                    if (gameObject.name == "t")
                    {
                        Rigidbody2D r = gameObject.AddComponent<Rigidbody2D>();
                        r.mass = 0.0001f;                      
                        r.interpolation = RigidbodyInterpolation2D.Interpolate;

                    }
                    else
                    {
                        Rigidbody2D r = gameObject.AddComponent<Rigidbody2D>();
                        r.mass = 8000f;
                        r.interpolation = RigidbodyInterpolation2D.Interpolate;
                        r.isKinematic = true;
                    }

                }

                // The fixed joint needs a `Rigidbody2D` on the target for `connectedBody`.
                if (tr_fix == 1)
                {
                    Rigidbody2D r_col2 = gameObject.GetComponent<Rigidbody2D>();

                    FixedJoint2D fix = gameObject.AddComponent<FixedJoint2D>();
                    fix.connectedBody = target.GetComponent<Rigidbody2D>();
                    if (tr_fix_coll == 1)
                    {
                        fix.enableCollision = true;
                    }


                    // A trigger target is turned into a solid collider on layer 1. A solid target
                    // already on layer 1 is moved to layer 0.
                    if (target.GetComponent<PolygonCollider2D>().isTrigger)
                    {
                        target.GetComponent<PolygonCollider2D>().enabled = true;
                        target.GetComponent<PolygonCollider2D>().isTrigger = false;
                        target.gameObject.layer = 1;
                    }
                    else if (target.gameObject.layer == 1)
                    {
                        target.gameObject.layer = 0;
                    }

                    GetComponent<RageSpline>().reload = true;
                     }
                else {
                    Rigidbody2D r_col2 = gameObject.GetComponent<Rigidbody2D>();
                    HingeJoint2D hin = gameObject.AddComponent<HingeJoint2D>();
                    if (target.GetComponent<PolygonCollider2D>().isTrigger)
                    {
                        target.GetComponent<PolygonCollider2D>().enabled = true;
                        target.GetComponent<PolygonCollider2D>().isTrigger = false;
                        target.gameObject.layer = 1;
                    }
                    else if (target.gameObject.layer == 1)
                    {
                        target.gameObject.layer = 0;
                    }
                    hin.connectedBody = target.GetComponent<Rigidbody2D>();
                    // Here the anchor is converted into this object's local space, because the
                    // hinge sits on this object and not on the target.
                    Vector3 v = transform.InverseTransformPoint(new Vector3(tr_xy.x, tr_xy.y, r_col2.transform.position.z));
                    
                    hin.anchor = new Vector2(v.x,v.y);

                    if (tr_fix_coll == 1)
                    {
                        hin.enableCollision = true;
                    }
                    GetComponent<RageSpline>().reload = true;
                }
            }
           
        }
    }
    

    /// <summary>
    /// Scheduled after a one-shot clip's length, so another sound can play once this one has
    /// finished.
    /// </summary>
    void StopAudio ()
    {
        start_sound = false;
    }


    /// <summary>
    /// Public entry that fires the trigger without any contact, with the same `tr_delay`.
    /// </summary>
    public void ActivateSt ()
    {
        Invoke("Activate", tr_delay);
    }

    /// <summary>
    /// Runs each enabled effect group once per arming. Groups run in order, and the local `nn`
    /// stays 1 unless a level finish sets it to 3, which skips every object group after the camera
    /// block.
    /// </summary>
    public void Activate()
    {
       
             if (tr_on == 0 && !start_act)
           {
            // When the trigger latches, `tr_on` is left at 0, because `start_act` alone already
            // blocks later runs.
            if (alway_activate == true || tr_once == 1)
            {
                start_act = true;
            }
                RageSpline target = target_obj;
                // This local shadows the `nn` field; it only serves as the gate the later blocks
                // check.
                int nn = 1;

                // mission
                if (mission_activate == true && mission_on == 0 && nn == 1)
                {
                    // `mission_on` makes the message go out once, even if the trigger is re-armed.
                    Camera.main.SendMessage("MissionComplete", tr_mission);
                    mission_on = 1;
                }

                // sound -----------------------------------------------------------------------------------------------------------
                if (sound_activate == true && !start_sound && nn == 1)
                {
                    target.reload = true;
                    // A new `AudioSource` is added on every sounding run, with linear falloff
                    // reaching zero at 30 units.
                    AudioSource aud = target.gameObject.AddComponent<AudioSource>();
                    aud.rolloffMode = AudioRolloffMode.Linear;
                    aud.maxDistance = 30;
                    // A looping sound never clears `start_sound`, so no further sound starts from
                    // this trigger. A one-shot clears it after the clip length.
                    if (tr_sound_l == 1)
                    {
                        start_sound = true;
                        // The clip path is built from category and id, e.g. `tr_sound_c` 2 and
                        // `tr_sound` 7 give "Sounds/fx/2/7".
                        AudioClip clip = Resources.Load<AudioClip>("Sounds/fx/" + tr_sound_c + "/" + tr_sound);
                        aud.volume = tr_sound_v;
                        // `spatialBlend` runs from 0 (fully 2D) to 1 (fully 3D).
                        aud.spatialBlend = tr_sound_3D;
                        aud.clip = clip;
                        aud.loop = true;
                        aud.Play();
                    }
                    else
                    {
                        start_sound = true;
                        AudioClip clip = Resources.Load<AudioClip>("Sounds/fx/" + tr_sound_c + "/" + tr_sound);
                        aud.volume = tr_sound_v;
                        aud.spatialBlend = tr_sound_3D;
                        aud.PlayOneShot(clip);
                        Invoke("StopAudio", clip.length);
                    }

                }

                // checkpoints
                if (checkpoint_activate == true && checkpoint_on == 0 && nn == 1)
                {  
                    // Sends this trigger's own position as the checkpoint, once per component
                    // because of `checkpoint_on`.
                    Camera.main.SendMessage("CheckpointComplete", gameObject.transform.position);
                    checkpoint_on = 1;
                }

                //weather
                if (weather_activate == true && nn == 1)
                {
                    GB.speed_time = tr_speed_time;
                    // `tr_weather` is scaled by 0.001 before it is sent, e.g. 12000 becomes 12.
                    Camera.main.SendMessage("SetTime", tr_weather * 0.001f);
                }


                if (weather_activate == true && nn == 1)
                {
                    Camera.main.SendMessage("Rain", tr_rain);
                }
                if (weather_activate == true && nn == 1)
                {
                    Camera.main.SendMessage("Lightning", tr_lightning);
                }

                //camera
                if (cam_activate == true && nn == 1)
                {
                    // Placing the camera by hand first turns off camera follow.
                    if (tr_cam_pos != new Vector3(0, 0, -1))
                    {
                        target.reload = true;
                        GB.CameraFollowOff = true;
                        Camera.main.SendMessage("Cinemachine_off", false);
                        Camera.main.gameObject.transform.position = tr_cam_pos;

                        
                    }

                    if (tr_follow == 1)
                    {
                        GB.CameraFollowOff = false;
                        Camera.main.SendMessage("Cinemachine_off", true);
                        // Follow is restored with a z offset of +10 from `tr_cam_pos.z`, e.g. -20
                        // becomes -10.
                        Camera.main.SendMessage("Cinemachine_setz", tr_cam_pos.z + 10);
                    }

                    if (tr_follow == 2)
                    {
                        GB.CameraFollowOff = true;
                        Camera.main.SendMessage("Cinemachine_off", false);
                    }
                    // `tr_interface` 1 hides the menu and sets `GB.Control`, 2 shows the menu and
                    // clears it, and any other value leaves both unchanged.
                    if (tr_interface == 1)
                    {
                        Camera.main.SendMessage("camera_menu_hide", false);
                        GB.HideMenu = true;
                        GB.Control = true;
                    }

                    if (tr_interface == 2)
                    {
                        Camera.main.SendMessage("camera_menu_hide", true);
                        GB.HideMenu = false;
                        GB.Control = false;
                    }

                    if (tr_finish == 1)
                    {
                        Camera.main.SendMessage("Finish_level");
                        // Setting 3 skips every later object block in this run.
                        nn = 3;
                    }

                    // Written whenever the camera group is on, so a `tr_gaz` of 0 also overwrites
                    // `GB.Gaz`.
                    GB.Gaz = tr_gaz;
                }
              // off DELAY ---------------------------------------------------------------------------------------------------
              if (obj_activate == true && nn == 1)
                {
                    // `tr_del` 2 hides the target on activation: not visible, no collider, text
                    // removed as subtitles or hidden as a `TextMesh`, and its audio sources
                    // disabled.
                    if (tr_del == 2 && nn == 1)
                    {

                        target.Visible = false;
                        target.reload = true;

                        target.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                        if (target.gameObject.name == "t")
                        {
                            // `text_sub` 1 routes the text through the camera's subtitle handler
                            // instead of the child `TextMesh`.
                            if (target.text_sub == 1)
                            {
                                Camera.main.SendMessage("DelSubtitles", target);
                            }
                            else
                            {
                                TextMesh gt = target.GetComponentInChildren<TextMesh>(true);

                                gt.gameObject.SetActive(false);
                            }
                        }

                        if (target.gameObject.GetComponent<AudioSource>())
                        {
                           
                                foreach (AudioSource a in target.gameObject.GetComponents<AudioSource>())
                            {
                                a.enabled = false;
                            }

                        }

                    }

                    // ON DELAY ---------------------------------------------------------------------------------------------------
                    if (tr_del == 1 && nn == 1)
                    {
                    // `tr_del` 1 undoes the hidden state set by `ActivateStart`. Objects named "t"
                    // only get their text back; `Visible` and the collider are restored for other
                    // objects only.
                    target.reload = true;
                    if (target.gameObject.GetComponent<AudioSource>())
                    {

                        foreach (AudioSource a in target.gameObject.GetComponents<AudioSource>())
                        {
                            a.enabled = true;
                        }

                    }

                        if (target.gameObject.name == "t")
                        {
                            if (target.text_sub == 1)
                            {
                                Camera.main.SendMessage("ShowSubtitles", target);
                            }
                            else
                            {
                                TextMesh gt = target.GetComponentInChildren<TextMesh>(true);

                                gt.gameObject.SetActive(true);
                            }
                        }
                        else
                        {

                            target.gameObject.GetComponent<PolygonCollider2D>().enabled = true;

                            target.Visible = true;
                        }
                    }
                }
                // OBJECT ACTIVATE --------------------------------------------------------------------------------------------------------------------
                if (obj_activate == true && nn == 1
                   && tr_mass > 0.5f && nn == 1)
                {
                    // Only runs for `tr_mass` above 0.5. The target becomes a dynamic body with
                    // that mass, whether its body is new or already there.
                    if (target.gameObject.GetComponent<Rigidbody2D>() == null)
                        {
                            Renderer rend = target.gameObject.GetComponent<Renderer>();
                            // Using `renderer.material` gives this renderer its own material
                            // instance, so the "_Reff" change affects only this target.
                            rend.material.SetInt("_Reff", 0);
                            Rigidbody2D r = target.gameObject.AddComponent<Rigidbody2D>();
                            r.mass = tr_mass;

                            r.interpolation = RigidbodyInterpolation2D.Interpolate;
                            // The "dynamic" tag lets the now-falling target fire other triggers
                            // whose `tr_act` is 1 or 2.
                            target.tag = "dynamic";

                            target.reload = true;
                        }
                        else
                        {
                            Rigidbody2D r = target.gameObject.GetComponent<Rigidbody2D>();
                            r.mass = tr_mass;

                            r.bodyType = RigidbodyType2D.Dynamic;

                            r.interpolation = RigidbodyInterpolation2D.Interpolate;
                            target.tag = "dynamic";

                            target.reload = true;
                        }

                    // Index 0 is the target's own body, so index 1 is the first child body, which
                    // is also made dynamic.
                    if (target.gameObject.GetComponentsInChildren<Rigidbody2D>().Length > 1 && target.gameObject.GetComponentsInChildren<Rigidbody2D>()[1])
                    {
                        Rigidbody2D r = target.gameObject.GetComponentsInChildren<Rigidbody2D>()[1];
                        r.bodyType = RigidbodyType2D.Dynamic;

                        r.interpolation = RigidbodyInterpolation2D.Interpolate;

                    }


                }
    
            // A new body here starts kinematic with full kinematic contacts. A `tr_mass` of
            // exactly 0.5 forces kinematic, and above 0.5 forces dynamic. Below 0.5, an existing
            // body keeps its type.
            if (obj_activate == true && nn == 1
                && nn == 1 && tr_rot != -51)
                {

                    Rigidbody2D r = target.GetComponent<Rigidbody2D>();
                    if (!target.GetComponent<Rigidbody2D>())
                    {
                        r = target.gameObject.AddComponent<Rigidbody2D>();
                    r.bodyType = RigidbodyType2D.Kinematic;
                    r.useFullKinematicContacts = true;

                    r.interpolation = RigidbodyInterpolation2D.Interpolate;
                }
                    else
                    {
                    r.interpolation = RigidbodyInterpolation2D.Interpolate;
                }

                if (tr_mass == 0.5f)
                    {
                        r.bodyType = RigidbodyType2D.Kinematic;
                        r.useFullKinematicContacts = true;
                    }

                    if (tr_mass > 0.5f) r.bodyType = RigidbodyType2D.Dynamic;

                    

                    if (target.gameObject.GetComponent<obj_trig_rot>() == null)
                    {

                        // The rotation is driven by `obj_trig_rot`; this code only hands it the
                        // speed.
                        target.gameObject.AddComponent<obj_trig_rot>().rotationSpeed = tr_rot;

                    }
                    else
                    {

                        target.gameObject.GetComponent<obj_trig_rot>().rotationSpeed = tr_rot;
                    }

                    target.reload = true;
                }
                //move 

                if (obj_activate == true && nn == 1
                     && nn == 1 && nn == 1 && (tr_movx != -51 || tr_movy != -51))
                {
                

                    // The -51 sentinel is replaced in the field itself, so it does not survive the
                    // first run. Example: `tr_movx` 3 and `tr_movy` -51 end up as a move of (3,
                    // 0).
                    if (tr_movx == -51)
                        {
                            tr_movx = 0;
                        }
                        if (tr_movy == -51)
                        {
                        tr_movy = 0;
                        }
                    Rigidbody2D r = target.GetComponent<Rigidbody2D>();
                    if (!target.GetComponent<Rigidbody2D>())
                    {
                        r = target.gameObject.AddComponent<Rigidbody2D>();
                        r.bodyType = RigidbodyType2D.Kinematic;
                        r.useFullKinematicContacts = true;

                        r.interpolation = RigidbodyInterpolation2D.Interpolate;
                    }
                    else
                    {
                        r.interpolation = RigidbodyInterpolation2D.Interpolate;
                    }

                    if (tr_mass == 0.5f)
                    {
                        r.bodyType = RigidbodyType2D.Kinematic;
                        r.useFullKinematicContacts = true;
                    }

                    if (tr_mass > 0.5f) r.bodyType = RigidbodyType2D.Dynamic;

                    if (target.gameObject.GetComponent<obj_trig_rot>() == null)
                    {

                        target.gameObject.AddComponent<obj_trig_rot>().moveSpeed_x = tr_movx;
                        target.gameObject.GetComponent<obj_trig_rot>().moveSpeed_y = tr_movy;
                    }
                    else
                    {

                        target.gameObject.GetComponent<obj_trig_rot>().moveSpeed_x = tr_movx;
                        target.gameObject.GetComponent<obj_trig_rot>().moveSpeed_y = tr_movy;
                    }
                    // Passes `tr_relative` to `obj_trig_rot` as a bool; only the value 1 counts as
                    // true.
                    if (tr_relative == 1)
                    {

                        target.gameObject.GetComponent<obj_trig_rot>().relative = true;
                    }
                    else
                    {

                        target.gameObject.GetComponent<obj_trig_rot>().relative = false;
                    }
                    
                    target.reload = true;
                }

            // Arms the block on further runs until an exit callback resets `tr_on`. A latched
            // trigger relies on `start_act` instead.
            if (!start_act)
            {
                tr_on = 1;
            }
        }
     
    }
    private void FixedUpdate()
    {
    }
}
