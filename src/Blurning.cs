using UnityEngine;

/// <summary>
/// Blurs the camera picture behind a dialog; MessageBox adds it to the main camera and turns it on
/// and off with the dialog.
/// </summary>
[RequireComponent(typeof(Camera))]
public class Blurning : MonoBehaviour
{
	Material material;

	void Awake()
	{
		material = new Material(Shader.Find("Hidden/Blurning"));
		material.hideFlags = HideFlags.HideAndDontSave;
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, material);
	}

	void OnDestroy()
	{
		DestroyImmediate(material);
	}
}
