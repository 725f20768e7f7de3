/*
 * Opens NativeCamera capture at 640x480 and shows its frames in the GUITexture. Each frame it also
 * logs shake results for a 200x200 region at (0,0). Start reads back the camera's real size before
 * sizing the texture. Pause and quit close the camera, and resume reopens it.
 */
using UnityEngine;

public class Test1 : MonoBehaviour
{
    Texture2D texture;
    NativeCamera.Size cameraSize;
    int cameraIndex = 0;

    int rtn;
    string errStr;

    bool msgShow;

    // Use this for initialization
    void Start()
    {
        cameraSize = new NativeCamera.Size(640, 480);
        NativeCamera.Camera.open(cameraIndex, cameraSize, true);
        rtn = NativeCamera.Camera.getLastError(out errStr);
        Debug.Log(string.Format("rtn={0}, errStr={1}", rtn, errStr));

        // From here errStr holds the persistent data path and the streaming assets path joined by
        // a colon, and that is what the button in OnGUI shows next to rtn.
        errStr = Application.persistentDataPath + ":" + Application.streamingAssetsPath;

        cameraSize = NativeCamera.Camera.size;
        Debug.Log(string.Format("Camera Size = {0} x {1}", cameraSize.w, cameraSize.h));

        texture = new Texture2D(cameraSize.w, cameraSize.h, TextureFormat.RGBA32, false, true);
        GetComponent<GUITexture>().texture = texture;

        // Indexing devices[0] throws when no webcam is listed.
        Debug.Log(WebCamTexture.devices[0].name);
    }

    void OnGUI()
    {
        // Full-width button over the lower half of the screen; once it is clicked, msgShow stays
        // true and the button is never drawn again.
        if (!msgShow && GUI.Button(new Rect(0, Screen.height / 2, Screen.width, Screen.height / 2), string.Format("rtn={0}, errStr={1}", rtn, errStr)))
        {
            msgShow = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        NativeCamera.Camera.update(texture);
        NativeCamera.Point center = new NativeCamera.Point(0, 0);
        NativeCamera.Point center2 = new NativeCamera.Point(0, 0);
        NativeCamera.Point direction = new NativeCamera.Point(0, 0);
        NativeCamera.Size maxSize = new NativeCamera.Size(200, 200);
        int crowd = NativeCamera.Camera.shake(center, maxSize, out center2, out direction);
        if (crowd > 0)
        {
            Debug.Log(string.Format("shake={0}, center=({1},{2}), direction=({3},{4})", crowd, center2.x, center2.y, direction.x, direction.y));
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
            NativeCamera.Camera.open(cameraIndex, cameraSize, true);
        }
    }

    void OnApplicationQuit()
    {
        NativeCamera.Camera.close();
    }
}
