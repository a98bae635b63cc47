/*
 * On start, prints the shared mesh's bone weight array, then logs the first weight of each
 * vertex's bone weight.
 */
using UnityEngine;

public class SkinnedMesh : MonoBehaviour {
    int blendShapeCount;

    void Start()
    {
        SkinnedMeshRenderer skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
        
        print(skinnedMeshRenderer.sharedMesh.boneWeights);

        foreach (BoneWeight bweight in skinnedMeshRenderer.sharedMesh.boneWeights)
        {
           print("nn " + bweight.weight0);
        }
    }
}
