/*
 * Builds the level-select screen for four menu modes read from GB.LevelMenu: "playgame",
 * "challenge", "community" and "leveleditor". LoadLevels creates the first page container and one
 * row entry in d_levels, then passes level names to CreateObject, which creates a button for each
 * name, lays it out in rows and pages, and records its index so a row and column can be mapped to
 * a button. Per-level save files under persistentDataPath/best hold LZMA-compressed JSON
 * (SaveBestClass); GetLock and ADDPlayLEV read them to count unlocked levels and to show locks and
 * progress. Community mode loads level data from the server in batches of 25, and Update requests
 * the next batch while the player scrolls. A click runs GoLevel, which sets GB fields and then
 * creates the loading canvas; RemoveLevels clears the shared lists and counters before a rebuild.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.IO;
using System.Text;
using System.IO.Compression;
using UnityEngine.Events;

public class SelectLevel : MonoBehaviour
{
    public GameObject content;
    public GameObject levs;
    /// <summary>
    /// Lock overlays for the story buttons, indexed like level_list_story; LoadLevelsStory switches
    /// them on, and OpenLevelStory refuses to start a level while its overlay is active.
    /// </summary>
    public GameObject[] LevelsStoryLock;    

    /// <summary>
    /// Number of buttons created so far, and the index of the next one in Levels and LevelName;
    /// GetLock treats count == 0 as the first level, which always counts as open.
    /// </summary>
    int count;
    /// <summary>
    /// Position of the next button within its row; it resets to 0 once it reaches NumberRow.
    /// </summary>
    int count_r;
    /// <summary>
    /// Index in str of the page container that is currently being filled.
    /// </summary>
    int n_scr;
    public int EditorNumberLevel;
    public int EditorNumberRow;
    /// <summary>
    /// Buttons per page and buttons per row; LoadLevels copies them from the Editor* fields.
    /// </summary>
    int NumberLevel;
    int NumberRow;
    /// <summary>
    /// Total number of levels reported by the server in community mode; Update compares it with
    /// count.
    /// </summary>
    int AllLevels;
    /// <summary>
    /// Layout cursor for the next button; WeightHeight is added to it when the button is placed.
    /// </summary>
    Vector2 Pos;    
    public Vector2 PosStart;
    public Vector2 WeightHeight;
    public int select_lev_x;
    public int select_lev_y;
    public int level_sdv;
    public int level_sdv_mov;

    [Header("Editor")]
    public List<GameObject> Levels = new List<GameObject>();
    public List<GameObject> str = new List<GameObject>();
    /// <summary>
    /// Static grid map: d_levels.lev[row].n[column] holds the index into Levels, so the selection
    /// coordinates select_lev_x and select_lev_y resolve to a button.
    /// </summary>
    static public data_levels d_levels = new data_levels();

    /// <summary>
    /// Static and kept parallel with Levels by index; in community mode LevelUser, LevelRate and
    /// LevelLike are filled at the same index.
    /// </summary>
    static public List<string> LevelName = new List<string>();
    List<string> LevelUser = new List<string>();
    List<float> LevelRate = new List<float>();
    List<float> LevelLike = new List<float>();

    public static SettingsClass SettingsJSON = new SettingsClass();
    public static JSON_levels LevJSON = new JSON_levels();
    int Levels_pos;

    /// <summary>
    /// Index of the row in d_levels.lev that CreateObject is appending to.
    /// </summary>
    int i_lev;
    /// <summary>
    /// True while a community batch request is in flight, so Update does not start a second one.
    /// </summary>
    bool LOAD;
    [Header("Story")]
    public GameObject ContentStory;
    public GameObject LevsStory;
    public int StoryNumberLevel;
    public int StoryNumberRow;
    /// <summary>
    /// Story level names in unlock order; their positions match LevelsStoryLock and the lock rules
    /// in LoadLevelsStory.
    /// </summary>
    string[] level_list_story = new string[] { "Wunomol", "Tualrito", "Homalie", "Yifreno", "Bugforr", "Ulifona" };
    bool start_load;
    /// <summary>
    /// Count of unlocked levels built up by GetLock: one for the first level plus one for each
    /// level whose save has b &gt; 0.
    /// </summary>
    int open_level;
    int open_level_story;
    Transform[] GetLevels;
    public int AllCoin;

    int n_l;
    /// <summary>
    /// sav_l is the open_level value from the previous visit (GB.sav_openlev); op_l counts levels
    /// with b &gt; 0 and serves as the index of the button whose unlock is animated.
    /// </summary>
    int sav_l;
    int op_l;
    int gf;
     
    string prefabName = "Sprites/LevelSelect";

    /// <summary>
    /// On a network error the coroutine only logs and stops, and the scene stays as it is. On
    /// success the downloaded bytes go to GB.LoadLevel and GB.Perehod is set before the loading
    /// canvas is created.
    /// </summary>
    IEnumerator loadLevelURL(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("ERROR: " + www.error);
            yield break;
        }
        GB.LoadLevel = www.bytes;
        GB.Perehod = "community";
        d_levels.lev.Clear();
        GB.Gaz = 0;
        GameObject loadingPrefab = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
        GameObject loading_obj = Instantiate(loadingPrefab, loadingPrefab.transform.position, loadingPrefab.transform.rotation);
    }
    /// <summary>
    /// Challenge mode reuses this path and changes only the GB.Perehod value to "PlayChallenge".
    /// </summary>
    public void StartLevelStory(string levName)
    {
        GB.Perehod = "PlayGame";
        if(GB.LevelMenu=="challenge")
        {
            GB.Perehod = "PlayChallenge";
        }
        GB.LevelName = levName;
        d_levels.lev.Clear();
        GB.Gaz = 0;
        GameObject loadingPrefab = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
        GameObject loading_obj = Instantiate(loadingPrefab, loadingPrefab.transform.position, loadingPrefab.transform.rotation);
    }
    public void OpenLevelStory(int nn)
    {
        // ReadAllBytes throws if the save file is missing; in normal use GetLock, run by
        // LoadLevelsStory, has already written a default save for every story level.
        byte[] zipBestRead = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/best/" + level_list_story[nn]);
        byte[] best_dec = LZMAtools.DecompressLZMAByteArrayToByteArray(zipBestRead);
        string BestJson = System.Text.Encoding.UTF8.GetString(best_dec);
        SaveBestClass BestJSON = new SaveBestClass();
        JsonUtility.FromJsonOverwrite(BestJson, BestJSON);
        // Starts the level only in playgame mode and only when its lock overlay is hidden.
        if (GB.LevelMenu == "playgame" & (LevelsStoryLock[nn].activeSelf == false))
        {
            StartLevelStory(level_list_story[nn]);
        }            
    }
    public void GoLevel(string levName,int nn)
    {
        // Stores the snap page and the horizontal position of the list so LoadPage can restore
        // them when the menu reopens.
        GB.level_sdv_mov = ScrollSnapRect._currentPage;
        GB.levs_pos = levs.transform.position.x;
        print("GB.levs_pos " + GB.levs_pos);

        if (GB.LevelMenu == "playgame" |GB.LevelMenu == "challenge")
        {
            
            byte[] zipBestRead = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/best/" + levName);
            byte[] best_dec = LZMAtools.DecompressLZMAByteArrayToByteArray(zipBestRead);           
            string BestJson = System.Text.Encoding.UTF8.GetString(best_dec);
            SaveBestClass BestJSON = new SaveBestClass();
            JsonUtility.FromJsonOverwrite(BestJson, BestJSON);
            if (GB.LevelMenu == "playgame")
            {
                // In the button prefab, Image child [1] is the lock overlay; a hidden lock means
                // the level is playable. The two branches below do the same thing.
                Image[] im1 = Levels[nn].transform.GetComponentsInChildren<Image>(true);
                if (im1[1].gameObject.activeSelf == false)
                {
                    SendMessage("SelStoryLevel", levName);
                }
            }
            else
            {
                Image[] im1 = Levels[nn].transform.GetComponentsInChildren<Image>(true);
                if (im1[1].gameObject.activeSelf == false)
                {
                    SendMessage("SelStoryLevel", levName);
                }
            }
        }
        if (GB.LevelMenu == "community")
        {
            // The list holds server names, which use underscores; the label shown to the player
            // uses spaces.
            string tt_name = Regex.Replace(LevelUser[nn], "_", " ");
            GB.LevUser = tt_name;            
            GB.LevelName = levName;
            StartCoroutine(loadLevelURL("http://levelserver.example/dr2/lev/" + levName));
        }
        if (GB.LevelMenu == "leveleditor")
        {
            GB.Perehod = "GameEditor";
            GB.LevelName = levName;
            d_levels.lev.Clear();
            GB.Gaz = 0;
            GameObject loadingPrefab = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
            GameObject loading_obj = Instantiate(loadingPrefab, loadingPrefab.transform.position, loadingPrefab.transform.rotation);
        }
    }
    /// <summary>
    /// Requests up to 25 levels starting at offset sdv * 25 (sdv = 2 asks from row 50), newest
    /// first. Each entry is appended to the parallel lists before CreateObject runs, because
    /// CreateObject reads them at index count.
    /// </summary>
    IEnumerator get_lev_data(int sdv)
    {
        string url = "http://levelserver.example/dr2/get_lev_data.php?t=levels&c=date&n=DESC&s=" + sdv * 25;
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            JsonUtility.FromJsonOverwrite(www.text, LevJSON);           
            AllLevels = int.Parse(LevJSON.n);
            foreach (LevPar lp in LevJSON.par)
            {              
                LevelName.Add(lp.name);
                LevelUser.Add(lp.user);
                LevelLike.Add(float.Parse(lp.like));
                LevelRate.Add(float.Parse(lp.rate));
                CreateObject();

            }
            Invoke("LoadPage", 0.1f);
            LOAD = false;

        }
        else
        {
            Debug.Log("ERROR: " + www.error);
            LOAD = false;
            // Update increments level_sdv before it starts a request, so decrementing here makes
            // the next attempt ask for the same batch again.
            level_sdv--;
        }
    }
    /// <summary>
    /// Returns null when the file does not exist. The 2x2 texture is only a placeholder, since
    /// LoadImage resizes it to the image's real size.
    /// </summary>
    public static Texture2D LoadPNG(string filePath)
    {

        Texture2D tex = null;
        byte[] fileData;

        if (File.Exists(filePath))
        {
            fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
        }
        return tex;
    }

    IEnumerator loadImage(RawImage obj, string url)
    {
       WWW www = new WWW(url);
        yield return www;
       // Copies the material before assigning the texture, so the thumbnail does not change the
       // material that other buttons share.
       obj.material = new Material(obj.material);
       obj.material.mainTexture = www.texture;
    }
    IEnumerator loadImageURL(RawImage obj, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        obj.material = new Material(obj.material);
        obj.material.mainTexture = www.texture;
    }    
    /// <summary>
    /// Adds to open_level (and open_level_story when story_load is 1): one for the first level
    /// (count == 0) and one for each level with b &gt; 0. For example, with the first two levels
    /// beaten, open_level becomes 1 + 1 + 1 = 3, so indices 0–2 are open. It must run before count
    /// is incremented for the current level.
    /// </summary>
    public void GetLock(string levnam, int story_load)
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/best/" + levnam))
        {            

            byte[] zipBestRead = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/best/" + levnam);
            byte[] best_dec = LZMAtools.DecompressLZMAByteArrayToByteArray(zipBestRead);
            string BestJson = System.Text.Encoding.UTF8.GetString(best_dec);
            SaveBestClass BestJSON = new SaveBestClass();
            JsonUtility.FromJsonOverwrite(BestJson, BestJSON);

            if (count == 0)
            {
                open_level++;
                if (story_load == 1)
                {
                    open_level_story++;
                }
            }
            if (BestJSON.b > 0)
            {
                open_level++;
                if (story_load == 1)
                {
                    open_level_story++;
                }
            }
        }
        else
        {
            // With no save file, it writes a default SaveBestClass as compressed JSON so that
            // later reads of this path succeed; an unsaved level still counts as open only when it
            // is the first one.
            SaveBestClass BestJSON = new SaveBestClass();
            string json = JsonUtility.ToJson(BestJSON);
            byte[] fby_enc = System.Text.Encoding.UTF8.GetBytes(json);            
            byte[] zipFile = LZMAtools.CompressByteArrayToLZMAByteArray(fby_enc);

            File.WriteAllBytes(Application.persistentDataPath + "/best/" + levnam, zipFile);
            if (count == 0)
            {
                open_level++;
                if (story_load == 1)
                {
                    open_level_story++;
                }
            }            
        }
    }

    public void CreateObject()
    {
        
        // Adds a button and fills it from LevelName[count]. d_levels.lev[i_lev] must already
        // exist, which LoadLevels ensures by adding the first lev_prop beforehand.
        Levels.Add(Instantiate(Resources.Load(prefabName)) as GameObject);
        RectTransform rt = Levels[count].GetComponent<RectTransform>();
        Levels[count].name = "L" + count;

        // A new page starts every NumberLevel buttons: with NumberLevel 12, buttons 0–11 go into
        // str[0] and button 12 creates str[1]. New pages are parked far off-screen, and the layout
        // cursor returns to PosStart.
        if (count == NumberLevel * (n_scr+1))
        {
           
            Pos = PosStart;
            n_scr++;
            str.Add(Instantiate(Resources.Load("Sprites/LevelStr")) as GameObject);
            str[n_scr].transform.SetParent(levs.transform);
            str[n_scr].transform.localPosition = new Vector3(99999, 99999, 0);
            str[n_scr].name = "str"+n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);
        }
        Levels[count].transform.SetParent(str[n_scr].transform);
        rt.anchoredPosition3D = new Vector3(Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);

        Levels[count].transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        Levels[count].transform.localScale = new Vector3(1f, 1f, 1f);

        Text[] t1 = Levels[count].transform.GetComponentsInChildren<Text>();

        string tt_name = Regex.Replace(LevelName[count], "_", " ");
            t1[0].text = tt_name;
        
        string name_old = LevelName[count];
        // The lambda captures copies of the name and index, so each button keeps its own values
        // while count keeps changing.
        int sav_count = count;

        Button thisButton = Levels[count].GetComponent<Button>();
        thisButton.onClick.AddListener(() => GoLevel(name_old, sav_count));
        RawImage[] rawImages = Levels[count].transform.GetComponentsInChildren<RawImage>(true); 
        if ((tt_name == "Wunomol")|(tt_name == "Yifreno")| (tt_name == "Ulifona"))
        {            
            // RawImage [3] is a badge that is shown only for these three names.
            rawImages[3].gameObject.SetActive(true);            
        }
        // In the story and challenge menus the label moves down 14 units. The thumbnail comes from
        // Resources, and GetLock updates the unlock count for this level.
        if ((GB.LevelMenu == "playgame")| (GB.LevelMenu == "challenge"))
        {
            t1[0].gameObject.transform.localPosition = new Vector3(t1[0].gameObject.transform.localPosition.x, t1[0].gameObject.transform.localPosition.y - 14, t1[0].gameObject.transform.localPosition.z);

            rawImages[0].texture = Resources.Load<Texture2D>("Levels/" + LevelName[count]);
            GetLock(LevelName[count],0);
        }
        if(GB.LevelMenu == "leveleditor")
        {
            t1[0].gameObject.transform.localPosition = new Vector3(t1[0].gameObject.transform.localPosition.x, t1[0].gameObject.transform.localPosition.y - 14, t1[0].gameObject.transform.localPosition.z);

            // The editor thumbnail is a .jpg stored next to the level file and is loaded only when
            // it exists.
            if (System.IO.File.Exists(Application.persistentDataPath + "/levels/" + LevelName[count] + ".jpg"))
            {
                StartCoroutine(loadImage(rawImages[0], "file://" + Application.persistentDataPath + "/levels/" + LevelName[count] + ".jpg"));
            }
        }
        if(GB.LevelMenu == "community")
        {
            string tt_user = Regex.Replace(LevelUser[count], "_", " ");
            t1[1].text = tt_user;            
            
            // The rating is the average rate per vote, shown only when there are votes, which also
            // avoids dividing by zero. For example, rate 14 with 4 likes gives 3.5, shown as "3.5"
            // and "4 votes", and Ceiling picks star sprite s4.
            if (LevelLike[count] > 0)
            {
                rawImages[1].gameObject.SetActive(true);
                float Rate = LevelRate[count] / LevelLike[count];
                Text[] t2 = rawImages[1].transform.GetComponentsInChildren<Text>();
                t2[0].text = ((float)Math.Round(Rate, 2)).ToString();
                t2[1].text = LevelLike[count].ToString() + " votes";
                int t_st = (int)Math.Ceiling(Rate);
                Texture2D texST = Resources.Load<Texture2D>("Sprites/s" + t_st);
                rawImages[1].texture = texST;
            }
            StartCoroutine(loadImageURL(rawImages[0], "http://levelserver.example/dr2/lev_im/" + LevelName[count]+".jpg"));
        }
      


        // Records the button in the current grid row and then moves the cursor. On a full row x
        // steps back by two widths and y drops one row. With NumberRow 3, the x values x0, x0+w,
        // x0+2w return to x0. Rows keep counting across page breaks.
        count_r++;
        d_levels.lev[i_lev].n.Add(count);
        count++;
        if (count_r == NumberRow)
        {
            Pos.x = Pos.x - WeightHeight.x * 2;
            Pos.y = Pos.y - WeightHeight.y;
            i_lev++;
            d_levels.lev.Add(new lev_prop());
            count_r = 0;
        }
        else
        {
            Pos.x = Pos.x + WeightHeight.x;
        }
       

    }
    /// <summary>
    /// GetComponentsInChildren includes levs itself, so any object named Levels or Content is
    /// spared and all other descendants are destroyed. It then resets the lists, counters and
    /// static grid data so a rebuild starts at index 0. open_level and the story lock state are
    /// left unchanged.
    /// </summary>
    public void RemoveLevels()
    {
        GetLevels = levs.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in GetLevels)
        {
            if ((child.name != "Levels")& (child.name != "Content"))
            {
                Destroy(child.gameObject);
            }
        }
        Levels.Clear();
        str.Clear();
        LevelName.Clear();
        LevelUser.Clear();
        LevelRate.Clear();
        LevelLike.Clear();
        n_scr = 0;
        count = 0;
        count_r = 0;
        level_sdv = 0;
        level_sdv_mov = 0;
        select_lev_x = 0;
        select_lev_y = 0;
        Pos = PosStart;
        i_lev = 0;
        start_load = false;
        ScrollSnapRect.startingPage = 0;
        d_levels.lev.Clear();
       

    }
    /// <summary>
    /// Called through Invoke 0.1 s after the buttons are built. It tells content to run StartPage,
    /// then restores a saved horizontal scroll position and page in the editor and challenge menus
    /// when one was stored.
    /// </summary>
    public void LoadPage()
    {
        content.SendMessage("StartPage");
        if((GB.LevelMenu == "leveleditor")|(GB.LevelMenu == "challenge")| (GB.LevelMenu == "community"))
        {            
            Levels_pos = (int)levs.transform.localPosition.y;
        }
        if (((GB.LevelMenu == "leveleditor") | (GB.LevelMenu == "challenge")) & GB.levs_pos != 0 & GB.LevelMenu != "community")
        {
            ScrollSnapRect._currentPage = GB.level_sdv_mov;
            levs.transform.position = new Vector3(GB.levs_pos, levs.transform.position.y, levs.transform.position.z);            
            print("GB.levs_pos " + GB.levs_pos);
        }
    }
    /// <summary>
    /// Editor-only context menu action that writes AllCoin to the PlayerPrefs key "coin_all".
    /// </summary>
    [ContextMenu("Coin")]
    public void sel_coin()
    {
        PlayerPrefs.SetInt("coin_all", AllCoin);        
    }
    /// <summary>
    /// Each call lowers the lock's CanvasGroup alpha by 0.05 and hides the lock once the alpha
    /// reaches zero.
    /// </summary>
    void alpha_lock()
    {
        Image[] im1 = Levels[op_l].transform.GetComponentsInChildren<Image>(true);
        im1[1].gameObject.GetComponent<CanvasGroup>().alpha-=0.05f ;
        if (im1[1].gameObject.GetComponent<CanvasGroup>().alpha <= 0)
        {
            im1[1].gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Schedules 21 fade steps 0.05 s apart. Twenty steps bring the alpha from 1 to about 0, and
    /// the 21st makes sure the value falls to zero or below despite float rounding.
    /// </summary>
    void alpha_start()
    {
        for(int i = 1; i < 22;i++)
        {
            Invoke("alpha_lock", 0.05f * (i));
        }
        
    }
    /// <summary>
    /// First stage of the unlock animation: it swaps Image [2] to the open-lock sprite, then starts
    /// the fade 0.7 s later.
    /// </summary>
    void sel_right_tim()
    {
        Image[] im1 = Levels[op_l].transform.GetComponentsInChildren<Image>(true);
        Sprite spr = Resources.Load<Sprite>("Sprites/editor/lock_open");
        im1[2].GetComponent<Image>().sprite = spr;
        Invoke("alpha_start", 0.7f);
    }
        /// <summary>
        /// Builds buttons for a fixed list of names; both branches do the same thing. CreateObject
        /// calls GetLock for each name, which is why open_level and op_l are reset first. Levels is
        /// indexed from 0 here, so it assumes Levels was empty before the call.
        /// </summary>
        public void ADDPlayLEV(string[] n_lev)
    {
        open_level = 0;
        op_l = 0;
        sav_l = GB.sav_openlev;
        if (GB.LevelMenu == "playgame")
        {
            foreach (string ls in n_lev)
            {
                LevelName.Add(ls);
                CreateObject();
            }
        }
        else
        {
            foreach (string ls in n_lev)
            {
                LevelName.Add(ls);
                CreateObject();
            }            
        }        
        Invoke("LoadPage", 0.1f);
        int nn = 0;
        // nn advances only for names that have a save file. It stays in step with Levels because
        // GetLock has already created a file for every name.
        foreach (string ls in n_lev)
        {
            if (System.IO.File.Exists(Application.persistentDataPath + "/best/" + ls))
            {
                byte[] zipBestRead = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/best/" + ls);
                byte[] best_dec = LZMAtools.DecompressLZMAByteArrayToByteArray(zipBestRead);
                string BestJson = System.Text.Encoding.UTF8.GetString(best_dec);
                SaveBestClass BestJSON = new SaveBestClass();
                JsonUtility.FromJsonOverwrite(BestJson, BestJSON);

                if(GB.LevelMenu == "challenge")
                {
                    // Counts lev_progress entries with m < 3, starting from -1. For example, two
                    // such entries give ch_c = 1, which shows badge sprite n2; with no such
                    // entries the badge stays hidden.
                    int ch_c = -1;
                    foreach (lev_p p in BestJSON.lev_progress)
                    {
                        if (p.m < 3)
                        {
                            ch_c++;
                        }
                    }
                    if (ch_c != -1)
                    {
                        RawImage[] rawImages = Levels[nn].transform.GetComponentsInChildren<RawImage>(true); 
                        rawImages[2].gameObject.SetActive(true);
                        Texture2D tex = Resources.Load<Texture2D>("Sprites/n" + (ch_c + 1));
                        rawImages[2].texture = tex;
                    }
                }
               if (GB.LevelMenu == "playgame")
               {
                    float proc = 0;
                    if (BestJSON.all_m > 0)
                    {
                        float done = BestJSON.lev_progress.Count;
                        float all = BestJSON.all_m;
                        // Completion percentage is the number of progress entries divided by
                        // all_m; for example, 3 of 12 gives 25%.
                        proc = Mathf.Round(done / all * 100);
                        Text[] pr = Levels[nn].transform.GetComponentsInChildren<Text>() ;
                        pr[2].text = proc + "%";
                    }
                }                    
                // Locks a level when it is unbeaten and lies at or beyond open_level. With
                // open_level 3, unbeaten levels from index 3 onward get the lock.
                if (((BestJSON.b == 0) & (nn > open_level-1)))
                {
                    if (GB.LevelMenu == "playgame")
                    {
                        Image[] im1 = Levels[nn].transform.GetComponentsInChildren<Image>(true);
                        im1[1].gameObject.SetActive(true);
                    }
                    if (GB.LevelMenu == "challenge")
                    {
                        Image[] im1 = Levels[nn].transform.GetComponentsInChildren<Image>(true);
                        im1[1].gameObject.SetActive(true);
                    }
                }
                if (BestJSON.b > 0)
                {
                    op_l++;
                }
                    nn++;
            }            
        }
        // Saves the new open count for the next visit. When it differs from the previous non-zero
        // value, the lock on button op_l is shown and its opening is animated: the sprite swaps
        // after 1 s and the fade begins 0.7 s later.
        GB.sav_openlev = open_level;
        print("open_level " + open_level + " sav_l " + sav_l);
        if ((sav_l != GB.sav_openlev)& (sav_l>0) & (op_l < Levels.Count))
        {
            Image[] im1 = Levels[op_l].transform.GetComponentsInChildren<Image>(true);
            im1[1].gameObject.SetActive(true);
            Invoke("sel_right_tim", 1f);           
        }
    }
    /// <summary>
    /// Story mode uses the fixed buttons in the scene instead of creating new ones, so count is
    /// incremented here by hand. The first-level credit in GetLock depends on count being 0 on
    /// entry, as RemoveLevels leaves it.
    /// </summary>
    public void LoadLevelsStory()
    {
        open_level = 0;       
        print("Sav Lev Op " + GB.sav_openlev);
            foreach (string ls in level_list_story)
            {
                LevelName.Add(ls);
                GetLock(ls, 1);
                count++;
            }
        print("New Lev Op " + GB.sav_openlev);

        int nn=0;
        foreach (string ls in level_list_story)
        {
            if (System.IO.File.Exists(Application.persistentDataPath + "/best/" + ls))
            {
                byte[] zipBestRead = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/best/" + ls);
                byte[] best_dec = LZMAtools.DecompressLZMAByteArrayToByteArray(zipBestRead);
                string BestJson = System.Text.Encoding.UTF8.GetString(best_dec);
                SaveBestClass BestJSON = new SaveBestClass();
                JsonUtility.FromJsonOverwrite(BestJson, BestJSON);
                float proc = 0;
                if (BestJSON.all_m > 0)
                {
                    float done = BestJSON.lev_progress.Count;
                    float all = BestJSON.all_m;
                    proc = Mathf.Round(done / all * 100);
                    // The percentage label is the Text found under the Button that the lock
                    // overlay belongs to.
                    Text pr = LevelsStoryLock[nn].GetComponentInParent<Button>().GetComponentInChildren<Text>(true);
                    
                    pr.text = proc + "%";
                    print(BestJSON.lev_progress.Count + " " + BestJSON.all_m);
                    print("procent " + ls + "  " + proc + " %");
                }

                // An unbeaten first level locks the second one. Each later level needs open_level
                // above its own position. For example, with open_level 3, Homalie is open and
                // Yifreno, Bugforr and Ulifona stay locked.
                if ((ls == "Wunomol") & (BestJSON.b < 1))                    
                {
                    LevelsStoryLock[nn+1].SetActive(true);                        
                }
               if ((ls == "Homalie")&(open_level<=2))
                {
                    LevelsStoryLock[nn].SetActive(true);
                }
                if ((ls == "Yifreno") & (open_level <= 3))
                {
                    LevelsStoryLock[nn].SetActive(true);
                }
                if ((ls == "Bugforr") & (open_level <= 4))
                {
                    LevelsStoryLock[nn].SetActive(true);
                }
                if ((ls == "Ulifona") & (open_level <= 5))
                {
                    LevelsStoryLock[nn].SetActive(true);
                }


                nn++;
            }
        }
    }
    /// <summary>
    /// Each mode first creates page container 0 at the origin and the first grid row, because
    /// CreateObject writes into str[n_scr] and d_levels.lev[i_lev].
    /// </summary>
    public void LoadLevels()
    {        
        if (GB.LevelMenu == "community")
        {
            levs.transform.localPosition = new Vector3(0, 0, 0);
            NumberRow = EditorNumberRow;
            NumberLevel = EditorNumberLevel;
            prefabName = "Sprites/LevelSelect";
            // The coroutine runs only up to its first yield, the web request, so the row and page
            // below are in place before any server entries reach CreateObject.
            StartCoroutine(get_lev_data(0));
            d_levels.lev.Add(new lev_prop());
            Pos = PosStart;
            str.Add(Instantiate(Resources.Load("Sprites/LevelStr")) as GameObject);
            str[n_scr].transform.SetParent(levs.transform);
            str[n_scr].transform.localPosition = new Vector3(0, 0, 0);
            str[n_scr].name = "str" + n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);
        }
        if ((GB.LevelMenu == "challenge")|(GB.LevelMenu == "playgame"))
        {            
            levs.transform.localPosition = new Vector3(0, 0, 0);
            NumberRow = EditorNumberRow;
            NumberLevel = EditorNumberLevel;
            prefabName = "Sprites/LevelSelect";
            d_levels.lev.Add(new lev_prop());
            Pos = PosStart;
            str.Add(Instantiate(Resources.Load("Sprites/LevelStr")) as GameObject);
            str[n_scr].transform.SetParent(levs.transform);
            str[n_scr].transform.localPosition = new Vector3(0, 0, 0);
            str[n_scr].name = "str" + n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);
            if (GB.LevelMenu == "playgame")
            {
                ADDPlayLEV(level_list_story);                
            }
            else
            {
                string[] Levls_Challenge = new string[]
                { "Loraga","laborato","Hometi","Firstes","Rotania","Sawjup","Bigst","Slabox","Kiballax","Rampeano",
                    "Elevaluma","Errora","Racacol","Vedroto","Spiko","Monary","Perifu","Katapi"
                };
                ADDPlayLEV(Levls_Challenge);

            }

        }


        if (GB.LevelMenu == "leveleditor")
        {
            NumberRow = EditorNumberRow;
            NumberLevel = EditorNumberLevel;
            prefabName = "Sprites/LevelSelect";
            d_levels.lev.Add(new lev_prop());
            Pos = PosStart;
            str.Add(Instantiate(Resources.Load("Sprites/LevelStr")) as GameObject);
            str[n_scr].transform.SetParent(levs.transform);
            str[n_scr].transform.localPosition = new Vector3(0, 0, 0);
            str[n_scr].name = "str" + n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);

            n_l = 0;
            // Files whose names contain no dot are treated as levels; this skips the .jpg
            // thumbnails in the same folder.
            foreach (string d in Directory.GetFiles(Application.persistentDataPath + "/levels"))
            {
                string fileName = Path.GetFileName(d);
                if (!fileName.Contains("."))
                {
                    LevelName.Add(fileName);
                    CreateObject();
                    n_l++;
                }
            }
            Invoke("LoadPage", 0.1f);
        }
    }
    /// <summary>
    /// Returns a button to its normal state, with scale 1.4 and a white tint.
    /// </summary>
    void scale_norm()
    {
        int l_pos = d_levels.lev[select_lev_y].n[select_lev_x];
        Levels[l_pos].transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        Levels[l_pos].GetComponent<Image>().color = new Color32(255, 255, 255, 255);

    }
    /// <summary>
    /// Outside community mode this restores the selection and vertical scroll position that
    /// scale_icon saved in GB, then highlights that button at scale 1.5 with an orange tint.
    /// </summary>
    void scale_icon1()
    {
        if (GB.LevelMenu != "community")
        {
            select_lev_x = (int)GB.pos_sel.x;
            select_lev_y = (int)GB.pos_sel.y;
        }


       if ((GB.levs_pos != 0) & (GB.LevelMenu != "community"))
        {
            level_sdv_mov = GB.level_sdv_mov;
            levs.transform.position = new Vector3(levs.transform.position.x, GB.levs_pos, levs.transform.position.z);            
        }
        int l_pos = d_levels.lev[select_lev_y].n[select_lev_x];
        Levels[l_pos].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        Levels[l_pos].GetComponent<Image>().color = new Color32(255, 198,0, 255);
    }
    /// <summary>
    /// Highlights the selected button, saves the selection, page and vertical scroll position to GB
    /// for scale_icon1, and sends the button "Shake".
    /// </summary>
    void scale_icon()
    {
        int l_pos = d_levels.lev[select_lev_y].n[select_lev_x];
        GB.pos_sel = new Vector2(select_lev_x, select_lev_y);
        GB.level_sdv_mov = level_sdv_mov;
        GB.levs_pos = levs.transform.position.y;
        Levels[l_pos].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        Levels[l_pos].GetComponent<Image>().color = new Color32(255, 198, 0, 255);
        Levels[l_pos].SendMessage("Shake");
    }
    void Update()
    {
        // In community mode, the next batch is requested when the current page reaches count / 6 -
        // 2 (integer division). For example, with 25 buttons loaded, page 2 triggers it. Requests
        // happen only when the server holds more than 24 levels, some are still unloaded, and no
        // request is pending.
        if ((ScrollSnapRect._currentPage == ((count / 6) - 2)) & (AllLevels > 24) & (count < AllLevels) & (LOAD == false) & (GB.LevelMenu == "community"))
        {
            LOAD = true;
            ScrollSnapRect.startingPage = ScrollSnapRect._currentPage;
            level_sdv ++;
            StartCoroutine(get_lev_data(level_sdv));
        }


    }
}
