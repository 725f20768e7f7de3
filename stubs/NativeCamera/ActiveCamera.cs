// Stand-in for ActiveCamera, the older name of the NativeCamera plugin API (used by
// TestActiveCamera): the same Size and Point, and a Camera whose older member names hand on to the
// NativeCamera.Camera device.
using UnityEngine;

public class ActiveCamera : NativeCamera
{
	public new static class Camera
	{
		/// <summary>Webcam-texture mode at the texture's own size.</summary>
		public static void openWebcamTexture(Texture webcam) { NativeCamera.Camera.openWebcamTexture(webcam, new Size(webcam.width, webcam.height)); }
		public static void updateWebcamTexture() { NativeCamera.Camera.updateWebcamTexture(); }
		public static void setShakeTexture(Texture tex) { NativeCamera.Camera.setShakeTexture(tex); }
		public static int sensitivity { set { NativeCamera.Camera.sensitivity = value; } }
		public static Size innersize { set { NativeCamera.Camera.innersize = value; } }
		public static int shake(Point pos, Size size) { return NativeCamera.Camera.shake(pos, size); }
		public static void setCanvasTexture(Texture tex) { NativeCamera.Camera.setCanvas(tex); }
		public static int getCanvasTexture(Texture tex) { return NativeCamera.Camera.updateCanvas(tex); }
		public static void updateShadowTexture(Texture tex, int thick, int blur, int level) { NativeCamera.Camera.updateShadow(tex, thick, blur, level); }
		public static void updateMoveOutlineTexture(Texture tex, int thick, int blur) { NativeCamera.Camera.updateMoveOutline(tex, thick, blur); }
	}
}
