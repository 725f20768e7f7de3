/*
 * Runs a two-stage calibration driven by motion in a webcam shake area. While motion is seen, the
 * left ring fills; when motion stops, it drains. A full left ring spawns an effect, moves the area
 * to the right, and plays a transition animation. The right ring then works the same way, and
 * filling it finishes calibration by enabling the cameras, sending a fade event and starting
 * Exercise_Control. The ring fill is always derived as CircleAmount plus or minus elapsed time
 * times a rate, measured from CircleStarttime.
 */
using UnityEngine;
using GALNERIX;
using CYVATO;


public class kaishidingwei : MonoBehaviour {
	public enum UIState{none=0,adjustleft,adjustright,adjustchange};

	private UISprite people;
	private bool peopleFlag;
	private float peopleTime;

	private float CircleX;
	private float CircleY;
	private float CircleStarttime;
	private float CircleAmount;
	/// <summary>
	/// This is the fill rate per second while motion is seen; an empty ring fills in 1/0.75 ≈ 1.33
	/// s.
	/// </summary>
	private float CircleVelocity = 0.75f;
	/// <summary>
	/// This is the drain rate per second once motion stops; a full ring empties in 1/1.25 = 0.8 s.
	/// </summary>
	private float CircleVelocityBack = 1.25f;
	/// <summary>
	/// This is the radius on which the arrow travels around the ring, in local units.
	/// </summary>
	private float CircleR = 33.9f;
	/// <summary>
	/// This holds the last time motion was seen; there must be no motion for over 0.1 s before
	/// filling turns to draining.
	/// </summary>
	private float CircleChangeTime;
	/// <summary>
	/// Ring state: -1 idle and empty, 1 filling, 0 draining, 2 left ring complete, which the left
	/// and right handlers both ignore.
	/// </summary>
	private int circleflag = -1;
	public Transform Circle;
	private UISprite CircleCircle;
	private UISprite CircleCircleRight;
	private Animation CircleAnimation;
	private GameObject CircleParticle1;
	public Transform CircleParticle2;
	private Transform CircleArrow;
	private Transform CircleArrowRight;

	private int[] scoreLevel = new int[8];

	private Renderer CameraRenderer;
	public GameObject[] opencamera;
	public GameObject closecamera;
	
	private UIState uistate;
	


	public void ChangeUIState(UIState uu){
		if(uu == UIState.adjustleft){
			// The first entry is created only if none exists, so repeated calls reuse shake area
			// 0.
			if(TortaLinManager.instance.webCamera.shakeAreas.Count == 0){
				TortaLinCamera.ShakeArea mshake = new TortaLinCamera.ShakeArea();
				mshake.shakeThrottle = 3;
				TortaLinManager.instance.webCamera.shakeAreas.Insert(0,mshake);
			}
			// The same shake area 0 is moved between the left rect and the right rect for the two
			// stages.
			TortaLinManager.instance.webCamera.shakeAreas [0].position = new Rect (86,121,74,74);
			CircleAmount = 0f;
			CircleCircle.fillAmount = CircleAmount;
			CircleStarttime = Time.time;
			ArrawChangeOnleft();
			people.spriteName = "xu_ying1";
			people.enabled = true;
		}
		else if(uu == UIState.adjustchange){
			// circleflag stays 2 here, so the right handler makes no changes until adjustright
			// resets it.
			TortaLinManager.instance.webCamera.shakeAreas [0].position = new Rect (480,121,74,74);
			CircleCircleRight.fillAmount = 0f;
			ArrawChangeOnRight();
			CircleAnimation.Play("leftcircle");
			
		}
		else if(uu == UIState.adjustright){
			CircleAmount = 0f;
			CircleCircleRight.fillAmount = CircleAmount;
			CircleStarttime = Time.time;
			ArrawChangeOnRight();
			// The reset to -1 lets the right ring start idle after the left ring left the flag at
			// 2.
			circleflag = -1;
			people.spriteName = "xu_ying3";
		}
		
		uistate = uu;
		
	}

	/// <summary>
	/// When true, it opens the webcam and shows its texture on the WebCamera renderer, finding that
	/// renderer once; when false, it only sets the camera state to closed.
	/// </summary>
	private void CameraSwitch(bool type){
		if(type){
			if(CameraRenderer == null){
				CameraRenderer = GameObject.Find("WebCamera").GetComponent<Renderer>();
			}
			TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_OPEN;
			CameraRenderer.material.mainTexture = TortaLinManager.instance.webCamera.cameraTexture;
		}
		else{
			TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_CLOSE;
		}
	}

	//力度
	private void ArrawChangeOnleft(){
		// Fill 0 places the arrow at (0, R) with rotation 180, and fill 0.25 places it at (R, 0)
		// with rotation 90, so the arrow moves clockwise with the ring.
		CircleX = CircleR*Mathf.Sin(CircleCircle.fillAmount*2*Mathf.PI);
		CircleY = CircleR*Mathf.Cos(CircleCircle.fillAmount*2*Mathf.PI);
		CircleArrow.localPosition = new Vector3(CircleX,CircleY,0);
		CircleArrow.localEulerAngles = new Vector3(0,0,180-CircleCircle.fillAmount*360);
	}
	//速度
	private void ArrawChangeOnRight(){
		// The negated X mirrors the left arrow: fill 0.25 gives (-R, 0) and rotation 270, moving
		// counter-clockwise.
		CircleX = -CircleR*Mathf.Sin(CircleCircleRight.fillAmount*2*Mathf.PI);
		CircleY = CircleR*Mathf.Cos(CircleCircleRight.fillAmount*2*Mathf.PI);
		CircleArrowRight.localPosition = new Vector3(CircleX,CircleY,0);
		CircleArrowRight.localEulerAngles = new Vector3(0,0,180+CircleCircleRight.fillAmount*360);
	}

	private void DoMyAdjustLeft(){
		//进度条状态
		if(circleflag == 1){
			// While filling, fill = CircleAmount + elapsed × 0.75; for example, 0.2 after 0.8 s
			// gives 0.2 + 0.6 = 0.8.
			if(CircleAmount + (Time.time - CircleStarttime)*CircleVelocity < 1){
				CircleCircle.fillAmount = CircleAmount + (Time.time - CircleStarttime)*CircleVelocity;
				ArrawChangeOnleft();
			}
			else{
				CircleCircle.fillAmount = 1;
				// State 2 freezes the left ring so this branch runs only once before the switch to
				// the right stage.
				circleflag = 2;
				ArrawChangeOnleft();
				Transform nowEffect = (Transform)GameObject.Instantiate(CircleParticle2);
				nowEffect.parent = CircleCircle.transform;
				nowEffect.localPosition = new Vector3(0,0,0);
				ChangeUIState(UIState.adjustchange);
			}
		}
		else if(circleflag == 0){
			// While draining, fill = CircleAmount − elapsed × 1.25; for example, 0.8 after 0.4 s
			// gives 0.3.
			if(CircleAmount - (Time.time - CircleStarttime)*CircleVelocityBack > 0){
				CircleCircle.fillAmount = CircleAmount - (Time.time - CircleStarttime)*CircleVelocityBack;
				ArrawChangeOnleft();
			}
			else{
				CircleAmount = 0;
				CircleCircle.fillAmount = CircleAmount;
				circleflag = -1;
				ArrawChangeOnleft();
			}
		}
		
		// A positive shake value means motion is in the area this frame.
		if(TortaLinManager.instance.webCamera.shakeAreas [0].shake > 0)
		{	
			if(circleflag == -1 || circleflag == 0){
				circleflag = 1;
				// Rebasing CircleAmount to the current drained fill and restarting the clock makes
				// filling resume where the ring is; for example, 0.8 drained 0.4 s resumes from
				// 0.3.
				CircleAmount = CircleAmount - (Time.time - CircleStarttime)*CircleVelocityBack;
				if(CircleAmount<0 ) CircleAmount = 0;
				CircleCircle.fillAmount = CircleAmount;
				ArrawChangeOnleft();
				CircleStarttime = Time.time;
			}
			// This is refreshed on every motion frame, so short gaps under 0.1 s do not start
			// draining.
			CircleChangeTime = Time.time;
		}
		else if(Time.time > CircleChangeTime+0.1f && circleflag == 1){
			circleflag = 0;
			// The current fill, capped at 1, becomes the base, and the clock restarts so draining
			// starts from the displayed value.
			CircleAmount = CircleAmount + (Time.time - CircleStarttime)*CircleVelocity;
			if(CircleAmount > 1 ) CircleAmount = 1;
			CircleCircle.fillAmount = CircleAmount;
			ArrawChangeOnleft();
			CircleStarttime = Time.time;
		}
	}

	/// <summary>
	/// This enables every camera in opencamera, disables closecamera, sends the PlayMaker "fade"
	/// event, shows Exercise_Control's __ui if it is set, and then calls myStart.
	/// </summary>
	private void finishAdjust(){
		for(int i=0;i<opencamera.Length;i++){
			opencamera[i].SetActive(true);
		}
		closecamera.SetActive(false);
		gameObject.GetComponent<PlayMakerFSM>().SendEvent("fade");
		Exercise_Control _control=this.gameObject.GetComponent<Exercise_Control>();
		if(_control.__ui)
		{
			_control.__ui.SetActive(true);
		}
		_control.myStart();

	}

	private void DoMyAdjustRight(){
		//进度条状态
		if(circleflag == 1){
			if(CircleAmount + (Time.time - CircleStarttime)*CircleVelocity < 1){
				CircleCircleRight.fillAmount = CircleAmount + (Time.time - CircleStarttime)*CircleVelocity;
				ArrawChangeOnRight();
			}
			else{
				// A full right ring completes the calibration.
				finishAdjust();
				
			}
		}
		else if(circleflag == 0){
			if(CircleAmount - (Time.time - CircleStarttime)*CircleVelocityBack > 0){
				CircleCircleRight.fillAmount = CircleAmount - (Time.time - CircleStarttime)*CircleVelocityBack;
				ArrawChangeOnRight();
			}
			else{
				CircleAmount = 0;
				CircleCircleRight.fillAmount = CircleAmount;
				circleflag = -1;
				ArrawChangeOnRight();
			}
		}
		

		if(TortaLinManager.instance.webCamera.shakeAreas [0].shake > 0)
		{	
			if(circleflag == -1 || circleflag == 0){
				circleflag = 1;
				// This rebase works the same as the left ring's.
				CircleAmount = CircleAmount - (Time.time - CircleStarttime)*CircleVelocityBack;
				if(CircleAmount<0 ) CircleAmount = 0;
				CircleCircleRight.fillAmount = CircleAmount;
				ArrawChangeOnRight();
				CircleStarttime = Time.time;
			}
			CircleChangeTime = Time.time;
		}
		else if(Time.time > CircleChangeTime+0.1f && circleflag == 1){
			circleflag = 0;
			CircleAmount = CircleAmount + (Time.time - CircleStarttime)*CircleVelocity;
			if(CircleAmount > 1 ) CircleAmount = 1;
			CircleCircleRight.fillAmount = CircleAmount;
			ArrawChangeOnRight();
			CircleStarttime = Time.time;
		}
	}
	


	private void DoMyAdjustChange(){
		// The right stage begins only after the "leftcircle" transition animation has finished.
		if(!CircleAnimation.isPlaying){
			ChangeUIState(UIState.adjustright);
		}
	}

	//继续下一个游戏（在活动调节界面，点击过调节按钮后触发）
	private void GoNextGame(){
		// The coroutine is started by name on Exercise_Control, so it runs under that component
		// rather than this one.
		gameObject.GetComponent<Exercise_Control>().StartCoroutine("Change_To_Next_Game");
	}
}
