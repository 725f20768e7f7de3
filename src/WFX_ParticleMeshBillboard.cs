/*
 * Gives the particle renderer its own copy of its mesh and, before each camera draws it, rotates
 * the stored original vertices so the mesh faces that camera.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour {
	Mesh mesh;
	Vector3[] vertices;
	Vector3[] rvertices;

	void Awake(){
		// Rotating a copy leaves the shared mesh asset unchanged.
		mesh = Instantiate(GetComponent<ParticleSystemRenderer>().mesh);
		GetComponent<ParticleSystemRenderer>().mesh = mesh;
		vertices = new Vector3[mesh.vertices.Length];
		for (int i=0; i<vertices.Length; i++) {
			vertices[i] = mesh.vertices[i];
		}
		rvertices = new Vector3[vertices.Length];
	}

	void OnWillRenderObject(){
		if (mesh == null || Camera.current == null)
			return;
		Quaternion rot = Quaternion.LookRotation (Camera.current.transform.forward, Camera.current.transform.up);
		Quaternion inv = Quaternion.Inverse (this.transform.rotation);
		for (int i=0; i<rvertices.Length; i++) {
			rvertices[i] = rot*vertices[i];
			// The inverse rotation cancels the object's own rotation, which is applied again at
			// render time.
			rvertices[i] = inv*rvertices[i];
		}
		mesh.vertices = rvertices;
	}

}
