/*
 * Fills a post-game result screen with score, date, duration, calorie and rank image, and
 * optionally plays a captured GIF from persistent storage. When the GIF is enabled it takes the
 * place of the third photo button. After a commit, the button is rebound so the next click returns
 * to the main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OldMoatGames;

[System.Serializable]
public class ResultData
{
	public Text rank;

	public Text date;
}

public class ResultUI : MonoBehaviour
{
	public ResultPhotoButton[] photoButtons;

    public AnimatedGifPlayer gifPlayer;
    public Toggle    gifUpload;
    public GameObject gifGameObject;

    public Text			score;
	public RawImage		rankTex;
	public Text			date;
	public Text			time;
	public Text			calorie;
	public Texture2D[]  rankTexs;
    public GameObject   paid;
    public Button       commit;
    public Text         commitText;
    public Text         CurrentTime;
    public Text         UploadProgressText;
    void OnEnable()
    {
        paid.SetActive(true);
        // GIF playback needs both config flags. Otherwise the GIF object is hidden, and the check
        // below then skips loading.
        if (GameConfig.usegif && GameConfig.enableUseGif)
        {
            photoButtons[2].gameObject.SetActive(false);
        }
        else
        {
            gifGameObject.SetActive(false);
        }

        if (gifGameObject.activeInHierarchy)
        {
            TryLoadGif();
            // Removing the handler before adding it keeps one subscription across repeated
            // enables. Any load error schedules another load attempt after 0.1 s.
            gifPlayer.OnLoadError -= new AnimatedGifPlayer.OnLoadErrorAction(TryLoadGif);
            gifPlayer.OnLoadError += new AnimatedGifPlayer.OnLoadErrorAction(TryLoadGif);
        }

        if (GameConfig.enableKeboard)
        {
            commit.Select();
        }
    }

    void TryLoadGif()
    {
        StartCoroutine(DoTryLoadGif());
    }

    IEnumerator DoTryLoadGif()
    {
        yield return new WaitForSeconds(0.1f);
        gifPlayer.FileName = "GifCapture.gif";
        gifPlayer.Path = GifPath.PersistentDataPath;
        Debug.Log("GIFPath" + gifPlayer.Path);
        gifPlayer.Init();
        gifPlayer.AutoPlay = true;
    }

    /// <summary>
    /// Matches texture names case-insensitively, so "a" finds a texture named "A". If nothing
    /// matches it falls back to the first entry, so rankTexs must not be empty.
    /// </summary>
    UnityEngine.Texture2D getRankTex(string r)
	{
		foreach(var i in rankTexs)
		{
			if(i.name.ToUpper() == r.ToUpper())
			{
				return i ;
			}
		}

		return rankTexs[0];
	}

	public void SetHistory(int idx , bool show , string date , string level , int time , MotionSegment.Result rank , int calorie , int score)
	{
			// Only index -1 fills the labels; all other indices are ignored.
			if(idx == -1)
			{
				this.score.text = score.ToString();
				this.date.text = date;
				// Seconds become mm:ss, e.g. 125 gives 2 and 5, shown as "02:05".
				this.time.text = string.Format("{0:d2}:{1:d2}" , time / 60 , time % 60);
				this.calorie.text = calorie.ToString();
                rankTex.texture = getRankTex(level); 
			}
	}

    public void CommitButton()
    {
        commitText.text = "返回大厅";
        // Clearing the listeners first means the button now only loads "Main".
        commit.onClick.RemoveAllListeners();
        UploadProgressText.text = "成绩正在上传中...";
        commit.onClick.AddListener(() =>
        {
            Loading.LoadLevel("Main");
        });
    }

    public void ShowUploadProgress(string str)
    {
        UploadProgressText.text = str;
    }
}
