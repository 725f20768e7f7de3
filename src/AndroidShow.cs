/*
 * Copies each rendered camera frame unchanged from the source render texture to the destination.
 */
using UnityEngine;

public class AndroidShow : MonoBehaviour
{
    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
    {
        Graphics.Blit(sourceTexture, destTexture);
    }
}
