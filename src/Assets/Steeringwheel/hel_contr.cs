/*
 * Drives a two-wheeled player rig built from Unity 2D physics parts: a frame, two wheels, a pedal
 * sprocket and a jointed body. Update reads keys and virtual buttons into private flags, unpauses
 * on first input and triggers jumps. FixedUpdate turns those flags into physics changes. While
 * join.upal is false it leans the frame, drives, pedals and brakes the wheels. While join.upal is
 * true it drives the body's hinge motors, forces and spring joints instead. Start must run first:
 * it builds the spring-joint dictionary, caches the hinge motors and assigns key names. Every
 * other method reads those.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
public class hel_contr : MonoBehaviour
{
    /// <summary>
    /// 1 selects the arrow-key names and 2 the WASD names in Start; any other value leaves every
    /// key name null.
    /// </summary>
    public int Player;
    public int inv;
    public GameObject bone;
    public float JUMP;

    public float speed;
    //Регулировка "центра масс" рамы
    public Vector2 centram;
    //Скорость педали (мин)
    public float SpeedPed;
    public float a_vel = 0; //Возвращает скорость колеса

    public float vel_speed = 0; //Возвращает скорость

    // --- Скорость в зависимостиот линейной скорости, включая зернистый интревап линейной скорости -- //
    public float speedcol; //Скорость колеса (лог.??)
    /// <summary>
    /// FixedUpdate copies one of the four speedmaxN/speedcolN pairs here by frame speed. speedmax
    /// limits the rear wheel's angular velocity while driving, and speedcol is added to it on every
    /// physics step.
    /// </summary>
    public float speedmax; //Скорость колеса (лог.??)

    /// <summary>
    /// st1..st4 must rise in order. Example with st1=2 and st2=5: a frame speed of 3 fails the
    /// first range and matches [st1, st2), so pair 2 is used.
    /// </summary>
    public float st1;
    public float speedmax1; //Скорость колеса (лог.??)
    public float speedcol1; //Скорость колеса (лог.??)

    public float st2;
    public float speedmax2; //Скорость колеса (лог.??)
    public float speedcol2; //Скорость колеса (лог.??)

    public float st3;
    public float speedmax3; //Скорость колеса (лог.??)
    public float speedcol3; //Скорость колеса (лог.??)

    public float st4;
    public float speedmax4; //Скорость колеса (лог.??)
    public float speedcol4; //Скорость колеса (лог.??)


    public GameObject zve, coleso_zad, coleso_per, ped1, ped2, backpack;
    public GameObject hag, ruk, rama;
    [Header("Персонаж")]
    public Vector2 hodhel;
    public float povhel;
    public float speedhag;
    public float speedruk;
    public GameObject com;
    public Vector2 pod;
    int flip;

    public AudioSource gas_audio, stop_audio, wind_audio, standart_audio, udar_audio;
    /// <summary>
    /// Read from tors_a in Start. Index 0 is treated as the left lean spring and index 1 as the
    /// right, so tors_a needs at least two SpringJoint2D components.
    /// </summary>
    SpringJoint2D[] sj;
    public GameObject arm_ra, arm_la, arm_rd, arm_ld, leg_ra, leg_la, leg_rc, leg_lc, tors_a;

    //rama RigidBody2D
    public float torq = 0; //реактивный момент наклона
    public float ramanacl = 0; //скорость наклона рамы
    public float rama_nacl_max;
    public float rama_sdvig;
    public float jump;
    [Header("Ходьба")]
    //Сила руля ходьба
    public float SilaNog;
    public int HagNog = 0;
    public float speed_naklon; //Скорость наклона стоек вилки
    public float speed_naklon_hel;

    //<<----- Положение коннектов ----->>
    public Vector2 sj_l_new; //Положение коннекта левой стойки
    public Vector2 sj_r_new;
    /// <summary>
    /// The connected anchors captured in Start. FixedUpdate walks each anchor back toward these
    /// values once its lean key is released.
    /// </summary>
    private Vector2 sj_l_def,sj_r_def;
    //Положение отрыва (избегаем бага HingeJoint2D)
    public Vector2 sj2jimp;

    //ПРУЖИНЫ
    public Vector2 spring_new;
    //<<--------------------------------->>

    //Буквенные "клавиши"
    private string left_b;
    private string right_b;
    private string up_b;
    private string down_b;
    private string jump_b;
    private string shift_b;
    private string brake_b;

    //"Нажатые" клавиши
    private bool Left_key = false;
    private bool Right_key = false;
    private bool Up_key = false;
    private bool Down_key = false;
    private bool Shift_key = false;
    private bool Brake_key = false;

    //остальное
    HingeJoint2D hinge;
    JointMotor2D motor;
    HingeJoint2D zad_hinge;
    JointMotor2D zad_motor;

    // Запись коннектов
    Dictionary<string, SpringJoint2D> j = new Dictionary<string, SpringJoint2D>();
    string[] add_physic = {"arm_r_c", "arm_l_c", "leg_r_c", "leg_l_c"};
    public SpringJoint2D[] joint;
    /// <summary>
    /// Run from the component's inspector context menu. It fills joint by looking up each
    /// add_physic name in the scene, and each name must match an active object that carries a
    /// SpringJoint2D.
    /// </summary>
    [ContextMenu("Добавить объекты :)")] //Название объекта в меню ContextMenu
    void AddObj()
    {
        joint = new SpringJoint2D[add_physic.Length];
        for (int i = 0; i < add_physic.Length; i++)
        {
            GameObject obj_sj = GameObject.Find(add_physic[i]);
            joint[i] = obj_sj.GetComponent<SpringJoint2D>();
        }
    }
    /// <summary>
    /// Each Set_* method acts only when GB.PLAYER is 0. It appends n to a fixed Resources path. If
    /// nothing loads there, the "as Sprite" cast yields null and the renderer is left with no
    /// sprite.
    /// </summary>
    public void Set_rama(int n)
    {
        if (GB.PLAYER == 0)
        {
            rama.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/player1/bike1/frame" + n, typeof(Sprite)) as Sprite;
        }
    }
    public void Set_wheel(int n)
    {
        if (GB.PLAYER == 0)
        {
            coleso_per.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/player1/bike1/wheel" + n, typeof(Sprite)) as Sprite;
            coleso_zad.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/player1/bike1/wheel" + n, typeof(Sprite)) as Sprite;
        }
    }
    public void Set_sprocket(int n)
    {
        if (GB.PLAYER == 0)
        {
            zve.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/player1/bike1/sprocket" + n, typeof(Sprite)) as Sprite;
        }
    }
    public void Set_pedals(int n)
    {
        if (GB.PLAYER == 0)
        {
            ped1.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/player1/bike1/pedals" + n, typeof(Sprite)) as Sprite;
            ped2.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/player1/bike1/pedals" + n, typeof(Sprite)) as Sprite;
        }
    }
    /// <summary>
    /// Only accessory 1 is handled; any other n does nothing.
    /// </summary>
    public void Set_accessory(int n)
    {
        if (GB.PLAYER == 0 && n == 1)
        {
            backpack.SetActive(true);
        }
    }
    public void Set_accessory_false(int n)
    {
        if (GB.PLAYER == 0 && n == 1)
        {
            backpack.SetActive(false);
        }
    }
    /// <summary>
    /// Reads saved part choices, defaulting parts to 1 and the accessory flag to 0, and copies
    /// p1_skin into GB.frame.
    /// </summary>
    public void LoadCustamize()
    {
        if (GB.PLAYER == 0)
        {
            Set_rama(PlayerPrefs.GetInt("p1_frame", 1));
            Set_wheel(PlayerPrefs.GetInt("p1_wheel", 1));
            Set_sprocket(PlayerPrefs.GetInt("p1_sprocket", 1));
            Set_pedals(PlayerPrefs.GetInt("p1_pedals", 1));
            if (PlayerPrefs.GetInt("p1_accessory1", 0) == 1)
            {
                Set_accessory(1);
            }
            else
            {
                Set_accessory_false(1);
            }
            GB.frame = PlayerPrefs.GetInt("p1_skin", 0);
        }
    }
    //Запись коннектов
    private void Start()
    {
        // joint must be filled, in the inspector or by AddObj, before play. Dictionary.Add throws
        // if two joints share a GameObject name.
        foreach (SpringJoint2D item in joint)
        {
            j.Add(item.name, item);
        }

        // centram is local to the frame body, and the com object is moved onto it as a visible
        // marker.
        rama.GetComponent<Rigidbody2D>().centerOfMass = centram;
        com.transform.localPosition = new Vector3(rama.GetComponent<Rigidbody2D>().centerOfMass.x, rama.GetComponent<Rigidbody2D>().centerOfMass.y, 0);

        LoadCustamize();

        // JointMotor2D is a struct, so motor and zad_motor are copies. Every later change must be
        // assigned back to the hinge's motor property to take effect.
        hinge = zve.GetComponent<HingeJoint2D>();
        motor = hinge.motor;

        zad_hinge = coleso_zad.GetComponent<HingeJoint2D>();
        zad_motor = zad_hinge.motor;

        sj = tors_a.GetComponents<SpringJoint2D>();

        if (GB.sound_off == 0)
        {
            gas_audio.Play();
            wind_audio.Play();
        }
        sj_l_def = sj[0].connectedAnchor;
        sj_r_def = sj[1].connectedAnchor;

        // Both players share left shift and space for the shift and brake keys.
        if (Player == 1)
        {
            left_b = "left";
            right_b = "right";
            up_b = "up";
            down_b = "down";
            shift_b = "left shift";
            brake_b = "space";
        }
        if (Player == 2)
        {
            left_b = "a";
            right_b = "d";
            up_b = "w";
            down_b = "s";
            shift_b = "left shift";
            brake_b = "space";
        }

    // Marks every virtual button released so no input reads as held on the first frame.
    CrossPlatformInputManager.SetButtonUp(left_b);
        CrossPlatformInputManager.SetButtonUp(right_b);
        CrossPlatformInputManager.SetButtonUp(up_b);
        CrossPlatformInputManager.SetButtonUp(down_b);
        CrossPlatformInputManager.SetButtonUp(shift_b);
        CrossPlatformInputManager.SetButtonUp(brake_b);
    }
    //~Запись коннектов
    public void blood_sound()
    {
        if (GB.sound_off == 0)
        {
            // Random.Range with ints excludes the upper bound, so this picks index 0..7 and
            // blood_audio needs at least 8 clips. There is a 1-in-6 chance (a roll of 3 in 0..5)
            // of also playing one of 15 hit_max clips while alive.
            standart_audio.PlayOneShot(blood_audio[Random.Range(0, 8)], 1.0f);
            if (Random.Range(0, 6) == 3 & GB.dead == false)
            {
                standart_audio.PlayOneShot(hit_max[Random.Range(0, 15)], 0.1f);
            }
        }
    }
    public void hit_bmx_sound(float gr)
    {
        if (GB.sound_off == 0)
        {
            // Picks index 0..4, so hit_bmx_audio needs at least 5 clips.
            standart_audio.PlayOneShot(hit_bmx_audio[Random.Range(0, 5)], gr);
        }
    }
    public void hit_wheel_sound(float gr)
    {
        if (GB.sound_off == 0)
        {
            // The pitch is randomized on every hit and the clip plays at half the given volume.
            udar_audio.pitch = Random.Range(0.5f, 1.5f);
            udar_audio.PlayOneShot(hit_bmx_audio[Random.Range(0, 5)], gr / 2);
        }
    }
    public AudioClip[] blood_audio,hit_max,hit_bmx_audio,bmx_wheel_audio;
    public GameObject centr;
    /// <summary>
    /// Set when a jump starts and cleared by Jumpsbr, so a held or repeated key cannot stack
    /// impulses.
    /// </summary>
    bool jump_beg;
    public void Jumpsbr()
    {
        jump_beg = false;
    }
    public void JumpF()
    {

        // Needs either wheel's ground flag and no jump in progress. The impulse is applied at the
        // frame's own position, so it adds no spin.
        if ((coliss_jump.isGrounded | coliss_jump_zad.isGrounded_zad) & jump_beg == false)
        {
            jump_beg = true;
            if (!GB.pause_start)
            {
                Time.timeScale = 1f;
                GB.pause_start = true;
            }
            {
                rama.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(0, jump), rama.transform.position, ForceMode2D.Impulse);
                // Invoke runs on scaled time, so the 0.3 s lockout stretches if timeScale is
                // lowered.
                Invoke("Jumpsbr", 0.3f);
            }

        }
    }
    void FlipF()
    {
        print("rotate" + flip);
        // Negating the x scale mirrors the frame and everything under it. FlipHinge is then sent
        // to every component on this GameObject.
        rama.transform.localScale = new Vector3(rama.transform.localScale.x * -1.0f, rama.transform.localScale.y, rama.transform.localScale.z);
        SendMessage("FlipHinge");
    }
    float vr_ped = 0;
    int trz = 0;
    float sila_jmp = 8f;
    int mn = 1;
    void Update()
    {
        // Silences the looping sounds while time is effectively stopped. FixedUpdate sets them
        // again once physics runs.
        if (Time.timeScale < 0.01)
        {
            wind_audio.volume = 0;
            gas_audio.volume = 0;
        }
        // Dead, menu open or finished: all key flags are cleared so FixedUpdate applies no
        // control.
        if (GB.dead == true | GameUI.MenuOpen| FinishCollision.fin)
        {
            Left_key = false;
            Right_key = false;
            Up_key = false;
            Down_key = false;
            Brake_key = false;
            Shift_key = false;
        }
        else if (!GB.Control)
        {
            // A key counts as held if the keyboard key or the virtual button of the same name is
            // down.
            Left_key = Input.GetKey(left_b) | CrossPlatformInputManager.GetButton(left_b);
            Right_key = Input.GetKey(right_b) | CrossPlatformInputManager.GetButton(right_b);
            Up_key = Input.GetKey(up_b) | CrossPlatformInputManager.GetButton(up_b);
            Down_key = Input.GetKey(down_b) | CrossPlatformInputManager.GetButton(down_b);
            Brake_key = Input.GetKey(brake_b) | CrossPlatformInputManager.GetButton(brake_b);
            Shift_key = Input.GetKey(shift_b) | CrossPlatformInputManager.GetButton(shift_b);

            float h = CrossPlatformInputManager.GetAxis("H");
            float v = CrossPlatformInputManager.GetAxis("V");

            // The H/V axis mapping is all inside this join.upal block. There a direction is held
            // when its axis passes ±0.5. Otherwise it is cleared unless the keyboard key is down,
            // so a virtual button alone no longer holds it.
            if (join.upal)
            {
                if (h > 0.5f)
                {
                    Right_key = true;
                }
                else
                if (!Input.GetKey(right_b))
                {
                    Right_key = false;
                }

            if (h < -0.5f)
            {
                Left_key = true;
            }
            else
            if (!Input.GetKey(left_b))
            {
                Left_key = false;
            }

            if (v > 0.5f)
            {
                Up_key = true;
            }
            else
            if (!Input.GetKey(up_b))
            {
                Up_key = false;
            }


            if (v < -0.5f)
            {
                Down_key = true;
            }
            else
            if (!Input.GetKey(down_b))
            {
                Down_key = false;
            }
        }

    }
        // The first held key ends the start pause: timeScale goes from 0 to 1 and GB.pause_start
        // stops this from repeating.
        if (GB.pause_start == false & (Left_key| Right_key | Up_key | Down_key | Shift_key | Brake_key))
        {
            if (Time.timeScale == 0.0f)
                Time.timeScale = 1f;
            GB.pause_start = true;
        }
        //Прыжок
        if ((Input.GetKeyDown(brake_b) | CrossPlatformInputManager.GetButtonDown(brake_b)) & GB.Control == false & !GameUI.MenuOpen
            & FinishCollision.fin == false & Time.timeScale > 0 & join.upal == false & GB.dead == false && zad_hinge != null && GB.PLAYER == 0) {
            JumpF();
        }

    }
    public void hod_false()
    {
        // Releases body control the same way FixedUpdate does when keys are let go. The leg
        // springs stay on if Left or Right is still held. Each j[...] check uses Unity's
        // object-to-bool test, which fails for destroyed joints.
        HingeJoint2D[] hd1 = arm_rd.GetComponents<HingeJoint2D>();
        hd1[1].enabled = true;
        HingeJoint2D[] hd2 = arm_ld.GetComponents<HingeJoint2D>();
        hd2[1].enabled = true;

        HingeJoint2D hag_hinge = hag.GetComponent<HingeJoint2D>();
        JointMotor2D hag_motor = hag_hinge.motor;
        hag_hinge.useMotor = false;

        tors_a.GetComponent<ConstantForce2D>().force = new Vector2(0f, 0f);

        if (j["leg_r_c"] & Left_key == false & Right_key == false) {
            j["leg_r_c"].enabled = false;
        }
        if (j["leg_l_c"] & Left_key == false & Right_key == false) {
            j["leg_l_c"].enabled = false;
        }
        tors_a.GetComponent<ConstantForce2D>().torque = 0;
        bone.GetComponent<ConstantForce2D>().torque = 0;
        // Only the second hinge on bone carries the body-rotation motor, so the length check
        // guards the [1] index.
        if (bone.GetComponents<HingeJoint2D>().Length > 1)
        {
            JointMotor2D tors_motor = bone.GetComponents<HingeJoint2D>()[1].motor;
            tors_motor.motorSpeed = 0;
            bone.GetComponents<HingeJoint2D>()[1].motor = tors_motor;
            bone.GetComponents<HingeJoint2D>()[1].useMotor = false;
        }

        HingeJoint2D ruk_hinge = ruk.GetComponent<HingeJoint2D>();
        JointMotor2D ruk_motor = ruk_hinge.motor;
        ruk_hinge.useMotor = false;

        if (j["arm_r_c"])
        {
            j["arm_r_c"].enabled = false;
        }
        if (j["arm_l_c"])
        {
            j["arm_l_c"].enabled = false;
        }
    }
    /// <summary>
    /// torm_raz/torm_raz_per record whether the wheel angle for the current brake press has been
    /// captured. torm_rot/torm_rot_per hold those captured angles.
    /// </summary>
    bool torm_raz = false, torm_raz_per = false;
    float torm_rot, torm_rot_per;
    float sila_rot;
    int hag_n = 0;
    int n_szel = 0;
    /// <summary>
    /// Set when GB.Gaz is 1 for GB.PLAYER 0, and this class never sets it back to false. Once set,
    /// braking also works for player 0.
    /// </summary>
    bool cam_br=false;
    void FixedUpdate()
    {
        //Movement main
        bool li = true;

        float vel = coleso_zad.GetComponent<Rigidbody2D>().velocity.magnitude;
        float vel_tors = tors_a.GetComponent<Rigidbody2D>().velocity.magnitude;
        // Volume rises with the fifth power of body speed. At 10 units/s it is 1e5*1e-7 = 0.01
        // with pitch 0.71, and at 25 it is about 0.98.
        wind_audio.volume = Mathf.Pow(vel_tors, 5) * 0.0001f / 1000;
        wind_audio.pitch = 0.7f + wind_audio.volume;
        // Either wheel's contact flag enables the sound. At a rear wheel speed of 8 the volume is
        // 0.5 and pitch 0.75, doubled to 1.5 while mn is 2 during braking.
        if (colission.isColl == 1 | colission_zad.isColl == 1)
        {
            gas_audio.volume = vel / 16f;
            gas_audio.pitch = (1 + gas_audio.volume) * 0.5f * mn;
        }
        else
        {
            gas_audio.pitch = 0;
            gas_audio.volume = 0;
        }

        // eulerAngles.z is in 0..360, so GB.rot_gr is 0 in the bands below 160 or above 340 and 1
        // between them.
        if (bone.transform.rotation.eulerAngles.z < 160f | bone.transform.rotation.eulerAngles.z > 340f)
        {
            GB.rot_gr = 0;
        }
        else
        {
            GB.rot_gr = 1;
        }

        // Each physics step moves the left anchor by (-speed_naklon, -speed_naklon/2) while its x
        // is still at or right of sj_l_new.x. It can therefore overshoot the limit by one step.
        if (Left_key & join.upal == false & Time.timeScale > 0f & GB.dead == false) {
            if (sj[0].connectedAnchor.x >= sj_l_new.x) {
                sj[0].connectedAnchor = sj[0].connectedAnchor - new Vector2(speed_naklon, speed_naklon * 0.5f);
            }

            // Setting angularVelocity directly replaces the frame's spin each step rather than
            // adding torque. sila_rot climbs by 2 up to rama_nacl_max.
            rama.GetComponent<Rigidbody2D>().angularVelocity = ramanacl;
            sila_rot += 2;
            if (sila_rot > rama_nacl_max) sila_rot = rama_nacl_max;
        }
        if (Right_key & join.upal == false & Time.timeScale > 0f & GB.dead == false) {
            if (sj[1].connectedAnchor.x <= sj_r_new.x) {
                sj[1].connectedAnchor = sj[1].connectedAnchor + new Vector2(speed_naklon, - speed_naklon * 0.5f);
            }
            rama.GetComponent<Rigidbody2D>().angularVelocity = -ramanacl;
            sila_rot += 2;
            if (sila_rot > rama_nacl_max) sila_rot = rama_nacl_max;
        }
        // On release the anchor steps back by the same amount until it passes its default x. This
        // is not gated on timeScale or death.
        if (Left_key == false & join.upal == false) {
            if (sj[0].connectedAnchor.x <= sj_l_def.x) {
                sj[0].connectedAnchor = sj[0].connectedAnchor + new Vector2(speed_naklon, speed_naklon * 0.5f);
            }
        }
        if (Right_key == false & join.upal == false) {
            if (sj[1].connectedAnchor.x >= sj_r_def.x) {
                sj[1].connectedAnchor = sj[1].connectedAnchor - new Vector2(speed_naklon, -speed_naklon*0.5f);
            }
        }

        //Машинка газует
        vel_speed = Mathf.Abs(rama.GetComponent<Rigidbody2D>().velocity.x);
        // Speeds of exactly 0 or at least st4 match no range, so speedmax and speedcol keep the
        // last pair chosen.
        if (vel_speed > 0 & vel_speed < st1)
        {
            speedmax = speedmax1;
            speedcol = speedcol1;
        }
        if (vel_speed >= st1 & vel_speed < st2)
        {
            speedmax = speedmax2;
            speedcol = speedcol2;
        }
        if (vel_speed >= st2 & vel_speed < st3)
        {
            speedmax = speedmax3;
            speedcol = speedcol3;
        }
        if (vel_speed >= st3 & vel_speed < st4)
        {
            speedmax = speedmax4;
            speedcol = speedcol4;
        }
        // GB.Gaz of 1 forces the brake flag on every step, overriding the key read in Update.
        if (GB.Gaz == 1)
        {
            Brake_key = true;
            if (GB.PLAYER == 0)
            {
                cam_br = true;
            }
        }
        // GB.Gaz above 1 forces driving and unpauses. It overrides the speed table: Gaz 3 gives
        // speedmax 300+30 = 330 and speedcol 200.
        if (GB.Gaz > 1)
        {
            Up_key = true;
            Time.timeScale = 1f;
            GB.pause_start = true;
            speedmax = 300+GB.Gaz*10;
            speedcol = 200;
            Brake_key = false;
        }

        if (Up_key & Time.timeScale > 0f & join.upal == false & GB.dead == false) {
            // The crank speed follows the rear wheel (angular velocity / speed) only while that
            // wheel spins slower than SpeedPed. Faster than that, vr_ped keeps its last value,
            // which caps the crank.
            if (Mathf.Abs(coleso_zad.GetComponent<Rigidbody2D>().angularVelocity) < SpeedPed) {
                vr_ped = Mathf.Abs(coleso_zad.GetComponent<Rigidbody2D>().angularVelocity / speed);
            }

            motor.motorSpeed = vr_ped;
            hinge.motor = motor;
        }

        // Driving pushes the rear wheel toward negative angular velocity. Any positive spin on
        // either wheel is zeroed first, then speedcol is subtracted. Example: speedmax 300,
        // speedcol 20, -290 passes the check and becomes -310, so the cap can be overshot by one
        // step.
        if (Up_key & coleso_zad.GetComponent<Rigidbody2D>().angularVelocity > -speedmax & Time.timeScale > 0f & join.upal == false & GB.dead == false & zad_hinge != null)
        {
            if (coleso_zad.GetComponent<Rigidbody2D>().angularVelocity > 0) coleso_zad.GetComponent<Rigidbody2D>().angularVelocity = 0;
            if (coleso_per.GetComponent<Rigidbody2D>().angularVelocity > 0) coleso_per.GetComponent<Rigidbody2D>().angularVelocity = 0;

            coleso_zad.GetComponent<Rigidbody2D>().angularVelocity = coleso_zad.GetComponent<Rigidbody2D>().angularVelocity - speedcol;
            SendMessage("post_nog");
        }

        HingeJoint2D hag_hinge = hag.GetComponent<HingeJoint2D>();
        JointMotor2D hag_motor = hag_hinge.motor;
        if (Down_key & Time.timeScale > 0f & join.upal == false & GB.dead == false) {
            if (Mathf.Abs(coleso_zad.GetComponent<Rigidbody2D>().angularVelocity) < SpeedPed) {
                vr_ped = Mathf.Abs(coleso_zad.GetComponent<Rigidbody2D>().angularVelocity / speed);
            }

            motor.motorSpeed = -vr_ped;
            hinge.motor = motor;
        }
        // The reverse mirror: the check is angVel < speedmax, negative spin is zeroed and only
        // half of speedcol is added each step.
        if (Down_key & -coleso_zad.GetComponent<Rigidbody2D>().angularVelocity > -speedmax & Time.timeScale > 0f & join.upal == false & GB.dead == false & zad_hinge != null)
        {
            if (coleso_zad.GetComponent<Rigidbody2D>().angularVelocity < 0) coleso_zad.GetComponent<Rigidbody2D>().angularVelocity = 0;
            if (coleso_per.GetComponent<Rigidbody2D>().angularVelocity < 0) coleso_per.GetComponent<Rigidbody2D>().angularVelocity = 0;

            coleso_zad.GetComponent<Rigidbody2D>().angularVelocity = coleso_zad.GetComponent<Rigidbody2D>().angularVelocity + speedcol * 0.5f;
        }
        a_vel = coleso_zad.GetComponent<Rigidbody2D>().angularVelocity;
        // Braking acts only for GB.PLAYER other than 0, or once cam_br is set. Player 0's brake
        // key otherwise only jumps, in Update.
        if (Brake_key & Time.timeScale > 0f & join.upal == false & GB.dead == false & zad_hinge != null)    //Если кнопка нажата
        {
            if (GB.PLAYER != 0)
            {
                if (torm_raz_per == false)
                {
                    // The angle is captured once per press. MoveRotation then holds each wheel at
                    // that angle every step while its angular velocity is zeroed, locking the
                    // wheels.
                    torm_rot_per = coleso_per.transform.localEulerAngles.z;
                    torm_raz_per = true;
                }
                coleso_per.GetComponent<Rigidbody2D>().MoveRotation(torm_rot_per);
                if (torm_raz == false)
                {
                    torm_rot = coleso_zad.transform.localEulerAngles.z;
                    torm_raz = true;
                }
                coleso_zad.GetComponent<Rigidbody2D>().MoveRotation(torm_rot);

                coleso_zad.GetComponent<Rigidbody2D>().angularVelocity = 0; //Тормоз
                coleso_per.GetComponent<Rigidbody2D>().angularVelocity = 0; //Тормоз

                // trz makes the stop-sound setup run once per press. mn 2 doubles the gas pitch
                // until release.
                if (trz == 0 && GB.sound_off == 0)
                {
                    stop_audio.volume = vel / 20f;
                    stop_audio.pitch = (1 + gas_audio.volume) * 0.5f;
                    trz = 1;
                    mn = 2;
                }
            }

            if (cam_br)
            {
                if (torm_raz_per == false)
                {
                    torm_rot_per = coleso_per.transform.localEulerAngles.z;
                    torm_raz_per = true;
                }
                coleso_per.GetComponent<Rigidbody2D>().MoveRotation(torm_rot_per);
                if (torm_raz == false)
                {
                    torm_rot = coleso_zad.transform.localEulerAngles.z;
                    torm_raz = true;
                }
                coleso_zad.GetComponent<Rigidbody2D>().MoveRotation(torm_rot);

                coleso_zad.GetComponent<Rigidbody2D>().angularVelocity = 0; //Тормоз
                coleso_per.GetComponent<Rigidbody2D>().angularVelocity = 0; //Тормоз

                if (trz == 0 && GB.sound_off == 0)
                {
                    stop_audio.volume = vel / 20f;
                    stop_audio.pitch = (1 + gas_audio.volume) * 0.5f;
                    trz = 1;
                    mn = 2;
                }
            }
        }

        // Release clears the capture flags so the next press locks the wheels at their new angles.
        // It also restores the cached rear motor with its motor disabled.
        if (Brake_key == false & Time.timeScale > 0f & join.upal == false & zad_hinge != null)
        {
            if (GB.PLAYER != 0)
            {
                trz = 0;
                mn = 1;

                coleso_zad.GetComponent<Rigidbody2D>().AddTorque(0);
                zad_hinge.motor = zad_motor;
                zad_hinge.useMotor = false;
                torm_raz = false;
                torm_raz_per = false;
            }

            if (cam_br)
            {
                trz = 0;
                mn = 1;

                coleso_zad.GetComponent<Rigidbody2D>().AddTorque(0);
                zad_hinge.motor = zad_motor;
                zad_hinge.useMotor = false;
                torm_raz = false;
                torm_raz_per = false;
            }
        }
        // With no drive key held, the crank motor slows by 70 per step and stops at 0: 150 becomes
        // 80, then 10, then 0. A negative speed left by Down is zeroed on the first step.
        if (!Up_key & !Down_key & Time.timeScale > 0f)
        {
            motor.motorSpeed -= 70f;
            hinge.motor = motor;
            if (motor.motorSpeed < 0)
            {
                motor.motorSpeed = 0;
                hinge.motor = motor;
            }
        }


        // The li comparisons test join.upal == true, which is the body-control mode used below.
        if (join.upal == li & GB.dead == false) {
            hag.SetActive(true);
            ruk.SetActive(true);
        }

        HingeJoint2D ruk_hinge = ruk.GetComponent<HingeJoint2D>();
        JointMotor2D ruk_motor = ruk_hinge.motor;
        if(Left_key & join.upal == li & GB.dead == false) {

            if (tors_a.GetComponent<HingeJoint2D>().enabled)
            {
                // The rotation motor only runs while bone's angle is below 200 or above 340.
                // Outside that band it is switched off even with the key held.
                if (bone.transform.rotation.eulerAngles.z < 200f | bone.transform.rotation.eulerAngles.z > 340f)
                {
                    JointMotor2D tors_motor = bone.GetComponents<HingeJoint2D>()[1].motor;
                    tors_motor.motorSpeed = -SilaNog;
                    bone.GetComponents<HingeJoint2D>()[1].motor = tors_motor;
                    bone.GetComponents<HingeJoint2D>()[1].useMotor = true;
                }
                else
                {
                    JointMotor2D tors_motor = bone.GetComponents<HingeJoint2D>()[1].motor;
                    tors_motor.motorSpeed = 0;
                    bone.GetComponents<HingeJoint2D>()[1].motor = tors_motor;
                    bone.GetComponents<HingeJoint2D>()[1].useMotor = false;
                }
            }

            ruk_hinge.useMotor = true;
            // Arm swing speed mixes both settings. With speedruk 100 and speedhag 40 it is ±120.
            ruk_motor.motorSpeed = -(speedruk + speedhag * 0.5f);
            ruk_hinge.motor = ruk_motor;

            if (arm_ra.GetComponent<HingeJoint2D>().enabled & j["arm_r_c"])
            {
                j["arm_r_c"].enabled = true;
            }
            if (arm_la.GetComponent<HingeJoint2D>().enabled & j["arm_l_c"])
            {
                j["arm_l_c"].enabled = true;
            }
        }
        if (Right_key & join.upal == li & GB.dead == false) {


            if (tors_a.GetComponent<HingeJoint2D>().enabled)
            {
                if (bone.transform.rotation.eulerAngles.z < 200f | bone.transform.rotation.eulerAngles.z > 340f)
                {

                    JointMotor2D tors_motor = bone.GetComponents<HingeJoint2D>()[1].motor;
                    tors_motor.motorSpeed = SilaNog;
                    bone.GetComponents<HingeJoint2D>()[1].motor = tors_motor;
                    bone.GetComponents<HingeJoint2D>()[1].useMotor = true;
                }
                else
                {
                    JointMotor2D tors_motor = bone.GetComponents<HingeJoint2D>()[1].motor;
                    tors_motor.motorSpeed = 0;
                    bone.GetComponents<HingeJoint2D>()[1].motor = tors_motor;
                    bone.GetComponents<HingeJoint2D>()[1].useMotor = false;
                }
            }

            ruk_hinge.useMotor = true;
            ruk_motor.motorSpeed = speedruk + speedhag * 0.5f;
            ruk_hinge.motor = ruk_motor;


            if (arm_ra.GetComponent<HingeJoint2D>().enabled & j["arm_r_c"])
            {
                j["arm_r_c"].enabled = true;
            }
            if (arm_la.GetComponent<HingeJoint2D>().enabled & j["arm_l_c"])
            {
                j["arm_l_c"].enabled = true;
            }
        }

        if (Up_key & join.upal == li & GB.dead == false) {

            // Walking needs the right leg hinge and the torso hinge both enabled. The spring
            // anchor (1,0) versus (-1,0) selects the step direction.
            if (leg_ra.GetComponent<HingeJoint2D>().enabled == li & tors_a.GetComponent<HingeJoint2D>().enabled == li) {
                hag_hinge.useMotor = true;
                hag_motor.motorSpeed = speedhag;
                hag_hinge.motor = hag_motor;

                // The push applies below a GB.distance_tors of 1.3 and is cleared above it. At
                // exactly 1.3 the previous force is left in place.
                if (GB.distance_tors < 1.3f) tors_a.GetComponent<ConstantForce2D>().force = new Vector2(hodhel.x, hodhel.y);

                if (GB.distance_tors > 1.3f) tors_a.GetComponent<ConstantForce2D>().force = new Vector2(0f, 0f);

                if (j["leg_r_c"])
                {
                    j["leg_r_c"].anchor = new Vector2(1, 0);
                    j["leg_r_c"].enabled = true;
                }
            }

            if (leg_la.GetComponent<HingeJoint2D>().enabled == li & tors_a.GetComponent<HingeJoint2D>().enabled == li & j["leg_l_c"]) {
                j["leg_l_c"].anchor = new Vector2(1f, 0);
                j["leg_l_c"].enabled = true;
            }
        }
        if (Down_key & join.upal == li & GB.dead == false) {

            if (leg_ra.GetComponent<HingeJoint2D>().enabled == li & tors_a.GetComponent<HingeJoint2D>().enabled == li)
            {
                hag_hinge.useMotor = true;
                hag_motor.motorSpeed = -speedhag;
                hag_hinge.motor = hag_motor;
                // Backward walking mirrors only the x of hodhel and has no distance check.
                tors_a.GetComponent<ConstantForce2D>().force = new Vector2(-hodhel.x, hodhel.y);
                if (j["leg_r_c"])
                {
                    j["leg_r_c"].anchor = new Vector2(-1, 0);
                    j["leg_r_c"].enabled = true;
                }
            }

            if (leg_la.GetComponent<HingeJoint2D>().enabled == li & tors_a.GetComponent<HingeJoint2D>().enabled == li & j["leg_l_c"]) {
                j["leg_l_c"].anchor = new Vector2(-1, 0);
                j["leg_l_c"].enabled = true;
            }
        }

    // Runs in both modes. The leg springs stay enabled while Left or Right is held, because the
    // arm logic above still uses them.
    if (!Up_key & !Down_key)
        {
            hag_hinge.useMotor = false;
            tors_a.GetComponent<ConstantForce2D>().force = new Vector2(0f, 0f);

            if (j["leg_r_c"] & Left_key == false & Right_key == false)
            {
                j["leg_r_c"].enabled = false;
            }
            if (j["leg_l_c"] & Left_key == false & Right_key == false) {
                j["leg_l_c"].enabled = false;
            }

        }
        // Holding shift in body mode enables the second hinge on each lower arm and sends
        // UpalScreen_off. Releasing shift disables those hinges again. Both need join.tors false
        // and at least two hinges per arm.
        if (Shift_key == li & join.upal == li & join.tors == false & GB.dead == false) {
            HingeJoint2D[] hd1 = arm_rd.GetComponents<HingeJoint2D>();
            hd1[1].enabled = true;
            HingeJoint2D[] hd2 = arm_ld.GetComponents<HingeJoint2D>();
            hd2[1].enabled = true;

            SendMessage("UpalScreen_off");
        }

        if (Shift_key == false & join.upal == li & join.tors == false & GB.dead == false) {
            HingeJoint2D[] hd1 = arm_rd.GetComponents<HingeJoint2D>();
            hd1[1].enabled = false;
            HingeJoint2D[] hd2 = arm_ld.GetComponents<HingeJoint2D>();
            hd2[1].enabled = false;
        }

        // With no side key held, all body rotation torque and motors stop, the arm springs are
        // disabled and the arm motor is released.
        if (Right_key == false & Left_key == false) {

            tors_a.GetComponent<ConstantForce2D>().torque = 0;
            bone.GetComponent<ConstantForce2D>().torque = 0;
            if (bone.GetComponents<HingeJoint2D>().Length > 1)
            {
                JointMotor2D tors_motor = bone.GetComponents<HingeJoint2D>()[1].motor;
                tors_motor.motorSpeed = 0;
                bone.GetComponents<HingeJoint2D>()[1].motor = tors_motor;
                bone.GetComponents<HingeJoint2D>()[1].useMotor = false;
            }

            if (j["arm_r_c"])
            {
                j["arm_r_c"].enabled = false;
            }
            if (j["arm_l_c"])
            {
                j["arm_l_c"].enabled = false;
            }

            ruk_hinge.useMotor = false;
        }
        // With no direction key held at all, the arm springs are disabled once more.
        if (Right_key == false & Left_key == false & Up_key == false & Down_key == false) {

            if (j["arm_r_c"])
            {
                j["arm_r_c"].enabled = false;
            }
            if (j["arm_l_c"])
            {
                j["arm_l_c"].enabled = false;
            }
        }

    }

}
