/*
 * Opens NativeCamera camera 0 at 640x480 and copies each new frame into a texture shown by the
 * UITexture in tex; quit closes the camera.
 */
using UnityEngine;

public class test00 : MonoBehaviour {

	public UITexture tex;
	Texture2D cameraTexture;
	void Start () {

		NativeCamera.Size size = new NativeCamera.Size(640, 480);

		int cameraOpenSuccess = NativeCamera.Camera.open(0, size, true);
		Debug.Log("openCameraSuccess=" + cameraOpenSuccess + "   size:" + size.w + "x" + size.h);

		cameraTexture = new Texture2D(size.w, size.h, TextureFormat.ARGB32, false, true);
		tex.mainTexture = cameraTexture;
	}
	
	void Update () {

		if (NativeCamera.Camera.newFrame) {
			NativeCamera.Camera.update (cameraTexture);
		}
	}
	void OnApplicationQuit()
	{
		NativeCamera.Camera.close ();
	}
}
