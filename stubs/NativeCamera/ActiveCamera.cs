// Stand-in for ActiveCamera, the older name of the NativeCamera plugin API (used by
// TestActiveCamera): a thin layer over the NativeCamera.Camera device.
using UnityEngine;

public static class ActiveCamera
{
	public struct Size
	{
		public int w;
		public int h;
		public Size(int w, int h) { this.w = w; this.h = h; }
	}

	public struct Point
	{
		public int x;
		public int y;
		public Point(int x, int y) { this.x = x; this.y = y; }
	}

	public static class Camera
	{
		/// <summary>Webcam-texture mode at the texture's own size.</summary>
		public static void openWebcamTexture(Texture webcam) { NativeCamera.Camera.openWebcamTexture(webcam, new NativeCamera.Size(webcam.width, webcam.height)); }
		public static void updateWebcamTexture() { NativeCamera.Camera.updateWebcamTexture(); }
		public static void setShakeTexture(Texture tex) { NativeCamera.Camera.setShakeTexture(tex); }
		public static int sensitivity { set { NativeCamera.Camera.sensitivity = value; } }
		public static Size innersize { set { NativeCamera.Camera.innersize = new NativeCamera.Size(value.w, value.h); } }
		public static int shake(Point pos, Size size) { return NativeCamera.Camera.shake(new NativeCamera.Point(pos.x, pos.y), new NativeCamera.Size(size.w, size.h)); }
		public static void setCanvasTexture(Texture tex) { NativeCamera.Camera.setCanvas(tex); }
		public static int getCanvasTexture(Texture tex) { return NativeCamera.Camera.updateCanvas(tex); }
		public static void updateShadowTexture(Texture tex, int thick, int blur, int level) { NativeCamera.Camera.updateShadow(tex, thick, blur, level); }
		public static void updateMoveOutlineTexture(Texture tex, int thick, int blur) { NativeCamera.Camera.updateMoveOutline(tex, thick, blur); }
	}
}
