// Stand-in for Unity's Standard Assets (legacy Image Effects): ImageEffectBase and
// ImageEffects.RenderDistortion, as the image effects of the game call them.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ImageEffectBase : MonoBehaviour
{
	/// The effect's shader, set in the scene.
	public Shader shader;
	private Material m_Material;

	/// An effect without a shader turns itself off.
	protected virtual void Start()
	{
		if (!shader)
			enabled = false;
	}

	/// The effect's own material, made from shader on first use.
	protected Material material
	{
		get
		{
			if (m_Material == null)
			{
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}

	protected virtual void OnDisable()
	{
		if (m_Material)
			DestroyImmediate(m_Material);
	}
}

public class ImageEffects
{
	/// Hands the distortion's angle (in radians), centre and radius to the material, then blits through it.
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
		material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
		Graphics.Blit(source, destination, material);
	}
}
