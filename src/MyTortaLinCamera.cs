/*
 * Handles webcam selection and a list of ShakeArea regions whose shake values come from the native
 * camera plugin. OpenCamera looks up GameConfig.defaultCamera among the Unity webcam devices and
 * falls back to the first device. It then starts a WebCamTexture at cameraTexture's size, so
 * cameraTexture must be assigned first. Close stops that texture.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static NativeCamera;

public class MyTortaLinCamera
{
    
    public class ShakeArea
    {
        public Rect position = new Rect();
        public Vector2 center = Vector2.zero;      // [0,width) [0,height), recommanded width >> 8 ,height >> 8
        public Vector2 direction = Vector2.zero;
        public bool useCenter = false;
        public bool useDirection = false;

        public int updateMask = 0x0fffffff; // 28bits identify if 28 bones updated toward float Vector3, default 1 all updated

        private int _shake;
        /// <summary>
        /// Each read calls the native plugin with the Rect truncated to ints (x 10.7 becomes 10)
        /// and caches the result, so a value written through the setter is replaced on the next
        /// read.
        /// </summary>
        public int shake
        {
            get
            {
                _shake = NativeCamera.Camera.shake(new Point((int)position.x, (int)position.y), new Size((int)position.width, (int)position.height));
                return _shake;
            }
            set
            {
                _shake = value;
            }
        }

        public int avgShake; // avg Shake
        public int shakeThrottle; // control recognition threshold, useually need no set shake value = 0, recog all, if set, value must > 0, zero may cause unexpected problems

        public bool enable = true;

    };

    public enum State
    {
        NC_CLOSE,
        NC_OPEN
    };

    public State currentState = State.NC_CLOSE;

    public RenderTexture cameraTexture; // for open webcam

    public List<ShakeArea> shakeAreas = new List<ShakeArea>(); // for update shake texture

    public bool useKinectAsWebCamera = false;

    public static bool disable = false;

    public enum CameraSize
    {
        CS_640x480,
        CS_1280x720
    }

    public bool isMirror = false;

    public string deviceName;

    public CameraSize cameraSize = CameraSize.CS_640x480;

    public int count;

    /// <summary>
    /// Indexes WebCamTexture.devices directly, so an i outside 0..Length-1 throws.
    /// </summary>
    public string getCameraName(int i)
    {

        WebCamDevice[] devices = WebCamTexture.devices;

        return devices[i].name;
    }

    /// <summary>
    /// Returns the index of the first device named dName; with no match it returns 0, which looks
    /// the same as a match on the first device.
    /// </summary>
    public int getDeviceIndex(string dName ,bool isWhat)
    {
        WebCamDevice[] devices = WebCamTexture.devices;
        for (int i = 0; i < devices.Length; i++)          //para可能有多个，所以要轮询
        {
            if (dName .Equals (devices[i].name))
            {
                return i;
            }
        }

        return 0;// 也可以屏蔽掉
    }
    public WebCamTexture camTexture;
    public void OpenCamera()
    {
        WebCamDevice[] devices = WebCamTexture.devices;
        bool isInit = false;
        for (int i = 0; i < devices.Length; i++)          //para可能有多个，所以要轮询
        {
            if (GameConfig.defaultCamera .Equals(devices[i].name))
            {
                isInit = true;
                break;
            }
        }
        if (!isInit)                                   //如果camera id不存在
        {
            string name = devices[0].name;             // 必然不为空
            // The requested resolution comes from cameraTexture, e.g. a 640x480 render texture
            // asks the device for 640x480.
            camTexture = new WebCamTexture(name, cameraTexture.width, cameraTexture.height);// 玩豆豆仍在camera 0 上玩
        }
        else 
        {
            camTexture = new WebCamTexture(GameConfig.defaultCamera, cameraTexture.width, cameraTexture.height);
        }

        camTexture.Play();
    }// 这个camera 和 相机并没有关系

    public void Close()
    {
        // Unity's object truth test skips Stop when OpenCamera has not created a texture.
        if (camTexture)
        {
            camTexture.Stop();
        }
    }
}
