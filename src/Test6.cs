/*
 * Runs a motion demo on camera frames taken from NativeCamera's own capture or from a
 * WebCamTexture, as chosen by useNativeCamera. Each frame with new image data is copied into
 * targetTexture, which the GUITexture shows, and is handed to NativeCamera. Shake counts for five
 * fixed regions go to the R0 to R4 labels, and canvas, shadow and move-outline overlays from
 * NativeCamera can be drawn on top. Two buttons and the Enter key restart everything with another
 * camera index or size, and a frame-rate readout goes to the Text label.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

public class Test6 : MonoBehaviour
{
    public int cameraIndex = 0;
    public bool interProcess = true;

    public bool useNativeCamera = true;
    public bool showShadow = true;
    public bool showMoveOutline = true;
    public bool cleanCanvas = true;

    public int cameraWidth = 640;
    public int cameraHeight = 480;
    /// <summary>
    /// Size NativeCamera works at internally; shadowTexture and canvasTexture use it and
    /// outlineTexture uses half of it, so the defaults give 320x240 and 160x120.
    /// </summary>
    public int innerDataWidth = 320;
    public int innerDataHeight = 240;


    public bool mirrorNativeCamera = true;
    public bool useSetShakeTexture = true;

    public int sensitivity = 20;

    public int shadowThick = 0;
    public int shadowBlur = 8;
    public int shadowLevel = 2;

    public int outlineThick = 8;
    public int outlineBlur = 8;

    public Material shadowMat;
    public Material outlineMat;
    public Material canvasMat;
    public Color32 canvasColor = new Color32(255, 255, 255, 255);

    /// <summary>
    /// Labels and region points share an index: updateShake writes the count for the region at
    /// points[i], of size size, into rs[i].
    /// </summary>
    GameObject[] rs = new GameObject[5];
    NativeCamera.Point[] points = new NativeCamera.Point[5];
    NativeCamera.Size size = new NativeCamera.Size(100, 100);

    NativeCamera.Size cameraSize;
    GameObject text;

    WebCamTexture webcam;
    /// <summary>
    /// Image NativeCamera reads from: a Texture2D filled by native capture, the WebCamTexture
    /// itself, or a RenderTexture of cameraSize when that differs from the webcam's 640x480.
    /// </summary>
    Texture webcam2;
    Texture2D shadowTexture;
    Texture2D outlineTexture;
    Texture2D canvasTexture;
    RenderTexture rt;
    NativeCamera.Size rtSize;
    RenderTexture targetTexture;
    int count;
    string name;
    bool front;
    string error;

    int current_time = 0;
    int total_time = 0;
    int counter = 0;

    /// <summary>
    /// Fills every canvas pixel with canvasColor, uploads with Apply, then registers the texture
    /// with setCanvas. canvasTexture must already exist, so Start calls this only after creating
    /// it.
    /// </summary>
    void initCanvas()
    {
        Color32[] colors = new Color32[canvasTexture.width * canvasTexture.height];
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = canvasColor;
        }

        canvasTexture.SetPixels32(colors);
        canvasTexture.Apply();

        NativeCamera.Camera.setCanvas(canvasTexture);
    }

    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        cameraSize = new NativeCamera.Size(cameraWidth, cameraHeight);
        Debug.Log("0");

        targetTexture = new RenderTexture(cameraSize.w, cameraSize.h, 0);
        Debug.Log("1");
        targetTexture.Create();
        Debug.Log("2");
        // Copies whatever the GUITexture showed into targetTexture, so that image stays visible
        // until the first camera frame is blitted over it.
        Graphics.Blit(GetComponent<GUITexture>().texture, targetTexture);
        Debug.Log("3");
        GetComponent<GUITexture>().texture = targetTexture;
        Debug.Log("4");

        if (useNativeCamera)
        {
            Debug.Log("5");
            NativeCamera.Camera.open(cameraIndex, cameraSize, mirrorNativeCamera);
            Debug.Log("6");
            // Later sizes come from what the camera reports after opening, not from the requested
            // cameraWidth x cameraHeight.
            cameraSize = NativeCamera.Camera.size;
            Debug.Log("7");

            webcam2 = new Texture2D(cameraSize.w, cameraSize.h, TextureFormat.ARGB32, false);
            Debug.Log("8");

            GetComponent<GUITexture>().texture = targetTexture;
            Debug.Log("9");
            if (useSetShakeTexture)
            {
                Debug.Log("10");
                rtSize = new NativeCamera.Size(cameraSize.w, cameraSize.h);
                Debug.Log("11");
                rt = new RenderTexture(rtSize.w, rtSize.h, 16, RenderTextureFormat.ARGB32);
                Debug.Log("12");
                rt.Create();
                Debug.Log("13");
            }
            Debug.Log("14");
            Debug.Log("15");

            IntPtr native;
            // The native error arrives as a pointer to an ANSI string, converted here for display
            // in the second button.
            NativeCamera.getLastError(out native);
            Debug.Log("16");
            error = Marshal.PtrToStringAnsi(native);
            Debug.Log("17");
        }
        else
        {
            if (webcam != null)
            {
                webcam.Stop();
            }
            webcam = new WebCamTexture(WebCamTexture.devices[cameraIndex].name, 640, 480);
            webcam.Play();

            // When the sizes differ, Update scales each webcam frame into this RenderTexture so
            // NativeCamera sees cameraSize; otherwise NativeCamera reads the webcam directly.
            if (cameraSize.w != 640 || cameraSize.h != 480)
            {
                RenderTexture rtexture = new RenderTexture(cameraSize.w, cameraSize.h, 16, RenderTextureFormat.ARGB32);
                rtexture.Create();

                webcam2 = rtexture;
            }
            else
            {
                webcam2 = webcam;
            }

            NativeCamera.Camera.openWebcamTexture(webcam2, cameraSize);
        }

        rs[0] = GameObject.Find("R0");
        rs[1] = GameObject.Find("R1");
        rs[2] = GameObject.Find("R2");
        rs[3] = GameObject.Find("R3");
        rs[4] = GameObject.Find("R4");

        // Centre and four corner regions; with 640x480 and a 100x100 size they are (270,190),
        // (0,0), (540,0), (540,380) and (0,380).
        points[0] = new NativeCamera.Point((cameraSize.w - size.w) / 2, (cameraSize.h - size.h) / 2);
        points[1] = new NativeCamera.Point(0, 0);
        points[2] = new NativeCamera.Point(cameraSize.w - size.w, 0);
        points[3] = new NativeCamera.Point(cameraSize.w - size.w, cameraSize.h - size.h);
        points[4] = new NativeCamera.Point(0, cameraSize.h - size.h);
        Debug.Log("18");

        shadowTexture = new Texture2D(innerDataWidth, innerDataHeight, TextureFormat.ARGB32, false, true);
        Debug.Log("19");
        outlineTexture = new Texture2D(innerDataWidth / 2, innerDataHeight / 2, TextureFormat.ARGB32, false, true);
        Debug.Log("20");
        canvasTexture = new Texture2D(innerDataWidth, innerDataHeight, TextureFormat.ARGB32, false, true);
        Debug.Log("21");

        initCanvas();
        Debug.Log("22");
		NativeCamera.Camera.sensitivity = sensitivity;
        Debug.Log("23");
		NativeCamera.Camera.innersize = new NativeCamera.Size(innerDataWidth, innerDataHeight);
        Debug.Log("24");

        text = GameObject.Find("Text");
        Debug.Log("25");
        Debug.Log (string.Format("Version : {0}, Major : {1}, Minor : {2}", NativeCamera.version (), NativeCamera.Version.major, NativeCamera.Version.minor));
    }

    /// <summary>
    /// Resets the timing counters, closes the current source through OnApplicationQuit and reruns
    /// Start. That rebuilds the textures and reopens capture with the current cameraIndex,
    /// cameraWidth and cameraHeight.
    /// </summary>
    void Restart()
    {
        current_time = 0;
        total_time = 0;
        counter = 0;
        OnApplicationQuit();
        Start();
    }

    void change_size()
    {
        // Toggles by the size actually in use: 1280x720 becomes 640x480 and back; any other size
        // leaves the fields unchanged but still restarts.
        if (cameraSize.w == 1280 && cameraSize.h == 720)
        {
            cameraWidth = 640;
            cameraHeight = 480;
        }
        else if (cameraSize.w == 640 && cameraSize.h == 480)
        {
            cameraWidth = 1280;
            cameraHeight = 720;
        }

        Restart();
    }

    void change_index()
    {
        int cameraCount = NativeCamera.getCameraCount();
        // Steps to the next camera and wraps, e.g. with two cameras 0, 1, 0; a count of zero makes
        // the modulo throw DivideByZeroException.
        cameraIndex = (cameraIndex + 1) % cameraCount;

        Restart();
    }

    void OnGUI()
    {
        {
            int width = 500;
            int height = 100;

            string title = string.Format("camera index: {0}", cameraIndex);
            Rect rt = new Rect((Screen.width - width) / 2, 50, width, height);
            if (GUI.Button(rt, title))
            {
                change_index();
            }
        }

        {
            int width = 500;
            int height = 100;
            string title = string.Format("camera size:{0}x{1}, inner size:{2}x{3}, {4}, {5}, {6}, {7}", cameraSize.w, cameraSize.h, innerDataWidth, innerDataHeight, error, count, name, front);
            Rect rt = new Rect((Screen.width - width) / 2, 50 + height + 50, width, height);

            if (GUI.Button(rt, title))
            {
                change_size();
            }
        }
    }

    void updateShake()
    {
        for (int i = 0; i < points.Length; i++)
        {
            int num = NativeCamera.Camera.shake(points[i], size);
            // Counts above 10 turn the label red, all others white.
            if (num > 10)
            {
                rs[i].GetComponent<GUIText>().color = Color.red;
            }
            else
            {
                rs[i].GetComponent<GUIText>().color = Color.white;
            }
            rs[i].GetComponent<GUIText>().text = string.Format("{0}", num);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            change_size();
        }

        DateTime beginTime = DateTime.Now;
        bool update = false;
        if (useNativeCamera)
        {
            // Only a new frame is copied and analysed; otherwise update stays false and the
            // processing block below is skipped.
            if (NativeCamera.Camera.newFrame)
            {
                NativeCamera.Camera.update(webcam2);

                Graphics.Blit(webcam2, targetTexture);
                update = true;
            }
        }
        else
        {
            if (webcam.didUpdateThisFrame)
            {
                Graphics.Blit(webcam, targetTexture);
                update = true;
            }
        }

        if (update)
        {
            // True on even counter values, so with interProcess set, updateShake runs on updated
            // frames 0, 2, 4 and so on.
            bool calcFlag = (0 == (counter & 1));
            if (useNativeCamera)
            {
                // Shake input comes either from a RenderTexture copy of the frame or from
                // processShakeData, chosen by useSetShakeTexture.
                if (useSetShakeTexture)
                {
                    Graphics.Blit(webcam2, rt);
                    NativeCamera.Camera.setShakeTexture(rt);
                }
                else
                {
                    NativeCamera.Camera.processShakeData();
                }
            }
            else 
            {
                // A separate RenderTexture exists only when the sizes differ; the frame is scaled
                // into it before updateWebcamTexture.
                if (webcam2 != webcam)
                {
                    Graphics.Blit(webcam, webcam2 as RenderTexture);
                }

                NativeCamera.Camera.updateWebcamTexture();
            }

            if (!interProcess || calcFlag)
            {
                updateShake();
            }

            if (cleanCanvas)
            {
                // updateCanvas writes into canvasTexture and returns a count. The canvas is drawn
                // with canvasMat, and when the count is under 1000 it is refilled with canvasColor
                // and registered again.
                int num = NativeCamera.Camera.updateCanvas(canvasTexture);
                Graphics.Blit(canvasTexture, targetTexture, canvasMat);

                if ( num < 1000 )
                {
                    initCanvas();
                }
            }

            // Overlays go onto targetTexture in a fixed order: canvas, then shadow, then move
            // outline.
            if (showShadow)
            {
                NativeCamera.Camera.updateShadow(shadowTexture, shadowThick, shadowBlur, shadowLevel);
                Graphics.Blit(shadowTexture, targetTexture, shadowMat);
            }

            if (showMoveOutline)
            {
                NativeCamera.Camera.updateMoveOutline(outlineTexture, outlineThick, outlineBlur);
                Graphics.Blit(outlineTexture, targetTexture, outlineMat);
            }

            DateTime endTime = DateTime.Now;
            TimeSpan span = endTime - beginTime;

            // current_time is this frame's processing time in ms. total_time adds the latest FPS
            // reading once per updated frame, so the avg shown is the mean of those readings; e.g.
            // readings 58, 60 and 62 give 60.
            current_time = span.Milliseconds;
            total_time += (int)mLastFps;
            counter++;
        }

        // Runs every frame, even without a new image, so the FPS counts rendered frames rather
        // than camera frames.
        UpdateTick();
        text.GetComponent<GUIText>().color = Color.white;
        text.GetComponent<GUIText>().text = string.Format("cur:{0}, avg:{1}", mLastFps, counter > 0 ? total_time / counter : 0);
    }

    void OnApplicationPause(bool pause)
    {
        if (useNativeCamera)
        {
            if (pause)
            {
                NativeCamera.Camera.close();
            }
            else
            {
                NativeCamera.Camera.open(cameraIndex, cameraSize, mirrorNativeCamera);
            }
        }
        else 
        {
            if (pause)
            {
                NativeCamera.Camera.closeWebcamTexture();
            }
            else
            {
                NativeCamera.Camera.openWebcamTexture(webcam2, cameraSize);
            }
        }
    }

    void OnApplicationQuit()
    {
        if (useNativeCamera)
        {
            NativeCamera.Camera.close();
        }
        else 
        {
            NativeCamera.Camera.closeWebcamTexture();
        }
    }

    /// <summary>
    /// Counts frames, and once at least 1000 ms have passed since mLastFrameTime, stores frames per
    /// second in mLastFps; e.g. 58 frames over 1012 ms give 57 after truncation.
    /// </summary>
    void UpdateTick()
    {
        mFrameCount++;
        long now = TickToMilliSec(DateTime.Now.Ticks);
        if (mLastFrameTime == 0)
        {
            mLastFrameTime = TickToMilliSec(DateTime.Now.Ticks);
        }
        // 这里大概每1s计算一次帧率
        if (now - mLastFrameTime >= 1000)
        {
            long fps = (long)(mFrameCount * 1.0f / ((now - mLastFrameTime) / 1000f));
            mLastFps = fps;
            mFrameCount = 0;
            mLastFrameTime = now;
        }
    }

    public static long TickToMilliSec(long tick)
    {
        return tick / TimeSpan.TicksPerMillisecond;
    }
    /// <summary>
    /// Static, so it is shared by every Test6 instance and survives Restart.
    /// </summary>
    static long mLastFps = 0;
    long mFrameCount;
    long mLastFrameTime;
}
