/*
 * Letterboxes or pillarboxes every camera to a fixed target aspect ratio, centring the picture in
 * the part of the screen that fits and leaving bars elsewhere. AdjustAllCamera computes one
 * normalised viewport, converts it to pixels and writes it to every loaded camera that lacks
 * SkipCameraAdjust, inactive ones included. A full-screen background camera fills the bars with
 * clearBgColor. OnEnable runs the adjustment once, and LateUpdate runs it again whenever the
 * screen size differs from the size stored by the last adjustment.
 */
using UnityEngine;

public class AutoAdjustCameraAspect : MonoBehaviour
{
    /// <summary>
    /// Width and height of the wanted ratio, e.g. (16, 9); only their quotient is used.
    /// </summary>
    public Vector2 targetAspect;
    public bool enableAdjust;
    public Camera backgroundCam;
    public Color clearBgColor = new Color(0, 0, 0, 1);

    /// <summary>
    /// Screen size at the last completed adjustment; LateUpdate compares against these to detect a
    /// resize.
    /// </summary>
    private int screenWidth;
    private int screenHeight;

    void OnEnable()
    {
        Screen.fullScreen = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        AdjustAllCamera();
    }

    public void AdjustAllCamera()
    {
        var screenAsPect = ((float) Screen.width) / Screen.height;
        // When disabled this returns before storing the screen size, so LateUpdate keeps calling
        // in each frame and each call returns here.
        if (!enableAdjust)
        {
            return;
        }

        screenWidth = Screen.width;
        screenHeight = Screen.height;

        var rect = new Rect(0, 0, 1, 1);

        // Screen narrower than target: full width, reduced height. At 1024x768 with target 16:9,
        // height = 9/16 × 4/3 = 0.75 and y = 0.125, giving pixelRect (0, 96, 1024, 576).
        if ((float) screenWidth / screenHeight < targetAspect.x / targetAspect.y)
        {
            rect.x = 0;
            rect.width = 1;
            rect.height = targetAspect.y / targetAspect.x * ((float) Screen.width / Screen.height);
            rect.y = (1 - rect.height) * 0.5f;
        }
        else if ((float) screenWidth / screenHeight > targetAspect.x / targetAspect.y)
        {
            rect.y = 0;
            rect.height = 1;
            rect.width = targetAspect.x / targetAspect.y * ((float) Screen.height / Screen.width);
            rect.x = (1 - rect.width) * 0.5f;
        }

        // A culling mask of 0 and a depth of -100 make the background camera draw only the clear
        // colour, behind every other camera; it keeps the whole screen, so the bars are cleared.
        if (backgroundCam == null)
        {
            var go = new GameObject("backgroundCam");
            go.transform.parent = transform;
            go.AddComponent<Camera>();
            go.AddComponent<SkipCameraAdjust>();
            go.GetComponent<Camera>().cullingMask = 0;
            go.GetComponent<Camera>().depth = -100;
            go.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
            go.GetComponent<Camera>().backgroundColor = clearBgColor;
            backgroundCam = go.GetComponent<Camera>();
        }

        var tRect = new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width,
            rect.height * Screen.height);
        foreach (var cam in (Camera[]) Resources.FindObjectsOfTypeAll(typeof(Camera)))
        {
            if (cam.GetComponent<SkipCameraAdjust>() == null)
            {
                cam.pixelRect = tRect;
            }
        }
    }

    void LateUpdate()
    {
        if (Screen.width != screenWidth || Screen.height != screenHeight)
        {
            AdjustAllCamera();
        }
    }
}
