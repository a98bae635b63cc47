/*
 * Drives a settings panel whose sliders and toggles edit the camera background color, grid size,
 * light level and three GB flags. Start wires every control to ValueChangeCheck and sets up the
 * gradient materials and value labels. LoadBackgroundColor pulls the current state into the
 * controls with the load flag raised, so the listeners only refresh visuals. Otherwise
 * ValueChangeCheck writes the controls back to the camera and GB, then notifies components on this
 * GameObject through SendMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SliderBackgroundColor : MonoBehaviour
{

    public GameObject SettingMenu;
    public Slider SliderH;
    public Slider SliderS;
    public Slider SliderV;
    public Slider SliderGrid;
    public Slider SliderLight;
    public Light PointLight;

    public Toggle BACKGROUND;
    public Toggle START;
    public Toggle NOMUSIC;

    /// <summary>
    /// Raised while LoadBackgroundColor assigns controls, since each assignment fires
    /// ValueChangeCheck. Without it, the first slider set would write back to the camera a color
    /// built from the new hue and the old saturation and value, and would fill GB fields from
    /// controls not yet loaded.
    /// </summary>
    bool load;
    Image[] col_h, col_s, col_v, col_a;
    Text[] text_h, text_s, text_v, text_a, text_grid, text_light;

    void Start()
    {
        SettingMenu.SetActive(false);

        SliderH.onValueChanged.AddListener(delegate { ValueChangeCheck(); });
        SliderS.onValueChanged.AddListener(delegate { ValueChangeCheck(); });
        SliderV.onValueChanged.AddListener(delegate { ValueChangeCheck(); });
        SliderGrid.onValueChanged.AddListener(delegate { ValueChangeCheck(); });
        SliderLight.onValueChanged.AddListener(delegate { ValueChangeCheck(); });
        BACKGROUND.onValueChanged.AddListener(delegate { ValueChangeCheck(); });
        START.onValueChanged.AddListener(delegate { ValueChangeCheck(); });
        NOMUSIC.onValueChanged.AddListener(delegate { ValueChangeCheck(); });

        // Index 0 is the first Image found under the slider; its material's _TopColor and
        // _BottomColor are recolored on every change.
        col_h = (SliderH.transform).GetComponentsInChildren<Image>(true);
        col_h[0].material.SetColor("_TopColor", Color.red);
        col_h[0].material.SetColor("_BottomColor", Color.blue);

        col_s = (SliderS.transform).GetComponentsInChildren<Image>(true);
        col_s[0].material.SetColor("_TopColor", Color.white);
        col_s[0].material.SetColor("_BottomColor", Color.white);

        col_v = (SliderV.transform).GetComponentsInChildren<Image>(true);
        col_v[0].material.SetColor("_TopColor", Color.blue);
        col_v[0].material.SetColor("_BottomColor", Color.white);

        text_h = (SliderH.transform).GetComponentsInChildren<Text>(true);
        text_h[0].text = ((SliderH.value) * 100).ToString("#0");

        text_s = (SliderS.transform).GetComponentsInChildren<Text>(true);
        text_s[0].text = ((SliderS.value) * 100).ToString("#0");

        text_v = (SliderV.transform).GetComponentsInChildren<Text>(true);
        text_v[0].text = ((SliderV.value) * 100).ToString("#0");

        text_grid = (SliderGrid.transform).GetComponentsInChildren<Text>(true);
        text_grid[0].text = ((SliderGrid.value) * 1).ToString("#0");

        text_light = (SliderLight.transform).GetComponentsInChildren<Text>(true);
        // The slider range maps onto a 24-hour clock as value / 1000 * 86399 seconds; for example
        // 500 gives 43199.5 s, shown as 11:59:59.
        TimeSpan time = TimeSpan.FromSeconds((SliderLight.value / 1000) * 86399);
        text_light[0].text = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
    }
    void show_setting()
    {
        // Shows the panel first, then syncs the controls from the current state.
        SettingMenu.SetActive(true);
        LoadBackgroundColor();
    }
    void hide_setting()
    {
        SettingMenu.SetActive(false);
    }
    public void LoadBackgroundColor()
    {
        load = true;

        float Hue, S, B;
        Color.RGBToHSV(Camera.main.backgroundColor, out Hue, out S, out B);
        SliderH.value = Hue; SliderS.value = S; SliderV.value = B;

        if (GB.b_col_on) BACKGROUND.isOn = true; else BACKGROUND.isOn = false;
        if (GB.start_on) START.isOn = true; else START.isOn = false;
        if (GB.no_music) NOMUSIC.isOn = true; else NOMUSIC.isOn = false;

        // Grid is stored at 1/40 of the slider value and Light at 1/1000, matching the 0.025 and
        // 0.001 factors in ValueChangeCheck; for example Grid 0.5 sets the slider to 20.
        SliderGrid.value = GB.Grid*40;

        SliderLight.value = GB.Light*1000;

        print("LLL "+ GB.Grid);
        load = false;
    }
    public void ValueChangeCheck()
    {
        // NewColorS and NewColorV are the full-saturation and full-value ends of the S and V
        // gradients; they are computed even during load so the visuals always follow the sliders.
        Color NewColor = Color.HSVToRGB(SliderH.value, SliderS.value, SliderV.value);

        Color NewColorS = Color.HSVToRGB(SliderH.value, 1, SliderV.value);
        Color NewColorV = Color.HSVToRGB(SliderH.value, SliderS.value, 1);
        if (!load)
        {
            Camera.main.backgroundColor = NewColor;
            GB.Grid = SliderGrid.value * 0.025f;
            GB.Light = SliderLight.value * 0.001f;

            if (BACKGROUND.isOn) GB.b_col_on = true; else GB.b_col_on = false;
            if (START.isOn) GB.start_on = true; else GB.start_on = false;
            if (NOMUSIC.isOn) GB.no_music = true; else GB.no_music = false;

            // GB is written before these messages go out to components on this GameObject, so any
            // receiver that reads GB sees the new values.
            SendMessage("SelectPogoda");
            SendMessage("SetLight", GB.Light);

            print("ch " + GB.Grid);
        }
        col_h[0].material.SetColor("_TopColor", new Color(0, SliderS.value, SliderV.value, 1));
        col_h[0].material.SetColor("_BottomColor", new Color(SliderH.value + 1, SliderS.value, SliderV.value, 1));

        col_s[0].material.SetColor("_TopColor", new Color(SliderV.value, SliderV.value, SliderV.value, 1));
        col_s[0].material.SetColor("_BottomColor", NewColorS);

        col_v[0].material.SetColor("_TopColor", new Color(0, 0, 0, 1));
        col_v[0].material.SetColor("_BottomColor", NewColorV);

        // Labels show the 0–1 sliders as whole percentages, so 0.456 becomes "46"; the grid label
        // shows its raw value rounded.
        text_h = (SliderH.transform).GetComponentsInChildren<Text>(true);
        text_h[0].text = ((SliderH.value) * 100).ToString("#0");

        text_s = (SliderS.transform).GetComponentsInChildren<Text>(true);
        text_s[0].text = ((SliderS.value) * 100).ToString("#0");

        text_v = (SliderV.transform).GetComponentsInChildren<Text>(true);
        text_v[0].text = ((SliderV.value) * 100).ToString("#0");

        text_grid = (SliderGrid.transform).GetComponentsInChildren<Text>(true);
        text_grid[0].text = ((SliderGrid.value)*1).ToString("#0");

        text_light = (SliderLight.transform).GetComponentsInChildren<Text>(true);
        TimeSpan time = TimeSpan.FromSeconds((SliderLight.value / 1000)*86399);
        text_light[0].text = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
    }
    void Update()
    {
    }
}
