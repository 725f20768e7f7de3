/*
 * Runs a purchase screen that either asks the user to buy a camera or to pay for a course or
 * membership, depending on the flags given to SetNoCameraPaidValue. Show fetches an order state
 * value and, in parallel, the product list. When the state arrives, UpdateUI builds an
 * authenticated shop link, downloads it as a QR code image and then polls the pay status every two
 * seconds. The two SDK buttons instead create an order for product 0 or 1, and an external pay
 * result of "SUCCESS" starts a second poll keyed by that order id. All request callbacks share the
 * status and successBuy fields, and a confirmed payment ends in SuccessedBuy, which raises
 * OnBackTolobby or OnStartGame from a message box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PurchaseUI : MonoBehaviour
{
    /// <summary>
    /// Only OnBuyVIP takes this type, and it only logs the value.
    /// </summary>
    public enum VIPType
    {
        Month,
        Year,
    }

    public RawImage Qrcode;
    public Text titleTips;
    public Text bottomTips;
    public GameObject cameraImg;
    private Transform commonPurChaseUI;
    private Transform SDKPurChaseUI;

    private Button mMonthVIPBtn;
    private Button MYeartVIPBtn;

    private AndroidJavaObject _currentActivity;
    private bool noCam = false;
    private bool Paid = false;
    private RenderHeads.Media.AVProVideo.MediaPlayer MediaPlayer;

    /// <summary>
    /// Each response callback overwrites this with the "status" value of the latest reply, so it
    /// only reflects whichever request answered last.
    /// </summary>
    private bool status = false;
    /// <summary>
    /// Both polling loops run while this is false. A callback sets it to true and then SuccessedBuy
    /// sets it back to false after showing its message.
    /// </summary>
    public bool successBuy = false;
    string _productId;

    /// <summary>
    /// Stays empty until DoGetState succeeds; it is then used in the shop URL and in the pay_status
    /// query in DoBuy.
    /// </summary>
    string state = string.Empty;
    string _orderId;
    string _notifyUrl;
    string _vipPrice;
    string _productName;

    /// <summary>
    /// GetProductsInfo appends two entries on each successful call; indices 0 and 1 match the month
    /// and year buttons and the label arrays.
    /// </summary>
    private List<ProductItem> productItems = new List<ProductItem>();
    /// <summary>
    /// Both label arrays need at least two elements, because refreshUI writes indices 0 and 1.
    /// </summary>
    public Text[] proPriceText;
    public Text[] proNameText;

    void Awake()
    {
        // The children CommonUI, SDKUI, SDKUI/MonthVIPBtn, SDKUI/YearVIPBtn and Video must exist.
        // Otherwise Find returns null and the following GetComponent call throws.
        commonPurChaseUI = transform.Find("CommonUI").GetComponent<Transform>();
        SDKPurChaseUI = transform.Find("SDKUI").GetComponent<Transform>(); ;

        mMonthVIPBtn = transform.Find("SDKUI/MonthVIPBtn").GetComponent<Button>();
        MYeartVIPBtn = transform.Find("SDKUI/YearVIPBtn").GetComponent<Button>();

        MediaPlayer = transform.Find("Video").GetComponent<RenderHeads.Media.AVProVideo.MediaPlayer>();

        // Index 0 is the month button and index 1 the year button; both index into productItems.
        mMonthVIPBtn.onClick.AddListener(delegate
        {
            OrderProduct(0);
        });
        MYeartVIPBtn.onClick.AddListener(delegate
        {
            OrderProduct(1);
        });
    }

    void Show()
    {
        // Both requests are only started here. The QR code appears later, once the state reply
        // arrives and UpdateUI runs.
        GetState();
        StartCoroutine(GetProductsInfo());

        // Width-only matching requires a CanvasScaler on the parent. noCam is checked first, so a
        // missing camera wins over an unpaid course; if a camera is present and the course is
        // paid, neither panel is activated.
        transform.parent.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 0f;
        if (noCam)
        {
            ShowNoCamera();
            commonPurChaseUI.gameObject.SetActive(true);
            bottomTips.gameObject.SetActive(true);
        }
        else if (!Paid)
        {
            ShowNoPaid();
            commonPurChaseUI.gameObject.SetActive(true);
            bottomTips.gameObject.SetActive(true);
        }
    }

    public void SetNoCameraPaidValue(bool noCamera, bool paid)
    {
        // The flags must be set before Show, because both Show and the state callback's
        // UpdateUI(noCam) read them.
        noCam = noCamera;
        Paid = paid;
        Show();
    }

    void ShowNoCamera()
    {
        titleTips.text = "检测此设备没有安装摄像头\n搭配摄像头才能开启运动之旅";
        bottomTips.text = "扫码进商城，快速购买，优惠多多，精彩纷呈\n友情提示：如果已有摄像头请插入后在尝试\n有的设备插入摄像头需要重新启动";
        cameraImg.SetActive(true);
        ActionAnalyses.instance.UploadData(string.Empty, 4, "购买摄像头");
    }

    void ShowNoPaid()
    {
        titleTips.text = "该课程需要购买才能体验\n成为会员全部课程免费体验";
        bottomTips.text = "扫描上方二维码进行支付，会员享受更多特权！\n友情提示：支付成功没有自动跳转请退出后重新登录\n请确认购买账号已经捆绑手机或者邮箱";
        cameraImg.SetActive(false);
    }

    /// <summary>
    /// 根据传入的参数生成二维码
    /// </summary>
    /// <param name="nocam"></param>
    public void UpdateUI(bool nocam)
    {
        string shopHost;
        if (nocam)
        {
            // The camera shop link uses way=2 and carries no game parameter.
            shopHost = string.Format("{0}/shop.html?resources=products&way={1}&state={2}", BrarezaSetting.currHost, 2, state);
        }
        else
        {
            // When the next level is "Game", the game parameter is the loaded game code; otherwise
            // it is the next level's name itself. Both cases use way=4.
            if (Loading.nextLevel == "Game")
            {
                shopHost = string.Format("{0}/shop.html?resources=products&way={1}&game={2}&state={3}", BrarezaSetting.currHost, 4, Loading.loadGameCode, state);
            }
            else
            {
                shopHost = string.Format("{0}/shop.html?resources=products&way={1}&game={2}&state={3}", BrarezaSetting.currHost, 4, Loading.nextLevel, state);
            }
        }
        // The shop URL is escaped once as the redirect parameter, and the whole authenticate link
        // is escaped again as the link parameter. For example, an "&" in the shop URL becomes %26
        // and then %2526 in the final QR request.
        string redirect = Uri.EscapeDataString(shopHost);
        string tokens = BrarezaSetting.currUser.token;
        string autlink = string.Format("{0}/learners/tokens/authenticate?tokens={1}&&redirect={2}",
            BrarezaSetting.currApiHost,
            tokens,
            redirect);
        string autUri = Uri.EscapeDataString(autlink);
        string newlink = string.Format("{0}//qrcodes/link.png?link={1}",
            BrarezaSetting.CurrStaticHost,
            autUri);
        
        Debug.Log("QRCodeURL" + BrarezaSetting.CurrStaticHost);

        if (nocam)
            StartCoroutine(DownloadQrCodeImage(newlink));
        else
            StartCoroutine(DownloadQrCodeImage(newlink));
        ActionAnalyses.instance.UploadData(Loading.myGameCode, 4, string.Empty);
    }

    /// <summary>
    /// 获取订单状态值
    /// </summary>
    void GetState()
    {
        StartCoroutine(DoGetState());
    }

    IEnumerator DoGetState()
    {
        // The QR code and the pay polling start only when this reply succeeds with status true.
        // Any other reply leaves the QR image empty and no polling runs.
        NWWW.NAsyncCallback getvaluestate = (success, data, extra) =>
        {
            if (success)
            {
                Hashtable result = data as Hashtable;
                status = (bool)result["status"];
                if (status == true)
                {
                    state = (string)result["value"];
                    UpdateUI(noCam);
                }
            }
        };
        string stateurl = string.Format("{0}/learners/orders/state?tokens={1}",
            BrarezaSetting.currApiHost,
            BrarezaSetting.currUser.token);
        yield return StartCoroutine(NWWW.doWebAsyncAccess(stateurl, getvaluestate, null, this));
    }

    /// <summary>
    /// 显示QRCode
    /// </summary>
    /// <param name="QrCodeUrl"></param>
    /// <returns></returns>
    IEnumerator DownloadQrCodeImage(string QrCodeUrl)
    {
        // The status overlay is hidden in the callback whether the download succeeded or not.
        AppStatus.instance.Show("正在准备二维码");
        NWWW.NAsyncCallback c = delegate (bool success, object data, object extra)
        {
            if (success)
            {
                NWWW nWWW = extra as NWWW;
                Qrcode.texture = nWWW.texture;
            }
            AppStatus.instance.Hide();
        };
        yield return StartCoroutine(NWWW.doWebAsyncAccess(QrCodeUrl, c, null, this));
        // Payment polling starts once the image request completes, even if the image failed to
        // load.
        StartCoroutine(DoBuy());
    }
    /// <summary>
    /// Each cycle waits two seconds before querying, so the first check comes two seconds after the
    /// QR request ends. It asks for the latest payment under the current state value, not for a
    /// specific order id.
    /// </summary>
    private IEnumerator DoBuy()
    {
        NWWW.NAsyncCallback getstate = (success, data, extra) =>                                                          //判断是否购买成功
        {
            if (success)
            {
                Hashtable result = data as Hashtable;
                status = (bool)result["status"];
                if (status == true)
                {
                    Debug.Log("State2:" + status);
                    successBuy = true;
                    GameManager.hasbuygame = true;
                    SuccessedBuy();
                }
            }
        };

        string url = string.Format("{0}/learners/orders/pay_status?tokens={1}&last=true&state={2}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token, state);
        while (!successBuy)
        {
            yield return new WaitForSeconds(2);
            yield return StartCoroutine(NWWW.doWebAsyncAccess(url, getstate, null, this));
        }
    }
    public void OnBuyVIP(VIPType type)
    {
        Debug.Log(type);
    }

    public bool GetBuyResult()
    {
        return true;
    }

    /// <summary>
    /// Reads the first two entries of detail.products; a list with fewer than two entries makes the
    /// indexer throw inside the callback.
    /// </summary>
    IEnumerator GetProductsInfo()
    {
        NWWW.NAsyncCallback GetProducts = (success, data, extra) =>
        {
            if (success)
            {
                Hashtable result = data as Hashtable;
                status = (bool)result["status"];
                if (status == true)
                {
                    Hashtable detail = result["detail"] as Hashtable;
                    ArrayList products = detail["products"] as ArrayList;

                    for (int i = 0; i < 2; i++)
                    {
                        ProductItem tempProductItem = new ProductItem();
                        Hashtable temp = products[i] as Hashtable;
                        tempProductItem.ProductID = (string)temp["id"];
                        // The price is turned into display text with float.ToString, so 9.9f
                        // becomes "9.9", which refreshUI then prefixes with a currency sign.
                        float tempPrice = (float)temp["price"];
                        tempProductItem.VipPrice = tempPrice.ToString();
                        tempProductItem.Name = (string)temp["title"];
                        productItems.Add(tempProductItem);
                    }
                    refreshUI();
                }
            }
        };
        string url = string.Format("{0}/learners/products?tokens={1}", BrarezaSetting.currApiHost, BrarezaSetting.currUser._token);
        yield return StartCoroutine(NWWW.doWebAsyncAccess(url, GetProducts, null, this));
    }

    void refreshUI()
    {
        for (int i = 0; i < 2; i++)
        {
            proPriceText[i].text = "￥" + productItems[i].VipPrice;
            proNameText[i].text = productItems[i].Name;
        }

        // Selecting the year button first and then the month button leaves the month button
        // focused for keyboard or remote navigation.
        MYeartVIPBtn.Select();
        mMonthVIPBtn.Select();
    }

    void OrderProduct(int i)
    {
        // The video stays paused until OnGetPayResult calls Play.
        MediaPlayer.Pause();
        StartCoroutine(DoOrderProduct(i));
    }
    /// <summary>
    /// The index must already exist in productItems, so GetProductsInfo must have finished. On
    /// success the order id, notify URL, price and name are stored for the payment step.
    /// </summary>
    IEnumerator DoOrderProduct(int i)
    {
        NWWW.NAsyncCallback GetProducts = (success, data, extra) =>
        {
            if (success)
            {
                Hashtable result = data as Hashtable;
                status = (bool)result["status"];
                if (status == true)
                {
                    _orderId = (string)result["order_id"];
                    _notifyUrl = (string)result["notify_url"];
                    _vipPrice = productItems[i].VipPrice;
                    _productName = productItems[i].Name;
                    Debug.Log("orderID:" + _orderId + "  notifyUrl:" + _notifyUrl + " vipPrice:" + _vipPrice + "productName" + _productName);
                    AndroidPay(i);
                }
            }
        };

        // The path slot is filled with an empty string, so the URL reads
        // ".../learners/orders/?product=<id>&tokens=...".
        string url = string.Format("{0}/learners/orders/{1}?product={2}&tokens={3}", BrarezaSetting.currApiHost, string.Empty, productItems[i].ProductID, BrarezaSetting.currUser._token);
        yield return StartCoroutine(NWWW.doWebAsyncAccess(url, GetProducts, null, this));
    }

    void OnGetPayResult(string payResult)
    {
        // Video playback resumes for every result. Only the exact string "SUCCESS" starts order
        // polling, and the overlay it shows is hidden only when a reply confirms payment.
        MediaPlayer.Play();
        if (payResult == "SUCCESS")
        {
            AppStatus.instance.Show("正在查询支付结果");
            StartCoroutine(DoCheckOrders());
        }
    }

    IEnumerator DoCheckOrders()
    {
        NWWW.NAsyncCallback getstate = (success, data, extra) =>                                                          //判断是否购买成功
          {
              if (success)
              {
                  Hashtable result = data as Hashtable;
                  status = (bool)result["status"];
                  if (status == true)
                  {
                      Debug.Log("State2:" + status);
                      successBuy = true;
                      GameManager.hasbuygame = true;
                      SuccessedBuy();
                      AppStatus.instance.Hide();
                  }
              }
          };

        // Polls by the _orderId stored in the latest successful DoOrderProduct.
        string url = string.Format("{0}/learners/orders/pay_status?tokens={1}&orders={2}",
            BrarezaSetting.currApiHost,
            BrarezaSetting.currUser.token,
            _orderId);
        while (!successBuy)
        {
            Debug.Log("DoCheckOrders");
            yield return new WaitForSeconds(2);
            yield return StartCoroutine(NWWW.doWebAsyncAccess(url, getstate, null, this));
        }
    }

    private void AndroidPay(int i)
    {
        // Looks up the running Android activity through UnityPlayer's static currentActivity field
        // and keeps it in _currentActivity.
        _currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").
            GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>
    /// Subscribers run only after the user confirms the success message box.
    /// </summary>
    public event Action OnBackTolobby;
    public event Action OnStartGame;

    void SuccessedBuy()
    {
        if (successBuy)
        {
            // After a camera purchase this object stays active. After any other purchase it is
            // deactivated, which also stops its running coroutines, including the polling loops.
            if (noCam)
            {
                MessageBox.instance.ShowOK("购买摄像头成功", "返回大厅", BackTolobby);
            }
            else
            {
                MessageBox.instance.ShowOK("购买成功", "开始锻炼", StartGame);
                gameObject.SetActive(false);
            }
            successBuy = false;
        }
    }

    void BackTolobby()
    {
        if (OnBackTolobby != null)
        {
            OnBackTolobby();
        }
    }

    void StartGame()
    {
        if (OnStartGame != null)
        {
            OnStartGame();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape loads the "Main" scene directly through SceneManager.
            SceneManager.LoadScene("Main");
        }
    }
}
