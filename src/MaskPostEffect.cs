/*
 * Base component whose DoPostEffect hook, taking a mask and target texture, is empty until
 * overridden.
 */
using UnityEngine;

public class MaskPostEffect : MonoBehaviour
{

	public virtual void DoPostEffect(Texture mask,RenderTexture dst)
	{

	}

}
