/*
 * Runs an RGBA colour picker built from four sliders. Start hides the picker panel, hooks every
 * slider to ValueChangeColorOLD, tints the first Image under each slider, fills the value labels,
 * then sets all sliders to 1. The listeners run for each slider whose value actually changes. Each
 * change writes the slider colour to the most recently selected object in Draw_my.object_sel and
 * to ColorButton, then re-tints the slider gradients and labels. LoadChangeColor goes the other
 * way, copying ColorButton's colour into the sliders without pushing it back to the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderColor : MonoBehaviour
{

    public Image ColorButton;
    public GameObject SelectColor;
    public Slider SliderR;
    public Slider SliderG;
    public Slider SliderB;
    public Slider SliderA;
    public Image SliderA_spr;
    

    /// <summary>
    /// True only while LoadChangeColor is assigning slider values, so the listener skips writing
    /// colours back.
    /// </summary>
    bool load;
    Image[] col_r, col_g, col_b, col_a;
    Text[] text_r, text_g, text_b, text_a;

    void Start ()
    {
        SelectColor.SetActive(false);

        SliderR.onValueChanged.AddListener(delegate { ValueChangeColorOLD(); });
        SliderG.onValueChanged.AddListener(delegate { ValueChangeColorOLD(); });
        SliderB.onValueChanged.AddListener(delegate { ValueChangeColorOLD(); });
        SliderA.onValueChanged.AddListener(delegate { ValueChangeColorOLD(); });

        // Only the first Image found under each slider gets its material's gradient colours set,
        // here and on every change.
        col_r = (SliderR.transform).GetComponentsInChildren<Image>(true);
        col_r[0].material.SetColor("_TopColor", Color.red);
        col_r[0].material.SetColor("_BottomColor", Color.blue);

        col_g = (SliderG.transform).GetComponentsInChildren<Image>(true);
        col_g[0].material.SetColor("_TopColor", Color.green);
        col_g[0].material.SetColor("_BottomColor", Color.white);

        col_b = (SliderB.transform).GetComponentsInChildren<Image>(true);
        col_b[0].material.SetColor("_TopColor", Color.blue);
        col_b[0].material.SetColor("_BottomColor", Color.white);

        col_a = (SliderA.transform).GetComponentsInChildren<Image>(true);
        col_a[0].material.SetColor("_TopColor", Color.white);
        col_a[0].material.SetColor("_BottomColor", Color.white);

        text_r = (SliderR.transform).GetComponentsInChildren<Text>(true);
        // Labels show colour channels as 0–255 and alpha as a percent, rounded to a whole number:
        // a value of 0.5 reads "128" for red and "50" for alpha.
        text_r[0].text = ((SliderR.value) * 255).ToString("#0");

        text_g = (SliderG.transform).GetComponentsInChildren<Text>(true);
        text_g[0].text = ((SliderG.value) * 255).ToString("#0");

        text_b = (SliderB.transform).GetComponentsInChildren<Text>(true);
        text_b[0].text = ((SliderB.value) * 255).ToString("#0");

        text_a = (SliderA.transform).GetComponentsInChildren<Text>(true);
        text_a[0].text = ((SliderA.value) * 100).ToString("#0");

        SliderR.value = (1);
        SliderG.value = (1);
        SliderB.value = (1);
        SliderA.value = (1);
    }
    /// <summary>
    /// Opens the panel and refreshes it so gradients and labels match the current slider values.
    /// </summary>
    void show_color_rgb()
    {
        SelectColor.SetActive(true);
        ValueChangeColorOLD();
    }

    void hide_color()
    {
        SelectColor.SetActive(false);
    }
    public void LoadChangeColor()
    {
        load = true;
        // Each assignment fires ValueChangeColorOLD if the value changes. Because load is set,
        // gradients and labels still refresh, but neither the selection nor ColorButton is
        // written.
        SliderR.value = ColorButton.color.r; SliderG.value = ColorButton.color.g; SliderB.value = ColorButton.color.b; SliderA.value = ColorButton.color.a;
        load = false;
    }
    public void ValueChangeColorOLD()
    {
        // Only the last entry in the selection list is recoloured. Its name decides which extra
        // parts follow the fill colour.
        if (Draw_my.object_sel.Count > 0 && !load)
        {
            Draw_my.object_sel[Draw_my.object_sel.Count - 1].SetFillColor1(new Color(SliderR.value, SliderG.value, SliderB.value, SliderA.value));
            if (Draw_my.object_sel[Draw_my.object_sel.Count - 1].name == "l" || Draw_my.object_sel[Draw_my.object_sel.Count - 1].name == "l_edit") Draw_my.object_sel[Draw_my.object_sel.Count - 1].SetOutlineColor1(new Color(SliderR.value, SliderG.value, SliderB.value, SliderA.value));
            if (Draw_my.object_sel[Draw_my.object_sel.Count - 1].name == "s")
            {
                Draw_my.object_sel[Draw_my.object_sel.Count - 1].GetComponent<SFLight>().color = new Color(SliderR.value, SliderG.value, SliderB.value, SliderA.value);
                Draw_my.object_sel[Draw_my.object_sel.Count - 1].GetComponentInChildren<SpriteRenderer>(true).color = new Color(SliderR.value, SliderG.value, SliderB.value, SliderA.value);
            }

            // Rebuilds the object's mesh so the new fill and outline colours show.
            Draw_my.object_sel[Draw_my.object_sel.Count - 1].RefreshMeshInEditor(true, true, true);
            ColorButton.color = new Color(SliderR.value, SliderG.value, SliderB.value, SliderA.value);
        }

        // With nothing selected, the sliders only set ColorButton's colour.
        if (Draw_my.object_sel.Count == 0 && !load)
        {
            ColorButton.color = new Color(SliderR.value, SliderG.value, SliderB.value, SliderA.value);
        }

        // Each channel's gradient zeroes that channel at the top and keeps the other two at their
        // current values, so the strip previews the colours that slider can reach.
        col_r[0].material.SetColor("_TopColor", new Color(0,SliderG.value,SliderB.value,1));
        col_r[0].material.SetColor("_BottomColor", new Color(SliderR.value+1, SliderG.value, SliderB.value, 1));

        col_g[0].material.SetColor("_TopColor", new Color(SliderR.value,0,SliderB.value,1));
        col_g[0].material.SetColor("_BottomColor", new Color(SliderR.value, SliderG.value + 1, SliderB.value, 1));

        col_b[0].material.SetColor("_TopColor", new Color(SliderR.value, SliderG.value,0,1));
        col_b[0].material.SetColor("_BottomColor", new Color(SliderR.value, SliderG.value, SliderB.value + 1, 1));

        col_a[0].material.SetColor("_TopColor", Color.white);
        col_a[0].material.SetColor("_BottomColor", new Color(SliderR.value, SliderG.value, SliderB.value, 1));

        // Alpha here is 1.21 minus the alpha slider: a slider value of 1 gives 0.21, and 0 gives
        // 1.21.
        SliderA_spr.color = new Color(1,1,1,(1 - (SliderA.value - 0.21f)));

        // Label components are fetched again on every change, and the first Text under each slider
        // is rewritten.
        text_r = (SliderR.transform).GetComponentsInChildren<Text>(true);
        text_r[0].text = ((SliderR.value) * 255).ToString("#0");

        text_g = (SliderG.transform).GetComponentsInChildren<Text>(true);
        text_g[0].text = ((SliderG.value) * 255).ToString("#0");

        text_b = (SliderB.transform).GetComponentsInChildren<Text>(true);
        text_b[0].text = ((SliderB.value) * 255).ToString("#0");

        text_a = (SliderA.transform).GetComponentsInChildren<Text>(true);
        text_a[0].text = ((SliderA.value) * 100).ToString("#0");
    }

    void Update () {
        
    }
}
