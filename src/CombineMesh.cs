/*
 * Merges every MeshFilter on this object and its children into one new mesh on this object's own
 * MeshFilter. Each source is placed by its local-to-world matrix, and each source renderer is
 * disabled in the loop, leaving only the combined mesh drawn.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]

public class CombineMesh : MonoBehaviour {
	
	public Component[] meshFilters;
	
	public virtual void Start ()
	{
		meshFilters = GetComponentsInChildren(typeof(MeshFilter));
		
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		for(int i = 0;i < meshFilters.Length; i++)
		{
			combine[i].mesh = ((MeshFilter)meshFilters[i].GetComponent(typeof(MeshFilter))).mesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
			
			meshFilters[i].renderer.enabled = false;
		}
		
		((MeshFilter)transform.GetComponent(typeof(MeshFilter))).mesh = new Mesh();
		((MeshFilter)transform.GetComponent(typeof(MeshFilter))).mesh.CombineMeshes(combine);
		// This object's own renderer was hidden with the sources; it shows the combined mesh.
		renderer.enabled = true;
		transform.gameObject.SetActive(true);
	}
}
