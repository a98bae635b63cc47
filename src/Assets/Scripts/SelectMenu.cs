/*
 * Drives the game's main menu. It moves the camera between fixed viewpoints, plays an Animator
 * state for each panel, and keeps the open panel in the static string showMenu, which the shared
 * Back button uses to decide where to return. Start indexes the inspector's button and option
 * arrays by GameObject name, wires their handlers, and restores sound, music, blood, resolution,
 * quality and fullscreen settings from PlayerPrefs; it then reopens the panel named by GB.Perehod
 * without sound or animation. Level lists, missions and level starts are requested through
 * SendMessage to other components on the same GameObject. Update eases the camera toward
 * pos_camera, so handlers only set that target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using UnityEngine.Networking;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using UnityEngine.Audio;

/// <summary>
/// Menu controller. Most handlers follow one pattern: set pos_camera and showMenu, reset the
/// buttons with SbrosButton, play the select sound unless sound is off, then play an Animator state
/// on MainAnim.
/// </summary>
public class SelectMenu : MonoBehaviour
{
    [Header ("Camera")]
    public Vector3 CameraMain;
    /// <summary>
    /// Camera positions for each menu panel, set in the inspector. Handlers copy one into
    /// pos_camera and Update moves the camera toward it.
    /// </summary>
    public Vector3 CameraPlayGame;
    public Vector3 CameraStory;
    public Vector3 CameraEditor;
    public Vector3 CameraCharacter;
    public Vector3 CameraOptions;
    public Vector3 CameraChallenge;
    public Vector3 CameraCommunity;
    /// <summary>
    /// Target position that Update lerps the main camera toward. Handlers only change this value;
    /// they do not move the camera, except where NoSoundButton snaps it.
    /// </summary>
    private Vector3 pos_camera;
    /// <summary>
    /// Button arrays registered by name in Start into the dictionary b. Every name looked up later
    /// ("PlayGame", "Back", "Create", "Shop", "Exit" and the others) must exist in one of these
    /// arrays, or the lookup throws KeyNotFoundException.
    /// </summary>
    public Button[] MainButtons;
    public Button[] PlayButtons;
    public Button[] Buttons;
    /// <summary>
    /// Option objects indexed by name into bObj. "Sounds", "Music" and "Blood" must carry a Toggle
    /// component, and "Privacy" is looked up as well.
    /// </summary>
    public GameObject[] OptionsButtons;

    /// <summary>
    /// Name of the panel currently shown. Values used here are "main", "selectmode", "playgame",
    /// "challenge_select", "challenge world", "community", "editor", "character", "options",
    /// "missionStory" and "mission". Because it is static, it survives scene reloads.
    /// </summary>
    public static string showMenu = "main";

    public AudioSource source;
    public AudioClip sel_audio;
    public AudioClip swype_audio;

    public GameObject main_audio;
    public GameObject MainScene;
    public GameObject SelectStory;
    public GameObject SelectChallenge;
    public GameObject SelectEditor;
    public GameObject SelectCharacter;
    public GameObject OptionsScene;
    public GameObject Polosa;
    public GameObject MissionsStory;
    public Text HB;
    public GameObject Login;
    public GameObject Register;
    public GameObject character;
    public GameObject MainMenu;
    public GameObject PlayMenu;
    public GameObject OptionsButton;
    public GameObject PrivacyButton;
    public GameObject Log;
    public GameObject LoginMenu;
    public GameObject Welcome;
    public RectTransform LogoutB;
    public GameObject LoginButton;
    public GameObject CreateAccount;
    public Animator MainAnim;
    public Animator SelectEditorAnim;
    public Animator MainCameraAnim;
    public GameObject actButton;

    [Header ("Story")]

    public Text StoryLevelName;
    public GameObject FonPC;
    public Image StoryLevelImage;
    public Text StoryLevelBest;
    public GameObject StoryLevelBestText;
    public GameObject StoryLevelBestPolos;
    public Text TimeMissionName;
    public Text TimeMission;
    public Text TextVideo;
    public RectTransform MissionMenu;
    public RectTransform BackgroundStory;
    public GameObject MenuStartPlayGame;

    [Header ("Options")]
    //Screen resolutions
    public Dropdown resolutionsDropdown;
    public Dropdown graphicsDropdown;
    public Toggle fullscreenToggle;
    private Resolution[] resolutions;
    public GameObject HelpButtons;
    public GameObject GDPR;

    /// <summary>
    /// Name-keyed lookups filled in Start. Dictionary.Add throws if two objects share a name, so
    /// names across the arrays must be unique.
    /// </summary>
    private Dictionary<string, GameObject> bObj = new Dictionary<string, GameObject>();
    private Dictionary<string, Button> b = new Dictionary<string, Button>();
    /// <summary>
    /// True only while Start restores a panel from GB.Perehod. It suppresses the select sound and
    /// makes handlers jump their animation to its end and snap the camera.
    /// </summary>
    private bool NoSoundButton;
    private string levName;
    private string jsonload;
    /// <summary>
    /// Drag distance read by SelectLevelStory. A magnitude under 30 counts as a tap rather than a
    /// swipe.
    /// </summary>
    private float swipe;
    private int select_main_menu;
    private int select_mode_menu;
    private int select_options;
    private string level_patch;
    /// <summary>
    /// Alpha accumulators for FadeInT and FadeOutT. Each is reset to its starting value once its
    /// fade completes, so the next fade starts from 0 or 1.
    /// </summary>
    private float Fade_a_in;
    private float Fade_a_out = 1;
    private GameObject fadeMenu;
    public GameObject black_fon;
    private string sav_per;

    /// <summary>
    /// Button last enlarged by scale_button. text_inv reads its label a moment later.
    /// </summary>
    private Button cop_b;
    private bool swipe_act;
    private Vector3 startPosition = new Vector3(0, 0, 0);
    private int n_lev = 6;
    private void GoMainmenuBB()
    {
        
    }
    /// <summary>
    /// Return from Options to the main panel. Only the camera target, state and closing animation
    /// change; the saved settings stay as they were.
    /// </summary>
    private void GoMainmenuOptions()
    {
        pos_camera = CameraMain;
        showMenu = "main";
        SbrosButton();
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        MainAnim.Play("close options");

    }
    /// <summary>
    /// Return from the play-mode selection to the main panel. MainScene and the header text are
    /// shown again and the strip Polosa is hidden.
    /// </summary>
    private void GoMainMode()
    {
        pos_camera = CameraMain;
        showMenu = "main";
        SbrosButton();
        MainScene.SetActive(true);
        HB.gameObject.SetActive(true);
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        print("back level mn " + showMenu);
        MainAnim.Play("close play_game");
        Polosa.SetActive(false);
    }
    private void GoMainModeCharacter()
    {
        pos_camera = CameraMain;
        showMenu = "main";
        SbrosButton();
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        MainAnim.Play("close sel_character");
        Polosa.SetActive(false);
    }
    /// <summary>
    /// Return from the challenge panels to the play-mode selection. It clears the saved
    /// opened-level index, the selection position and the level scroll offset in GB, so the next
    /// level list starts at its beginning.
    /// </summary>
    private void GoBackChallenge()
    {
        pos_camera = CameraPlayGame;
        print("back level st " + showMenu);
        showMenu = "selectmode";
        GB.sav_openlev = 0;
        GB.pos_sel = new Vector2(0, 0);
        GB.levs_pos = 0f;
        SbrosButton();
        SelectChallenge.SetActive(false);
        HB.gameObject.SetActive(true);
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        MainAnim.Play("close menu_challenge");

    }
    /// <summary>
    /// Dispatches a back press by the current challenge sub-state. The first call changes showMenu
    /// to "selectmode" or "challenge world", and neither value matches the second test, so at most
    /// one branch runs.
    /// </summary>
    private void GoBackChallengeB()
    {
        if (showMenu == "challenge world"){
            GoBackChallenge();
        }
        if (showMenu == "challenge_select"){
            GoBackChallengeSelect();
        }

    }

    /// <summary>
    /// Return from the story level list to the play-mode selection. It resets the same GB position
    /// fields as GoBackChallenge and also resets the selected story menu index.
    /// </summary>
    private void GoMainStory()
    {
        pos_camera = CameraPlayGame;
        print("back level st " + showMenu);
        showMenu = "selectmode";
        GB.sav_openlev = 0;
        GB.pos_sel = new Vector2(0, 0);
        GB.levs_pos = 0f;
        SbrosButton();
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        GB.select_story_menu = 0;
        MainAnim.Play("close menu_challenge");
    }

    /// <summary>
    /// Runs 0.1 s after SelStoryLevel. It records where the mission card was opened from:
    /// "missionStory" when coming from the story list, otherwise "mission". ClosedMissionTim later
    /// reverses this.
    /// </summary>
    private void chMissionTim()
    {
        if (showMenu == "playgame")
        {
            showMenu = "missionStory";
        }
        else
        {
            showMenu = "mission";
        }
        character.GetComponent<RapidBlurEffect>().enabled = true;
    }

    /// <summary>
    /// Opens the mission card for a level. It shows either a fixed description (three story intro
    /// levels) or the best-result widgets, sets the title with underscores turned into spaces, and
    /// loads the level's preview texture. It then loads the level's LZMA-compressed TextAsset,
    /// decompresses it, decodes it as UTF-8 JSON into a SaveClass, and passes its m field to
    /// missionLoad. Resources.Load returns null for a missing asset, so a name without both a
    /// texture and a level file fails here.
    /// </summary>
    private void SelStoryLevel(string lName)
    {

        levName = lName;
        GB.LevelName = lName;
        MissionMenu.offsetMax = new Vector2(0, 0);
        print(levName);
        if (levName == "Wunomol" | levName == "Yifreno" | levName == "Ulifona")
        {
            TextVideo.gameObject.SetActive(true);
            StoryLevelBest.gameObject.SetActive(false);
            StoryLevelBestText.SetActive(false);
            StoryLevelBestPolos.SetActive(false);
            TimeMissionName.text = "DESCRIPTION";
            if (levName == "Wunomol")
            {
                TextVideo.text = "Here begins the story of Emily. It was an ordinary bike ride, but something went wrong ...";
            }
            if (levName == "Yifreno")
            {
                TextVideo.text = "In search of adventure, Max goes to the forest ...";
            }
            if (levName == "Ulifona")
            {
                TextVideo.text = "Nothing foreshadowed trouble, but suddenly a blu ray appeared";
            }

        }
        else
        {
            TextVideo.gameObject.SetActive(false);
            StoryLevelBest.gameObject.SetActive(true);
            StoryLevelBestText.SetActive(true);
            StoryLevelBestPolos.SetActive(true);
            TimeMissionName.text = "MISSIONS";
        }

        // For example, "Green_Hill" is displayed as "Green Hill".
        string line = lName;
        line = Regex.Replace(line, "_", " ");
        StoryLevelName.text = line;


        Texture2D texture = Resources.Load<Texture2D>("Levels/" + levName);
        Sprite sb = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
       
       StoryLevelImage.sprite = sb;

        level_patch = "Levels/" + levName;
        // These two levels are read from the Levels_m folder instead of Levels.
        if (GB.LevelName == "Tualrito" | GB.LevelName == "Loraga")
        {
            level_patch = "Levels_m/" + levName;
        }
        byte[] bytes = Resources.Load<TextAsset>(level_patch).bytes;
        byte[] inputStreamAsByteArray = LZMAtools.DecompressLZMAByteArrayToByteArray(bytes);
        jsonload = System.Text.Encoding.UTF8.GetString(inputStreamAsByteArray);
        SaveClass sc = new SaveClass();
        JsonUtility.FromJsonOverwrite(jsonload, sc);
        SendMessage("missionLoad", sc.m);
        // showMenu changes only after the delay, so for 0.1 s the Back button still sees the
        // previous panel.
        Invoke("chMissionTim", 0.1f);
        MainAnim.Play("mission");
        if (GB.sound_off == 0) { source.PlayOneShot(sel_audio, 1); }
    }

    /// <summary>
    /// Inverse of chMissionTim. Any state other than "missionStory" returns to "challenge_select",
    /// so closing a card opened from another panel also lands there.
    /// </summary>
    private void ClosedMissionTim()
    {
        if (showMenu == "missionStory")
        {
            showMenu = "playgame";
        }
        else
        {
            showMenu = "challenge_select";
        }
    }
    /// <summary>
    /// Closes the mission card and removes the background blur right away. showMenu is restored 0.2
    /// s later, so a Back press within that window still sees the mission state.
    /// </summary>
    public void ClosedMission()
    {
        if (GB.sound_off == 0) { source.PlayOneShot(sel_audio, 1); }
        MainAnim.Play("close mission");
        Invoke("ClosedMissionTim", 0.2f);
        character.GetComponent<RapidBlurEffect>().enabled = false;
    }

    private void GoLevelStory()
    {
        SendMessage("StartLevelStory", levName);
    }
    /// <summary>
    /// Opens the selected story entry only when the drag was short enough to be a tap.
    /// </summary>
    private void SelectLevelStory()
    {
        if (Mathf.Abs(swipe) < 30)
        {
            SendMessage("OpenLevelStory", GB.select_story_menu);
        }
    }
    /// <summary>
    /// Shared Back button handler. The checks are separate ifs rather than else-ifs. This works
    /// because each branch leaves showMenu at a value that no later check tests: the first two set
    /// "selectmode", and ClosedMission changes it only after a delay. A new branch whose result
    /// matches a later test would run twice.
    /// </summary>
    private void GoMainmenu()
    {
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        print("ffefe " + showMenu);
        if (showMenu == "challenge_select")
        {
            GoBackChallenge();
        }
        if (showMenu == "playgame")
        {
            GoMainStory();
        }
        if (showMenu == "missionStory" | showMenu == "mission")
        {
            ClosedMission();
        }

        if (showMenu == "community"){
            pos_camera = CameraPlayGame;
            showMenu = "selectmode";
            MainAnim.Play("close community");
            GB.sav_openlev = 0;
            GB.pos_sel = new Vector2(0, 0);
            GB.levs_pos = 0f;

        }

        if (showMenu == "editor")
        {
            pos_camera = CameraMain;
            showMenu = "main";
            MainAnim.Play("close editor");
        }
    }

    /// <summary>
    /// Clears the chosen level name before loading the editor scene, so the editor receives no
    /// level to open.
    /// </summary>
    private void CreateLevel()
    {
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        MainAnim.Play("menu_back_pc");
        GB.LevelName = null;
        SceneManager.LoadScene("editor");
    }
    /// <summary>
    /// Delays showing the editor level list by 0.5 s.
    /// </summary>
    private void SelectLevEditorAnimSt()
    {
        Invoke("SelectLevEditorAnim", 0.5f);
    }
    private void SelectLevEditorAnim()
    {
        SelectEditor.SetActive(true);
        HB.gameObject.SetActive(false);
        SelectEditorAnim.Play("lev_sel_u");
    }
    
    public void GDPRShow()
    {
        GDPR.SetActive(true);
    }
    
    public void GDPRClose()
    {
        GDPR.SetActive(false);
    }

    /// <summary>
    /// Resets menu buttons before a panel change. When the product is "Draw Rider 2" and no consent
    /// was stored under result_gdpr, the GDPR panel is shown first. The Create button is hidden
    /// here, and SelectLevEditor shows it again after this call. Disabling and re-enabling each
    /// Button drops any highlighted or pressed state it held. norm_button then restores scale and
    /// colour, which relies on b being filled, so this must not run before Start has registered the
    /// buttons.
    /// </summary>
    private void SbrosButton()
    {
        if (Application.productName == "Draw Rider 2")
        {
            int result = PlayerPrefs.GetInt("result_gdpr", 0);

            if (result == 0)
            {
                GDPR.SetActive(true);

            }
        }

        b["Create"].gameObject.SetActive(false);
        foreach (Button bt in MainButtons)
        {
            bt.enabled = false;
            bt.enabled = true;
            norm_button(bt);
        }
        foreach (Button btt in PlayButtons)
        {
            btt.enabled = false;
            btt.enabled = true;
            norm_button(btt);
        }
        foreach (Button btf in Buttons)
        {
            btf.enabled = false;
            btf.enabled = true;
        }



    }

    /// <summary>
    /// Opens the play-mode selection from the main panel. During a restore from Start the animation
    /// starts at normalized time 1, which shows its final frame.
    /// </summary>
    private void PlayGame()
    {
        pos_camera = CameraPlayGame;
        showMenu = "selectmode";
        GB.sav_openlev = 0;
        GB.pos_sel = new Vector2(0, 0);
        GB.levs_pos = 0f;
        select_main_menu = 0;
        SbrosButton();
        GB.LevelMenu = "selectmode";
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        if (NoSoundButton) { MainAnim.Play("play_game", 0, 1); }
        else { MainAnim.Play("play_game"); }

        Polosa.SetActive(true);
        HB.gameObject.SetActive(true);
    }
    /// <summary>
    /// Opens the story level list. The old level list is removed at once and LoadLevels is sent 0.1
    /// s later through GoLevSel, so the list is rebuilt after the panel switch has begun.
    /// </summary>
    private void StoryMenu()
    {
        showMenu = "playgame";
        select_mode_menu = 0;
        SbrosButton();
        GB.LevelMenu = "playgame";
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);

        }
        // When restoring after a level, the camera is placed directly at CameraStory instead of
        // being eased there by Update.
        if (NoSoundButton) {
            pos_camera = CameraStory;
            UnityEngine.Camera.main.transform.position = pos_camera;
            MainAnim.Play("menu_challenge", 0, 1);
        }
        else
        {
            pos_camera = CameraStory;
            MainAnim.Play("menu_challenge");
        }

        SendMessage("RemoveLevels");
        Invoke("GoLevSel", 0.1f);

    }
    /// <summary>
    /// Opens the challenge level list. It follows the same remove-then-load sequence as StoryMenu
    /// and sets GB.LevelMenu to "challenge".
    /// </summary>
    private void ChallengeSelect()
    {
        pos_camera = CameraChallenge;
        showMenu = "challenge_select";
        select_mode_menu = 1;
        SbrosButton();
        GB.LevelMenu = "challenge";
        SelectEditor.SetActive(true);
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        if (NoSoundButton) {
            UnityEngine.Camera.main.transform.position = pos_camera;
            MainAnim.Play("menu_challenge", 0, 1); 
        }
        else { MainAnim.Play("menu_challenge"); }
        print("BBB SELCET");
        SendMessage("RemoveLevels");
        Invoke("GoLevSel", 0.1f);
    }

    /// <summary>
    /// Back from a challenge level list. From the story list it defers to GoMainStory. Otherwise it
    /// keeps the current target's x and y, sets z to -0.108, and moves to "challenge world".
    /// </summary>
    private void GoBackChallengeSelect(){
        if (showMenu == "playgame"){
            GoMainStory();
        } else {
        pos_camera = new Vector3(pos_camera.x, pos_camera.y, -0.108f);
        print("back level st " + showMenu);
        showMenu = "challenge world";
        SbrosButton();
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        MainAnim.Play("close sel_challenge");
        }
    }

    /// <summary>
    /// Opens the challenge world view. Unlike ChallengeSelect, it loads no level list.
    /// </summary>
    private void ChallengeMenu()
    {
        pos_camera = CameraChallenge;
        select_mode_menu = 1;
        SbrosButton();
        GB.LevelMenu = "challenge";
        showMenu = "challenge world";
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);

        }
        if (NoSoundButton) {
            UnityEngine.Camera.main.transform.position = pos_camera;
            MainAnim.Play("menu_challenge", 0, 1); }
        else { MainAnim.Play("menu_challenge"); }

    }

    /// <summary>
    /// Opens the community level list with the same remove-then-load sequence as the other list
    /// panels.
    /// </summary>
    private void Community(){
        pos_camera = CameraCommunity;
        select_mode_menu = 2;
        SbrosButton();
        GB.LevelMenu = "community";
        showMenu = "community";
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);

        }
        if (NoSoundButton) {
            UnityEngine.Camera.main.transform.position = pos_camera;
            MainAnim.Play("community", 0, 1); }
        else { MainAnim.Play("community"); }
        SendMessage("RemoveLevels");
         Invoke("GoLevSel", 0.1f);   

    }

    /// <summary>
    /// One fade-in step: adds 0.05 to the alpha. After 20 steps the alpha reaches 1, which passes
    /// the 0.99 check; the group becomes interactable and the accumulator returns to 0.
    /// </summary>
    private void FadeInT()
    {
        Fade_a_in += 0.05f;
        fadeMenu.GetComponent<CanvasGroup>().alpha = Fade_a_in;

        if (Fade_a_in > 0.99f)
        {
            fadeMenu.GetComponent<CanvasGroup>().interactable = true;

            Fade_a_in = 0;
            print("FadeInT " + Fade_a_in);
        }
    }
    /// <summary>
    /// Schedules 20 steps 0.02 s apart, so a fade takes about 0.4 s. Calling it again during a fade
    /// adds more steps to the same accumulator.
    /// </summary>
    private void FadeIn()
    {
        for (int i = 1; i < 21; i++)
        {
            Invoke("FadeInT", 0.02f * i);
        }
    }

    /// <summary>
    /// One fade-out step: subtracts 0.05 from 1. The 20th step brings the value near 0, under the
    /// 0.01 check, so the group stops taking input and the accumulator resets to 1.
    /// </summary>
    private void FadeOutT()
    {
        Fade_a_out -= 0.05f;
        fadeMenu.GetComponent<CanvasGroup>().alpha = Fade_a_out;
        if (Fade_a_out < 0.01f)
        {
            fadeMenu.GetComponent<CanvasGroup>().interactable = false;
            print("Fade_a_out " + Fade_a_out);
            Fade_a_out = 1;
        }
    }
    private void FadeOut()
    {
        for (int i = 1; i < 21; i++)
        {
            Invoke("FadeOutT", 0.02f * i);
        }
    }

    /// <summary>
    /// Called 0.1 s after RemoveLevels, so the old list is cleared before the new one loads.
    /// </summary>
    private void GoLevSel()
    {
        SendMessage("LoadLevels");
    }

    /// <summary>
    /// Opens the level editor list and shows the Create button that SbrosButton had just hidden;
    /// this order is required.
    /// </summary>
    private void SelectLevEditor()
    {
        pos_camera = CameraEditor;
        select_mode_menu = 0;
        SbrosButton();
        GB.LevelMenu = "leveleditor";
        showMenu = "editor";
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        b["Create"].gameObject.SetActive(true);
        SelectEditor.SetActive(true);
        if (NoSoundButton) {
            UnityEngine.Camera.main.transform.position = pos_camera;
            MainAnim.Play("editor menu", 0, 1); }
        else
        { MainAnim.Play("editor menu"); }
        SendMessage("RemoveLevels");
        Invoke("GoLevSel", 0.1f);
    }
    /// <summary>
    /// Opens character selection. The second assignment replaces the first, so the camera target is
    /// the literal vector.
    /// </summary>
    private void Character()
    {

        pos_camera = CameraCharacter;
        pos_camera = new Vector3(-14, -4, -5);
        showMenu = "character";
        select_main_menu = 2;
        SbrosButton();
        GB.LevelMenu = "character";
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        if (NoSoundButton) { MainAnim.Play("sel_character", 0, 1); }
        else { MainAnim.Play("sel_character"); }
        Polosa.SetActive(true);
    }
    /// <summary>
    /// Opens Options and reapplies the saved toggles. The listeners are already attached at this
    /// point, but setting a Toggle to its current value does not raise onValueChanged.
    /// </summary>
    private void Options()
    {
        pos_camera = CameraOptions;
        select_mode_menu = 0;
        SbrosButton();
        GB.LevelMenu = "options";
        showMenu = "options";
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);

        }
        MainAnim.Play("options");
        LoadBloodB();
        LoadSoundsB();
        LoadMusicB();

    }

    private void OnValidate()
    {

    }

    /// <summary>
    /// Clears the stored login, restores the login and register buttons, then asks other components
    /// to reset their fields and save settings.
    /// </summary>
    public void Logout()
    {
        Welcome.SetActive(false);
        LoginButton.SetActive(true);
        CreateAccount.SetActive(true);
        GB.Login = string.Empty;
        SendMessage("ResetField");
        SendMessage("SaveSetting");
    }
    /// <summary>
    /// Measures a string's width in pixels by summing each character's advance in Welcome's font at
    /// its font size. For example, three characters with advances 10, 12 and 8 give 30.
    /// </summary>
    private int CalculateLengthOfMessage(string message)
    {
        int totalLength = 0;

        var font = Welcome.GetComponent<Text>().font;
        var fontSize = Welcome.GetComponent<Text>().fontSize;
        CharacterInfo characterInfo;
        characterInfo = new CharacterInfo();
        char[] arr = message.ToCharArray();
        foreach (char c in arr)
        {
            font.GetCharacterInfo(c, out characterInfo, fontSize);
            totalLength += characterInfo.advance;
        }

        return totalLength;
    }

    /// <summary>
    /// Moves the logout button to the end of the welcome text: x is the text's preferred width
    /// minus 161, and y is unchanged.
    /// </summary>
    [ContextMenu("LoginButton_show")]
    public void UpdateLogout()
    {

        LogoutB.localPosition = new Vector3(Welcome.GetComponent<Text>().preferredWidth - 161, LogoutB.localPosition.y, 0f);
    }

    /// <summary>
    /// Shows the logged-in name and positions the logout button after it, using the same formula as
    /// UpdateLogout. Setting the text first matters, because preferredWidth is measured from the
    /// new text.
    /// </summary>
    public void LoginButton_show()
    {
        Welcome.SetActive(true);
        Welcome.GetComponent<Text>().text = GB.Login;
        LogoutB.localPosition = new Vector3(Welcome.GetComponent<Text>().preferredWidth - 161, LogoutB.localPosition.y, 0f);
        LoginButton.SetActive(false);
        CreateAccount.SetActive(false);
        Delete_blur();

    }

    public void Delete_blur()
    {
        character.GetComponent<RapidBlurEffect>().enabled = false;
    }

    /// <summary>
    /// Opens the login form and sets the keyboard mode and the background blur that Delete_blur
    /// later removes.
    /// </summary>
    public void Login_show()
    {
        GB.keyboard_tip = "login";
        character.GetComponent<RapidBlurEffect>().enabled = true;
        Login.SetActive(true);
    }
    public void Register_show()
    {
        GB.keyboard_tip = "register";
        character.GetComponent<RapidBlurEffect>().enabled = true;
        Register.SetActive(true);
    }
    private void FonOff()
    {
        black_fon.SetActive(false);
    }
    /// <summary>
    /// On the first menu load of a session, plays the intro animation and hides the black cover
    /// after 2 s. Start sets GBgame.StartGame, so later loads drop the cover at once.
    /// </summary>
    private void Awake()
    {
        if (!GBgame.StartGame)
        {
            MainAnim.Play("start_menu");
            Invoke("FonOff", 2f);
        }
        else
        {
            FonOff();
        }
    }

    /// <summary>
    /// Reads the saved sound setting, where 1 means off, and mirrors it into the toggle and
    /// GB.sound_off. Every select sound checks GB.sound_off == 0.
    /// </summary>
    public void LoadSoundsB()
    {
        if (PlayerPrefs.GetInt("sound_off", 0) == 1)
        {
            bObj["Sounds"].GetComponent<Toggle>().isOn = false;
            GB.sound_off = 1;
        }
        else
        {
            bObj["Sounds"].GetComponent<Toggle>().isOn = true;
            GB.sound_off = 0;
        }
    }

    /// <summary>
    /// A toggle value of true means sound is on, stored as 0. The reload that follows sets isOn to
    /// the value it already has, so no second event fires.
    /// </summary>
    public void SoundsB(bool click){
        if (click)
        {
            PlayerPrefs.SetInt("sound_off", 0);
        }
        else
        {
            PlayerPrefs.SetInt("sound_off", 1);
        }
        LoadSoundsB();
    }
    /// <summary>
    /// Same pattern as LoadSoundsB for music. When GB.music is non-empty, it also sets the source
    /// at index 2 to volume 0 or 0.1.
    /// </summary>
    public void LoadMusicB()
    {
        if (PlayerPrefs.GetInt("music_off", 0) == 1)
        {
            bObj["Music"].GetComponent<Toggle>().isOn = false;
            if (GB.music.Length > 0)
            {
                GB.music[2].volume = 0;
            }
            GB.music_off = 1;
        }
        else
        {
            bObj["Music"].GetComponent<Toggle>().isOn = true;
            if (GB.music.Length > 0)
            {
                GB.music[2].volume = 0.1f;
            }
            GB.music_off = 0;
        }
    }

    public void MusicB(bool click)
    {
        if (click)
        {
            PlayerPrefs.SetInt("music_off", 0);
        }
        else
        {
            PlayerPrefs.SetInt("music_off", 1);
        }
        LoadMusicB();
    }
    /// <summary>
    /// Same pattern for the blood effect, stored under "blood_off".
    /// </summary>
    public void LoadBloodB()
    {
        if (PlayerPrefs.GetInt("blood_off", 0) == 1)
        {
            bObj["Blood"].GetComponent<Toggle>().isOn = false;
            GB.blood_off = 1;
        }
        else
        {
            bObj["Blood"].GetComponent<Toggle>().isOn = true;
            GB.blood_off = 0;
        }
    }

    public void BloodB(bool click)
    {
        if (click)
        {
            PlayerPrefs.SetInt("blood_off", 0);
        }
        else
        {
            PlayerPrefs.SetInt("blood_off", 1);
        }
        LoadBloodB();
    }

    /// <summary>
    /// The index refers to the resolutions array captured in Start, whose order matches the
    /// dropdown entries. The current fullscreen state is kept.
    /// </summary>
    public void SetResolutions(int resolutionsIndex)
    {
        Resolution resolution = resolutions[resolutionsIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        PlayerPrefs.SetInt("resolution", resolutionsIndex);
    }

    /// <summary>
    /// Stores the quality level read back from QualitySettings rather than the index passed in.
    /// </summary>
    public void SetQuality(int QualityIndex)
    {
        QualitySettings.SetQualityLevel(QualityIndex);
        PlayerPrefs.SetInt("UnityGraphicsQuality", QualitySettings.GetQualityLevel());
    }

    public void SetFullscreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
        if (isFullscreen)
        {
            PlayerPrefs.SetInt("full", 1);
        }
        else
        {
            PlayerPrefs.SetInt("full", 0);
        }
    }
    /// <summary>
    /// Start fills the resolution dropdown and restores display settings. It registers buttons by
    /// name and then wires handlers; the toggles are loaded before their listeners are added, so
    /// loading does not write PlayerPrefs back. It then restores the panel from GB.Perehod and
    /// randomises lighting and rain.
    /// </summary>
    private void Start()
    {
        pos_camera = CameraMain;
        resolutions = Screen.resolutions;
        resolutionsDropdown.ClearOptions();
        List<string> options = new List<string>();
        int closedResIndex = 0;
        // closedResIndex ends at the last entry matching the current screen size, and stays 0 if
        // none matches. It is only the default when no "resolution" value is saved.
        for (int i = 0; i < resolutions.Length; i++)
        {
            string op = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(op);
            if (resolutions[i].width == Screen.currentResolution.width)
            {
                if (resolutions[i].height == Screen.currentResolution.height)
                {
                    closedResIndex = i;
                }
            }
        }
        resolutionsDropdown.AddOptions(options);
        resolutionsDropdown.RefreshShownValue();

        // Quality defaults to level 3 and fullscreen defaults to on when nothing is saved.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("UnityGraphicsQuality", 3));
        graphicsDropdown.value = QualitySettings.GetQualityLevel();

        if (PlayerPrefs.GetInt("full", 1) == 1)
        {
            fullscreenToggle.isOn = true;
            SetFullscreen(true);
        }
        else
        {
            fullscreenToggle.isOn = false;
            SetFullscreen(false);
        }
        resolutionsDropdown.value = PlayerPrefs.GetInt("resolution", closedResIndex);
        PlayerPrefs.Save();

        if (string.IsNullOrEmpty(GB.Login))
        {

        }
        else
        {
            LoginButton_show();


        }

        foreach (Button bt in MainButtons)
        {
            b.Add(bt.name, bt);

        }
        foreach (Button btm in PlayButtons)
        {
            b.Add(btm.name, btm);

        }
        foreach (Button btMenu in Buttons)
        {
            b.Add(btMenu.name, btMenu);

        }

        foreach (GameObject gbOptions in OptionsButtons)
        {
            bObj.Add(gbOptions.name, gbOptions);

        }

        LoadSoundsB();
        LoadMusicB();
        LoadBloodB();
        // The inspector value of source is replaced by the AudioSource on this GameObject.
        source = GetComponent<AudioSource>();

        b["PlayGame"].onClick.AddListener(PlayGame);
        b["Story"].onClick.AddListener(StoryMenu);
        b["Challenge"].onClick.AddListener(ChallengeSelect);
        b["Community"].onClick.AddListener(Community);
        b["Character"].onClick.AddListener(Character);
        b["Editor"].onClick.AddListener(SelectLevEditor);
        b["Options"].onClick.AddListener(Options);
        b["Back"].onClick.AddListener(GoMainmenu);
        b["BackStory"].onClick.AddListener(GoBackChallengeSelect);
        b["BackPlayMenu"].onClick.AddListener(GoMainMode);
        b["BackCharacter"].onClick.AddListener(GoMainModeCharacter);
        b["BackChallenge"].onClick.AddListener(GoBackChallenge);
        b["ClosedMission"].onClick.AddListener(ClosedMission);
        b["PlayLevelStory"].onClick.AddListener(GoLevelStory);
        b["BackOptions"].onClick.AddListener(GoMainmenuOptions);
        bObj["Sounds"].GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { SoundsB(value); });
        bObj["Music"].GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { MusicB(value); });
        bObj["Blood"].GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { BloodB(value); });

        b["Create"].onClick.AddListener(CreateLevel);
        b["Exit"].onClick.AddListener(Exit);

        // Reopens the panel the player left for a level or the editor. NoSoundButton is true only
        // for the call, so the handler skips the sound, jumps to the end of its animation and
        // snaps the camera.
        if (GB.Perehod == "BackPlayGame"){
            NoSoundButton = true;
            StoryMenu();
            NoSoundButton = false;
            Polosa.SetActive(true);
        } 
        if (GB.Perehod == "BackPlayChallenge"){
            NoSoundButton = true;
            ChallengeSelect();
            NoSoundButton = false;
            Polosa.SetActive(true);
        }
        if (GB.Perehod == "BackGameEditor"){
            NoSoundButton = true;
            SelectLevEditor();
            NoSoundButton = false;
            Polosa.SetActive(true);
        } 
        if (GB.Perehod == "Backcommunity"){
            NoSoundButton = true;
            Community();
            NoSoundButton = false;
            Polosa.SetActive(true);
        }

        // Marks the intro as played so Awake skips it on later loads.
        if (!GBgame.StartGame) {
            GBgame.StartGame = true;
        }
        else {

        }

        float light_light = UnityEngine.Random.Range(0.3f, 0.7f);
        UnityEngine.Camera.main.SendMessage("SetLight", light_light);

        // Random.Range with integers excludes the upper bound, giving 0 to 9. Values 5 and 8 give
        // a 2 in 10 chance of rain, with an intensity from 1 to 39.
        int rand_rain = UnityEngine.Random.Range(0, 10);
        if (rand_rain == 5 | rand_rain == 8)
        {
            SendMessage("Rain", UnityEngine.Random.Range(1, 40));

        }

        // Stops the source at index 1 and silences index 0. Index 2 plays at 0.1 unless music is
        // off.
        if (GB.music.Length > 0) { GB.music[1].Stop(); }
        if (GB.music_off == 1)
        {
            if (GB.music.Length > 0) { GB.music[0].volume = 0; GB.music[2].volume = 0; }
        }
        else
        {
            if (GB.music.Length > 0) { GB.music[0].volume = 0; GB.music[2].volume = 0.1f; }
        }


        PrivacyButton.SetActive(true);
        // Moves the main and play menus to x = -1758. The Animator states then move them into
        // view.
        RectTransform posMain = MainMenu.GetComponent<RectTransform>();
        posMain.anchoredPosition3D = new Vector3(-1758, 50, 0f);
        PlayMenu.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-1758, 50, 0f);
        HelpButtons.SetActive(false);

        b["Exit"].gameObject.SetActive(false);
        if (Application.productName == "Draw Rider 2 Plus"){
            bObj["Privacy"].SetActive(false);
        }
    }

    /// <summary>
    /// Runs 0.1 s after scale_button. It copies the label of the second Text under the last
    /// enlarged button into the header HB, so that button needs at least two Text children.
    /// </summary>
    public void text_inv()
    {
        HB.text = cop_b.GetComponentsInChildren<Text>()[1].text;

    }
    /// <summary>
    /// Highlights a button: angle reset, scale 2.2 against the normal 2, and orange text. It shakes
    /// only when tr is set and the button is active and enabled.
    /// </summary>
    private void scale_button(Button bt, bool tr)
    {
        bt.transform.eulerAngles = new Vector3(0, 0, 0);
        bt.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
        bt.GetComponentInChildren<Text>().color = new Color32(255, 132, 0, 255);
        if (bt.isActiveAndEnabled & tr)
        {
            bt.SendMessage("Shake");
        }

        cop_b = bt;
        Invoke("text_inv", 0.1f);
    }

    /// <summary>
    /// Restores normal size and white text. The "Shop" button is given grey text instead.
    /// </summary>
    private void norm_button(Button bt)
    {
        bt.transform.localScale = new Vector3(2f, 2f, 2f);
        bt.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
        if (bt == b["Shop"])
        {
            bt.GetComponentInChildren<Text>().color = new Color32(92, 92, 92, 255);
        }

    }

    private void Exit()
    {
        print("exit");
        Application.Quit();
    }

    public void SelectSound()
    {

        if (GB.sound_off == 0) { source.PlayOneShot(swype_audio, 0.5f); }

    }

    private void AnimStop()
    {

    }

    /// <summary>
    /// tim_add counts the first 10 frames; the camera is left alone until then. tim_act makes the
    /// one-time snap below run once per menu instance.
    /// </summary>
    int tim_add;
    bool tim_act;
    /// <summary>
    /// Each frame, while actButton is inactive, moves the camera 12 % of the remaining distance
    /// toward pos_camera. For example, a gap of 10 units becomes 8.8, then 7.74. The step is per
    /// frame, so the speed depends on frame rate.
    /// </summary>
    private void Update()
    {
        if (tim_add < 10)
        {
            tim_add++;
        }

        if (!actButton.activeSelf & tim_add > 9)
        {

            UnityEngine.Camera.main.transform.position = Vector3.Lerp(UnityEngine.Camera.main.transform.position, pos_camera, 0.12f);
        }

        if (!actButton.activeSelf & tim_add > 9)
        {
            // Once per session, tracked by GB.start_zast, the camera is detached from its parent
            // and snapped to CameraMain. This overrides the lerp done earlier in the same frame.
            if (!tim_act & !GB.start_zast)
            {
                UnityEngine.Camera.main.transform.parent = null;
                UnityEngine.Camera.main.transform.position = CameraMain;
                tim_act = true;
                GB.start_zast = true;
            }

        }

    }
}
