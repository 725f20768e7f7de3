/*
 * Wraps a webcam behind a swappable implementation object. Setters that change capture settings
 * reopen the camera. openCamera closes any running implementation, creates a native or active one,
 * picks the device and copies the settings into it before calling open. The currentState setter is
 * the gate for opening and closing: it stores the new state only when openCamera reports success,
 * and it does nothing while the static disable flag is set. Each frame, Update forwards clamped
 * outline settings and the shake areas to the implementation, whose textures and material are
 * exposed through pass-through properties.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TortaLinCamera
{
	public enum CameraSize
	{
		CS_INVALID = -1,
		CS_640x480,
		CS_960x720
	}
	
	public enum State
	{
		NC_CLOSE = -1,
		NC_OPEN
	}
	
	private int deviceIndex = 0;

	public string deviceName = GameConfig.defaultCamera;
	/// <summary>
	/// Static, so setting it stops the currentState setter of every instance from opening or
	/// closing, and the stored state stays as it was.
	/// </summary>
	public static bool disable = false;
	
	[SerializeField]
	private CameraSize _cameraSize;
	
	[SerializeField]
	private bool _isMirror = false;

	public int outlineThick = 0;
	public int outlineBlur = 0;

	public bool useCameraMoveOutlineTexture = false;
	public bool blendMaskAndCamera = false;
	public MaskPostEffect blendMethod;
	
	public Material overrideMaterial = null;
	
	private bool _useKinectAsWebCamera = false;
	private bool _useNativeImplement = true;
	private bool _useFrontCamera = true;
	
	[SerializeField]
	private int _fps = 30;
	
	[SerializeField]
	private State _currentState = State.NC_CLOSE;
	
	/// <summary>
	/// Starts as an active-camera implementation so that Clear and the pass-through properties have
	/// an object before the first open; each open request replaces it.
	/// </summary>
	private WebCameraImplBase _currentCameraImp = new WebCamera_ActiveCamera();
	
	public List<ShakeArea> shakeAreas = new List<ShakeArea>();
	
	[Serializable]
	public class ShakeArea
	{
		public int shake = 0;
		public int avgShake = 0;
		public Rect position = new Rect(0, 0, 0, 0);
		public Vector2 center = Vector2.zero;
		public Vector2 direction = Vector2.zero;

		public int shakeThrottle = 0;
		/// <summary>
		/// Defaults to the low 28 bits set, which is 268435455.
		/// </summary>
		public int updateMask = (1 << 28) - 1;
		public bool useCenter = false;
		public bool useDirection = false;
		public bool enable = true;
	}
	private State stateOnPause = State.NC_CLOSE;

	
	

#region public property and function

	
	/// <summary>
	/// Returns "Kinect" for every index while the Kinect stands in for the webcam. Otherwise it
	/// asks the native layer, using a different call in a built Windows player, and turns a null
	/// name into the text "null".
	/// </summary>
	public string getCameraName(int index)
	{
		string name = "no camera";
		
		if (useKinectAsWebCamera) {
			return "Kinect";
		}
		
		if(!Application.isEditor && Application.platform == RuntimePlatform.WindowsPlayer)
			NativeCamera.getCameraName(index, out name);
		else
			name = NativeCamera.Camera.getName(index);
		if (name == null) name = "null";
		return name;
	}
	
	/// <summary>
	/// Linear search by name over count devices, where the first equal name wins; -1 means no
	/// match, which includes a count of zero.
	/// </summary>
	public int getDeviceIndex(string deviceName)
	{
		for (int i = 0; i < count; i++)
		{
			string backName = getCameraName(i);
			if (backName == deviceName)	return i;
		}
		return -1;
	}
	
	public int getDeviceIndex(string deviceName, bool r)
	{
		for (int i = 0; i < count; i++)
		{
			string backName = getCameraName(i);
			if (backName == deviceName)	return i;
		}
		return -1;
	}

	/// <summary>
	/// Counts devices from the same native source that getCameraName uses, so every index below
	/// this count can be passed to it.
	/// </summary>
	public int count
	{
		get
		{
			int n = 0;
			if(!Application.isEditor && Application.platform == RuntimePlatform.WindowsPlayer)
				 n = NativeCamera.getCameraCount();
			else
				n = NativeCamera.Camera.count;
			return n;
		}
	}
	
	public int index
	{
		get
		{
			return deviceIndex;
		}
	}
	
	/// <summary>
	/// The getter derives the size from GameConfig.camerasize (1 gives 960x720, anything else
	/// 640x480) and caches it in the field. The setter reopens the camera in its current state, and
	/// the reopen reads the size back through this getter.
	/// </summary>
	public CameraSize cameraSize
	{
		get
		{
			if (GameConfig.camerasize == 1)
			{
				return (_cameraSize = CameraSize.CS_960x720);
			}
			return (_cameraSize = CameraSize.CS_640x480);
		}
		set
		{
			openCamera(_currentState);
		}
	}

	public bool isMirror
	{
		get	
		{
			return (_isMirror);
		}
		set
		{
			// Returning early on an unchanged value avoids a needless reopen; useFrontCamera, fps
			// and useKinectAsWebCamera use the same guard.
			if (_isMirror == value)	return;
			_isMirror = value;
			openCamera(_currentState);
		}
	}

	public bool useNativeImplement
	{
		get
		{
			return _useNativeImplement;
		}
		set
		{
			if (_useNativeImplement != value)
			{
				// Closes through the old implementation, flips the flag, then restores the
				// previous state so that openCamera creates an implementation of the new kind. If
				// the camera was already closed, both state assignments do nothing.
				State old = currentState;
				currentState = State.NC_CLOSE;
				_useNativeImplement = value;
				currentState = old;
			}
		}
	}
	
	public bool useFrontCamera
	{
		get
		{
			return _useFrontCamera;
		}
		set
		{
			if (_useFrontCamera == value) return;
			_useFrontCamera = value;
			openCamera(_currentState);
		}
	}
	
	public int fps
	{
		get
		{
			return _fps;
		}
		set
		{
			if (_fps == value)	return;
			_fps = value;
			openCamera(_currentState);
		}
	}

	public State currentState
	{
		get
		{
			return _currentState;
		}
		set
		{
			if (_currentState == value) return;

			// openCamera runs before the state is stored, so it still sees the previous state and
			// closes the running implementation first.
			if (!disable && openCamera(value)) 
			{
				_currentState = value;
			}
		}
	}
	
	private WebCameraImplBase currentCameraImp
	{
		get
		{
			return _currentCameraImp;
		}
	}
	
	public bool useKinectAsWebCamera
	{
		get
		{
			return _useKinectAsWebCamera;
		}
		set
		{
			if (_useKinectAsWebCamera == value) return;
			_useKinectAsWebCamera = value;
			openCamera(_currentState);
		}
	}
	
	private bool openCamera(State s)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// Requests webcam permission, then spins for at most five seconds of real time waiting
			// for it, and carries on whether or not it was granted.
			Application.RequestUserAuthorization(UserAuthorization.WebCam);
			float t = Time.realtimeSinceStartup;
			while (!Application.HasUserAuthorization(UserAuthorization.WebCam))
			{
				if (Time.realtimeSinceStartup - t > 5.0f)
					break;
			}
		}

		// Any open implementation is closed before a new one replaces it; for a close request,
		// this is all the work done.
		if (_currentState != State.NC_CLOSE)
		{
			Clear();
		}

		Vector2 resSize = Vector2.zero;
		switch(cameraSize)
		{
			case CameraSize.CS_640x480:
				resSize = new Vector2(640, 480);
				break;
			case CameraSize.CS_960x720:
				resSize = new Vector2(960, 720);
				break;
			case CameraSize.CS_INVALID:
				resSize = new Vector2(1, 1);
				break;
		}
		bool bRet = true;
		if (s == State.NC_OPEN)
		{
			if (useNativeImplement) {
				_currentCameraImp = new WebCamera_NativeCamera();
			}
			else {
				_currentCameraImp = new WebCamera_ActiveCamera();
			}
			
			// A device name saved in PlayerPrefs takes priority; an empty string means no name was
			// saved.
			deviceName = PlayerPrefs.GetString("defaultCamera",String.Empty);
			deviceIndex = -1;

			if (deviceIndex == -1 && count > 0 && String.IsNullOrEmpty(deviceName))
			{
				deviceIndex = 0;
				deviceName = getCameraName(0);
				// The loop does not stop at a match, so the last camera whose facing equals
				// _useFrontCamera wins. Example: three cameras flagged false, true, false with
				// _useFrontCamera true give index 1; if no camera matches, index 0 and its name
				// remain.
				for (int i = 0; i < count; ++i) {
				    if (NativeCamera.Camera.isFrontFacing(i) == _useFrontCamera) {
				        deviceIndex = i;
						deviceName = getCameraName(i);
				        Debug.Log(" found a front camera." );
				    }
				}
			}
			
			// Maps the chosen name back to an index. A saved name that matches no device stays at
			// -1 through the checks below, and the clamp turns it into 0.
			if (deviceName.Length != 0)
			{
				deviceIndex = getDeviceIndex(deviceName, true);
			}
			
			if (deviceIndex == -1 && deviceName.Length != 0)
			{
				deviceIndex = getDeviceIndex(deviceName);
			}
			if (deviceIndex == -1 && count > 0)
			{
				if (String.IsNullOrEmpty(deviceName)) 
                {
					deviceIndex = 0;
				}
				else
				{
					deviceIndex = getDeviceIndex(deviceName, true);
				}
			}
            if (deviceIndex < 0) {
                deviceIndex = 0;
            }
			
			// When a Kinect is present in Kinect mode, it always opens as device 0, whatever the
			// name search found.
			if (useKinectAsWebCamera && NativeCamera.Kinect.count > 0)
			{
				deviceIndex = 0;
			}
			Debug.Log(deviceName + ":" + deviceIndex);
			
			// Settings are copied into the new implementation before open is called, so open
			// already sees them.
			currentCameraImp.useKinectAsWebCamera = useKinectAsWebCamera;
			currentCameraImp.isMirror = isMirror;
			currentCameraImp.overrideMaterial = overrideMaterial;
			currentCameraImp.useCameraMoveOutlineTexture = useCameraMoveOutlineTexture;
			currentCameraImp.combineMaskAndCamTexture = blendMaskAndCamera;
			currentCameraImp.blender = blendMethod;
			
			currentCameraImp.open(deviceIndex, (int)resSize.x, (int)resSize.y, fps);
		}
		return bRet;
	}
	
	public void Clear()
	{
		currentCameraImp.close();
	}
	
	public Texture cameraMoveOutlineTexture
	{
		get
		{
			return currentCameraImp.cameraMoveOutlineTexture;
		}
	}
	
	public Texture cameraTexture
	{
		get
		{
			return currentCameraImp.cameraTexture;
		}
	}
	
	public Material cameraMaterial
	{
		get
		{
			return currentCameraImp.cameraMaterial;
		}
	}
	
	/// <summary>
	/// On pause, saves the state and closes; on resume, restores the saved state, which reopens the
	/// camera through the currentState setter.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (pause) {
			stateOnPause = currentState;
			currentState = State.NC_CLOSE;
		}
		else {
			currentState = stateOnPause;
		}
	}

	public void Update()
	{
		// Every frame, thickness is clamped to 0..10 and blur to 0..32 before they reach the
		// implementation, so out-of-range values set on this object are bounded here.
		if (currentState == State.NC_CLOSE)	return;
		currentCameraImp.outlineThick = Mathf.Clamp(outlineThick, 0, 10);
		currentCameraImp.outlineBlur = Mathf.Clamp(outlineBlur, 0, 32);
		currentCameraImp.Update(shakeAreas);
	}
#endregion
}
