/*
 * Wraps a Kinect sensor reached through NativeCamera and keeps managed copies of its colour frame,
 * tracked player and skeleton. The currentState setter drives openKinect, which closes any running
 * session, opens the sensor in normal or as-camera mode with the chosen colour and depth sizes,
 * and rebuilds the colour texture to match. The size and depth-mask setters reopen only while a
 * session is running. Update fills the texture and copies the returned player's joints and bone
 * orientations into managed types. It also moves the manager's bone transforms to the joints and,
 * in as-camera mode, measures motion in each shake area.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TortaLinKinect
{
	/// <summary>
	/// Gives the parent joint of each joint, indexed by KinectSkeleton value from KS_HIP_CENTER to
	/// KS_FOOT_RIGHT (20 entries). The hip centre is the root and maps to KS_NONE; entry 3, the
	/// head, maps to the shoulder centre, and entry 7, the left hand, maps to the left wrist.
	/// </summary>
	public static KinectSkeleton[] parentSkeletion = { KinectSkeleton.KS_NONE, KinectSkeleton.KS_HIP_CENTER, KinectSkeleton.KS_SPINE, KinectSkeleton.KS_SHOULDER_CENTER, KinectSkeleton.KS_SHOULDER_CENTER, KinectSkeleton.KS_SHOULDER_LEFT, KinectSkeleton.KS_ELBOW_LEFT, KinectSkeleton.KS_WRIST_LEFT, KinectSkeleton.KS_SHOULDER_CENTER, KinectSkeleton.KS_SHOULDER_RIGHT, KinectSkeleton.KS_ELBOW_RIGHT, KinectSkeleton.KS_WRIST_RIGHT, KinectSkeleton.KS_HIP_CENTER, KinectSkeleton.KS_HIP_LEFT, KinectSkeleton.KS_KNEE_LEFT, KinectSkeleton.KS_ANKLE_LEFT, KinectSkeleton.KS_HIP_CENTER, KinectSkeleton.KS_HIP_RIGHT, KinectSkeleton.KS_KNEE_RIGHT, KinectSkeleton.KS_ANKLE_RIGHT };
	/// <summary>
	/// Converted to NativeCamera.KinectSize by a plain enum cast, which carries the underlying
	/// integer, so each value here lines up with the native value of the same integer.
	/// </summary>
	public enum KinectSize
	{
		KS_INVALID = -1,
		KS_80X60,
		KS_320X240,
		KS_640X480,
		KS_1280x960
	}
	
	public enum KinectState
	{
		KS_CLOSE = -1,
		KS_OPEN,
		KS_OPEN_AS_CAMERA
	}
	
	public enum KinectSkeleton
	{
		KS_NONE = -1,
		KS_HIP_CENTER,
		KS_SPINE,
		KS_SHOULDER_CENTER,
		KS_HEAD,
		KS_SHOULDER_LEFT,
		KS_ELBOW_LEFT,
		KS_WRIST_LEFT,
		KS_HAND_LEFT,
		KS_SHOULDER_RIGHT,
		KS_ELBOW_RIGHT,
		KS_WRIST_RIGHT,
		KS_HAND_RIGHT,
		KS_HIP_LEFT,
		KS_KNEE_LEFT,
		KS_ANKLE_LEFT,
		KS_FOOT_LEFT,
		KS_HIP_RIGHT,
		KS_KNEE_RIGHT,
		KS_ANKLE_RIGHT,
		KS_FOOT_RIGHT,
		KS_INDEX_COUNT
	}
	
	[SerializeField]
	private bool _depthMask = false;
	private Texture2D _cameraTexture;
	private Material _cameraMaterial;
	[SerializeField]
	private KinectSize _cameraSize = KinectSize.KS_640X480;
	[SerializeField]
	private KinectSize _depthSize = KinectSize.KS_320X240;
	[SerializeField]
	private KinectState _currentState = KinectState.KS_CLOSE;

	public int count
	{
		get
		{
			return NativeCamera.Kinect.count;
		}
	}
	
	public int index
	{
		get
		{
			return NativeCamera.Kinect.index;
		}
	}
	
	public int angle
	{
		get
		{
			// Reads 0 while closed. The setter compares against this getter, so setting 0 while
			// closed does nothing; any other value is clamped to -27..27 before it reaches the
			// sensor.
			if (currentState == KinectState.KS_CLOSE) return 0;
			return NativeCamera.Kinect.angle;
		}
		set
		{
			if (angle == value) return;
			NativeCamera.Kinect.angle = Mathf.Clamp(value, -27, 27);
		}
	}
	
	public bool tracking
	{
		get
		{
			return NativeCamera.Kinect.tracking;
		}
		set
		{
			if (tracking == value) return;
			NativeCamera.Kinect.tracking = value;
		}
	}
	
	public bool nearMode
	{
		get
		{
			return NativeCamera.Kinect.nearMode;
		}
		set
		{
			if (nearMode == value) return;
			NativeCamera.Kinect.nearMode = value;
		}
	}
	
	public bool seatedMode
	{
		get
		{
			return NativeCamera.Kinect.seatedMode;
		}
		set
		{
			if (seatedMode == value) return;
			NativeCamera.Kinect.seatedMode = value;
		}
	}
	
	public KinectSize cameraSize
	{
		get
		{
			return _cameraSize;
		}
		set
		{
			if (_cameraSize == value)	return;
			_cameraSize = value;
			// A size change reopens only a running session; while closed, the new size takes
			// effect at the next open.
			if (currentState != KinectState.KS_CLOSE)
				openKinect(currentState);
		}
	}
	
	public KinectSize depthSize
	{
		get
		{
			return _depthSize;
		}
		set
		{
			if (_depthSize == value)	return;
			_depthSize = value;
			if (currentState != KinectState.KS_CLOSE)
				openKinect(currentState);
		}
	}
	
	public bool depthMask
	{
		get	
		{
			return _depthMask;
		}
		set
		{
			if (_depthMask == value)	return;
			_depthMask = value;
			if (currentState != KinectState.KS_CLOSE)
				openKinect(currentState);
		}
	}

	public KinectState currentState
	{
		get
		{
			return (_currentState);
		}
		set
		{
			if (_currentState == value) return;
			// The state is stored only when openKinect succeeds; on failure, openKinect has
			// already reset the field to closed.
			if (openKinect(value)) {
				_currentState = value;
			}
		}
	}
	
	private bool openKinect(KinectState s)
	{
		// Closing any running session first means every state change, including a change to
		// closed, starts from a closed sensor.
		if (_currentState != KinectState.KS_CLOSE) {
			NativeCamera.Kinect.close();
		}
		bool bRet = true;
		if(s == KinectState.KS_OPEN)
		{
			// Always opens device 0; the native call returns 0 on success.
			bRet = (NativeCamera.Kinect.open(0, (NativeCamera.KinectSize)cameraSize, (NativeCamera.KinectSize)depthSize, depthMask) == 0);
		}
		else if (s == KinectState.KS_OPEN_AS_CAMERA)
		{
			bRet = (NativeCamera.Kinect.openAsCamera(0, (NativeCamera.KinectSize)cameraSize, (NativeCamera.KinectSize)depthSize, depthMask) == 0);
		}
		// On failure, logs the native error text and the requested settings, then marks the state
		// closed so it matches the session closed above.
		if (!bRet)
		{
			string error = string.Empty;
			NativeCamera.Camera.getLastError(out error);
			Debug.LogError(error);
			Debug.LogError("open camera failed with " + s + " : " + cameraSize + ", " + depthSize + ", " + depthMask);
			_currentState = KinectState.KS_CLOSE;
		}
		else
		{
			// The old texture is destroyed on every successful change, so a close leaves it null
			// and the cameraTexture getter later supplies a 1x1 placeholder.
			GameObject.DestroyImmediate(_cameraTexture);
			_cameraTexture = null;
			
			Vector2 resSize = Vector2.zero;
			switch(cameraSize)
			{
			case KinectSize.KS_80X60:
				resSize = new Vector2(80, 60);
				break;
			case KinectSize.KS_320X240:
				resSize = new Vector2(320, 240);
				break;
			case KinectSize.KS_640X480:
				resSize = new Vector2(640, 480);
				break;
			case KinectSize.KS_1280x960:
				resSize = new Vector2(1280, 960);
				break;
			case KinectSize.KS_INVALID:
				resSize = new Vector2(1, 1);
				break;
			}
			
			// An opening state gets an RGBA32 texture of the colour size without mipmaps; for
			// example, KS_640X480 gives 640x480.
			if(s == KinectState.KS_OPEN || s == KinectState.KS_OPEN_AS_CAMERA)
				_cameraTexture = new Texture2D((int)resSize.x, (int)resSize.y, TextureFormat.RGBA32, false);					
		}
		return bRet;
	}
	
	public void Clear()
	{
		NativeCamera.closeKinect();
		if (_cameraTexture) {
			GameObject.DestroyImmediate(_cameraTexture);
		}
		if (_cameraMaterial) {
			GameObject.DestroyImmediate(_cameraMaterial);
		}
	}
	
	private static string shaderStr = "Shader \"MotionKinectTextureShader\" {Properties {\t_Color (\"Main Color\", Color) = (1,1,1,1)\t_MainTex (\"Base (RGB)\", 2D) = \"white\" {}}SubShader {\tTags { \"Queue\"=\"Transparent\" \"IgnoreProjector\"=\"True\" \"RenderType\"=\"Transparent\" }  \tCull Off Lighting Off ZWrite Off Fog { Color (0,0,0,0) }  \tZTest Less     Blend SrcAlpha OneMinusSrcAlpha \tPass \t{\t\tSetTexture[_MainTex]        {             constantColor [_Color]             combine texture * constant, texture * constant       }\t} }}";

#region Kinect Player Datas
    public class SkeletonNode
    {
        public KinectTrack state;
        public Vector4 skeleton;
        public Vector2 position2d;

		public SkeletonNode()
		{
		}
		
        internal SkeletonNode(NativeCamera.SkeletonNode sn)
	    {
	        state = (KinectTrack)sn.state;
	        skeleton = new Vector4(sn.skeleton.x, sn.skeleton.y, sn.skeleton.z, sn.skeleton.w);
	        position2d = new Vector2(sn.position2d.x, sn.position2d.y);
	    }
	}
	
    public class Rotation
    {
        public Matrix4x4 matrix;
        public Quaternion quaternion;

	    public Rotation()
	    {
	    }
	    
	    /// <summary>
	    /// Copies the native matrix element by element, shifting its one-based mRC names to Unity's
	    /// zero-based ones: native row r, column c goes to m(r-1)(c-1), with no transpose. The
	    /// quaternion is copied component by component.
	    /// </summary>
	    public Rotation(NativeCamera.Rotation ro)
	    {
	        matrix.m00 = ro.matrix.m11;
	        matrix.m10 = ro.matrix.m21;
	        matrix.m20 = ro.matrix.m31;
	        matrix.m30 = ro.matrix.m41;
		
	        matrix.m01 = ro.matrix.m12;
	        matrix.m11 = ro.matrix.m22;
	        matrix.m21 = ro.matrix.m32;
	        matrix.m31 = ro.matrix.m42;
		
	        matrix.m02 = ro.matrix.m13;
	        matrix.m12 = ro.matrix.m23;
	        matrix.m22 = ro.matrix.m33;
	        matrix.m32 = ro.matrix.m43;
		
	        matrix.m03 = ro.matrix.m14;
	        matrix.m13 = ro.matrix.m24;
	        matrix.m23 = ro.matrix.m34;
	        matrix.m33 = ro.matrix.m44;

	        quaternion = new Quaternion(ro.quaternion.x, ro.quaternion.y, ro.quaternion.z, ro.quaternion.w);
	    }
	}
	
    /// <summary>
    /// Holds the joints at both ends of a bone and its hierarchical and absolute rotations; the
    /// fields are private and have no accessors.
    /// </summary>
    public class BoneOrientation
    {
	    KinectSkeleton end;
	    KinectSkeleton start;
	
	    Rotation hierarchical;
	    Rotation absolute;
	
	    public BoneOrientation()
	    {
	    }
	
	    internal BoneOrientation(NativeCamera.BoneOrientation bo)
	    {
	        end = (KinectSkeleton)bo.end;
	        start = (KinectSkeleton)bo.start;
	
	        hierarchical = new Rotation(bo.hierarchical);
	        absolute = new Rotation(bo.absolute);
	    }	
	}
	
	[System.Serializable]
    public class ShakeArea
    {
	    public Rect position = new Rect(0, 0, 0, 0);
	    public Vector2 center = Vector2.zero;
	    public Vector2 direction = Vector2.zero;

	    public int shake = 0;
	    public int avgShake = 0;
	    public bool useCenter = false;
	    public bool useDirection = false;
	}
	
    public enum KinectTrack
    {
        KT_NOT_TRACKED = 0,
        KT_INFERRED_OR_POSITION_ONLY = 1,
        KT_TRACKED = 2
    }
	
    public class KinectPlayer
    {
	    public int id;
	    public KinectTrack state;
	    public Vector4 posisition;

	    public List<SkeletonNode> skeletons = new List<SkeletonNode>();
	    public List<BoneOrientation> bones = new List<BoneOrientation>();
	}
#endregion

#region Public Property and Method
	/// <summary>
	/// When false, Update skips copying the colour frame but still reads player and shake data.
	/// </summary>
	public bool enableUpdateTexture = true;
    public KinectPlayer player = new KinectPlayer();
    public List<ShakeArea> shakeAreas = new List<ShakeArea>();

	/// <summary>
	/// Creates a 1x1 texture on demand when none exists, so callers get a texture even before the
	/// first open or after a close.
	/// </summary>
	public Texture2D cameraTexture
	{
		get
		{
			if (_cameraTexture == null)
			{
				_cameraTexture = new Texture2D(1, 1);
			}
			return _cameraTexture;
		}
	}
	
	/// <summary>
	/// The material is built once from the shader source, and its main texture is reassigned on
	/// every access so it follows the texture that openKinect replaces.
	/// </summary>
	public Material cameraMaterial
	{
		get
		{
			if (_cameraMaterial == null)
			{
				_cameraMaterial = new Material(shaderStr);
			}
			_cameraMaterial.mainTexture = cameraTexture;
			return _cameraMaterial;
		}
	}

	/// <summary>
	/// Divides the joint's 2D position by the colour texture's width. player.skeletons must already
	/// hold an entry at the bone's index, which Update fills.
	/// </summary>
	public Vector2 GetNormalizePosition(KinectSkeleton bone)
	{
		Vector3 pos2d = player.skeletons[(int)bone].position2d;
		Texture t = cameraTexture;
		return new Vector2(pos2d.x / t.width, pos2d.y / t.width);
	}
	
    public void Update()
	{
        if (currentState == KinectState.KS_CLOSE) return;
        if (enableUpdateTexture)
        {
		    NativeCamera.Kinect.update(cameraTexture);
        }
		// Reading the manager singleton creates one if none exists yet.
		TortaLinManager inst = TortaLinManager.instance;
		
		NativeCamera.KinectPlayer playerTemp = new NativeCamera.KinectPlayer();
		// Player data is replaced only when the native call reports a size above zero; otherwise,
		// the previous frame's joints and bones stay.
		int size = NativeCamera.Kinect.getPlayer(out playerTemp);
        if (size > 0)
        {
	        player.id = playerTemp.id;
	        player.state = (KinectTrack)playerTemp.state;
			
	        player.skeletons.Clear();
	        for (int i = 0; i < playerTemp.skeletons.Length; i++)
	        {
	            SkeletonNode sn = new SkeletonNode(playerTemp.skeletons[i]);
	            player.skeletons.Add(sn);
				// Moves the manager's i-th bone to the joint position times 100, dropping w, so
				// (0.2, 1.1, 2.5, 1) becomes (20, 110, 250). The manager needs at least as many
				// bones as there are joints.
				inst.bones[i].position = sn.skeleton * 100.0f;
	        }

	        player.bones.Clear();
	        for (int i = 0; i < playerTemp.bones.Length; i++)
	        {
	            BoneOrientation bo = new BoneOrientation(playerTemp.bones[i]);
	            player.bones.Add(bo);
	        }
			
        }

		if (currentState == KinectState.KS_OPEN_AS_CAMERA) //カメラとして使用する場合
		{
			foreach (ShakeArea sa in shakeAreas)
			{
				 NativeCamera.Point pos = new NativeCamera.Point(0, 0);
				 NativeCamera.Point dir = new NativeCamera.Point(0, 0);
				 // Measures the region's top-left y from the opposite edge of the texture: with a
				 // texture height of 480, an area y of 40 and an area height of 100, it is 480 -
				 // 100 - 40 = 340.
				 NativeCamera.Point roiLt = new NativeCamera.Point((int)sa.position.x, ((Texture)cameraTexture).height - (int)sa.position.height - (int)sa.position.y);
				 NativeCamera.Size roiSz = new NativeCamera.Size((int)sa.position.width, (int)sa.position.height);
				 
				int s = 0;
				// The flags choose the overload: both flags request centre and direction,
				// useCenter alone requests the centre only, and useDirection alone falls through
				// to the plain call, which leaves pos and dir at zero.
				if (sa.useCenter && sa.useDirection)
				{
					s = NativeCamera.Camera.shake(roiLt, roiSz, out pos, out dir);
				}
				else if (sa.useCenter)
				{
					s = NativeCamera.Camera.shake(roiLt, roiSz, out pos);
				}
				else
				{
					s = NativeCamera.Camera.shake(roiLt, roiSz);
				}
				
				// Only a positive result updates centre, direction and average. The average
				// weights the old average by 0.35 and the previous frame's shake by 0.65, because
				// sa.shake is overwritten only afterwards. An old average of 10 and a previous
				// shake of 20 give 3.5 + 13 = 16.5, which truncates to 16.
				if (s > 0) {
					sa.center = new Vector2(pos.x, pos.y);
					sa.direction = new Vector2(dir.x, dir.y);
					sa.avgShake = (int)(sa.avgShake * 0.35f + sa.shake * 0.65f);
				}
				
				sa.shake = s;
			}
		}
		
	}
#endregion

#region private function
	/// <summary>
	/// On pause, saves the state and closes; on resume, reopens with the saved state through the
	/// currentState setter.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (pause) {
			stateOnPause = currentState;
			currentState = KinectState.KS_CLOSE;
		}
		else {
			currentState = stateOnPause;
		}
	}
	
	private KinectState stateOnPause = KinectState.KS_CLOSE;
#endregion
}
