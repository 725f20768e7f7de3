/*
 * Shows the challenge panel and its QR codes. OpenChallegeUI reads the current user's challenge
 * record and either fills the info page with a status text or opens the QR-code page. Both paths
 * first run DoGetState, and only when that request succeeds does its callback build a page URL.
 * UpdateUI wraps that URL in a token-authenticate link and turns it into a QR image URL.
 * DownloadQrCodeImage hands the texture to the chosen UI method and then starts DoBuy, which polls
 * the pay-status endpoint until it reports success. The state field links these steps: it is
 * fetched first, then reused in the redirect and in the pay-status query.
 */
using UnityEngine;
using System.Collections;
using System;

public class Challenge : MonoBehaviour {

    public ChallengeUI ChallengeUi;
    private ChallengeDate _challengeData;

    /// <summary>
    /// Written only by DoGetState's success callback and read later by the QR-code redirect URL and
    /// by DoBuy's pay-status URL, so it must be fetched before either is built.
    /// </summary>
    private string state = string.Empty;//动态获取的state


    public void OpenChallegeUI()
    {
        ActionAnalyses.instance.UploadData(string.Empty, 0, "点击家庭挑战");
        _challengeData = BrarezaSetting.currUser.data.ChallengeDate;
        // A value above 1 opens the info page; SetChallengeData formats values 2, 3 and 4, and any
        // other value leaves the description empty. A value of 1 or below shows the QR-code page
        // instead.
        if (_challengeData.StatusVaule >1)
        {
            ChallengeUi.OpenInfoPage();
            SetChallengeData();
            // The callback runs only when the state request succeeds with a true status; otherwise
            // no QR image appears and DoBuy is never started.
            StartCoroutine(DoGetState(delegate ()
            {
                string url = "/challenge";
                UpdateUI(url, ChallengeUi.ShowPayBackQrcode);
            }));
            // The success tip is shown at once, without waiting for the state request or the QR
            // download.
            if(_challengeData.RequireTimes <= _challengeData.FinishedTimes)
            {
                ChallengeUi.TipSuccess();
            }
        }else
        {
            ChallengeUi.OpenQRcodePage();
            StartCoroutine(DoGetState(delegate ()
            {//获得state
                // The state is placed unescaped here; UpdateUI escapes the whole redirect when it
                // nests it.
                string url = "/redirect.html?&way=5&state=" + state;
                UpdateUI(url, ChallengeUi.ShowQRcode);
            }));
        }


    }

    //设置挑战数据到UI
    private void SetChallengeData()
    {
        // cuntDesc holds the duration and progress block, and strDesc holds the full text that
        // embeds it.
        string cuntDesc = string.Empty;
        string strDesc = string.Empty;

        if (_challengeData.StatusVaule == 2)
        {//即将挑战

            // Index 1 comes before index 0, so a MaxTime of 4 is printed before the CycleDesc
            // text, as "4 <CycleDesc>".
            cuntDesc = string.Format("{1} {0}", _challengeData.CycleDesc, _challengeData.MaxTime);

            strDesc = string.Format("您有一个即将开始的挑战\n\n将于{0:yyyy年M月d日}开始至{1:yyyy年M月d日}结束\n\n持续挑战时间{2}\n\n做好准备迎接挑战吧！",
                _challengeData.StartTime, _challengeData.EndTime, cuntDesc);
            UnityEngine.Debug.Log("_challengeData.CurrentTime" + _challengeData.CurrentTime);
        }
        else if (_challengeData.StatusVaule == 3)
        {//正在挑战

            // In the first cycle there are no past cycles, so the history line is left out.
            if (_challengeData.CurrentTime == 1)
            {
                cuntDesc = string.Format("持续挑战时间 {1} {0}\n\n今天是挑战第 {2} {0}，离结束还有 {3} {0}", _challengeData.CycleDesc, _challengeData.MaxTime, _challengeData.CurrentTime, _challengeData.MaxTime - _challengeData.CurrentTime);
            }
            else if (_challengeData.MaxTime - _challengeData.CurrentTime == 0)
            {
                // Past cycles are CurrentTime - 1: with MaxTime 4, CurrentTime 4, FinishedTimes 2
                // and MissTime 1, it reports 3 past, 2 finished and 1 missed.
                cuntDesc = string.Format("持续挑战时间 {1} {0}\n\n今天是挑战第 {2} {0}，这是最后一周\n\n过去的{4} {0},成功完成{5} {0},未完成{6} {0}", _challengeData.CycleDesc, _challengeData.MaxTime, _challengeData.CurrentTime, _challengeData.MaxTime - _challengeData.CurrentTime, _challengeData.CurrentTime - 1, _challengeData.FinishedTimes, _challengeData.MissTime);

            }
            else
            {
                cuntDesc = string.Format("持续挑战时间 {1} {0}\n\n今天是挑战第 {2} {0}，离结束还有 {3} {0}\n\n过去的{4} {0},成功完成{5} {0},未完成{6} {0}", _challengeData.CycleDesc, _challengeData.MaxTime, _challengeData.CurrentTime, _challengeData.MaxTime - _challengeData.CurrentTime, _challengeData.CurrentTime - 1, _challengeData.FinishedTimes, _challengeData.MissTime);
            }

            strDesc = string.Format("您有一个正在进行中的挑战\n\n从 {0:yyyy年M月d日}开始至{1:yyyy年M月d日}结束\n\n{2}",
              _challengeData.StartTime, _challengeData.EndTime, cuntDesc);
        }
        else if (_challengeData.StatusVaule == 4)
        {//挑战以结束
            // The challenge fails when FinishedTimes is below RequireTimes: for example, require 3
            // and finished 2 gives the failure text, while finished 3 gives the success text.
            if (_challengeData.RequireTimes > _challengeData.FinishedTimes)
            {//失败
                // Only arguments 0, 1, 5 and 6 appear in this format; the others are ignored.
                cuntDesc = string.Format("持续挑战时间 {1} {0}\n\n其中,成功完成{5} {0},未完成{6} {0}", _challengeData.CycleDesc, _challengeData.MaxTime, _challengeData.CurrentTime, _challengeData.MaxTime - _challengeData.CurrentTime, _challengeData.CurrentTime, _challengeData.FinishedTimes, _challengeData.MissTime);

                strDesc = string.Format("上次挑战失败\n\n您上次挑战从 {0:yyyy年M月d日}开始至{1:yyyy年M月d日}结束\n\n{2}",
                 _challengeData.StartTime, _challengeData.EndTime, cuntDesc);

            }
            else
            {//成功
                cuntDesc = string.Format("持续挑战时间 {1} {0}\n\n其中,成功完成{5} {0},未完成{6} {0}", _challengeData.CycleDesc, _challengeData.MaxTime, _challengeData.CurrentTime, _challengeData.MaxTime - _challengeData.CurrentTime, _challengeData.CurrentTime, _challengeData.FinishedTimes, _challengeData.MissTime);

                strDesc = string.Format("上次挑战成功\n\n您上次挑战从 {0:yyyy年M月d日}开始至{1:yyyy年M月d日}结束\n\n{2}",
                 _challengeData.StartTime, _challengeData.EndTime, cuntDesc);
            }

         

        }

        ChallengeUi.SetVipData(strDesc);
    }



    /// <summary>
    /// Calls updateAction only after a successful response whose status is true; a failed request
    /// or a false status leaves state unchanged and ends silently.
    /// </summary>
    private IEnumerator DoGetState(Action updateAction)
    {
        NWWW.NAsyncCallback getvaluestate = delegate (bool success, object data, object extra)
        {
            if (success)
            {
                Hashtable result = data as Hashtable;
                if ((bool)result["status"])
                {
                    state = (string)result["value"];
                    if (updateAction != null)
                    {
                        updateAction();
                    }
                }
            }
        };
        string stateurl = string.Format("{0}/learners/orders/state?tokens={1}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token);
        yield return StartCoroutine(NWWW.doWebAsyncAccess(stateurl, getvaluestate, null, this));

    }

    //得到重新生成的二维码
    public void UpdateUI(string url, Action<Texture> action) {
        // The redirect is escaped once into the authenticate URL, and then that whole URL is
        // escaped again as the link parameter. A "/" in the redirect therefore becomes %2F and
        // then %252F inside the QR link.
        string redirect = BrarezaSetting.currHost + url;
        string urlencoderedirect = Uri.EscapeDataString(redirect);
        string token = BrarezaSetting.currUser.token;

        string rewrite = BrarezaSetting.currApiHost + "/learners/tokens/authenticate?tokens=" + token + "&&redirect=" + urlencoderedirect;
        string urlencoderert = Uri.EscapeDataString(rewrite);

        string qrcode = BrarezaSetting.CurrStaticHost + "/qrcodes/link.png?link=" + urlencoderert;
        StartCoroutine(DownloadQrCodeImage(qrcode, action));

    }

    private IEnumerator DownloadQrCodeImage(string QrCodeUrl, Action<Texture> action)
    {
        AppStatus.instance.Show("正在准备二维码");
        NWWW.NAsyncCallback qrcoderesule = delegate (bool success, object data, object extra)
        {
            if (success)
            {
                // The texture comes from the request object passed as extra, not from data. The
                // status message is hidden whether or not the download succeeded.
                NWWW nWWW = extra as NWWW;
                action(nWWW.texture);
            }
            AppStatus.instance.Hide();
        };
        yield return StartCoroutine(NWWW.doWebAsyncAccess(QrCodeUrl, qrcoderesule, null, this));
        // DoBuy starts after the request finishes, whether or not the download succeeded.
        StartCoroutine(DoBuy());
    }

    /// <summary>
    /// Waits 2 seconds before each request, and stops only after a response with a true status,
    /// which also stores usegif = 1 in PlayerPrefs.
    /// </summary>
    private IEnumerator DoBuy()//buy
    {
        bool successBuy = false;
        NWWW.NAsyncCallback getstate = delegate (bool success, object data, object extra)
        {
            if (success)
            {
                Hashtable result = data as Hashtable;
                if ((bool)result["status"])
                {
                    successBuy = true;
                    PlayerPrefs.SetInt("usegif", 1);
                }
            }
        };
        // Built once, with the state held when polling starts.
        string url = string.Format("{0}/learners/orders/pay_status?tokens={1}&last=true&state={2}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token, state);

        while (!successBuy)
        {
            yield return new WaitForSeconds(2);
            yield return StartCoroutine(NWWW.doWebAsyncAccess(url, getstate, null, this));
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Closes only when the challenge panel is the current dialog and IsVipui is true; the
            // whole dialog stack is then cleared.
            if (UICamera.IsCurrentDialog(ChallengeUi.NguiPanel) && ChallengeUi.IsVipui)
            {
                ChallengeUi.Close();
                UICamera.dialogStack.Clear();
            }

        }
    }
}
