/*
 * Opens a camera through NativeCamera, shows its frames on the attached GUITexture and reports a
 * shake score for five 100×100 regions: the centre and the four corners. Setup waits for the first
 * frame reported by isNewFrame, because only then is the size read back from NativeCamera.Camera
 * and the regions placed. Each later new frame refreshes the texture and the five GUIText labels.
 * Pausing closes the camera and resuming reopens it, and an OnGUI button closes or reopens it by
 * hand.
 */
using UnityEngine;
using System;

public class testNativeCamera : MonoBehaviour
{

		/// <summary>
		/// Objects found by the names R0 to R4; entry i displays the score for points[i].
		/// </summary>
		private GameObject[] rs = new GameObject[5];

		private NativeCamera.Size size = new NativeCamera.Size (100, 100);

		private NativeCamera.Point[] points = new NativeCamera.Point[5];

		public bool showMask = true;

	    private NativeCamera.Size cameraSize;

	    public int cameraWidth = 640;
	    public int cameraHeight = 480;
	    public int cameraIndex = 0;
	    public bool mirrorNativeCamera = true;

		private WebCamTexture webcam;

		public Texture webcam2;

		private Texture2D mask;

        /// <summary>
        /// Cleared by Start, so a reopened camera re-reads its size and rebuilds its textures and
        /// regions.
        /// </summary>
        private bool shakeAreaInited = false;

        private bool isStart = false;
		
	    void Start ()
	    {
		    cameraSize = new NativeCamera.Size (cameraWidth, cameraHeight);
            NativeCamera.Camera.open(cameraIndex, cameraSize, mirrorNativeCamera);
            shakeAreaInited = false;
            isStart = true;
	    }

        private void initShakeArea()
        {
            cameraSize = NativeCamera.Camera.size;

            cameraWidth = cameraSize.w;
            cameraHeight = cameraSize.h;

			webcam2 = new Texture2D (cameraSize.w, cameraSize.h,TextureFormat.RGBA32,false,true);
			GetComponent<GUITexture>().texture = webcam2;

			if (showMask) {
				mask = new Texture2D (cameraSize.w, cameraSize.h, TextureFormat.ARGB32,false,true);
				// With showMask set, the mask texture replaces webcam2 as the one the GUITexture
				// displays.
				GetComponent<GUITexture>().texture = mask;
			}

			rs [0] = GameObject.Find ("R0");
			rs [1] = GameObject.Find ("R1");
			rs [2] = GameObject.Find ("R2");

            rs [3] = GameObject.Find ("R3");

			rs [4] = GameObject.Find ("R4");

			// For a 640×480 camera the centre region starts at (270, 190). The corner points keep
			// each region fully inside the frame.
			points [0] = new NativeCamera.Point ((cameraSize.w - size.w) / 2, (cameraSize.h - size.h) / 2);
			points [1] = new NativeCamera.Point (0, 0);
			points [2] = new NativeCamera.Point (cameraSize.w - size.w, 0);
			points [3] = new NativeCamera.Point (cameraSize.w - size.w, cameraSize.h - size.h);
			points [4] = new NativeCamera.Point (0, cameraSize.h - size.h);

            shakeAreaInited = true;
        }

		private void updateShake()
		{
			for (int i = 0; i < points.Length; i++) {
				int s = NativeCamera.Camera.shake (points [i], size);
				// A score of 11 or more shows red; 10 or less shows white.
				if (s > 10)
						rs [i].GetComponent<GUIText> ().color = Color.red;
				else
						rs [i].GetComponent<GUIText> ().color = Color.white;

				rs [i].GetComponent<GUIText> ().text = String.Format ("{0}", s);
			}
		}
		
		// Update is called once per frame
		void Update ()
		{
            if (NativeCamera.isNewFrame() > 0)
            {
                if (!shakeAreaInited)
                {
                    initShakeArea();
                }

                NativeCamera.Camera.update(webcam2);
                updateShake();
            }
		}

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                NativeCamera.Camera.close();
            }
            else
            {
                // After setup, cameraSize holds the size read back from the camera rather than the
                // one requested.
                NativeCamera.Camera.open(cameraIndex, cameraSize, mirrorNativeCamera);
            }
        }

		void OnApplicationQuit() {
            NativeCamera.Camera.close();
            isStart = false;
		}

		void OnGUI()
		{
			// isStart records whether the camera is open from here. The button reuses
			// OnApplicationQuit to close it or Start to reopen it.
			if (GUI.Button(new Rect(0,0,200,200), isStart ? "close" : "open")) {
                if(isStart)
				    OnApplicationQuit();
                else
                    Start();
			}
		}
}
