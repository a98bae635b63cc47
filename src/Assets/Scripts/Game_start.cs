/*
 * Turns a saved level into a playable scene and keeps track of its missions and best time. The
 * level is LZMA-compressed JSON, read from Resources, from bytes already held in GB.LoadLevel, or
 * from a file under persistentDataPath/levels. Awake resets the shared GB flags and calls Load,
 * which fills SaveJSON and then takes one of two paths. On the first load, GBgame.load_level is
 * false and load_obj, load_lights, load_text and load_switch build new objects, which are then
 * kept across scene reloads. On a restart, load_level is true and load_obj_physic resets those
 * kept objects. missionLoad builds the mission rows and MissionComplete/MissionCompleteTime update
 * the static progress_mission dictionary, which SaveMission and MissionCompleteTime write to a
 * compressed best-time file under persistentDataPath/best.
 */
using System;
using System.Collections;
using UnityEngine;
using Cinemachine;
using System.IO;
using System.Text;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// Scene component that loads the level, places the player and camera, sets weather and music, and
/// owns the mission UI rows; most of its state lives in the static GB, GBgame and Draw_my classes
/// so it outlasts this instance across restarts.
/// </summary>
public class Game_start : MonoBehaviour {
	/// <summary>
	/// Parent for built level geometry and text; on the first load it is made DontDestroyOnLoad,
	/// and load_obj_physic finds it again by the name "Objects".
	/// </summary>
	public GameObject Objects;
	/// <summary>
	/// Parent for lights and switches; in main-menu mode Awake points it at the same object as
	/// Objects.
	/// </summary>
	public GameObject Special;
    public GameObject MISSIONS;
    public GameObject Text_medal_finEnd;
    public GameObject Text_medal_fin;
    /// <summary>
    /// Scratch reference to whichever spline object is currently being built or reset; its value
    /// after any load method is just the last object touched.
    /// </summary>
    public GameObject boxColliderObj;
    public GameObject CinemachineObj;
	public PolygonCollider2D Collider2D;
	public string json;
    public GameObject Finish;

    //-----------
    public LevelName TestLev;

    public GameObject Pogoda;

    //----
    public bool MainMenu;
    // ------ меню ----------
    public Text LevelNameText;
	public Text LevelNameStart;
	public Text BestText;
    public Text BestEnd;
	public GameObject Weather;
	public GameObject velik;
	public GameObject rukzak;
	/// <summary>
	/// Filled in place by JsonUtility.FromJsonOverwrite in Load; SaveMission, MissionComplete and
	/// MissionCompleteTime index SaveJSON.m, so they need Load to have run first.
	/// </summary>
	public SaveClass SaveJSON = new SaveClass();
	// ------------- mission -----------
	public Transform parMission;
	public Text MenuMissionCompleteText;
	public Text MenuMissionCompleteTextF;
    public Text MenuMissionCompleteCoin;
    public Text MenuMissionCompleteCoinF;
    public Text TextTotalCoin;
    public Text TextCoin;
    public Slider SliderCoin;
	/// <summary>
	/// Holds one UI row per mission, in the same order as SaveJSON.m, so a mission index picks both
	/// its data and its row.
	/// </summary>
	public List<GameObject> mission_obj = new List<GameObject>();
	/// <summary>
	/// Resources path of the level asset, set in Awake before Load reads it.
	/// </summary>
	string level_patch;
	/// <summary>
	/// Buffer shared by Load, missionLoad, SaveMission and MissionCompleteTime; each one overwrites
	/// it before parsing.
	/// </summary>
	string jsonload;
	//-------- music -------
	public AudioClip MusicLevel;
    public AudioClip MusicStartLevel;

    /// <summary>
    /// In main-menu mode the virtual camera object is never switched.
    /// </summary>
    public void Cinemachine_off(bool act)
    {
        if (!MainMenu) CinemachineObj.SetActive(act);
    }
    /// <summary>
    /// Keeps the current x and y offset and replaces only the depth, for example (1, 2, -10) with
    /// zz = -20 becomes (1, 2, -20).
    /// </summary>
    public void Cinemachine_setz(float zz)
    {
        CinemachineCameraOffset offset = CinemachineObj.GetComponent<CinemachineCameraOffset>();
        offset.m_Offset = new Vector3(offset.m_Offset.x, offset.m_Offset.y, zz);
    }
    /// <summary>
    /// act is a percentage, so 50 sends 0.5; zero sends 0 and a negative value sends nothing.
    /// </summary>
    public void Rain(int act)
	{
		if(act>0)
		{
			Weather.SendMessage("IntRain", (float)act*0.01f);
		}
		if (act == 0)
        {
            Weather.SendMessage("IntRain", (float)act);
        }
    }
    /// <summary>
    /// When turning on, the toggle is enabled before the intensity is set; when turning off, the
    /// intensity goes to zero before the toggle is cleared.
    /// </summary>
    public void Lightning(int act)
    {
        if (act > 0)
        {
            Weather.SendMessage("LightningToggleChanged", true);
            Weather.SendMessage("IntLightning", (float)act*0.01f);
        }
        if (act == 0)
        {
            Weather.SendMessage("IntLightning", (float)act);
            Weather.SendMessage("LightningToggleChanged", false);
        }
    }
    /// <summary>
    /// Converts a percentage with no clamping, so 100 sends 1.0 and 150 sends 1.5.
    /// </summary>
    public void Intensity(int act)
    {
        Weather.SendMessage("IntensitySliderChanged", (float)act * 0.01f);
    }
	/// <summary>
	/// Clearing GBgame.load_level makes the next Awake build objects from scratch instead of
	/// resetting kept ones; it also removes the SceneUnloaded handler added by DeleteStatic.
	/// </summary>
	public void DeleteObj()
	{
		GBgame.load_level=false;
		Destroy (GameObject.Find ("Objects"));
		Destroy (GameObject.Find ("Special"));
		if(GB.LevelMenu == "community")
		{
			Destroy (GameObject.Find ("Objects"));
			Destroy (GameObject.Find ("Special"));
		}
		SceneManager.sceneUnloaded -= SceneUnloaded;
    }
    /// <summary>
    /// Runs before Start: it resets per-run flags, restores a saved camera position, loads the
    /// level and decides whether time starts paused.
    /// </summary>
    void Awake()
	{
        GB.CameraFollowOff = false;
        Cinemachine_off(true);
        GB.Control = false;
		GB.dead=false;
		GB.Gaz=0;
		GB.POSE=0;
		GB.PLAYER=0;
		// A zero GB.savCam means no saved camera; any other value restores it and turns off
		// follow, matching the condition under which CheckpointComplete stores it.
		if(GB.savCam != new Vector3(0,0,0))
		{
			Camera.main.transform.position = GB.savCam;
            GB.CameraFollowOff = true;
            Cinemachine_off(false);
        }
        if (GameObject.Find ("Loading")) GameObject.Find ("Loading").SendMessage ("FadeOut");
        level_patch = "Levels/" + GB.LevelName;
        // These two levels live in a separate Resources folder; for example "Loraga" gives
        // "Levels_m/Loraga" while any other name gives "Levels/<name>".
        if (GB.LevelName == "Tualrito" | GB.LevelName == "Loraga") level_patch = "Levels_m/" + GB.LevelName;
        // Clears the blood bookkeeping before Load can create anything that uses it.
        GBgame.add_blood.Clear();
        GBgame.index_add = 1;
        GBgame.index_blood = 0;
        if (!MainMenu) Load();
		// Only on the first load are the two parents kept across scene reloads; on later loads
		// GBgame.load_level is already true, so a restart reuses them through load_obj_physic.
		if (!GBgame.load_level & !MainMenu) 
		{
			DontDestroyOnLoad (Objects);
			DontDestroyOnLoad (Special);
		}
		// In main-menu mode the level named "menu" is built inside ObjectsMenu and then shifted by
		// (139.76, 13.9), the same offset Load adds to the player and bike positions; the rename
		// stops GameObject.Find("Objects") from matching it.
		if(MainMenu == true) 
		{
			GB.LevelName = "menu";
			Objects = GameObject.Find("ObjectsMenu");
			Special = Objects;
			Load ();
			Objects.transform.localPosition = new Vector3(139.76f, 13.9f, 0);
			Objects.name = "ObjectsMainMenu";
		}
		// Set after loading so that the next Awake and Load treat the objects as already built.
		GBgame.load_level= true;
		// GB.start_on comes from the level data, or is forced false by a checkpoint respawn in
		// Load; when it is false the level waits frozen, otherwise pause_start is raised here and
		// cleared again in Start.
		if (!MainMenu & !GB.start_on) Time.timeScale = 0;
		if (!MainMenu & GB.start_on == true) GB.pause_start = true;
    }
    /// <summary>
    /// Freezes game time in the same way Awake does for levels that do not start running.
    /// </summary>
    void StartTim()
    {
        Time.timeScale = 0;
    }
    void cnsB()
    {
    }
	// Use this for initialization
	void Start () 
	{
        if (MainMenu)
        {
            GBgame.load_level = false;
        }
            else
        {
			//pause_start
			GB.pause_start = false;
            // GB.music is used as three channels: 0 is set to a low volume here, 1 carries level
            // tracks, and 2 is muted.
            if (GB.music != null)
            {
                GB.music[0].volume = 0.05f;
                GB.music[2].volume = 0;
            }
            if (GB.POSE > 0)
            {
                Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].gameObject.SendMessage("Connect_false");
            }
            if (GB.Perehod == "PlayGame" | GB.Perehod == "PlayChallenge")
            {
                // Loraga mutes channel 0 and starts its own track on channel 1 only when
                // GB.sav_timer is zero.
                if(GB.LevelName == "Loraga" && GB.music.Length > 0)
				{
					GB.music[0].volume = 0;
                    if(GB.sav_timer == 0)
                    { 
					    GB.music[1].clip = MusicLevel;
					    GB.music[1].volume = 0.05f;
					    GB.music[1].Play();
                    }
                }
                if (GB.LevelName == "Wunomol" & GB.sav_timer == 0 && GB.music.Length > 0)
                {
                    GB.music[0].volume = 0;
                    GB.music[1].clip = MusicStartLevel;
                    GB.music[1].volume = 0.05f;
                    GB.music[1].Play();
                }
                // For every other level in these two modes, channel 1 is stopped.
                if (GB.LevelName != "Loraga" & GB.LevelName != "Wunomol" && GB.music.Length > 0)
                    GB.music[1].Stop();
            }
            // The `|` binds tighter than `&&`, so this reads (no_music or music_off == 1) and
            // music not null.
            if (GB.no_music == true | GB.music_off == 1 && GB.music != null)
            {
                GB.music[0].volume = 0;
                GB.music[1].Stop();
                GB.music[2].volume = 0;
            }
            // Follow and LookAt both use the centr transform of the selected player's join
            // component.
            CinemachineObj.GetComponent<CinemachineVirtualCamera>().Follow = Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].GetComponent<join>().centr.transform;
            CinemachineObj.GetComponent<CinemachineVirtualCamera>().LookAt = Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].GetComponent<join>().centr.transform;
        }
    }
    /// <summary>
    /// Registers DeleteObj to run when a scene unloads; DeleteObj removes the handler itself.
    /// </summary>
    public void DeleteStatic()
    {
        SceneManager.sceneUnloaded += SceneUnloaded;
    }
    void SceneUnloaded(Scene scene)
    {
        DeleteObj();
    }
    /// <summary>
    /// One-shot handler: BloodUnloaded destroys the blood objects and then unsubscribes itself.
    /// </summary>
    public void DeleteBlood()
    {
        SceneManager.sceneUnloaded += BloodUnloaded;
    }
    void BloodUnloaded(Scene scene)
    {
        DestroyBlood();
        SceneManager.sceneUnloaded -= BloodUnloaded;
    }
    void go_editor()
    {
        // The flag is raised before the editor scene loads, so code that reads it next sees the
        // objects as already built.
        GBgame.load_level = true;
        SceneManager.LoadScene("editor");
    }
    public void DestroyBlood()
    {
        // Removes every object tagged "blood" that is active in the loaded scenes.
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag("blood");
        for (var i = 0; i < objectsWithTag.Length; i++)
        {
            Destroy(objectsWithTag[i]);
        }
    }
    //------ level load --------------
    //----------------------------------------------------
    //-----------LOAD----------------------------
    public void Load()
	{
		// The final `|` binds tighter than `||`, but the result is the same: loading goes ahead if
		// a local file exists, if the menu is community, playgame or challenge, or in main-menu
		// mode.
		if(File.Exists (Application.persistentDataPath + "/levels/" + GB.LevelName) || GB.LevelMenu == "community" || GB.LevelMenu == "playgame" || GB.LevelMenu == "challenge" | MainMenu == true)		
		{
			if(MainMenu)
			{
				// Here GB.LevelName has already been set to "menu" by Awake, so the menu level
				// comes from Resources.
				byte[] compressedData = Resources.Load<TextAsset>(GB.LevelName).bytes;
				byte[] decompressedData = LZMAtools.DecompressLZMAByteArrayToByteArray (compressedData);
				jsonload = Encoding.UTF8.GetString (decompressedData);
			}
			else
			{
				if(GB.LevelMenu == "community")
				{
					// Community levels arrive as compressed bytes already held in GB.LoadLevel, so
					// no file or resource is read.
					byte[] decompressedData = LZMAtools.DecompressLZMAByteArrayToByteArray (GB.LoadLevel);
					jsonload = Encoding.UTF8.GetString (decompressedData);
				}
				if(GB.LevelMenu == "playgame" || GB.LevelMenu == "challenge")
				{
					byte[] compressedData = Resources.Load<TextAsset>(level_patch).bytes;
					byte[] decompressedData = LZMAtools.DecompressLZMAByteArrayToByteArray (compressedData);
					jsonload = Encoding.UTF8.GetString (decompressedData);
				}
				// Any other menu reads the player's own level file from persistentDataPath/levels.
				if(GB.LevelMenu != "community" && GB.LevelMenu != "playgame" && GB.LevelMenu != "challenge")
				{
					byte[] compressedData = File.ReadAllBytes (Application.persistentDataPath + "/levels/" + GB.LevelName);
					byte[] decompressedData = LZMAtools.DecompressLZMAByteArrayToByteArray (compressedData);
					jsonload = Encoding.UTF8.GetString (decompressedData);
				}
			}
			// Overwrites fields of the existing SaveJSON, so any field that is missing from the
			// JSON keeps its previous value.
			JsonUtility.FromJsonOverwrite(jsonload, SaveJSON);
            //----- light ------
            GB.Light = 0.54f;
            if (string.IsNullOrEmpty(SaveJSON.light))
            {

            }
            else
            {
                // When no light is stored the default of 0.54 stays; the invariant culture makes
                // "0.7" parse the same way on every locale.
                GB.Light = float.Parse(SaveJSON.light, System.Globalization.CultureInfo.InvariantCulture);
            }
            Camera.main.SendMessage("SetLight", GB.Light); // уровень вечернего онлайсвещения
            //Объекты -----------
            if (!GBgame.load_level)
            {
                Draw_my.all_object.Clear();
                load_obj(SaveJSON.obj);
                load_lights(SaveJSON.lig);
                load_text(SaveJSON.tex);
                load_switch(SaveJSON.sw);

            }
            else if (SaveJSON.obj.Count > 0)
            {
                load_obj_physic(SaveJSON.obj);
                load_switch(SaveJSON.sw);
            }
            //на старте
            GB.start_on = SaveJSON.start_on;
			GB.no_music = SaveJSON.no_music;
			if(MainMenu) GB.Control = true;
			//Побудка игрока
			GB.PLAYER = SaveJSON.p_sel;
			GB.POSE = SaveJSON.p_pos;
			//Игрок
			if(GB.savCheckpoint == new Vector3(0,0,0))
			{
				if(MainMenu)
				{
					Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].transform.position = new Vector3(SaveJSON.player.x+139.76f, SaveJSON.player.y+13.9f,0);
				}
				//Byke
				if(GB.POSE>0)
				{
					// The bike is taken to be the first CapsuleCollider2D under the player,
					// inactive ones included; it is detached and placed at its saved position.
					GameObject bike = Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].GetComponentInChildren<CapsuleCollider2D>(true).gameObject;
					bike.transform.parent = null;
					bike.transform.position = SaveJSON.bike;
					if(MainMenu)
					{
						bike.transform.position = new Vector3(SaveJSON.bike.x+139.76f, SaveJSON.bike.y+13.9f, 0);
					}
				}
				// Outside the menu the player is placed at the stored position with no offset.
				if (!MainMenu) Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].transform.position = SaveJSON.player;
				
				Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].transform.eulerAngles=new Vector3(0,0,SaveJSON.p_rot);
				Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SetActive(true);
			}
			//если чекпоинт есть
			else
			{
                // Respawning at a checkpoint puts the player on foot (POSE 0) and forces start_on
                // false, so Awake, which checks start_on after Load, freezes time until play
                // resumes.
                Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].transform.position = GB.savCheckpoint;
				Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SetActive(true);
				//побудка
				GB.POSE = 0;
				GB.start_on = false;
			}
			//Необходимые скрипты
			if(MainMenu)
			{
				// In the menu a mounted player is released and made static so the menu scene stays
				// still.
				if(GB.POSE>0)
				{
					Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].gameObject.SendMessage("Connect_false");
					Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].gameObject.SendMessage("player_static");
				}
			}
			else
			{
				// Outside the menu the camera object receives "LoadPos".
				Camera.main.gameObject.SendMessage("LoadPos");
			}
			// уровень загружен
			GB.Restart = false;
			//----- фон небо -----
			Camera.main.backgroundColor = new Color (SaveJSON.b_col.x,SaveJSON.b_col.y,SaveJSON.b_col.z, 1);
			GB.b_col_on = SaveJSON.b_col_on;
			SelectPogoda ();
			// Finish is optional; when it is assigned it moves to the saved finish point.
			if(Finish) Finish.transform.position = SaveJSON.fin; // фиш

            if (!MainMenu)
            {
                missionLoad(SaveJSON.m);
            }
        }
	}
    public void missionClear()
    {
        progress_mission.Clear();
    }
    /// <summary>
    /// Static map from mission index to progress, kept across restarts: timed missions store 1 once
    /// done, count missions store how many of n have been reached.
    /// </summary>
    static Dictionary<int,int> progress_mission = new Dictionary<int, int>();
    /// <summary>
    /// Shows the coin total, level name and best time, makes sure the level's best-time file
    /// exists, and rebuilds one UI row per mission with its saved progress.
    /// </summary>
    public void missionLoad(List<mission> mL)
    {
        TextCoin.text = PlayerPrefs.GetInt("coin", 0).ToString();
        if (LevelNameText)
        {
            // Underscores become spaces for display, so "Level_One" shows as "Level One".
            string LevelNameTextpath = Regex.Replace(GB.LevelName, "_", " ");
            LevelNameText.text = LevelNameTextpath;
            LevelNameStart.text = LevelNameTextpath;
        }
        // Writes a default SaveBestClass when the file is missing, so the read below and the later
        // reads in SaveMission and MissionCompleteTime find a file.
        if (!File.Exists(Application.persistentDataPath + "/best/" + GB.LevelName))
        {
            SaveBestClass Bbest = new SaveBestClass();
            string json = JsonUtility.ToJson(Bbest);
            byte[] data = Encoding.UTF8.GetBytes(json);
            byte[] compressed = LZMAtools.CompressByteArrayToLZMAByteArray(data);
            File.WriteAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName, compressed);
        }
        if (File.Exists(Application.persistentDataPath + "/best/" + GB.LevelName))
        {
            byte[] compressedData = File.ReadAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName);
            byte[] decompressedData = LZMAtools.DecompressLZMAByteArrayToByteArray(compressedData);
            jsonload = Encoding.UTF8.GetString (decompressedData);
            SaveBestClass BestC = new SaveBestClass();
            JsonUtility.FromJsonOverwrite(jsonload, BestC);
            // A best time of zero means none is recorded; for b = 75.25, minutes = 1, seconds = 15
            // and mil_sek = 250, giving "01:15:250".
            if (BestC.b > 0)
            {
                int minutes = Mathf.FloorToInt(BestC.b / 60F);
                int seconds = Mathf.FloorToInt(BestC.b % 60F);
                // timbest is what MissionCompleteTime compares against.
                timbest = BestC.b;
                GB.best_time = timbest;
                float mil_sek = BestC.b * 1000;
                mil_sek %= 1000;
                BestText.text = string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, mil_sek);
                if (BestEnd)
                {
                    BestEnd.text = BestText.text;
                }
            }
            else
            {
                BestText.text = "00:00.000";
            }
            if (MainMenu)
            {
                progress_mission.Clear();
            }
            mission_obj.Clear();
 
            // Destroys the game object of every Image under parMission, inactive ones included,
            // which removes the old mission rows before new ones are added.
            Image[] spriteRenderers = parMission.GetComponentsInChildren<Image>(true);
            foreach (Image spr in spriteRenderers)
            {
                Destroy(spr.gameObject);
            }
            int number_mission = 0;
            // With no missions, the MISSIONS header text and image are hidden and "mission_no" is
            // sent to this object's components.
            if(mL.Count==0 && MISSIONS)
            {
                MISSIONS.GetComponent<Text>().enabled = false;
                MISSIONS.GetComponentInChildren<Image>().enabled = false;
                SendMessage("mission_no");

            }
            foreach (mission mi in mL)
            {
                // Each row is built from the Sprites/M prefab: Text 0 is the title, Text 1 the
                // value, Text 2 the coin reward, and Image 2 the completed mark.
                GameObject Mission = (GameObject)Resources.Load("Sprites/M", typeof(GameObject));
                var Missionmi = Instantiate(Mission);
                Missionmi.transform.SetParent(parMission, false);
                Missionmi.name = "mission";
                mission_obj.Add(Missionmi);
                Text[] textR = Missionmi.GetComponentsInChildren<Text>(true);
                textR[0].text = mi.t;
                int progress = 0;
                int n_prog = 0;
                foreach (lev_p lev in BestC.lev_progress)
                {
                    // Saved progress is applied only when there is no checkpoint, and it is also
                    // copied into progress_mission; lev_p.m holds the mission index.
                    if (lev.m == number_mission && GB.savCheckpoint == new Vector3(0, 0, 0))
                    {
                        progress = BestC.lev_progress[n_prog].n;
                        progress_mission[number_mission] = progress;
                    }
                    n_prog++;
                }
                // Whatever progress_mission holds for this index wins, so progress made before a
                // checkpoint restart is kept.
                if (progress_mission.ContainsKey(number_mission))
                {
                    progress = progress_mission[number_mission];
                }
                //-----------------------------------------
                if (mi.m == 0)
                {
                    int minutes = Mathf.FloorToInt(mi.v / 60F);
                    int seconds = Mathf.FloorToInt(mi.v % 60F);
                    float mil_sek = mi.v * 1000;
                    mil_sek %= 1000;
                    string timm = string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, mil_sek);
                    textR[1].gameObject.SetActive(true);
                    textR[1].text = timm;

                    if (progress == 1)
                    {
                        textR[0].color = new Color(1f, 0.776f, 0f);
                        textR[1].color = new Color(1f, 0.776f, 0f);
                        Image[] images = mission_obj[number_mission].GetComponentsInChildren<Image>();
                        images[2].enabled = true;
                    }
                    else
                    {
                        textR[0].color = new Color(1f, 1f, 1f);
                        textR[1].color = new Color(1f, 1f, 1f);
                        Image[] images = mission_obj[number_mission].GetComponentsInChildren<Image>();
                        images[2].enabled = false;
                    }
                }
                //------------
                if (mi.m == 1)
                {
                    if (mi.n == 1)
                    {
                        textR[1].text = string.Empty;
                        if (progress == 1)
                        {
                            textR[0].color = new Color(1f, 0.776f, 0f);
                            textR[1].color = new Color(1f, 0.776f, 0f);
                            Image[] images = mission_obj[number_mission].GetComponentsInChildren<Image>();
                            images[2].enabled = true;
                        }
                        else
                        {
                            textR[0].color = new Color(1f, 1f, 1f);
                            textR[1].color = new Color(1f, 1f, 1f);
                            Image[] images = mission_obj[number_mission].GetComponentsInChildren<Image>();
                            images[2].enabled = false;
                        }
                    }
                    else
                    {
                        textR[1].text = progress + " / " + mi.n;
                        if (progress == mi.n)
                        {
                            textR[0].color = new Color(1f, 0.776f, 0f);
                            textR[1].color = new Color(1f, 0.776f, 0f);
                            Image[] images = mission_obj[number_mission].GetComponentsInChildren<Image>();
                            images[2].enabled = true;
                        }
                        else
                        {
                            textR[0].color = new Color(1f, 1f, 1f);
                            textR[1].color = new Color(1f, 1f, 1f);
                            Image[] images = mission_obj[number_mission].GetComponentsInChildren<Image>();
                            images[2].enabled = false;
                        }
                    }
                }
                // The coin count is shown only for rewards above 1.
                if (mi.c > 1)
                {
                    textR[2].gameObject.SetActive(true);
                    textR[2].text = mi.c.ToString();
                    textR[2].GetComponentInChildren<Image>().enabled = true;
                }
                number_mission++;
            }
        }
    }
    public void SaveMission(int Lm, int Ln)
    {
        if (GB.Perehod == "PlayGame" | GB.Perehod == "PlayChallenge" | GB.Perehod == "community")
        {
            SaveBestClass BestC = new SaveBestClass();
            byte[] compressedData = File.ReadAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName);
            byte[] decompressedData = LZMAtools.DecompressLZMAByteArrayToByteArray(compressedData);
            jsonload = Encoding.UTF8.GetString(decompressedData);
            JsonUtility.FromJsonOverwrite(jsonload, BestC);
 
            int coinmi = PlayerPrefs.GetInt("coin", 0);
            // A reward of exactly 1 adds no coins; any other value, including 0, is added to the
            // "coin" preference and to the on-screen total.
            if (SaveJSON.m[Lm].c != 1)
            {
                PlayerPrefs.SetInt("coin", coinmi + SaveJSON.m[Lm].c);
                TextCoin.text = (coinmi+ SaveJSON.m[Lm].c).ToString();
            }

            BestC.all_m = SaveJSON.m.Count;
            // Updates the entry whose m equals Lm or appends a new one; for example, saving (2, 3)
            // over [{m:2, n:1}] gives [{m:2, n:3}].
            if (BestC.lev_progress.Count == 0)
            {
                BestC.lev_progress.Add(new lev_p { m = Lm, n = Ln });
            }
            else
            {
                int i = 0;
                bool compare = false;
                foreach (lev_p leva in BestC.lev_progress)
                {
                    if (leva.m == Lm)
                    {
                        BestC.lev_progress[i].n = Ln;
                        compare = true;
                    }
                    i++;
                }
                if (!compare)
                {
                    BestC.lev_progress.Add(new lev_p { m = Lm, n = Ln });
                }
            }
            string json = JsonUtility.ToJson(BestC);
            byte[] data = Encoding.UTF8.GetBytes(json);
            byte[] compressed = LZMAtools.CompressByteArrayToLZMAByteArray( data );
            File.WriteAllBytes (Application.persistentDataPath + "/best/" + GB.LevelName, compressed);
        }
    }
    private IEnumerator upl_rec(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("sav time ");
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
    }
    /// <summary>
    /// Best time read in missionLoad; zero means no best is recorded yet.
    /// </summary>
    float timbest;
    JointMotor2D jm;
    bool chec_n;
    bool chec_del;
    int nn_load;
    public void MissionCompleteTime(float timeL)
    {
        // A new best is recorded when there is no best yet or when it is faster; for example
        // timbest 80 and timeL 75.2 store 75.2.
        if (timeL < timbest | timbest ==0)
        {

            SaveBestClass BestC = new SaveBestClass();
            byte[] compressedData = File.ReadAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName);
            byte[] decompressedData = LZMAtools.DecompressLZMAByteArrayToByteArray(compressedData);
            jsonload = Encoding.UTF8.GetString(decompressedData);
            JsonUtility.FromJsonOverwrite(jsonload, BestC);

            BestC.b = timeL;
            if (GB.Perehod == "PlayGame" | GB.Perehod == "PlayChallenge" | GB.Perehod == "community")
            {
                string json = JsonUtility.ToJson(BestC);
                byte[] data = Encoding.UTF8.GetBytes(json);
                byte[] compressed = LZMAtools.CompressByteArrayToLZMAByteArray(data);
                File.WriteAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName, compressed);
            }
            if (GB.Perehod == "community")
            {
                if (!string.IsNullOrEmpty(GB.Login))
                {
                    // Spaces in the login become underscores and the time is written with the
                    // invariant culture, so the decimal point is always a dot.
                    string login = Regex.Replace(GB.Login, " ", "_");
                    StartCoroutine(upl_rec("http://records.example/dr2/add_time.php?l=" + GB.LevelName + "&n=" + login + "&t=" + timeL.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&b=dr2_rec_online"));
                }

            }

        }
        int n_mission = 0;
        int num_mis = 0;
        foreach (mission mi in SaveJSON.m)
        {
            // The limit is inclusive: with timeL = 60 a mission with v = 60 counts.
            if (mi.m == 0 && timeL <= mi.v)
            {
                MissionComplete(n_mission);
                num_mis++;
            }
            n_mission++;
        }
        if (GB.Perehod == "PlayChallenge" && num_mis > 0)
        {
            Text_medal_finEnd.SetActive(true);
            // In challenge mode the medal texture is chosen by how many timed missions were met,
            // for example 2 loads "Sprites/n2".
            Texture2D tex = Resources.Load<Texture2D>("Sprites/n" + num_mis);
            Text_medal_finEnd.GetComponentInChildren<RawImage>().texture = tex;
            Text_medal_fin.SetActive(true);
            Text_medal_fin.GetComponentInChildren<RawImage>().texture = tex;
        }

    }

    //--------------

    //--------------
    public void CheckpointComplete(Vector3 CheckpointPos)
    {
        GB.savCheckpoint = CheckpointPos;
        if(GB.savCheckpoint != new Vector3(0,0,0) & GB.CameraFollowOff == true)
        {
            GB.savCam = Camera.main.transform.position;
        }
    }
    public void MissionComplete(int n_mission)
    {
        if (SaveJSON.m[n_mission].m == 0)
        {
            // Progress 1 is recorded only once, and the save happens only while the completed mark
            // is still hidden.
            if (!progress_mission.ContainsKey(n_mission))
            {
                progress_mission.Add(n_mission, 1);
                print("tim s "+n_mission);
            }
            Text[] textR = mission_obj[n_mission].GetComponentsInChildren<Text>(true);
            textR[0].color = new Color(1f, 0.776f, 0f);
            textR[1].color = new Color(1f, 0.776f, 0f);
            Image[] images = mission_obj[n_mission].GetComponentsInChildren<Image>();
            if (!images[2].enabled)
            {
                print("tim s pr " + progress_mission[n_mission]);
                SaveMission(n_mission, progress_mission[n_mission]);
                images[2].enabled = true;
            }
        }
        if (SaveJSON.m[n_mission].m == 1)
        {
            Image[] images = mission_obj[n_mission].GetComponentsInChildren<Image>();
            if (!images[2].enabled)
            {
                if (!progress_mission.ContainsKey(n_mission))
                {
                    progress_mission.Add(n_mission, 0);
                }
                Text[] textR = mission_obj[n_mission].GetComponentsInChildren<Text>(true);
                // For n = 3, the first two calls show "1 of 3" and "2 of 3" with the coin hidden,
                // and the third reaches 3, shows the reward and saves.
                if (progress_mission[n_mission] < SaveJSON.m[n_mission].n)
                {
                    progress_mission[n_mission] = progress_mission[n_mission] + 1;
                    if (SaveJSON.m[n_mission].n != 1)
                    {
                        MenuMissionCompleteCoinF.gameObject.SetActive(false);
                        MenuMissionCompleteCoin.GetComponentInChildren<Image>(true).gameObject.SetActive(false);
                        textR[1].text = progress_mission[n_mission]+" of "+ SaveJSON.m[n_mission].n.ToString();
                        MenuMissionCompleteText.text = SaveJSON.m[n_mission].t+ "  " + textR[1].text;
                        MenuMissionCompleteTextF.text = MenuMissionCompleteText.text;
                        MenuMissionCompleteCoin.text = string.Empty;
                        MenuMissionCompleteCoinF.text = MenuMissionCompleteCoin.text;
                        // A reward of 0 plays the no-coin animation, any other value plays the
                        // regular one.
                        if (SaveJSON.m[n_mission].c == 0)
                        { 
                            SendMessage("mission_complete_anim_n");
                        }
                        else
                        {
                            SendMessage("mission_complete_anim");
                        }
                    }
                    print("add in complete");
                    // When the count reaches n, the coin display is shown, the row turns gold and
                    // is marked done, and the progress is saved.
                    if (progress_mission[n_mission] == SaveJSON.m[n_mission].n)
                    {
                        MenuMissionCompleteCoin.GetComponentInChildren<Image>(true).gameObject.SetActive(true);
                        MenuMissionCompleteCoinF.gameObject.SetActive(true);
                        print("Mission complete "+ SaveJSON.m[n_mission].n);
                        if (SaveJSON.m[n_mission].n != 1)
                        {
                            MenuMissionCompleteText.text = SaveJSON.m[n_mission].t+ "  " + textR[1].text;
                        }
                        else
                        {
                            MenuMissionCompleteText.text = SaveJSON.m[n_mission].t;
                        }
                        MenuMissionCompleteTextF.text = MenuMissionCompleteText.text;
                        MenuMissionCompleteCoin.text = SaveJSON.m[n_mission].c.ToString();
                        MenuMissionCompleteCoinF.text = MenuMissionCompleteCoin.text;
                        textR[0].color = new Color(1f, 0.776f, 0f);
                        textR[1].color = new Color(1f, 0.776f, 0f);
                        Image[] isSpriteR1 = mission_obj[n_mission].GetComponentsInChildren<Image>();
                        isSpriteR1[2].enabled = true;
                        SaveMission(n_mission, progress_mission[n_mission]);
                        // A reward of 1 plays the star animation, 0 the no-coin one, and anything
                        // else the coin one.
                        if (SaveJSON.m[n_mission].c == 1)
                        {
                            SendMessage("mission_complete_anim_star");
                        }
                        else if (SaveJSON.m[n_mission].c == 0)
                        {
                            SendMessage("mission_complete_anim_n");
                        }
                        else
                        {
                            SendMessage("mission_complete_anim");
                        }
                    }

                }
            }
        }
    }
    public void SelectPogoda()
    {
        if (GB.b_col_on)
        {
            Pogoda.SetActive(false);
        }
        else
        {
            Pogoda.SetActive(true);
        }
    }
    public void load_obj_physic(List<objects_prop> obj_load)
    {
        if (GB.savCheckpoint != new Vector3(0, 0, 0)) chec_n = true;
        RageSpline[] splines = GameObject.Find("Objects").GetComponentsInChildren<RageSpline>(true);
        int rca = 0;
        int ji = 0;
        foreach (RageSpline ph in splines)
        {
            //рестарт
            if (GB.Restart)
            {
                if (ph.tr_stay == 0) chec_del = false;
                else if (ph.tr_stay == 1)
                {
                    chec_del = true;
                    ph.switch_add = 1;
                }
                else if (ph.tr_stay == 2 & chec_n)
                {
                    chec_del = true;
                    ph.switch_add = 1;
                }
                //если не было чекпоинта, но стоит флаг "появляется с checkpoint", то вернуть
                if (!chec_n & ph.tr_stay == 2)
                {
                    ph.switch_add = 0;
                    chec_del = false;
                }
            }
            // Objects named "t" are hidden with their collider disabled, and their trigger
            // scripts, audio sources, rigidbody and joints are removed while the object is briefly
            // inactive.
            if (ph.gameObject.name == "t")
            {
                boxColliderObj = ph.gameObject;
                boxColliderObj.GetComponent<PolygonCollider2D>().isTrigger = false;
                boxColliderObj.SetActive(true);
                ph.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                ph.Visible = false;
                boxColliderObj.SetActive(false);
                Rigidbody2D rig = boxColliderObj.GetComponent<Rigidbody2D>();
                //Ядалить компоненты
                if (ph.gameObject.GetComponent<TriggerAct>() & !chec_del)
                {
                    TriggerAct[] gets = ph.gameObject.GetComponents<TriggerAct>();
                    foreach (TriggerAct get in gets)
                    {
                        DestroyImmediate(get);
                    }

                }
                if (ph.GetComponent<AudioSource>())
                {

                    AudioSource[] ass = ph.gameObject.GetComponents<AudioSource>();
                    foreach (AudioSource get in ass)
                    {
                        DestroyImmediate(get);
                    }
                }
                if (rig)
                {
                    if (rig.GetComponent<obj_trig_rot>())
                    {
                        DestroyImmediate(rig.GetComponent<obj_trig_rot>());
                    }
                    HingeJoint2D targetHJ = boxColliderObj.GetComponent<HingeJoint2D>();
                    DestroyImmediate(targetHJ);

                    FixedJoint2D targetFJ = boxColliderObj.GetComponent<FixedJoint2D>();
                    if (targetFJ)
                        DestroyImmediate(targetFJ);
                    DestroyImmediate(rig);
                }

                boxColliderObj.SetActive(true);
                ji++;
            }
            if (ph.gameObject.name == "p" | ph.gameObject.name == "b" | ph.gameObject.name == "l" | ph.gameObject.name == "c")
            {
                // The kill flag is restored from the saved data before anything else.
                ph.tr_kill = obj_load[rca].k;
                boxColliderObj = ph.gameObject;
                boxColliderObj.GetComponent<PolygonCollider2D>().isTrigger = false;
                if (!chec_del)
                {
                    boxColliderObj.SetActive(true);
                    ph.Visible = true;
                }
                //Ядалить компоненты
                if (ph.gameObject.GetComponent<TriggerAct>() & !chec_del)
                {
                    TriggerAct[] gets = ph.gameObject.GetComponents<TriggerAct>();
                    foreach (TriggerAct get in gets)
                    {
                        DestroyImmediate(get);
                    }

                }
                if (ph.GetComponent<AudioSource>())
                {

                    AudioSource[] ass = ph.gameObject.GetComponents<AudioSource>();
                    foreach (AudioSource get in ass)
                    {
                        DestroyImmediate(get);
                    }
                }
                // A spline marked for reload is deactivated, loses its physics components and any
                // first child, gets its saved position and scale back with rotation zeroed, and is
                // reactivated.
                if (ph.reload == true & !chec_del)
                {
                    boxColliderObj.SetActive(false);
                    Rigidbody2D rig = boxColliderObj.GetComponent<Rigidbody2D>();

                    ph.gameObject.GetComponent<PolygonCollider2D>().enabled = true;
                    if (rig)
                    {
                        if (rig.GetComponent<obj_trig_rot>())
                        {
                            DestroyImmediate(rig.GetComponent<obj_trig_rot>());
                        }
                        // GetComponentsInChildren includes the object itself at index 0, so index
                        // 1 is its first child.
                        Transform[] childs = boxColliderObj.GetComponentsInChildren<Transform>(true);
                        if (childs.Length > 1)
                        {
                            DestroyImmediate(childs[1].gameObject);
                        }
                        ConstantForce2D targetCF = boxColliderObj.GetComponent<ConstantForce2D>();
                        if (targetCF)
                        {
                            DestroyImmediate(targetCF);
                        }
                        FixedJoint2D[] targetFJ = boxColliderObj.GetComponents<FixedJoint2D>();
                        foreach (FixedJoint2D get in targetFJ)
                        {
                            DestroyImmediate(get);
                        }
                        HingeJoint2D[] targetHJ = boxColliderObj.GetComponents<HingeJoint2D>();
                        foreach (HingeJoint2D get in targetHJ)
                        {
                            DestroyImmediate(get);
                        }
                        Rigidbody2D gg = boxColliderObj.GetComponent<Rigidbody2D>();
                        gg.isKinematic = true;
                        DestroyImmediate(gg);
                        DestroyImmediate(rig);
                    }
                    boxColliderObj.transform.position = new Vector3(obj_load[rca].p.x, obj_load[rca].p.y, obj_load[rca].p.z);
                    boxColliderObj.transform.eulerAngles = new Vector3(0, 0, 0);
                    boxColliderObj.transform.localScale = new Vector3(obj_load[rca].s.x, obj_load[rca].s.y, 1);
                    boxColliderObj.SetActive(true);
                    ph.reload = false;
                }
                // On a nonzero layer the material is copied before _Reff is changed, so the change
                // does not affect a shared material.
                if (obj_load[rca].i != 0)
                {
                    Renderer isSpriteRen = ph.GetComponent<Renderer>();
                    if (ph.light == 1)
                    {
                        ph.GetComponent<Renderer>().material = new Material(Shader.Find("Sprites/SFSoftShadowNoLight"));
                    }
                    isSpriteRen.material = new Material(isSpriteRen.material);
                    isSpriteRen.material.SetInt("_Reff", 0);
                }
                // Static objects (mass 0) get their collision mode back: o 0 is default, 1 means
                // no collision (a disabled trigger), 2 collides with the player only, 3 with
                // objects only.
                if (obj_load[rca].m == 0)
                {
                    if (obj_load[rca].o == 0)
                    {
                        boxColliderObj.layer = LayerMask.NameToLayer("Default");
                    }
                    if (obj_load[rca].o == 1)
                    {
                        boxColliderObj.layer = LayerMask.NameToLayer("Default");
                        ph.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
                        if (ph.gameObject.GetComponent<PolygonCollider2D>())
                        {
                            ph.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                        }
                    }
                    if (obj_load[rca].o == 2)
                    {
                        boxColliderObj.layer = LayerMask.NameToLayer("player only");
                    }
                    if (obj_load[rca].o == 3)
                    {
                        boxColliderObj.layer = LayerMask.NameToLayer("objects only");
                    }
                }
                //----------------------------------
                if (obj_load[rca].m > 0)
                {
				    boxColliderObj = ph.gameObject;
                    if (!chec_del)
                    {
                        boxColliderObj.transform.position = new Vector3(obj_load[rca].p.x, obj_load[rca].p.y, obj_load[rca].p.z);
                        boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[rca].r, Vector3.forward);
                        boxColliderObj.transform.localScale = new Vector3(obj_load[rca].s.x, obj_load[rca].s.y, 1);
                    }
					GB.Rage = ph;
					Renderer isSpriteRen = GB.Rage.GetComponent<Renderer>();
					if(obj_load[rca].o == 1)
					{
						ph.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
						if(ph.gameObject.GetComponent<PolygonCollider2D>())
						{
							ph.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
						}
					}
                    if (obj_load[rca].o == 2)
                    {
                        boxColliderObj.layer = LayerMask.NameToLayer("player only");
                    }
                    if (obj_load[rca].o == 3)
                    {
                        boxColliderObj.layer = LayerMask.NameToLayer("objects only");
                    }
                    if (obj_load[rca].m > 0)
                    {
                        isSpriteRen.material.SetInt("_Reff", 0);
                        GB.Rage.tag = "dynamic";
                        if (!boxColliderObj.GetComponent<Rigidbody2D>())
                        {
                            Rigidbody2D boxRigidbody = boxColliderObj.AddComponent<Rigidbody2D>();
						    boxRigidbody.mass = obj_load[rca].m;
						    boxRigidbody.interpolation=RigidbodyInterpolation2D.Interpolate;
                            boxRigidbody.sleepMode = RigidbodySleepMode2D.NeverSleep;
                        }
                        else
                        {
                            Rigidbody2D rigif = boxColliderObj.GetComponent<Rigidbody2D>();
                            // An existing rigidbody is switched to Static and back to Dynamic,
                            // which resets its physics state; velocities are then zeroed.
                            rigif.bodyType = RigidbodyType2D.Static;
                            rigif.bodyType = RigidbodyType2D.Dynamic;
                        }
                    }
                    Rigidbody2D rigAll = boxColliderObj.GetComponent<Rigidbody2D>();
					rigAll.velocity = Vector2.zero;
					rigAll.angularVelocity = 0;
                }
                // Hidden-until-triggered objects get a transparent fill and a trigger collider,
                // and the reload flag makes the next restart put them back.
                if (ph.tr_hide == 1)
                {
                    ph.SetFillColor1(new Color(0, 0, 0, 0));
                    ph.RefreshMeshInEditor(true, true, false);
                    ph.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
					ph.reload = true;
                }

                rca++;
            }   
        }
        // Special splines: those named "s" are made invisible without a collider, and those named
        // "w" are deactivated.
        RageSpline[] specialSplines = GameObject.Find("Special").GetComponentsInChildren<RageSpline>(true);
        int riir = 0;
        foreach (RageSpline ph in specialSplines)
        {
            boxColliderObj = ph.gameObject;
            boxColliderObj.GetComponent<PolygonCollider2D>().isTrigger = false;
            if (ph.gameObject.name == "s")
            {
                ph.Visible = false;
                if (ph.gameObject.GetComponent<PolygonCollider2D>())
                {
                    ph.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                }
            }
            if (ph.gameObject.name == "w")
            {
                ph.gameObject.SetActive(false);
            }
            riir++;
		}
    }
    public void load_lights(List<lights_prop> obj_load)
    {
        for (int riir = 0; riir < obj_load.Count; riir++)
        {
            editorF.CreateLight(
                obj_load[riir].p.x,
                obj_load[riir].p.y,
                obj_load[riir].r,
                new Color(obj_load[riir].c.x, obj_load[riir].c.y, obj_load[riir].c.z, obj_load[riir].c.w),
                obj_load[riir].w,
                obj_load[riir].h,
                obj_load[riir].t,
                obj_load[riir].i,
                obj_load[riir].z,
                Special.transform, false, obj_load[riir].gr // куда
            );
            //если на старте
            if (!GBgame.load_level)
            {
                // An id of 0 means take the running counter, otherwise the saved id is used; the
                // counter goes up in both cases. For example, saved ids [0, 7, 0] become 1, 7, 3,
                // and an explicit id that clashes with one already used makes Dictionary.Add
                // throw.
                if (obj_load[riir].n == 0)
                {
                    nn_load++;
                    GB.Rage.id = nn_load;
                    Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
                }
                else
                {
                    nn_load++;
                    GB.Rage.id = obj_load[riir].n;
                    Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
                }
            }
        }
    }

    public void load_text(List<text_prop> obj_load)
    {
        for (int riir = 0; riir < obj_load.Count; riir++)
        {
            editorF.CreateText(
                obj_load[riir].p,
                obj_load[riir].r,
                new Color(obj_load[riir].c.x, obj_load[riir].c.y, obj_load[riir].c.z, obj_load[riir].c.w),
                obj_load[riir].t,
                obj_load[riir].i,
                obj_load[riir].l,
                obj_load[riir].z,
                Objects.transform, // куда
                obj_load[riir].a,
                obj_load[riir].s,
                obj_load[riir].b, false, obj_load[riir].gr
                );
            //если на старте
            if (!GBgame.load_level)
            {
                if (obj_load[riir].n == 0)
                {
                    nn_load++;
                    GB.Rage.id = nn_load;
                    Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
                }
                else
                {
                    nn_load++;
                    GB.Rage.id = obj_load[riir].n;
                    Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
                }
            }
            if (GB.Rage.gameObject.GetComponent<PolygonCollider2D>())
            {
                GB.Rage.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            }
        }
    }
    public void load_switch(List<switch_prop> obj_load)
    {
        for (int riir = 0; riir < obj_load.Count; riir++)
        {
            editorF.CreateSwitch(
                obj_load[riir].p.x,
                obj_load[riir].p.y,
                obj_load[riir].r,
                obj_load[riir].s,
                new Color(obj_load[riir].c.x, obj_load[riir].c.y, obj_load[riir].c.z, obj_load[riir].c.w),
                obj_load[riir].z,
                obj_load[riir].o1, obj_load[riir].o2, obj_load[riir].i,
                obj_load[riir].a, obj_load[riir].d, obj_load[riir].on, obj_load[riir].o, obj_load[riir].m,
                obj_load[riir].mi,
                obj_load[riir].so,
                obj_load[riir].ch, obj_load[riir].w, obj_load[riir].f,
                Special.transform, false, obj_load[riir].gr // куда
            );
        }
    }
    public void load_obj2(List<objects_prop> obj_load)
    {
    }
    public void load_obj(List<objects_prop> obj_load)
    {
        for (int riir = 0; riir < obj_load.Count; riir++)
        {
            boxColliderObj = new GameObject();
            boxColliderObj.name = obj_load[riir].t;
            boxColliderObj.tag = "drag";
            boxColliderObj.transform.position = new Vector3(obj_load[riir].p.x, obj_load[riir].p.y, obj_load[riir].p.z);
            boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[riir].r, Vector3.forward);
            boxColliderObj.transform.localScale = new Vector3(obj_load[riir].s.x, obj_load[riir].s.y, 1);
            GB.Rage = boxColliderObj.AddComponent<RageSpline>();
            GB.Rage.SetFill(RageSpline.Fill.Solid);
            GB.Rage.SetFillColor1(new Color(obj_load[riir].c.x, obj_load[riir].c.y, obj_load[riir].c.z, obj_load[riir].c.w));
            // Points 0 and 1 are set in place and the rest are added, so each entry needs at least
            // two points in v.
            GB.Rage.SetNatural(0, obj_load[riir].v[0].natural);
            GB.Rage.SetPoint(0, obj_load[riir].v[0].point);
            GB.Rage.SetInControlPositionPointSpace(0, obj_load[riir].v[0].inCtrl);
            GB.Rage.SetOutControlPositionPointSpace(0, obj_load[riir].v[0].outCtrl);

            GB.Rage.SetNatural(1, obj_load[riir].v[1].natural);
            GB.Rage.SetPoint(1, obj_load[riir].v[1].point);
            GB.Rage.SetInControlPositionPointSpace(1, obj_load[riir].v[1].inCtrl);
            GB.Rage.SetOutControlPositionPointSpace(1, obj_load[riir].v[1].outCtrl);

            for (int ii = 2; ii < obj_load[riir].v.Length; ii++)
            {
                GB.Rage.AddPoint(ii, obj_load[riir].v[ii].point);

                GB.Rage.SetNatural(ii, obj_load[riir].v[ii].natural);
                GB.Rage.SetInControlPositionPointSpace(ii, obj_load[riir].v[ii].inCtrl);
                GB.Rage.SetOutControlPositionPointSpace(ii, obj_load[riir].v[ii].outCtrl);

            }
            GB.Rage.VertexDensity = obj_load[riir].g;
            GB.Rage.antiAliasingWidth = 0;
            GB.Rage.LockPhysicsToAppearence = true;
            // Objects named "l" are drawn as an unfilled outline of width w with line physics; all
            // others get polygon physics.
            if (GB.Rage.name == "l")
            {
                GB.Rage.SetOutline(RageSpline.Outline.Free);
                GB.Rage.fill = RageSpline.Fill.None;
                GB.Rage.SetPhysics(RageSpline.Physics.Line);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.SetOutlineColor1(new Color(obj_load[riir].c.x, obj_load[riir].c.y, obj_load[riir].c.z, obj_load[riir].c.w));
                GB.Rage.OutlineWidth = obj_load[riir].w;
            }
            else
            {
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
            }
            GB.Rage.layer = obj_load[riir].i;
            GB.Rage.shadow = obj_load[riir].h;
            GB.Rage.light = obj_load[riir].li;
            
            GB.Rage.tr_hide = obj_load[riir].hi;
            GB.Rage.tr_stay = obj_load[riir].st;
            GB.Rage.tr_kill = obj_load[riir].k;
            
            // The mesh is refreshed before the collider is read, because the following lines
            // expect a PolygonCollider2D on the object.
            GB.Rage.RefreshMeshInEditor(true, true, true);
            boxColliderObj.GetComponent<PolygonCollider2D>().isTrigger = false;
            if (obj_load[riir].o == 1)
            {
                boxColliderObj.GetComponent<PolygonCollider2D>().isTrigger = true;
                if (boxColliderObj.GetComponent<PolygonCollider2D>())
                {
                    boxColliderObj.GetComponent<PolygonCollider2D>().enabled = false;
                }
            }
            //---- sorting layer ------
            Renderer isSpriteRenderer = boxColliderObj.GetComponent<Renderer>();
            // Layer i picks the sorting layer, for example i = 2 gives "z 2", and l sets the order
            // within it.
            isSpriteRenderer.sortingLayerName = "z " + obj_load[riir].i;
            isSpriteRenderer.sortingOrder = obj_load[riir].l;

            // Ids are assigned as in load_lights; because objects are created first, an entry's
            // automatic id equals its position in the list plus one.
            if (obj_load[riir].n == 0)
            {
                nn_load++;
                GB.Rage.id = nn_load;
                Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
            }
            else
            {
                nn_load++;
                GB.Rage.id = obj_load[riir].n;
                Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
            }
            if (obj_load[riir].li == 1)
            {
                boxColliderObj.GetComponent<Renderer>().material = new Material(Shader.Find("Sprites/SFSoftShadowNoLight"));
            }
            // Each object gets its own material copy, so later _Reff changes affect only this
            // object.
            isSpriteRenderer.material = new Material(isSpriteRenderer.material);
            isSpriteRenderer.material.name = "newMat";

            editorF.LightZ(obj_load[riir].i, isSpriteRenderer);
            if (obj_load[riir].i != 0)
            {
                isSpriteRenderer.material = new Material(isSpriteRenderer.material);
                isSpriteRenderer.material.SetInt("_Reff", 0);
            }
            if (obj_load[riir].o != 1)
            {
                // Collidable objects get their own physics material: friction is f squared times
                // 0.01 and bounciness b times 0.02, for example f = 10 and b = 25 give 1.0 and
                // 0.5.
                PhysicsMaterial2D pm = new PhysicsMaterial2D();
                pm.name = "m";
                pm.friction = obj_load[riir].f*obj_load[riir].f*0.01f;
                pm.bounciness = obj_load[riir].b * 0.02f;
                PolygonCollider2D boxCollider = boxColliderObj.GetComponent<PolygonCollider2D>();
                boxCollider.sharedMaterial = pm;
            }
            if (obj_load[riir].o == 2)
            {
                boxColliderObj.layer = LayerMask.NameToLayer("player only");
            }
            if (obj_load[riir].o == 3)
            {
                boxColliderObj.layer = LayerMask.NameToLayer("objects only");
            }
            // Parented under Objects, which is what load_obj_physic later walks on a restart.
            boxColliderObj.transform.parent = Objects.transform;
            // A mass above 0 adds an interpolated rigidbody of that mass and tags the object
            // "dynamic".
            if (obj_load[riir].m > 0)
            {
                isSpriteRenderer.material.SetInt("_Reff", 0);
                Rigidbody2D boxRigidbody = boxColliderObj.AddComponent<Rigidbody2D>();
                boxRigidbody.mass = obj_load[riir].m;
                boxRigidbody.interpolation = RigidbodyInterpolation2D.Interpolate;
                GB.Rage.tag = "dynamic";
            }
            // Hidden objects become a transparent trigger marked for reload, the same state
            // load_obj_physic sets.
            if (GB.Rage.tr_hide == 1)
            {
                GB.Rage.SetFillColor1(new Color(0, 0, 0, 0));
                GB.Rage.RefreshMeshInEditor(true, true, false);
                GB.Rage.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
                GB.Rage.reload = true;
            }
        }
    }
}
