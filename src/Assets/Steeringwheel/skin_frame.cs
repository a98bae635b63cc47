/*
 * Each LateUpdate shows frames[GB.frame] as this object's SpriteMeshInstance mesh.
 */
using Anima2D;
using UnityEngine;

// На частях скина гонщика
public class skin_frame : MonoBehaviour
{
    public SpriteMesh[] frames;

    void LateUpdate()
    {
        GetComponent<SpriteMeshInstance>().spriteMesh = frames[GB.frame];
    }
}
