/*
 * Startup flow step that checks the network connection, then the server notice endpoint, then the
 * version endpoint, before calling GoNext. Each request arms a 20-second watchdog in
 * _countConnectTime; OnUpdate counts it down, and a successful response parks it at 888. When it
 * reaches zero, a retry-or-quit box is shown. A notice with status true is shown to the user, and
 * its OK button repeats the server check. Otherwise the version check chooses between a forced
 * update, a skippable update and continuing. On first runs, PlayerPrefs flags trigger removal of
 * old local data.
 */
using UnityEngine;
using System.Collections;

public class Logo : LogicalFlowAction
{
    public UILabel msg;

    float _countConnectTime;

    private string updateurl = string.Empty;

    // Use this for initialization
    public override void OnEnter()
    {
        base.OnEnter();
        // 888 lies outside the 0 to 100 band that OnUpdate counts down, so the watchdog stays idle
        // until a request sets it to 20.
        _countConnectTime = 888;

        Debug.Log("SystemInfo.deviceUniqueIdentifier" + SystemInfo.deviceUniqueIdentifier);

        CheckNetWork();
        // Each key is written by its own cleanup method, so each cleanup runs at most once per
        // install.
        if (!PlayerPrefs.HasKey("FirstTimeInstall3.0"))
        {
            StartCoroutine(DoDeleteGameInstallFloder());
        }

        if (!PlayerPrefs.HasKey("FirstTimeInstall3.2"))
        {
            DeleteSave();
        }
    }
    /// <summary>
    /// Takes the text before the first '/', drops its first 11 characters and packs the first two
    /// dot-separated numbers as major*10+minor. For a version text of 4.4.2 this gives 44 and
    /// returns true, while 4.3 gives 43 and returns false. Text that is too short or not numeric
    /// throws.
    /// </summary>
    private  bool CheckAndroidVersion()
    {
        string operatingSystem = SystemInfo.operatingSystem;
        string[] versions = operatingSystem.Split('/');
        string versionFirst = versions[0].Trim().Substring(11);
        string[] lastVersion = versionFirst.Split('.');
        int lastversion = int.Parse(lastVersion[0]) * 10 + int.Parse(lastVersion[1]);
        UnityEngine.Debug.Log(lastversion);
        if (lastversion >= 44)
        {
            return true;
        }
        return false;
    }

    // 检查网络连接
    void CheckNetWork()
    {
        msg.text = "检测网络连接，请稍等.....";
        if (MyUtility.IsConnectedToInternet() == false)
        {
            // Retry runs this check again after half a second, through Invoke by method name; Exit
            // quits the application.
            MessageBox.instance.ShowOkCancel("网络连接不稳定\n请重新连接网络", "重试", "退出"
                , delegate () { Invoke("CheckNetWork", 0.5f); }
                , cancelupdate
            );
        }
        else
        {
            msg.text = "正在连接服务器，请稍等.....";
            checkServer();
        }
    }

    private void doRefreshTask()
    {
    }

    override public void OnUpdate()
    {
        base.OnUpdate();
        // Only values strictly between 0 and 100 count down, so 888 and a timer that has reached
        // zero both stay as they are.
        if (_countConnectTime > 0 && _countConnectTime < 100)
        {
            _countConnectTime -= Time.deltaTime;
        }
        // A zero timer is left unchanged here; checkServer, run from the retry button, sets it
        // back to 20.
        if (_countConnectTime <= 0)
        {
            MessageBox.instance.ShowOkCancel("无法连接到服务器，请稍后再试", "重试", "退出"
                , checkServer
                , cancelupdate
            );
        }
    }

    // 连接服务器
    void checkServer()
    {
        // Arms the watchdog; a successful response disarms it by setting 888.
        _countConnectTime = 20;
        NWWW.NAsyncCallback handler = delegate (bool success, object data, object extra)
        {
            if (success)
            {
                _countConnectTime = 888;
                Hashtable nd = data as Hashtable;

                // Status true means there is a notice to show, and its OK button runs checkServer
                // again. The flow only moves on to the version check once this endpoint reports
                // false.
                if ((bool)nd["status"])
                {
                    var str = (string)nd["message"];
                    MessageBox.instance.SetTitle("提示");
                    MessageBox.instance.ShowOK(str, "确定", checkServer);
                }
                else
                {
                    checkUpdate();
                }
            }
            else
            {
                MessageBox.instance.SetTitle("提示");
                MessageBox.instance.ShowOkCancel("无法连接到服务器，请稍后再试", "重试", "退出"
                    , checkServer
                    , cancelupdate
                );
            }
        };

        msg.text = "正在连接服务器，请稍等......";

        string loginUrl = BrarezaSetting.currStaticApi + "/notices/last";
        StartCoroutine(NWWW.doWebAsyncAccess(loginUrl, handler, null, this));
    }
    // 检查更新
    void checkUpdate()
    {
        _countConnectTime = 20;
        NWWW.NAsyncCallback handler = delegate (bool success, object data, object extra)
        {
            if (success)
            {
                _countConnectTime = 888;
                Hashtable nd = data as Hashtable;
                // Status true means a newer version exists. IsPublished is stored from
                // is_published on both branches.
                if ((bool)nd["status"])
                {
                    updateurl = (string)nd["url"];
                    UpdateClient.Instance.updateUrl = updateurl;
                    var isForce = ((bool)nd["force_update"]);
                    var isPublished = ((bool)nd["is_published"]);
                    BrarezaSetting.IsPublished = isPublished;

                    // A forced update offers only download or quit; otherwise the second button
                    // skips to the next step.
                    if (isForce)
                    {
                        MessageBox.instance.SetTitle("提示");
                        MessageBox.instance.ShowOkCancel("发现新版本，是否现在下载？", "确定", "退出"
                            , downloadnewversion
                            , cancelupdate
                        );
                    }
                    else
                    {
                        MessageBox.instance.ShowOkCancel("发现新版本，是否现在下载？", "确定", "跳过"
                            , downloadnewversion
                            , SkipUpdate
                        );
                    }
                }
                else
                {
                    var isPublished = ((bool)nd["is_published"]);

                    BrarezaSetting.IsPublished = isPublished;
                    Debug.Log("no update");
                    GoNext();
                }
            }
            else
            {
                MessageBox.instance.SetTitle("提示");
                // A failed version check offers no retry; its only button quits the application.
                MessageBox.instance.ShowOK("无法连接到服务器，请稍后再试", "确定", cancelupdate);
            }
        };

        msg.text = "正在检测版本更新，请稍等......";

        string loginUrl = BrarezaSetting.currStaticApi + "/documents/version/check";

        StartCoroutine(NWWW.doWebAsyncAccess(loginUrl, handler, null, this));
    }

    private void downloadnewversion()
    {

        UpdateClient.Instance.DownloadNewVersion();
    }

    private void cancelupdate()
    {
        Application.Quit();
    }

    private void SkipUpdate()
    {
        GoNext();
        UpdateClient.Instance.Hide();
    }

    /// <summary>
    /// Runs when the FirstTimeInstall3.0 key is missing. It writes the key before deleting, so a
    /// failed delete is only logged and not tried again on a later launch. It removes local.save
    /// and, recursively, the GameInstall folder under persistentDataPath.
    /// </summary>
    public static IEnumerator DoDeleteGameInstallFloder()
    {
        #region 检查安装目录和本地存档目录是否存在，存在则删除
        PlayerPrefs.SetInt("FirstTimeInstall3.0", 1);
        string gameInstallFloderPath = Application.persistentDataPath + "/GameInstall";
        string localSavePath = Application.persistentDataPath + "/local.save";
        bool isDeleting = true;
        string error = null;
        try
        {
            if (System.IO.File.Exists(localSavePath))
            {
                System.IO.File.Delete(localSavePath);
               
            }
            if (System.IO.Directory.Exists(gameInstallFloderPath))
            {
                System.IO.Directory.Delete(gameInstallFloderPath, true);
            }
        }
        catch (System.Exception ex)
        {
            error = ex.ToString();
        }
        isDeleting = false;
        while (isDeleting)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (error != null)
        {
            Debug.Log(error);
        }
        #endregion
    }

    /// <summary>
    /// Uses the same flag-then-delete order for local.save alone, keyed by FirstTimeInstall3.2; an
    /// exception is caught so that startup carries on.
    /// </summary>
    private void DeleteSave()
    {
        PlayerPrefs.SetInt("FirstTimeInstall3.2", 1);
        string localSavePath = Application.persistentDataPath + "/local.save";
        bool isDeleting = true;
        string error = null;
        try
        {
            if (System.IO.File.Exists(localSavePath))
            {
                System.IO.File.Delete(localSavePath);
            }
        }
        catch (System.Exception ex)
        {
            error = ex.ToString();
        }
    }
}
