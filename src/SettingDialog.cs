/*
 * Singleton settings dialog plus static settings shared across scenes. LoadSetting runs every time
 * the component is enabled. It checks the native camera, reads key-value lines from Config.txt in
 * StreamingAssets (writing defaults if the file is missing), chooses the camera device and reads
 * upload flags from PlayerPrefs. Show copies the current sound, quality, tutorial, upload and
 * camera state into the UI, and the Switch methods change that state. Apply hides the dialog,
 * applies quality and sound, notifies settingTarget and saves everything to PlayerPrefs. Camera
 * names join a device name with its index, and getDeviceList and getDeviceIndex map between names
 * and WebCamTexture indices.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Debug = UnityEngine.Debug;

public class SettingDialog : MonoBehaviour
{
    static private SettingDialog _instance;

    /// <summary>
    /// Public static settings keep their values across scene loads and while no dialog instance
    /// exists.
    /// </summary>
    static public int deviceCameraID = 0;
    static public int code = 1;
    static public bool rightForm = true;    
    static public bool enableUpload = true;
    static public bool enableTankuang = true;
    static public float sum = 0f;    
    static public int time = 0;
    static public string posInfoStr = "";
    static public bool rightInfo = false;
    static public bool islobby = false;
    static public int cmdTime = 0;
    static public string currentSelectCameraName =  string.Empty;

    /// <summary>
    /// Lazily instantiates the SettingDialog prefab from Resources, activates it and keeps it
    /// across scene loads. OnDestroy clears _instance, so the next access creates a fresh copy.
    /// Instantiating or activating the copy fires OnEnable, so LoadSetting runs during the first
    /// access.
    /// </summary>
    static public SettingDialog instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = Resources.Load("SettingDialog") as GameObject;
				go = Instantiate(go) as GameObject;
				_instance = go.GetComponent<SettingDialog>();
				go.SetActive(true);
				DontDestroyOnLoad(go);
			}

			return _instance;
		}
	}
    
	public GameObject root;

    public UIToggle voice;
    public UIToggle bgm;
    public UIToggle se;        

    public GameObject lastFoucsUI;
    public UIButton[] disabledInGame;

    /// <summary>
    /// Gets OnSettingReturn once from Hide and is cleared right after.
    /// </summary>
    [System.NonSerialized]
    public GameObject eventTarget;
    static public bool enableTutorial = true;
    public bool changeCamera = false;

    /// <summary>
    /// Receives the per-channel sound messages from Apply; nothing is sent while it is null.
    /// </summary>
    static public GameObject settingTarget;

    /// <summary>
    /// Pairs a display name with a Unity quality level; qualityIndex selects the current entry.
    /// </summary>
    [System.Serializable]
    public class QualityItem
    {
        public string name;
        public QualityLevel quality;
    }
    public QualityItem[] qualityLevel;
    public int qualityIndex = 0;
    public UILabel qualityLabel;
    public UILabel tutorialLabel;
    public UILabel uploadLabel;

    public string helpAsset;
    public AudioClip helpAudio;

    public GameObject staffRoot;
    public UITweener staffTweener;

    public UILabel cameraLabel;
    public GameObject testCameraRoot;
    public UITexture testCameraTexture;
    public  bool isCameraTesting = false;

    void OnEnable()
    {
        Debug.Log("SettingDailog");
        LoadSetting();
    }

	void OnDestroy()
	{
		_instance = null;
	}

    /// <summary>
    /// Writes the default Config.txt only when no file exists; current settings are never written
    /// back to it.
    /// </summary>
    static void Save()
    {
        if (!File.Exists(Application.streamingAssetsPath + "/Config.txt"))
        {
            Init();
        }
    }

    public static void LoadSetting()
    {        
        // Opens native camera 0 at 640x480. Any nonzero status clears rightForm, and the status is
        // not otherwise used.
        int status = NativeCamera.Camera.open(0,new NativeCamera.Size(640,480), false);
        if (status != 0)
        {
            rightForm = false;
        }

        string[] devices = getDeviceList();

        int id = 0;
        int pole = 0;
        Save();
        // The file is read whole and split on '\n'. Init writes '\r\n' line ends, so each value
        // keeps a trailing '\r' that Trim removes. Each line is split on '-', with the key before
        // it and the value after it; for example, 'policyname-1\r' gives pole = 1. Lines with
        // unknown keys are ignored, while a known key with no '-' value throws
        // IndexOutOfRangeException.
        StreamReader reader = new StreamReader(Application.streamingAssetsPath + "/Config.txt");
        string text = reader.ReadToEnd();
        string [] array = text.Split('\n');
                
        foreach (string c in array)
       {
          string[] cc = c.Split('-');
		  switch (cc[0])
          {
            case "enableSE":
              CYVATO.soundControl.enableSE = (int.Parse(cc[1].Trim()) == 0) ? false : true;                 
              break;

            case "enableVoice":
              CYVATO.soundControl.enableVoice = (int.Parse(cc[1].Trim()) == 0) ? false : true;
              break;

            case "enableBGM":
              CYVATO.soundControl.enableBGM = (int.Parse(cc[1].Trim()) == 0) ? false : true;
              break;            

            case "policyname":
                pole = int.Parse(cc[1].Trim()); 
              break;

            case "deviceCameraID":
                id = int.Parse(cc[1].Trim());
                break;

            case "time":
                time = int.Parse(cc[1]);
                break;
          }
       }

        time = 1;
        // With policyname 1, deviceCameraID becomes the WebCamTexture index of the id-th sorted
        // device name, or -1 when no device matches. It keeps its previous value when id is out of
        // range. Otherwise the ID counts from the end: with 3 devices and id 0 it becomes 2.
        if (pole == 1)
        {

            if (devices.Length > id)
            {
                deviceCameraID = getDeviceIndex(devices[id]);
            }
        }
        else
        {
            deviceCameraID = devices.Length - 1 - id; ;

        }

        Debug.Log("deviceCameraID" + deviceCameraID);
        // The chosen index becomes a camera name, and selectCamera also handles an empty one.
        currentSelectCameraName = TortaLinManager.instance.webCamera.getCameraName(deviceCameraID);
        
        Debug.Log("currentSelectCameraName=" + currentSelectCameraName);

		selectCamera(currentSelectCameraName);

        enableUpload = PlayerPrefs.GetInt("enableUpload", 1) == 1;
        enableTankuang = PlayerPrefs.GetInt("enableTankuang", 1) == 1;
    }

    static void CheckCmd()
    {
        string[] cmds = System.Environment.GetCommandLineArgs();
                
        if (cmds.Length < 4)
        {
            Application.Quit();
        }

        if (!Regex.IsMatch(cmds[1], @"^\d*$"))
        {
            Application.Quit();
        }

        if (!(cmds[2] == "mstsyzmotion"))
        {
            Application.Quit();
         }
        if (!Regex.IsMatch(cmds[3], @"^[0,1]*$"))
        {
            Application.Quit();
        }
                      
        islobby = (int.Parse(cmds[3]) == 1);
        
        if (cmds[3] == null)
        {
            Application.Quit();
        }
        
        if (int.Parse(cmds[1]) != 0)
        {
            cmdTime = int.Parse(cmds[1]);
        }                    
    }

        
    /// <summary>
    /// Starts cmd.exe /c with the given text as a hidden process with redirected streams. Close
    /// releases the Process object without waiting for the command to end.
    /// </summary>
    public static void RunCmd(string command)
   {
        Process process = new Process();
        process.StartInfo.FileName = "C:\\Windows\\System32\\cmd.exe";
        process.StartInfo.CreateNoWindow = true;
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.RedirectStandardInput = true;
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.RedirectStandardError = true;
        process.StartInfo.Arguments = "/c " + command;
        process.Start();
        process.Close();
    }

    /// <summary>
    /// Saves the focused UI object so Hide can restore it, copies the sound flags into the toggles
    /// and always restarts the quality display at index 0. Buttons in disabledInGame are enabled
    /// only while FitnessMain.instance exists.
    /// </summary>
    public void Show()
    {
        lastFoucsUI = UICamera.selectedObject;

        TortaLinManager.instance.webCamera.deviceName = currentSelectCameraName;
        
        se.value = CYVATO.soundControl.enableSE;
        voice.value = CYVATO.soundControl.enableVoice;
        bgm.value = CYVATO.soundControl.enableBGM;

        qualityIndex = 0;
        setQuality(qualityIndex);

        setTutorial();
        setUpload();
        selectCamera(currentSelectCameraName);
        foreach(UIButton ub in disabledInGame)
        {
            ub.isEnabled = (FitnessMain.instance != null);
        }

        root.SetActive(true);
        changeCamera = false;
    }

	/// <summary>
	/// Focus is restored in controller mode only when Show saved an object; lastFoucsUI is cleared
	/// either way.
	/// </summary>
	public void Hide()
	{
        root.SetActive(false);

		if (eventTarget)
		{
			eventTarget.SendMessage("OnSettingReturn", SendMessageOptions.DontRequireReceiver);
			eventTarget = null;
		}

		if (lastFoucsUI != null)
		{
			UICamera.currentScheme = UICamera.ControlScheme.Controller;
			UICamera.selectedObject = lastFoucsUI;
		}

		lastFoucsUI = null;
	}

    /// <summary>
    /// Hides first, so eventTarget is notified before the new values take effect. The toggle values
    /// then become the live sound flags, settingTarget gets one message per channel naming its new
    /// state, and all values go to PlayerPrefs. Config.txt is not updated here.
    /// </summary>
    public void Apply()
    {
        Hide();

        // qualityIndex must be a valid index into qualityLevel; the entry's QualityLevel enum
        // value is used as the Unity quality level number.
        int iLevel = (int)qualityLevel[qualityIndex].quality;
        applyGraphicQuality(iLevel);

        CYVATO.soundControl.enableSE = se.value;
        CYVATO.soundControl.enableVoice = voice.value;
        CYVATO.soundControl.enableBGM = bgm.value;

        if (settingTarget)
        {
            settingTarget.SendMessage(CYVATO.soundControl.enableSE ? "OnEnableSE" : "OnDisableSE", SendMessageOptions.DontRequireReceiver);
        }

        if (settingTarget)
        {
            settingTarget.SendMessage(CYVATO.soundControl.enableVoice ? "OnEnableVoice" : "OnDisableVoice", SendMessageOptions.DontRequireReceiver);
        }

        if (settingTarget)
        {
            settingTarget.SendMessage(CYVATO.soundControl.enableBGM ? "OnEnableBGM" : "OnDisableBGM", SendMessageOptions.DontRequireReceiver);
        }

        PlayerPrefs.SetInt("enableSE", CYVATO.soundControl.enableSE ? 1 : 0);
        PlayerPrefs.SetInt("enableVoice", CYVATO.soundControl.enableVoice ? 1 : 0);
        PlayerPrefs.SetInt("enableBGM", CYVATO.soundControl.enableBGM ? 1 : 0);
        PlayerPrefs.SetInt("graphicQuality", iLevel);
        PlayerPrefs.SetInt("enableTutorial", enableTutorial ? 1 : 0);
	    PlayerPrefs.SetInt("enableUpload", enableUpload ? 1 : 0);
	    PlayerPrefs.SetInt("enableTankuang", enableTankuang ? 1 : 0);
    }

    /// <summary>
    /// Writes default values in the key-value format LoadSetting parses, overwriting any existing
    /// file; the last line has no line break.
    /// </summary>
    public static void Init()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("enableSE-" + 1 + "\r\n");
        builder.Append("enableVoice-" + 1 + "\r\n");
        builder.Append("enableBGM-" + 1 + "\r\n");
        builder.Append("deviceCameraID-" + 0 + "\r\n");
        builder.Append("policyname-" + 1 + "\r\n");        
        builder.Append("time-" + 0);


        StreamWriter sWriter = new StreamWriter(Application.streamingAssetsPath + "/Config.txt", false, Encoding.Default);
        sWriter.Write(builder.ToString());
        sWriter.Close();

    }
    
    /// <summary>
    /// Android keeps its current quality level. Elsewhere the second argument also applies
    /// expensive changes such as anti-aliasing.
    /// </summary>
    static void applyGraphicQuality(int level)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            QualitySettings.SetQualityLevel(level, true);
        }
    }

    /// <summary>
    /// Defaults to quality level 1, and turns tutorial and upload on, when PlayerPrefs has no saved
    /// value.
    /// </summary>
    static public void LoadGraphicQuality()
    {
        int level = PlayerPrefs.GetInt("graphicQuality", 1);
        applyGraphicQuality(level);

        enableTutorial = PlayerPrefs.GetInt("enableTutorial", 1) == 1 ? true : false;
        enableUpload = PlayerPrefs.GetInt("enableUpload", 1) == 1;
    }

    void Update()
    {

    }

    /// <summary>
    /// Returns the first entry whose quality matches level, falling back to index 1 when none does.
    /// </summary>
    public int findQualityIndex(int level)
    {
        for (int i = 0; i < qualityLevel.Length; i++)
        {
            QualityItem item = qualityLevel[i];
            if ((int)item.quality == level)
            {
                return i;
            }
        }

        return 1;
    }

    /// <summary>
    /// Cycles through the entries: with 3 entries, index 2 becomes 3 % 3 = 0. Each wrap to 0 also
    /// sets the camera size to 640x480.
    /// </summary>
    public void SwitchQuality()
    {
        qualityIndex++;
        qualityIndex = qualityIndex % qualityLevel.Length;

        if (qualityIndex == 0)
        {
            TortaLinManager.instance.webCamera.cameraSize = TortaLinCamera.CameraSize.CS_640x480;
        }

        setQuality(qualityIndex);
    }

    void setQuality(int idx)
    {
        qualityLabel.text = qualityLevel[idx].name;
    }

    public void SwitchTutorial()
    {
        enableTutorial = !enableTutorial;
        setTutorial();
    }

    void setTutorial()
    {
        tutorialLabel.text = enableTutorial ? "【开】" : "【关】";
    }

    public void SwitchUpload()
    {
        enableUpload = !enableUpload;
        setUpload();
    }

    void setUpload()
    {
        uploadLabel.text = enableUpload ? "【开】" : "【关】";
    }

    /// <summary>
    /// Restarts the tween from its beginning every time the staff panel opens.
    /// </summary>
    public void ShowStaff()
    {
        staffRoot.SetActive(true);
        staffTweener.ResetToBeginning();
        staffTweener.PlayForward();
    }

    public void HideStaff()
    {
        staffRoot.SetActive(false);
    }

    /// <summary>
    /// Moves to the next camera by index. A result of -1 means the current name was not found and
    /// goes to 0; otherwise the index is increased by 1 and wraps to 0 past the end. Example: with
    /// 2 cameras and current index 1, index 2 wraps to 0. The new name is the camera name, a space
    /// and the index. With no cameras the name is empty, which selectCamera handles.
    /// </summary>
    static public void SwitchCamera()
    {
        int index = TortaLinManager.instance.webCamera.getDeviceIndex(currentSelectCameraName, true);

        Debug.Log("SwitchCamera=" + currentSelectCameraName +index );

        if (index == -1)
        {
            index = 0;
        }
        else
        {
            index++;
        }

        Debug.Log("TortaLinManager.instance.webCamera.count " + TortaLinManager.instance.webCamera.count);

        if (index >= TortaLinManager.instance.webCamera.count)
        {
            index = 0;
        }

        if(TortaLinManager.instance.webCamera.count==0)
        {
            currentSelectCameraName = string.Empty;
        }
        else
        {
            currentSelectCameraName = TortaLinManager.instance.webCamera.getCameraName(index) + " " + index;
        }

        Debug.Log(currentSelectCameraName);

        selectCamera(currentSelectCameraName);
    }

    /// <summary>
    /// An empty name picks camera 0 as its name plus " 0" when any camera exists, or the
    /// placeholder 无 with an empty current name when none does. Only a nonempty name other than the
    /// placeholder reaches webCamera.deviceName.
    /// </summary>
    static public void selectCamera(string cam)
    {

        if(cam.Equals(string.Empty))
        {
            int count = TortaLinManager.instance.webCamera.count;
            if (count == 0)
            {
                cam = "无";
                currentSelectCameraName = string.Empty;
            }
            else if (count > 0)
            {
                currentSelectCameraName = cam = TortaLinManager.instance.webCamera.getCameraName(0) + " 0";
            }


        }

        if (cam.Length > 0 && cam != "无")
        {
            TortaLinManager.instance.webCamera.deviceName = cam;
        }
    }



    /// <summary>
    /// Mirrors the image on iOS, sets the camera state to NC_OPEN and shows the camera texture in
    /// the test panel.
    /// </summary>
    public void ShowTestCamera()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            TortaLinManager.instance.webCamera.isMirror = true;
        }

        TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_OPEN;
        testCameraTexture.mainTexture = TortaLinManager.instance.webCamera.cameraTexture;
        isCameraTesting = true;
        testCameraRoot.SetActive(true);
    }

    public void HideTestCamera()
    {
        isCameraTesting = false;
        testCameraRoot.SetActive(false);
    }

    /// <summary>
    /// A successful test closes the camera and applies the settings; a failed test only closes the
    /// camera.
    /// </summary>
    void onCameraTestOK()
    {
        TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_CLOSE;
        changeCamera = false;
        Apply();
    }

    void onCameraTestFail()
    {
        TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_CLOSE;
    }

    /// <summary>
    /// Reads NativeCamera.getCameraCount() entries of WebCamTexture.devices, so WebCamTexture must
    /// list at least that many devices. Each name loses one trailing digit and is added unless the
    /// list already holds its trimmed form. The result is sorted, and this sorted order is what the
    /// id in LoadSetting refers to.
    /// </summary>
    static public string[] getDeviceList()
    {
        List<string> list = new List<string>();
        int count = NativeCamera.getCameraCount();

        for (int i = 0; i < count; i++)
        {
            string name = Regex.Replace(WebCamTexture.devices[i].name, @"\d$", string.Empty);
            if (!list.Contains(name.Trim()))
            {
                list.Add(name);
            }
        }

        String[] strTemp = list.ToArray();
        System.Array.Sort(strTemp);

        if (list.Count == 0)
            list.Add("无");
        return strTemp;
    }

    /// <summary>
    /// Returns the index of the first device whose full name, or name without one trailing digit,
    /// equals cam; returns -1 when none matches.
    /// </summary>
    static public int getDeviceIndex(string cam)
    {
        int count = NativeCamera.getCameraCount();
        string name = string.Empty;
        for (int i = 0; i < count; i++)
        {
            name = WebCamTexture.devices[i].name;
            if (name == cam || Regex.Replace(name, @"\d$", string.Empty) == cam)
            {
                return i;
            }
        }
        return -1;
    }

    
}
