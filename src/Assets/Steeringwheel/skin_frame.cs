using Anima2D;
using UnityEngine;

// На частях скина гонщика: показывает скин GB.frame (сетка frames[GB.frame])
public class skin_frame : MonoBehaviour
{
    public SpriteMesh[] frames;

    void LateUpdate()
    {
        GetComponent<SpriteMeshInstance>().spriteMesh = frames[GB.frame];
    }
}
