/*
 * Lets the user set the outline width of a selected line shape. show_width and hide_width are
 * message handlers that open the panel only for shapes named l or l_edit, and every slider change
 * writes the width to GB.Rage and rebuilds its mesh and physics.
 */
using UnityEngine;
using UnityEngine.UI;

// Ширина линии
public class SliderWidth : MonoBehaviour
{
    public GameObject SelectWidth;
    public Slider WIDTH;

    void Start()
    {
        WIDTH.onValueChanged.AddListener(delegate { ValueChangeWidth(); });
    }
    void show_width()
    {
        if (GB.Rage && (GB.Rage.name == "l" || GB.Rage.name == "l_edit"))
        {
            SelectWidth.SetActive(true);
            // Setting the value can fire the listener, which writes the same width back.
            WIDTH.value = GB.Rage.OutlineWidth;
        }
    }
    void hide_width()
    {
        SelectWidth.SetActive(false);
    }
    public void ValueChangeWidth()
    {
        if (!GB.Rage) return;
        GB.Rage.SetOutlineWidth(WIDTH.value);
        GB.Rage.RefreshMeshInEditor(true, true, true);
        GB.Rage.RefreshPhysics();
    }
}
