/*
 * Drives an HSV-plus-alpha color picker that recolors the current selection and a preview button.
 * Start wires the four sliders to ValueChangeColor, prepares the gradient materials and labels,
 * then sets default values, which fire the listener. LoadChangeColor copies the button's color
 * into the sliders under the load flag, so nothing is repainted. Otherwise ValueChangeColor builds
 * the color and applies it to every selected spline, to the part matching each spline's name, and
 * to ColorButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderColorHSV : MonoBehaviour
{
    public Image ColorButton;
    public GameObject SelectColor;
    public Slider SliderHSV;
    public Slider SliderS;
    public Slider SliderV;
    public Slider SliderA;
    public Image SliderA_spr;

    /// <summary>
    /// Set only during LoadChangeColor, so the slider assignments there, each of which fires
    /// ValueChangeColor, refresh visuals without recoloring the selection or ColorButton.
    /// </summary>
    bool load;
    Image[] col_h, col_s, col_v, col_a;
    Text[] text_h, text_s, text_v, text_a;

    void Start()
    {
        SelectColor.SetActive(false);

        SliderHSV.onValueChanged.AddListener(delegate { ValueChangeColor(); });
        SliderS.onValueChanged.AddListener(delegate { ValueChangeColor(); });
        SliderV.onValueChanged.AddListener(delegate { ValueChangeColor(); });
        SliderA.onValueChanged.AddListener(delegate { ValueChangeColor(); });

        col_h = (SliderHSV.transform).GetComponentsInChildren<Image>(true);
        // Index 1 is the second Image under each slider; its material's _TopColor and _BottomColor
        // are recolored on every change.
        col_h[1].material.SetColor("_TopColor", Color.red);
        col_h[1].material.SetColor("_BottomColor", Color.blue);

        col_s = (SliderS.transform).GetComponentsInChildren<Image>(true);
        col_s[1].material.SetColor("_TopColor", Color.green);
        col_s[1].material.SetColor("_BottomColor", Color.white);

        col_v = (SliderV.transform).GetComponentsInChildren<Image>(true);
        col_v[1].material.SetColor("_TopColor", Color.blue);
        col_v[1].material.SetColor("_BottomColor", Color.white);

        col_a = (SliderA.transform).GetComponentsInChildren<Image>(true);
        col_a[1].material.SetColor("_TopColor", Color.white);
        col_a[1].material.SetColor("_BottomColor", Color.white);

        text_h = (SliderHSV.transform).GetComponentsInChildren<Text>(true);
        text_h[0].text = ((SliderHSV.value) * 100).ToString("#0");

        text_s = (SliderS.transform).GetComponentsInChildren<Text>(true);
        text_s[0].text = ((SliderS.value) * 100).ToString("#0");

        text_v = (SliderV.transform).GetComponentsInChildren<Text>(true);
        text_v[0].text = ((SliderV.value) * 100).ToString("#0");

        text_a = (SliderA.transform).GetComponentsInChildren<Text>(true);
        text_a[0].text = ((SliderA.value) * 100).ToString("#0");

        // These are assigned after the listeners are added, so each changed value runs
        // ValueChangeColor; with an empty selection the button ends up opaque gray 0.7, 0.7, 0.7.
        SliderHSV.value = (1);
        SliderS.value = (0);
        SliderV.value = (0.7f);
        SliderA.value = (1);
    }
    void show_color()
    {
        SelectColor.SetActive(true);
        LoadChangeColor();
    }

    void hide_color()
    {
        SelectColor.SetActive(false);
    }
    public void LoadChangeColor()
    {
        load = true;
        float Hue, S, B;
        // RGBToHSV ignores alpha, so the alpha slider is read from the button color separately.
        Color.RGBToHSV(ColorButton.color, out Hue, out S, out B);

        SliderHSV.value = Hue; SliderS.value = S; SliderV.value = B; SliderA.value = ColorButton.color.a;
        load = false;
    }
    public void ValueChangeColor()
    {
        Color NewColor = Color.HSVToRGB(SliderHSV.value, SliderS.value, SliderV.value);
        NewColor.a = SliderA.value;
        Color NewColorS = Color.HSVToRGB(SliderHSV.value, 1, SliderV.value);
        Color NewColorV = Color.HSVToRGB(SliderHSV.value, SliderS.value, 1);
        
        // The spline name picks an extra target: l and l_edit also get the outline color, s its
        // SFLight, t its TextMesh, and w the second LineRenderer found under it. The mesh is then
        // rebuilt.
        if (Draw_my.object_sel.Count > 0 && !load)
        {
            foreach (RageSpline spline in Draw_my.object_sel)
            {
                spline.SetFillColor1(NewColor);
                if (spline.name == "l" || spline.name == "l_edit") spline.SetOutlineColor1(NewColor);
                if (spline.name == "s") spline.GetComponent<SFLight>().color = NewColor;
                if (spline.name == "t") spline.GetComponentInChildren<TextMesh>().color = NewColor;
                if (spline.name == "w")
                {
                    LineRenderer[] lr = spline.GetComponentsInChildren<LineRenderer>(true);
                    lr[1].startColor = NewColor;
                    lr[1].endColor = NewColor;
                }
                spline.RefreshMeshInEditor(true, true, true);
            }
            ColorButton.color = NewColor;
        }
        // With nothing selected, only the preview button takes the color.
        if (Draw_my.object_sel.Count == 0 && !load)
        {
            ColorButton.color = NewColor;
        }
        col_h[1].material.SetColor("_TopColor", new Color(0, SliderS.value, SliderV.value, 1));
        col_h[1].material.SetColor("_BottomColor", new Color(SliderHSV.value + 1, SliderS.value, SliderV.value, 1));

        col_s[1].material.SetColor("_TopColor", new Color(SliderV.value, SliderV.value, SliderV.value, 1));
        col_s[1].material.SetColor("_BottomColor", NewColorS);

        col_v[1].material.SetColor("_TopColor", new Color(0, 0, 0, 1));
        col_v[1].material.SetColor("_BottomColor", NewColorV);

        col_a[1].material.SetColor("_TopColor", Color.white);
        col_a[1].material.SetColor("_BottomColor", new Color(NewColor.r, NewColor.g, NewColor.b, 1));

        // The overlay's alpha is 1.21 minus the slider value, so A 1 gives 0.21 and A 0.5 gives
        // 0.71; it grows more opaque as A falls.
        SliderA_spr.color = new Color(1, 1, 1, (1 - (SliderA.value - 0.21f)));

        // Labels show each 0–1 slider as a whole percentage.
        text_h = (SliderHSV.transform).GetComponentsInChildren<Text>(true);
        text_h[0].text = ((SliderHSV.value) * 100).ToString("#0");

        text_s = (SliderS.transform).GetComponentsInChildren<Text>(true);
        text_s[0].text = ((SliderS.value) * 100).ToString("#0");

        text_v = (SliderV.transform).GetComponentsInChildren<Text>(true);
        text_v[0].text = ((SliderV.value) * 100).ToString("#0");

        text_a = (SliderA.transform).GetComponentsInChildren<Text>(true);
        text_a[0].text = ((SliderA.value) * 100).ToString("#0");
    }

    void Update()
    {

    }
}
