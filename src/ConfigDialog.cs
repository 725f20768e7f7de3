/*
 * Runs a settings dialog as a singleton that is created on first use: it loads saved choices from
 * PlayerPrefs into GameConfig, builds a four-column grid of eighteen option buttons, and opens a
 * popup of toggles when a button is clicked. Each button's index is also its slot in
 * settingValues, settingNameList and settingIndexValueList, so the order of the CreatButton calls
 * fixes what every slot means. Picking a toggle writes GameConfig, rebuilds the button texts from
 * GameConfig and closes the popup. GameConfig.Save runs on exit and on destroy. Show pushes an
 * NGUI selection and Hide pops it, and seven clicks on the version label or seven H presses reveal
 * the hidden buttons.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TouchScreenKeyboard = UnityEngine.TouchScreenKeyboard;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.ComponentModel;

public class ConfigDialog : MonoBehaviour
{
	/// <summary>
	/// Registers this object as the singleton and fills settingValues from GameConfig as it stands.
	/// btns gets eighteen null entries, so the check in setup holds until Start replaces the array
	/// with the real buttons.
	/// </summary>
	void Awake()
	{
		_instance = this;
		this.GetOptionValue ();
		btns = new Button[18];
	}
	/// <summary>
	/// Clearing the field makes the instance getter build a new dialog from the prefab on next
	/// access, and settings are saved even when the dialog is destroyed without Apply.
	/// </summary>
	void OnDestroy()
	{
		_instance = null;
		GameConfig.Save ();
	}

	public static ConfigDialog instance
	{
		get
		{
			// On first access the prefab is instantiated, kept across scene loads and left
			// inactive until Show. The saved settings are read only here, once for each dialog
			// that gets created.
			if (_instance == null) {
				GameObject g = Resources.Load ("ConfigDialog") as GameObject;
				g = GameObject.Instantiate (g) as GameObject;
				_instance = g.GetComponent<ConfigDialog> ();
				g.SetActive (false);
				UnityEngine.Object.DontDestroyOnLoad (g);
				//Load up config if exist
				GameConfig.tipMode = (GameConfig.TipMode)PlayerPrefs.GetInt ("tipMode", 0);
				GameConfig.motionCheck = (GameConfig.MotionCheck)PlayerPrefs.GetInt ("motionCheck", 1);
				// Bools are stored as ints, so any nonzero stored value reads as true, and a
				// missing key gives the default shown.
				GameConfig.enableUpload = PlayerPrefs.GetInt ("enableUpload", 1) != 0;
				GameConfig.defaultCamera = PlayerPrefs.GetString ("defaultCamera", string.Empty);
				GameConfig.screenMode = (GameConfig.ScreenMode)PlayerPrefs.GetInt("screenMode", 1);
				GameConfig.camerasize = (int)PlayerPrefs.GetInt("camerasize", 0);
				GameConfig.firstRun = (PlayerPrefs.GetInt("firstRun", 1) != 0);
				GameConfig.enableSE = (PlayerPrefs.GetInt ("enableSE", 1) != 0);
				GameConfig.enableVoice = (PlayerPrefs.GetInt ("enableVoice", 1) != 0);
				GameConfig.enableBGM = (PlayerPrefs.GetInt ("enableBGM", 1) != 0);
				GameConfig.enablePreVoice = (PlayerPrefs.GetInt ("enablePreVoice", 1) != 0);
				GameConfig.enableSaveLesson = (PlayerPrefs.GetInt("enableSaveLesson",1) != 0);
				GameConfig.enableCreateNewUser = (PlayerPrefs.GetInt("enableCreateNewUser",1) != 0);
				GameConfig.enableAutoLogin = (PlayerPrefs.GetInt ("enableAutoLogin", 1) != 0);
				GameConfig.enableHighShowBox = (PlayerPrefs.GetInt("enableHighShowBox", 0) != 0);
				GameConfig.enableShowFps = (PlayerPrefs.GetInt("enableShowFps", 0) != 0);
				// Keyboard mode and both gif flags are not read from PlayerPrefs, so they start
				// false on each load.
				GameConfig.enableKeboard = false;
				GameConfig.usegif = false;
				GameConfig.enableUseGif = false;
				Debug.Log ("Load GameConfig ===== "
					+ "tipMode="+GameConfig.tipMode +":"+(int)GameConfig.tipMode+
					" motionCheck="+GameConfig.motionCheck+
					" enableUpload="+GameConfig.enableUpload+
					" defaultCamera="+GameConfig.defaultCamera+
					" screenMode="+GameConfig.screenMode+
					" enableSE="+GameConfig.enableSE+
					" enableVoice="+ GameConfig.enableVoice+
					" enableBGM="+GameConfig.enableBGM+
					"usegif="+GameConfig.usegif+
					" enableUseGif ="+GameConfig.enableUseGif);
			}
			return _instance;
		}
	}

	/// <summary>
	/// Returns the first name from getDeviceList, or an empty string when the native camera count
	/// is zero or less.
	/// </summary>
	static string DefaultCamera()
	{
		string[] devices = new string[]{string.Empty};
		if (NativeCamera.getCameraCount () > 0) {
			devices = getDeviceList();
		}

		return devices [0];
	}

	private static ConfigDialog _instance = null;

	public Text version;

	public GameObject NGUIPanel;

	#region [照搬ConfigDialog]

	/// <summary>
	/// Holds the toggles of the enum popup being built, only long enough to label them; it is
	/// cleared at the end of each build.
	/// </summary>
	private List<GameObject> toggles;
	public GameObject TogglePrefab;
	public GameObject ToggleWindow;
	public Image toggleBG;
	public Text TitleText;
	public GameObject ToggleUI;

	#warning 生成的 Button 实例
	public GameObject buttonPrefab;
	public GameObject buttonList;

	public List<Text> buttonSettingTexts;

	/// <summary>
	/// Option buttons in creation order, so btns[i] is the button for slot i of settingValues and
	/// of both setting lists.
	/// </summary>
	private Button[] btns;

	private CanvasGroup buttonListGroup;
	private ScrollRect buttonScroll;

	/// <summary>
	/// Last button that received a Select event; focus returns to it when a popup closes.
	/// </summary>
	private Button tempSelectButton;
	/// <summary>
	/// True while a toggle popup is open, so Escape closes the popup instead of the dialog.
	/// </summary>
	private bool isOptionWindow;

	private List<string> settingNameList;
	private List<int> settingIndexValueList;
	public Action onApply = null;

	private GameObject[] NGUIBlock;

	/// <summary>
	/// Counts version-label clicks and, below, H presses since the last exit; seven of either
	/// reveals the hidden buttons.
	/// </summary>
	private int clickTime = 0;
	private int keyboardClikTime = 0;

	private Vector3 topLeftPos;

	#endregion
	/// <summary>
	/// One int per button slot: enum values as ints and bools as 1 or 0. Slots 0 to 17 are used,
	/// except slot 8, because the camera is kept as a name.
	/// </summary>
	private int[] settingValues = new int[20];

	/// <summary>
	/// In keyboard mode the first button is tinted and selected so that keys have a starting point.
	/// The guard covers a Show before Start, when btns still holds only nulls.
	/// </summary>
	void setup()
	{
		version.text = "客户端版本：" + BrarezaSetting.instance.VERSION;

		if (GameConfig.enableKeboard) {
			if (btns.Length > 0 && btns [0] != null) {
				btns [0].GetComponent<Image> ().color = new Color32 (47, 179, 255, 255);
				btns [0].Select ();
			}
		}
	}

	void Start()
	{
		toggles = new List<GameObject>();

		SetUpButton ();
		version.GetComponent<Button>().onClick.AddListener(CheckClickTime);

		// BeforeOpenWindow switches off the CanvasGroup three levels above the button list, so
		// this path must match the prefab's hierarchy.
		buttonListGroup = buttonList.transform.parent.parent.parent.GetComponent<CanvasGroup>();
		buttonScroll = buttonListGroup.GetComponent<ScrollRect> ();
	}

	private void SetUpButton()
	{
		// The setting texts must exist before the buttons, because each CreatButton call reads its
		// slot from settingNameList. Each call's index argument must equal its position in this
		// sequence.
		RefreshButtonSettingText ();
		CreatButton<GameConfig.MotionCheck>("判断模式", settingNameList [0], new Mydl(this.ChangemotionCheck),0);
		CreatButton<GameConfig.ScreenMode>("显示模式", settingNameList[1], new Mydl(this.ChangeScreenMode),1);
		CreatButton<GameConfig.TipMode>("动作提示模式", settingNameList[2], new Mydl(this.ChangetipMode),2);
		// Calls passing false build buttons that are hidden by alpha and not interactable: slots
		// 3, 7, 11 and 12 to 17.
		CreatButton<GameConfig.TurnONOff>("键盘模式", settingNameList [3], new Mydl (this.ChangeOpenClose),3,false);
		CreatButton<GameConfig.TurnONOff>("背景音乐", settingNameList[4], new Mydl(this.ChangeOpenClose),4);
		CreatButton<GameConfig.TurnONOff>("特效音", settingNameList [5], new Mydl (this.ChangeOpenClose),5);
		CreatButton<GameConfig.TurnONOff>("旁白解说", settingNameList[6], new Mydl(this.ChangeOpenClose),6);
		CreatButton<GameConfig.TurnONOff>("片头", settingNameList[7], new Mydl(this.ChangeOpenClose),7,false);
		CreatButton<GameConfig.TurnONOff>("摄像头选择", settingNameList[8], new Mydl(this.ChangeCamera),8);
		CreatButton<GameConfig.Camerasize>("分辨率选择", settingNameList[9], new Mydl(this.ChangeOpenClose),9);
		CreatButton<GameConfig.TurnONOff>("上传照片", settingNameList[10], new Mydl(this.ChangeOpenClose),10);
		CreatButton<GameConfig.GifPhoto>("视频和照片", settingNameList [11], new Mydl (this.ChangeOpenClose),11,false);
		CreatButton<GameConfig.TurnONOff>("课程本地存档", settingNameList [12], new Mydl (this.ChangeOpenClose),12,false);
		CreatButton<GameConfig.TurnONOff>("视频功能打开", settingNameList[13], new Mydl(this.ChangeOpenClose),13,false);
		CreatButton<GameConfig.TurnONOff>("产生新用户", settingNameList[14], new Mydl(this.ChangeOpenClose),14,false);
		CreatButton<GameConfig.TurnONOff>("自动登录", settingNameList [15], new Mydl (this.ChangeOpenClose),15, false);
		CreatButton<GameConfig.TurnONOff>("显示Shake方块", settingNameList[16], new Mydl(this.ChangeOpenClose),16, false);
		CreatButton<GameConfig.TurnONOff>("显示FPS", settingNameList[17], new Mydl(this.ChangeOpenClose),17, false);

		// Hidden buttons stay active and are only transparent, so they are collected here too, in
		// sibling order, which matches the creation order above.
		btns = buttonList.GetComponentsInChildren<Button>();

		// The first option takes the selection whatever the keyboard mode (off at each start), so the remote's keys reach
		// the options: selected only in keyboard mode, the dialog opened with nothing selected.
		btns[0].Select ();
		if (GameConfig.enableKeboard) {
			topLeftPos = btns [0].transform.position;
		}

		// Texts are written before the links are built. SetButtonNav reads each button's alpha, so
		// hidden buttons get no links.
		DoRefresh ();
		SetButtonNav ();
	}

	/// <summary>
	/// Links the buttons as a grid four wide by index arithmetic: left and right stay inside a row,
	/// and up and down move by four. With the default hidden set, btns[2] gets left to 1 and down
	/// to 6 but no right link, because btns[3] has alpha 0.
	/// </summary>
	private void SetButtonNav()
	{
		for (int i = 0; i < btns.Length; i++) {
			// Each button starts with no targets, so an absent or hidden neighbour leaves no link.
			Navigation nav = new Navigation ();
			nav.mode = Navigation.Mode.Explicit;
			if (i % 4 != 0 && btns [i - 1].GetComponent<CanvasGroup> ().alpha > 0) {
				nav.selectOnLeft = btns [i - 1];
			}
			if (i % 4 != 3 && i + 1 < btns.Length && btns [i + 1].GetComponent<CanvasGroup> ().alpha > 0) {
				nav.selectOnRight = btns [i + 1];
			}
			if (i - 4 >= 0 && btns [i - 4].GetComponent<CanvasGroup> ().alpha > 0) {
				nav.selectOnUp = btns [i - 4];
			}
			if (i + 4 < btns.Length && btns.Length > i + 3 && btns [i + 4].GetComponent<CanvasGroup> ().alpha > 0) {
				nav.selectOnDown = btns [i + 4];
			}
			// A button that is not fully shown is left with no links at all, even if its
			// neighbours are visible.
			if (btns [i].GetComponent<CanvasGroup> ().alpha < 1.0f) {
				nav = new Navigation ();
				nav.mode = Navigation.Mode.Explicit;
			}
			btns [i].navigation = nav;
		}
	}

	#warning 动态创建 Button
	/// <summary>
	/// Builds one option button under buttonList and wires its click to the popup for its slot. i
	/// and mydl are captured per call, so every button opens its own slot. The prefab must carry an
	/// EventTrigger and a CanvasGroup, and children named NameText and SettingText.
	/// </summary>
	private void CreatButton<T>(string btnName, string btnSText, Mydl mydl,int i=0,bool show=true)
	{
		GameObject btnGo = GameObject.Instantiate (buttonPrefab);
		btnGo.transform.SetParent (buttonList.transform);
		// SetParent keeps world scale by default, so the local scale is reset to one under the
		// list.
		btnGo.transform.localScale = new Vector3 (1, 1, 1);
		btnGo.transform.Find ("NameText").GetComponent<Text> ().text = btnName;
		btnGo.transform.Find ("SettingText").GetComponent<Text> ().text = btnSText;
		AddEventTrigger(btnGo, EventTriggerType.Select, SetSelectButton);
		if(!show){
			btnGo.GetComponent<CanvasGroup> ().alpha = 0;
			btnGo.GetComponent<Button> ().interactable = false;
		}
		// The camera option lists devices by name, so it uses the string overload instead of the
		// enum-index one.
		if (btnName == "摄像头选择") {
			btnGo.GetComponent<Button> ().onClick.AddListener (delegate(){
				this.SetUpWindow<T>(btnName, mydl," ");
			});
		} else {
			btnGo.GetComponent<Button> ().onClick.AddListener (delegate(){
				this.SetUpWindow<T>(btnName, mydl, i);
			});
		}
	}
	#warning UI Select 状态和 Button 功能的分离
	/// <summary>
	/// Fired through the EventTrigger added in CreatButton whenever a button becomes selected.
	/// </summary>
	private void SetSelectButton(BaseEventData arg0)
	{
		tempSelectButton = arg0.selectedObject.GetComponent<Button> ();
	}
	#warning UI Name 和 Describe 的管理
	/// <summary>
	/// Switching off the list's CanvasGroup stops raycasts and interaction with the buttons behind
	/// the popup while it is open.
	/// </summary>
	private void BeforeOpenWindow()
	{
		ToggleUI.SetActive (true);
		isOptionWindow = true;
		buttonListGroup.blocksRaycasts = false;
		buttonListGroup.interactable = false;
	}
	/// <summary>
	/// Destroys the toggles, restores the button list and gives selection back to the button that
	/// opened the popup.
	/// </summary>
	private void AfterCloseWindow()
	{
		DestroyWindow();
		ToggleUI.SetActive (false);
		isOptionWindow = false;
		buttonListGroup.blocksRaycasts = true;
		buttonListGroup.interactable = true;
		tempSelectButton.Select ();
	}
	#warning Button 触发的事件用来管理
	/// <summary>
	/// Appends a callback for one event type. The trigger is fetched rather than added, so the
	/// object must already have an EventTrigger, and calling twice adds two entries.
	/// </summary>
	public void AddEventTrigger(GameObject insObject,EventTriggerType eventType, UnityAction<BaseEventData> myFunction)
	{
		EventTrigger trigger = insObject.GetComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = eventType;
		entry.callback.AddListener(myFunction);
		trigger.triggers.Add(entry);
	}
	#warning 动态创建选项框
	/// <summary>
	/// Builds one toggle for each value of enum T, which must have int as its underlying type
	/// because the values are unboxed to int. The toggle whose value equals
	/// settingIndexValueList[index] is turned on before its listener is attached, so preselecting
	/// it does not fire the handler and close the popup.
	/// </summary>
	private void SetUpWindow<T>(string titleText,Mydl mydl,int index)
	{
		BeforeOpenWindow ();
		ToggleUI.SetActive (true);
		TitleText.text = titleText;
		foreach (int t in Enum.GetValues(typeof(T))) {
			GameObject toggleGO;
			//栏宽
			toggleGO = GameObject.Instantiate(TogglePrefab) as GameObject;
			// Each toggle adds 110 to the window height. The background grows only while it is
			// under 500, so from zero it goes 110, 220, 330, 440 and stops at 550.
			ToggleWindow.GetComponent<RectTransform> ().sizeDelta += new Vector2 (0, 110);
			toggleGO.transform.parent = ToggleWindow.transform;
			toggleGO.transform.localScale = new Vector3 (1, 1, 1);
			// The name holds the enum value as decimal text, and the change handlers parse it back
			// with int.Parse.
			toggleGO.name = t.ToString();
			toggleGO.GetComponent<Toggle> ().group = ToggleWindow.GetComponent<ToggleGroup> ();
			if (toggleBG.GetComponent<RectTransform> ().sizeDelta.y < 500) {
				toggleBG.GetComponent<RectTransform> ().sizeDelta += new Vector2 (0, 110);
			}
			Toggle tog = toggleGO.GetComponent<Toggle> ();
			if (settingIndexValueList [index] == t) {
				tog.isOn = true;
				tog.Select ();
			}
			// The toggles share a ToggleGroup, so choosing one also sends false to the one
			// switched off; the handlers act only on true.
			toggleGO.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool arg0) {
				mydl.Invoke(toggleGO, arg0, index);
			});
			toggles.Add(toggleGO);

		}
		// A second pass over the same values sets the labels in the order the toggles were added,
		// and the modulo returns i to 0 after the last one.
		int i = 0;
		foreach (object en in Enum.GetValues(typeof(T))) {
			toggles[i].GetComponentInChildren<Text> ().text =  description<T>((T)en);
			i = (i + 1) % Enum.GetValues(typeof(T)).Length;
		}
		// Emptying the list makes the next popup start its labels at index 0.
		toggles.Clear ();
	}
	#warning 另外一种选项窗口的模式和一些 Button 的特殊处理（是否可交互，animation播放与否）
	/// <summary>
	/// Builds the camera popup from getDeviceList and uses each device name as both toggle name and
	/// label; the string argument only picks this overload. The toggle matching the shown camera
	/// name is turned on before its listener exists. With an empty name, every toggle is turned on
	/// in turn and the group keeps one on. Index 8 is passed to the handler as the camera slot.
	/// </summary>
	private void SetUpWindow<T>(string titleText , Mydl mydl,string x)
	{
		BeforeOpenWindow ();
		TitleText.text = titleText;
		foreach (string t in getDeviceList()) {
			GameObject toggleGO;
			//栏宽
			toggleGO = GameObject.Instantiate(TogglePrefab) as GameObject;
			ToggleWindow.GetComponent<RectTransform> ().sizeDelta += new Vector2 (0, 110);
			toggleGO.transform.parent = ToggleWindow.transform;
			toggleGO.transform.localScale = new Vector3 (1, 1, 1);
			toggleGO.name = t.ToString();
			toggleGO.GetComponent<Toggle> ().group = ToggleWindow.GetComponent<ToggleGroup> ();
			if (toggleBG.GetComponent<RectTransform> ().sizeDelta.y < 500) {
				toggleBG.GetComponent<RectTransform> ().sizeDelta += new Vector2 (0, 110);
			}
			toggleGO.GetComponentInChildren<Text> ().text = t;
			Toggle tog = toggleGO.GetComponent<Toggle> ();
			if (settingNameList[8] == t || string.IsNullOrEmpty(settingNameList[8])) {
				tog.isOn = true;
				tog.Select ();
			}
			toggleGO.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool arg0) {
				mydl.Invoke(toggleGO, arg0, 8);
			});
		}
	}

	#warning 类似于字典表的管理
	/// <summary>
	/// Finds the enum member named by the value's ToString and returns its DescriptionAttribute
	/// text, falling back to that name. For an int cast to a value with no named member, ToString
	/// gives a number, GetMember finds nothing, and that number is returned.
	/// </summary>
	public static string description<T>(T en)
	{
		Type type = en.GetType ();
		MemberInfo[] memInfo = type.GetMember (en.ToString ());
		if (memInfo != null && memInfo.Length > 0)
		{
			object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
			if (attrs != null && attrs.Length > 0)
			{
				return ((DescriptionAttribute)attrs[0]).Description;
			}
		}
		return en.ToString ();
	}

	/// <summary>
	/// Like the other enum handlers, it reads the chosen value from the toggle's name; i is not
	/// needed because the target field is fixed.
	/// </summary>
	public void ChangemotionCheck(GameObject g,bool isselected,int i)
	{
		if (isselected) {
			GameConfig.motionCheck = (GameConfig.MotionCheck)int.Parse (g.name);
			CloseWindow (g);
		}
	}
	public void ChangetipMode(GameObject g,bool isselected,int i)
	{
		if (isselected) {
			GameConfig.tipMode = (GameConfig.TipMode)int.Parse(g.name);
			CloseWindow (g);
		}
	}

	public void ChangeScreenMode(GameObject g,bool isselected,int i)
	{
		if (isselected) {
			GameConfig.screenMode = (GameConfig.ScreenMode)int.Parse(g.name);
			CloseWindow (g);
		}
	}

	/// <summary>
	/// The device name itself is stored, including the fallback entry when no camera was found.
	/// </summary>
	public void ChangeCamera(GameObject g,bool isselected,int i)
	{
		if (isselected) {
			GameConfig.defaultCamera = g.name;
			CloseWindow (g);
		}
	}

	/// <summary>
	/// Serves the on/off slots and also the Camerasize and GifPhoto slots, since each of them
	/// stores an int in settingValues.
	/// </summary>
	private void ChangeOpenClose(GameObject g,bool isselected,int i)
	{
		if (isselected) {
			// The slots are taken from GameConfig first (the loaded settings and the enum choices
			// change only GameConfig), then the toggle name's int value is written into slot i and
			// every slot is copied back into GameConfig.
			this.GetOptionValue ();
			settingValues [i] = int.Parse (g.name);
			SetOptionValue ();
			CloseWindow (g);
		}
	}

	/// <summary>
	/// Texts are rebuilt from GameConfig, DoRefresh copies them to the buttons, and then the popup
	/// is torn down.
	/// </summary>
	private void CloseWindow(GameObject g)
	{
		RefreshButtonSettingText ();
		DoRefresh();
		AfterCloseWindow ();
	}

	/// <summary>
	/// Copies the slots back into GameConfig; a bool slot is true only when it is exactly 1. Slot 8
	/// is left out because ChangeCamera writes the camera name directly.
	/// </summary>
	private void SetOptionValue()
	{
		GameConfig.motionCheck = (GameConfig.MotionCheck)settingValues [0];
		GameConfig.screenMode = (GameConfig.ScreenMode)settingValues [1];
		GameConfig.tipMode = (GameConfig.TipMode)settingValues [2];
		GameConfig.enableKeboard = settingValues [3] == 1 ? true : false;
		GameConfig.enableBGM = settingValues [4] == 1 ? true : false;
		GameConfig.enableSE = settingValues [5] == 1 ? true : false;
		GameConfig.enableVoice = settingValues [6] == 1 ? true : false;
		GameConfig.enablePreVoice = settingValues [7] == 1 ? true : false;
		GameConfig.camerasize = settingValues [9];
		GameConfig.enableUpload = settingValues [10] == 1 ? true : false;
		GameConfig.usegif = settingValues [11] == 1 ? true : false;
		GameConfig.enableSaveLesson = settingValues [12] == 1 ? true : false;
		GameConfig.enableUseGif = settingValues [13] == 1 ? true : false;
		GameConfig.enableCreateNewUser = settingValues [14] == 1 ? true : false;
		GameConfig.enableAutoLogin = settingValues [15] == 1 ? true : false;
		GameConfig.enableHighShowBox = settingValues [16] == 1 ? true : false;
		GameConfig.enableShowFps = settingValues [17] == 1 ? true : false;
	}

	/// <summary>
	/// Reverse of SetOptionValue for the same slots, turning bools into 1 or 0.
	/// </summary>
	public void GetOptionValue()
	{
		settingValues[0] = (int)GameConfig.motionCheck;
		settingValues[1] = (int)GameConfig.screenMode;
		settingValues[2] = (int)GameConfig.tipMode;
		settingValues [3] = GameConfig.enableKeboard ? 1 : 0;
		settingValues[4] = GameConfig.enableBGM ? 1 : 0;
		settingValues [5] = GameConfig.enableSE ? 1 : 0;
		settingValues[6] = GameConfig.enableVoice ? 1 : 0;
		settingValues[7] = GameConfig.enablePreVoice ? 1 : 0;
		settingValues[9] = GameConfig.camerasize;
		settingValues [10] = GameConfig.enableUpload ? 1 : 0;
		settingValues [11] = GameConfig.usegif ? 1 : 0;
		settingValues [12] = GameConfig.enableSaveLesson ? 1 : 0;
		settingValues[13] = GameConfig.enableUseGif ? 1 : 0;
		settingValues[14] = GameConfig.enableCreateNewUser ? 1 : 0;
		settingValues[15] = GameConfig.enableAutoLogin ? 1 : 0;
		settingValues[16] = GameConfig.enableHighShowBox ? 1 : 0;
		settingValues [17] = GameConfig.enableShowFps ? 1 : 0;
	}

	/// <summary>
	/// Handler signature for popup toggles: the toggle object, its new isOn state and the button
	/// slot it belongs to.
	/// </summary>
	private delegate void Mydl(GameObject o, bool b, int i);

	/// <summary>
	/// Destruction waits until the frame ends, but the heights are reset at once, so the next popup
	/// grows again from zero.
	/// </summary>
	private void DestroyWindow()
	{
		Toggle[] toggles = ToggleWindow.GetComponentsInChildren<Toggle> ();
		foreach (Toggle t in toggles) {
			GameObject.Destroy (t.gameObject);
		}
		//标题栏锁定
		toggleBG.GetComponent<RectTransform> ().sizeDelta = new Vector2 (toggleBG.GetComponent<RectTransform> ().sizeDelta.x, 0);
		ToggleWindow.GetComponent<RectTransform> ().sizeDelta = new Vector2 (ToggleWindow.GetComponent<RectTransform> ().sizeDelta.x, 0);
	}

	/// <summary>
	/// Rebuilds two lists indexed by button slot from GameConfig: the text shown on each button and
	/// the value used to preselect a toggle. The entry order must match the CreatButton order. Slot
	/// 8 of the value list is not read, because the camera popup matches by name.
	/// </summary>
	private void RefreshButtonSettingText()
	{
		settingNameList = new List<string>{
			description<GameConfig.MotionCheck> (GameConfig.motionCheck)
			,description<GameConfig.ScreenMode>(GameConfig.screenMode)
			,description<GameConfig.TipMode>(GameConfig.tipMode)
			,OpenClose(GameConfig.enableKeboard)
			,OpenClose(GameConfig.enableBGM)
			,OpenClose(GameConfig.enableSE)
			,OpenClose(GameConfig.enableVoice)
			,OpenClose(GameConfig.enablePreVoice)
			,GameConfig.defaultCamera
			,description<GameConfig.Camerasize>((GameConfig.Camerasize)GameConfig.camerasize)
			,OpenClose(GameConfig.enableUpload)
			,description<GameConfig.GifPhoto>((GameConfig.GifPhoto)(GameConfig.usegif?1:0))
			,OpenClose(GameConfig.enableSaveLesson)
			,OpenClose(GameConfig.enableUseGif)
			,OpenClose(GameConfig.enableCreateNewUser)
			,OpenClose(GameConfig.enableAutoLogin)
			,OpenClose(GameConfig.enableHighShowBox)
			,OpenClose(GameConfig.enableShowFps)
		};
		settingIndexValueList = new List<int>{
			(int)GameConfig.motionCheck,
			(int)GameConfig.screenMode
			, (int)GameConfig.tipMode
			,GameConfig.enableKeboard?1:0
			,GameConfig.enableBGM?1:0
			,GameConfig.enableSE?1:0
			,GameConfig.enableVoice?1:0
			,GameConfig.enablePreVoice?1:0
			,1
			,GameConfig.camerasize
			,GameConfig.enableUpload?1:0
			,GameConfig.usegif?1:0
			,GameConfig.enableSaveLesson?1:0
			,GameConfig.enableUseGif?1: 0
			,GameConfig.enableCreateNewUser?1: 0
			,GameConfig.enableAutoLogin?1: 0
			,GameConfig.enableHighShowBox?1 : 0
			,GameConfig.enableShowFps?1 : 0
		};
	}

	/// <summary>
	/// Writes each button's text from settingNameList by index, so the list needs at least as many
	/// entries as there are buttons.
	/// </summary>
	private void DoRefresh()
	{
		for (int i = 0; i < btns.Length; i++) { 
			btns [i].transform.Find ("SettingText").GetComponent<Text> ().text = settingNameList[i];
		}
		//相机栏自适应
		btns[8].transform.Find("SettingText").GetComponent<Text>().resizeTextForBestFit = true;
	}

	/// <summary>
	/// Turns a bool into the on or off label shown on the buttons.
	/// </summary>
	private string OpenClose(bool i)
	{
		return i ? "打开" : "关闭";
	}

	#warning [ Popup Mark ]
	/// <summary>
	/// Shows the dialog, enables the colliders under every object tagged NGUIBlock and pushes the
	/// NGUI panel onto UICamera's selection stack. Hide undoes each of these steps, so the two
	/// calls must come in pairs.
	/// </summary>
	public void Show()
	{
		base.transform.gameObject.SetActive (true);
		setup ();
		//NGUI 界面的处理
		NGUIBlock = GameObject.FindGameObjectsWithTag ("NGUIBlock");
		this.ChangeBlock (true);


		GameObject lobby = GameObject.Find ("lobbyLandScape");
		// The prefab can't hold the lobby's panel, so the dialog takes the lobby's one; in a game,
		// where there is no lobby, the dialog is its own.
		if (NGUIPanel == null) {
			NGUIPanel = lobby ? lobby.GetComponent<LobbyUI> ().NGUIPanel : gameObject;
		}
		// The push makes this panel the current dialog, which Update checks before reacting to
		// Escape or H.
		UICamera.PushSelection (NGUIPanel);
		NGUIPanel.SetActive (true);
	}

	/// <summary>
	/// NGUIBlock stays null until the first Show, so a call before then does nothing. Each tagged
	/// object needs a BoxCollider in its children.
	/// </summary>
	private void ChangeBlock(bool isEnable)
	{
		if (NGUIBlock == null) {
			return;
		}
		foreach (GameObject bg in this.NGUIBlock) {
			bg.GetComponentInChildren<BoxCollider> ().enabled = isEnable;
		}
	}

	public void openpage(GameObject g)
	{
		g.SetActive (true);
	}
	public void closepage(GameObject g)
	{
		g.SetActive (false);
	}

	/// <summary>
	/// onApply runs once and is then cleared, so a callback set for one showing does not fire on
	/// the next.
	/// </summary>
	public void Hide()
	{
		base.transform.gameObject.SetActive(false);
		if (onApply != null) {
			this.onApply.Invoke ();
		}
		this.onApply = null;
		UICamera.PopSelection ();
		NGUIPanel.SetActive (false);
		//NGUI 界面的处理
		this.ChangeBlock (false);
		btns [1].Select ();
	}

	/// <summary>
	/// Hides the dialog without the NGUI pop or the onApply call that Hide performs.
	/// </summary>
	public void Init()
	{
		base.transform.gameObject.SetActive(false);
	}
	#warning Apply 和 Exit Button (写在 inspector 里)
	public void Apply()
	{
		doExit ();
	}

	/// <summary>
	/// Saving comes after Hide, so anything onApply writes to GameConfig is saved too. The hidden
	/// buttons are hidden again and both counters are reset, so a new reveal needs seven more
	/// clicks or presses.
	/// </summary>
	private void doExit()
	{
		this.Hide();
		GameConfig.Save ();
		HideScreatButton ();
		clickTime = 0;
		keyboardClikTime = 0;
	}

	void Update()
	{
		// Escape first closes an open popup; otherwise Apply runs 0.1 seconds later through Invoke
		// by name, so renaming Apply breaks this path.
		if (Input.GetKeyDown (KeyCode.Escape) && UICamera.IsCurrentDialog (NGUIPanel)) {
			if (isOptionWindow) {
				AfterCloseWindow ();
			} else
			{
				this.Invoke ("Apply", 0.1f);
			}
		}

		//"ｈ"键
		if (Input.GetKeyDown (KeyCode.H)) {
			if (!UICamera.IsCurrentDialog (NGUIPanel)) {
				return;
			}
			// The count keeps rising past seven, so every further press reveals the buttons again.
			keyboardClikTime++;
			if (keyboardClikTime >= 7) {
				this.ShowScreatButton ();
			}
		}
	}

	/// <summary>
	/// Listener on the version label; it counts clicks toward the same reveal as seven H presses.
	/// </summary>
	private void CheckClickTime()
	{
		clickTime++;
		if (clickTime >= 7)
		{
			this.ShowScreatButton ();
		}
	}

	/// <summary>
	/// Reveals buttons 12 to 17 and the keyboard-mode button, while slots 7 and 11 stay hidden. The
	/// links are rebuilt because SetButtonNav reads alpha.
	/// </summary>
	private void ShowScreatButton()
	{
		for (int j = 0; j < 6; j++) {
			btns [j + 12].GetComponent<CanvasGroup> ().alpha = 1;
			btns [j + 12].GetComponent<Button> ().interactable = true;
		}
		//键盘模式单独设定
		btns [3].GetComponent<CanvasGroup> ().alpha = 1;
		btns [3].GetComponent<Button> ().interactable = true;
		this.SetButtonNav ();
	}

	/// <summary>
	/// Hides the same seven buttons that ShowScreatButton reveals.
	/// </summary>
	private void HideScreatButton()
	{
		for (int j = 0; j < 6; j++) {
			btns [j + 12].GetComponent<CanvasGroup> ().alpha = 0;
			btns [j + 12].GetComponent<Button> ().interactable = false;
		}
		btns [3].GetComponent<CanvasGroup> ().alpha = 0;
		btns [3].GetComponent<Button> ().interactable = false;
	}

	/// <summary>
	/// Reads names from WebCamTexture.devices for as many entries as NativeCamera reports, so both
	/// must agree on the count. With no cameras it returns one fallback entry, so the result is
	/// never empty.
	/// </summary>
	public static string[] getDeviceList()
	{
		List<string> nameList = new List<string>();
		int deviceCount = NativeCamera.getCameraCount ();
		string cam = string.Empty;
		for(var i = 0; i < deviceCount; i++)
		{
			cam = WebCamTexture.devices[i].name;
			nameList.Add (cam);
		}

		if (nameList.Count == 0) {
			nameList.Add ("无");
		}
		return nameList.ToArray();
	}

	/// <summary>
	/// Returns the position of the first device, among those NativeCamera counts, whose name equals
	/// cam, or -1 if none matches.
	/// </summary>
	public static int getDeviceIndex(string cam)
	{
		int deviceCount = NativeCamera.getCameraCount ();
		string c = string.Empty;

		for(var i = 0; i < deviceCount; i++)
		{
			c = WebCamTexture.devices[i].name;
			if (c==cam) {
				return i;
			}
		}
		return -1;
	}
}
