/*
 * Drives one course tile in an NGUI list. SetGame fills the tile's name, star string, cover image
 * and corner badge from a DownloadableGame, and works out gameStatus from GameManager's install
 * and list checks. A click runs Click, which fetches the course's package data from the API and
 * copies it back into the same DownloadableGame. It then re-runs SetGame and either opens the
 * detail page (OpenPage, then getinfopic) or goes to the delete checks. The detail page picks its
 * download, install or play button from gameStatus; DoDownload hands the game to GameManager with
 * OnInstall as the progress callback. Cover textures are shared between all tiles through a static
 * cache of weak references keyed by URL.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGameListItem : MonoBehaviour
{
    public UILabel textLabel;
    public UITexture mainTexture;
    public UITexture cornerTexture;
    public UILabel star;
    public UILabel progressLabel;
    public UIProgressBar percentSprite;
    public GameObject download;
    /// <summary>
    /// The game this tile shows. SetGame sets it, and getGameData overwrites its fields in place,
    /// so later handlers (OpenPage, DoDownload, LoadNext, the delete path) read the refreshed
    /// values. A SetGame call with null leaves it unchanged.
    /// </summary>
    private DownloadableGame dlg;
    public bool isConstant;
    public Texture2D defImage;
    public int row = 1;
    public int xRow;//当前课程表行号
    public int yColumn;//课程表列号
    /// <summary>
    /// Corner badge textures chosen in ShowConner: downloaded or free for free courses, depending
    /// on install state, and paid for paid ones.
    /// </summary>
    public Texture2D paid;
    public Texture2D downloaded;
    public Texture2D free;
    public GameObject infopage;
    public GameObject dlbtn;
    public GameObject playbtn;
    public GameObject jindutiao;
    public UIButton trainbtn;
    public UIButton tutorialbtn;
    public UITexture infopic;
    /// <summary>
    /// closeAD, adLable and lbBG are looked up under infopic only when a type 6 detail page opens;
    /// exitBtn is looked up in SetGame.
    /// </summary>
    private GameObject closeAD;
    private GameObject exitBtn;
    private UILabel adLable;
    private UISprite lbBG;
    /// <summary>
    /// Countdown in seconds for a type 6 page. It is set to 9 when the page opens, Update lowers it
    /// each frame, and the exit button stays hidden while it is positive.
    /// </summary>
    private float adTime;
    /// <summary>
    /// True while the type 6 countdown runs; Update ignores Escape while it is set.
    /// </summary>
    private bool isAd;
    private UITexture blurining;
    /// <summary>
    /// Guide image URL copied from the game in SetGame; getinfopic uses it as the key into the
    /// static image cache.
    /// </summary>
    private string infourl = string.Empty;
    /// <summary>
    /// Version read from the installed package's Version.txt. When the file is missing it keeps its
    /// previous value (0 at first). CheckVersionTrainBtn compares it with the client version.
    /// </summary>
    private float localVersion;
    /// <summary>
    /// Filled by GameManager.GetOldMD5 only on SetGame's not-installed path. A non-empty oldMD5 is
    /// uninstalled when a new download starts and is preferred on delete; oldIDs are relinked to
    /// the new package after install.
    /// </summary>
    private string oldMD5 = string.Empty;
    private List<string> oldIDs = new List<string>();
    /// <summary>
    /// Shared by every tile. It maps an image URL to a weak reference to its texture, so one loaded
    /// texture can be reused by other tiles without keeping it from being collected. A dead entry
    /// just makes the loader fall through to the file cache or network.
    /// </summary>
    private static Dictionary<string, WeakReference> iamgeCache = new Dictionary<string, WeakReference>();
    /// <summary>
    /// Handle of the 15-second timeout started by getGameData; the request callback stops it once a
    /// reply succeeds.
    /// </summary>
    private Coroutine waitForStopRoutine;
    /// <summary>
    /// Set in SetGame and changed by TipInstall, OnInstall and the download-failure handler;
    /// getinfopic reads it to choose the detail page's button. NeedBuy is not assigned anywhere in
    /// this class.
    /// </summary>
    public ItemStatus gameStatus;

    public enum ItemStatus
    {
        Unknown,        //未知状态
        CanPlay,        //可以游戏
        NeedDownload,   //需要下载
        NeedBuy,        //需要购买
        NeedUpdate,      //需要更新
        NeedContinue,   //下载但未完成安装
    }

    /// <summary>
    /// Shows one '*' per whole point of s, because the cast truncates: 3.7 gives "***". The label
    /// is hidden only when s is exactly 0.
    /// </summary>
    private void setStar(float s)
    {
        star.enabled = s != 0;
        star.text = new string('*', (int)s);
    }

    /// <summary>
    /// Fills the tile from g and decides gameStatus. A null g shows the placeholder image and text
    /// and returns before dlg is assigned, so dlg keeps any earlier game.
    /// </summary>
    public void SetGame(DownloadableGame g)
    {
        if (g == null)
        {
            cornerTexture.gameObject.SetActive(false);
            mainTexture.mainTexture = defImage;
            textLabel.text = "尚未开放";
            setStar(0);
            return;
        }else{
            dlg = g;
        }

        // Counts the non-empty parts of the package (package url plus main, side and tutorial
        // videos), giving 0 to 4. OnInstall divides by it to turn per-file progress into one
        // overall bar. The count is reset on every SetGame call.
        filenum = 0;    //用于统计下载进度
        if (g.url.Length > 0)
        {
            filenum += 1;
        }

        if (g.main_vod.Length > 0)
        {
            filenum += 1;
        }

        if (g.side_vod.Length > 0)
        {
            filenum += 1;
        }

        if (g.tutorial_vod.Length > 0)
        {
            filenum += 1;
        }

        textLabel.text = g.name;
        setStar(g.popular);
        infourl = g.guideimageurl;
        // Started as a coroutine, so SetGame carries on while the cover loads.
        StartCoroutine(setImage(g));

        // exitBtn and blurining are looked up again on each SetGame call; blurining is assigned
        // only when that child carries a UITexture.
        exitBtn = infopic.transform.Find("exit").gameObject;
        if (infopage.transform.Find("GameObject/BluriningTexture").gameObject.GetComponent<UITexture>())
        {
            blurining = infopage.transform.Find("GameObject/BluriningTexture").gameObject.GetComponent<UITexture>();
        }

        // The install folder is keyed by the package md5, e.g.
        // <persistentDataPath>/GameInstall/<md5>/Version.txt.
        string versionFile = Application.persistentDataPath + "/GameInstall/" + dlg.md5 + "/Version.txt";
        if (File.Exists(versionFile))
        {
            localVersion = TxtHelper.ReadVersionTxt(versionFile);
        }
        // A static shared by all tiles, so with several tiles the last SetGame call sets the
        // value.
        Loading.gameLocalVersion = localVersion;			//留着备用

        bool install = GameManager.IsInstalling(g);
        bool installed = GameManager.IsInstalled(dlg.md5);
        bool isInList = GameManager.IsInTheGameList(dlg.md5, dlg.layoutID);

        // The badge is hidden first so ShowConner only has to turn it on. A course that is neither
        // free nor paid ends with no badge.
        cornerTexture.gameObject.SetActive(false);
        ShowConner(installed, g.free, g.paid, g.type);

        // If GameManager reports this game as installing, the tile reattaches to that install
        // through DoDownload and gameStatus is left as it was.
        if (install)
        {
            DoDownload();
        }
        else
        {
            // Installed and listed gives CanPlay. Not installed gives NeedDownload. Installed but
            // not in the list gives NeedContinue, meaning the package is present but the course is
            // not yet added.
            if (installed && isInList)
            {
                //全部安装包和我的课程都显示出来 可以游戏
                gameStatus = ItemStatus.CanPlay;
            }
            else
            {
                if (!installed)
                {
                    //没有显示在课程列表里 全部安装包也没有 需要下载
                    gameStatus = ItemStatus.NeedDownload;
                    // Only on the not-installed path. It records an older package md5 for this
                    // layout and the ids that share it, which OnInstall and CheckDeleteGame use
                    // later.
                    oldMD5 = GameManager.GetOldMD5(dlg.layoutID, out oldIDs);
                }
                else
                {
                    //课程列表里没显示 全部安装包有安装包 该课程需要继续 
                    gameStatus = ItemStatus.NeedContinue;
                }
            }

            // An installed package whose recorded version differs from the server's becomes
            // NeedUpdate unless BrarezaSetting._skipUpdate is set. The test is plain inequality,
            // so a server version lower than the local one also counts.
            if (gameStatus == ItemStatus.CanPlay || gameStatus == ItemStatus.NeedContinue)
            {
                InstalledGame iglg = GameManager.getInstallGame(g.md5);
                if (!BrarezaSetting._skipUpdate && iglg.version != g.version)
                {
                    gameStatus = ItemStatus.NeedUpdate;
                }
            }
        }
    }

    /// <summary>
    /// Free wins over paid, and type 6 hides the badge at the end whatever was chosen. Example: a
    /// free type 4 course shows the free texture when not installed and the downloaded texture once
    /// installed.
    /// </summary>
    public void ShowConner(bool isInstalled, bool isFree, bool isPaid, int type)
    {
        //显示脚标
        if (isFree)
        {            //免费课程
            cornerTexture.gameObject.SetActive(true);
            cornerTexture.mainTexture = isInstalled ? downloaded : free;
        }
        else if (isPaid)
        {        //收费课程
            cornerTexture.gameObject.SetActive(true);
            cornerTexture.mainTexture = paid;
        }

        //IOS广告课程不显示角标
        if (type == 6)
        {
            cornerTexture.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the cover into mainTexture in three tiers. First a live weak reference in the static
    /// cache, then the file cache read through WWW, then NWWW's cache-or-download with the download
    /// indicator shown until its callback runs.
    /// </summary>
    IEnumerator setImage(DownloadableGame g)
    {
        bool needDownload = true;
        WeakReference texRef = null;
        // IsAlive can turn false between this check and reading Target, so Target is cast and
        // tested again before use.
        if (iamgeCache.TryGetValue(g.imageUrl, out texRef) && texRef.IsAlive)
        {   //指针存在，弱引用属性未失效
            Texture t = texRef.Target as Texture;
            if (t)
            {
                mainTexture.mainTexture = t;
                needDownload = false;
            }
        }

        if (needDownload)
        {
            // The same 100 is passed to URLCached, GetCacheURL and LoadFromCacheOrDownload for
            // this URL.
            if (NWWW.URLCached(g.imageUrl, 100))
            {
                string cachedFileUrl = NWWW.GetCacheURL(g.imageUrl, 100);
                WWW www = new WWW(cachedFileUrl);
                // Yielding the WWW object itself makes each pass wait until the request is done.
                while (!www.isDone)
                {
                    yield return www;       //缓存的图，无需等待下载
                }

                mainTexture.mainTexture = www.texture;
                iamgeCache[g.imageUrl] = new WeakReference(www.texture);
            }
            else
            {
                // The indicator is hidden whether or not the load succeeded. On failure the tile
                // keeps whatever texture it already had.
                NWWW.NAsyncCallback onLoad = delegate (bool success, object data, object extra)
                {
                    if (success)
                    {
                        NWWW www = extra as NWWW;
                        mainTexture.mainTexture = www.texture;
                        //关联弱引用使用完毕后的资源自动回收
                        iamgeCache[g.imageUrl] = new WeakReference(www.texture);
                    }
                    download.SetActive(false);
                };
                download.SetActive(true);
                yield return StartCoroutine(NWWW.LoadFromCacheOrDownload(g.imageUrl, 100, 0u, onLoad, this));     //缓存地址，需等待异步加载完毕
            }
        }
    }

    /// <summary>
    /// Shows the loading overlay and requests the package data only when MyUtility.CheckNetWork
    /// returns true.
    /// </summary>
    public void Click(System.Action action = null)
    {
        AppStatus.instance.Show("正在加载中");
        if (MyUtility.CheckNetWork())
        {
            GetGameData(action);
        }
    }

    private void GetGameData(System.Action action = null)
    {
        StartCoroutine(getGameData(false, action));
    }

    //获取具体课程数据
    IEnumerator getGameData(bool isDel, System.Action action = null)
    {
        waitForStopRoutine = StartCoroutine(WaitForStop());
        NWWW.NAsyncCallback getGD = delegate (bool success, object data, object extra)
        {
            if (success)
            {
                // Stopping the timeout here keeps WaitForStop from showing the retry dialog after
                // a reply has arrived.
                if (waitForStopRoutine != null)
                {
                    StopCoroutine(waitForStopRoutine);
                }
                AppStatus.instance.Hide();

                // Analytics event 0 is sent for every successful reply, before the status flag is
                // checked.
                ActionAnalyses.instance.UploadData(dlg.code, 0, string.Empty);     //获取课程数据成功后埋点上报

                Hashtable hashtable = data as Hashtable;
                // When the reply's status is false nothing below runs: the overlay is already
                // hidden and no page opens.
                if ((bool)hashtable["status"])
                {
                    Hashtable result = hashtable["result"] as Hashtable;

                    Hashtable main_vod = result["main_vod"] as Hashtable;
                    Hashtable side_vod = result["side_vod"] as Hashtable;
                    Hashtable tutorial_vod = result["tutorial_vod"] as Hashtable;

                    // The reply is flattened into hx, with each video section's url and size moved
                    // to top-level keys, so HashTableWrapper can read every field with a default.
                    // A missing section leaves its keys unset, and the defaults (empty string or
                    // 0) apply.
                    Hashtable hx = new Hashtable();
                    hx["url"] = (string)result["url"];
                    hx["version"] = MyUtility.stringToVersion((string)result["version"]);
                    hx["md5"] = (string)result["md5"];

                    hx["size"] = result["size"];

                    if (main_vod != null)
                    {
                        hx["main_vod"] = (string)main_vod["url"];
                        hx["main_vod_size"] = main_vod["size"];
                    }
                    if (side_vod != null)
                    {
                        hx["side_vod"] = (string)side_vod["url"];
                        hx["side_vod_size"] = side_vod["size"];
                    }
                    if (tutorial_vod != null)
                    {
                        hx["tutorial_vod"] = (string)tutorial_vod["url"];
                        hx["tutorial_vod_size"] = tutorial_vod["size"];
                        hx["tutorial_md5"] = tutorial_vod["md5"];
                    }

                    MyUtility.HashTableWrapper wrap = new MyUtility.HashTableWrapper(hx);
                    dlg.url = wrap.GetValue<string>("url", string.Empty);
                    dlg.version = wrap.GetValue<string>("version", 0);
                    dlg.md5 = wrap.GetValue<string>("md5", string.Empty);
                    dlg.sourceSize = wrap.GetValue<int>("size", 0);
                    dlg.main_vod = wrap.GetValue<string>("main_vod", string.Empty);
                    dlg.mainVideoSize = wrap.GetValue<int>("main_vod_size", 0);
                    dlg.side_vod = wrap.GetValue<string>("side_vod", string.Empty);
                    dlg.sideVideoSize = wrap.GetValue<int>("side_vod_size", 0);
                    dlg.tutorial_vod = wrap.GetValue<string>("tutorial_vod", string.Empty);

                    dlg.tutorialVideoSize = wrap.GetValue<int>("tutorial_vod_size", 0);
                    // When the package md5 comes back empty (the existing note says type 6 does
                    // this), the tutorial md5 is used as the install key. md5 and tutorialMd5 then
                    // match, which OnInstall later uses to disable trainbtn.
                    if (string.IsNullOrEmpty(dlg.md5))
                    {       //游戏类型=6时目前传过来是空（若只有引导则没有动署体验）
                        dlg.md5 = wrap.GetValue<string>("tutorial_md5", string.Empty);
                    }
                    dlg.tutorialMd5 = wrap.GetValue<string>("tutorial_md5", string.Empty);

                    //刷新该课程 将相关数据填入
                    SetGame(dlg);

                    //点击打开详情 而非删除
                    if (!isDel)
                    {        //不删除课程
                        OpenPage();
                    }
                    else
                    {
                        //根据条件检查是否运行删除
                        CheckDeleteGame();
                    }

                    // Only reached after a successful reply with a true status.
                    if (action != null)
                    {
                        action();
                    }
                }
            }
        };

        // Package endpoint for this game id, carrying the user's token and the auth string from
        // BrarezaSetting; version=3 is fixed in the query.
        string url = string.Format("{0}/learners/games/{1}/package?tokens={2}&version=3&auth_string={3}", BrarezaSetting.currApiHost, dlg.id, BrarezaSetting.currUser.token, BrarezaSetting.sParam);

        yield return StartCoroutine(NWWW.doWebAsyncAccess(url, getGD, null, this));
    }

    //在15秒时间内 根据是否获取到游戏信息 来决定请求操作
    IEnumerator WaitForStop()
    {
        // Waits 15 seconds after the request starts.
        yield return new WaitForSeconds(15f);
        // If nothing has marked the item refreshed by then, StopAllCoroutines ends everything on
        // this component, including the pending request and any image load. The user is then
        // offered a retry through Click or quitting the application.
        if (!_isRefreshed)
        {
            Debug.Log("获取游戏信息超时");
            StopAllCoroutines();
            AppStatus.instance.Hide();
            string title = "网络连接不稳定\n请重新连接网络后重试";
            string okLabel = "重试";
            string cancelLabel = "退出应用";
            MessageBox.instance.ShowOkCancel(title, okLabel, cancelLabel, delegate
            {
                Click();
            }, Application.Quit);
        }
    }

    /// <summary>
    /// Set to true only by a successful network load of the guide image in getinfopic; WaitForStop
    /// checks it. It is never reset in this class.
    /// </summary>
    private bool _isRefreshed;

    //打开课程详情 在点击课程时进行调用 主要判断是否是IOS广告课程 其他状态下点击会弹出课程详情页面
    void OpenPage()
    {
        // An empty code ends here without opening anything.
        if (dlg.code == string.Empty)
        {
            return;
        }

        // A type 6 course with a tutorial video plays that video through ADmoviectrl instead of
        // opening the detail page.
        if (dlg.type == 6 && dlg.tutorial_vod.Length > 0)
        {
            ADmoviectrl.instance.Playmovie(dlg.tutorial_vod);
        }
        else
        {
            // Pushed here and popped in close(), so each open needs one close to keep UICamera's
            // selection stack balanced.
            UICamera.PushSelection(infopage);
            infopage.SetActive(true);
            StartCoroutine(getinfopic());
        }
    }

    //关闭该课程条目的infopage 调用页面的关闭按钮
    public void close()
    {
        UICamera.selectedObject = null;
        UICamera.PopSelection();
        infopage.SetActive(false);
    }

    //处理返回键关闭详情页 以及广告倒计时显示
    void Update()
    {
        // Escape closes the page only when infopage is UICamera's current dialog and no type 6
        // countdown is running.
        if (Input.GetKeyDown(KeyCode.Escape) && UICamera.IsCurrentDialog(infopage) && !isAd)
        {
            close();
        }

        // While adTime is positive, the label shows whole seconds left, truncated (8.4 shows 8),
        // on a 200-wide background. Once it drops below 0, the background shrinks to 54, the text
        // clears, and the exit button and Escape come back. This branch repeats every frame
        // afterwards. At exactly 0, the starting value, neither branch runs.
        if (adTime > 0)
        {
            adTime -= Time.deltaTime;
            lbBG.width = 200;
            if (adLable)
            {
                adLable.text = string.Format("剩{0}秒关闭", (int)adTime);
            }
        }
        else if (adTime < 0)
        {
            lbBG.width = 54;
            if (adLable)
            {
                adLable.text = string.Empty;
            }
            exitBtn.SetActive(true);
            isAd = false;
        }
    }

    //在场景中获取课程封面图片 默认获取失败就下载的方式 判断是否缓存图片 
    IEnumerator getinfopic()
    {
        bool needDownload = true;   //是否需要重新加载
        WeakReference texRef = null;
        if (iamgeCache.TryGetValue(infourl, out texRef) && texRef.IsAlive)
        {   //指针存在，对象未失效
            Texture t = texRef.Target as Texture;
            if (t)
            {
                infopic.mainTexture = t;
                // The blurred backdrop reuses the same texture as the guide picture.
                blurining.mainTexture = this.infopic.mainTexture;
                needDownload = false;
            }
        }


        if (needDownload)
        {
            // The file-cache check uses dlg.guideimageurl while the memory cache and the network
            // load use infourl; SetGame copies infourl from guideimageurl.
            if (NWWW.URLCached(dlg.guideimageurl, 100))
            {
                AppStatus.instance.Show("读取课程信息");
                string cachedFileUrl = NWWW.GetCacheURL(dlg.guideimageurl, 100);
                Debug.Log(" 已缓存的下载 " + cachedFileUrl);

                WWW www = new WWW(cachedFileUrl);
                while (!www.isDone)
                {
                    Debug.Log(" 已缓存的图片加载完");
                    yield return www;       //缓存的图，无需等待下载
                }
                infopic.mainTexture = www.texture;
                iamgeCache[infourl] = new WeakReference(www.texture);

                dlbtn.GetComponent<BoxCollider>().enabled = true;
                bool isInstall = GameManager.IsInstalled(dlg.md5);
                // If another course is installing and this one is not installed, the download
                // button gives way to the progress bar with a waiting message. That makes
                // jindutiao active, so the status-based choice below is skipped.
                if (GameManager.IsInstalling() && !isInstall)
                {
                    dlbtn.SetActive(false);
                    this.jindutiao.SetActive(true);
                    progressLabel.text = "其他课程正在安装中 ";
                    percentSprite.value = 0;
                }
                else if (!isInstall)
                {
                    dlbtn.SetActive(true);
                    this.jindutiao.SetActive(false);
                }  
                this.infopic.mainTexture = www.texture;
                this.blurining.mainTexture = this.infopic.mainTexture;
                infopic.gameObject.SetActive(true);
                blurining.gameObject.SetActive(true);

                // Sizes are added as ints, then divided by 1024 twice and rounded to one decimal.
                // Example: 5767168 / 1024 / 1024 = 5.5, shown as "5.5M".
                float totalSize = (dlg.sourceSize + dlg.mainVideoSize + dlg.sideVideoSize + dlg.tutorialVideoSize);
                float totalSizeMB = totalSize / 1024 / 1024;
                totalSizeMB = (float)Math.Round(totalSizeMB, 1);

                dlbtn.GetComponentInChildren<UILabel>(true).text = string.Format("下载课程({0}M)", totalSizeMB);
                UIEventListener.Get(dlbtn).onClick = dodownload;

                // A type 6 page starts a 9-second countdown that Update drives. It hides the exit,
                // play and download buttons and the progress bar, and sets isAd so Escape is
                // ignored.
                if (dlg.type == 6)
                {
                    isAd = true;
                    closeAD = infopic.transform.Find("CloseAD").gameObject;
                    adLable = closeAD.transform.Find("Label").gameObject.GetComponent<UILabel>();
                    lbBG = closeAD.transform.Find("lbBG").gameObject.GetComponent<UISprite>();
                    adTime = 9;

                    closeAD.SetActive(true);
                    exitBtn.SetActive(false);

                    playbtn.SetActive(false);
                    dlbtn.SetActive(false);
                    this.jindutiao.SetActive(false);
                }
                else
                {
                    // The status buttons are chosen only while the progress bar is hidden, so an
                    // install shown above keeps its bar.
                    if (!this.jindutiao.activeInHierarchy)
                    {
                        if (gameStatus == ItemStatus.NeedContinue)
                        {
                            if (dlg.type == 4)
                            {
                                // For type 4 courses, the tutorial button is enabled when there is
                                // a tutorial or main video, and the train button only when there
                                // is a main video.
                                tutorialbtn.isEnabled = (dlg.tutorial_vod.Length > 0 || dlg.main_vod.Length > 0);
                                trainbtn.isEnabled = (dlg.main_vod.Length > 0);
                            }
                            dlbtn.SetActive(true);
                            this.jindutiao.SetActive(false);
                            dlbtn.GetComponentInChildren<UILabel>().text = "课程已下载好，点击安装";
                            // TipInstall registers the course rather than downloading, since in
                            // NeedContinue the package is already installed.
                            UIEventListener.Get(dlbtn).onClick = TipInstall;
                        }
                        else if (gameStatus == ItemStatus.CanPlay)
                        {
                            if (dlg.type == 4)
                            {
                                tutorialbtn.isEnabled = (dlg.tutorial_vod.Length > 0 || dlg.main_vod.Length > 0);
                                trainbtn.isEnabled = (dlg.main_vod.Length > 0);
                                if (GameConfig.enableKeboard)
                                {
                                    tutorialbtn.GetComponent<UIKeyNavigation>().startsSelected = true;
                                }
                            }
                            playbtn.SetActive(true);
                            dlbtn.SetActive(false);
                            this.jindutiao.SetActive(false);
                        }
                        else
                        {
                            playbtn.SetActive(false);
                            dlbtn.SetActive(true);
                            this.jindutiao.SetActive(false);
                        }
                    }
                }

                AppStatus.instance.Hide();
            }
            else
            {
                dlbtn.GetComponent<BoxCollider>().enabled = true;

                // The install-state check runs whether or not the image loaded; the rest of the
                // page setup runs only on success.
                NWWW.NAsyncCallback onLoad = delegate (bool success, object data, object extra)
                {
                    bool isInstall = GameManager.IsInstalled(dlg.md5);
                    if (GameManager.IsInstalling() && !isInstall)
                    {
                        dlbtn.SetActive(false);
                        this.jindutiao.SetActive(true);
                        progressLabel.text = "其他课程正在安装中 ";
                        percentSprite.value = 0;
                    }
                    else if (!isInstall)
                    {
                        dlbtn.SetActive(true);
                        this.jindutiao.SetActive(false);
                    }
                    if (success)
                    {
                        NWWW www = extra as NWWW;
                        infopic.mainTexture = www.texture;
                        blurining.mainTexture = this.infopic.mainTexture;
                        iamgeCache[infourl] = new WeakReference(www.texture);
                        infopic.gameObject.SetActive(true);
                        blurining.gameObject.SetActive(true);

                        float totalSize = (dlg.sourceSize + dlg.mainVideoSize + dlg.sideVideoSize + dlg.tutorialVideoSize);
                        float totalSizeMB = totalSize / 1024 / 1024;
                        totalSizeMB = (float)Math.Round(totalSizeMB, 1);

                        dlbtn.GetComponentInChildren<UILabel>(true).text = string.Format("下载课程({0}M)", totalSizeMB);
                        UIEventListener.Get(dlbtn).onClick = dodownload;

                        if (dlg.type == 6)
                        {
                            isAd = true;
                            closeAD = infopic.transform.Find("CloseAD").gameObject;
                            adLable = closeAD.transform.Find("Label").gameObject.GetComponent<UILabel>();
                            lbBG = closeAD.transform.Find("lbBG").gameObject.GetComponent<UISprite>();
                            adTime = 9;

                            closeAD.SetActive(true);
                            exitBtn.SetActive(false);

                            playbtn.SetActive(false);
                            dlbtn.SetActive(false);
                            this.jindutiao.SetActive(false);
                        }
                        else
                        {
                            if (!this.jindutiao.activeInHierarchy)
                            {
                                if (gameStatus == ItemStatus.NeedContinue)
                                {
                                    if (dlg.type == 4)
                                    {
                                        tutorialbtn.isEnabled = (dlg.tutorial_vod.Length > 0 || dlg.main_vod.Length > 0);
                                        trainbtn.isEnabled = (dlg.main_vod.Length > 0);
                                    }
                                    dlbtn.SetActive(true);
                                    this.jindutiao.SetActive(false);
                                    dlbtn.GetComponentInChildren<UILabel>().text = "课程已下载好，点击安装";
                                    UIEventListener.Get(dlbtn).onClick = TipInstall;
                                }
                                else if (gameStatus == ItemStatus.CanPlay)
                                {
                                    if (dlg.type == 4)
                                    {
                                        tutorialbtn.isEnabled = (dlg.tutorial_vod.Length > 0 || dlg.main_vod.Length > 0);
                                        trainbtn.isEnabled = (dlg.main_vod.Length > 0);
                                        if (GameConfig.enableKeboard)
                                        {
                                            tutorialbtn.GetComponent<UIKeyNavigation>().startsSelected = true;
                                        }
                                    }
                                    playbtn.SetActive(true);
                                    dlbtn.SetActive(false);
                                    this.jindutiao.SetActive(false);
                                }
                                else
                                {
                                    playbtn.SetActive(false);
                                    dlbtn.SetActive(true);
                                    this.jindutiao.SetActive(false);
                                }
                            }
                        }
                        // The only place that marks the item refreshed, which stops WaitForStop
                        // from showing its dialog.
                        _isRefreshed = true;
                    }
                    else
                    {
                        // On failure the page closes and the dialog's refresh button runs Click
                        // again.
                        close();
                        string ti = "网络超时";
                        string ok = "刷新";
                        string cancel = "取消";
                        MessageBox.instance.ShowOkCancel(ti, ok, cancel, delegate
                        {
                            Click();
                        }, null);
                    }
                    AppStatus.instance.Hide();
                };
                AppStatus.instance.Show("读取课程信息");
                yield return StartCoroutine(NWWW.LoadFromCacheOrDownload(infourl, 123, 0u, onLoad, this));
            }
        }
        else
        {
            // Cache hit: the textures were set above, so only the buttons are decided. This path
            // also turns on keyboard navigation for dlbtn, and computes the download size only in
            // the fallback status branch.
            bool isInstall = GameManager.IsInstalled(dlg.md5);
            if (GameManager.IsInstalling() && !isInstall)
            {
                dlbtn.SetActive(false);
                this.jindutiao.SetActive(true);
                progressLabel.text = "其他课程正在安装中 ";
                percentSprite.value = 0;
            }
            else if (!isInstall)
            {
                dlbtn.SetActive(true);
                this.jindutiao.SetActive(false);
            }

            infopic.gameObject.SetActive(true);
            blurining.gameObject.SetActive(true);
            dlbtn.GetComponent<BoxCollider>().enabled = true;

            if (dlg.type == 6)
            {
                isAd = true;
                closeAD = infopic.transform.Find("CloseAD").gameObject;
                adLable = closeAD.transform.Find("Label").gameObject.GetComponent<UILabel>();
				lbBG = closeAD.transform.Find("lbBG").gameObject.GetComponent<UISprite>();
                adTime = 9;

                closeAD.SetActive(true);
                exitBtn.SetActive(false);

                playbtn.SetActive(false);
                dlbtn.SetActive(false);
                this.jindutiao.SetActive(false);
            }
            else
            {
                if (!this.jindutiao.activeInHierarchy)
                {
                    if (gameStatus == ItemStatus.NeedContinue)
                    {
                        if (dlg.type == 4)
                        {
                            tutorialbtn.isEnabled = (dlg.tutorial_vod.Length > 0 || dlg.main_vod.Length > 0);
                            trainbtn.isEnabled = (dlg.main_vod.Length > 0);
                        }
                        dlbtn.SetActive(true);
                        playbtn.SetActive(false);
                        this.jindutiao.SetActive(false);
                        dlbtn.GetComponentInChildren<UILabel>().text = "课程已下载好，点击安装";
                        dlbtn.GetComponent<UIKeyNavigation>().startsSelected = true;
                        dlbtn.GetComponent<UIKeyNavigation>().enabled = true;
                        UIEventListener.Get(dlbtn).onClick = TipInstall;

                    }
                    else if (gameStatus == ItemStatus.CanPlay)
                    {
                        if (dlg.type == 4)
                        {
                            tutorialbtn.isEnabled = (dlg.tutorial_vod.Length > 0 || dlg.main_vod.Length > 0);
                            trainbtn.isEnabled = (dlg.main_vod.Length > 0);
                            if (GameConfig.enableKeboard)
                            {
                                tutorialbtn.GetComponent<UIKeyNavigation>().startsSelected = true;
                            }
                        }
                        playbtn.SetActive(true);
                        dlbtn.SetActive(false);
                        this.jindutiao.SetActive(false);
                    }
                    else
                    {
                        playbtn.SetActive(false);
                        dlbtn.SetActive(true);
                        this.jindutiao.SetActive(false);

                        float totalSize = (dlg.sourceSize + dlg.mainVideoSize + dlg.sideVideoSize + dlg.tutorialVideoSize);
                        float totalSizeMB = totalSize / 1024 / 1024;
                        totalSizeMB = (float)Math.Round(totalSizeMB, 1);

                        dlbtn.GetComponentInChildren<UILabel>().text = string.Format("下载课程({0}M)", totalSizeMB);
                        dlbtn.GetComponent<UIKeyNavigation>().startsSelected = true;
                        dlbtn.GetComponent<UIKeyNavigation>().enabled = true;
                        UIEventListener.Get(dlbtn).onClick = dodownload;
                    }
                }
            }
        }

        // Sets the train button's click handler once the chosen path has finished.
        CheckVersionTrainBtn();
    }

    //检测课程版本
    private void CheckVersionTrainBtn()
    {
        //本地版本和服务器需要的客户端版本进行比较
        if (localVersion > BrarezaSetting.CurrentVesion)
        {
            UIEventListener.Get(trainbtn.gameObject).onClick = TipUpdateClient;
        }
        else
        {
            UIEventListener.Get(trainbtn.gameObject).onClick = Dotrain;
        }
    }

    //执行下载操作
    public void dodownload(GameObject go)
    {
        // Confirmation dialog; OK runs DoDownload.
        MessageBox.instance.ShowOkCancel("是否要下载并安装此更新", "是", "否", new MessageBox.ClickHandler(DoDownload));
    }

    //提示安装并播放
    public void TipInstall(GameObject go)
    {
        // Finishes a NeedContinue course without downloading: analytics event 3, then the layout
        // id is recorded under the package's install entry and the play button replaces the
        // download button.
        ActionAnalyses.instance.UploadData(dlg.code, 3, string.Empty);//安装完成后埋点上报

        gameStatus = ItemStatus.CanPlay;
        SaveToInstallGames(dlg.md5, dlg.layoutID);
        //安装成功后隐藏按钮
        dlbtn.SetActive(false);
        playbtn.SetActive(true);
        if (GameConfig.enableKeboard)
        {
            tutorialbtn.GetComponent<UIKeyNavigation>().startsSelected = true;
        }

        //将该游戏添加到我的课程中
        GameManager.mygamelist.Add(dlg.layoutID);
        // Adds to both my-courses lists without checking whether the course is already there.
        GameManager.gamelist["我的课程"].Add(dlg);
    }

    //保存已安装的课到安装落第一行 
    private void SaveToInstallGames(string md5, string layOutID)
    {
        // Appends layOutID to the gameID list of md5's install entry, then saves. The entry is
        // written back only if installGames already has the key, and no duplicate check is made,
        // so the same id passed twice is listed twice.
        InstalledGame installedGame = GameManager.getInstallGame(md5);
        System.Collections.ArrayList gameIDs = installedGame.gameID;
        gameIDs.Add(layOutID);
        installedGame.gameID = gameIDs;
        if (GameManager.installGames.ContainsKey(md5))
        {
            GameManager.installGames[md5] = installedGame;
        }

        GameManager.Save();
    }

    //由客户端更新提示 进行调用
    void TipUpdateClient(GameObject go)
    {
        MessageBox.instance.ShowOkCancel("运行本游戏需要客户端新版本\n是否下载新版客户端", "好的", "暂时不下载", new MessageBox.ClickHandler(DoUpdateClient));
    }

    //更新客户端
    void DoUpdateClient()
    {
        // Starts the client download after the user accepts the prompt.
        UpdateClient.Instance.DownloadNewVersion();
    }

    //执行下载 进行课程的下载 主要区分其他课程是否在下载中 
    public void DoDownload()
    {
        // Swaps the download button for the progress bar. If GameManager already reports this game
        // as installing, it reattaches with UpdateInstall; otherwise InstallGame queues it.
        // OnInstall is the progress callback in both cases.
        dlbtn.SetActive(false);
        this.jindutiao.SetActive(true);

        bool install = GameManager.IsInstalling(dlg);
        if (install)
        {
            progressLabel.text = "下载中 ";
            GameManager.UpdateInstall(dlg, OnInstall);
        }
        else
        {
            // This first label is overwritten by OnInstall once GameManager reports WaitInQueue or
            // StartDownload.
            progressLabel.text = "其他课程正在安装中 ";
            percentSprite.value = 0;

            GameManager.InstallGame(dlg, OnInstall);
        }

        // The delegate repeats OnInstall's failure handling: NeedUpdate, the tile's own button
        // re-enabled, the install entry dropped and the download button shown again.
        StartCoroutine(CheckNetWork(delegate ()
        {//当下载失败的时候 可以点击 
            gameStatus = ItemStatus.NeedUpdate;
            UIButton button = base.GetComponent<UIButton>();
            button.isEnabled = true;
            Debug.Log("下载失败");

            GameManager.installGames.Remove(dlg.md5);
            this.jindutiao.gameObject.SetActive(false);
            dlbtn.gameObject.SetActive(true);//如果下载失败 则重新显示下载
        }));
    }

    //请求执行引导 关闭掉当前页面 并转入游戏谈的 
    public void DoPlay()
    {
        // Tutorial mode; Dotrain below does the same with Train mode. Both go through LoadNext.
        GameMode.gameMode = GameMode.GameModeType.Tutorial;
        LoadNext();
    }

    //请求执行教师 进入游戏谈的 跳转到训练场景
    public void Dotrain(GameObject go)
    {
        GameMode.gameMode = GameMode.GameModeType.Train;
        LoadNext();
    }

    //根据条件加载下一个场景 
    void LoadNext()
    {
        // Loading's static fields are set before LoadLevel so the next scene can read this
        // course's layout id, version, md5 and code.
        RecordLastGame();//记录当前游戏
        Loading.loadGameCode = dlg.layoutID;
        Loading.nextLevelversion = dlg.version;
        Loading.gameMD5 = dlg.md5;
        Loading.myGameCode = dlg.code;
        // Scene by type: 4 is Game, 3 is Exercise, 7 is General, and any other type loads the
        // scene named by the game id.
        if (dlg.type == 4)
        { //老游戏
            Loading.LoadLevel("Game");
        }
        else if (dlg.type == 3)
        { //习题
            Loading.LoadLevel("Exercise");
        }
        else if (dlg.type == 7)
        {
            Loading.LoadLevel("General");
        }
        else
        {
            Loading.LoadLevel(dlg.id);
        }
    }

    //记录正在运行的游戏
    void RecordLastGame()
    {
        // Keeps a most-recent-first, semicolon-separated list of at most 8 layout ids in
        // PlayerPrefs "lastgames". Example: stored "b;a;c", playing a gives "a;b;c". Removing the
        // id first avoids a duplicate. Empty entries are dropped, such as the single "" an empty
        // stored string splits into. Type 6 courses are not recorded.
        if (dlg.type != 6)
        {       //类型6的是广告
            string a = PlayerPrefs.GetString("lastgames", string.Empty);
            string[] tmps = a.Split(new char[]{ ';' });
            System.Collections.ArrayList games = new System.Collections.ArrayList(tmps);
            games.Remove (dlg.layoutID);
            games.Insert(0, dlg.layoutID);
            string text = games[0].ToString();
            if (games.Count > 1)
            {
                // The bound of Mathf.Min(count, 8) with the first item already written caps the
                // list at 8 ids.
                for (int i = 1; i < Mathf.Min(games.Count,8); i++)
                {
                    if (games[i].ToString().Length > 0)
                    {
                        text = text + ";" + games[i].ToString();
                    }
                }
            }

            PlayerPrefs.SetString("lastgames", text);
        }
    }

    //执行安装进度显示 针对安装进度的 颜色 状态等的显示 主要针对不同的状态显示不同的色调
    //针对每个课程会执行该事件
    void OnInstall(GameManager.InstallEvent evt, object param)
    {
        // Unity's overloaded bool test is false once the component is destroyed; together with the
        // active check, events for a tile that is gone or hidden are ignored.
        if (!this)
        {
            return;
        }
        if (!this.isActiveAndEnabled)
        {
            return;
        }

        if (evt == GameManager.InstallEvent.WaitInQueue)
        {
            progressLabel.text = "其他课程正在下载,请等待";
            percentSprite.value = 0;
        }

        //开始下载 
        if (evt == GameManager.InstallEvent.StartDownload)
        {
            progressLabel.text = "下载中";
            // A non-empty oldMD5 from SetGame's not-installed path is uninstalled as soon as the
            // new download starts.
            if (!string.IsNullOrEmpty(oldMD5))
            {
                StartCoroutine(GameManager.doUninstallOneGame(this, oldMD5));
            }
        }
        else if (evt == GameManager.InstallEvent.Download || evt == GameManager.InstallEvent.Download1 || evt == GameManager.InstallEvent.Download2 || evt == GameManager.InstallEvent.Download3)
        {
            NWWW www = param as NWWW;
            float downloadValue = 0;
            // A zero dataSize leaves this file's fraction at 0 rather than dividing.
            if (www.dataSize > 0)
            {
                downloadValue = (float)www.downloadedSize / (float)www.dataSize;
            }

            // Each event reports one file. Its fraction is offset by the count of files before it
            // and divided by filenum. Example with filenum 4: Download1 at 0.5 gives (0.5+1)/4 =
            // 0.375. Download3 uses filenum-1 as its offset, so with filenum 3 at 0.5 it gives
            // 2.5/3 ≈ 0.83.
            switch (evt)
            {
                case GameManager.InstallEvent.Download:
                    percentSprite.value = downloadValue / filenum;
                    break;
                case GameManager.InstallEvent.Download1:
                    percentSprite.value = (downloadValue + 1) / filenum;
                    break;
                case GameManager.InstallEvent.Download2:
                    percentSprite.value = (downloadValue + 2) / filenum;
                    break;
                case GameManager.InstallEvent.Download3:
                    percentSprite.value = (downloadValue + filenum - 1) / filenum;
                    break;
            }

            progressLabel.text = "下载中";
        }
        else if (evt == GameManager.InstallEvent.EndInstall)
        {
            // Analytics event 3, as in TipInstall, followed by a reread of Version.txt so
            // localVersion matches the newly installed package.
            ActionAnalyses.instance.UploadData(dlg.code, 3, string.Empty);//安装完成后埋点上报

            progressLabel.text = "安装成功 ";
            gameStatus = ItemStatus.CanPlay;
            this.jindutiao.SetActive(false);
            playbtn.SetActive(true);
            //替换安装后的Version.txt的本地版本更新值
            string versionFile = Application.persistentDataPath + "/GameInstall/" + dlg.md5 + "/Version.txt";
            if (File.Exists(versionFile))
            {
                localVersion = TxtHelper.ReadVersionTxt(versionFile);
            }

            Loading.gameLocalVersion = localVersion;			//加载课程中用

            CheckVersionTrainBtn();
            // The train button is disabled when the package md5 equals the tutorial md5, which
            // getGameData produces when the package md5 came back empty.
            trainbtn.isEnabled = (dlg.md5 != dlg.tutorialMd5);

            // Guarded by mygamelist, so a repeated EndInstall does not add the course twice.
            if (!GameManager.mygamelist.Contains(dlg.layoutID))
            {
                GameManager.mygamelist.Add(dlg.layoutID);
                GameManager.gamelist["我的课程"].Add(dlg);
            }

            // Every other layout id that shared the old package is recorded under the new md5 as
            // well.
            if (oldIDs.Count > 0)
            {
                foreach (string tempID in oldIDs)
                {
                    if (tempID != dlg.layoutID)
                    {
                        SaveToInstallGames(dlg.md5, tempID);
                    }
                }
            }
            //检测课程版本
            CheckVersionTrainBtn();
        }
        else if (evt == GameManager.InstallEvent.DownloadFail || evt == GameManager.InstallEvent.InstallFail)
        {
            // Same handling as the delegate given to CheckNetWork in DoDownload.
            gameStatus = ItemStatus.NeedUpdate;
            UIButton button = base.GetComponent<UIButton>();
            button.isEnabled = true;
            Debug.Log("下载失败");

            GameManager.installGames.Remove(dlg.md5);
            this.jindutiao.gameObject.SetActive(false);
            dlbtn.gameObject.SetActive(true);
        }
    }

    //定时检测网络状态
    IEnumerator CheckNetWork(Action action)
    {
        // Checks every 10 seconds until the install succeeds or a network check returns false.
        while (true)
        {
            yield return new WaitForSeconds(10);
            // The action handed in here runs the download-failure handling when the network check
            // fails.
            // A finished install (the label OnInstall sets, with its trailing space) ends this loop
            // before the network is checked, so a later drop cannot undo the install.
            if (progressLabel.text == "安装成功 " || !MyUtility.CheckNetWork(action))
            {
                break;
            }
        }
    }

    int filenum = 0;    //用于统计下载进度

    //删除游戏
    public void DeleteGame()
    {
        // Confirmation dialog; OK runs delelteGame.
        MessageBox.instance.ShowOkCancel("确实要删除此课程吗？", "确定", "取消", new MessageBox.ClickHandler(delelteGame));
    }

    private void delelteGame()
    {
        // If either md5 is empty, the package data is fetched first with isDel true, so
        // CheckDeleteGame runs in the request callback; otherwise it runs right away.
        if (string.IsNullOrEmpty(dlg.md5) || string.IsNullOrEmpty(dlg.tutorialMd5))
        {
            StartCoroutine(getGameData(true));
        }
        else
        {
            //更新数据后 进行crash 检测 如果能删除则删除 
            CheckDeleteGame();
        }
    }

    /// <summary>
    /// MD5为空时更新数据后或 进行crash 检测  
    /// </summary>
    private void CheckDeleteGame()
    {
        // If GetGameIdListNumber reports more than one course on this package and an install entry
        // exists, only this layout id is unlinked and the list is refreshed; the files stay
        // installed. Otherwise the package is uninstalled (oldMD5 when set) and the course leaves
        // mygamelist. doDeleteGame then rebuilds the list.
        if (GameManager.GetGameIdListNumber(dlg.md5) > 1 && GameManager.installGames.ContainsKey(dlg.md5))
        {
            InstalledGame installedGame = GameManager.installGames[dlg.md5];
            System.Collections.ArrayList gameIDs = installedGame.gameID;
            //如果存在多个课程则
            for (int i = gameIDs.Count, j = 0; j < i; ++j)
            {
                if (dlg.layoutID == (string)gameIDs[j])
                {
                    gameIDs.Remove(dlg.layoutID);
                    break;
                }
            }
            installedGame.gameID = gameIDs;
            GameManager.installGames[dlg.md5] = installedGame;

            RefereshMyLesson();
        }
        else
        {
            GameManager.UninstallGame(string.IsNullOrEmpty(oldMD5) ? dlg.md5 : oldMD5);
            GameManager.mygamelist.Remove(dlg.layoutID);
            StartCoroutine(doDeleteGame());
        }
    }

    //卸载课程后刷新我的课程列表
    IEnumerator doDeleteGame()
    {
        AppStatus.instance.Show("正在删除课程中");

        // Runs when GameManager.DoUnintall calls back. It removes every my-courses entry with this
        // code, stepping i and j back after each RemoveAt so no item is skipped, then rebuilds the
        // visible list.
        Action<string> onShow = delegate (string obj)
        {
            for (int i = 0, j = GameManager.gamelist["我的课程"].Count; i < j; ++i)
            {
                if (GameManager.gamelist["我的课程"][i].code.Equals(dlg.code))
                {
                    GameManager.gamelist["我的课程"].RemoveAt(i);
                    --i;
                    --j;
                }
            }
            AppStatus.instance.Hide();
            // The owning UIGameList sits three parents up, so the prefab must keep that nesting.
            UIGameList gameList = this.transform.parent.parent.parent.GetComponent<UIGameList>();
            gameList.Clear();
            List<DownloadableGame> games = GameManager.GetGameListWithTag("我的课程");
            foreach (DownloadableGame dg in games)
            {
                gameList.Add(dg, false);
            }
            // Header label at the list parent's first child's first child; it shows the remaining
            // count, e.g. 3 items gives "删除课程(3)".
            gameList.transform.parent.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = string.Format("删除课程({0})", gameList.items.Count);

            // Re-lays out the grid, moves it back to the origin and resets the scroll view so the
            // rebuilt list starts at the top.
            gameList.root.repositionNow = true;
            gameList.root.transform.localPosition = Vector3.zero;
            gameList.GetComponent<UIScrollView>().ResetPosition();
            gameList.uianchor.enabled = true;

            UIGameListItem[] ugis = gameList.root.GetComponentsInChildren<UIGameListItem>();
            // With keyboard navigation on, the first remaining tile starts selected.
            if (ugis.Length > 0 && GameConfig.enableKeboard)
            {
                gameList.root.GetComponentsInChildren<UIGameListItem>()[0].GetComponent<UIKeyNavigation>().startsSelected = true;
            }

            gameList.SetupLessonButtonKey(null, false);
            GameManager.Save();
        };
        yield return StartCoroutine(GameManager.DoUnintall(this, onShow));
    }

    //刷新我的课程
    private void RefereshMyLesson()
    {
        // Same rebuild as doDeleteGame's callback, but it matches entries by layoutID rather than
        // code and runs at once, since no files are uninstalled.
        for (int i = 0, j = GameManager.gamelist["我的课程"].Count; i < j; ++i)
        {
            if (GameManager.gamelist["我的课程"][i].layoutID.Equals(dlg.layoutID))
            {
                GameManager.gamelist["我的课程"].RemoveAt(i);
                --i;
                --j;
            }
        }
        UIGameList gameList = this.transform.parent.parent.parent.GetComponent<UIGameList>();
        gameList.Clear();
        List<DownloadableGame> games = GameManager.GetGameListWithTag("我的课程");
        foreach (DownloadableGame dg in games)
        {
            gameList.Add(dg, false);
        }

        gameList.transform.parent.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = string.Format("删除课程({0})", gameList.items.Count);

        gameList.root.repositionNow = true;
        gameList.root.transform.localPosition = Vector3.zero;
        gameList.GetComponent<UIScrollView>().ResetPosition();
        gameList.uianchor.enabled = true;

        UIGameListItem[] ugis = gameList.root.GetComponentsInChildren<UIGameListItem>();
        if (ugis.Length > 0 && GameConfig.enableKeboard)
        {
            gameList.root.GetComponentsInChildren<UIGameListItem>()[0].GetComponent<UIKeyNavigation>().startsSelected = true;
        }
        gameList.SetupLessonButtonKey(null, false);
        GameManager.Save();
    }

    //当鼠标悬浮到课程表的某一个是 显示课程图标放大 课程详情
    public void OnHover()
    {
        UIScrollView g = transform.parent.parent.parent.GetComponent<UIScrollView>();
        if (transform.parent.parent.parent.GetComponent<UIScrollView>() && GameConfig.enableKeboard)
        {
            // With keyboard navigation on, the list scrolls when this tile's world y leaves a
            // band. -(y - 1.18) > 1.6 means y < -0.42, which moves the view by +460 on y. y > 1
            // moves it by -460. RestrictWithinBounds then clamps the scroll whether or not a move
            // happened.
            if (-(this.transform.position.y - 0.38f - 0.800f) > (1.6f))
            {//16个像素作为范围值判定
                g.MoveRelative(new Vector3(0, 460, 0));
            }
            else if (this.transform.position.y > 1f)
            {
                g.MoveRelative(new Vector3(0, -460, 0));
            }
        }
        if (g)
        {
            g.RestrictWithinBounds(true);
        }
    }
}
