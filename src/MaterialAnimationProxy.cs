/*
 * Each frame writes value into the renderer's float property propertyName, so animation clips can
 * drive shader parameters.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialAnimationProxy : MonoBehaviour
{

	public string propertyName = string.Empty;
	public bool sharedMaterial = false;
	public float value;

	// Update is called once per frame
	void Update () 
	{
		if (GetComponent<Renderer>() != null) {
			// Outside play mode only the shared material is written, since .material would create
			// a per-renderer copy.
			if(!Application.isPlaying) GetComponent<Renderer>().sharedMaterial.SetFloat( propertyName, value );
			else {
				if(sharedMaterial) GetComponent<Renderer>().sharedMaterial.SetFloat( propertyName, value );
				else GetComponent<Renderer>().material.SetFloat(propertyName, value);
			}
		}
	}
}
