/*
 * Provides a single, scene-persistent modal dialog that shows a one-button notice, a yes/no
 * question or a paged message, and runs caller callbacks when it closes. Every Show method follows
 * the same order: push itself as the current UI selection, park the previously selected object,
 * collect and enable the blocker colliders, reset the panels, fill in text and callbacks, then
 * blur the main camera. OnOK, OnCancel, Escape and the countdown in Update all lead into Hide,
 * which undoes those steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBox : MonoBehaviour
{
	public delegate void ClickHandler();

	private static MessageBox _instance = null;
	/// <summary>
	/// Lazily instantiates the "MessageBox" prefab from Resources and keeps it across scene loads;
	/// OnDestroy clears the field so a destroyed box is recreated on the next access.
	/// </summary>
	public static MessageBox instance {
		get {
			if (!_instance) {
				GameObject g = Resources.Load("MessageBox") as GameObject;
				g = Instantiate (g) as GameObject;
				_instance = g.GetComponent<MessageBox> ();
				g.SetActive (true);
				DontDestroyOnLoad(g);
			}
			return _instance;
		}
	}

	private GameObject[] NGUIBlock;

	/// <summary>
	/// Collects every object tagged "NGUIBlock" and starts with their colliders off; the Show
	/// methods switch them on for as long as the box is visible.
	/// </summary>
	private void FindBlock(){
		NGUIBlock = GameObject.FindGameObjectsWithTag ("NGUIBlock");
		ChangeBlock (false);
	}

	void OnDisable(){
		DisableBlock ();
	}

	void DisableBlock(){
		ChangeBlock (false);
		NGUIBlock = null;
	}

	void ChangeBlock(bool isEnable){
		if (NGUIBlock == null) {
			return;
		}
		foreach (var item in NGUIBlock) {
			if (item) {
				item.GetComponentInChildren<BoxCollider> ().enabled = isEnable;
			}
		}
	}

	void OnDestroy(){
		_instance = null;
	}

	public GameObject root;

	ClickHandler onOK;
	ClickHandler onCancel;
	ClickHandler onNext;
	private bool nextPage;

	public Text message;
	public GameObject ok;
	public Text okMsg;

	public GameObject yesNo;
	public Text yesText, noText;
	public Button yesBtn;
	public GameObject NGUIPanel;
	public Button noBtn;

	private UICamera.ControlScheme cs;
	private bool isYesNo;

	public Text title;
	public bool escCancel = true;
	private string titleText = string.Empty;

	private float _waitSecond;
	private bool _autoHide;
	private string[] pages;
	private int page;

	void Update () {
		// Countdown for the paged boxes: while time remains, the confirm label shows the whole
		// seconds left, so a 5-second wait shows 4 after the first frame, and reaching zero
		// presses OK once.
		if (_waitSecond > 0) {
			_waitSecond -= Time.deltaTime;
			_autoHide = true;
			yesText.text = " 确认 （" + ((int)_waitSecond).ToString () + " S）";
		}
		if (_waitSecond <= 0 && _autoHide) {
			_autoHide = false;
			OnOK ();
		}

		// Escape acts only while this box is the current dialog: the yes/no layout cancels at
		// once, or with escCancel off closes after 0.1 s without the cancel callback, and the OK
		// layout confirms after 0.1 s.
		if (Input.GetKeyDown (KeyCode.Escape) && UICamera.IsCurrentDialog (gameObject)) {
			if (yesNo.activeInHierarchy) {
				if (escCancel) {
					OnCancel();
				} else {
					Invoke ("Hide", 0.1f);
				}
			}
			if (ok.activeInHierarchy) {
				Invoke("OnOK", 0.1f);
			}
		}
	}

	/// <summary>
	/// Also clears titleText and pages, so paging state from an earlier box never carries into the
	/// next one.
	/// </summary>
	private void disableAll()
	{
		title.text = string.Empty;
		titleText = string.Empty;
		pages = null;
		ok.SetActive (false);
		yesNo.SetActive (false);
	}

	public void SetTitle(string txt)
	{
		titleText = txt;
	}

	public bool IsShow()
	{
		return root.activeInHierarchy;
	}

	public void ShowOK(string msg, string okText, ClickHandler onOk)
	{
		message.alignment = TextAnchor.MiddleCenter;
		UICamera.PushSelection (gameObject);
		// A selected object whose parent is named "Table" is left alone; any other has its
		// collider turned off and is remembered in temp so Hide can restore it.
		if (UICamera.selectedObject && UICamera.selectedObject.transform.parent.name != "Table") {
			InActicveSelectObj();
		}
		FindBlock ();

		disableAll ();

		title.text = titleText;
		if (title.text.Length == 0) {
			title.text = "提示";
		}
		gameObject.SetActive(true);
		ok.SetActive (true);
		okMsg.text = okText;
		ChangeBlock (true);

		if (msg.Contains("@<<<")) {
			msg = msg.Replace("@<<<",string.Empty);
		}
		message.text = msg;
		onOK = onOk;
		ShowBlurningEffect ();

		if (GameConfig.enableKeboard) {
			ok.GetComponentInChildren<Button> ().Select ();
		}
	}

	public void ShowOkCancel(string msg, string ok, string cancel, ClickHandler onOk, ClickHandler onCancel = null)
	{
		message.alignment = TextAnchor.MiddleCenter;
		UICamera.PushSelection (gameObject);
		temp = null;
		if (UICamera.selectedObject && UICamera.selectedObject.transform.parent.name != "Table") {
			InActicveSelectObj();
		}

		disableAll ();
		FindBlock ();

		title.text = titleText;
		if (title.text.Length == 0) {
			title.text = "提示";
		}
		gameObject.SetActive (true);
		yesNo.SetActive (true);
		ChangeBlock (true);

		if (msg.Contains("@<<<")) {
			msg = msg.Replace("@<<<",string.Empty);
		}
		message.text = msg;
		yesText.text = ok;
		noText.text = cancel;
		onOK = onOk;
		this.onCancel = onCancel;
		isYesNo = true;
		ShowBlurningEffect ();
		if (GameConfig.enableKeboard) {
			yesBtn.Select();
		}
	}

	public void ShowNextOK(string[] msgs, ClickHandler next, float waitSecond)
	{
		_waitSecond = waitSecond;
		UICamera.PushSelection (gameObject);
		if (UICamera.selectedObject && UICamera.selectedObject.transform.parent.name != "Table") {
			InActicveSelectObj();
		}
		FindBlock ();

		disableAll ();

		title.text = titleText;
		if (title.text.Length == 0) {
			title.text = "提示";
		}
		gameObject.SetActive(true);
		ok.SetActive (true);
		ChangeBlock (true);

		for (int i = 0; i < msgs.Length; i++)
		{
			if (msgs[i].Contains("@<<<")) {
				// The marker is stripped in place, so the caller's array changes too.
				msgs[i] = msgs[i].Replace("@<<<",string.Empty);
			}
		}
		message.alignment = TextAnchor.UpperLeft;
		message.lineSpacing = 1.2f;
		// Worked example with three pages: msgs[0] shows with "下一页"; the first OK shows msgs[1]
		// and sets count to 2; the second shows msgs[2], relabels to "确认" and swaps onNext for
		// next; the third runs next and closes.
		int count = 1;
		if (msgs.Length == 1) {
			okMsg.text = "确认";
			message.text = msgs [0];
			onNext = next;
		} else if (msgs.Length > 1) {
			okMsg.text = "下一页";
			message.text = msgs [0];
			onNext = () => {
				if(msgs.Length == count+1)
				{
					okMsg.text = "确认";
					message.text = msgs [count];
					onNext = next;
					nextPage = true;
				}else if(msgs.Length > count+1)
				{
					okMsg.text = "下一页";
					message.text = msgs [count];
					count ++;
					nextPage = true;
				}
			};
		}
		ShowBlurningEffect ();

		if (GameConfig.enableKeboard) {
			ok.GetComponentInChildren<Button> ().Select ();
		}
	}

	public void ShowNextOKCancel(string[] msgs, MessageBox.ClickHandler next, MessageBox.ClickHandler onCancel , float waitSecond)
	{
		_waitSecond = waitSecond;
		UICamera.PushSelection (gameObject);
		if (UICamera.selectedObject && UICamera.selectedObject.transform.parent.name != "Table") {
			InActicveSelectObj();
		}
		FindBlock ();

		disableAll ();

		title.text = titleText;
		if (title.text.Length == 0) {
			title.text = "提示";
		}
		gameObject.SetActive(true);
		yesNo.SetActive (true);
		ChangeBlock (true);

		for (int i = 0; i < msgs.Length; i++)
		{
			if (msgs[i].Contains("@<<<")) {
				msgs[i] = msgs[i].Replace("@<<<",string.Empty);
			}
		}
		message.alignment = TextAnchor.UpperLeft;
		message.lineSpacing = 1.2f;
		int count = 1;
			// Paging here is driven by pages and page inside OnOK rather than by a closure; next
			// runs only after the last page is confirmed.
			yesText.text = msgs.Length > 1 ? "下一页" : "确认";
			message.text = msgs [0];
			onNext = next;
			pages = msgs;
			page = 0;

		noText.text = "取消";
		this.onCancel = onCancel;

		ShowBlurningEffect ();

		if (GameConfig.enableKeboard) {
			Debug.Log("Yes 被选中");
			yesBtn.Select();
		}
	}

	/// <summary>
	/// Stops the countdown, drops all callbacks, restores escCancel, pops the UI selection, turns
	/// off blur and blockers, and after 0.28 s re-enables the object parked by InActicveSelectObj.
	/// </summary>
	public void Hide()
	{
		_autoHide = false;
		_waitSecond = 0;
		disableAll ();
		gameObject.SetActive(false);
		onOK = null;
		onCancel = null;
		onNext = null;
		isYesNo = false;
		escCancel = true;
		UICamera.PopSelection ();
		if (Camera.main && Camera.main.gameObject.GetComponent<Blurning> ()) {
			Camera.main.gameObject.GetComponent<Blurning> ().enabled = false;
		}

		DisableBlock ();
		noBtn.Select ();
		Invoke ("ActicveSelectObj", 0.28f);
	}

	void InActicveSelectObj()
	{
		if (UICamera.selectedObject) {
			temp = UICamera.selectedObject;
			if (temp.GetComponent<BoxCollider> () && GameConfig.enableKeboard ) {
				temp.GetComponent<BoxCollider> ().enabled = false;
			}
		}
	}

	void ActicveSelectObj()
	{
		if (temp && temp.GetComponent<BoxCollider> () && GameConfig.enableKeboard) {
			temp.GetComponent<BoxCollider> ().enabled = true;
			UICamera.selectedObject = temp;
		}
	}

	GameObject temp = null;

	public void OnOK()
	{
		// Stopping the countdown first keeps Update from firing OnOK a second time.
		_autoHide = false;
		_waitSecond = 0;
		// Pages from ShowNextOKCancel advance first: with two pages, the first OK shows pages[1]
		// labelled "确认" and the second falls through to onNext.
		if (pages != null && ++page < pages.Length) {
			message.text = pages [page];
			yesText.text = page + 1 < pages.Length ? "下一页" : "确认";
			return;
		}
		if (onNext != null) {
			// nextPage is cleared before the callback, so only a callback that sets it, such as
			// the ShowNextOK page closure, keeps the box open.
			nextPage = false;
			onNext();
			if (!nextPage) {
				Hide ();
			}
		}else{
			if (onOK != null) {
				onOK ();
			}
			Hide();
		}
	}

	public void OnCancel()
	{
		if (onCancel != null) {
			onCancel ();
		}
		Hide ();
	}

	/// <summary>
	/// Enables the main camera's Blurning component, adding one on first use; Hide only disables
	/// it.
	/// </summary>
	void ShowBlurningEffect(){
		if (Camera.main) {
			if (Camera.main.gameObject.GetComponent<Blurning> ()) {
				Camera.main.gameObject.GetComponent<Blurning> ().enabled = true;
			} else {
				Camera.main.gameObject.AddComponent<Blurning> ();
			}
		}
	}
}
