/*
 * Opens NativeCamera.Kinect device 0 through openAsCamera; after that, frames are read through the
 * NativeCamera.Camera API as for an ordinary camera. Each new frame is copied into the GUITexture
 * and its shake data is processed. The shake result for a 100x100 region at (0,0) is logged when
 * positive. Pause and quit use Camera.close, and resume uses openAsCamera.
 */
using UnityEngine;

public class Test3 : MonoBehaviour
{
    Texture2D texture;
    NativeCamera.Size cameraSize;
    int kinectIndex = 0;

    void Start()
    {

        Debug.Log(string.Format("Kinect count = {0}", NativeCamera.Kinect.count));

        NativeCamera.Kinect.openAsCamera(kinectIndex, NativeCamera.KinectSize.KS_640X480, false);

        texture = new Texture2D(640, 480, TextureFormat.RGBA32, false, true);
        GetComponent<GUITexture>().texture = texture;
    }

    void Update()
    {
        // Work happens only when a new frame exists, and processShakeData is called before shake
        // on every such frame.
        if (NativeCamera.Camera.newFrame)
        {
            NativeCamera.Camera.update(texture);

            NativeCamera.Camera.processShakeData();

            NativeCamera.Point center = new NativeCamera.Point(0, 0);
            NativeCamera.Point center2 = new NativeCamera.Point(0, 0),
            direction = new NativeCamera.Point(0, 0);
            NativeCamera.Size maxSize = new NativeCamera.Size(100, 100);
            int crowd = NativeCamera.Camera.shake(center, maxSize, out center2, out direction);

            if (crowd > 0)
            {
                Debug.Log(string.Format("shake={0}, center=({1},{2}), direction=({3},{4})", crowd, center2.x, center2.y, direction.x, direction.y));
            }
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
            NativeCamera.Kinect.openAsCamera(kinectIndex, NativeCamera.KinectSize.KS_640X480);
        }
    }

    void OnApplicationQuit()
    {
        NativeCamera.Camera.close();
    }
}
