using UnityEngine;

// The line width panel, on Draw_my's object: show_width when a line is drawn or edited, hide_width when the
// editor's panels close.
public class SliderWidth : MonoBehaviour
{
    public GameObject SelectWidth;

    void show_width()
    {
        if (GB.Rage && (GB.Rage.name == "l" || GB.Rage.name == "l_edit")) SelectWidth.SetActive(true);
    }
    void hide_width()
    {
        SelectWidth.SetActive(false);
    }
}
