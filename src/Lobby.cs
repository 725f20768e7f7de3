/*
 * Runs the lobby step of a flow. On entry it shows the landscape UI, optionally wipes installed
 * lessons, and starts a refresh coroutine. That coroutine pulls user data, images, statistics,
 * challenge info and, for new or just-buying users, the tag and game catalogue, then builds the
 * tag list and shows system posts. _isRefreshed is shared between the refresh coroutines and two
 * 15-second watchdogs that stop every coroutine on this component and offer retry or quit.
 * layoutId and tagName, read from the newest post, carry a pending jump to a tag or game until the
 * message box buttons or ActiveTagTab clear them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class Lobby : LogicalFlowAction {

    /// <summary>
    /// Layout id from the newest system post. When set, the post's OK button opens the tag that
    /// TagNameDic maps it to, and ActiveTagTab then clicks the matching lobby item and clears it.
    /// </summary>
    string layoutId = string.Empty;
    /// <summary>
    /// Tag name from the newest post; it is the OK target only when layoutId is empty.
    /// </summary>
    string tagName = string.Empty;

    public LobbyUI landScapeUI;
    /// <summary>
    /// The UI actually driven; OnEnter points it at landScapeUI, so every later access goes through
    /// the landscape layout.
    /// </summary>
    public LobbyUI lobbyUI;
    /// <summary>
    /// False while a refresh runs; the watchdogs read it after 15 seconds to decide whether loading
    /// stalled.
    /// </summary>
    bool _isRefreshed = false;
    /// <summary>
    /// Callback kept from the last RefreshVipData call so the WaitForStop retry button can rerun
    /// it.
    /// </summary>
    public System.Action Del;
    /// <summary>
    /// Delay handed to ShowNextOKCancel, read from the newest post's wait_sec.
    /// </summary>
    float waitSecond;
    UIGameList currGammeList;

    /// <summary>
    /// Order matters: lobbyUI is assigned before base.OnEnter and before RefershTask, since the
    /// refresh coroutines write into lobbyUI.
    /// </summary>
    override public void OnEnter() {
        Application.targetFrameRate = 60;
        Debug.Log("lobby entry");
        lobbyUI = landScapeUI;
        lobbyUI.gameObject.SetActive(true);
            base.OnEnter();

        // The gyroscope is enabled and its attitude logged; nothing else in this class reads it.
        Gyroscope gyro = Input.gyro;
        gyro.enabled = true;
        Debug.Log("物理角度  " + gyro.attitude.eulerAngles);

        RefershTask();

        // When saving lessons is off, the install folder under persistentDataPath and the
        // in-memory owned and installed game records are dropped on every entry.
        if (!GameConfig.enableSaveLesson)
        {
            string path = Application.persistentDataPath + "/GameInstall";
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }

            GameManager.mygamelist.Clear();
            // The 我的课程 list is emptied in place, so its key stays in gamelist.
            if (GameManager.gamelist.ContainsKey("我的课程"))
            {
                GameManager.gamelist["我的课程"].Clear();
            }
            GameManager.installGames.Clear();
        }

        //default config
        if (!PlayerPrefs.HasKey(BrarezaSetting._currentVersion))
        {
            // Applied only when the current-version key is missing; storing the key afterwards
            // keeps these defaults from overriding later changes under the same key.
            GameConfig.motionCheck = GameConfig.MotionCheck.High;
            GameConfig.enableHighShowBox = false;
            PlayerPrefs.SetInt(BrarezaSetting._currentVersion, 1);
        }
    }
    override public void OnExit() {
        // Unity's object bool test is false for a destroyed component, which then skips hiding the
        // UI and the base exit.
        if (this) {
            lobbyUI.gameObject.SetActive(false);
            base.OnExit();
        }
    }

    void Update() {
        // The lobby's keys act only while the lobby is the flow's step (not on the intro pages).
        if (currentCaller != this) return;
        // A key press with nothing focused (or only the NGUIBlock object) while the lobby dialog
        // is on top restores focus to the active tag, else to the first tag. The press is then
        // consumed, so Escape is not handled this frame.
        if (Input.anyKeyDown) {
            if (UICamera.selectedObject == null || UICamera.selectedObject.name == "NGUIBlock") 
            {
                if (UICamera.IsCurrentDialog()) {
                    if (lobbyUI.tagList.activeItem) {
                        UICamera.selectedObject = lobbyUI.tagList.activeItem.gameObject;
                    }
                    else if (lobbyUI.tagList.items.Count>0) {
                        UICamera.selectedObject = lobbyUI.tagList.items[0].gameObject;
                    }
                    return;
                }
            }
            if (Input.GetKeyDown(KeyCode.Escape)) {
                if (UICamera.IsCurrentDialog()) {
                    // GoExit runs 0.1 s later through Invoke by method name, so renaming GoExit
                    // breaks this call.
                    Invoke("GoExit", 0.1f);
                }
                
            }
        }
    }

    /// <summary>
    /// Shows the loading status and starts the full refresh; it is also the retry action of the
    /// WaitForStopCon dialog.
    /// </summary>
    void RefershTask() {
        AppStatus.instance.Show("正在获取用户数据");
        StartCoroutine(DoRefreshTask());
    }
    /// <summary>
    /// There are two paths. A new user, or one who just bought a game, reloads user data, both
    /// images, statistics and the whole tag catalogue. Otherwise the cached user data repaints the
    /// header and only statistics and challenge info are fetched. Each step is awaited in turn, so
    /// a stalled request leaves _isRefreshed false for the watchdog.
    /// </summary>
    IEnumerator DoRefreshTask() {
        _isRefreshed = false;
        // The watchdog starts before any request, so its 15-second limit covers the whole
        // sequence.
        StartCoroutine(WaitForStopCon());
        // Emptied here; ActiveTagTab later indexes it by layoutId.
        GameManager.LobbyItemsDic.Clear();
        if (BrarezaSetting.currUser.newuser || GameManager.hasbuygame == true) {
            Debug.Log("main first loading");
            // Reset before loading, so a later entry takes the cached path unless another purchase
            // sets it again.
            GameManager.hasbuygame = false;
            yield return StartCoroutine(getUserData());
            yield return StartCoroutine(loadHeadImage());
            yield return StartCoroutine(loadBannerImage());

            yield return StartCoroutine(DogetUserStatistics());
            AppStatus.instance.Show("正在获取课件列表");
            // loadTag fills GameManager.gamelist and TagNameDic through tagDataConverter before
            // setupTagList runs below.
            yield return StartCoroutine(loadTag());
        }
        else {
            lobbyUI.nickname.text = BrarezaSetting.currUser.data.nickname;
            if (BrarezaSetting.currUser.data.headImage != null) {
                lobbyUI.icon.mainTexture = BrarezaSetting.currUser.data.headImage;
            }
            lobbyUI.banner.mainTexture = BrarezaSetting.currUser.data.bannerImage;
            lobbyUI.banner.fixedAspect = true;
            yield return StartCoroutine(DogetUserStatistics());
            yield return StartCoroutine(DogetUserChallegeInfo());
            if (BrarezaSetting.currUser.data.vip > 0) {
                lobbyUI.vipImg.gameObject.SetActive(true);
            }
        }
        setupTagList();
        // With at least two tags, the second one (index 1) becomes the key target above the game
        // list and below the avatar, and it takes focus.
        if (lobbyUI.tagList.items.Count > 1) {
            var activeTest = lobbyUI.tagList.items[1].gameObject;
            lobbyUI.gameListHelper.onUp = activeTest;
            lobbyUI.icon.GetComponent<UIKeyNavigation>().onDown = activeTest;
            UICamera.selectedObject = activeTest;
        }

        yield return StartCoroutine(getMeassage());
        // newuser is cleared only after getMeassage, because its callback reads the flag to decide
        // whether a post without a layout is still shown.
        if (BrarezaSetting.currUser.newuser) {

            BrarezaSetting.currUser.newuser = false;
            yield return StartCoroutine(DogetUserChallegeInfo());
                
            }
        // The VIP badge appears for VIP users or when the debug-paid switch is on.
        if (BrarezaSetting.currUser.data.vip > 0 || BrarezaSetting._debugPaid) {
            lobbyUI.vipImg.gameObject.SetActive(true);
            GameConfig.usegif = true;
            GameConfig.enableUseGif = true;
        }
        else
        {
            GameConfig.usegif = false;
            GameConfig.enableUseGif = false;
        }

        GameConfig.usegif = false;
        GameConfig.enableUseGif = false;
        // Marked done before hiding the status, so a watchdog that fires later does nothing.
        _isRefreshed = true;
        AppStatus.instance.Hide();
    }
    /// <summary>
    /// Watchdog for DorefreshVipData. After 15 s without completion it hides the status and offers
    /// retry (RefreshVipData with the stored Del) or quit. StopAllCoroutines halts every coroutine
    /// on this component, including pending loads and the other watchdog.
    /// </summary>
    IEnumerator WaitForStop()
    {
        yield return new WaitForSeconds(15f);
        if (!_isRefreshed)
        {
            AppStatus.instance.Hide();
            MessageBox.instance.ShowOkCancel("网络连接不稳定\n请重新连接网络后重试", "重试", "退出应用", delegate ()
            {
                RefreshVipData(Del);
            
            }, Application.Quit);
            Debug.Log("VipData超过15秒没有加载完");
            StopAllCoroutines();
        }
    }
    /// <summary>
    /// Public entry point that reloads user data and both images and then runs del; del is also
    /// stored in Del for the retry button.
    /// </summary>
    public void RefreshVipData(System.Action del)
    {
        StartCoroutine(DorefreshVipData(del));
        Del = del;
    }
    /// <summary>
    /// Unlike DoRefreshTask this skips statistics, tags and posts. del runs only after all three
    /// loads finish, and before _isRefreshed is set.
    /// </summary>
    IEnumerator DorefreshVipData(System.Action del)
    {
        _isRefreshed = false;
        StartCoroutine(WaitForStop());
        AppStatus.instance.Show("正在获取用户数据");
        yield return StartCoroutine(getUserData());
        yield return StartCoroutine(loadHeadImage());
        yield return StartCoroutine(loadBannerImage());
        AppStatus.instance.Hide();
        if (del != null)
        {
            del();
        }
        _isRefreshed = true;
    }
    /// <summary>
    /// Watchdog for DoRefreshTask; its retry button restarts the whole refresh through RefershTask,
    /// which starts a fresh watchdog.
    /// </summary>
    IEnumerator WaitForStopCon()
    {
        yield return new WaitForSeconds(15f);
        if (!_isRefreshed)
        {
            AppStatus.instance.Hide();
            MessageBox.instance.ShowOkCancel("网络连接不稳定\n请重新连接网络后重试", "重试", "退出应用", RefershTask, Application.Quit);
            Debug.Log(" 超过15秒没有加载完");
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// The callback both caches the texture on the user data and shows it, so a failed request
    /// leaves the previous head image. An empty URL yields one frame, and the caller's sequence
    /// continues.
    /// </summary>
    IEnumerator loadHeadImage() {
        NWWW.NAsyncCallback onLoadImage = delegate (bool success, object data, object extra) {
            if (success) {
                NWWW wwwObj = extra as NWWW;
                BrarezaSetting.currUser.data.headImage = wwwObj.texture as Texture2D;
                lobbyUI.icon.mainTexture = BrarezaSetting.currUser.data.headImage;
            }
        };
        string url = BrarezaSetting.currUser.data.headImageURL;
        if (!string.IsNullOrEmpty(url)) {
            yield return StartCoroutine(NWWW.doWebAsyncAccess(url, onLoadImage, null, this));
        }
        else {
            yield return null;
        }
    }
    /// <summary>
    /// Works like loadHeadImage, except that an empty URL skips the yield and fixedAspect is set
    /// again after each new banner.
    /// </summary>
    IEnumerator loadBannerImage() {
        NWWW.NAsyncCallback onLoadImage = delegate (bool success, object data, object extra) {
            if (success) {
                NWWW wwwObj = extra as NWWW;
                BrarezaSetting.currUser.data.bannerImage = wwwObj.texture as Texture2D;
                lobbyUI.banner.mainTexture = BrarezaSetting.currUser.data.bannerImage;
                lobbyUI.banner.fixedAspect = true;
            }
        };
        string url = BrarezaSetting.currUser.data.bannerurl;
        if (!string.IsNullOrEmpty(url)) {
            yield return StartCoroutine(NWWW.doWebAsyncAccess(url, onLoadImage, null, this));
        }
    }

    /// <summary>
    /// Makes two requests in sequence. Learner info replaces currUser.data and stores the nickname
    /// in PlayerPrefs under nickName plus the saved userNumber, which defaults to 0 (for example
    /// nickName0). The games request then rebuilds userGames from each entry's code.
    /// </summary>
    IEnumerator getUserData() {
        NWWW.NAsyncCallback getUserData = delegate (bool success, object data, object extra) {
            if (success) {
                Hashtable info = data as Hashtable;
                if ((bool)info["status"]) {
                    BrarezaSetting.currUser.data = UserData.Convert(info);
                    BrarezaSetting.instance._currUser = BrarezaSetting.currUser;
                    lobbyUI.nickname.text = BrarezaSetting.currUser.data.nickname;
                    int userNumber = PlayerPrefs.GetInt("userNumber", 0);
                    PlayerPrefs.SetString("nickName" + userNumber, BrarezaSetting.currUser.data.nickname);
                }
            }
        };
        string url = string.Format("{0}/learners/info?tokens={1}&version=3&auth_string={2}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token, BrarezaSetting.sParam);
        yield return StartCoroutine(NWWW.doWebAsyncAccess(url, getUserData, null, this));

        NWWW.NAsyncCallback getUserGamesData = delegate (bool success, object data, object extra) {
            if (success) {
                Hashtable info = data as Hashtable;
                if ((bool)info["status"]) {
                    Hashtable ret = info["detail"] as Hashtable;
                    ArrayList array = ret["games"] as ArrayList;
                    // Cleared only inside a successful, status-true response, so a failed call
                    // keeps the previous list.
                    BrarezaSetting.currUser.userGames.Clear();
                    foreach (Hashtable item in array) {
                        string code = item["code"] as string;
                        BrarezaSetting.currUser.userGames.Add(code);
                    }
                }
            }
        };
        url = string.Format("{0}/learners/games?tokens={1}&version=3&auth_string={2}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token, BrarezaSetting.sParam);
        yield return StartCoroutine(NWWW.doWebAsyncAccess(url, getUserGamesData, null, this));
    }
    /// <summary>
    /// Public hook to refetch statistics alone; on success the callback also refreshes userDialog.
    /// </summary>
    public void RefreshStatics() {
        StartCoroutine(DogetUserStatistics());
    }
    IEnumerator DogetUserStatistics() {
        NWWW.NAsyncCallback getUserStatistics = delegate (bool success, object data, object extra) {
            if (success) {
                Hashtable info = data as Hashtable;
                if ((bool)info["status"]) {
                    Hashtable ret = info["detail"] as Hashtable;
                    Hashtable data1 = ret["statistics"] as Hashtable;
                    BrarezaSetting.currUser.data.statistics.SetData(data1);
                    lobbyUI.userDialog.SetInfo(BrarezaSetting.currUser.data);
                }
            }
        };

        string url = string.Format("{0}/learners/statistics?tokens={1}&version=3&auth_string={2}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token, BrarezaSetting.sParam);
        yield return StartCoroutine(NWWW.doWebAsyncAccess(url, getUserStatistics, null, this));
    }
    /// <summary>
    /// The request path includes BrarezaSetting.TimeStamp, and the data is read from result rather
    /// than from detail as the other endpoints here do.
    /// </summary>
    IEnumerator DogetUserChallegeInfo() {
        NWWW.NAsyncCallback getUserChallegeInfo = delegate (bool success, object data, object extra) {
            if (success) {
                Hashtable info = data as Hashtable;
                if ((bool)info["status"]) {
                    Hashtable ret = info["result"] as Hashtable;
                    BrarezaSetting.currUser.data.ChallengeDate.SetData(ret);
                }
            }
        };

        string url = string.Format("{0}/learners/challenges/{1}?tokens={2}&version=3&auth_string={3}", BrarezaSetting.currApiHost, BrarezaSetting.TimeStamp, BrarezaSetting.currUser.token, BrarezaSetting.sParam);
        yield return StartCoroutine(NWWW.doWebAsyncAccess(url, getUserChallegeInfo, null, this));
    }
    /// <summary>
    /// Builds a challenge reminder from StatusVaule before the request: 2 gives the start date, 3
    /// the current cycle and the cycles left, 4 success or failure. The posts callback then decides
    /// which dialog, if any, to show and which tag to open.
    /// </summary>
    IEnumerator getMeassage() {
        ChallengeDate challengeDate = BrarezaSetting.currUser.data.ChallengeDate;
        string desc = string.Empty;
        if (challengeDate.StatusVaule == 2) {
            desc = string.Format("挑战提醒：\n你有一个即将开始的挑战, 将于{0:yyyy年M月d日}开始\n请做好准备迎接挑战！\n可在社区中查看详情", challengeDate.StartTime);
        }
        else if (challengeDate.StatusVaule == 3) {
            // Example: MaxTime 4 and CurrentTime 4 leave 0, so the last-period text is used;
            // CurrentTime 2 instead shows 2 remaining.
            if (challengeDate.MaxTime - challengeDate.CurrentTime == 0) {
                desc = string.Format("挑战提醒：\n你有一个正在进行中的挑战,今天是挑战第 {1} {0}，这是挑战最后一周\n可在社区中查看详情", challengeDate.CycleDesc, challengeDate.CurrentTime, challengeDate.MaxTime - challengeDate.CurrentTime);
            }
            else {
                desc = string.Format("挑战提醒：\n你有一个正在进行中的挑战,今天是挑战第 {1} {0}，离结束还有 {2} {0}\n可在社区中查看详情", challengeDate.CycleDesc, challengeDate.CurrentTime, challengeDate.MaxTime - challengeDate.CurrentTime);
            }
        }
        else if (challengeDate.StatusVaule == 4) {
            // Failure text when fewer finishes than required, e.g. RequireTimes 3 with
            // FinishedTimes 2; 3 with 3 counts as success.
            desc = string.Format(challengeDate.RequireTimes > challengeDate.FinishedTimes ? "挑战提醒：\n上次挑战失败, 请在社区中查看详情" : "挑战提醒：\n上次挑战成功, 请在社区中查看详情");
        }
        NWWW.NAsyncCallback getMsg = delegate (bool success, object data, object extra) {
            if (success) {
                Hashtable info = data as Hashtable;

                if ((bool)info["status"]) {
                    Hashtable detail = info["detail"] as Hashtable;
                    ArrayList array = detail["posts"] as ArrayList;
                    // Only the last post supplies wait_sec, layout and tag, but every post's
                    // content is still shown in order.
                    if (array.Count > 0) {
                        List<string> postdata = new List<string>();
                        waitSecond = 0f;
                        layoutId = string.Empty;
                        tagName = string.Empty;
                        Hashtable item = array[array.Count - 1] as Hashtable;
                        waitSecond = (float)item["wait_sec"];
                        var layout = item["layout"] as Hashtable;
                        if (layout != null) {
                            layoutId = (string)layout["id"];
                        }
                        var tag = item["tag"] as Hashtable;
                        if (tag != null) {
                            tagName = (string)tag["name"];
                        }
                        // A returning user sees nothing when the newest post has no layout. New
                        // users see the posts anyway, since newuser is still true during this
                        // call.
                        if (string.IsNullOrEmpty(layoutId) && !BrarezaSetting.currUser.newuser) {
                            return;
                        }
                        Debug.Log("waitSecond " + waitSecond + " layoutId " + layoutId + " tagName " + tagName);
                        for (int i = 0; i < array.Count; i++) {
                            item = array[i] as Hashtable;
                            postdata.Add((string)item["content"]);
                        }

                        // The reminder is appended for any status above 1. Only 2, 3 and 4 set
                        // desc, so another value appends an empty string and the check below takes
                        // its else branch.
                        if (BrarezaSetting.currUser.data.ChallengeDate.StatusVaule > 1) {
                            postdata.Add(desc);
                        }

                        // Only the last entry is tested: if it is empty, no paging dialog or tag
                        // jump happens.
                        if (!string.IsNullOrEmpty(postdata[postdata.Count - 1])) {
                            if (!string.IsNullOrEmpty(layoutId)) {
                                // OK opens the tag mapped to the layout and keeps layoutId, so
                                // ActiveTagTab clicks that game. An unmapped layout falls back to
                                // the second tag and drops layoutId. Cancel clears both values and
                                // opens the second tag.
                                MessageBox.instance.ShowNextOKCancel(postdata.ToArray(), delegate () {
                                    if (GameManager.TagNameDic.ContainsKey(layoutId)) {
                                        Debug.Log(layoutId + "layout对应的tag  " + GameManager.TagNameDic[layoutId]);
                                        activeTag(GameManager.TagNameDic[layoutId]);
                                    }
                                    else {
                                        layoutId = string.Empty;
                                        activeTag(lobbyUI.tagList.items[1].text);
                                    }
                                    tagName = string.Empty;
                                }, delegate () {
                                    tagName = string.Empty;
                                    layoutId = string.Empty;
                                    activeTag(lobbyUI.tagList.items[1].text);
                                }, waitSecond);
                            }
                            else if (!string.IsNullOrEmpty(tagName)) {
                                // With only a tag name, OK opens that tag and Cancel opens the
                                // second tag.
                                MessageBox.instance.ShowNextOKCancel(postdata.ToArray(), delegate () {
                                    activeTag(tagName);
                                    tagName = string.Empty;
                                }, delegate () {
                                    tagName = string.Empty;
                                    activeTag(lobbyUI.tagList.items[1].text);
                                }, waitSecond);
                            }
                            else {
                                // With no target, the posts are only paged through, with no
                                // callbacks and no wait.
                                MessageBox.instance.ShowNextOKCancel(postdata.ToArray(), null, null, 0f);
                            }

                        }
                        else {
                            // Shows and then immediately hides an OK box, so nothing stays on
                            // screen.
                            MessageBox.instance.ShowOK("ok", "ok", null);
                            MessageBox.instance.Hide();
                        }

                    }
                    else {
                        // With no posts, the second tag is opened directly.
                        activeTag(lobbyUI.tagList.items[1].text);
                    }
                }
            }
        };
        string url = string.Format("{0}/learners/posts/top/system?tokens={1}&version=3&auth_string={2}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token, BrarezaSetting.sParam);
        yield return StartCoroutine(NWWW.doWebAsyncAccess(url, getMsg, null, this));
    }
    void ChoseTag() {
        // Opens the tag that TagNameDic maps the pending layoutId to.
        activeTag(GameManager.TagNameDic[layoutId]);
    }
    public void Config() {
        // Opens settings and passes the click to ActionAnalyses.UploadData.
        ConfigDialog.instance.Show();
        ActionAnalyses.instance.UploadData(string.Empty, 0, "点击设置");
    }
    public void GoBBS() {
        // Opens the token authenticate page in the system browser with an empty redirect; GoShop
        // differs only by its /shop redirect.
        string url = string.Format("{0}/learners/tokens/authenticate?tokens={1}&redirect={2}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token, string.Empty);
        Application.OpenURL(url);
    }
    public void GoShop() {
        string url = string.Format("{0}/learners/tokens/authenticate?tokens={1}&redirect={2}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token, "/shop");
        Application.OpenURL(url);
    }
    /// <summary>
    /// Tag that was active when the exit prompt opened, restored if the user cancels.
    /// </summary>
    string _currentTagName;
    public void GoExit() {
        // Acts only when no message box or user dialog is open. With keyboard navigation on, the
        // first tag is activated behind the prompt, escCancel is turned off for it, and Cancel
        // reactivates the saved tag.
        if (!MessageBox.instance.IsShow() && !lobbyUI.userDialog.IsShow()) {
            _currentTagName = lobbyUI.tagList.activeItem.label.text;
            if (lobbyUI.tagList.items.Count > 0 && GameConfig.enableKeboard) {
                activeTag(lobbyUI.tagList.items[0].text);
            }

            MessageBox.instance.escCancel = false;
            MessageBox.instance.ShowOkCancel("您确定要退出吗？", "退出", "取消", Application.Quit, delegate () {
                activeTag(_currentTagName);
            });
        }
    }

    /// <summary>
    /// Turns the tags response into the list of tag-name records returned to GameTag.GetTagsList.
    /// As side effects it fills GameManager.gamelist with one DownloadableGame list per tag and
    /// TagNameDic with a tag for each layout_id. A false status returns an empty list.
    /// </summary>
    ArrayList tagDataConverter(string text) {
        Hashtable info = JSON.JsonDecode(text) as Hashtable;
        ArrayList dataArray = new ArrayList();
        if ((bool)info["status"]) {
            ArrayList results = info["results"] as ArrayList;

            foreach (Hashtable tag in results) {
                Hashtable t = new Hashtable();
                t["name"] = (string)tag["name"];
                // The tag record is added even when it has no games, but gamelist gets an entry
                // only when games is present.
                dataArray.Add(t);

                ArrayList games = tag["games"] as ArrayList;
                if (games != null) {
                    List<DownloadableGame> gameArray = new List<DownloadableGame>();

                    foreach (Hashtable game in games) {
                        Hashtable games_package = game["games_package"] as Hashtable;

                        Hashtable layout = game["layout"] as Hashtable;
                        Hashtable type = game["type"] as Hashtable;

                        Hashtable g = new Hashtable();
                        g["tagname"] = (string)t["name"];
                        g["name"] = (string)game["name"];
                        g["code"] = (string)game["code"];
                        g["popular"] = game["popular"];
                        g["id"] = (string)game["id"];
                        g["layout_id"] = (string)game["layout_id"];
                        g["param"] = (string)game["params"];
                        // paid comes from the debug override when that is set; a free game is then
                        // forced to paid true, so free wins over both the server value and the
                        // override.
                        if (BrarezaSetting._debugPaid)
                            g["paid"] = BrarezaSetting._debugPaidValue;
                        else
                            g["paid"] = game["paid"];

                        bool thisfree = (bool)game["free"];
                        g["free"] = thisfree;
                        if (thisfree)
                            g["paid"] = true;
                        g["type"] = type["value"];
                        g["layout"] = layout["value"];
                        // The package block and each video block are optional; missing ones leave
                        // their keys absent from g.
                        if (games_package != null) {
                            Hashtable main_vod = games_package["main_vod"] as Hashtable;
                            Hashtable side_vod = games_package["side_vod"] as Hashtable;
                            Hashtable tutorial_vod = games_package["tutorial_vod"] as Hashtable;
                            g["url"] = (string)games_package["url"];
                            g["version"] = MyUtility.stringToVersion((string)games_package["version"]);
                            g["md5"] = (string)games_package["md5"];
                            g["imageUrl"] = (string)games_package["image_url"];
                            g["imageVersion"] = MyUtility.stringToVersion((string)games_package["image_version"]);
                            g["guideimageUrl"] = (string)games_package["guide_image_url"];
                            g["size"] = games_package["size"];
                            if (main_vod != null) {
                                g["main_vod"] = (string)main_vod["url"];
                                g["main_vod_size"] = main_vod["size"];
                            }
                            if (side_vod != null) {
                                g["side_vod"] = (string)side_vod["url"];
                                g["side_vod_size"] = side_vod["size"];
                            }
                            if (tutorial_vod != null) {
                                g["tutorial_vod"] = (string)tutorial_vod["url"];
                                g["tutorial_vod_size"] = tutorial_vod["size"];
                            }
                        }

                        // The author QR code is copied only when games_author exists and is not
                        // null.
                        if (game.ContainsKey("games_author")) {
                            Hashtable games_author = game["games_author"] as Hashtable;
                            if (games_author != null) {
                                Hashtable weixin_qrcode = games_author["qr_code"] as Hashtable;
                                g["weixinQRCode"] = weixin_qrcode["weixin"];
                            }
                        }
                        gameArray.Add(new DownloadableGame(g));
                        // The first tag wins: a layout listed under several tags maps to the
                        // earliest one in response order.
                        if (!GameManager.TagNameDic.ContainsKey((string)game["layout_id"]))
                        {
                            GameManager.TagNameDic.Add((string)game["layout_id"], (string)t["name"]);
                        } 
                    }
                    // Keyed by tag name; loadTag clears gamelist and adds the 我的课程 entry before
                    // this runs.
                    GameManager.gamelist.Add((string)t["name"], gameArray);

                }
            }
        }

        return dataArray;
    }
    /// <summary>
    /// Resets gamelist to just the empty 我的课程 list, then hands tagDataConverter to
    /// GameTag.GetTagsList to parse the response.
    /// </summary>
    IEnumerator loadTag()
    {
            GameManager.gamelist.Clear();
            GameManager.gamelist.Add("我的课程", new List<DownloadableGame>());
            string url = string.Format("{0}/learners/games/tags?tokens={1}&version=3&auth_string={2}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token, BrarezaSetting.sParam);
            yield return StartCoroutine(GameTag.GetTagsList(url, this, tagDataConverter));
    }


    /// <summary>
    /// Rebuilds the tag buttons from GameTag.GetTags, showing null tags as empty labels, and links
    /// the tag and game-list key helpers. It activates the first tag only when there are at least
    /// two.
    /// </summary>
    public void setupTagList() {

        lobbyUI.tagList.Clear();
        List<GameTag> tags = GameTag.GetTags();
        foreach (GameTag t in tags) {
            lobbyUI.tagList.Add(t != null ? t.name : string.Empty);
        }

        lobbyUI.tagList.SetButtonKey(lobbyUI.tagHelper, lobbyUI.gameListHelper);
        if (lobbyUI.tagList.items.Count > 1) {
            activeTag(lobbyUI.tagList.items[0].text);
        }
    }

    /// <summary>
    /// Acts only if the active tag item is active. It points navigation from tagHelper's up target
    /// and from the game list back at this tag, then rebuilds the right panel. The tag's right key
    /// is set after setupGameList because that call decides gameListHelper.onRight.
    /// </summary>
    public void ActiveTagTab() {

        if (lobbyUI.tagList.activeItem.active) {
            lobbyUI.tagHelper.onUp.gameObject.GetComponent<UIKeyNavigation>().onDown = lobbyUI.tagList.activeItem.gameObject;
            lobbyUI.gameListHelper.onLeft = lobbyUI.tagList.activeItem.gameObject;
            Debug.Log(lobbyUI.tagList.activeItem.text);
            setupGameList(lobbyUI.tagList.activeItem.text);

            lobbyUI.tagList.activeItem.GetComponent<UIKeyNavigation>().onRight = lobbyUI.gameListHelper.onRight;

            // Scrolls the tag list by 80 units when the active tag's world y falls outside the
            // limits tested here; RestrictWithinBounds then clamps the scroll.
            if (-(lobbyUI.tagList.activeItem.transform.position.y - 0.7f) > 1.3f)
            {
                lobbyUI.tagList.scrollView.MoveRelative(new Vector3(0f, 80f, 0f));
            }
            else if (lobbyUI.tagList.activeItem.transform.position.y > 0.7f)
            {
                lobbyUI.tagList.scrollView.MoveRelative(new Vector3(0f, -80f, 0f));
            }
            if (lobbyUI.tagList.activeItem.transform.localPosition.y > -lobbyUI.tagList.activeItem.transform.GetChild(0).GetComponent<UITexture>().height)
            {
                lobbyUI.tagList.Layout();
            }
            lobbyUI.tagList.scrollView.RestrictWithinBounds(true);
            Debug.Log("ActiveTagTab key Count " + GameManager.LobbyItemsDic.Count);
            // A pending layoutId from a post clicks that game's item. After the click, its status
            // chooses continue-install, train or download, and layoutId is cleared so the jump
            // happens once.
            if (!string.IsNullOrEmpty(layoutId))
            {
                GameManager.LobbyItemsDic[layoutId].Click(delegate ()
                {
                    Debug.Log(" layoutId state " + GameManager.LobbyItemsDic[layoutId].gameStatus);
                    if (GameManager.LobbyItemsDic[layoutId].gameStatus == UIGameListItem.ItemStatus.NeedContinue)
                    {
                        GameManager.LobbyItemsDic[layoutId].TipInstall(GameManager.LobbyItemsDic[layoutId].gameObject);
                    }
                    else if (GameManager.LobbyItemsDic[layoutId].gameStatus == UIGameListItem.ItemStatus.CanPlay)
                    {
                        GameManager.LobbyItemsDic[layoutId].Dotrain(GameManager.LobbyItemsDic[layoutId].gameObject);
                    }
                    else
                    {
                        GameManager.LobbyItemsDic[layoutId].DoDownload();
                    }
                     
                    layoutId = string.Empty;
                    });
                }
        }
    }

    public void activeTag(string tag) {
        // Starts unloading unused assets in the background and activates the tag item by its label
        // text.
        StartCoroutine(doRelease());
        lobbyUI.tagList.ActiveItem(tag);
    }

    IEnumerator doRelease()
    {
        // Resources.UnloadUnusedAssets returns an AsyncOperation, which this coroutine waits on.
        yield return Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Recent-game slots taken from whichever info panel is in use; setlastgames fills them.
    /// </summary>
    GameObject[] _lastgames;
    private void setupGameList(string tag) {
        // Published builds use the challenge info panel, others the normal one.
        MyInfoUI _myInfoUI = BrarezaSetting.IsPublished?lobbyUI.MyInfoChallengeUI: lobbyUI.MyInfoNormalUI;
        _lastgames = _myInfoUI.LastGameObjects;
        // The 我的 tag swaps the game grid for the info panel and sends left from its children 0, 4
        // and 8 back to the active tag.
        if (tag.Equals("我的")) {
            lobbyUI.gameListNormal.gameObject.SetActive(false);
            _myInfoUI.gameObject.SetActive(true);
            
            lobbyUI.gameListHelper.onRight = _myInfoUI.transform.GetChild(0).gameObject;
            _myInfoUI.transform.GetChild(0).GetComponent<UIKeyNavigation>().onLeft = lobbyUI.gameListHelper.onLeft;
            _myInfoUI.transform.GetChild(4).GetComponent<UIKeyNavigation>().onLeft = lobbyUI.gameListHelper.onLeft;
            _myInfoUI.transform.GetChild(8).GetComponent<UIKeyNavigation>().onLeft = lobbyUI.gameListHelper.onLeft;
            setlastgames();
        }
        else {
            lobbyUI.gameListNormal.gameObject.SetActive(true);
            _myInfoUI.gameObject.SetActive(false);
            lobbyUI.gameListNormal.Clear();
            // Items are added in list order, so items[i] matches ls[i] in the badge loop below.
            List<DownloadableGame> ls = GameManager.GetGameListWithTag(tag);
            foreach (DownloadableGame a in ls) {
                    lobbyUI.gameListNormal.Add(a, true);
            }
            for (int i = 0; i < ls.Count; i++) {
                DownloadableGame game = ls[i];

                bool hasInstall = GameManager.IsLayoutIDInstalled(game.layoutID);

                // Corner badges reflect install state by layout id, plus the free, paid and type
                // flags.
                lobbyUI.gameListNormal.items[i].ShowConner(hasInstall, game.free, game.paid, game.type);
            }
            
            // Repositions on the next update; the right key goes to the first game when there is
            // one.
            lobbyUI.gameListNormal.root.repositionNow = true;
            if (lobbyUI.gameListNormal.root.transform.childCount> 0)
            {
                lobbyUI.gameListHelper.onRight = lobbyUI.gameListNormal.root.transform.GetChild(0).gameObject;
            }
            lobbyUI.gameListNormal.SetupButtonKey(lobbyUI.gameListHelper);

            lobbyUI.gameListNormal.uianchor.enabled = true;
        }
        // Reports the shown tag to ActionAnalyses.
        ActionAnalyses.instance.UploadData(string.Empty, 0, lobbyUI.tagList.activeItem.text);
    }

    public void resettablepos()
    {
        // Moves the game grid root back to its local origin.
        lobbyUI.gameListNormal.root.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Hides every recent-game slot, then fills them in the order saved in the semicolon-separated
    /// lastgames pref, stopping at the first empty or unknown code. Example: a;b;;c shows a and b
    /// only.
    /// </summary>
    public void setlastgames()
    {

        for (int i = 0; i < _lastgames.Length; i++)
        {
            _lastgames[i].SetActive(false);
        }
        string[] str = PlayerPrefs.GetString("lastgames", string.Empty).Split(';');
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].Length>0 && !string.IsNullOrEmpty(str[i]) && GameManager.GetGameInfo(str[i])!=null)
            {
                _lastgames[i].SetActive(true);
                _lastgames[i].GetComponent<UIGameListItem>().SetGame(GameManager.GetGameInfo(str[i]));
            }
            else
            {
                break;
            }
        }
    }

}
