/*
 * Saves and loads an editor level and drives part of the editor toolbar. Save flattens every
 * RageSpline under the Objects and Special roots into the SaveJSON lists, adds player, bike,
 * finish, camera and scene settings, then turns it into JSON, UTF-8 bytes and LZMA data written to
 * persistentDataPath/levels/ under GB.LevelName. Load reverses that pipeline and rebuilds the
 * scene one of two ways, chosen by GBgame.load_level. Awake either prepares an empty level or
 * calls Load. GetId and GetTrigger hand out the lowest unused positive number. The mission setters
 * index SaveJSON.m by GB.index_m, so list order must match mission UI order.
 */
using System;
using Cinemachine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public partial class Draw_my : MonoBehaviour
{
	public Text text_tool;
	public GameObject Pogoda;
	public ParticleSystemRenderer Star;
	public GameObject line_add;
	public GameObject Objects;
	public GameObject CopyObj;
	public GameObject Special;
	public Camera MainCamera;

	public GameObject MenuObject;
	public GameObject MenuDraw;
	public GameObject MenuObj;
	public GameObject Missions;
	public GameObject MenuAddObj;
	public GameObject MenuAddSwitch;
	public GameObject Text_MISSION_button;
	public Light PointLight;
	public Button[] PauseButtons;
	public GameObject PauseMenu;
	public GameObject PauseMenuFon;
	int select_pause_menu;
	public AudioSource source;
	public AudioClip swype_audio;
	public GameObject MenuCopy;
	public Button[] MenuButtons;
	public Image str_image; // buttons stroke
	public Image str_image_switch; // buttons stroke
	public Image str_image_mov; // buttons stroke
	public Image ColorButton; // buttons color
	public Image ColorButtonStroke; // buttons color
	public GameObject SelectLayer;

	Dictionary<string, Button> b = new Dictionary<string, Button>();
	
	public Slider DEPTH;
	Text[] text_DEPTH;
	public Slider ORDER;
	Text[] text_ORDER;

	int sav_order = -2000;
	bool isSelecting = false; // выделенны ли объекты
	public List<Vector3> pointsList;
	public LineRenderer line, lineDraw;
	public CanvasGroup CanvasGroupMission;
	Ray ray;
	RaycastHit hit;
	float distance_st, hypotenuse, hypotenuse2;
	private Vector3 sav_scale;
	float baseAngle;
	int fingersCount;
	public static Vector3 mousePos;
	public static Vector3 mousePos_no_grid;
	bool draw_line;
	public Camera inputCamera;
	public int Draw = 0;
	public int CreateObj = 0;
	public int EditPoint = 0;
	public int count = 0;
	int drag = 0;
	public GameObject boxColliderObj;
	public PolygonCollider2D Collider2D;
	public MeshFilter mfil;
	float posX, posY; // передвижение объекта
	public Vector3 pos_move; // передвижение объекта
	public Material grid;
	public GameObject Centr;

	public GameObject KeyboardGroup;
	public GameObject KeyboardTextGroup;
	public InputField KeyboardText;
	public GameObject CanvasMenu;
	public GameObject SettingMenu;
	public GameObject SettingMenuFon;
	public GameObject MenuHelp;
	public GameObject MenuHelpMobile;
	public GameObject MenuCamera;
	public GameObject MenuPhoto;
	public Image ImagePhoto;
	public Text ImageText;
	public GameObject SpacePhoto;
	public GameObject LevelUpload;

	public string json;

	bool drawingLine = false;
	private bool dragm = false;
	private int showRotate = 0;
	private int showScale = 0;
	private int showC = 0;
	private int showLayer = 0;
	private int showP = 0;
	bool tr_on = false;
	int tr_n = 0;
	private int showL = 0;
	int showG = 0;
	private int lockObj = 0;
	private int showSetting = 0;
	private int showPoint = 0;
	bool addbeganBoxSel = false;
	int tap_obj = 0;
	bool find_light = false;
	bool find_switch = false;
	bool find_object = false;
	bool find_text = false;
	bool find_player = false;
	bool end_find = false;
	int obj_id = 0;
	GameObject textEditSel = null;
	bool hit_Hangle = false;
	Vector3 start_mousePos;
	int sav_id_gr;

	public GameObject PlayerObj;
	public GameObject PlayerBike;
	public GameObject Finish;
	public LevelName TestLev;
	private float pos_z;
	private int sav_id;
	public Transform parMission;
	private Vector3 groupVectors;
	private JointMotor2D jm;
	int nn_load = 0;
	/// <summary>
	/// One instance is reused for the whole session. Save clears and refills obj, lig, tex and sw,
	/// and Load overwrites it in place. The mission list m is cleared only in Awake and is
	/// otherwise changed through AddMission, the set_mission methods and delete_mission.
	/// </summary>
	public SaveClass SaveJSON = new SaveClass();
	static MatchEvaluator cg;
	bool open_draw = true;
	Dictionary<int, RageSpline> gr_add = new Dictionary<int, RageSpline>();

	#region untiutity
	/// <summary>
	/// Collects tg from RageSplines under Objects where tg is nonzero and tr_activate is above 1,
	/// sorts them, and stores the first gap in GB.TriggerNumber. Example: [1,2,4] gives 2, then 3,
	/// then stops at f=3 because 3≠4, so the result is 3. [1,2,3] ends at 4. An empty list skips
	/// the loop and leaves GB.TriggerNumber unchanged.
	/// </summary>
	public void GetTrigger() //поиск свободного id
	{
	    
	    // Centr is briefly parented under Objects so the child scan includes it. The parent
	    // assignment to the camera is overwritten on the next line, which leaves Centr at the
	    // scene root.
	    Centr.transform.parent = Objects.transform;
	    RageSpline[] trigger_obj = Objects.GetComponentsInChildren<RageSpline>(true);
	    Centr.transform.parent = Camera.main.transform;
	    Centr.transform.parent = null;
	    
	    List<int> tr_id = new List<int>();
	    
	    for (int i = 0; i < trigger_obj.Length; i++)
	    {
	        if (trigger_obj[i].tg != 0)
	        {
	            if (trigger_obj[i].tr_activate > 1)
	            {
	                tr_id.Add(trigger_obj[i].tg);
	            }
	        }
	    }
	    tr_id.Sort();
	    foreach (int f in tr_id)
	    {
	        print("NNN " + f);
	    }
	    // f walks 1..Count and is compared with the (f-1)th sorted value. A match moves the
	    // candidate to f+1, and the first mismatch is the gap.
	    for (int f = 1; f < tr_id.Count + 1; f++)
	    {
	        print(f + "  iii  " + tr_id[f - 1]);
	        if (f == tr_id[f - 1])
	        {
	            print("равно " + f);
	            GB.TriggerNumber = f + 1;
	        }
	        if (f != tr_id[f - 1])
	        {
	            print("пропущенное число в данном массиве " + f);
	            GB.TriggerNumber = f;
	            break;
	        }
	    }
	} 

    /// <summary>
    /// Uses the same gap search over the ids in all_object, then registers rs under the chosen id.
    /// Example: ids {1,2,4} give 3, and {1,2,3} give 4. sav_id is a field that persists between
    /// calls, so the fallback to 1 applies only while it is still zero. Dictionary.Add throws if
    /// the chosen id is already a key.
    /// </summary>
    public int GetId(RageSpline rs) // поиск свободного id
	{
	    List<int> id_obj = new List<int>();
	    
	    foreach (RageSpline f in all_object.Values)
	    {
	        id_obj.Add(f.id);
	    }
	    id_obj.Sort();

	    for (int f = 1; f < all_object.Count + 1; f++)
	    {
	        if (f == id_obj[f - 1])
	        {
	            sav_id = f + 1;
	        }
	        if (f != id_obj[f - 1])
	        {
	            sav_id = f;
	            break;
	        }
	    }
	    if (sav_id == 0)
	    {
	        sav_id = 1;
	    }
	    all_object.Add(sav_id, rs);

	    return sav_id;
	}
	#endregion

	#region Сохарнение, Загрузка и Генерация объектов, Редактирование объектов из меню
	/// <summary>
	/// Selection and point-edit state are cleared first, so temporary edit names and markers are
	/// gone before objects are read.
	/// </summary>
	public void Save()
	{
	    st_polygon_button();
	    isSelecting = false;
	    cancel_select_object(true);
	    GB.pointMarker.Clear();
	    count = 0;
	    AddPoint = 0;
	    
	    print("SAVE");
	    SaveJSON.obj.Clear();
	    SaveJSON.lig.Clear();
	    SaveJSON.tex.Clear();
	    SaveJSON.sw.Clear();
	    RageSpline[] all_objects = Objects.GetComponentsInChildren<RageSpline>(true);
	    
	    foreach (RageSpline all_obj in all_objects)
	    {
	        Renderer ren = all_obj.GetComponent<Renderer>();
	        // Every found spline is moved directly under Objects, which undoes any nesting. Group
	        // membership is saved separately in gr.
	        all_obj.gameObject.transform.parent = Objects.transform;
	        // The edit-time name is restored so the object matches the "p" type test below.
	        if (all_obj.name == "p_edit")
	        {
	            all_obj.name = "p";
	        }
	        Vector3 point = new Vector3((float) Math.Round(all_obj.transform.position.x, 3),
	            (float) Math.Round(all_obj.transform.position.x, 3), (float) Math.Round(all_obj.transform.position.x, 3));
	        // сохранение координат
	        Vector4 col = new Vector4();
	        // Lines store their outline colour, while every other object stores its fill colour.
	        if (all_obj.name == "l_edit" || all_obj.name == "l")
	        {
	            col = new Vector4(all_obj.outlineColor1.r, all_obj.outlineColor1.g, all_obj.outlineColor1.b,
	                all_obj.outlineColor1.a);
	        }
	        else
	        {
	            col = new Vector4(all_obj.GetFillColor1().r, all_obj.GetFillColor1().g, all_obj.GetFillColor1().b,
	                all_obj.GetFillColor1().a);
	        }
	        // Text objects go to a separate list and keep the string of their child TextMesh.
	        if (all_obj.name == "t")
	        {
	            SaveJSON.tex.Add(new text_prop
	            {
	                p = new Vector3(all_obj.transform.position.x,
	                    (float) Math.Round(all_obj.transform.position.y, 3),
	                    (float) Math.Round(all_obj.transform.position.z, 3)),
	                r = all_obj.transform.rotation.eulerAngles.z,
	                c = new Vector4(all_obj.GetFillColor1().r, all_obj.GetFillColor1().g, all_obj.GetFillColor1().b,
	                    all_obj.GetFillColor1().a),
	                t = all_obj.GetComponentInChildren<TextMesh>().text,
	                l = ren.sortingOrder,
	                i = all_obj.layer,
	                z = all_obj.locked,
	                n = all_obj.id,
	                a = all_obj.text_alignment,
	                s = all_obj.text_size,
	                b = all_obj.text_sub,
	                gr = all_obj.group
	            });
	        }

	        // Only the names p, b, l and c are written to obj. Any other name under Objects, apart
	        // from t, is not stored.
	        if (all_obj.name == "p" || all_obj.name == "b" || all_obj.name == "l" || all_obj.name == "c")
	        {
	            objects_prop op = new objects_prop();
	            // x is kept as-is, while y and z are rounded to 3 decimals. For example, 1.23456
	            // becomes 1.235.
	            op.p = new Vector3(all_obj.transform.position.x, (float) Math.Round(all_obj.transform.position.y, 3),
	                (float) Math.Round(all_obj.transform.position.z, 3));
	            op.v = all_obj.spline.points;
	            op.r = all_obj.transform.rotation.eulerAngles.z;
	            op.s = new Vector2(all_obj.transform.localScale.x, all_obj.transform.localScale.y);
	            op.c = col;
	            op.t = all_obj.name;
	            op.m = all_obj.mass;
	            op.f = all_obj.friction;
	            op.b = all_obj.bounce;
	            op.o = all_obj.coll;
	            op.l = ren.sortingOrder;
	            op.i = all_obj.layer;
	            op.g = all_obj.VertexDensity;
	            op.z = all_obj.locked;
	            op.w = all_obj.OutlineWidth;
	            op.h = all_obj.shadow;
	            op.li = all_obj.light;
	            op.hi = all_obj.tr_hide; // hide
	            op.k = all_obj.tr_kill; // kill
	            op.st = all_obj.tr_stay;
	            op.n = all_obj.id;
	            op.gr = all_obj.group;

	            SaveJSON.obj.Add(op);
	        }
	    }

	    // Under Special, objects named "w" are stored as switches and objects named "s" as lights.
	    // Other names are skipped.
	    RageSpline[] all_specials = Special.GetComponentsInChildren<RageSpline>(true);
	    
	    foreach (RageSpline all_spe in all_specials)
	    {
	        Renderer ren = all_spe.GetComponent<Renderer>();
	        all_spe.gameObject.transform.parent = Special.transform;
	        if (all_spe.name == "w")
	        {
	            switch_prop sp = new switch_prop();
	            sp.p = new Vector3(all_spe.transform.position.x, (float) Math.Round(all_spe.transform.position.y, 3),
	                (float) Math.Round(all_spe.transform.position.z, 3));
	            sp.r = all_spe.transform.rotation.eulerAngles.z;
	            sp.s = all_spe.transform.localScale.x;
	            sp.c = new Vector4(all_spe.GetFillColor1().r, all_spe.GetFillColor1().g, all_spe.GetFillColor1().b,
	                all_spe.GetFillColor1().a);
	            sp.o1 = all_spe.o1;
	            sp.o2 = all_spe.o2;
	            sp.z = all_spe.locked;
	            sp.i = all_spe.tr_invert;
	            sp.a = all_spe.tr_activate;
	            sp.d = all_spe.tr_delay;
	            sp.on = all_spe.tr_once;
	            sp.n = all_spe.id;
	            sp.gr = all_spe.group;

	            objects_trigger ot = new objects_trigger
	            {
	                m = all_spe.tr_mass, r = all_spe.tr_rot, x = all_spe.tr_movex, y = all_spe.tr_movey, d = all_spe.tr_del, o = all_spe.tr_relative
	            };// tr_object
	            // Each optional trigger block is added only when its key field differs from an
	            // "unset" value: tr_rot −52, a zero camera position, mission_n −1, sound −1,
	            // checkpoint −1, tr_time −1 and tr_fix −1. Unset blocks leave their lists empty in
	            // the file.
	            if (all_spe.tr_rot != -52f)
	            {
	                sp.o.Add(ot);
	            }

	            camera_trigger ct = new camera_trigger
	            {
	                v = all_spe.tr_cam_pos, f = all_spe.tr_follow, i = all_spe.tr_interface, e = all_spe.tr_finish, g = all_spe.tr_gaz
	            }; // tr_cam
	            if (all_spe.tr_cam_pos != new Vector3(0, 0, 0))
	            {
	                sp.m.Add(ct);
	            }
	            
	            mission_trigger mt = new mission_trigger
	            {
	                n = all_spe.mission_n
	            };// tr_mission
	            if (all_spe.mission_n != -1)
	            {
	                sp.mi.Add(mt);
	            }

	            sound_trigger st = new sound_trigger
	            {
	                s = all_spe.sound, c = all_spe.sound_c, v = all_spe.sound_v, d = all_spe.sound_3D, l = all_spe.sound_l
	            };

	            if (all_spe.sound != -1)
	            {
	                sp.so.Add(st);
	            }
	            
	            checkpoint_trigger ct2 = new checkpoint_trigger
	            {
	                n = all_spe.checkpoint
	            };
	            if (all_spe.checkpoint != -1)
	            {
	                sp.ch.Add(ct2);
	            }

	            weather_trigger tw = new weather_trigger
	            {
	                t = all_spe.tr_time,
	                s = all_spe.tr_speed_time,
	                r = all_spe.tr_rain,
	                l = all_spe.tr_lightning
	            };// tr_weather
	            if (all_spe.tr_time != -1f)
	            {
	                sp.w.Add(tw);
	            }

	            fix_trigger tf = new fix_trigger
	            {
	                t = all_spe.tr_fix, c = all_spe.tr_fix_coll
	            };  // tr_fix
	            if (all_spe.tr_fix != -1)
	            {
	                sp.f.Add(tf);
	            }
	            
	            SaveJSON.sw.Add(sp);
	        }

	        if (all_spe.name == "s")
	        {
	            SaveJSON.lig.Add(new lights_prop
	            {
	                p = new Vector3(all_spe.transform.position.x, (float) Math.Round(all_spe.transform.position.y, 3),
	                    (float) Math.Round(all_spe.transform.position.z, 3)),
	                r = all_spe.transform.rotation.eulerAngles.z,
	                c = new Vector4(all_spe.GetFillColor1().r, all_spe.GetFillColor1().g, all_spe.GetFillColor1().b,
	                    all_spe.GetFillColor1().a),
	                w = all_spe.width,
	                h = all_spe.height,
	                t = all_spe.tip,
	                i = all_spe.intensity,
	                z = all_spe.locked,
	                n = all_spe.id,
	                gr = all_spe.group
	            });
	        }
	    }

	    SaveJSON.player = new Vector2(PlayerObj.transform.position.x, PlayerObj.transform.position.y);
	    SaveJSON.bike = new Vector2(PlayerBike.transform.position.x, PlayerBike.transform.position.y);
	    SaveJSON.p_sel = GB.PLAYER;
	    SaveJSON.p_pos = GB.POSE;
	    SaveJSON.p_rot = PlayerObj.transform.rotation.eulerAngles.z;
	    SaveJSON.fin = new Vector2(Finish.transform.position.x, Finish.transform.position.y);
	    SaveJSON.grid = GB.Grid;
	    // Invariant culture fixes the decimal point, for example "0.54" and not "0,54", so Load's
	    // invariant float.Parse reads it on any locale.
	    SaveJSON.light = GB.Light.ToString(System.Globalization.CultureInfo.InvariantCulture);
	    SaveJSON.col = ColorButton.color;
	    SaveJSON.b_col = new Vector3(Camera.main.backgroundColor.r,
	        Camera.main.backgroundColor.g, Camera.main.backgroundColor.b);
	    SaveJSON.b_col_on = GB.b_col_on;
	    SaveJSON.start_on = GB.start_on;
	    SaveJSON.no_music = GB.no_music;
	    SaveJSON.cam_pos = inputCamera.transform.position;
	    SaveJSON.cam_scal = (float) Math.Round(inputCamera.transform.localScale.x, 3);
	    

	    // The file has no extension. The levels folder must already exist, because
	    // File.WriteAllBytes does not create directories, and an existing file is replaced.
	    string json = JsonUtility.ToJson(SaveJSON);
	    byte [] inputBytes = Encoding.UTF8.GetBytes(json);
	    byte[] outputBytes = LZMAtools.CompressByteArrayToLZMAByteArray(inputBytes);
	    File.WriteAllBytes(Application.persistentDataPath + "/levels/" + GB.LevelName, outputBytes);
	}

	/// <summary>
	/// Does nothing when the file for GB.LevelName is absent. Otherwise it decompresses the file,
	/// overwrites SaveJSON and restores the scene from it.
	/// </summary>
	public void Load()
	{
	    if (File.Exists(Application.persistentDataPath + "/levels/" + GB.LevelName))
	    {
	        byte[] compressedBytes = File.ReadAllBytes(Application.persistentDataPath + "/levels/" + GB.LevelName);
	        byte[] decompressedBytes = LZMAtools.DecompressLZMAByteArrayToByteArray(compressedBytes);
	        string asString = Encoding.UTF8.GetString(decompressedBytes);
	    
	        // FromJsonOverwrite only replaces the fields present in the JSON. Fields it lacks keep
	        // their current values in SaveJSON.
	        JsonUtility.FromJsonOverwrite(asString, SaveJSON);

	        inputCamera.transform.position = SaveJSON.cam_pos;
	        inputCamera.transform.localScale = new Vector3(SaveJSON.cam_scal, SaveJSON.cam_scal, SaveJSON.cam_scal);
	        ColorButton.color = SaveJSON.col;
	        SendMessage("LoadChangeColor");
	        Camera.main.backgroundColor = new Color(SaveJSON.b_col.x, SaveJSON.b_col.y, SaveJSON.b_col.z, 1f);
	        print("load_level " + GBgame.load_level);
	        PlayerStatic();
	        // With load_level false, which is the editor path, the registries are cleared and
	        // every list is rebuilt as editable objects. With it true, which sav sets before
	        // loading the "game" scene, the serialized Objects and Special are swapped for scene
	        // objects found by name and only physics objects are built.
	        if (!GBgame.load_level)
	        {
	            all_object.Clear();
	            all_group.Clear();
	            load_obj(SaveJSON.obj);
	            load_lights(SaveJSON.lig);
	            load_text(SaveJSON.tex);
	            load_switch(SaveJSON.sw);
	            // The copy object is created once, kept across scene loads by DontDestroyOnLoad,
	            // and cached in GB.copy so later loads reuse it.
	            if (GB.copy == null)
	            {
	                GameObject copy = (GameObject) Resources.Load("Sprites/Copy", typeof(GameObject));
	                CopyObj = Instantiate(copy);
	                DontDestroyOnLoad(CopyObj);
	                GB.copy = CopyObj;
	            }
	            else
	            {
	                CopyObj = GB.copy;
	            }
	        }
	        else
	        {
	            Destroy(Objects);
	            Objects = GameObject.Find("Objects");
	            Destroy(Special);
	            Special = GameObject.Find("Special");
	            CopyObj = GB.copy;
	            if (SaveJSON.obj.Count > 0)
	            {
	                load_obj_physic(SaveJSON.obj);
	                
	            }
	        }

	        // POSE and PLAYER are restored before LoadPos and the physics refresh, because the
	        // bike is connected only when POSE is above 0. Saved positions are applied afterwards.
	        GB.POSE = SaveJSON.p_pos;
	        GB.PLAYER = SaveJSON.p_sel;
	        Camera.main.gameObject.SendMessage("LoadPos");
	        PlayerObj.GetComponent<RageSpline>().RefreshPhysics();
	        if (GB.POSE > 0)
	        {
	            bike_connect(0);
	            PlayerBike.GetComponent<RageSpline>().RefreshPhysics();
	        }

	        PlayerObj.transform.position = SaveJSON.player;
	        PlayerBike.transform.position = SaveJSON.bike;
	        PlayerObj.transform.rotation = Quaternion.AngleAxis(SaveJSON.p_rot, Vector3.forward);
	        Finish.transform.position = SaveJSON.fin;
	        GB.Grid = SaveJSON.grid;
	        GB.b_col_on = SaveJSON.b_col_on;
	        SelectPogoda();
	        GB.start_on = SaveJSON.start_on;
	        GB.no_music = SaveJSON.no_music;

	        // 0.54 is the default. It stays when the file's light string is null or empty, and is
	        // otherwise replaced by the parsed value.
	        GB.Light = 0.54f;
	        if (String.IsNullOrEmpty(SaveJSON.light))
	        {
	        }
	        else
	        {
	            GB.Light = float.Parse(SaveJSON.light, System.Globalization.CultureInfo.InvariantCulture);
	        }

	        SendMessage("SetLight", GB.Light);
	    
	        // The global mission time comes only from the first mission, and only when that time
	        // is positive.
	        if (SaveJSON.m.Count > 0 && SaveJSON.m[0].v > 0)
	        {
	            GB.mission_time = SaveJSON.m[0].v;
	        }

	        int missionIndex = 0;
	        foreach (mission m in SaveJSON.m)
	        {
	            GameObject missionPrefab = (GameObject) Resources.Load("Sprites/" + "NewMission", typeof(GameObject));
	            GameObject newMission = Instantiate(missionPrefab);
	            newMission.transform.SetParent(parMission, false);
	            newMission.name = "mission";

	            // SendMessage runs its receivers immediately, so GB.index_m holds this mission's
	            // position in SaveJSON.m while every Load* handler on the new UI item runs.
	            GB.index_m = missionIndex;
	            newMission.SendMessage("LoadMissionTime", m.v);
	            newMission.SendMessage("LoadMissionText", m.t);
	            newMission.SendMessage("LoadMissionN", m.n);
	            newMission.SendMessage("LoadMissionC", m.c);
	            newMission.SendMessage("LoadMissionTip", m.m);
	            missionIndex++;
	        }  // mission
	    }
	}  //загрузка данных из файла
	#endregion
	
	/// <summary>
	/// When GB.b_col_on is set, the weather object and the star renderer are hidden. Otherwise both
	/// are shown.
	/// </summary>
	public void SelectPogoda()
	{
		if (GB.b_col_on)
		{
		    Pogoda.SetActive(false);
		    Star.enabled = false;
		}
		else
		{
		    Pogoda.SetActive(true);
		    Star.enabled = true;
		}	
	} //добавление погоды

	/// <summary>
	/// Only one control point stays selected. The index comes from the digits in the object's name,
	/// so "point12" gives 12. The chosen point is then drawn with a yellow fill and a white
	/// outline.
	/// </summary>
	public void SelectPoint(GameObject obj)
	{
		GB.selectedControlPoints.Clear();
		SendMessage("clear_point");
		int index = int.Parse(Regex.Replace(obj.name, "[^0-9]", string.Empty));
		if (GB.selectedControlPoints.Contains(index))
			return;
		GB.selectedControlPoints.Add(index);
		obj.GetComponent<RageSpline>().SetFillColor1(new Color(1f, 1f, 0f, 1f)); // включаем выделение
		obj.GetComponent<RageSpline>().SetOutlineColor1(new Color(1f, 1f, 1f, 1f));
		obj.GetComponent<RageSpline>().RefreshMeshInEditor(true, true, false);
	}  //нажатие на MENUPOINT

	/// <summary>
	/// Missions and mission time are reset before anything loads. The runtime line renderer is
	/// created as a white, 0.1-wide line in world space. A null GB.LevelName starts a new level
	/// with defaults, a blurred screen and the name keyboard. Otherwise the named level is loaded.
	/// </summary>
	private void Awake()
	{
	    SaveJSON.m.Clear();
	    GB.mission_time = 0f;
	    if (GameObject.Find("Loading"))
	    {
	        GameObject.Find("Loading").SendMessage("FadeOut");
	    }//loading
	    lineDraw = gameObject.AddComponent<LineRenderer>();
	    lineDraw.material = new Material(Shader.Find("Sprites/Default"));
	    lineDraw.positionCount = 0;
	    lineDraw.startWidth = 0.1f;
	    lineDraw.endWidth = 0.1f;
	    lineDraw.startColor = Color.white;
	    lineDraw.endColor = Color.white;
	    lineDraw.useWorldSpace = true;
	
	    pointsList = new List<Vector3>();
	
	    if (GB.LevelName == null)
	    {
	        all_object.Clear();
	        all_group.Clear();
	        PlayerStatic();
	        GB.PLAYER = 0;
	        GB.POSE = 0;
	        Camera.main.gameObject.SendMessage("LoadPos");

	        GB.keyboard_tip = "create level";
	        GetComponent<RapidBlurEffect>().enabled = true;
	        KeyboardGroup.SetActive(true);
	        ColorButton.color = new Color(0.7f, 0.7f, 0.7f, 1f);
	        GB.Light = 0.54f;
	        SendMessage("SetLight", GB.Light);
	        GB.Grid = 1f;
	        PlayerObj.GetComponent<RageSpline>().RefreshPhysics();
	    }
	    else
	    {
	        Load();
	    }
	}  //создание или редактирование уровня

	/// <summary>
	/// Hides the side panels and zeroes every toggle counter. Because reset_color calls this,
	/// pressing a tool button also resets the counters of the other tools.
	/// </summary>
	private void CancelSelect()
	{
	    SendMessage("hide_color");
	    showC = 0;
	    showP = 0;
	    SendMessage("hide_trigger");
	    showL = 0;
	    SendMessage("hide_setting");
	    showSetting = 0;
	    SendMessage("hide_width");
	    SelectLayer.SetActive(false);
	    showLayer = 0;
	    showScale = 0;
	    showRotate = 0;
	    showPoint = 0;
	}  //отключение панелей

	/// <summary>
	/// When the settings menu is open, its background is turned back on once the blur is removed.
	/// </summary>
	public void Delete_blur()
	{
	    GetComponent<RapidBlurEffect>().enabled = false;
	    if (SettingMenu.activeSelf)
	    {
	        SettingMenuFon.SetActive(true);
	    }
	} 
    /// <summary>
    /// Appends a mission UI item and a zeroed mission entry together, keeping the positions in
    /// SaveJSON.m aligned with the UI order.
    /// </summary>
    public void AddMission()
	{
	    GameObject missionPrefab = (GameObject)Resources.Load("Sprites/" + "NewMission", typeof(GameObject));
	    GameObject newMission = Instantiate(missionPrefab);
	    newMission.transform.SetParent(parMission, false);
	    newMission.name = "mission";

	    mission _m = new mission();
	    _m.m = 0;
	    _m.n = 0;
	    _m.t = string.Empty;
	    _m.v = 0;
	    _m.c = 0;
	    SaveJSON.m.Add(_m);

	} 

	/// <summary>
	/// All the setters write into the entry at GB.index_m. An index outside SaveJSON.m throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public void set_mission_time(float tim)
	{
	    SaveJSON.m[GB.index_m].v = tim;
	}

	public void set_mission_text(string txt)
	{
	    SaveJSON.m[GB.index_m].t = txt;
	}

	public void set_mission_tip(int tip)
	{
	    SaveJSON.m[GB.index_m].m = tip;
	}

	public void set_mission_N(int n)
	{
	    SaveJSON.m[GB.index_m].n = n;
	}

	public void set_mission_C(int c)
	{
	    SaveJSON.m[GB.index_m].c = c;
	}

	/// <summary>
	/// Removing the entry shifts every later mission down by one position, so the stored indexes of
	/// later UI items must follow.
	/// </summary>
	public void delete_mission()
	{
	    SaveJSON.m.Remove(SaveJSON.m[GB.index_m]);
	}

    /// <summary>
    /// Clears the edit state and the level name so that Awake in the next editor scene takes the
    /// new-level path. The sceneUnloaded handler is added once on each call. The loading canvas is
    /// only spawned here.
    /// </summary>
    public void del_level()
	{
	    GB.pointMarker.Clear();
	    count = 0;
	    AddPoint = 0;
	    object_sel.Clear();

	    GB.LevelName = null;
	    GB.Perehod = "BackGameEditor";
	    SceneManager.sceneUnloaded += SceneUnloaded;
	    GameObject LoadingPrefab = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
	    GameObject instantiated = Instantiate(LoadingPrefab, LoadingPrefab.transform.position, LoadingPrefab.transform.rotation);
	}

	#region меню левый верхний угол

	/// <summary>
	/// Sets load_level before switching scenes, so Load in the "game" scene takes the physics-only
	/// branch.
	/// </summary>
	private void sav()
	{
	    Save();
	    GBgame.load_level = true;
	    GB.Perehod = "GameEditor";
	    SceneManager.LoadScene("game");
	}

	/// <summary>
	/// When a .jpg with the level's name exists, sav runs after 0.5 s. Otherwise MakePhoto runs
	/// first and sav waits 3.3 s. Invoke looks sav up by name on this component.
	/// </summary>
	private void playGame()
	{
	    if (File.Exists(Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg"))
	    {
	        st_polygon_button();
	        isSelecting = false;
	        cancel_select_object(true);
	        Invoke("sav", 0.5f);
	    }
	    else
	    {
	        MakePhoto();
	        st_polygon_button();
	        isSelecting = false;
	        cancel_select_object(true);
	        Invoke("sav", 3.3f);
	    }
	    
	} //запуск игры

	/// <summary>
	/// The pressed button is tinted (255,198,0) in its normal, highlighted and pressed states, and
	/// the stroke images of the other tools go white. Leaving scale removes the scale frame, and
	/// leaving rotate selects all objects. text_tool then shows GB.tool, so callers set GB.tool
	/// first.
	/// </summary>
	private void set_color(Button button)
	{
	    reset_color();
	    if (button.name != "Button_draw")
	    {
	        str_image.color = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
	    }
	    if (button.name != "Button_switch")
	    {
	        str_image_switch.color = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
	    }
	    if (button.name != "Button_move")
	    {
	        str_image_mov.color = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
	    }
	    ColorBlock b = button.colors;
	    b.normalColor = new Color32((byte)255, (byte)198, (byte)0, (byte)255);
	    b.highlightedColor = new Color32((byte)255, (byte)198, (byte)0, (byte)255);
	    b.pressedColor = new Color32((byte)255, (byte)198, (byte)0, (byte)255);
	    button.colors = b;
	    if (text_tool.text == "scale" && button.name != "Button_scale")
	    {
	        AddPoint = 0;
	        SendMessage("Remove_ramka_point");
	    }

	    if (text_tool.text == "rotate")
	    {
	        sel_all_objects();
	    }

	    text_tool.text = GB.tool;
	}
	/// <summary>
	/// Normal and pressed colours go white on every toolbar button. The upload, rename, duplicate,
	/// delete and exit buttons keep their highlighted colour. CancelSelect then zeroes all the tool
	/// counters.
	/// </summary>
	private void reset_color()
	{
	    foreach (Button buttons in MenuButtons)
	    {
	        
	        ColorBlock b = buttons.colors;
	        b.normalColor = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
	        if (buttons.name != "Button_upload" && buttons.name != "Button_rename" && buttons.name != "Button_duplicate" && buttons.name != "Button_delete" && buttons.name != "Button_exit")
	        {
	            b.highlightedColor = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
	        }
	        b.pressedColor = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
	        buttons.colors = b;
	    }
	    CancelSelect();
	}
	/// <summary>
	/// Acts as a toggle. On the first press, 0 becomes 1, set_color → reset_color → CancelSelect
	/// zeroes it, and the increment leaves 1 with rotate active. On the next press, 1 becomes 2,
	/// the second branch switches back to select, and CancelSelect leaves 0.
	/// </summary>
	private void rotate_object()
	{
	    showRotate++;
	    if (showRotate == 1)
	    {
	        GB.tool = "rotate";
	        set_color(b["Button_rotate"]);
	        showRotate++;
	        AddPoint = 1;
	    }
	    if (showRotate == 2)
	    {
	        GB.tool = "select";
	        text_tool.text = GB.tool;
	        reset_color();
	        AddPoint = 0;
	        CancelSelect();
	        set_color(b["Button_move"]);
	    }
	}
	/// <summary>
	/// Follows the same toggle trace as rotate_object, ending at 1 when open and 0 when closed.
	/// Opening places the scale frame, and closing removes it.
	/// </summary>
	private void scale_object()
	{
	    showScale++;
	    if (showScale == 1)
	    {
	        GB.tool = "scale";
	        set_color(b["Button_scale"]);
	        showScale++;
	        AddPoint = 1;
	        SendMessage("Update_ramka"); //выставление рамки
	    }
	    if (showScale == 2)
	    {
	        GB.tool = "select";
	        text_tool.text = GB.tool;
	        reset_color();
	        AddPoint = 0;
	        CancelSelect();
	        set_color(b["Button_move"]);
	        SendMessage("Remove_ramka_point"); //убрать рамку
	    }
	    print("showScale " + showScale);
	}
	/// <summary>
	/// Acts as a toggle. 0→1 passes through CancelSelect back to 0, then the increment gives 1 and
	/// shows the colour panel. The next press gives 2, and CancelSelect hides the panel and leaves
	/// 0. The width panel check runs after either branch whenever the selected object is a line.
	/// </summary>
	private void color_object()
	{
	    showC++;
	    if (showC == 1)
	    {
	        CancelSelect();
	        showC++;
	        SendMessage("show_color");
	    }
	    if (showC == 2)
	    {
	        CancelSelect();
	    }

	    if (GB.Rage)
	    {
	        if (GB.Rage.name == "l_edit" ||
	            GB.Rage.name == "l") // если выбрали линию или линию-редактирования -  добавляем ширину
	        {
	            SendMessage("show_width");
	        }
	    }
	}
	#endregion
}
