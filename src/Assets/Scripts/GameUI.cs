/*
 * Drives the in-game HUD and menus. Update keeps a run timer and formats it into the time text.
 * Pause, death, finish, rating and leaderboard panels open depending on the static mode string
 * GB.Perehod. Start indexes the buttons from four serialized arrays by GameObject name and wires
 * them to Pause, Resume, Restart, Edit, Exit and Delete. Every way out of a level passes through
 * ExitReset, which restores time scale, audio and shared GB state and saves the camera zoom into
 * the settings file. Leaderboards and ratings use UnityWebRequest coroutines, and each level's
 * best file is LZMA-compressed JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Lean;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.Events;
using UnityEngine.Networking;
using System.Text;
using UnityEngine.Audio;

public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Shared settings object. ExitReset refills it from the persistent settings file before
    /// changing the zoom, so the other fields read from the file are written back unchanged.
    /// </summary>
    public static SettingsClass SettingsJSON = new SettingsClass();
    public GameObject MenuFon;
    public GameObject PauseCommunityMenu;
    public GameObject PauseCommunityMenuLogin;
    public GameObject PauseMenu;
    public GameObject MenuStart;
    public GameObject MenuStartPlayGame;
    public GameObject MenuStartPlayVideo;
    public GameObject FinishMenu;
    public GameObject FinishMenuPlayGame;
    public GameObject FinishMenuCommunity;
    public GameObject ControlButtonsVeh;
    public GameObject ControlButtonsHel;
    public GameObject RestartB;
    public GameObject PauseB;
    public GameObject ButtonMenu;
    public GameObject LifeMenu;
    public GameObject RateMenu;

    public GameObject LifeImg;
    public Text LifeText;

    public GameObject PolosCam;
    public GameObject LineTop;
    public GameObject Dead;
    public Text Times;
    public Text TimesEnd;
    public GameObject records;
    public GameObject Leaderbords_menu;
    public GameObject Leaderbords_fin_menu;

    /// <summary>
    /// Both leaderboard downloads overwrite this object with JsonUtility.FromJsonOverwrite, and its
    /// res list decides which rows get filled.
    /// </summary>
    public LoadBestClass loadBest = new LoadBestClass();
    /// <summary>
    /// Buttons keyed by GameObject name, filled in Start. Dictionary.Add throws if a name repeats
    /// across the four arrays, and a name missing from the arrays throws KeyNotFoundException at
    /// the lookups in Start.
    /// </summary>
    private Dictionary<string, Button> b = new Dictionary<string, Button>();

    public AudioSource source;
    public AudioClip swype_audio;
    public Animator MainAnim;
    public GameObject TextMISSIONS;
    public GameObject TextPOSITION;

    public GameObject Subtitles;
    public Text SubtitlesText;
    public Text TextDead;

    /// <summary>
    /// Set by Finish_level. Once it is true, Update stops advancing and redrawing the run timer.
    /// </summary>
    private bool FinishLevel;
    public GameObject HelpButton;

    public GameObject GameMenu;

    Touch t = new Touch();
    Vector3 startPosition = Vector3.zero;
    /// <summary>
    /// Elapsed run time in seconds. It grows only while GB.pause_start is true. Start restores it
    /// from GB.sav_timer when a checkpoint is saved, and the restart methods store it back there
    /// before reloading.
    /// </summary>
    private float timer;

    /// <summary>
    /// Rating read from the level's best file in Finish_level_end. While it is non-zero, RateLevel
    /// ignores new picks.
    /// </summary>
    private int Rate;
    /// <summary>
    /// Rating the player picked with RateLevel. ExitReset saves it in community mode when it is
    /// non-zero.
    /// </summary>
    private int Rate_set;
    public GameObject TextRate;

    public Button[] MainButtons;
    public Button[] PauseButtons;
    public Button[] PauseCommunityButtons;
    public Button[] PauseCommunityButtonsLog;

    /// <summary>
    /// Index of the highlighted button, shared by scale_button, norm_button and trask_button.
    /// Finish_level resets it to 0.
    /// </summary>
    private int select_button_menu;

    public static string showMenu = "pause";
    /// <summary>
    /// Set true when a pause or finish screen opens, and cleared by Start and by a resume through
    /// togglePause.
    /// </summary>
    public static bool MenuOpen;

    public GameObject MissionMenu;
    public Text TimeMissionText;
    public Toggle TimeMissionOk;


    bool next_b_show;
    /// <summary>
    /// Set by Resume just before it calls togglePause, so that togglePause takes its closing
    /// branch. togglePause clears it again.
    /// </summary>
    bool resumeB;
    public AudioMixerGroup mixer;
    /// <summary>
    /// Counts Leaderboard calls. The first call starts the download, and the second hides the panel
    /// and resets the count to 0.
    /// </summary>
    private int l_show = 0;

    public Image im_btn;

    public GameObject BackgroundSubtitles;

    public float minimumSwipeDistanceY;
    public float minimumSwipeDistanceX;
    bool stop;
    
    /// <summary>
    /// Written on each single-finger touch. It is true when that touch started outside the GUI.
    /// </summary>
    public static bool ZoomOn;

    /// <summary>
    /// sk_act is true while the skip hint is showing. sk_phone is true while the mouse or finger is
    /// held down. sc_b becomes 1 after Space triggers the skip, so the skip fires only once.
    /// </summary>
    bool sk_act;
    bool sk_phone;
    int sc_b;

    /// <summary>
    /// Hides the subtitle panel.
    /// </summary>
    public void DelSubtitles(RageSpline txt)
    {
        Subtitles.SetActive(false);
    }

    /// <summary>
    /// Copies the text, alignment and colour of the first TextMesh under the spline (inactive ones
    /// included) into the UI subtitle text. It then hides the 3D text so it is not shown twice.
    /// Left, center and right alignment map to the matching middle anchors. If no TextMesh is
    /// found, text_3d is null and the first access throws.
    /// </summary>
    public void ShowSubtitles(RageSpline txt)
    {
        TextMesh text_3d = txt.GetComponentInChildren<TextMesh>(true);

        SubtitlesText.text = text_3d.text;
        text_3d.gameObject.SetActive(false);
        if (text_3d.alignment == TextAlignment.Left)
        {
            SubtitlesText.alignment = TextAnchor.MiddleLeft;
        }
        if (text_3d.alignment == TextAlignment.Center)
        {
            SubtitlesText.alignment = TextAnchor.MiddleCenter;
        }
        if (text_3d.alignment == TextAlignment.Right)
        {
            SubtitlesText.alignment = TextAnchor.MiddleRight;
        }
        SubtitlesText.color = text_3d.color;

        Subtitles.SetActive(true);
    }

    /// <summary>
    /// Clears the shared ad timer.
    /// </summary>
    void sbros_ads()
    {
        GBgame.ads_timer = 0;
        print("sbros ads");
    }

    /// <summary>
    /// Plays the swipe clip at half volume only while GB.sound_off is 0.
    /// </summary>
    public void SelectSound()
    {
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(swype_audio, 0.5f);
        }
    }
    /// <summary>
    /// Shows a banner ad through the ad SDK, but only when the application's product name equals
    /// the one name checked here.
    /// </summary>
    void RequestBanner()
    {
        if (Application.productName == "Draw Rider 2")
        {
            AppodealAds.Unity.Api.Appodeal.show(8);
            print("banner");
        }
    }

    /// <summary>
    /// Shows an interstitial only when GBgame.ads_timer is exactly 1 and the product name matches.
    /// It then clears the timer, so a second call right away shows nothing.
    /// </summary>
    void RequestInterstitial()
    {
        if (GBgame.ads_timer == 1 & Application.productName == "Draw Rider 2")
        {
            AppodealAds.Unity.Api.Appodeal.show(131);
            print("Interstitial");
            GBgame.ads_timer = 0;
        }
    }

    /// <summary>
    /// Chooses the pause panel from GB.Perehod. Both play modes get the community panel and the
    /// editor gets the plain panel. In community mode, release builds show the owner panel (the one
    /// with Delete) only when the login equals the level's author. Debug builds show the plain
    /// community panel for an empty login and the owner panel for one fixed account name.
    /// </summary>
    void Pause()
    {
        colission.isColl = 0;
        ButtonMenu.SetActive(false);
        MenuFon.SetActive(true);
        if (GB.Perehod == "PlayGame" | GB.Perehod == "PlayChallenge")
        {
            showMenu = "pauseCommunity";
            PauseCommunityMenu.SetActive(true);
            togglePause();
        }
        if (GB.Perehod == "GameEditor")
        {
            showMenu = "pause";
            PauseMenu.SetActive(true);
            togglePause();
        }
        if (GB.Perehod == "community")
        {
            // Debug.isDebugBuild switches between the author check and the debug-only account
            // check.
            if (!Debug.isDebugBuild)
            {
                if (GB.Login != GB.LevUser)
                {
                    showMenu = "pauseCommunity";
                    PauseCommunityMenu.SetActive(true);
                    togglePause();
                }
                if (GB.Login == GB.LevUser)
                {
                    showMenu = "pauseCommunityLog";
                    PauseCommunityMenuLogin.SetActive(true);
                    togglePause();
                    print("OPEN");
                }
            }
            else
            {
                if (String.IsNullOrEmpty(GB.Login))
                {
                    showMenu = "pauseCommunity";
                    PauseCommunityMenu.SetActive(true);
                    togglePause();
                }
                if (GB.Login == "torraNex")
                {
                    showMenu = "pauseCommunityLog";
                    PauseCommunityMenuLogin.SetActive(true);
                    togglePause();
                    print("OPEN DEV");
                }
            }
        }
        MenuOpen = true;
    }

    /// <summary>
    /// Toggles between paused and running. When the time scale is not 0, it routes the music
    /// through the mixer group, pauses the AudioListener, sets the time scale to 0 and returns
    /// true. When time is already stopped, it closes the panels only if Resume asked for it, and it
    /// returns false on every path of that branch.
    /// </summary>
    bool togglePause()
    {
        if (Time.timeScale == 0)
        {
            // Normalized time 1 jumps the pause animation straight to its last frame.
            MainAnim.Play("pause_menu_m", 0, 1f);
            if (resumeB == true)
            {
                MenuFon.SetActive(false);
                ButtonMenu.SetActive(true);
                if (GB.HideMenu == true)
                {
                    ButtonMenu.SetActive(false);
                }
                PauseMenu.SetActive(false);
                PauseCommunityMenu.SetActive(false);
                PauseCommunityMenuLogin.SetActive(false);
                // Time restarts only if the run had already started. Resuming from the pause menu
                // before the start keeps the game frozen at time scale 0.
                if (GB.pause_start == true)
                {
                    Time.timeScale = 1;
                }
                resumeB = false;
                MenuOpen = false;
                return false;
            }
            else if (resumeB == false)
            {
                // Time is already stopped but no resume was asked for. Only the audio is muted,
                // and any panel Pause just opened stays visible.
                if (GameObject.Find("GameMusic"))
                {
                    GameObject.Find("GameMusic").GetComponent<AudioSource>().outputAudioMixerGroup = mixer;
                    AudioListener.pause = true;
                }
            }
            resumeB = false;
            MenuOpen = false;
            return false;
        }
        else
        {
            MainAnim.Play("pause_menu_m", 0, 1f);
            if (GameObject.Find("GameMusic"))
            {
                GameObject.Find("GameMusic").GetComponent<AudioSource>().outputAudioMixerGroup = mixer;
                AudioListener.pause = true;
            }
            Time.timeScale = 0;
            MenuOpen = true;
            return true;
        }
    }

    /// <summary>
    /// Death screen. It sets GB.dead, sends UpalScreen_off to the current player's object from
    /// SelectPlayer.Players, shows a banner and hides both control sets.
    /// </summary>
    public void DeadShow()
    {
        GB.dead = true;
        Dead.SetActive(true);
        Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].gameObject.SendMessage("UpalScreen_off");
        RequestBanner();
        ControlButtonsHel.SetActive(false);
        ControlButtonsVeh.SetActive(false);
    }

    /// <summary>
    /// resumeB must be set before togglePause so that the panels close. The music's mixer group is
    /// cleared and the listener unpaused after that.
    /// </summary>
    void Resume()
    {
        resumeB = true;
        togglePause();
        MainAnim.Play("pause_menu_m_b");
        if (GameObject.Find("GameMusic"))
        {
            GameObject.Find("GameMusic").GetComponent<AudioSource>().outputAudioMixerGroup = null;
            AudioListener.pause = false;
        }

    }

    /// <summary>
    /// Shared teardown before leaving or reloading a level. With savCheck false it fully resets
    /// lives to 3 and clears the checkpoint, timer and camera. With savCheck true it keeps the
    /// checkpoint and, in a play mode with a saved checkpoint and the matching product name, costs
    /// one life. For example, 3 lives become 2 and the text shows 2, while 0 becomes -1 and
    /// LifeMenu opens. At -1 no life is taken and LifeMenu still opens.
    /// </summary>
    void ExitReset(bool savCheck)
    {
        GB.HideMenu = false;
        AppodealAds.Unity.Api.Appodeal.hide(4);

        // The community rating is saved before the rest of the shared state is cleared.
        if (GB.Perehod == "community" && Rate_set != 0)
        {
            RateSave();
        }

        // Time scale, audio and control state are restored so that the next scene does not start
        // paused or muted.
        Time.timeScale = 1;
        GB.dead = false;
        GB.Gaz = 0;
        GB.Control = false;
        GB.POSE = 0;
        GB.PLAYER = 0;
        GB.player_col = 0;

        if (GameObject.Find("GameMusic"))
        {
            GameObject.Find("GameMusic").GetComponent<AudioSource>().outputAudioMixerGroup = null;
            AudioListener.pause = false;
        }

        if (savCheck == false)
        {
            GB.life = 3;
            GB.savCheckpoint = new Vector3(0, 0, 0);
            GB.sav_timer = 0;
            GB.savCam = new Vector3(0, 0, 0);
        }
        else if (GB.Perehod == "PlayGame" | GB.Perehod == "PlayChallenge" && GB.savCheckpoint != new Vector3(0, 0, 0) & Application.productName == "Draw Rider 2")
        {
            ButtonMenu.SetActive(false);
            Camera.main.GetComponent<Animator>().Play("buttonhide");
            if (GB.life >= 0)
            {
                GB.life -= 1;
                if (GB.life > 0)
                {
                    LifeText.text = GB.life.ToString();
                }
                if (GB.life < 0)
                {
                    LifeMenu.SetActive(true);
                    print("life 0");
                }
            }
            if (GB.life < 0)
            {
                LifeMenu.SetActive(true);
                print("life 0");

            }
        }

        // Undoes the trigger-hit setting that Start turned off.
        Physics2D.queriesHitTriggers = true;

        // File.ReadAllText throws if the settings file does not exist, and then nothing after this
        // line runs.
        string fromJsonSAV = File.ReadAllText(Application.persistentDataPath + "/settings");
        JsonUtility.FromJsonOverwrite(fromJsonSAV, SettingsJSON);

        // The zoom is taken from the camera's local z position at the moment of leaving.
        GB.CameraZoom = Camera.main.transform.localPosition.z;
        SettingsJSON.camera = GB.CameraZoom;
        string toJson = JsonUtility.ToJson(SettingsJSON);
        File.WriteAllText(Application.persistentDataPath + "/settings", toJson);

        RequestInterstitial();

        showMenu = "pause";
    }

    /// <summary>
    /// Moves to the next entry of SelectLevel.LevelName. With 5 levels and the current one at index
    /// 4, 4+1 &gt;= 5, so it exits instead. A name not in the list gives IndexOf -1, so the first
    /// level loads. The load runs through the CanvasLoading prefab after GBgame.load_level is
    /// cleared.
    /// </summary>
    public void NextLev()
    {
        if (SelectLevel.LevelName.IndexOf(GB.LevelName) + 1 >= SelectLevel.LevelName.Count)
        {
            Exit();
            return;
        }
        SendMessage("missionClear");
        ExitReset(false);

        FinishCollision.fin = false;
        SendMessage("DeleteBlood");
        SendMessage("DeleteStatic");
        int lev_curr = SelectLevel.LevelName.IndexOf(GB.LevelName);
        int next_lev = lev_curr + 1;
        GB.LevelName = SelectLevel.LevelName[next_lev];
        GBgame.load_level = false;

        GameObject canvasLoad = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
        GameObject canvasLoad_Clone = Instantiate(canvasLoad, canvasLoad.transform.position, canvasLoad.transform.rotation);
    }

    /// <summary>
    /// Downloads the level's best times. On success it shows the panel, writes placeholders into
    /// the rows, then fills one row per result in the order received, numbered from 1. A time of
    /// 83.25 seconds gives min 1, sec 23 and ms 250, shown as 01:23:250. On failure it only logs
    /// the error.
    /// </summary>
    IEnumerator get_rec(string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();
        if (String.IsNullOrEmpty(www.error))
        {
            Leaderbords_menu.SetActive(true);
            Debug.Log("load text " + www.downloadHandler.text);
            JsonUtility.FromJsonOverwrite(www.downloadHandler.text, loadBest);
            Outline[] go = records.GetComponentsInChildren<Outline>();
            for (int i = 1; i < 10; ++i)
            {
                go[i].GetComponent<Text>().text = (i + 1).ToString();
                go[i].GetComponentsInChildren<Text>()[1].text = "----:----:-----";
                go[i].GetComponentsInChildren<Text>()[2].text = "----------------";
            }
            int n = 0;
            foreach (rec_dat i in loadBest.res)
            {
                int min = Mathf.FloorToInt(i.time / 60f);
                int sec = Mathf.FloorToInt(i.time % 60);
                float milliseconds = (i.time * 1000) % 1000;
                Debug.Log("load time " + i.time);
                go[n].GetComponent<Text>().text = (n + 1).ToString() + ":";
                go[n].GetComponentsInChildren<Text>()[1].text = string.Format("{0:00}:{1:00}:{2:000}", min, sec, milliseconds);
                go[n].GetComponentsInChildren<Text>()[2].text = i.name;
                n++;
                
            }
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
        // The request is disposed on both the success path and the error path.
        www.Dispose();
    }
    /// <summary>
    /// Fills the finish-screen table. Each row is numbered from the server's pos field instead of
    /// its list position. Results beyond the number of rows are skipped. The row whose name equals
    /// the player's login is coloured gold.
    /// </summary>
    IEnumerator get_rec_fin(string url)
    {
        // Spaces become underscores, the same change Finish_level applies to the name it sends, so
        // the comparison uses the server's form of the name.
        string name_text = System.Text.RegularExpressions.Regex.Replace(GB.Login ?? "", " ", "_");
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();
        if (String.IsNullOrEmpty(www.error))
        {
            Debug.Log("load text " + www.downloadHandler.text);
            JsonUtility.FromJsonOverwrite(www.downloadHandler.text, loadBest);
            Outline[] go = Leaderbords_fin_menu.GetComponentsInChildren<Outline>();
            for (int i = 1; i < 5; ++i)
            {
                go[i].GetComponent<Text>().text = ("--:");
                go[i].GetComponentsInChildren<Text>()[1].text = "----:----:-----";
                go[i].GetComponentsInChildren<Text>()[2].text = "----------------";
            }
            int n = 0;
            foreach (rec_dat i in loadBest.res)
            {
                int min = Mathf.FloorToInt(i.time / 60f);
                int sec = Mathf.FloorToInt(i.time % 60);
                float milliseconds = (i.time * 1000) % 1000;
                Debug.Log("load time " + i.time + "go.Length " + go.Length + "n " + n);
                if (n < go.Length)
                {
                    go[n].GetComponent<Text>().text = i.pos.ToString()+":";
                    go[n].GetComponentsInChildren<Text>()[1].text = string.Format("{0:00}:{1:00}:{2:000}", min, sec, milliseconds);
                    go[n].GetComponentsInChildren<Text>()[2].text = i.name;
                }
                if (n < go.Length && i.name == name_text)
                {
                    go[n].GetComponentsInChildren<Text>()[2].color = new Color32(253, 198, 1, 255);
                }
                n++;
            }
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
        www.Dispose();
    }
    /// <summary>
    /// Sends the rating. The response is ignored and only errors are logged.
    /// </summary>
    IEnumerator sav_rate_fin(string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();
        if (String.IsNullOrEmpty(www.error))
        {
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
        www.Dispose();
    }

    /// <summary>
    /// r is a 1-based button position. With r=3, the third child button of TextRate grows to 1.2
    /// and turns white, and every other button goes back to scale 1 and grey. Nothing changes while
    /// a rating loaded from the file is non-zero.
    /// </summary>
    public void RateLevel(int r)
    {
        if (Rate == 0)
        {
            print("R " + r);
            Rate_set = r;
            int p = 1;
            foreach (Button go in TextRate.GetComponentsInChildren<Button>())
            {
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                go.GetComponent<Image>().color = new Color32(170, 170, 170, 255);
                if (p == r)
                {
                    go.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    go.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
                p++;
            }
        }
    }

    /// <summary>
    /// Read-modify-write of the level's best file. It decompresses the LZMA bytes, parses the UTF-8
    /// JSON into SaveBestClass, sets l to the picked rating, then re-serializes, recompresses and
    /// overwrites the file. After that it sends the rating to the server. A missing file throws
    /// before anything is sent.
    /// </summary>
    public void RateSave()
    {
        SaveBestClass best = new SaveBestClass();
        byte[] fileBytes = File.ReadAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName);
        byte[] decompressed = LZMAtools.DecompressLZMAByteArrayToByteArray(fileBytes);
        string json = Encoding.UTF8.GetString(decompressed);
        JsonUtility.FromJsonOverwrite(json, best);
        best.l = Rate_set;
        string toJson = JsonUtility.ToJson(best);
        byte[] data = Encoding.UTF8.GetBytes(toJson);
        byte[] compressedBytes = LZMAtools.CompressByteArrayToLZMAByteArray(data);
        File.WriteAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName, compressedBytes);
        print("R save" + Rate_set);
        StartCoroutine(sav_rate_fin("http://levels.example/dr2/add_rate.php?n=" + GB.LevelName + "&r=" + Rate_set));
    }

    /// <summary>
    /// ContextMenu lets the leaderboard be fetched from the component's inspector menu.
    /// </summary>
    [ContextMenu("Get Rec")]
    public void Leaderboard()
    {
        l_show++;
        if (l_show == 1)
        {
            StartCoroutine(get_rec("http://levels.example/dr2/get_highscores_online.php?l=" + GB.LevelName + "&b=dr2_rec_online&s=ASC"));
        }
        if (l_show == 2)
        {
            Leaderbords_menu.SetActive(false);
            l_show = 0;
        }
    }

    /// <summary>
    /// Full reset: lives and checkpoint are cleared, then the game scene reloads.
    /// </summary>
    public void Restart()
    {
        GB.Restart = true;
        ExitReset(false);
        
        FinishCollision.fin = false;
        SendMessage("DeleteBlood");
        SceneManager.LoadScene("game");
    }


    //Appodeal RestartAds
    public void RestartAds()
    {
        AppodealAds.Unity.Api.Appodeal.show(128);
        GB.sav_timer = timer;
        GB.Restart = true;
        ExitReset(true);
        GB.life = 3;

        FinishCollision.fin = false;
        SendMessage("DeleteBlood");
        SceneManager.LoadScene("game");
    }

    /// <summary>
    /// Restarts from the checkpoint with the timer kept. The scene reloads only while lives are 0
    /// or more. When ExitReset took the last life, LifeMenu is showing and the scene is not
    /// reloaded.
    /// </summary>
    public void RestartFast()
    {
        GB.sav_timer = timer;
        GB.Restart = true;
        ExitReset(true);
        print("RESTART");
        FinishCollision.fin = false;
        if(GB.life >= 0)
        {
            SendMessage("DeleteBlood");
            SceneManager.LoadScene("game");
        }
    }

    /// <summary>
    /// Clears the mission and blood and loads the editor scene.
    /// </summary>
    void Edit()
    {
        ExitReset(false);
        SendMessage("missionClear");
        SendMessage("DeleteBlood");
        FinishCollision.fin = false;
        SceneManager.LoadScene("editor");
    }

    /// <summary>
    /// Only the editor mode returns to the editor. Every other mode leaves through Exit.
    /// </summary>
    public void ExitB()
    {
        if (GB.Perehod == "GameEditor")
        {
            Edit();
        }
        else
        {
            Exit();
        }
    }

    /// <summary>
    /// Leaves the level through the loading prefab. Each mode string is rewritten to its Back form.
    /// The checks run one after another, but no new value matches a later check, so at most one
    /// rewrite applies.
    /// </summary>
    public void Exit()
    {
        SendMessage("missionClear");
        ExitReset(false);
        
        GBgame.load_level = false;
        SendMessage("DeleteStatic");
        FinishCollision.fin = false;
        GB.LevelName = null;
        if (GB.Perehod == "PlayGame")
        {
            GB.Perehod = "BackPlayGame";
        }
        if (GB.Perehod == "PlayChallenge")
        {
            GB.Perehod = "BackPlayChallenge";
        }
        if (GB.Perehod == "GameEditor")
        {
            GB.Perehod = "BackGameEditor";
        }
        if (GB.Perehod == "community")
        {
            GB.Perehod = "Backcommunity";
        }
        GameObject canvasLoad = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
        GameObject canvasLoad_Clone = Instantiate(canvasLoad, canvasLoad.transform.position, canvasLoad.transform.rotation);
    }
    
    /// <summary>
    /// Clears the level, then asks for confirmation through a show_popup message. The array holds
    /// the question, the two button labels and an empty third entry.
    /// </summary>
    void Delete()
    {
        SendMessage("missionClear");
        ExitReset(false);

        object[] parameters = new object[4];
        parameters[0] = "Are you sure want to remove level from community?";
        parameters[1] = "no";
        parameters[2] = "";
        parameters[3] = "yes";

        SendMessage("show_popup", parameters);
    }

    /// <summary>
    /// true shows the menu button and plays polos_b, and false hides it and plays polos.
    /// </summary>
    public void camera_menu_hide(bool cam)
    {
        if (cam == true)
        {
            ButtonMenu.SetActive(cam);
            Camera.main.GetComponent<Animator>().Play("polos_b");
        }
        if (cam == false)
        {
            ButtonMenu.SetActive(cam);
            Camera.main.GetComponent<Animator>().Play("polos");
        }
    }

    /// <summary>
    /// Ends the level with a mission time of 1, resets all state and loads the menu scene directly,
    /// with no loading prefab.
    /// </summary>
    public void Finish_level_start()
    {
        SendMessage("MissionCompleteTime", 1f);
        ExitReset(false);
        GBgame.load_level = false;
        SendMessage("DeleteStatic");
        FinishCollision.fin = false;
        GB.LevelName = null;
        GB.PLAYER = 0;
        GB.Perehod = "BackPlayGame";
        SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// Waits in real time, so it still runs while the time scale is 0. It then lowers the volume of
    /// the second AudioSource on GameMusic by 0.01. It throws if that object has fewer than two
    /// sources.
    /// </summary>
    IEnumerator Trasknew(float tim)
    {
        yield return new WaitForSecondsRealtime(tim);
        AudioSource[] asourse = GameObject.Find("GameMusic").GetComponents<AudioSource>();
        asourse[1].volume -= 0.01f;
    }

    /// <summary>
    /// Plays the logo and fade and calls Exit after 2 seconds. The loop starts 40 fades at
    /// 0.2-second steps, from 0.2 s to 8 s, lowering the volume by 0.4 in total.
    /// </summary>
    public void Finish_level_logo()
    {
        MainAnim.Play("logo");
        MainAnim.Play("backfade");
        Invoke("Exit", 2f);
        for (int i = 1; i < 41; i += 1)
        {
            StartCoroutine(Trasknew(0.2f * i));
        }
    }
    /// <summary>
    /// The mission animations below all restart from normalized time 0 on each call.
    /// </summary>
    public void mission_complete_anim_n()
    {
        MainAnim.Play("mission_complete_n", 0, 0);
    }
    public void mission_complete_anim()
    {
        MainAnim.Play("mission_complete", 0, 0);
    }

    public void mission_complete_anim_star()
    {
        MainAnim.Play("mission_complete_star", 0, 0);
    }

    void nex_b_show()
    {
        FinishMenuPlayGame.SetActive(true);
    }
    
    /// <summary>
    /// Finish screen for community levels. The Next button is hidden.
    /// </summary>
    void fin_b_show()
    {
        print("FFFFF");
        showMenu = "finishCommunity";
        b["NextPG"].gameObject.SetActive(false);
        FinishMenuCommunity.SetActive(true);
        next_b_show = true;
    }

    /// <summary>
    /// Centres the position text horizontally and hides the mission text.
    /// </summary>
    public void mission_no()
    {
        TextPOSITION.transform.localPosition = new Vector3(0, TextPOSITION.transform.localPosition.y, TextPOSITION.transform.localPosition.z);
        TextMISSIONS.SetActive(false);
    }

    /// <summary>
    /// Second stage of the finish screen. For a community level with a login, it loads the stored
    /// rating from the best file and highlights the matching button in the same way as RateLevel.
    /// It also locks further picks while that rating is non-zero. Without a login, only the
    /// animation plays.
    /// </summary>
    public void Finish_level_end()
    {
        MenuOpen = true;
        ButtonMenu.SetActive(false);
        MenuFon.SetActive(true);
        if (GB.Perehod == "community")
        {
            MainAnim.Play("online_fin_m");
            if (String.IsNullOrEmpty(GB.Login))
            {
            }
            else
            {
                SaveBestClass best = new SaveBestClass();
                byte[] fileBytes = File.ReadAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName);
                byte[] decompressed = LZMAtools.DecompressLZMAByteArrayToByteArray(fileBytes);
                string json = Encoding.UTF8.GetString(decompressed);
                JsonUtility.FromJsonOverwrite(json, best);
                Rate = best.l;
                print("Load rate " + Rate);
                if (Rate != 0)
                {
                    int p = 1;
                    foreach (Button go in TextRate.GetComponentsInChildren<Button>())
                    {
                        go.transform.localScale = new Vector3(1f, 1f, 1f);
                        go.GetComponent<Image>().color = new Color32(170, 170, 170, 255);
                        if (p == Rate)
                        {
                            go.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                            go.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                        }
                        p++;
                    }
                }
            }
        }
        else
        {
            MainAnim.Play("Fmenu_end_m");
        }
    }

    /// <summary>
    /// Sets the rate preference to 1, which stops Finish_level from showing the rating prompt
    /// again.
    /// </summary>
    public void CancelRateB()
    {
        PlayerPrefs.SetInt("rate", 1);
        RateMenu.SetActive(false);
        MainAnim.Play("Fmenu");
    }

    /// <summary>
    /// Opens the store page. GB.DR2Free picks which of the two pages, then the preference is stored
    /// and the finish menu is shown.
    /// </summary>
    public void RateB()
    {
        PlayerPrefs.SetInt("rate", 1);
        if (GB.DR2Free == 1)
        {
            Application.OpenURL("market://details?id=com.Melvavel.drawrider2");
        }
        else
        {
            Application.OpenURL("market://details?id=com.Melvavel.drawrider2plus");
        }
        RateMenu.SetActive(false);
        MainAnim.Play("Fmenu");
    }

    /// <summary>
    /// Finishes the run. Three named levels end with a fixed mission time of 1 and a timed Exit,
    /// two of them after a fade. The fourth named level opens the rating prompt only while the rate
    /// preference is 0. Every other case shows the finish menu and the online table in community
    /// mode, and hides the in-run buttons.
    /// </summary>
    public void Finish_level()
    {
        MenuOpen = true;
        FinishLevel = true;
        TimesEnd.text = Times.text;
        ControlButtonsVeh.SetActive(false);
        ControlButtonsHel.SetActive(false);
        select_button_menu = 0;
        print("FINISSSS");
        if (GB.LevelName == "Wunomol")
        {
            SendMessage("MissionCompleteTime", 1f);
            MainAnim.Play("backfade");
            Invoke("Finish_level_logo", 2f);
        }
        else if (GB.LevelName == "Ulifona")
        {
            SendMessage("MissionCompleteTime", 1f);
            Invoke("Exit", 7f);
        }
        else if (GB.LevelName == "Yifreno")
        {
            SendMessage("MissionCompleteTime", 1f);
            MainAnim.Play("backfade");
            Invoke("Exit", 2f);
        }
        else if (GB.LevelName == "Homalie" & PlayerPrefs.GetInt("rate", 0) == 0)
        {
            SendMessage("MissionCompleteTime", timer);
            RateMenu.SetActive(true);
        }
        else
        {
            GetComponent<AudioSource>().Play();
            showMenu = "finish_end";
            SendMessage("MissionCompleteTime", timer);
            if (GB.Perehod == "community")
            {
                MainAnim.Play("Fmenu_online_m");
                // Spaces become underscores for the query, matching the name check in get_rec_fin.
                string name_t = System.Text.RegularExpressions.Regex.Replace(GB.Login ?? "", " ", "_");
                StartCoroutine(get_rec_fin("http://levels.example/dr2/get_table_online.php?l=" + GB.LevelName + "&n=" + name_t + "&b=dr2_rec_online&s=ASC"));
            }
            else
            {
                MainAnim.Play("Fmenu");
            }
            ControlButtonsVeh.SetActive(false);
            ControlButtonsHel.SetActive(false);
            RestartB.SetActive(false);
            PauseB.SetActive(false);
        }
    }

    /// <summary>
    /// Turns off trigger hits for the run and restores the timer when a checkpoint is saved. It
    /// then fills the button dictionary and wires the listeners. The skippable levels start with a
    /// fade; on other levels the start screen is shown unless GB.start_on is already set.
    /// </summary>
    void Start()
    {
        MenuOpen = false;
        Physics2D.queriesHitTriggers = false;
        if (GB.savCheckpoint != new Vector3(0, 0, 0))
        {
            timer = GB.sav_timer;
        }
        foreach (Button button in MainButtons)
        {
            b.Add(button.name, button);
        }
        foreach (Button button in PauseButtons)
        {
            b.Add(button.name, button);
        }
        foreach (Button button in PauseCommunityButtons)
        {
            b.Add(button.name, button);
        }
        foreach (Button button in PauseCommunityButtonsLog)
        {
            b.Add(button.name, button);
        }
        // These lookups throw if any of the expected button names is missing from the arrays.
        b["Pause"].onClick.AddListener(Pause);
        b["Resume"].onClick.AddListener(Resume);
        b["Restart"].onClick.AddListener(Restart);


        b["Edit"].onClick.AddListener(Edit);

        //Pause Community

        b["ResumeComm"].onClick.AddListener(Resume);
        b["RestartComm"].onClick.AddListener(Restart);

        b["ExitComm"].onClick.AddListener(Exit);

        //Pause Community Login
        b["ResumeCommLog"].onClick.AddListener(Resume);
        b["RestartCommLog"].onClick.AddListener(Restart);
        b["DeleteCommLog"].onClick.AddListener(Delete);
        b["ExitCommLog"].onClick.AddListener(Exit);

        // The lives counter is shown only in the play modes with the matching product name.
        if ((GB.Perehod == "PlayGame" | GB.Perehod == "PlayChallenge") & Application.productName == "Draw Rider 2")
        {
            LifeText.text = GB.life.ToString();
        }

        if (GB.PLAYER == 0)
        {
            im_btn.sprite = Resources.Load("Sprites/Buttons/zh_b", typeof(Sprite)) as Sprite;
        }

        // Subtitle background set to half size, with its first RectTransform placed 120 units up.
        BackgroundSubtitles.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
        RectTransform plashka_transform = BackgroundSubtitles.GetComponentInChildren<RectTransform>();
        plashka_transform.anchoredPosition3D = new Vector3(0,120,0);

        if (GB.LevelName == "Wunomol" | GB.LevelName == "Yifreno")
        {
            MainAnim.Play("startfade");
        }
        else if (GB.start_on == false)
        {
            MenuStart.SetActive(true);
        }
    }

    /// <summary>
    /// Shake the button at select_button_menu. The index must be within the array passed in.
    /// </summary>
    void trask_button(Button[] PauseButtonsSC)
    {
        PauseButtonsSC[select_button_menu].SendMessage("Shake");
    }

    /// <summary>
    /// Highlight: scale 2.2, no rotation, orange text.
    /// </summary>
    void scale_button(Button[] PauseButtonsSC)
    {
        PauseButtonsSC[select_button_menu].transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
        PauseButtonsSC[select_button_menu].transform.eulerAngles = new Vector3(0f, 0f, 0f);
        PauseButtonsSC[select_button_menu].GetComponentInChildren<Text>().color = new Color32(255, 132, 0, 255);
    }

    /// <summary>
    /// Plays the select sound and returns the button to scale 2 with white text.
    /// </summary>
    void norm_button(Button[] PauseButtonsSC)
    {
        SelectSound();
        PauseButtonsSC[select_button_menu].transform.localScale = new Vector3(2f, 2f, 2f);
        PauseButtonsSC[select_button_menu].GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// OnEnable and OnDisable pair the subscription, so a disabled object stops receiving touches.
    /// </summary>
    protected virtual void OnEnable()
    {
		LeanTouch.OnFingerDown += OnFingerDown;
    }

    protected virtual void OnDisable()
    {
		LeanTouch.OnFingerDown -= OnFingerDown;
    }

    /// <summary>
    /// Acts only when exactly one touch is down. Multi-touch leaves ZoomOn unchanged.
    /// </summary>
    public void OnFingerDown(LeanFinger finger)
    {
		if (Input.touchCount == 1)
		{
            if (finger.IsOverGui == false)
            {
                ZoomOn = true;
            }
            else
            {
                ZoomOn = false;
            }
		}
    }

    void CancelSkipText()
    {
        MenuStartPlayVideo.SetActive(false);
        sk_act = false;
    }
    /// <summary>
    /// Sends EJECT to the current player only while the game is running and GB.Control is false.
    /// </summary>
    public void CancelConnect()
    {
        if (Time.timeScale > 0 & GB.Control == false)
        {
            Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].gameObject.SendMessage("EJECT");
            print("cc");
        }
    }

    /// <summary>
    /// Runs 3 seconds after a press. It skips only if the release has not cleared sk_phone in the
    /// meantime.
    /// </summary>
    public void SkipPhone()
    {
        if (sk_phone == true)
        {
            SendMessage("MissionCompleteTime", 1f);
            MainAnim.Play("backfade");
            Invoke("Exit", 2f);
        }
    }

    /// <summary>
    /// Copies the time into the finish text each frame. Because &amp; binds tighter than |, the
    /// skip branch covers one named level in any mode and the other only in PlayGame. On all other
    /// levels the timer runs until the level is finished.
    /// </summary>
    void Update()
    {
        TimesEnd.text = Times.text;

        if (GB.LevelName == "Wunomol" | GB.LevelName == "Yifreno" & GB.Perehod == "PlayGame")
        {
            if (Input.GetMouseButtonDown(0))
            {
                print("Pressed");
                sk_phone = true;
                Invoke("SkipPhone", 3f);
            }
            if (Input.GetMouseButtonUp(0))
            {
                print("Released");
                sk_phone = false;
            }
            // Any held key shows the skip hint for 1 second. sk_act blocks repeats until
            // CancelSkipText clears it.
            if (Input.anyKey & sk_act == false)
            {
                MenuStartPlayVideo.SetActive(true);
                Text te = MenuStartPlayVideo.GetComponentInChildren<Text>(true);
                te.text = "Hold finger on the screen to skip";
                sk_act = true;
                Invoke("CancelSkipText", 1f);
            }
            // Space skips the level once. sc_b stops further presses from queueing more Exit
            // calls.
            if (Input.GetKeyDown(KeyCode.Space) & sc_b == 0)
            {
                SendMessage("MissionCompleteTime", 1f);
                MainAnim.Play("backfade");
                Invoke("Exit", 2f);
                sc_b = 1;
                
            }

            // The controls are hidden every frame while these levels play.
            ControlButtonsVeh.SetActive(false);
            ControlButtonsHel.SetActive(false);
        }
        else if (FinishLevel == false)
        {
            // Time counts only after the run has started, and the start menus are hidden each
            // frame from then on.
            if (GB.pause_start == true)
            {
                timer += Time.deltaTime;
                MenuStart.SetActive(false);
                MenuStartPlayGame.SetActive(false);
            }
            // The display is minutes, seconds and milliseconds. A timer of 125.5 gives min 2, sec
            // 5 and ms 500, shown as 02:05:500.
            int min = Mathf.FloorToInt(timer / 60f);
            int sec = Mathf.FloorToInt(timer % 60);
            float milliseconds = (timer * 1000) % 1000;
            Times.text = string.Format("{0:00}:{1:00}:{2:000}", min, sec, milliseconds);
        }
    }
}
