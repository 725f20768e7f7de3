/*
 * Sells two membership products through the server. Enabling the component fetches the product
 * list and fills the two price and name labels, and the two buttons each place an order for their
 * product. A successful order response stores the order id and notify URL, then fetches the
 * current Android activity. A pay result of SUCCESS arriving through OnGetPayResult starts
 * DoCheckOrders, which polls the pay-status endpoint every two seconds. Once the server reports
 * the order paid, it marks the game bought, shows a confirmation whose button opens the VIP info,
 * and deactivates this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public abstract class IPurchase : MonoBehaviour {
    public void Awake()
    {
    }
    public void Show()
    {
    }
}
/// <summary>
/// One product as parsed from the products response; VipPrice holds the price already turned into
/// text.
/// </summary>
public class ProductItem
{
    private string _productID;

    public string ProductID
    {
        get { return _productID; }
        set { _productID = value; }
    }
    private string _vipPrice;

    public string VipPrice
    {
        get { return _vipPrice; }
        set { _vipPrice = value; }
    }
    private string _name;

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }
}
public class SDKPurchase : MonoBehaviour
{
    #region Private Members  
    private string _productID;
    private string _orderID;
    private string _notifyUrl;
    private string _vipPrice;
    private string _productName;
    private AndroidJavaObject _currentActivity;

    /// <summary>
    /// Overwritten with each response's status field by the assignments inside the if conditions.
    /// </summary>
    private bool _status;
    private List<ProductItem> _productItems=new List<ProductItem>();
    #endregion
    #region Public Menbers
    /// <summary>
    /// Loop condition for DoCheckOrders; set true when a pay-status check succeeds and back to
    /// false by SuccessedBuy after the confirmation is shown.
    /// </summary>
    public bool _successBuy;
    public SDKPurchaseUI sdkPurchaseUI;
    public VIPUI vipUI;
    #endregion
    #region Event Functions
    void Start()
    {
        // Button 0 orders product 0 and button 1 orders product 1, so the arrays in SDKPurchaseUI
        // need at least two entries.
        sdkPurchaseUI.productBtn[0].onClick.AddListener(delegate()
        {
            OrderProduct(0);
        });
        sdkPurchaseUI.productBtn[1].onClick.AddListener(delegate()
        {
            OrderProduct(1);
        });
    }

    void OnEnable()
    {
        // Runs on every enable, so the product list is fetched again each time the purchase screen
        // reopens.
        StartCoroutine(GetProductsInfo());
    }
    #endregion

    #region pay product by platform
    IEnumerator GetProductsInfo()
    {
        NWWW.NAsyncCallback GetProducts = delegate (bool success, object data, object extra) {
            if(success)
            {
                Hashtable hs=data as Hashtable;
                // This is an assignment, not a comparison: it stores status in _status and
                // branches on its value.
                if(_status=(bool)hs["status"])
                {
                    Hashtable detail = hs["detail"] as Hashtable;
                    ArrayList productsInfo =detail["products"] as ArrayList;
                    _productItems.Clear();
                    // Exactly the first two products are read, and a response with fewer than two
                    // throws here. price is unboxed as float, so the parsed value must be a boxed
                    // float, or the cast throws.
                    for(int i=0;i<2;i++)
                    {
                        ProductItem item = new ProductItem();
                        Hashtable info=productsInfo[i] as Hashtable;
                        item.ProductID = (string)info["id"];
                        var price = (float)info["price"];
                        item.VipPrice = price.ToString();
                        item.Name = (string)info["title"];
                        _productItems.Add(item);
                    }
                    RefreshUI();
                }
            }
        };
        string url = string.Format("{0}/learners/products?tokens={1}", BrarezaSetting.currApiHost, BrarezaSetting.currUser._token);
        yield return StartCoroutine(NWWW.doWebAsyncAccess(url, GetProducts, null, this));
    }
    void RefreshUI()
    {
        for(int i=0;i<2;i++)//后台返回两个产品信息
    {
            sdkPurchaseUI.proPriceText[i].text = "￥" + _productItems[i].VipPrice;
            sdkPurchaseUI.proNameText[i].text = _productItems[i].Name;
    }
    // Selecting button 1 and then button 0 leaves button 0 selected.
    sdkPurchaseUI.productBtn[1].Select ();
	sdkPurchaseUI.productBtn[0].Select ();

    }
    void OrderProduct(int i)
    {        
        StartCoroutine(DoOrderProduct(i));
    }

    IEnumerator DoOrderProduct(int i)
    {
        NWWW.NAsyncCallback GetProducts = delegate (bool success, object data, object extra) {
            if (success)
            {
                Hashtable hs = data as Hashtable;
                if (_status = (bool)hs["status"])
                {
                    _orderID = (string)hs["order_id"];
                    _notifyUrl = (string)hs["notify_url"];
                    // i is captured from DoOrderProduct, so the stored price and name belong to
                    // the ordered product.
                    _vipPrice = _productItems[i].VipPrice;
                    _productName = _productItems[i].Name;
                    Debug.Log("orderID:" + _orderID + "  notifyUrl:" + _notifyUrl + " vipPrice:" + _vipPrice + "productName" + _productName);
                    AndroidPay(i);
                }
            }
        };
        // The order path segment is formatted from an empty string, so the URL reads orders/
        // directly followed by the query.
        string url = string.Format("{0}/learners/orders/{1}?product={2}&tokens={3}", BrarezaSetting.currApiHost,string.Empty, _productItems[i].ProductID, BrarezaSetting.currUser._token);
        yield return StartCoroutine(NWWW.doWebAsyncAccess(url, GetProducts, null, this));
    }
    #endregion

    #region please sure you are paid yet
    /// <summary>
    /// Any result other than SUCCESS is ignored.
    /// </summary>
    private void OnGetPayResult(string payResult)
    {
        if (payResult == "SUCCESS")
        {
            AppStatus.instance.Show("正在查询支付结果");
            StartCoroutine(DoCheckOrders());
        }
    }

    IEnumerator DoCheckOrders()
    {
        NWWW.NAsyncCallback getstate = delegate (bool success, object data, object extra)
        {
            if (success)
            {

                Hashtable hs = data as Hashtable;
                if (_status = (bool)hs["status"])
                {
                    Debug.Log("State2:" + _status);
                    _successBuy = true;
                    GameManager.hasbuygame = true;
                    SuccessedBuy();
                    AppStatus.instance.Hide();
                }
            }
        };
        string url = string.Format("{0}/learners/orders/pay_status?tokens={1}&orders={2}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token, _orderID);
        // Waits two seconds before each request and loops until the callback sets _successBuy; a
        // failed or false response simply repeats the request.
        while (!_successBuy)
        {
            Debug.Log("DoCheckOrders");
            yield return new WaitForSeconds(2);
            yield return StartCoroutine(NWWW.doWebAsyncAccess(url, getstate, null, this));
        }
    }
    #endregion
    #region platform
    void AndroidPay(int i)
    {
        // Reads the static currentActivity field of UnityPlayer and keeps it in _currentActivity.
        _currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        Debug.Log ("payAndroid");
    }
    #endregion
    private void SuccessedBuy()
    {
        if (_successBuy)
        {
            MessageBox.instance.ShowOK("会员购买成功", "确认", ShowVipInfo);
            // Deactivating the object stops this component's coroutines, which ends the
            // DoCheckOrders loop even though _successBuy is reset on the next line.
            this.gameObject.SetActive(false);
            _successBuy = false;
        }
    }

    void ShowVipInfo()
    {
        vipUI.ShowVipInfo();
    }
}
