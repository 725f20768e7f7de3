/*
 * Drives a test UI for the shared camera held by TortaLinManager. It lists the capture devices,
 * switches the camera on or off, and switches between its native and C# implementations. Each
 * frame it tints one border and label per shake area. Opening the camera schedules IsOpenOk after
 * ten seconds, which asks whether opening worked. OpenOk or OpenFail then shows or hides the
 * download button, and DoDownload opens downloadUrl. Update also counts frames and shows an FPS
 * figure about once per second.
 */
using UnityEngine;


public class test : MonoBehaviour
{
		public UITexture webcam;

		public Texture2D tex;

		public UILabel toggleCameraLabel;

    	public UISprite[] shakeBorder;

    	public UILabel[] shakeLabel;
        
    	public Color shakeAreaColor;

    	/// <summary>
    	/// Taken from TortaLinManager in Start, so every handler here relies on Start having run
    	/// first.
    	/// </summary>
    	private TortaLinCamera webCamera;

    	public UILabel deviceInfo;

    	public GameObject toggleBtn;

    	public GameObject enterDlg;

    	public GameObject isOkDlg;

    	public GameObject download;

    	public string downloadUrl;

    	public UILabel toggleNativeLabel;

    	public UILabel fps;

    	private int _fps;

    	private float time;

    	// Use this for initialization
    	void Start ()
    	{
			webCamera =  TortaLinManager.instance.webCamera;
			toggleNativeLabel.text = webCamera.useNativeImplement ? "当前为原生实现" : "当前为C#实现";
    		string content = "Cameras:" + webCamera.count + "\n";

    		for (int i = 0; i < webCamera.count; i++) {
    			content += WebCamTexture.devices [i].name + ", " + WebCamTexture.devices [i].isFrontFacing + "\n";
    		}

    		deviceInfo.text = content;
    	}

    	public void toggleCamera ()
    	{
    		download.SetActive(false);

    		//close web camera.
    		if (webCamera.currentState == TortaLinCamera.State.NC_OPEN)
    		{
    			webCamera.currentState = TortaLinCamera.State.NC_CLOSE;
    			webcam.mainTexture = tex;
    			toggleCameraLabel.text = "打开摄像头";
    			toggleNativeLabel.text = webCamera.useNativeImplement ? "当前为原生实现" : "当前为C#实现";
    			CancelInvoke();
    		}
    		//open web camera.
    		else
    		{
    			TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_OPEN;

    			webcam.mainTexture = TortaLinManager.instance.webCamera.cameraTexture;
    			toggleCameraLabel.text = "关闭摄像头";
    			toggleNativeLabel.text = webCamera.useNativeImplement ? "当前为原生实现" : "当前为C#实现";
    			// CancelInvoke drops any pending IsOpenOk, so reopening restarts the ten-second
    			// check instead of stacking a second one.
    			CancelInvoke();
    			Invoke("IsOpenOk",10.0f);
    		}
    	}

    	public void GoTest()
    	{
    		enterDlg.SetActive(false);
    		toggleBtn.SetActive (true);
    	}

    	public void IsOpenOk()
    	{
    		isOkDlg.SetActive(true);
    		toggleBtn.SetActive (false);
    	}

    	public void OpenOk()
    	{
    		isOkDlg.SetActive(false);
    		download.SetActive(true);
    		toggleBtn.SetActive (true);
    	}

    	public void OpenFail()
    	{
    		isOkDlg.SetActive(false);
    		download.SetActive(false);
    		toggleBtn.SetActive (true);
    	}
    	
    	public void DoDownload()
    	{
    		print (downloadUrl);
    		Application.OpenURL(downloadUrl);
    	}

    	public void toggleNative()
    	{
			webCamera.useNativeImplement = !webCamera.useNativeImplement;
			webcam.mainTexture = TortaLinManager.instance.webCamera.cameraTexture;
			toggleNativeLabel.text = webCamera.useNativeImplement ? "当前为原生实现" : "当前为C#实现";
    	}
    
    	// Update is called once per frame
    	void Update ()
    	{
    		if(webCamera.currentState == TortaLinCamera.State.NC_OPEN){
	    		// i pairs each shake area with the border and label at the same index in
	    		// shakeBorder and shakeLabel.
	    		int i = 0;
	    		foreach(TortaLinCamera.ShakeArea area in webCamera.shakeAreas)
	    		{
		    			Color c = shakeAreaColor;
		    			// shake is read as a 0 to 100 scale: at 50 the border sits halfway between
		    			// white and shakeAreaColor. Color.Lerp clamps, so any value above 100
		    			// gives the full color.
		    			float percent = area.shake / 100f;
		    			c = Color.Lerp(Color.white,c,percent);
		    			shakeBorder[i].color = c;
		    			shakeLabel[i].text = area.shake.ToString();
                        i++;
	    		}
    		}

    		// time counts down by smoothed frame time. Once it drops below zero, the frames
    		// counted since the last reset are shown and a one-second window starts again. Because
    		// time starts at 0, the first figure appears on the second frame and shows 1.
    		if (time < 0) {
    			fps.text = "FPS:" + _fps.ToString();
    			_fps = 0;
    			time = 1;
    		}

    		time -= Time.smoothDeltaTime;
    		_fps ++;

    		if (Input.GetKeyDown(KeyCode.Escape) ){
                Application.Quit();
    		}
    	}
}
