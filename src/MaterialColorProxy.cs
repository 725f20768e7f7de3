/*
 * Pushes the `color` field into the renderer's material every frame: in edit mode always into the
 * shared material, in play mode into the shared or per-instance material as `sharedMaterial`
 * picks.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialColorProxy : MonoBehaviour
{
	public bool sharedMaterial = false;
	public Color color = Color.white;

	void Update ()
	{
		if (GetComponent<Renderer>()) {
			if (!Application.isPlaying) {
				GetComponent<Renderer>().sharedMaterial.color = color;
			} else {
				if (sharedMaterial) {
					GetComponent<Renderer>().sharedMaterial.color = color;
				} else {
					GetComponent<Renderer>().material.color = color;
				}
			}
		}
	}
}
