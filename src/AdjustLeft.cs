/*
 * Runs the left-hand calibration step of a fitness game's logical flow. On entry it checks for a
 * webcam and a paid game. If either is missing it shows the purchase panel, whose events lead to
 * ReadytoStart or BackToLobby; otherwise it calls ReadytoStart directly. ReadytoStart sets up the
 * UI and a single shake area on TortaLinManager's webcam. Each OnUpdate then fills a ring while
 * that area shows enough motion, drains it after a short grace time, and calls GoNext when the
 * ring is full or TortaLinCamera.disable is set.
 */
using CYVATO;
using UnityEngine;
using UnityEngine.UI;

public class AdjustLeft : LogicalFlowAction {
    public GameObject circle;
    public GameObject mainUI;
    public GameObject CommonGUI;
    /// <summary>
    /// AdjustRight reads this flag when its step finishes, shows the top UI if it is true, and then
    /// resets it to false.
    /// </summary>
    public static bool useMainUIElementsInGame = false;
    public Image peopleAniLeftHand;
    public Image peopleAniRightHand;
    public GameObject levelup;
    public GameObject right;
    /// <summary>
    /// One-shot flag: ReadytoStart binds the camera texture to cameraTexture only when this is set,
    /// then clears it.
    /// </summary>
    public static bool useCameraTexture = false;
    public UITexture cameraTexture;
    public Image BackGroundImage;
    public Sprite[] bgImages;

    public PurchaseUI purchaseUI;
    bool noCam;
    bool Paid;
    public GameObject CircleParticle2;

    /// <summary>
    /// Region watched for motion; AdjustRight uses a region of the same size at x 410.
    /// </summary>
    public Rect leftShakeArea = new Rect(110, 125, 74, 74);
    /// <summary>
    /// The ring advances only while the area's shake is strictly above this threshold.
    /// </summary>
    public int shakeValue;
    public Image circleCircle;
    public Transform arrow;
    public float circleAmount = 0;
	/// <summary>
	/// Seconds of continuous motion needed to fill the ring from 0 to 1; draining runs at the same
	/// rate.
	/// </summary>
	public float fillTime = 2f;
	public float failTime = 0.2f;
	/// <summary>
	/// +1 fills and -1 drains; the value is kept between frames, so the last direction persists
	/// through the grace period.
	/// </summary>
	private float delta = 1;
	private float currFailTime = 0;
    

    public static bool disableMainUIElements = false;

    public override void OnEnter()
    {
        base.OnEnter();
        // check whether a webcam is present
		noCam = WebCamTexture.devices.Length == 0;
        Paid = BrarezaSetting._debugPaid || GameManager.IsGamePaid(Loading.loadGameCode);
        
        // In this case the calibration is started by the panel's OnStartGame event rather than at
        // the end of this method.
        if (noCam || !Paid)
        {
            purchaseUI.OnBackTolobby += BackToLobby;
            purchaseUI.OnStartGame += ReadytoStart;

            purchaseUI.gameObject.SetActive(true);
            purchaseUI.SetNoCameraPaidValue(noCam, Paid);
        }

        // Picks the background whose index matches the current game's position in gGameNameTbl, so
        // bgImages must cover that index. With no match the sprite is unchanged; with several
        // matches the last one wins.
        for (int i = 0; i < Loading.gGameNameTbl.Length; i++)
        {
            if (Loading.gGameNameTbl[i].gameName == Loading.gameName)
            {
                if (BackGroundImage)
                {
                    BackGroundImage.sprite = bgImages[i];
                }
            }
        }

        if (Paid && !noCam)
        {
            ReadytoStart();
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        // When leaving for a pause the hand images are left as they are; otherwise the hint
        // switches from the left hand to the right hand.
        if (FitnessGameLogical.instance.isDoPauseNow)
        {
            return;
        }
        peopleAniLeftHand.enabled = false;
        peopleAniRightHand.enabled = true;
    }

    public override void OnUpdate()
    {
        // On the purchase-panel path Escape returns to Main; otherwise it asks for a pause, which
        // FitnessGameLogical ignores until canPause is set.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (noCam || !Paid)
            {
                Loading.LoadLevel("Main");
            }
            else
            {
                FitnessGameLogical.instance.Pause();

            }
        }

		// The ring stays still until a shake area exists; ReadytoStart adds it.
		if(TortaLinManager.instance.webCamera.shakeAreas.Count == 0)return;
		// Example with failTime 0.2: after the shake drops to shakeValue or below, the ring keeps
		// filling for about 0.2 s and then drains. Any new strong shake resets the timer.
		if(TortaLinManager.instance.webCamera.shakeAreas[0].shake > shakeValue){
			delta = 1;
			currFailTime = failTime;
		}else if(currFailTime <= 0){
			delta = -1;
		}else{
			currFailTime -= Time.deltaTime;
		}

		// Example with fillTime 2 at 60 fps: each frame adds about 0.0167 * 0.5 ≈ 0.0083, so about
		// 120 frames of motion fill the ring.
		circleAmount += Time.deltaTime * (1f/fillTime) * delta;

        // TortaLinCamera.disable skips calibration without the finish effect. This check runs
        // before the clamp, so an overshoot past 1 still counts.
        if (circleAmount >= 1f || TortaLinCamera.disable)
        {
            if (circleAmount >= 1f)
            {
                // 另外加一个特效
                Transform effect = Instantiate(CircleParticle2).transform;
                // The effect joins the ring's UI parent, and its world position is copied from the
                // ring.
                effect.SetParent(circleCircle.transform.parent);
                effect.position = circleCircle.transform.position;
                effect.gameObject.SetActive(true);
            }
            GoNext();
        }
		circleAmount = Mathf.Clamp01 (circleAmount);
		circleCircle.fillAmount = circleAmount;
		
		// The arrow rides the ring's edge at radius 33.9 and moves clockwise. Fill 0 puts it at x
		// 0, y 33.9; fill 0.25 puts it at x 33.9, y 0. Its rotation of 180 - fill*360 turns it
		// along with the ring.
		float radius = 33.9f;
		float x = radius*Mathf.Sin(circleCircle.fillAmount*2*Mathf.PI);
		float y = radius*Mathf.Cos(circleCircle.fillAmount*2*Mathf.PI);
		arrow.localPosition = new Vector3(x,y,0);
		arrow.localEulerAngles = new Vector3(0,0,  180 - circleCircle.fillAmount*360);

    }

	void ReadytoStart(){
        Application.targetFrameRate = 60;
        
        // 重設比例
        if(purchaseUI.transform.parent.GetComponent<CanvasScaler>().matchWidthOrHeight == 0)
            purchaseUI.transform.parent.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;

        CameraPos();
        right.SetActive(false);
        circle.SetActive(true);
        mainUI.SetActive(true);
        levelup.SetActive(false);
        disableMainUIElements = false;
        TortaLinCamera camera = TortaLinManager.instance.webCamera;
        // Clearing first leaves exactly one area, index 0, which OnUpdate reads.
        camera.shakeAreas.Clear();
        camera.shakeAreas.Add(new TortaLinCamera.ShakeArea());
        camera.shakeAreas[0].position = leftShakeArea;
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debug.Log("useKinectAsWebCamera = " + camera.useKinectAsWebCamera);
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Only iOS players mirror the camera image.
            camera.isMirror = true;
        }

        camera.useFrontCamera = true;
        // 相機開啟
        camera.currentState = TortaLinCamera.State.NC_OPEN;
        // 嘗試去開啟 camera texture
        GameObject cameraObject = GameObject.Find("WebCamera");
        // The WebCamera object is optional; when it is present, its renderer is switched on and
        // shows the camera's material.
        if(cameraObject)
        {
            cameraObject.GetComponent<Renderer>().enabled = true;
            cameraObject.GetComponent<Renderer>().material = camera.cameraMaterial;
        }

        if (Loading.nextLevel == "Exercise")
        {
            GameObject ex = GameObject.Find("Exercise_UI");
            ex.GetComponent<GALNERIX.Exercise_Control>().initCam();
        }

        if (useCameraTexture)
        {
            cameraTexture.mainTexture = camera.cameraTexture;
            cameraTexture.enabled = true;
            useCameraTexture = false;
        }
        // The hint shows the left hand during this step.
        peopleAniLeftHand.enabled = true;
        peopleAniRightHand.enabled = false;
    }

    void BackToLobby()
    {
        purchaseUI.transform.parent.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
        Loading.LoadLevel("Main");
    }

    /// <summary>
    /// Places CommonGUI for each fitness game. equilibrium and energyflow rotate it 90 degrees
    /// about x, and sidewinder and hitcon raise it to y 20. Those cases change only one of rotation
    /// or position; any other name resets both.
    /// </summary>
    void CameraPos()
    {
        switch (Loading.fitnessGameName)
        {
            case "equilibrium":
                CommonGUI.transform.eulerAngles = new Vector3(90, 0, 0);
                break;
            case "sidewinder":   // 調整相機位置
                CommonGUI.transform.position = new Vector3(0, 20, 0);
                break;
            case "hitcon":   // 調整相機位置
                CommonGUI.transform.position = new Vector3(0, 20, 0);
                break;
            case "energyflow":   // 調整相機位置
                CommonGUI.transform.eulerAngles = new Vector3(90, 0, 0);
                break;
            default:
                CommonGUI.transform.eulerAngles = new Vector3(0, 0, 0);
                CommonGUI.transform.position = new Vector3(0, 0, 0);
                break;
        }
    }
}
