/*
 * Keeps up to three captured game photos, each with a score, and draws them into render textures.
 * The scored overload keeps the highest-scoring frames, one per group, sorted best first. The
 * factor-only overload renders the cameras and rotates out the oldest photo. Both end in
 * TakeScreenShotRenderTex, which blits the source into a reused or new texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class CapturePhoto
{
    public RenderTexture texture;
    public bool used;
    public int score;
    public MotionSegment.Result result = MotionSegment.Result.Good;

    public CapturePhoto()
    {

    }

    public CapturePhoto(int i)
    {
        // Half-screen ARGB32 target created up front; the parameterless constructor leaves texture
        // null until a shot fills it.
        RenderTexture tex_ = new RenderTexture(Screen.width >> 1, Screen.height >> 1, 16, RenderTextureFormat.ARGB32);
        tex_.Create();
        tex_.DiscardContents();
        this.texture = tex_;
    }

    public void Release()
    {
        UnityEngine.Object.Destroy(texture);
        texture = null;
    }
}

public class ScreenShot : MonoBehaviour {
    public List<CapturePhoto> capturePhotos = new List<CapturePhoto>();
    public int needThrowFirstShotCnt = 2;

    public static ScreenShot instance = null;

    int lastGroup = -1;

    void Awake()
    {
        instance = this;
        lastGroup = -1;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void TakeScreenShot(Texture src, float factor, int score, int group, MotionSegment.Result r)
    {
        // Ignores another shot from the group just handled, so each group adds or replaces at most
        // one photo.
        if (group == lastGroup)
            return;

        CapturePhoto t = null;
        if (capturePhotos.Count < 3)
        {
            t = new CapturePhoto();
            capturePhotos.Add(t);

        }
        else
        {
            // When full, scores [80,60,40] and a new 70 replace index 1; a score that meets none
            // of the three tests is dropped.
            if (score > capturePhotos[0].score)
                t = capturePhotos[0];
            else if (score > capturePhotos[1].score)
                t = capturePhotos[1];
            else if (score < capturePhotos[2].score)
                t = capturePhotos[2];
        }

        if (t != null)
        {
            t.score = score;
            t.result = r;
            t = TakeScreenShot(src, t, factor);
        }


        // Sorted by descending score, so index 0 is always the best photo.
        capturePhotos.Sort((x, y) =>
        {
            return y.score - x.score;
        });

        lastGroup = group;
    }

    List<Camera> _helpCameras = new List<Camera>();

    public void TakeScreenShot(float factor)
    {
        // Helper cameras are looked up until one is found and then cached.
        if (_helpCameras.Count == 0)
        {
            GameObject[] goHelpers = GameObject.FindGameObjectsWithTag("ScreenHelp");
            if (goHelpers.Length > 0)
            {
                for (int i = 0; i < goHelpers.Length; ++i)
                    _helpCameras.Add(goHelpers[i].GetComponent<Camera>());
            }
        }

        RenderTexture rtt = new RenderTexture(Screen.width, Screen.height, 0);


        GameObject goScreenShotCamera = GameObject.Find("MainScreenShot");
        if (goScreenShotCamera)
        {
            goScreenShotCamera.GetComponent<Camera>().enabled = true;
        }

        // The main camera renders with the MainScreenShot camera enabled only for this shot; the
        // helpers then draw into the same texture.
        Camera.main.targetTexture = rtt;
        Camera.main.Render();
        Camera.main.targetTexture = null;

        if (goScreenShotCamera)
        {
            goScreenShotCamera.GetComponent<Camera>().enabled = false;
        }
        foreach (Camera c in _helpCameras)
        {
            c.targetTexture = rtt;
            c.Render();
            c.targetTexture = null;
        }

        CapturePhoto ret = null;
        // Drops the oldest photo at index 0 when the limit is reached: three, or two in GIF mode.
        if (capturePhotos.Count == 3 || (capturePhotos.Count == 2 && GameConfig.usegif && GameConfig.enableUseGif))
        {
            capturePhotos[0].Release();
            capturePhotos.RemoveAt(0);
        }

        {
            ret = new CapturePhoto();
            capturePhotos.Add(TakeScreenShot(rtt, ret, factor));
        }

        Destroy(rtt);

        Debug.Log("photo" + capturePhotos.Count);
    }

    private CapturePhoto TakeScreenShot(Texture src, CapturePhoto p, float factor)
    {
        CapturePhoto ret = p != null ? p : new CapturePhoto();

        ret.texture = TakeScreenShotRenderTex(src, ret.texture, factor);
        ret.used = true;
        return ret;
    }

    private RenderTexture TakeScreenShotRenderTex(Texture src, RenderTexture tex, float factor)
    {

        // An existing texture keeps its size and Blit scales into it; otherwise a new one is made
        // at screen × factor.
        RenderTexture ret = tex != null ? tex : new RenderTexture((int)(Screen.width * factor), (int)(Screen.height * factor), 16);
        if (!ret.IsCreated())
        {
            ret.Create();
        }
        ret.DiscardContents();
        Graphics.Blit(src, ret);
        return ret;
    }
}
