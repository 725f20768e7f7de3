/*
 * Shows a webcam feed on this object's GUITexture through a render texture and passes each new
 * frame to ActiveCamera.Camera. Five fixed square regions, one in the centre and one in each
 * corner, are checked with shake(). Each region's value is written to a matching GUIText, and its
 * marker turns red or blue. Canvas, shadow and outline layers are then blended over the frame with
 * their materials. Setup that needs the real webcam size waits for the first updated frame. The
 * processing time is shown for the current frame and as a running average.
 */
using System;
using UnityEngine;

public class TestActiveCamera : MonoBehaviour {

	public int cameraIndex;
	public int cameraWidth = 640;
	public int cameraHeight = 480;
	public int innerWidth = 320;
	public int innerHeight = 240;
	public bool useSetShakeTexture = true;
	public bool showShadow = true;
	public bool showMoveOutline = true;
	public bool cleanCanvas = true;
	public int sensitivity = 20;
	public int shadowThick = 8;
	public int shadowBlur = 8;
	public int shadowLevel = 2;
	public int outlineThick = 8;
	public int outlineBlur = 8;
	public Color32 canvasColor = new Color32(255, 255, 255, 255);
	public Material shadowMat;
	public Material outlineMat;
	public Material canvasMat;

	/// <summary>
	/// rs, ts and their name arrays are matched by index to points, so all of them must hold five
	/// entries. Scene objects named r0..r4 and t0..t4 must exist, because the code calls
	/// GetComponent on each result of GameObject.Find.
	/// </summary>
	private GameObject[] rs = new GameObject[5];
	private GameObject[] ts = new GameObject[5];
	private String[] rs_name = new String[]{"r0", "r1", "r2", "r3", "r4"};
	private String[] ts_name = new String[]{"t0", "t1", "t2", "t3", "t4"};
	private WebCamTexture webcam;
	private ActiveCamera.Size size = new ActiveCamera.Size(80, 80);
	private ActiveCamera.Point[] points = new ActiveCamera.Point[5];
	private GameObject text;
	private Texture2D blue;
	private Texture2D red;
	private Texture2D mask;

	private bool shakeInited = false;
	private RenderTexture targetTexture;
	private RenderTexture rt;
	private Texture2D shadow;
	private Texture2D outline;
	private Texture2D canvas;

	/// <summary>
	/// These are in milliseconds. total_time and counter only count frames where the webcam
	/// updated.
	/// </summary>
	private int current_time;
	private int total_time;
	private int counter;

	private void initCanvas() {
		Color32[] colors = new Color32[canvas.width * canvas.height];
		for (int i = 0; i < colors.Length; i++) { colors[i] = canvasColor; }
		canvas.SetPixels32(colors);
		canvas.Apply();
		ActiveCamera.Camera.setCanvasTexture(canvas);
	}
	private void initShakeArea() {
		// With a 640x480 camera and the 80x80 size, the regions start at (280,200), (0,0),
		// (560,0), (560,400) and (0,400). Each region stays fully inside the frame.
		points[0] = new ActiveCamera.Point((cameraWidth - size.w) / 2, (cameraHeight - size.h) / 2);
		points[1] = new ActiveCamera.Point(0, 0);
		points[2] = new ActiveCamera.Point(cameraWidth - size.w, 0);
		points[3] = new ActiveCamera.Point(cameraWidth - size.w, cameraHeight - size.h);
		points[4] = new ActiveCamera.Point(0, cameraHeight - size.h);
	}
	/// <summary>
	/// Runs once, on the first updated frame, because it reads webcam.width and webcam.height.
	/// Those values overwrite the inspector size before anything is sized from them.
	/// </summary>
	private void initShake() {
		cameraWidth = webcam.width;
		cameraHeight = webcam.height;
		// The shadow, outline and rt buffers are half the camera size. For example, a 640x480
		// camera gives 320x240 buffers.
		shadow = new Texture2D(cameraWidth / 2, cameraHeight / 2, TextureFormat.RGBA32, false, true);
		outline = new Texture2D(cameraWidth / 2, cameraHeight / 2, TextureFormat.RGBA32, false, true);
		canvas = new Texture2D(innerWidth, innerHeight, TextureFormat.RGBA32, false, true);
		rt = new RenderTexture(cameraWidth / 2, cameraHeight / 2, 0);

		ActiveCamera.Camera.openWebcamTexture(webcam);
		ActiveCamera.Camera.sensitivity = sensitivity;
		ActiveCamera.Camera.innersize = new ActiveCamera.Size(innerWidth, innerHeight);

		initCanvas();
		initShakeArea();

		shakeInited = true;
	}
	
	void Start () {
		webcam = new WebCamTexture(WebCamTexture.devices[cameraIndex].name, cameraWidth, cameraHeight);		
		webcam.Play();

		targetTexture = new RenderTexture(cameraWidth, cameraHeight, 0);
		targetTexture.Create();
		GetComponent<GUITexture>().texture = targetTexture;
		
		for (int i = 0; i < rs.Length; i++) {
			rs[i] = GameObject.Find(rs_name[i]);
		}
		for (int i = 0; i < ts.Length; i++) {
			ts[i] = GameObject.Find(ts_name[i]);
			ts[i].GetComponent<GUITexture>().texture = blue;
			ts[i].GetComponent<GUITexture>().color = new Color(1,1,1);
		}
		text = GameObject.Find("text");

		shakeInited = false;

		Color32[] col = new Color32[1];		
		col[0] = new Color32(255, 0, 0, 64);
		red = new Texture2D(1,1,TextureFormat.RGBA32, false);
		red.SetPixels32(col);
		red.Apply(false);

		col[0] = new Color32(0, 0, 255, 64);
		blue = new Texture2D(1,1,TextureFormat.RGBA32, false);
		blue.SetPixels32(col);
		blue.Apply(false);
	}

	private void updateShake() {
		for (int i = 0; i < points.Length; i++) {
			int diff = ActiveCamera.Camera.shake(points[i], size);
			rs[i].GetComponent<GUIText>().text = String.Format("{0}", diff);
			ts[i].GetComponent<GUITexture>().texture = (diff > 10) ? red : blue;
		}
	}

	void Update () {

		DateTime time = DateTime.Now;

		if (webcam.didUpdateThisFrame) {

			// The raw frame is copied first, so the canvas, shadow and outline blits later in this
			// block draw over it.
			Graphics.Blit(webcam, targetTexture);

			if (!shakeInited) { initShake(); }

			if (useSetShakeTexture) {
				Graphics.Blit(webcam, rt);
				ActiveCamera.Camera.setShakeTexture(rt);
			} else {
				ActiveCamera.Camera.updateWebcamTexture();
			}
						
			updateShake();
			
			if (cleanCanvas) {
				int sum = ActiveCamera.Camera.getCanvasTexture(canvas);
				Graphics.Blit(canvas, targetTexture, canvasMat);
				// The canvas is reset to canvasColor only after it has been drawn, so the reset
				// shows from the next frame onward.
				if (sum < 1000) { initCanvas(); }
			}
			
			if (showShadow) {
				ActiveCamera.Camera.updateShadowTexture(shadow, shadowThick, shadowBlur, shadowLevel);
				Graphics.Blit(shadow, targetTexture, shadowMat);
			}
			
			if (showMoveOutline) {
				ActiveCamera.Camera.updateMoveOutlineTexture(outline, outlineThick, outlineBlur);
				Graphics.Blit(outline, targetTexture, outlineMat);
			}
			
			TimeSpan enk = DateTime.Now - time;
			current_time = enk.Milliseconds;
			total_time += current_time;
			counter++;
		}

		text.GetComponent<GUIText>().color = Color.white;
		// The counter>0 check avoids dividing by zero before the first processed frame. The
		// average uses integer division.
		text.GetComponent<GUIText>().text = String.Format("cur:{0}, avg:{1}", current_time, ((counter>0)?total_time/counter:0));
	}
}
