/*
 * Editor helper for a skinned character rig. `OnDrawGizmos` draws the "_par" bones as lines to
 * their parents with small cubes. `Reset` places and scales `rootNode`, gives each skinned mesh a
 * material named after it and the sorting order of its matching "p_" object, and joins each "_par"
 * bone to the matching "p_" rigidbody with a `FixedJoint2D`.
 */
using UnityEngine;

public class ViewSkeleton : MonoBehaviour
{
    public Transform rootNode;
    public Transform[] childNodes;

    private bool show = false;

    void OnDrawGizmos()
    {
        foreach (Transform child in childNodes)
        {
            // "r_leg_a_par" is left out of the drawing; bones whose name contains "cl" are drawn
            // green and the rest blue.
            if (child && child.name.Contains("_par") && !child.name.Contains("r_leg_a_par"))
            {
                Gizmos.color = Color.blue;
                if (child.name.Contains("cl"))
                {
                    Gizmos.color = Color.green;
                }
                Gizmos.DrawLine(child.position, child.parent.position);
                Gizmos.DrawCube(child.position, new Vector3(0.05f, 0.05f, 0.05f));
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            show = true;
        }
    }

    public void Reset()
    {

        // Gathers every transform under `rootNode`, including itself, so all later steps work on
        // the whole hierarchy.
        childNodes = rootNode.GetComponentsInChildren<Transform>();
        print("-----------------------" + rootNode.name);

        rootNode.transform.localScale = new Vector3(5.263158f, 5.263158f, 1);
        rootNode.transform.localRotation = Quaternion.Euler(0, 180, 0);
        rootNode.transform.localPosition = new Vector3(-1.41f, 7.21f, 0);
        foreach (Transform child in childNodes)
        {
            if (child.GetComponent<SkinnedMeshRenderer>())
            {
                string name = child.name;
                child.GetComponent<Renderer>().material = Resources.Load("Materials/" + name, typeof(Material)) as Material;

                // The scene object to match is normally the mesh name with a "p_" prefix, e.g.
                // "arm" becomes "p_arm"; the five names below are mapped by hand.
                string newName = "p_" + name;
                if (name == "hel_a") newName = "p_Head";
                if (name == "hel_b") newName = "p_Tors_a";
                if (name == "hel_c") newName = "p_Tors_b";
                if (name == "rubaha") newName = "p_cl_d";
                if (name == "volos") newName = "p_hair_b";


                print("NAME1  " + child.name + "NAME1  new " + newName);
                

                // "l_leg_t" keeps its own sorting settings; every other skinned mesh copies the
                // sorting order of its "p_" counterpart.
                if (name != "l_leg_t")
                {
                    Renderer targetSR = GameObject.Find(newName).GetComponent<Renderer>();

                    child.GetComponent<Renderer>().sortingLayerName = "player";
                    child.GetComponent<Renderer>().sortingOrder = targetSR.sortingOrder;

                    print("NAME  " + name + "cccc  " + targetSR);
                }
            }
            if (child.name.Contains("_par"))
            {
                
                // Removes one existing `FixedJoint2D` first, so a repeated `Reset` replaces the
                // joint instead of adding another.
                Object.DestroyImmediate(child.gameObject.GetComponent("FixedJoint2D"));

                // A bone's target body is its name without "_par" and with a "p_" prefix, e.g.
                // "l_arm_par" becomes "p_l_arm".
                string nameRB = "p_" + child.name.Replace("_par", string.Empty);
                if (child.name == "l_Tors_b_par") nameRB = "p_Tors_b";
                if (child.name == "hair_par") nameRB = "p_Head";
                print(nameRB);
                Rigidbody2D r = GameObject.Find(nameRB).GetComponent<Rigidbody2D>();
               

                FixedJoint2D j = child.gameObject.AddComponent<FixedJoint2D>();
                j.connectedBody = r;
                Rigidbody2D r_par = child.gameObject.GetComponent<Rigidbody2D>();

                r_par.interpolation = RigidbodyInterpolation2D.Interpolate;
                // The near-zero mass and zero angular drag let the bone follow its connected body
                // without dragging on it.
                r_par.mass = 0.0001f;
                r_par.angularDrag = 0;



            }
        }
    }
}
