/*
 * Makes a particle system's mesh face the rendering camera. Awake clones the renderer's mesh and
 * caches its vertices, and each render rotates those copies and writes them back.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour {
	Mesh mesh;
	Vector3[] vertices;
	Vector3[] rvertices;

	void Awake() {
		// The clone keeps vertex edits off the shared mesh asset.
		mesh = Instantiate(GetComponent<ParticleSystemRenderer>().mesh);
		GetComponent<ParticleSystemRenderer>().mesh = mesh;
		vertices = new Vector3[mesh.vertices.Length];
		for(int i = 0; i < vertices.Length; i++) {
			vertices[i] = mesh.vertices[i];
		}
		rvertices = new Vector3[vertices.Length];
	}
	
	void OnWillRenderObject() {
		if(mesh == null || Camera.current == null) {
			return;
		}
		Quaternion rot2Cam = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
		Quaternion iRot = Quaternion.Inverse(transform.rotation);
		// Rotating from the cached originals each time keeps rotations from piling up.
		for(int i = 0; i < rvertices.Length; i++) {
			rvertices[i] = rot2Cam*vertices[i]; //orient towards camera
			rvertices[i] = iRot*rvertices[i];   //compensate emitter rotation
		}
		mesh.vertices = rvertices;

	}
}
