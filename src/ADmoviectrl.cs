/*
 * Shows a video advert from a URL and lets the user close it only after a nine-second countdown.
 * The lazily built singleton instantiates the ADCanvas prefab, keeps it across scene loads and
 * starts it inactive. init subscribes OnVideoEvent to the player, Playmovie shows root and starts
 * the video, and the ReadyToPlay event starts the UpdateUI coroutine that finally reveals the
 * close button. Enabling the object enables the colliders under objects tagged NGUIBlock, and
 * disabling it turns them off. Escape or CloseAD stops playback and hides root.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;

public class ADmoviectrl : MonoBehaviour
{
    public Text timerLabel;
    public GameObject closeBtn;
    /// <summary>
    /// Seconds left before the ad can be closed; set to 9 on ReadyToPlay and counted down once per
    /// second by UpdateUI.
    /// </summary>
    int timer;
    public Image lbBG;
    #region Public Fields
    public MediaPlayer ggmovieplayer;
    public GameObject root;
    #endregion
    #region Event Functions
    private static ADmoviectrl _instance = null;
    float loadingTime;

    /// <summary>
    /// Set false when playback starts and true only when the countdown reaches zero; it gates the
    /// Escape shortcut in Update.
    /// </summary>
    bool isCanClose;
    public static ADmoviectrl instance
    {
        get
        {
            // Unity's overloaded bool check also treats a destroyed component as missing, so a
            // fresh canvas is built after OnDestroy has cleared the field.
            if (!_instance)
            {
                GameObject go = Resources.Load("ADCanvas") as GameObject;
                go = GameObject.Instantiate(go) as GameObject;
                _instance = go.GetComponent<ADmoviectrl>();
                go.SetActive(false);

                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }
    void OnDestroy()
    {
        _instance = null;
    }
    public void init()
    {
        // Runs on every entry to the lobby: the listener is replaced, so ReadyToPlay is handled once.
        ggmovieplayer.Events.RemoveListener(OnVideoEvent);
        ggmovieplayer.Events.AddListener(OnVideoEvent);
    }
    /// <summary>
    /// ReadyToPlay is only handled once init has subscribed the listener, so init must run before
    /// this.
    /// </summary>
    public void Playmovie(string url)
    {
        Application.targetFrameRate = 20;
        root.SetActive(true);
        // The loading status stays up until the ReadyToPlay handler hides it.
        AppStatus.instance.Show("正在加载中");
        ggmovieplayer.playVideo(url);
        isCanClose = false;
        // Paired with the PopSelection in CloseAD.
        UICamera.PushSelection(this.gameObject);
    }
    #endregion
    /// <summary>
    /// Only ReadyToPlay is handled; every other event type, errors included, falls through with no
    /// action.
    /// </summary>
    public void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
    {
        switch (et)
        {
            case MediaPlayerEvent.EventType.ReadyToPlay:
                mp.Control.Play();
                // The label shows 9, 8 and so on down to 1, one per second; after the ninth wait
                // timer is 0 and the close button appears.
                timer = 9;
                lbBG.gameObject.SetActive(true);
                AppStatus.instance.Hide();
                StartCoroutine(UpdateUI());
                break;
        }
    }

    IEnumerator UpdateUI()
    {
        while (true)
        {
            timerLabel.text = string.Format("剩{0}秒关闭", timer);
            // The check comes after the label update, so the text for zero is replaced by an empty
            // label in the same frame.
            if (timer <= 0)
            {
                timerLabel.text = string.Empty;
                lbBG.gameObject.SetActive(false);
                closeBtn.SetActive(true);
                isCanClose = true;
                break;
            }
            yield return new WaitForSeconds(1.0f);
            timer--;
        }
    }
    /// <summary>
    /// isCanClose is not reset here; the next Playmovie sets it false again.
    /// </summary>
    public void CloseAD()
    {
        ggmovieplayer.doStop();
        root.SetActive(false);
        closeBtn.SetActive(false);
        UICamera.PopSelection();
    }

    GameObject[] NGUIBlock;
    void Update() {
        // Escape closes only after the countdown has finished and only while this ad is the
        // current dialog.
        if(Input.GetKeyDown(KeyCode.Escape) && UICamera.IsCurrentDialog(this.gameObject) && isCanClose)
            this.CloseAD();
    }

	void OnEnable ()
	{
		// Gathered on each enable, so tagged objects created while the ad is active are not
		// affected.
		NGUIBlock = GameObject.FindGameObjectsWithTag ("NGUIBlock");
		ChangeBlock (true);
	}
	void OnDisable(){
		ChangeBlock (false);
		NGUIBlock = null;
	}
	void ChangeBlock(bool isEnable){
		if (NGUIBlock == null)
			return;

		foreach (GameObject tempBlock in NGUIBlock) {
			// Each tagged object must have a BoxCollider in its children, or this throws; one that
			// went with its scene while the ad was open is skipped.
			if (tempBlock)
				tempBlock.GetComponentInChildren<BoxCollider> ().enabled = isEnable;
		}
	}
}
