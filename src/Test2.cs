/*
 * Opens NativeCamera.Kinect device 0 at 640x480, copies its image into a GUITexture each frame and
 * logs the head joint of a tracked player. Pause closes the device and resume reopens it with the
 * same settings.
 */
using UnityEngine;

public class Test2 : MonoBehaviour
{
    Texture2D texture;
    int kinectIndex = 0;
    bool playerByAlpha = true;

    void Start()
    {

        Debug.Log(string.Format("Kinect count = {0}", NativeCamera.Kinect.count));

        NativeCamera.Kinect.open(kinectIndex, NativeCamera.KinectSize.KS_640X480, playerByAlpha);

        // Fixed at 640x480 to match KS_640X480.
        texture = new Texture2D(640, 480, TextureFormat.RGBA32, false, true);
        GetComponent<GUITexture>().texture = texture;
    }

    void Update()
    {
        NativeCamera.Kinect.update(texture);

        NativeCamera.KinectPlayer player = new NativeCamera.KinectPlayer();
        int count = NativeCamera.Kinect.getPlayer(out player);
        // The head is read only when getPlayer reports at least one player and the returned one is
        // tracked; the joint enum value is used as the index into skeletons.
        if (count > 0 && player.state == NativeCamera.KinectTrack.KT_TRACKED)
        {
            NativeCamera.Vec4 head = player.skeletons[(int)NativeCamera.KinectJoint.KJ_HEAD].skeleton;
            Debug.Log(string.Format("head = {0}x{1}x{2}x{3}, ", head.x, head.y, head.z, head.w));
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            NativeCamera.Kinect.close();
        }
        else
        {
            NativeCamera.Kinect.open(kinectIndex, NativeCamera.KinectSize.KS_640X480, playerByAlpha);
        }
    }

    void OnApplicationQuit()
    {
        NativeCamera.Kinect.close();
    }
}
