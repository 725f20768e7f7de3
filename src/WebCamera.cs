/*
 * Two camera back ends follow one pattern. open allocates the capture and render textures. Update
 * runs each frame and, when a new camera frame exists, crops and flips it into scaledTexture, then
 * measures motion for each ShakeArea through NativeCamera. WebCamera_ActiveCamera reads frames
 * from a Unity WebCamTexture and hands a downscaled copy to NativeCamera. WebCamera_NativeCamera
 * has NativeCamera, or its Kinect path, fill a pixel buffer texture directly. Both call close at
 * the start of open, and the texture properties create small placeholders on demand.
 */
using UnityEngine;
using System.Collections.Generic;
using static UnityEngine.Object;
public class WebCamera_ActiveCamera : WebCameraImplBase
{
    WebCamTexture webcam;
    /// <summary>
    /// scaledTexture holds the cropped, flipped frame at the requested size and is what
    /// cameraTexture exposes; shakeTexture is a copy scaled by shakeScale that is handed to
    /// NativeCamera.
    /// </summary>
    RenderTexture scaledTexture;
    RenderTexture shakeTexture;
    /// <summary>
    /// shakeInit records whether shakeTexture has been registered with openWebcamTexture; close
    /// resets it so the next allocated texture is registered again.
    /// </summary>
    bool shakeInit = false;
    private Texture2D _cameraMaskTexture;

    #region implementation
    public override bool open(int index, int w, int h, int fps)
    {
        this.index = index;
        width = w;
        height = h;
        this.fps = fps;
        // close runs before allocation, so textures from an earlier open are destroyed and the
        // native webcam texture link is closed before new ones replace them.
        close();
        // The device is picked by index into WebCamTexture.devices, so an index outside that array
        // throws here.
        webcam = new WebCamTexture(WebCamTexture.devices[index].name, width, height, 30);
        webcam.Play();
        scaledTexture = new RenderTexture(width, height, 16,  RenderTextureFormat.ARGB32);
        scaledTexture.Create();
        // The shake texture is the output size times shakeScale, with fractions truncated; 640x480
        // at a scale of 0.5 gives 320x240.
        shakeTexture = new RenderTexture((int)(width * shakeScale), (int)(height * shakeScale), 16, RenderTextureFormat.ARGB32);
        shakeTexture.Create();
        _cameraMaskTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        return true;
    }
    public override void close()
    {
        if (webcam)
        {
            // The native side is told to stop using the webcam texture before shakeTexture is
            // destroyed below.
            NativeCamera.Camera.closeWebcamTexture();
            if (webcam.isPlaying)
            {
                webcam.Stop();
            }
            // Destroy is deferred and meant for play mode, so edit-mode calls use DestroyImmediate
            // instead.
            if (Application.isPlaying)
            {
                Destroy(_cameraMaskTexture);
                Destroy(scaledTexture);
                Destroy(shakeTexture);
                Destroy(webcam);
            }
            else
            {
                DestroyImmediate(_cameraMaskTexture);
                DestroyImmediate(scaledTexture);
                DestroyImmediate(shakeTexture);
                DestroyImmediate(webcam);
            }
        }
        // References are cleared even when no webcam existed, so close can be repeated and a later
        // open or property read starts from an empty state.
        _cameraMaskTexture = null;
        scaledTexture = null;
        shakeTexture = null;
        webcam = null;
        shakeInit = false;
    }
    public override void Update(List<TortaLinCamera.ShakeArea> shakeAreas)
    {
        // didUpdateThisFrame limits all native work to frames where the camera delivered a new
        // image.
        if (webcam != null && webcam.didUpdateThisFrame)
        {
            // The first new frame registers shakeTexture and its size with NativeCamera before
            // anything is blitted into it.
            if (!shakeInit)
            {
                NativeCamera.Camera.openWebcamTexture(shakeTexture, new NativeCamera.Size(shakeTexture.width, shakeTexture.height));
                shakeInit = true;
            }
            BlitToShakeTexture();

            // The fresh frame is copied into shakeTexture first; only then do updateWebcamTexture,
            // the outline mask update and the shake measurements run.
            NativeCamera.Camera.updateWebcamTexture();
            if (useCameraMoveOutlineTexture)
            {
                NativeCamera.Camera.updateMoveOutline(_cameraMaskTexture);
            }
            updateShake(shakeAreas);
        }
    }
    #endregion

    private void BlitToShakeTexture()
    {
        Rect textureDrawRect = new Rect(0, 0, 1, 1);
        // textureDrawRect is a normalized source rectangle that keeps the full camera height and
        // crops the width to the output aspect, and originHeight holds that width in pixels. For
        // example, a 640x480 output (ratio 1.333) and a 1280x720 camera give originHeight 960, x =
        // 160/1280 = 0.125 and width 0.75, the centered three quarters.
        float ratio = (float)width / height;
        int originHeight = (int)(webcam.height * ratio);
        textureDrawRect.x = (webcam.width - originHeight) * 0.5f / webcam.width;
        textureDrawRect.width = (float)originHeight / webcam.width;
        // With GL.LoadOrtho the target spans 0 to 1, so negative sizes flip the image: the
        // mirrored case flips only vertically, and the other case flips both axes.
        Rect flipRect = isMirror ? new Rect(0, 1, 1, -1) : new Rect(1, 1, -1, -1);

        GL.PushMatrix();
        GL.LoadOrtho();
        Graphics.SetRenderTarget(scaledTexture);
        // Only the color buffer is cleared, to transparent black, before the camera image is
        // drawn.
        GL.Clear(false, true, new Color(0, 0, 0, 0));
        // The image is drawn only once openWebcamTexture has registered shakeTexture, which Update
        // does before its first blit.
        if (shakeInit)
        {
            Graphics.DrawTexture(flipRect, webcam, textureDrawRect, 0, 0, 0, 0);
        }
        Graphics.SetRenderTarget(null);
        GL.PopMatrix();
        // shakeTexture gets a downscaled copy of scaledTexture taken before any mask is combined
        // in, so motion is measured on the plain camera image.
        Graphics.Blit(scaledTexture, shakeTexture);

        // When both flags are set, the mask texture is drawn into scaledTexture, through the
        // blender's post effect if one is assigned or a plain blit otherwise, so cameraTexture
        // carries the combined result.
        if (useCameraMoveOutlineTexture && combineMaskAndCamTexture)
        {
            if (blender)
            {
                blender.DoPostEffect(cameraMoveOutlineTexture, scaledTexture);
            }
            else
            {
                Graphics.Blit(cameraMoveOutlineTexture, scaledTexture);
            }
        }
    }

    private void updateShake(List<TortaLinCamera.ShakeArea> shakeAreas)
    {
        foreach (TortaLinCamera.ShakeArea sa in shakeAreas)
        {
            // center and direction stay zero when the chosen shake overload does not return them.
            NativeCamera.Point center = new NativeCamera.Point(0, 0);
            NativeCamera.Point direction = new NativeCamera.Point(0, 0);
            // Area coordinates are in output pixels and are scaled by shakeScale into shakeTexture
            // space, and the results are divided by it to map back. With 0.5, an area at x 200 is
            // sent as 100, and a returned center x of 60 becomes 120.
            NativeCamera.Point pos =
                new NativeCamera.Point((int)(sa.position.x * shakeScale), (int)(sa.position.y * shakeScale));
            NativeCamera.Size size = new NativeCamera.Size((int)(sa.position.width * shakeScale), (int)(sa.position.height * shakeScale));

            int result = 0;
            // The overload follows the flags; useDirection without useCenter falls through to the
            // plain call, which returns neither value.
            if (sa.useCenter && sa.useDirection)
            {
                result = NativeCamera.Camera.shake(pos, size, out center, out direction);
            }
            else if (sa.useCenter)
            {
                result = NativeCamera.Camera.shake(pos, size, out center);
            }
            else
            {
                result = NativeCamera.Camera.shake(pos, size);
            }
            sa.center = new Vector2(center.x / shakeScale, center.y / shakeScale);
            sa.direction = new Vector2(direction.x / shakeScale, direction.y / shakeScale);
            // avgShake blends in the value shake held before this frame, since shake is replaced
            // on the next line; avgShake 100 and shake 40 give 35 + 26 = 61.
            sa.avgShake = (int)(sa.avgShake * 0.35f + sa.shake * 0.65f);
            // Readings at or below shakeThrottle are stored as zero.
            sa.shake = result > sa.shakeThrottle ? result : 0;
        }
    }

    public override Texture cameraTexture
    {
        get
        {
            // Before open or after close, a 32x32 placeholder is created so the getter returns a
            // texture.
            if (scaledTexture == null)
            {
                scaledTexture = new RenderTexture(32, 32, 16);
            }
            return scaledTexture;
        }
    }

    public override Texture cameraMoveOutlineTexture
    {
        get
        {
            if (_cameraMaskTexture == null)
            {
                _cameraMaskTexture = new Texture2D(32, 32, TextureFormat.ARGB32, false);
            }
            return _cameraMaskTexture;
        }
    }

    Material _cameraMaterial;

    public override Material cameraMaterial
    {
        get
        {
            // overrideMaterial is used when set; otherwise a material is built once from the named
            // shader and cached.
            if (_cameraMaterial == null)
            {
                _cameraMaterial = overrideMaterial ? overrideMaterial : new Material(Shader.Find("Shader/TortaLinTexture"));
            }
            // mainTexture is reassigned on every read because open and close replace
            // scaledTexture.
            _cameraMaterial.mainTexture= cameraTexture;
            return _cameraMaterial;
        }
    }
}


public class WebCamera_NativeCamera : WebCameraImplBase
{
    RenderTexture scaledTexture;
    RenderTexture shakeTexture;
    /// <summary>
    /// camPixelBuffTex receives the raw frame from NativeCamera or the Kinect. cs is the native
    /// camera size set in open, and pianyi is a horizontal pixel offset derived from it for
    /// updateShake.
    /// </summary>
    Texture camPixelBuffTex;
    float pianyi;
    NativeCamera.Size cs;
    bool shakeInit = false;
    private Texture2D _cameraMoveOutlineTexture;

    #region implementation
    /// <summary>
    /// prepare_texture returns early while camPixelBuffTex exists, so open and every
    /// BlitToShakeTexture can call it; close clears the buffer so the next call allocates again.
    /// </summary>
    void prepare_texture()
    {
        if (camPixelBuffTex != null)
            return;
        // Without the Kinect, the output size follows the size the native camera opened with, not
        // the size passed to open.
        if (!useKinectAsWebCamera)
        {
            width = NativeCamera.Camera.size.w;
            height = NativeCamera.Camera.size.h;
        }

        // shakeScale is fixed at 0.5 and sets the native inner size at the end of this method.
        shakeScale = 0.5f;
        scaledTexture = new RenderTexture(width, height, 16, RenderTextureFormat.ARGB32);
        scaledTexture.name = "scaledTexture";
        // Create is skipped for a zero size.
        if (width > 0 && height > 0)
        {
            scaledTexture.Create();
        }

        // On Windows the pixel buffer is a Texture2D and elsewhere a RenderTexture, in both the
        // Kinect and camera branches.
        bool useTexture =
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer;

        if (useKinectAsWebCamera)
        {
            if (useTexture)
            {
                camPixelBuffTex = new Texture2D(width, height, TextureFormat.ARGB32, false);
            }
            else
            {
                RenderTexture rt = new RenderTexture(width, height, 16, RenderTextureFormat.ARGB32);
                rt.Create();
                camPixelBuffTex = rt;
            }
        }
        else
        {
            if (useTexture)
            {
                camPixelBuffTex = new Texture2D(width, height, TextureFormat.ARGB32, false);
            }
            else
            {
                RenderTexture rt = new RenderTexture(width, height, 16, RenderTextureFormat.ARGB32);
                rt.Create();
                camPixelBuffTex = rt;
            }
        }
        camPixelBuffTex.name = "camPixelBuffTex";
        if (width > 0 && height > 0)
        {
            ClearRT(scaledTexture, Color.cyan);
        }
        // The inner size is half the output in each axis: a 1280x720 camera gives 640x360.
        NativeCamera.Camera.innersize = new NativeCamera.Size((int)(width * shakeScale), (int)(height * shakeScale));
    }
    public override bool open(int index, int w, int h, int fps)
    {
        this.index = index;
        width = w;
        height = h;
        this.fps = fps;
        close();

        // The outline texture path is switched off for this back end on every open.
        useCameraMoveOutlineTexture = false;

        NativeCamera.Size s = new NativeCamera.Size(width, height);
        if (useKinectAsWebCamera)
        {
            Debug.Log("useKinectAsWebCamera " + useKinectAsWebCamera);
            // openAsCamera returns 0 on success. The size is set to 640x480 either way, and a
            // failure is only logged, so open still returns true.
            bool success =
                NativeCamera.Kinect.openAsCamera(index, NativeCamera.KinectSize.KS_640X480, NativeCamera.KinectSize.KS_320X240,false) == 0;
            s.w = 640;
            s.h = 480;
            width = 640;
            height = 480;
            if (!success)
            {
                Debug.LogError("open kinect fail.");
            }
            prepare_texture();
        }
        else
        {
            // The native open receives the inverse of isMirror; a nonzero return is logged and
            // setup continues.
            int err = NativeCamera.Camera.open(index, s, !isMirror);
            if (err != 0)
            {
                Debug.Log("open camera fail. return code is " + err);
            }
            prepare_texture();
        }

        cs = NativeCamera.Camera.size;
        // pianyi centers a 4:3 region in the camera width: for 1280x720, 4*720/3 = 960 and pianyi
        // = (1280 - 960) * 0.5 = 160. For a 4:3 camera it is zero.
        pianyi = (cs.w - (4 * cs.h / 3f)) * 0.5f;

        Debug.Log("open camera" + cs.w + "X" + cs.h);

        return true;
    }
    public override void close()
    {
        // Only the device matching useKinectAsWebCamera is closed, so that flag has to keep its
        // value between open and close.
        if (useKinectAsWebCamera)
        {
            NativeCamera.Kinect.close();
        }
        else
        {
            NativeCamera.Camera.close();
        }
        if (Application.isPlaying)
        {
            Destroy(scaledTexture);
            Destroy(camPixelBuffTex);
        }
        else
        {
            DestroyImmediate(scaledTexture);
            DestroyImmediate(camPixelBuffTex);
        }
        // Clearing camPixelBuffTex is what lets prepare_texture allocate again on next use.
        scaledTexture = null;
        shakeTexture = null;
        camPixelBuffTex = null;
        _cameraMoveOutlineTexture = null;
        shakeInit = false;
    }
    public override void Update(List<TortaLinCamera.ShakeArea> shakeAreas)
    {
        // The Kinect path processes every frame, while the camera path waits for
        // NativeCamera.Camera.newFrame.
        bool newFrameReceived = 
            useKinectAsWebCamera
            ? true
            : NativeCamera.Camera.newFrame;
        if (newFrameReceived)
        {
            BlitToShakeTexture();
            updateShake(shakeAreas);
        }
    }
    #endregion

    private void BlitToShakeTexture()
    {
        // prepare_texture returns at once after the first allocation, so this call only allocates
        // after close has cleared the buffer.
        prepare_texture();
        if (useKinectAsWebCamera)
        {
            NativeCamera.Kinect.update(camPixelBuffTex);
        }
        else
        {
            NativeCamera.Camera.update(camPixelBuffTex);
        }

        // The crop works as in the webcam back end: full source height, with the width cut to the
        // output aspect and centered, in normalized coordinates.
        Rect textureDrawRect = new Rect(0, 0, 1, 1);
        float ratio = (float)width / height;
        int originHeight = (int)(camPixelBuffTex.height * ratio);
        textureDrawRect.x = (camPixelBuffTex.width - originHeight) * 0.5f / camPixelBuffTex.width;
        textureDrawRect.width = (float)originHeight / camPixelBuffTex.width;
        Rect flipRect = new Rect(0, 1, 1, -1);

        // On an iOS device in landscape right, the draw rectangle flips horizontally instead of
        // vertically, which turns the image 180 degrees from the default.
        if (!Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer && Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            flipRect = new Rect(1, 0, -1, 1);
        }

        GL.PushMatrix();
        GL.LoadOrtho();
        Graphics.SetRenderTarget(scaledTexture);
        // Both color and depth are cleared, and the background is opaque black.
        GL.Clear(true, true, new Color(0, 0, 0, 1));
        Graphics.DrawTexture(flipRect, camPixelBuffTex, textureDrawRect, 0, 0, 0, 0);
        Graphics.SetRenderTarget(null);
        GL.PopMatrix();
        // processShakeData runs once the new frame is in camPixelBuffTex, before updateShake
        // issues its shake calls.
        NativeCamera.Camera.processShakeData();
    }
    /// <summary>
    /// RectAndRect returns the overlap of two rectangles. Touching edges count as intersecting with
    /// zero size, and for disjoint rectangles isIntersect is false while the returned size is
    /// negative. For example, (600,0,100,50) with (0,0,640,480) gives (600,0,40,50).
    /// </summary>
    Rect RectAndRect(Rect l, Rect r, out bool isIntersect)
    {
        Rect result = l;
        float maxXMin = Mathf.Max(l.xMin, r.xMin);
        float maxYMin = Mathf.Max(l.yMin, r.yMin);
        float minXMax = Mathf.Min(l.xMax, r.xMax);
        float minYMax = Mathf.Min(l.yMax, r.yMax);
        isIntersect = (maxXMin > minXMax || maxYMin > minYMax) ? false : true;
        result.Set(maxXMin, maxYMin, minXMax - maxXMin, minYMax - maxYMin);
        return result;
    }
    private void updateShake(List<TortaLinCamera.ShakeArea> shakeAreas)
    {

        // ratio scales area values from a 480-high layout to the camera height, and pianyi shifts
        // x into the centered 4:3 region. On a 1280x720 camera the ratio is 1.5, so x 100 becomes
        // 160 + 150 = 310.
        float ratio = cs.h / 480.0f;
        Rect texture2DRect = new Rect(0, 0, camPixelBuffTex.width, camPixelBuffTex.height);

        // Unlike the check in BlitToShakeTexture, this one does not exclude the editor; otherwise
        // it matches the iOS landscape-right flip of the drawn image.
        bool rotate180inEditor = Application.platform == RuntimePlatform.IPhonePlayer && Screen.orientation == ScreenOrientation.LandscapeRight;

        foreach (TortaLinCamera.ShakeArea sa in shakeAreas)
        {
            // Disabled areas are skipped and keep their previous center, direction and shake
            // values.
            if (!sa.enable)
                continue;
            NativeCamera.Point center = new NativeCamera.Point(0, 0);
            NativeCamera.Point direction = new NativeCamera.Point(0, 0);
            NativeCamera.Point pos =
                new NativeCamera.Point((int)(pianyi + sa.position.x * ratio), (int)(sa.position.y * ratio));
            NativeCamera.Size size = new NativeCamera.Size((int)(sa.position.width * ratio), (int)(sa.position.height * ratio));
            bool isinner = false;

            {
                Rect intersectRect = new Rect(pos.x, pos.y, size.w, size.h);
                // The area is clipped to the pixel buffer. An area fully outside leaves isinner
                // false, so no shake call is made and the result stays zero.
                intersectRect = RectAndRect(intersectRect, texture2DRect, out isinner);
                pos.x = (int)intersectRect.x;            
                pos.y = (int)intersectRect.y;            
                size.w = ((int)(intersectRect.width));   
                size.h = ((int)(intersectRect.height));  
                
                // For the turned image, the clipped rectangle is mirrored on both axes: in a
                // 1280-wide buffer, x 100 with width 200 becomes 1280 - 100 - 200 = 980.
                if (rotate180inEditor)
                {
                    pos.x = Mathf.FloorToInt(texture2DRect.width - pos.x - size.w);
                    pos.y = Mathf.FloorToInt(texture2DRect.height - pos.y - size.h);
                }
            }

            int result = 0;
            if (isinner)
            {
                if (sa.useCenter && sa.useDirection)
                {
                    result = NativeCamera.Camera.shake(pos, size, out center, out direction);
                }
                else if (sa.useCenter)
                {
                    result = NativeCamera.Camera.shake(pos, size, out center);
                }
                else
                {
                    result = NativeCamera.Camera.shake(pos, size);
                }
            }
            sa.center = new Vector2(center.x / ratio, center.y / ratio);
            sa.direction = new Vector2(direction.x / ratio, direction.y / ratio);
            // shake is updated first, so avgShake includes this frame's reading: a previous
            // average of 100 and a new shake of 40 give 35 + 26 = 61.
            sa.shake = result > sa.shakeThrottle ? result : 0;
            sa.avgShake = (int)(sa.avgShake * 0.35f + sa.shake * 0.65f);

            if(rotate180inEditor)
            {
                // Under the 180-degree turn, the center is mirrored within the buffer size in
                // layout units and the direction is negated.
                sa.center.x = Mathf.FloorToInt(texture2DRect.width / ratio - sa.center.x);
                sa.center.y = Mathf.FloorToInt(texture2DRect.height / ratio - sa.center.y);

                sa.direction.x = -sa.direction.x;
                sa.direction.y = -sa.direction.y;

            }
        }
    }

    public override Texture cameraTexture
    {
        get
        {
            if (scaledTexture == null)
            {
                // A 32x32 placeholder stands in until prepare_texture allocates the real texture.
                scaledTexture = new RenderTexture(32,32,16);
            }
            return scaledTexture;
        }
    }


    public override Texture cameraMoveOutlineTexture
    {
        get
        {
            if (_cameraMoveOutlineTexture == null)
            {
                // The placeholder outline texture is created in linear color space, which the
                // final true argument selects.
                _cameraMoveOutlineTexture = new Texture2D(32,32, TextureFormat.ARGB32, false, true);
            }
            return _cameraMoveOutlineTexture;
        }
    }

    Material _cameraMaterial;

    public override Material cameraMaterial
    {
        get
        {
            if (_cameraMaterial == null)
            {
                _cameraMaterial = overrideMaterial ? overrideMaterial : new Material(Shader.Find("Shader/TortaLinTexture"));
                // White is set only when the material is first cached, including when that
                // material is overrideMaterial.
                _cameraMaterial.color = Color.white;
            }
            // The texture is reassigned on each read, since close and prepare_texture replace
            // scaledTexture.
            _cameraMaterial.mainTexture = cameraTexture;
            return _cameraMaterial;
        }
    }
}
