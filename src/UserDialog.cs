/*
 * Profile dialog showing the user's statistics, avatar, membership and pending upload count, plus
 * a bind-account panel with a QR code. SetInfo fills the labels from a UserData and picks the
 * challenge or normal info panel from IsPublished. Show pushes the dialog as the current
 * selection, loads the avatar if needed, requests the bind QR and refreshes the lobby statistics.
 * OnClickUpdata starts an upload through ResultCommiter, and the OnSuccessUploadData event,
 * subscribed in Start, updates the label and button through OnUpdateNum. Escape hides whichever of
 * the dialog or bind panel is current.
 */
using UnityEngine;
using System.Collections;

public class UserDialog : MonoBehaviour {
    public UITexture icon;
    public UILabel nickname;
    public UILabel level;
    public UILabel lessons;
    public UILabel score;
    public UILabel achievement;

    /// <summary>
    /// Set by SetInfo; Show skips loading the avatar and the QR code while this is null.
    /// </summary>
    UserData currData;

    public Texture2D[] majorLevelImage;
    public UITexture marjorLevel;
	public UITexture headpic2;
    public UISprite vipSprite;
    public UITexture level2;

    public UILabel msg1;
    public UILabel msg2;
    public UILabel msg3;

    public UILabel motionMoneyNum;// 运动币数量；
    public UILabel upLoadLabel;
    public UIButton upLoadDataBtn;
    /// <summary>
    /// Record count captured in SetInfo and used as the total in the upload progress text.
    /// </summary>
    int recordNum;
    public LobbyUI lobbyUI;
    MyInfoUI _currentInfoUi;

    public Lobby lobby;
    public GameObject bindAccountUI;
    public UITexture bindQR;
    public GameObject download;

    class ScoreToStringItem
    {
        public int lower;
        public int upper;
        public string value;
    }
    /// <summary>
    /// Closed score ranges mapped to symbol strings for scoreToString; the first range that matches
    /// wins.
    /// </summary>
    ScoreToStringItem[] socreToStrings = new ScoreToStringItem[] {
        new ScoreToStringItem() { lower = 4, upper = 10, value = "*" },
        new ScoreToStringItem() { lower = 11, upper = 40, value = "**" },
        new ScoreToStringItem() { lower = 41, upper = 90, value = "***" },
        new ScoreToStringItem() { lower = 91, upper = 150, value = "****" },
        new ScoreToStringItem() { lower = 151, upper = 250, value = "*****" },
        new ScoreToStringItem() { lower = 251, upper = 500, value = "(" },
        new ScoreToStringItem() { lower = 501, upper = 1000, value = "((" },
        new ScoreToStringItem() { lower = 1001, upper = 2000, value = "(((" },
        new ScoreToStringItem() { lower = 2001, upper = 5000, value = "((((" },
        new ScoreToStringItem() { lower = 5001, upper = 10000, value = "(((((" },
        new ScoreToStringItem() { lower = 10001, upper = 20000, value = "@" },
        new ScoreToStringItem() { lower = 20001, upper = 50000, value = "@@" },
        new ScoreToStringItem() { lower = 50001, upper = 100000, value = "@@@" },
        new ScoreToStringItem() { lower = 100001, upper = 200000, value = "@@@@" },
        new ScoreToStringItem() { lower = 200001, upper = 500000, value = "@@@@@" },
        new ScoreToStringItem() { lower = 500001, upper = 1000000, value = "&" },
        new ScoreToStringItem() { lower = 1000001, upper = 2000000, value = "&&" },
        new ScoreToStringItem() { lower = 2000001, upper = 5000000, value = "&&&" },
        new ScoreToStringItem() { lower = 5100001, upper = 10000000, value = "&&&&" },
        new ScoreToStringItem() { lower = 10000001, upper = 1000000000, value = "&&&&&" }
    };

    public void Show() {
        UICamera.PushSelection(gameObject);
    	gameObject.SetActive(true);
        if (currData != null) {
            // Downloads the avatar only when a URL exists and no texture is cached; otherwise the
            // cached texture is shown in both image slots.
            if (currData.headImageURL.Length > 0 && currData.headImage == null) {
                StartCoroutine(loadHeadImage());

            } else if (currData.headImage != null) {
                icon.mainTexture = currData.headImage;
				headpic2.mainTexture = currData.headImage;
            }
            // The bind QR is requested on every Show, even when the bind panel stays closed.
            StartCoroutine(loadBindQR());
        }
		
		lobby.RefreshStatics();

    }
    IEnumerator loadHeadImage() {
        NWWW.NAsyncCallback onLoadImage = delegate (bool success, object data, object extra) {
            if (success) {
                NWWW www = extra as NWWW;
                // Cached on currData, so later calls to Show reuse it without downloading again.
                currData.headImage = www.texture as Texture2D;
                icon.mainTexture = currData.headImage;
				headpic2.mainTexture = currData.headImage;
            }
        };
        string url = currData.headImageURL;
        if (!string.IsNullOrEmpty(url))
        {
            yield return StartCoroutine(NWWW.doWebAsyncAccess(url, onLoadImage, null, this));
        }
        else
        {
            yield return null;
        }
    }

    public void Hide() {
    	gameObject.SetActive(false);
        UICamera.PopSelection();
    }
	public bool IsShow() {
        return gameObject.activeInHierarchy;
    }

    void Start() {
        ResultCommiter.instance.OnSuccessUploadData += OnUpdateNum;
    }
    /// <summary>
    /// Disables the button before starting the upload, and the immediate OnUpdateNum(true) shows
    /// the progress text before any event arrives.
    /// </summary>
    public void OnClickUpdata(GameObject o)
    {
        upLoadDataBtn.isEnabled=false;//禁用上传按键
        ResultCommiter.instance.loadResult();
        ResultCommiter.instance.firstStart = true;
        OnUpdateNum(true);
    }

    /// <summary>
    /// On success, shows GetResultNum over recordNum; for example, 3 and 5 give 正在上传记录3/5. On
    /// failure, it warns only while the dialog is active, shows the pending count and re-enables
    /// the button. In every case the button stays visible only while GetResultNum is above zero.
    /// </summary>
    void OnUpdateNum(bool isUpscussced)
    {
        if ((isUpscussced)&&(upLoadLabel)) {
            upLoadLabel.text = string.Format("正在上传记录{0}/{1}",ResultCommiter.instance.GetResultNum(),recordNum);
        }else if (upLoadLabel) {
            if (this.isActiveAndEnabled) {
                MessageBox.instance.ShowOK("网络连接不稳定\n请重新连接网络后重试", "我知道了", null);
            }
            upLoadLabel.text = string.Format("有{0}条记录未上传，点击上传", ResultCommiter.instance.GetResultNum());
        
        if (upLoadDataBtn) {
            upLoadDataBtn.isEnabled=true;
        }
    }
        if (upLoadDataBtn) {
            upLoadDataBtn.gameObject.SetActive (ResultCommiter.instance.GetResultNum()>0);
        }

    }

    public void SetInfo(UserData data)
    {
        // Only the chosen panel receives the name, company and weekly progress; the other panel is
        // left as it was.
        _currentInfoUi = BrarezaSetting.IsPublished ? lobbyUI.MyInfoChallengeUI : lobbyUI.MyInfoNormalUI;
        currData = data;
        nickname.text = currData.nickname;
        msg1.text = "累计运动" + currData.statistics.days + "天，" + currData.statistics.minutes + "分钟，相当于绕地球跑"
                    + currData.statistics.around_earth + "圈";
        msg2.text = "其中有效运动" + currData.statistics.valid_minutes + "分钟";
        msg3.text = "累计消耗" + currData.statistics.calories + "卡路里，相当于燃烧脂肪" + currData.statistics.burn_fat + "公斤";
        _currentInfoUi.Nickname.text = currData.nickname;
		_currentInfoUi.Companyname.text = currData.company;
        // Weekly valid minutes times 0.1/15 is the same as dividing by 150, clamped to 1 below: 75
        // minutes gives 0.5 and 200 minutes gives 1.
        var progress = (float)currData.statistics.weeklyValidMinutes * 0.1f / 15.0f;
        _currentInfoUi.ProgressNumberLabel.text = string.Format("{0}/150 分钟" , currData.statistics.weeklyValidMinutes);

        if (progress > 1f) progress = 1f;
        _currentInfoUi.Activetime.fillAmount = progress;
        // A vip value above zero shows the badge; any other value leaves it as it was.
        if (currData.vip > 0) {
            vipSprite.gameObject.SetActive(true);
        }

        // 获取会员卡余额；
        this.motionMoneyNum.text = currData.availableBalance.ToString();
        recordNum = ResultCommiter.instance.GetResultNum();
        // While an upload is running, the progress text is shown and the button stays disabled;
        // otherwise the pending count is shown and the button appears only if records remain.
        if (ResultCommiter.instance.isUploaing)
        {
            OnUpdateNum(true);
            upLoadDataBtn.isEnabled=false;
        }
        else
        {
            upLoadLabel.text = string.Format("有{0}条记录未上传，点击上传", recordNum);
            upLoadDataBtn.gameObject.SetActive (recordNum > 0);
            upLoadDataBtn.isEnabled=true;
        }

    }

    /// <summary>
    /// Returns the value of the first range containing s, or "*" when none does. For example, 45
    /// falls in 41 to 90 and gives "***", while 2 gets the default "*".
    /// </summary>
    string scoreToString(int s) {
        string t = "*";
        foreach (ScoreToStringItem i in socreToStrings) {
            if (s >= i.lower && s <= i.upper) {
                t = i.value;
                break;
            }
        }
        return t;
    }


    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Both checks run, and Hide and hideBind are invoked by method name after 0.1 seconds.
            if (UICamera.IsCurrentDialog(gameObject)) Invoke("Hide", 0.1f);
            if (UICamera.IsCurrentDialog(bindAccountUI)) Invoke("hideBind", 0.1f);
        }
    }

    public void ChangeAccount() {
        MessageBox.instance.SetTitle("友情提示");
        MessageBox.instance.ShowOkCancel("切换账号后现在的账号会丢失\n请确认现在账号已经在社区捆绑手机或者邮箱。", "确定", "取消", switchAccount, null);
    }

    void switchAccount() {
        // Clears the cached game list, closes this dialog and returns to the previous lobby step.
        GameManager.mygamelist.Clear();
        Hide();
        lobby.GoPrevious();
    }

    public void showBind() {
        UICamera.PushSelection(bindAccountUI);
        bindAccountUI.SetActive(true);
        StartCoroutine(loadBindQR());
    }
    
    IEnumerator loadBindQR() {
        NWWW.NAsyncCallback onLoadImage = delegate (bool success, object data, object extra) {
            // The download object is hidden whether or not the request succeeded.
            download.SetActive(false);
            if (success) {
                NWWW www = extra as NWWW;
                bindQR.mainTexture = www.texture;
            }
        };

        // The link carries the user's token and is URL-escaped, so the QR image request receives
        // the whole link as a single query value.
        string link = string.Format("{0}/learners/tokens/authenticate?tokens={1}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token);

        string qrapi = BrarezaSetting.CurrStaticHost + "/qrcodes/link.png";
        string url = string.Format("{0}?link={1}", qrapi, WWW.EscapeURL(link));
        yield return StartCoroutine(NWWW.doWebAsyncAccess(url, onLoadImage, null, this));
    }

    void hideBind() {
        bindAccountUI.SetActive(false);
        UICamera.PopSelection();
    }
}
