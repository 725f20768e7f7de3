/*
 * Builds shadow images on a timer from the webcam render texture through the native camera plugin.
 * Awake sets the singleton and wraps Renders[0] as the webcam target, and Start sets the 160x120
 * size that StartBuild uses to allocate textures. After StartBuild, Update runs DoBuild each frame
 * until CancelBuild stops it. OnDestroy cancels the build and shuts the webcam and plugin down.
 */
using UnityEngine;
using static NativeCamera;
using UnityEngine.UI;
public class MyTortaLinManager : MonoBehaviour
{
    public static MyTortaLinManager instance;
    public RawImage mask1;
    public RawImage mask2;

    private Size imageSize;
    private ImageArray[] imageArrs;
    public Texture2D[] movementTextures;
    private bool _isBuilding;

    public int[] indexs;
    public int[] keyIndexs;
    float tick; //所有的区域公用一个tick
    float keyTick;

    public int shadowThick = 2;
    public int shadowBlur = 8;
    public int shadowLevel = 4;

    public int fps = 50;// 建好的Texture是用50帧放的
    public int keyFps = 1;// fps 1
    private bool _isTest;
    public RenderTexture[] Renders;
    private float[] time;
    private float[] keyTime;
    public float _timer;
    string output = string.Empty;
    public MyTortaLinCamera webCamera;
    public Kinect kinect;
    void Awake()
    {
        instance = this;
        webCamera = new MyTortaLinCamera();
        webCamera.cameraTexture = Renders[0];

    }
    // Use this for initialization
    void Start()
    {
        imageSize = new Size(160, 120);
    }
    public void StartBuild()
    {
        _isBuilding = true;
        _timer = 0;
        movementTextures = new Texture2D[5];
        indexs = new int[5];
        keyIndexs = new int[5];
        time = new float[5];
        keyTime = new float[5];

        imageArrs = new ImageArray[5];

        // key image
        imageArrs[0] = new ImageArray(imageSize, keyFps);


        for (int i = 0; i < 5; i++)
        {
            movementTextures[i] = new Texture2D(imageSize.w, imageSize.h, TextureFormat.ARGB32, false, true);
        }
        if (mask1)
        {
            mask1.texture = movementTextures[0];
        }
        for (int i = 0; i < indexs.Length; i++)
        {
            indexs[i] = keyIndexs[i] = 0;
        }
        // With fps 50 a shadow frame is due every 0.02 s of _timer.
        tick = 1.0f / fps;
        keyTick = 1.0f / keyFps;
    }

    /// <summary>
    /// At most one update runs per Unity frame. At 30 frames per second against fps 50, _timer
    /// outruns indexs[0]*tick, so the build updates every frame but falls behind the schedule
    /// without catching up.
    /// </summary>
    void DoBuild()
    {
        time[0] = indexs[0] * tick;
        if (_timer >= time[0])
        {
            //这里生成影子的图片  用影子生成的图片去切图  
            NativeCamera.Camera.setShakeTexture(webCamera.cameraTexture);
            NativeCamera.Camera.updateShadow(movementTextures[0], shadowThick, shadowBlur, shadowLevel);

            indexs[0] += 1;
        }
    }
    void Update()
    {
        if (_isBuilding)
        {
            // DoBuild runs before _timer advances, so the first update fires at time 0.
            DoBuild();
            _timer += Time.deltaTime;
        }

    }
    void OnDestroy()
    {
        CancelBuild();
        webCamera.Close();
        NativeCamera.Camera.closeWebcamTexture();
        NativeCamera.Camera.close();
    }
    /// <summary>
    /// Clearing _isBuilding stops Update from calling DoBuild on the nulled arrays. Only
    /// imageArrs[0] is freed, since StartBuild fills only that slot.
    /// </summary>
    public void CancelBuild()
    {
        _isBuilding = false;
        movementTextures = null;
        if (imageArrs != null && imageArrs[0] != null)
        {
            imageArrs[0].free();
            imageArrs = null;
        }
    }
    void OnApplicationPause(bool pauseStatus)
    {
        // Unity bug, need to stop webcam texture manually when app on pause, otherwise resuming will cause app crash
        if (pauseStatus && webCamera.camTexture)
        {
            webCamera.camTexture.Stop();
        }
    }
}
