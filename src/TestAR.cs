using UnityEngine;

public class TestAR : MonoBehaviour
{

    NativeCamera.Size cameraSize;
    bool cameraOpened = false;
    int cameraIndex = 0;
    WebCamTexture webcam;
    GameObject cube;

    // Use this for initialization
    void Start()
    {
        webcam = new WebCamTexture(WebCamTexture.devices[cameraIndex].name, 640, 480);
        webcam.Play();

        GetComponent<GUITexture>().texture = webcam;

        cube = GameObject.Find("cube");
    }

    // Update is called once per frame
    void Update()
    {
        // Pass data to the plugin only on frames where the webcam delivered a new image.
        if (webcam.didUpdateThisFrame)
        {
            if (!cameraOpened)
            {
                // Read once the first frame has arrived, so it holds the size the WebCamTexture
                // actually delivers, not necessarily the requested 640x480.
                cameraSize = new NativeCamera.Size(webcam.width, webcam.height);
                Debug.Log(string.Format("Camera Size = {0} x {1}", cameraSize.w, cameraSize.h));

                NativeCamera.Camera.openWebcamTexture(webcam, cameraSize);
                cameraOpened = true;
            }
            NativeCamera.Camera.updateWebcamTexture();
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (!cameraOpened)
        {
            return;
        }
        if (pause)
        {
            NativeCamera.Camera.closeWebcamTexture();
        }
        else
        {
            NativeCamera.Camera.openWebcamTexture(webcam, cameraSize);
        }
    }

    void OnApplicationQuit()
    {
        NativeCamera.Camera.closeWebcamTexture();
    }
}
