// Stand-in for chopScript (public rag-doll chopping script, in the project's changed 3-argument form): the part of a
// skinned body mesh at a cut bone becomes its own object that goes with that bone. Splitting the mesh by bone
// weights (threshold) is drawing, which is not rebuilt: the part shares the whole mesh.
using UnityEngine;

public static class chopScript {
	public static void chopRagDoll(GameObject target, GameObject bone, float threshold) {
		var source = target.GetComponent<SkinnedMeshRenderer>();
		var part = new GameObject(target.name + "_chop");
		part.transform.SetParent(bone.transform, false);
		part.transform.position = target.transform.position;
		part.transform.rotation = target.transform.rotation;
		var skin = part.AddComponent<SkinnedMeshRenderer>();
		if (source == null) return;
		skin.sharedMesh = source.sharedMesh;
		skin.sharedMaterial = source.sharedMaterial;
	}
}
