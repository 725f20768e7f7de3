/*
 * Drives the result screen shown after a game. On entry it adds a bonus for unused game time to
 * the score, derives calories, sets the rank display and shows FitnessResultUI. It then watermarks
 * up to three captured photos in a coroutine by rendering them through a dedicated camera.
 * Pressing commit turns the button into a return-to-lobby button and builds a signed GameResult,
 * which is handed to ResultCommiter. The result carries the selected photos and, optionally, the
 * captured GIF, each encoded as base64. The canvas scaler matches width while this state is active
 * and height after exit.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using UnityEngine.UI;
public class FitnessResult : LogicalFlowAction{
	public static FitnessResult Instance;
	
	/// <summary>
	/// When set, receives the static message after a result has been queued.
	/// </summary>
	public static GameObject commitFinishTarget;
	public Text waterText;
	public RawImage waterImage;
	public Camera waterCamera;

	CanvasScaler UICanvasRoot;
	
	public FitnessResultUI FitnessResultUi;
	public FitnessResult(){
		
	}


	void Awake(){
		Instance = this;
	}
	
	public override void OnEnter(){
		base.OnEnter();
		// Turns on the parent of the watermark camera so it can render the photos.
		waterCamera.transform.parent.gameObject.SetActive(true);
		// The listener is added once however often the state is entered; doCommit replaces it.
		FitnessResultUi.commitButton.onClick.RemoveListener (Commit);
		FitnessResultUi.commitButton.onClick.AddListener (Commit);
		// Undoes a zero timeScale left by a pause.
		Time.timeScale = 1;

		if (FitnessGameLogical.instance.receiveUIEventObject) {
			FitnessGameLogical.instance.receiveUIEventObject.call_result ();
		}

		if(CYVATO.soundControl.instance){
			CYVATO.soundControl.instance.playBgSound(0);
		}

		string nextLevel = Loading.nextLevel;
		int gameTime = Loading.mGametime;
		int Score = FitnessGameLogical.instance.gameScore;
		// The bonus is the seconds left on the clock: a 5-minute game (300 s) ending with currTime
		// 240 adds 60. Negative differences are clamped to 0.
		int LongTimeAddScore = Mathf.FloorToInt (gameTime * 60 - FitnessGaming.instance.currTime);
		if (LongTimeAddScore < 0) {
			LongTimeAddScore = 0;
		}
		Debug.Log ("ResultScore=" + Score + " AddScore=" + LongTimeAddScore);
		FitnessResultUi.score = Score + LongTimeAddScore;
		Debug.Log ("FitnessResultUi.score=" + FitnessResultUi.score);
		// Exercise games report the calorie total tracked during play; the others estimate it from
		// the final score.
		FitnessResultUi.calorie = nextLevel=="Exercise"?  FitnessGameLogical.instance.gameCalorie : getCalorie(Loading.myGameCode, FitnessResultUi.score);
		// Stored in seconds; FitnessResultUI.Show divides by 60 again for display.
		FitnessResultUi.time = gameTime * 60;
		setRanking (FitnessResultUi.score);

		FitnessResultUi.Show ();

		if (GameObject.Find ("WebCamera")) {
			// Hides the parent of the object named WebCamera, if one exists.
			GameObject.Find ("WebCamera").transform.parent.gameObject.SetActive (false);
		}

		StartCoroutine (processPhoto ());
		UICanvasRoot = FitnessResultUi.transform.parent.GetComponent<CanvasScaler> ();
		// 0 makes the canvas scale by width while the result screen is up; OnExit sets it back to
		// 1.
		UICanvasRoot.matchWidthOrHeight = 0.0f;
	}

	public override void OnExit(){
		base.OnExit ();
		UICanvasRoot.matchWidthOrHeight = 1.0f;
	}

	IEnumerator processPhoto(){
		// With GIF capture on, only two photo slots are used, because FitnessResultUI hides the
		// third; otherwise three.
		int photoCount = GameConfig.usegif && GameConfig.enableUseGif ? 2 : 3;
		for(int i=0; i<photoCount; i++){
			Texture tex_;
			// When fewer photos were captured than there are slots, the first capture fills the
			// rest.
			if(ScreenShot.instance.capturePhotos.Count>i){
				tex_ = ScreenShot.instance.capturePhotos[i].texture;
			
			}else{
				tex_ = ScreenShot.instance.capturePhotos[0].texture;
			}
			// Waiting on each watermark in turn keeps the shared waterImage, waterText and camera
			// from being used by two photos at once.
			yield return StartCoroutine(waterMarkPhoto(tex_,i));

		}
	}
	IEnumerator waterMarkPhoto(Texture tex,int i){
		// A new screen-sized render texture with a 16-bit depth buffer for each photo; it becomes
		// that photo button's texture.
		RenderTexture ret = new RenderTexture (Screen.width, Screen.height, 16);

		if (!ret.IsCreated ()) {
			ret.Create ();
		}
		ret.DiscardContents ();

		float limitWidth;
		float left;
		float LimitHight;
		float rectHight;

		if (Loading.nextLevel != "Exercise") {
			// Crops to a centred 4:3 band: on 1920x1080 the width is 1.33*1080/1920 ≈ 0.748 of the
			// image and left ≈ 0.126.
			limitWidth = (float)(1.33 * Screen.height / Screen.width);
			left = (1 - limitWidth) / 2;
			LimitHight = 1;
			rectHight = 0;
		} else {
			left = 0;
			rectHight = 0;
			limitWidth = 1;
			LimitHight = 1;
		}
		Rect mRect = new Rect (left, rectHight, limitWidth, LimitHight);

		waterImage.uvRect = mRect;
		waterImage.texture = tex;
		// Gives the UI a moment to take the new texture and crop before the text is set and the
		// camera renders.
		yield return new WaitForSeconds (0.1F);

		FitnessGameInformation.GameResult_RankLevel rankLevel = FitnessGameInformation.GetRank(FitnessResultUi.score);
		 DownloadableGame g = GameManager.GetGameInfo(Loading.loadGameCode);
		 string gameName = g.name;
		// Uses the same timeOffset-adjusted clock as doCommit.
		DateTime dt = DateTime.Now.Add(BrarezaSetting.timeOffset).ToLocalTime();
		string txt = string.Format ("运动吧认证：{0}  {1:d}年{2:d}月{3:d}日  成绩：{4}", gameName, dt.Year, dt.Month, dt.Day, rankLevel.levelName + rankLevel.plusName);
		waterText.text = txt;

		waterCamera.targetTexture = ret;

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		waterCamera.Render ();

		// Detached so the camera no longer draws into this photo's texture.
		waterCamera.targetTexture = null;
		// Photos start selected for upload only when uploading is enabled; the GIF upload toggle
		// follows the same value.
		SetPhotoButton (FitnessResultUi.photos [i], ret, GameConfig.enableUpload?true:false); 


	}


	void SetPhotoButton(ResultPhotoButton btn, Texture tex, bool sel){
		btn.photo.texture = tex;
		btn.select.isOn = sel;
		btn.texture = tex;
		FitnessResultUi.gifUpload.isOn = sel;
	}

	IEnumerator doCommit(){
	
		FitnessResultUi.SetCommitText ("返回大厅");
		FitnessResultUi.UploadProgressText.text = "成绩正在上传中...";
		// From here on the button only returns to the lobby, so a second press cannot queue
		// another result.
		FitnessResultUi.commitButton.onClick.RemoveAllListeners();
		FitnessResultUi.commitButton.onClick.AddListener(()=>{
			Loading.LoadLevel("Main");
		});
		string tokens = BrarezaSetting.currUser.token;
		string gameName = "breakspeed";
		string evtID = string.Empty;
		int gameTime = Loading.mGametime;

		DownloadableGame g = GameManager.GetGameInfo(Loading.loadGameCode);

		gameName = g.code;

		// Waits for unused assets to be unloaded before the photo encoding below.
		yield return Resources.UnloadUnusedAssets();


		DateTime n = DateTime.Now.Add(BrarezaSetting.timeOffset).ToLocalTime();
		string prefix = "AM";
		int h = n.Hour;
		if (h == 0) {
			h = 12;
			prefix = "AM";
		} else if (h == 12) {
			prefix = "PM";
		} else if (h > 12) {
			h = h - 12;
			prefix = "PM";
		}
		string now = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2} {6}", n.Year, n.Month, n.Day, h, n.Minute, n.Second, prefix);

		Debug.Log (now);
		string uuid = BrarezaSetting.GetUUID ();
		GameResult r = new GameResult ();
		r.user = BrarezaSetting.currUser.username;
		r.playDateTime = now;
		r.gameName = gameName;
		r.gameTime = gameTime;
		r.gameScore = FitnessResultUi.score;
		r.calorie = FitnessResultUi.calorie;
		r.key = uuid;
		r.isWatchVideo = false;
		r.token = tokens;
		r.eventID = evtID;
		// The signature covers score, time, calorie, key, timestamp, game code and token in this
		// order, all as strings.
		r.sign = ResultCommiter.signParam (FitnessResultUi.score.ToString (), gameTime.ToString (), FitnessResultUi.calorie.ToString (), uuid, now, gameName, tokens);

		// The GIF, if uploaded, is added first and so takes one of the three image places.
		if (GameConfig.usegif && GameConfig.enableUseGif&&FitnessResultUi.gifUpload.isOn) {
			byte[] imageBytes = System.IO.File.ReadAllBytes (Application.persistentDataPath+"/GifCapture.gif");
			string str = Convert.ToBase64String (imageBytes);
			r.photoString.Add (str);
			Debug.Log ("UploadGif");
		}
		Texture2D bTex=null;

		int photoWidth;

		// Every photo is scaled to 240 pixels high: 427 wide for Exercise and 320 otherwise, about
		// 16:9 versus 4:3.
		if (Loading.nextLevel=="Exercise"){
			photoWidth = 427;
		}else{
			photoWidth = 320;
		}
		RenderTexture tmp = new RenderTexture( photoWidth , 240, 16, RenderTextureFormat.ARGB32);
		foreach (ResultPhotoButton l in FitnessResultUi.photos) {
			if (l.select.isOn) {
				tmp.DiscardContents ();
				Graphics.SetRenderTarget( tmp );
				Graphics.Blit( l.texture, tmp);
				if(bTex==null)
					bTex = new Texture2D ( tmp.width, tmp.height, TextureFormat.RGB24, false );
				// Reads from the active render target, which SetRenderTarget has just made tmp.
				bTex.ReadPixels( new Rect( 0, 0, tmp.width, tmp.height ), 0, 0);

				bTex.Apply();
				Graphics.SetRenderTarget(null);
				byte[] dataTexture = bTex.EncodeToPNG();
				string encodeStr = Convert.ToBase64String (dataTexture);
				l.encodeStr = encodeStr;
				// At most three images are sent, but every selected button still gets its
				// encodeStr.
				if (r.photoString.Count < 3) {
					r.photoString.Add (encodeStr);
				}
			}
		}
		UnityEngine.Object.Destroy (bTex);
		UnityEngine.Object.Destroy (tmp);
		yield return new WaitForEndOfFrame();
		ResultCommiter.instance.AddResult (r);
		if (commitFinishTarget) {
			commitFinishTarget.SendMessage (message);
		}
	
	}


	public void Commit(){

		TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_CLOSE;
		GameQueue.Clear ();
		StartCoroutine(doCommit() );
	}


	
	private int getCalorie(string name,int score){
		Loading.FitnessGameInfo info = Loading.GetGameInfo(name);
		if (info != null) {
			// Calories scale linearly with the score, 10000 being full marks: score 5000 with
			// perfectCalorie 200 gives 100.
			float per = (float)score / 10000f;
			return Mathf.FloorToInt (per * (float)info.perfectCalorie);
		} else {
			float per = (float)score / 10000f;
			// Without game info, 152 is used as the full-marks calorie value: score 5000 gives 76.
			return Mathf.FloorToInt (per * 152);
		}
	}

	private void setRanking(int score){
		FitnessGameInformation.GameResult_RankLevel rankLevel = FitnessGameInformation.GetRank(score);
		string s = rankLevel.levelName + rankLevel.plusName;
		DateTime n = DateTime.Now;
		string yeardate = string.Format("{0:D}年{1:D}月{2:D}日",n.Year,n.Month,n.Day);
		// Shows today's rank in the first history slot, with the date formatted as yyyy.MM.dd by
		// convertDate.
		FitnessResultUi.SetHistory (3, true, convertDate(n), rankLevel.levelName, rankLevel.plusName);
	}
	private string convertDate(DateTime date){
		string playDateTime = string.Format ("{0:D4}.{1:D2}.{2:D2}", date.Year, date.Month, date.Day);
		return playDateTime;
	}
	static public string message = string.Empty;
}
