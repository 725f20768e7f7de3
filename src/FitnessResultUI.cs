/*
 * Result screen view: holds the score, calorie and time values set by FitnessResult and writes
 * them to text labels in Show. Depending on the GIF settings it hides either the third photo slot
 * or the GIF preview. When the preview is shown it loads the captured GIF from persistent storage
 * and retries on load errors. Rank letters and the plus or minus mark are mapped to sprite indices
 * for the rank display.
 */
using UnityEngine;
using System;
using System.Collections;
using OldMoatGames;
using UnityEngine.UI;

public class FitnessResultUI : MonoBehaviour {
	[System.Serializable()]
	public class RankItem{
		public UnityEngine.UI.Image level;
		public UnityEngine.UI.Image plus;
	}

	public ResultPhotoButton[] photos;
	
	public AnimatedGifPlayer gifPlayer;

	public Toggle gifUpload;

	public GameObject gifGameObject;

	UIWidget[] widgets;
	public Sprite[] levelSprites;
	public Sprite[] PlusSprites;

	public int score;
	public int calorie;
	public int time;
	public Text timeLabel;
	
	public Text scoreLabel;
	
	public Text calorieLabel;
	public Text CurrentTime;

	public RankItem[] rankItems;
	public Button commitButton;
	public float tweenTime = 0.5f;
	public Text commitButtonLabel;
	public Text UploadProgressText;

	void OnEnable(){
		if (GameConfig.usegif && GameConfig.enableUseGif) {
			// In GIF mode the GIF takes the place of the third photo.
			photos [2].gameObject.SetActive (false);
		} else {
			gifGameObject.SetActive (false);
		}
		if (gifGameObject.activeInHierarchy) {
			TryLoadGif ();
			// Every load error retries after 0.1 s with no limit; the handler is registered only
			// once at a time.
			gifPlayer.OnLoadError -= TryLoadGif;
			gifPlayer.OnLoadError += TryLoadGif;
		}
	}
	void TryLoadGif(){
		StartCoroutine (DoTryLoadGif ());
	}
	IEnumerator DoTryLoadGif() {		
		// Each attempt, including retries triggered by OnLoadError, waits 0.1 s before loading.
		yield return new WaitForSeconds(0.1f);
		gifPlayer.FileName = "GifCapture.gif";
		gifPlayer.Path = GifPath.PersistentDataPath;
		Debug.Log("GIFPath"+gifPlayer.Path);
		gifPlayer.Init();
		gifPlayer.AutoPlay = true;
		
	}
	public void Show(){
		this.gameObject.SetActive (true);
		calorieLabel.text = calorie.ToString ();
		// time is in seconds and the label shows whole minutes, so 90 shows 1.
		timeLabel.text = (time / 60).ToString ();
		scoreLabel.text = score.ToString ();
		if (GameConfig.enableKeboard) {
			this.commitButton.GetComponent<UnityEngine.UI.Button>().Select();
		}
		CurrentTime.text = "日期 "+DateTime.Now.Year+ "年" + DateTime.Now.Month + "月" + DateTime.Now.Day +"日\n时间 "+ 
			DateTime.Now.ToString("HH:mm");
	}
	public void SetHistory(int idx, bool show, string date, string level, string plus){

		// Always updates the first rank item; idx, show and date are not read.
		RankItem item = rankItems [0];
		item.level.sprite = levelSprites [getLevelSpriteName (level)];
		item.plus.sprite = PlusSprites [getPlusSpriteName (plus)];
		// The plus or minus image is hidden when the plus string is empty.
		item.plus.enabled =  (plus.Length>0);
	}
	int getLevelSpriteName(string level){
		int name = 0;
		switch (level) {
		case "A":
			name = 0;
			break;
		case "B":
			name = 1;
			break;
		case "C":
			name = 2;
			break;
		case "S":
			name = 3;
			break;
		// Any other letter falls back to index 0, the same sprite as "A".
		default:
			break;
		}
		return name;
	}
	int getPlusSpriteName(string plus){
		int name = 0;
		// Only "-" selects the second sprite; any other string uses the first.
		if (plus == "-") {
			name =1;
		}
		return name;
	}
	public void SetCommitText(string t){
		this.commitButtonLabel.text = t;
	}
	public void ShowUploadProgress(string str){
		UploadProgressText.text = str;
	}
	
}
