/*
 * Builds a paged grid of level buttons from the files in the persistent "levels" folder, then
 * loads the "game" scene with the clicked level's name. LoadLevels creates the first page object
 * under content and the first row in d_levels. It then calls CreateObject once per file whose name
 * has no dot. CreateObject indexes str[n_scr] and d_levels.lev[i_lev], so that first page and row
 * must exist before it runs. Each row in d_levels lists the Levels indices it holds, and
 * scale_norm and scale_icon look up the selected button through it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
public class SelectLevelCommunity : MonoBehaviour
{
    public GameObject content;
    private int count;
    private int count_r;
    private int n_scr;
    public int NumberLevel;
    public int NumberRow;
    private Vector2 Pos;
    public Vector2 PosStart;
    public Vector2 WeightHeight;
    private int select_lev_x;
    private int select_lev_y;
    private int level_sdv;
    private int Levels_pos;
    private int i_lev;
    /// <summary>
    /// Static, so its rows outlive this component; GoLevel clears them before the scene change.
    /// </summary>
    public static data_levels d_levels = new data_levels();
    public List<GameObject> Levels = new List<GameObject>();
    public List<GameObject> str = new List<GameObject>();
    private List<string> LevelName = new List<string>();

    public void GoLevel(string levName)
    {
        GB.LevelName = levName;
        d_levels.lev.Clear();
        SceneManager.LoadScene("game");
    }
    IEnumerator loadImage(Image obj, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // Only a fixed 320x180 region of the downloaded texture becomes the sprite.
        Sprite load_spr = Sprite.Create(www.texture, new Rect(0, 0, 320, 180), new Vector2(0.5f, 0.5f));
        obj.sprite = load_spr;
    }
    public void CreateObject(string prefabName)
    {
        Levels.Add(Instantiate(Resources.Load(prefabName)) as GameObject);

        RectTransform rt = Levels[count].GetComponent<RectTransform>();
        Levels[count].name = "L" + count;
        Levels[count].transform.SetParent(str[n_scr].transform);
        // The button sits one cell (WeightHeight) beyond Pos, so the first button is offset from
        // PosStart rather than on it.
        rt.anchoredPosition3D = new Vector3(Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);
        Levels[count].transform.localScale = new Vector3(1, 1, 1);

        //add text
        Text[] LevelText = Levels[count].transform.GetComponentsInChildren<Text>();
        LevelText[0].text = LevelName[count];

        //add listener
        Button Bt;
        Bt = Levels[count].GetComponent<Button>();
        // The lambda reads the label's text when clicked, so renaming the label changes which
        // level loads.
        Bt.onClick.AddListener(() => GoLevel(LevelText[0].text));

        Image[] LevelImg = Levels[count].transform.GetComponentsInChildren<Image>();
        if (File.Exists(Application.persistentDataPath + "/levels/" + LevelName[count] + ".jpg"))
        {
        }
        count_r++;
        // Records this button's Levels index in the current row, so that selection by row and
        // column can find it.
        d_levels.lev[i_lev].n.Add(count);
        count++;
        // With NumberRow 3, the third button starts a new row: x returns to PosStart.x and y drops
        // by WeightHeight.y.
        if (count_r == NumberRow)
        {
            Pos.x = PosStart.x; Pos.y -= WeightHeight.y;
            print(count + "= " + Pos.x);
            i_lev++;
            d_levels.lev.Add(new lev_prop());
            count_r = 0;
        }
        else { Pos.x += WeightHeight.x; }
        // With NumberLevel 6, the page fills at count 6 (6*(0+1)) and the next at 12; Pos resets
        // for the new page.
        if (count == NumberLevel * (n_scr + 1))
        {
            Pos = PosStart;
            n_scr++;
            str.Add(Instantiate(Resources.Load("Sprites/LevelStr")) as GameObject);
            str[n_scr].transform.SetParent(content.transform);
            str[n_scr].name = "str" + n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);
        }
    }
    void LoadLevels()
    {
        //1 уровень стр
        d_levels.lev.Add(new lev_prop());
        GB.LevelName = "111";
        Pos = PosStart;
        str.Add(Instantiate(Resources.Load("Sprites/LevelStr")) as GameObject);
        str[n_scr].transform.SetParent(content.transform);
        str[n_scr].name = "str" + n_scr;
        str[n_scr].transform.localScale = new Vector3(1, 1, 1);

        foreach (string sourceFile in Directory.GetFiles(Application.persistentDataPath + "/levels"))
        {
            string fileName = Path.GetFileName(sourceFile);
            // Only dotless file names count as levels, so image files such as ".jpg" are skipped.
            if (!fileName.Contains(".")) { LevelName.Add(fileName); CreateObject("Sprites/LevelSelect"); }

        }
    }
    private void scale_norm()
    {
        int levelIndex;
        // Row comes from select_lev_y and column from select_lev_x; both must lie within the built
        // rows.
        levelIndex = d_levels.lev[select_lev_y].n[select_lev_x];
        Levels[levelIndex].transform.localScale = new Vector3(1, 1, 1);
    }
    void scale_icon()
    {
        int levelIndex;
        levelIndex = d_levels.lev[select_lev_y].n[select_lev_x];
        Levels[levelIndex].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        // The scaled button must have a component that handles "Shake".
        Levels[levelIndex].SendMessage("Shake");
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
