/*
 * Runs the entry step of the game scene. It takes the package that the loading scene left in
 * currPackage and decides from the paid state and camera availability whether to show the purchase
 * screen or start at once. It then lays out the training UI, starts the videos and motion
 * detection, and picks screenshot times. OnEnter must run first, since Restart reads package and
 * _paid. StopAll tears down videos and detection only when the static needStopAll is set, and
 * OnDestroy releases the package and restores the motion-check setting.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Microsoft.CSharp;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Object = System.Object;
using UnityEngine.UI;//Introduce the names of the namespaces to be used
using System.Collections;



public class GameStart : LogicalFlowAction {
	/// <summary>
	/// Hand-off slot filled by the loading scene before this scene loads; OnEnter moves it into
	/// package and clears it so a later entry cannot pick up a stale package.
	/// </summary>
	public static GamePackage currPackage = null;
	public string frontVideoPath;
	public string sideVideoPath;
	public string tutorialVideoPath;
	public Texture2D gameName;
	public Gaming gaming;
	public GameUI gameUI;
	public MotionDetector detector;
	public Text waterText;
	private bool noCam;
	public GamePackage package;
	private bool _paid;//did user paid to unlock?
	public static bool forcePaid;//forbid user using up game time if unpaid.
	/// <summary>
	/// Gate for StopAll; while false, StopAll returns without stopping anything.
	/// </summary>
	public static bool needStopAll;
	public override void OnEnter ()
	{
		base.OnEnter ();
		package = currPackage;
		currPackage = null;
		// The chosen setting is kept here, once (Restart may lower it); OnDestroy puts it back.
		GameConfig.TempMotionCheck = GameConfig.motionCheck;

		_paid = GameManager.IsGamePaid (Loading.loadGameCode) || BrarezaSetting._debugPaid;


		// No camera device at all and a detector that failed to open both count as no camera, and
		// both lead to the purchase screen.
		noCam = WebCamTexture.devices.Length == 0 || !detector.openCameraSuccess;
		if(noCam || !_paid)
		{
			gameUI.mainGameUI.purchaseUI.OnBackTolobby += BackToLobby;
			// SetPaid is subscribed before StartPlayGame, and a multicast event runs its handlers
			// in subscription order, so _paid is already true when Restart decides whether camMask
			// is shown.
			gameUI.mainGameUI.purchaseUI.OnStartGame += SetPaid;
			gameUI.mainGameUI.purchaseUI.OnStartGame += StartPlayGame;
            gameUI.mainGameUI.purchaseUI.gameObject.SetActive(true);
			gameUI.mainGameUI.purchaseUI.SetNoCameraPaidValue(noCam,_paid);
		}
		if(noCam || !_paid)
			return;
		StartPlayGame ();
	}

	void OnDestroy(){
		// Only when a package was taken over is it released and the motion-check setting restored.
		if (package != null) 
		{
			package.Release();
			GameConfig.motionCheck = GameConfig.TempMotionCheck;
		}
	}

	public bool IsGamePaid()
	{
		// forcePaid is static, so setting it makes every instance report paid whatever its own
		// _paid holds.
		return forcePaid || _paid;
	}
	public void SetPaid()
	{
		_paid = true;
	}

	void StartPlayGame()
	{
		// A match value of 0 scales the canvas by width; forcing 1 makes it scale by height before
		// the layouts are activated.
		if (gameUI.mainGameUI.transform.parent.GetComponent<UnityEngine.UI.CanvasScaler> ().matchWidthOrHeight == 0) {
			gameUI.mainGameUI.transform.parent.GetComponent<UnityEngine.UI.CanvasScaler> ().matchWidthOrHeight = 1;
		}
		
		// Restart builds the layout and starts playback before GoNext hands control to the next
		// flow step.
		Restart ();
		GoNext ();
	}

	public void Restart()
	{
        gameUI.mainGameUI.purchaseUI.gameObject.SetActive(false);
		if (gameUI.mainGameUI.currentTrainLayout != null) {
            gameUI.mainGameUI.currentTrainLayout.gameObject.SetActive(false);
		}
		// The screen-mode enum value is used directly as the layout index.
		gameUI.mainGameUI.ActiveLayout ((int)GameConfig.screenMode);
		gameUI.mainGameUI.ActiveTutorial (BrarezaSetting.Aspect);
		GameUILayout a = gameUI.mainGameUI.currentTrainLayout;
        // The layout and its title are visible only in Train mode.
        a.gameObject.SetActive(GameMode.gameMode == GameMode.GameModeType.Train);
		a.title.SetActive (GameMode.gameMode == GameMode.GameModeType.Train);
		if (GameConfig.screenMode == GameConfig.ScreenMode.Three) {
            var up = a.transform.GetChild(0).GetComponent<RectTransform>();
            var middle = a.transform.GetChild(1).GetComponent<RectTransform>();
            var down = a.transform.GetChild(2).GetComponent<RectTransform>();
			// With up at y 100 and height 200 and down of height 60, down goes to 100 + 100 - 30 =
			// 170, so its top edge meets up's top at 200. Middle is placed the mirror way, with
			// its bottom edge meeting up's bottom at 0.
			down.anchoredPosition = new Vector2 (0, up.anchoredPosition.y + up.rect.height / 2 - down.rect.height / 2);
			middle.anchoredPosition = new Vector2 (0, up.anchoredPosition.y - up.rect.height / 2 + middle.rect.height / 2);
		}
		a.userCam.enabled = true;
        gameUI.mainGameUI.gameObject.SetActive(true);
		gameUI.mainGameUI.traning.SetActive (true);
		
		gameUI.mainGameUI.currentTrainLayout.gameName.text = package.name;
		if (GameMode.gameMode == GameMode.GameModeType.Tutorial) {
		} else if (GameMode.gameMode == GameMode.GameModeType.Train) {
			
			
			a.userCam.texture = detector.cameraTexture;
			// Shows only the horizontal band from fixedX to fixedX + fixedW of the camera image,
			// at full height.
			a.userCam.uvRect = new Rect (detector.fixedX, 0, detector.fixedW, 1);
			a.videoMask.texture = detector.recTex;
			
			
			a.videoMask.gameObject.SetActive (detector.showRecordFrameTex);
			// The record-frame overlay needs both the detector's display flag and an open camera
			// to draw.
			a.videoMask.enabled = detector.showRecordFrameTex && detector.openCameraSuccess;
			a.camMask.texture = detector.movementTexture;
			// The movement overlay exists only for paid users and draws only when tips are on and
			// the camera opened.
			a.camMask.gameObject.SetActive (_paid);
			a.camMask.enabled = GameConfig.tipMode == GameConfig.TipMode.On && detector.openCameraSuccess;
		}
		
		
		if (package != null) {
			if (GameMode.gameMode == GameMode.GameModeType.Tutorial) {
				// if tutorial, use training video from package for video 1 and tutorial side video for video 2
				tutorialVideoPath = package.training.front;
				sideVideoPath = package.tutorial.side;
			} else if (GameMode.gameMode == GameMode.GameModeType.Train) {
				// if training, use training videos from package for two videos
				frontVideoPath = package.training.front;
				sideVideoPath = package.training.side;
			} 
			gameName = package.nameTexture;
		}
		MainGameUI ui = gameUI.mainGameUI;
		if (GameMode.gameMode == GameMode.GameModeType.Train) {
			// An empty path skips playback; only the front video passes gaming.OnStop as its
			// callback.
			if (frontVideoPath.Length > 0)
				ui.frontVideo.playVideo(frontVideoPath, 0, 0, false, gaming.OnStop );
			
			if (sideVideoPath.Length > 0)
				ui.sideVideo.playVideo(sideVideoPath, 0, 0, false, null );
			
			detector.StartDetect(package.training.recordBytes, package.training.recordFrame);
			
			
			// randomly select 1 photo from each of three photoTime Group
			int n;
			List<int> rnd = new List<int>();
			ArrayList EachPhotoTimeGroup = new ArrayList();
			if (package.photoTimeGroup.Count > 0) {
				// Draws distinct group indices, retrying on repeats, until three are chosen or
				// every group is used, so with two groups only two are picked.
				while (rnd.Count < 3 && rnd.Count < package.photoTimeGroup.Count) {
					n = UnityEngine.Random.Range(0,package.photoTimeGroup.Count);
					if (!rnd.Contains(n)) {
						rnd.Add(n);
					}
				}
				for (int i=0;i<rnd.Count;i++) {
					EachPhotoTimeGroup = (ArrayList)package.photoTimeGroup[rnd[i]];
					n = UnityEngine.Random.Range(0,EachPhotoTimeGroup.Count);
					gaming.takeShotTime[i] = (float)EachPhotoTimeGroup[n];
					// A later time smaller than slot 0 is swapped into slot 0, so slot 0 ends as
					// the earliest while slots 1 and 2 stay unsorted. With draws 50, 20, 10 the
					// slots become 20, 50 and then 10, 50, 20. Slots past the number of groups
					// keep their earlier values.
					if (i != 0) {
						if (gaming.takeShotTime [i] < gaming.takeShotTime [0]) {
							float temp = gaming.takeShotTime [i];
							gaming.takeShotTime [i] = gaming.takeShotTime [0];
							gaming.takeShotTime [0] = temp;
						}
					
					}
				}
			} else {
				// Without groups the times come from integer ranges whose upper bound is excluded:
				// 30-99, 100-129 and 130-139, so they come out ascending.
				gaming.takeShotTime[0] = (float)UnityEngine.Random.Range(30,100);
				gaming.takeShotTime[1] = (float)UnityEngine.Random.Range(100,130);
				gaming.takeShotTime[2] = (float)UnityEngine.Random.Range(130,140);
			}
			
			string boneDataPath = GameManager.GetGameRootPath(Loading.gameMD5) + "/OpenPoseDataBytes.bytes";
			// OnEnter kept the chosen setting: it may be lowered to Normal below, when High is
			// requested but no pose data file exists.
			if (GameConfig.motionCheck == GameConfig.MotionCheck.High) {
				if (File.Exists(boneDataPath)) {
					NewBoneDataManager.Instance.LoadOpenPoseData(GameManager.GetGameRootPath(Loading.gameMD5),package.training.recordFrame);
				} else {
					GameConfig.motionCheck = GameConfig.MotionCheck.Normal;
					Debug.Log("没有读取到boneData文件 ");
				}
			}
			
			// Voice comments are read from the VoiceComment folder in the same game root as the
			// pose data.
			GameAudiomanager.Instacne.LoadAllFile ( GameManager.GetGameRootPath (Loading.gameMD5) + "/VoiceComment");
				
			Debug.Log("gamingtakeshotTime"+gaming.takeShotTime[0]+" "+gaming.takeShotTime[1]+" "+gaming.takeShotTime[2]);
		}
	}
	public void StopAll()
	{
		if (!needStopAll)
			return;
		Debug.Log("StopAll====================");
		MainGameUI ui = gameUI.mainGameUI;
		if (GameMode.gameMode == GameMode.GameModeType.Tutorial) {
			ui.tutorialVideo.Stop ();
		} else if (GameMode.gameMode == GameMode.GameModeType.Help) {
			ui.helpVideo.Stop ();
		} else if (GameMode.gameMode == GameMode.GameModeType.Train) {
			ui.frontVideo.Stop ();
			ui.sideVideo.Stop ();
		}
		detector.EndDetect ();
		gameUI.mainGameUI.Hide ();
        ui.gameObject.SetActive(false);
		
		Resources.UnloadUnusedAssets();
		GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
		GC.Collect();
	}
	public override void OnUpdate ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// While the purchase screen applies (no camera or not yet paid), Escape clears
			// GameQueue and returns to the lobby; otherwise it pauses the game. noCam is never
			// changed after OnEnter, so without a camera Escape always returns to the lobby.
			if (noCam || !_paid) {
				GameQueue.Clear();
				Loading.LoadLevel ("Main");
			} else {
				FitnessGameLogical.instance.Pause();
			}
		}
	}
	void BackToLobby()
	{
        // Restores height matching on the purchase canvas before leaving for the lobby.
        gameUI.mainGameUI.purchaseUI.gameObject.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 1;
		Loading.LoadLevel("Main");
	}
}
