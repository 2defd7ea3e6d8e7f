/*
 * Merges the meshes of every MeshFilter in this object's hierarchy into one mesh on this object
 * and renders it with targetMaterial.
 */
using UnityEngine;

[RequireComponent (typeof(MeshRenderer))]
[RequireComponent (typeof(MeshFilter))]
public class CombineScript : MonoBehaviour {
	
	public Material targetMaterial;
	
	void Start () {
		// GetComponentsInChildren includes this object's own MeshFilter, so it is deactivated in
		// the loop and reactivated below.
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		for (int i = 0; i < meshFilters.Length; i++) {
			combine[i].mesh = meshFilters[i].sharedMesh;
			// Bakes each part's world transform into the vertices, so the result lines up only if
			// this object sits at the world origin unrotated and unscaled.
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
			meshFilters[i].gameObject.SetActive(false);
		}
			
		print(combine.Length);
		// A fresh mesh keeps the combine from writing into the shared mesh asset.
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		transform.gameObject.SetActive(true);
		transform.gameObject.GetComponent<Renderer>().material = targetMaterial;
	}
}
