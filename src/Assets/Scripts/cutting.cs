/*
 * Breaks a skinned ragdoll apart when its joints are loaded too hard. AddObj is an editor
 * context-menu helper that fills the inspector arrays by looking up fixed object names, and Start
 * indexes those arrays into name-keyed dictionaries. Each frame, Update compares every hinge
 * joint's reactionForce.x with its threshold and calls Cutter while that joint is still enabled.
 * Cutter disables the joint, turns off fixed joints through Fixed_off, and activates hidden child
 * objects. Outside the arm_a case it also rewrites the bone indices of two skinned meshes, so the
 * vertices on each side of the cut follow different bones.
 */
using System.Collections.Generic;
using UnityEngine;

public class cutting : MonoBehaviour 
{
    /// <summary>
    /// Break thresholds compared with the signed x component of each hinge joint's reaction force;
    /// for example, with ForceHead = 500 a reaction of (600, 0) cuts and (-800, 0) does not.
    /// </summary>
    public float ForceHead;
    public float ForceTors;

    /// <summary>
    /// A, B and C match the physics objects p_*_arm_a, p_*_arm_b and p_*_arm_c checked in Update.
    /// </summary>
    public float ForceRArmA;
    public float ForceLArmA;
    public float ForceRArmB;
    public float ForceLArmB;
    public float ForceRArmC;
    public float ForceLArmC;

    /// <summary>
    /// A, B and C match p_*_leg_a, p_*_leg_b and p_*_leg_c in Update.
    /// </summary>
    public float ForceRLegA ;
    public float ForceLLegA;
    public float ForceRLegB;
    public float ForceLLegB;
    public float ForceRLegC;
    public float ForceLLegC;

    /// <summary>
    /// Set by AddObj from "p_Tors_a"; Cutter activates its descendants by position in the
    /// hierarchy, so reordering its children changes which object appears.
    /// </summary>
    public GameObject obj_Tors_a;
    /// <summary>
    /// Filled by AddObj in add_objects order; Start keys each entry by its GameObject name, which
    /// Cutter then looks up.
    /// </summary>
    public SkinnedMeshRenderer[] Skin; 
    /// <summary>
    /// Filled by AddObj in add_physic order; each key is the physics object whose first hinge joint
    /// Update polls.
    /// </summary>
    public HingeJoint2D[] joint;
    /// <summary>
    /// Filled by AddObj in add_bone order; Cutter reparents these by name.
    /// </summary>
    public GameObject[] Bone;
    /// <summary>
    /// Not filled by AddObj, so it is set in the inspector; only indices 0 (head cut) and 1 (torso
    /// cut) are used.
    /// </summary>
    public FrictionJoint2D[] Frictionjoint;
    /// <summary>
    /// Set in the inspector; Fixed_off reads index 0 as right arm, 1 as left arm, 2 as right leg
    /// and 3 as left leg, so the order must stay.
    /// </summary>
    public FixedJoint2D[] FixedJoint;
    private float mm;
    /// <summary>
    /// Scene names of the skinned renderers; every obj1 and obj2 name that Update passes to Cutter
    /// must appear here, or the dictionary lookup throws.
    /// </summary>
    private string[] add_objects = new string[] { "hel_a", "hel_b", "hel_c", "l_arm_a", "l_arm_b", "l_arm_c", "r_arm_a", "r_arm_b", "r_arm_c", "l_leg_t", "l_leg_a", "l_leg_b", "l_leg_c", "r_leg_a", "r_leg_b", "r_leg_c"
                                                 ,"volos", "rubaha" };
    /// <summary>
    /// Scene names of the hinge-jointed physics objects; Update indexes j with each of these names
    /// every frame.
    /// </summary>
    private string[] add_physic = new string[] { "p_Head",  "p_Tors_b", "p_l_arm_a", "p_l_arm_b", "p_l_arm_c", "p_r_arm_a", "p_r_arm_b", "p_r_arm_c", "p_l_leg_a", "p_l_leg_b", "p_l_leg_c", "p_r_leg_a", "p_r_leg_b", "p_r_leg_c" };
    /// <summary>
    /// Each name is a Cutter obj1 plus "_par"; Cutter looks up b[obj1 + "_par"] for every obj1 that
    /// contains neither "leg_a" nor "hel", so each such name needs its entry here.
    /// </summary>
    private string[] add_bone = new string[] { "l_arm_b_par", "l_arm_c_par", "r_arm_b_par", "r_arm_c_par", "l_leg_a_par", "l_leg_b_par", "l_leg_c_par", "r_leg_b_par", "r_leg_c_par", "Head_par" , "Tors_a_par" };


    /// <summary>
    /// Name-to-component lookups built in Start; Dictionary.Add throws on a duplicate name, and
    /// indexing a missing name throws KeyNotFoundException.
    /// </summary>
    private Dictionary <string, SkinnedMeshRenderer> sk = new Dictionary<string, SkinnedMeshRenderer>();
    private Dictionary<string, HingeJoint2D> j = new Dictionary<string, HingeJoint2D>();
    private Dictionary<string, GameObject> b = new Dictionary<string, GameObject>();
    /// <summary>
    /// Runs from the component's inspector context menu, not at play time, and overwrites the three
    /// arrays and obj_Tors_a.
    /// </summary>
    [ContextMenu("Добавить объекты :)")]
    private void AddObj()
    {
        Skin = new SkinnedMeshRenderer[add_objects.Length];
        for (int i = 0; i < add_objects.Length; i++)
        {
            // GameObject.Find returns null for a missing or inactive object, and the GetComponent
            // call on the next line then throws.
            GameObject skinobj = GameObject.Find(add_objects[i]);
            Skin[i] = skinobj.GetComponent<SkinnedMeshRenderer>();
        }

        joint = new HingeJoint2D[add_physic.Length];
        for (int i = 0; i < add_physic.Length; i++)
        {
            GameObject physobj = GameObject.Find(add_physic[i]);
            joint[i] = physobj.GetComponent<HingeJoint2D>();
        }

        Bone = new GameObject[add_bone.Length];
        for (int i = 0; i < add_bone.Length; i++)
        {
            Bone[i] = GameObject.Find(add_bone[i]);
        }
        // The torso root is looked up separately because it is not in add_physic and is never
        // polled in Update.
        obj_Tors_a = GameObject.Find("p_Tors_a");
    }
    // Start is called before the first frame update
    void Start()
    {
        // Must run before the first Update, which indexes sk, j and b by name.
        foreach(SkinnedMeshRenderer h in Skin)                                                     
        {
            sk.Add(h.name, h);
            // Sets the value on the shared material, so every renderer using that material sees
            // it.
            h.sharedMaterial.SetInt("_Reff", 0);
        }
        foreach (HingeJoint2D h in joint)
        {
            j.Add(h.name, h);
        }
        foreach (GameObject h in Bone)
        {
            b.Add(h.name, h);
        }
    }

    private void Cutter0()
    {
        SkinnedMeshRenderer obj = sk["r_arm_b"];

        Mesh mesh = obj.sharedMesh;

        BoneWeight[] weights = mesh.boneWeights;


        for (int j = 0; j < weights.Length; j++)
        {
            if (weights[j].boneIndex0 == 0)
            {
                weights[j].boneIndex0 = 1;
            }
            if (weights[j].boneIndex1 == 0)
            {
                weights[j].boneIndex1 = 1;
            }

        }


        var meshMass = new Mesh();
        meshMass.vertices = mesh.vertices;
        meshMass.bindposes = mesh.bindposes;
        meshMass.boneWeights = weights;
        meshMass.uv = mesh.uv;
        meshMass.triangles = mesh.triangles;
        meshMass.RecalculateNormals();

        obj.sharedMesh = meshMass;




        SkinnedMeshRenderer obj1 = sk["r_arm_a"];

        Mesh mesh1 = obj1.sharedMesh;

        BoneWeight[] weights1 = mesh1.boneWeights;

        for (int j = 0; j < weights1.Length; j++)
        {
            weights1[j].boneIndex0 = 0;
            weights1[j].boneIndex1 = 0;
        }

        var meshMass1 = new Mesh();
        meshMass1.vertices = mesh1.vertices;
        meshMass1.bindposes = mesh1.bindposes;
        meshMass1.boneWeights = weights1;
        meshMass1.uv = mesh1.uv;
        meshMass1.triangles = mesh1.triangles;
        meshMass1.RecalculateNormals();

        obj1.sharedMesh = meshMass1;


       

        HingeJoint2D[] hg3 = j["p_r_arm_b"].gameObject.GetComponents<HingeJoint2D>();

        hg3[0].enabled = false;
        hg3[1].enabled = false;

        print(hg3.Length);

        Transform[] transfs = j["p_r_arm_a"].GetComponentsInChildren<Transform>(true);

        transfs[1].gameObject.SetActive(true) ;


        Transform[] transfs1 = j["p_r_arm_b"].GetComponentsInChildren<Transform>(true);

        transfs1[1].gameObject.SetActive(true);





    }


    /// <summary>
    /// Matches by substring, so any name containing "r_arm", such as "r_arm_b" or "p_r_arm_c",
    /// disables FixedJoint[0]; a name matching none of the four disables nothing.
    /// </summary>
    private void Fixed_off (string part)
    {
        if (part.Contains("r_arm"))
        {
            FixedJoint[0].enabled = false;
        }
        if (part.Contains("l_arm"))
        {
            FixedJoint[1].enabled = false;
        }
        if (part.Contains("r_leg"))
        {
            FixedJoint[2].enabled = false;
        }
        if (part.Contains("l_leg"))
        {
            FixedJoint[3].enabled = false;
        }
    }

    /// <summary>
    /// obj1 is the mesh on the cut-off side, obj2 the mesh it was joined to, and physic_obj the
    /// jointed body whose load tripped the cut; the arm_a branch is chosen from physic_obj and
    /// every other case from obj1.
    /// </summary>
    private void Cutter(string obj1, string obj2, string physic_obj)
    {
        #region arm_a
        // An upper-arm break changes no mesh and only disconnects joints and activates one torso
        // child.
        if (physic_obj.Contains("arm_a"))
        {
            HingeJoint2D[] hg = j[physic_obj].gameObject.GetComponents<HingeJoint2D>();
            hg[0].enabled = false;
            hg[0].gameObject.layer = 0;
            string phiz = physic_obj;
            // For example, "p_l_arm_a" becomes "p_l_arm_c", so the forearm's second hinge joint is
            // also released.
            phiz = phiz.Replace("arm_a", "arm_c");
            HingeJoint2D[] hg2 = j[phiz].gameObject.GetComponents<HingeJoint2D>();

            // The length check keeps index 1 from being read when that object has only one hinge
            // joint.
            if (hg2.Length > 1)
            {
                hg2[1].enabled = false;
                hg2[1].gameObject.layer = 0;
            }
            Fixed_off(obj1);

            // Passing true includes inactive descendants, which is needed because the target is
            // inactive; index 0 is obj_Tors_a itself, so 5 is its fifth descendant in hierarchy
            // order.
            Transform[] transfs1 = obj_Tors_a.GetComponentsInChildren<Transform>(true);
            transfs1[5].gameObject.SetActive(true);
        }
        #endregion
        #region other
        else
        {
            // Parents the cut piece's bone to this component's object so it stops following the
            // limb it was attached to; leg_a and hel pieces keep their bone parents.
            if (!obj1.Contains("leg_a") && !obj1.Contains("hel"))
            b[obj1 + "_par"].transform.parent = transform;           

            SkinnedMeshRenderer obj = sk[obj1];

            Mesh mesh = obj.sharedMesh;

            // Mesh.boneWeights returns a copy, so the edits below take effect only when a new mesh
            // receives the array.
            BoneWeight[] weights = mesh.boneWeights;
            #region hel_a

            // Moves head vertices onto bone 3; for example, a vertex with slots (4, 2, 6) becomes
            // (3, 3, 3).
            if (obj1.Contains("hel_a"))
            {

                for (int j = 0; j < weights.Length; j++)
                {
                    if (weights[j].boneIndex0 == 4)
                    {
                        weights[j].boneIndex0 = 3;
                    }
                    if (weights[j].boneIndex0 == 5)
                    {
                        weights[j].boneIndex0 = 3;
                    }
                    if (weights[j].boneIndex0 == 3)
                    {
                        weights[j].boneIndex0 = 3;
                    }
                    if (weights[j].boneIndex1 == 0)
                    {
                        weights[j].boneIndex1 = 3;
                    }
                    if (weights[j].boneIndex1 == 2)
                    {
                        weights[j].boneIndex1 = 3;
                    }
                    if (weights[j].boneIndex2 == 6)
                    {
                        weights[j].boneIndex2 = 3;
                    }

                }
                // A head or torso cut frees the whole body, so all four limb fixed joints are
                // released whatever Fixed_off would choose.
                Frictionjoint[0].enabled = false;
                FixedJoint[0].enabled = false;
                FixedJoint[1].enabled = false;
                FixedJoint[2].enabled = false;
                FixedJoint[3].enabled = false;

                // SendMessage calls a method named Connect_false on every MonoBehaviour on this
                // GameObject.
                SendMessage("Connect_false");

                // Index 0 of each array is the object itself, so index 1 is its first descendant.
                Transform[] transfs1 = obj_Tors_a.GetComponentsInChildren<Transform>(true);
                transfs1[1].gameObject.SetActive(true);
                Transform[] transfs2 = j["p_Head"].GetComponentsInChildren<Transform>(true);
                transfs2[1].gameObject.SetActive(true);
            }
            #endregion
            #region Hel_C
            // Puts slots 0 and 1 that were on bone 1 onto bone 0, and clears slots 2 and 3 to bone
            // 0.
            if (obj1.Contains("hel_c"))
            {
                for (int j = 0; j < weights.Length; j++)
                {
                    if (weights[j].boneIndex0 == 1)
                    {
                        weights[j].boneIndex0 = 0;
                    }
                    if (weights[j].boneIndex1 == 1)
                    {
                        weights[j].boneIndex1 = 0;
                    }
                    if (weights[j].boneIndex2 == 1)
                    {
                        weights[j].boneIndex2 = 0;
                    }
                    if (weights[j].boneIndex2 == 7)
                    {
                        weights[j].boneIndex2 = 7;
                    }
                    weights[j].boneIndex2 = 0;
                    weights[j].boneIndex3 = 0;
                }
                Frictionjoint[1].enabled = false;
                FixedJoint[0].enabled = false;
                FixedJoint[1].enabled = false;
                FixedJoint[2].enabled = false;
                FixedJoint[3].enabled = false;

                SendMessage("Connect_false");

                Transform[] transfs1 = obj_Tors_a.GetComponentsInChildren<Transform>(true);
                transfs1[3].gameObject.SetActive(true);
                Transform[] transfs2 =j [ "p_Tors_b"] .GetComponentsInChildren<Transform>(true);
                transfs2[1].gameObject.SetActive(true);
            }
            #endregion
            #region arm_c
            // For example, a forearm vertex with slots (0, 1) becomes (1, 2).
            if (obj1.Contains("arm_c"))
            {
                for (int j = 0; j < weights.Length; j++)
                {
                    if (weights[j].boneIndex0 == 0)
                    {
                        weights[j].boneIndex0 = 1;
                    }
                    if (weights[j].boneIndex1 == 1)
                    {
                        weights[j].boneIndex1 = 2;
                    }
                }
                Fixed_off(obj1);
                // Defaults to the right side and switches only for a left-hand piece, so the
                // matching elbow object is activated.
                string upper_part = "p_r_arm_b";
                if(obj1.Contains("l_arm_c")) { upper_part = "p_l_arm_b"; }
                Transform[] transfs1 = j[upper_part].GetComponentsInChildren<Transform>(true);
                transfs1[1].gameObject.SetActive(true);
            }
            #endregion
            #region arm_b ,  l_leg_b
            // Moves slots 0 and 1 off bone 0 onto bone 1; the second mesh is then pinned to bone
            // 0, so the two pieces end up on separate bones.
            if (obj1.Contains("arm_b") || obj1.Contains("l_leg_b"))
            {
                for (int j = 0; j < weights.Length; j++)
                {
                    if (weights[j].boneIndex0 == 0)
                    {
                        weights[j].boneIndex0 = 1;
                    }
                    if (weights[j].boneIndex1 == 0)
                    {
                        weights[j].boneIndex1 = 1;
                    }
                }
                Fixed_off(obj1);
                // The underscore keeps "l_leg_b" out of this arm-only step.
                if (obj1.Contains("_arm_b"))
                {
                    string upper_part = "p_r_arm_a";
                    if (obj1.Contains("l_arm_b")) { upper_part = "p_l_arm_a"; }
                    Transform[] transfs1 = j[upper_part].GetComponentsInChildren<Transform>(true);
                    transfs1[1].gameObject.SetActive(true);
                }
            }
            #endregion
            #region l_leg_a
            // Moves slots 0 and 1 from bone 3 to bone 0; like the r_leg_a case, this calls neither
            // Fixed_off nor the reparenting step.
            if (obj1.Contains("l_leg_a"))
            {
                for (int j = 0; j < weights.Length; j++)
                {
                    if (weights[j].boneIndex0 == 3)
                    {
                        weights[j].boneIndex0 = 0;
                    }
                    if (weights[j].boneIndex1 == 3)
                    {
                        weights[j].boneIndex1 = 0;
                    }

                }

            }
            #endregion
            #region l_leg_c
            // For example, a vertex with slots (1, 1) becomes (2, 2); the second mesh's slot 1 is
            // then set to bone 1 below.
            if (obj1.Contains("l_leg_c"))
            {
                for (int j = 0; j < weights.Length; j++)
                {
                    if (weights[j].boneIndex0 == 1)
                    {
                        weights[j].boneIndex0 = 2;
                    }
                    if (weights[j].boneIndex1 == 1)
                    {
                        weights[j].boneIndex1 = 2;
                    }
                }
                Fixed_off(obj1);
            }
            #endregion
            #region r_leg_a
            // The right leg chain moves one bone up at each cut: leg_a takes 0 to 7, leg_b 7 to 8
            // and leg_c 8 to 9, while the second mesh in the leg_b and leg_c cuts is pinned to 7
            // or 8.
            if (obj1.Contains("r_leg_a"))
            {
                for (int j = 0; j < weights.Length; j++)
                {
                    if (weights[j].boneIndex0 == 0)
                    {
                        weights[j].boneIndex0 = 7;
                    }
                    if (weights[j].boneIndex1 == 0)
                    {
                        weights[j].boneIndex1 = 7;
                    }

                }

            }
            #endregion
            #region r_leg_b
            if (obj1.Contains("r_leg_b"))
            {
                for (int j = 0; j < weights.Length; j++)
                {
                    if (weights[j].boneIndex0 == 7)
                    {
                        weights[j].boneIndex0 = 8;
                    }
                    if (weights[j].boneIndex1 == 7)
                    {
                        weights[j].boneIndex1 = 8;
                    }

                }
                Fixed_off(obj1);
            }
            #endregion
            #region r_leg_c
            if (obj1.Contains("r_leg_c"))
            {
                for (int j = 0; j < weights.Length; j++)
                {
                    if (weights[j].boneIndex0 == 8)
                    {
                        weights[j].boneIndex0 = 9;
                    }
                    if (weights[j].boneIndex1 == 8)
                    {
                        weights[j].boneIndex1 = 9;
                    }

                }
                Fixed_off(obj1);
            }
            #endregion

            // The new mesh copies only positions, bind poses, UVs and triangles, with the edited
            // weights, and rebuilds normals; assigning it to this renderer leaves the old mesh
            // asset untouched.
            var meshMass = new Mesh();
            meshMass.vertices = mesh.vertices;
            meshMass.bindposes = mesh.bindposes;
            meshMass.boneWeights = weights;
            meshMass.uv = mesh.uv;
            meshMass.triangles = mesh.triangles;
            meshMass.RecalculateNormals();

            obj.sharedMesh = meshMass;

            // Second pass, on the piece that stays on the joint's other side.
            SkinnedMeshRenderer objSecond = sk[obj2];

            Mesh mesh1 = objSecond.sharedMesh;

            BoneWeight[] weights1 = mesh1.boneWeights;            
            // Exact comparison, where the obj1 cases above use Contains; for a head cut, every
            // hel_b slot on bone 3 moves to bone 2.
            if (obj1 == "hel_a")
            {
                for (int j = 0; j < weights1.Length; j++)
                {
                    if (weights1[j].boneIndex0 == 3)
                    {
                        weights1[j].boneIndex0 = 2;
                    }
                    if (weights1[j].boneIndex1 == 3)
                    {
                        weights1[j].boneIndex1 = 2;
                    }
                    if (weights1[j].boneIndex2 == 3)
                    {
                        weights1[j].boneIndex2 = 2;
                    }
                    if (weights1[j].boneIndex3 == 3)
                    {
                        weights1[j].boneIndex3 = 2;
                    }
                }
            }
            // For a torso cut, the last four assignments set every slot of every hel_b vertex to
            // bone 2.
            if (obj1 == "hel_c")
            {
                for (int j = 0; j < weights1.Length;j++)
                {
                    if (weights1[j].boneIndex0 == 1)
                    {
                        weights1[j].boneIndex0 = 2;
                    }
                    if (weights1[j].boneIndex0 == 6)
                    {
                        weights1[j].boneIndex0 = 2;
                    }
                    if (weights1[j].boneIndex0 == 3)
                    {
                        weights1[j].boneIndex0 = 2;
                    }
                    if (weights1[j].boneIndex1 == 1)
                    {
                        weights1[j].boneIndex1 = 2;
                    }
                    if (weights1[j].boneIndex1 == 6)
                    {
                        weights1[j].boneIndex1 = 2;
                    }
                    if (weights1[j].boneIndex1 == 6)
                    {
                        weights1[j].boneIndex1 = 2;
                    }
                    if (weights1[j].boneIndex2 == 1)
                    {
                        weights1[j].boneIndex2 = 2;
                    }
                    if (weights1[j].boneIndex2 == 6)
                    {
                        weights1[j].boneIndex2 = 2;
                    }
                    if (weights1[j].boneIndex2 == 3)
                    {
                        weights1[j].boneIndex2 = 2;
                    }
                    if (weights1[j].boneIndex3 == 7)
                    {
                        weights1[j].boneIndex3 = 2;
                    }
                    weights1[j].boneIndex0 = 2;
                    weights1[j].boneIndex1 = 2;
                    weights1[j].boneIndex2 = 2;
                    weights1[j].boneIndex3 = 2;
                }
            }
            // The upper-arm mesh is pinned fully to bone 1 in slots 0 and 1.
            if (obj1.Contains("arm_c"))
            {
                for (int j = 0; j < weights1.Length; j++)
                {
                    weights1[j].boneIndex0 = 1;
                    weights1[j].boneIndex1 = 1;
                }

            }

            // The remaining upper segment is pinned to bone 0 in slots 0 and 1.
            if (obj1.Contains("arm_b")|| obj1.Contains("l_leg_b"))
            {
                for (int j = 0; j < weights1.Length; j++)
                {
                    weights1[j].boneIndex0 = 0;
                    weights1[j].boneIndex1 = 0;
                }
            }

            // Tested on obj2: the l_leg_a cut passes "l_leg_t", whose slots 0 and 1 all go to bone
            // 3.
            if (obj2.Contains("leg_t"))
            {
                for (int j = 0; j < weights1.Length; j++)
                {
                    weights1[j].boneIndex0 = 3;
                    weights1[j].boneIndex1 = 3;
                }
            }
            // Only slot 1 is set, so slot 0 keeps its bone.
            if (obj1.Contains("l_leg_c"))
            {
                for (int j = 0; j < weights1.Length; j++)
                {
                    weights1[j].boneIndex1 = 1;
                }
            }
            // Tested on obj2: only the r_leg_a cut passes "hel_c" as the second mesh; its slots on
            // bone 7 move to bone 0, and hel_b's slot 3 is adjusted the same way.
            if (obj2.Contains("hel_c"))
            {
                for (int j = 0; j < weights1.Length; j++)
                {
                    if (weights1[j].boneIndex0 == 7)
                    {
                        weights1[j].boneIndex0 = 0;
                    }
                    if (weights1[j].boneIndex1 == 7)
                    {
                        weights1[j].boneIndex1 = 0;
                    }
                    if (weights1[j].boneIndex2 == 7)
                    {
                        weights1[j].boneIndex2 = 0;
                    }
                    if (weights1[j].boneIndex3 == 7)
                    {                      
                        weights1[j].boneIndex3 = 0;
                    }
                }
                    // hel_b is rebuilt here on its own because it is neither obj1 nor obj2 in this
                    // cut.
                    Mesh sk2 = sk["hel_b"].sharedMesh;
                BoneWeight[] weights3 = sk2.boneWeights;

                for (int j = 0; j < weights3.Length; j++)
                {
                    if (weights3[j].boneIndex3 == 7)
                    {
                        weights3[j].boneIndex3 = 0;
                    }
                    }

                   var meshMass2 = new Mesh();
                    meshMass2.vertices = sk2.vertices;
                    meshMass2.bindposes = sk2.bindposes;
                    meshMass2.boneWeights = weights3;
                    meshMass2.uv = sk2.uv;
                    meshMass2.triangles = sk2.triangles;
                    meshMass2.RecalculateNormals();

                    sk["hel_b"].sharedMesh = meshMass2;

                
            }
            // After an r_leg_b cut, r_leg_a is pinned fully to bone 7 in slots 0 and 1.
            if (obj1.Contains("r_leg_b"))
            {
                for (int j = 0; j < weights1.Length;j++)
                {
                    weights1[j].boneIndex0 = 7;
                    weights1[j].boneIndex1 = 7;
                }
            }
            // Only slot 1 of r_leg_b moves to bone 8.
            if (obj1.Contains("r_leg_c"))
            {
                for (int j = 0; j < weights1.Length; j++)
                {                 
                    weights1[j].boneIndex1 = 8;
                }
            }
            var meshMass1 = new Mesh();
            meshMass1.vertices = mesh1.vertices;
            meshMass1.bindposes = mesh1.bindposes;
            meshMass1.boneWeights = weights1;
            meshMass1.uv = mesh1.uv;
            meshMass1.triangles = mesh1.triangles;
            meshMass1.RecalculateNormals();

            objSecond.sharedMesh = meshMass1;

            // Runs for every non-arm_a cut; disabling hg[0] makes Update's enabled check fail, so
            // the same cut is not repeated in later frames.
            HingeJoint2D[] hg = j[physic_obj].gameObject.GetComponents<HingeJoint2D>();
            hg[0].enabled = false;
            if (hg.Length > 1)
            {
                hg[1].enabled = false;
                hg[1].gameObject.layer = 0;
            }
            hg[0].gameObject.layer = 0;
        }
        #endregion       
    }
    // Update is called once per frame
    void Update()
    {
        #region Head
        // Only the x component of the reaction force is compared, and only while the polled joint
        // is enabled.
        if (j["p_Head"].reactionForce.x > ForceHead  && j["p_Head"].enabled == true)
        {
            Cutter("hel_a", "hel_b","p_Head");
        }
        #endregion
        #region Tors_b
        if (j["p_Tors_b"].reactionForce.x > ForceTors && j["p_Tors_b"].enabled == true)
        {
            Cutter("hel_c", "hel_b", "p_Tors_b");
        }
        #endregion

        #region r_arm         
        // The upper-arm and elbow joints both pass the arm_b and arm_a meshes, but a p_*_arm_a
        // joint takes Cutter's arm_a branch and edits no mesh.
        if (j["p_r_arm_a"].reactionForce.x > ForceRArmA && j["p_r_arm_a"].enabled == true)
        {
            Cutter("r_arm_b", "r_arm_a", "p_r_arm_a");         
        }

        if (j["p_l_arm_a"].reactionForce.x > ForceLArmA && j["p_l_arm_a"].enabled == true)
        {
            Cutter("l_arm_b", "l_arm_a", "p_l_arm_a");
        }


        if (j["p_r_arm_b"].reactionForce.x > ForceRArmB && j["p_r_arm_b"].enabled == true)
        {
            Cutter("r_arm_b", "r_arm_a", "p_r_arm_b");
        }

        if (j["p_l_arm_b"].reactionForce.x > ForceLArmB && j["p_l_arm_b"].enabled == true)
        {
            Cutter("l_arm_b", "l_arm_a", "p_l_arm_b");
        }

        if (j["p_r_arm_c"].reactionForce.x > ForceRArmC && j["p_r_arm_c"].enabled == true)
        {
            Cutter("r_arm_c", "r_arm_b", "p_r_arm_c");
        }

        if (j["p_l_arm_c"].reactionForce.x > ForceLArmC && j["p_l_arm_c"].enabled == true)
        {
            Cutter("l_arm_c", "l_arm_b", "p_l_arm_c");
        }
        #endregion

        #region r_leg 
        // The right thigh's second mesh is hel_c, not a leg mesh, so its bone-7 weights are moved
        // off as well.
        if (j["p_r_leg_a"].reactionForce.x > ForceRLegA && j["p_r_leg_a"].enabled == true)
        {
            Cutter("r_leg_a", "hel_c", "p_r_leg_a");
        }
        if (j["p_l_leg_a"].reactionForce.x > ForceLLegA && j["p_l_leg_a"].enabled == true)
        {
            // The left thigh uses "l_leg_t" as its second mesh, which Cutter handles through the
            // obj2 "leg_t" check.
            Cutter("l_leg_a", "l_leg_t", "p_l_leg_a");
        }


        if (j["p_r_leg_b"].reactionForce.x > ForceRLegB && j["p_r_leg_b"].enabled == true)
        {
            Cutter("r_leg_b", "r_leg_a", "p_r_leg_b");
        }

        if (j["p_l_leg_b"].reactionForce.x > ForceLLegB && j["p_l_leg_b"].enabled == true)
        {
            Cutter("l_leg_b", "l_leg_a", "p_l_leg_b");
        }

        if (j["p_r_leg_c"].reactionForce.x > ForceRLegC && j["p_r_leg_c"].enabled == true)
        {
            Cutter("r_leg_c", "r_leg_b", "p_r_leg_c");
        }

        if (j["p_l_leg_c"].reactionForce.x > ForceLLegC && j["p_l_leg_c"].enabled == true)
        {
            Cutter("l_leg_c", "l_leg_b", "p_l_leg_c");
        }
        #endregion

    }
}
