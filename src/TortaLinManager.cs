/*
 * Keeps a single manager component that owns the webcam wrapper, drives its update each frame, and
 * holds the bone transforms and debug cubes. The instance getter creates a persistent GameObject
 * carrying the component when none exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class TortaLinManager : MonoBehaviour
{
	public Transform boneRoot;
	private static TortaLinManager _instance;
	
	[HideInInspector]
	public List<GameObject> cubes = new List<GameObject>();
	public List<Transform> bones = new List<Transform>();

	public TortaLinCamera webCamera = new TortaLinCamera();
	
	/// <summary>
	/// Records the instance when it awakes, so an instance placed in a scene becomes the
	/// singleton.
	/// </summary>
	private TortaLinManager()
	{
	}

	void Awake()
	{
		_instance = this;
	}
	
	public static TortaLinManager instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("TortaLinManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<TortaLinManager>();
			}
			return _instance;
		}
	}
	
	public static bool HasInstance()
	{
		return _instance != null;
	}
	
	public static void Clear()
	{
		if (_instance)
		{
			// Destroying the object triggers OnDestroy, which closes the webcam and clears the
			// static reference.
			Destroy(_instance.gameObject);
		}
	}

	public bool isKinectSupport
	{
		get
		{
			// True only in the Windows editor or a Windows player.
			return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer;
		}
	}

	private bool lastIsFullScreen = false;
	public void OnEnable()
	{

	}
	
	void OnDestroy()
	{
		webCamera.Clear();
		// Only the current singleton clears the static reference, so destroying another instance
		// leaves it in place.
		if (_instance == this)
		{
			_instance = null;
		}
	}

	private bool _debug;
	public bool debug
	{
		get
		{
			return _debug;
		}
		set
		{
			_debug = value;
			foreach (GameObject go in cubes)
			{
				go.GetComponent<Renderer>().enabled = _debug;
			}
		}
	}

	// Use this for initialization
	void Start()
	{
		OnEnable();
	}

	public void Refresh()
	{
		webCamera.Update();
	}
	
	void Update()
	{
		Refresh();
	}
	
	void OnValidate()
	{
		// Assigns each property to itself. The cameraSize setter always reopens the camera in its
		// current state, while the isMirror and currentState setters return early on an unchanged
		// value.
		webCamera.cameraSize = webCamera.cameraSize;
		webCamera.isMirror = webCamera.isMirror;
		webCamera.currentState = webCamera.currentState;
	}

	private bool loseFoucs = false;
	private void OnApplicationFocus(bool focusStatus)
	{
		loseFoucs = focusStatus;
	}
	
}
