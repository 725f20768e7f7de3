/*
 * Base for webcam implementations, whose defaults do nothing: open returns false and the texture
 * and material properties return null. TortaLinCamera fills the public fields before calling open.
 */
using UnityEngine;
using System.Collections.Generic;

public class WebCameraImplBase
{
	public WebCameraImplBase() {}

	public bool showMask = false;
	
	public int index = 0;
	public int width = 640;
	public int height = 480;
	public int fps = 30;
	public bool isMirror = false;
	
	public Material overrideMaterial = null;
	public bool useCameraMoveOutlineTexture = false;
	public bool combineMaskAndCamTexture = false;
	public MaskPostEffect blender;
	public int maskDetialLevel = 0;
	
	public bool useKinectAsWebCamera = false;
	
	public int outlineThick = 0;
	public int outlineBlur = 0;
	
	public float shakeScale = 0.5f;

	public virtual bool open(int index, int w, int h, int fps) { return false; }
	public virtual void close() {}

	public virtual void Update(List<TortaLinCamera.ShakeArea> shakeAreas) {}
	
	public virtual Texture cameraTexture
	{
		get
		{
			return null;
		}
	}
	
	public virtual Texture cameraMoveOutlineTexture
	{
		get
		{
			return null;
		}
	}
	
	public virtual Material cameraMaterial
	{
		get
		{
			return null;
		}
	}
	
	/// <summary>
	/// Binds the render texture, clears both depth and colour to c, then resets the render target
	/// to null, which is the screen.
	/// </summary>
	public void ClearRT(RenderTexture rt, Color c)
	{
		Graphics.SetRenderTarget(rt);
		GL.Clear(true, true, c);
		Graphics.SetRenderTarget(null);
	}
}
