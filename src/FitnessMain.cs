/*
 * Bootstraps the application from one scene object. Awake copies inspector settings into static
 * fields so that other code can read the API host, app type and MES flag without a reference to
 * this object. It also applies the webcam switch and restores the sound and dialog settings. Start
 * then drives the PlayMaker state machine on the same object. The machine either jumps to an event
 * that was requested earlier, or sends "Next". On Windows, a one-time visit to the ProcessResource
 * scene can come first.
 */
using UnityEngine;
using System;
using CYVATO;

[System.Serializable]
public class RankInfo {
	public string username = string.Empty;
	public string realname = string.Empty;
	public string sex = string.Empty;
	public string leveldes = string.Empty;
	public int level;
	public Texture2D headpic;
	public string headpicurl = string.Empty;
	public int selfrank;
}

public class FitnessMain : MonoBehaviour {

	public static FitnessMain instance;

	public static bool wwwshop = true;
	public static bool wwwshiping = true;

	//发布与调试，用于区分调用哪个URL
	public bool isDevelop;//是否开发版，用于选择调试或者发布地址
	public bool _useInMES;
	public static bool useInMES;
	//不启动摄像头，调试用的
	public bool disableWebcamera;
	//免费玩
	public bool freeToPlay;
	
	public APPTYPE _apptype;
	public static APPTYPE apptype;
	
	//调试的Host
	public static string _developHost;
	//正式的Host
	public static string _publishHost;
	public static bool _isDevelop;

	public static bool isWindows;//当前是否windows系统
	public bool testProcessResourceInEditor;
	public bool forceTestProcessResource;
	static bool alreadyProcess = false;
	//是否计入调试信息
	public bool debugWeb = false;
	
	//开发环境域名
	public string developHost = "http://dev-host.example/api";
	//发布环境域名
	public string publishHost = "http://live-host.example/api";
	
	/// <summary>
	/// Other code can set this before the scene loads to make Start enter a chosen FSM event. Start
	/// resets it to "Start" after one use.
	/// </summary>
	public static string startStateEvent = "Start";
	
	
	//超时时间，单位为秒
	public int timeOut = 20;
	
	public delegate void AsyncCallback(bool success, object data, object extra);
	
	/// <summary>
	/// This depends on Awake having copied the inspector values. Before that, both hosts are null
	/// and the development flag is false.
	/// </summary>
	public static string currApiHost
	{
		get{ return _isDevelop ? _developHost : _publishHost; }
	}
	
	/// <summary>
	/// The instance is assigned at construction, so it is set even before Awake runs.
	/// </summary>
	FitnessMain(){
		instance = this;
	}
	
	void Awake() {
		isWindows = (Application.platform == RuntimePlatform.WindowsEditor ||Application.platform == RuntimePlatform.WindowsPlayer);
		
		//处理不要使用摄像头
		TortaLinCamera.disable = disableWebcamera;
		
		//处理URL相关
		_developHost = developHost;
		_publishHost = publishHost;
		_isDevelop = isDevelop;
		apptype = _apptype;
		useInMES = _useInMES;
		
		soundControl.RestoreSetting();
		SettingDialog.LoadSetting();
		
		// Only reads TortaLinManager.instance, so that it is touched during Awake.
		MonoBehaviour manager = TortaLinManager.instance;
	}
	
	// Use this for initialization
	void Start () {
		PlayMakerFSM fsm = GetComponent<PlayMakerFSM>();
		// A pending event is sent once and then cleared, so the next load of this scene takes the
		// normal path.
		if(startStateEvent!="Start") {
			fsm.SendEvent(startStateEvent);
			startStateEvent = "Start";
		} else {
			if(Application.platform==RuntimePlatform.WindowsPlayer || 
			   Application.isEditor&&testProcessResourceInEditor) {
				string alreadydl = PlayerPrefs.GetString("alreadydl", "no");
				// The "alreadydl" key defaults to "no", so a first run without the key goes to
				// ProcessResource.
				if(alreadydl=="no" || forceTestProcessResource) {
					// alreadyProcess is static and survives scene loads, so returning to this
					// scene within the same run skips ProcessResource and sends "Next".
					if(!alreadyProcess) {
						Application.LoadLevel("ProcessResource");
						alreadyProcess = true;
						return;
					}
				}
			}
			fsm.SendEvent("Next");
		}
	}
	
	/// <summary>
	/// Clearing the instance here stops static callers from reaching a destroyed component.
	/// </summary>
	void OnDestroy() {
		instance = null;
	}
}
