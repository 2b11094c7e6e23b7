/*
 * Runs the coin top-up page. On opening it loads the user's coin balance and the coin products
 * from the server, and it shows and fills the matching price toggles. A purchase first creates a
 * server order, then hands payment to the App Store on iPhone or to a native Android pay call with
 * the chosen pay type. Afterwards PaySuccessRefresh reloads the balance. The selected product's
 * price, id and label travel between steps in the cur_ fields and RuntimeOrderInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ChargePageController : MonoBehaviour
{
    public Toggle[] monerOptionsToggle;
    /// <summary>
    /// Compared against the selected toggle's label text in Pay and in the App Store callback, so
    /// these must match that text exactly.
    /// </summary>
    public const string coin18 = "18科学币";
    public const string coin48 = "48科学币";
    iOSAppStorePay appstore;

    public GameObject androidSelectPage;
    /// <summary>
    /// Set by orderCoinAction and read later by iOSAppStorePay and androidPay, so orderCoinAction
    /// must run first.
    /// </summary>
    string cur_amount;
    string cur_coinId;
    string cur_subject;

    public Text CoinValueText;
    public Button buyBtn;
    public static string cur_dingdanhao = "";
    private enum ChargeType
    {
        COIN,
        MEMBER
    }

    private string mCurBuyName;

    public GameObject progress;

    public Text shengmingText;

    public RectTransform mainRectTransform;

    /// <summary>
    /// Notice text, where {0} is filled with the platform name in Start.
    /// </summary>
    private string shengming = "1.科学币可用于直接购买APP内虚拟内容（不含实物产品、线下产品）；\n2.{0}设备上充值的科学币不能在其他平台的设备上进行使用。\n3.科学币为虚拟币，充值后的科学币不会过期，但无法提现或转赠他人。";

    // Start is called before the first frame update
    void Start()
    {
        appstore = this.gameObject.GetComponent<iOSAppStorePay>();
        if (PublicFunction.getPlatform() == "ios")
        {
            shengmingText.text = string.Format(shengming, "苹果");
        }
        else
        {
            shengmingText.text = string.Format(shengming, "安卓");
        }
        // Fetches the coin products. A toggle is only shown when a product with its coinName comes
        // back.
        PayWebRequestModel.orderList((bool success, System.Object result, String reson) =>
        {
            if (success)
            {

                List<CoinInfo> CoinInfos = (List<CoinInfo>) result;

                for (int i = 0; i < monerOptionsToggle.Length; i++)
                {
                    ChargePageToggleTextColor info =
                        monerOptionsToggle[i].gameObject.GetComponent<ChargePageToggleTextColor>();
                    foreach (CoinInfo item in CoinInfos)
                    {
                        // Products of both OS types are matched, so if both carry the same name,
                        // the one later in the list sets coinId. Only Android products set a price
                        // here, and iosPrice keeps its inspector value.
                        if (item.osType == (int) ChargeOsType.Android)
                        {
                            if (item.name == info.coinName)
                            {
                                info.coinId = item.id;
                                info.androidPrice = ""+item.price;
                                info.gameObject.SetActive(true);
                            }
                        }
                        else if (item.osType == (int)ChargeOsType.IOS)
                        {
                            if (item.name == info.coinName)
                            {
                                info.coinId = item.id;
                                info.gameObject.SetActive(true);
                            }
                        }

                    }
                }
            }
            else
            {
                // A failed product fetch closes the page and shows the reason.
                back();
                PublicFunction.Toast(reson);
            }
        });
    }

    private void Awake()
    {
        // Awake runs before Start, so the balance request is sent before the product request.
        queryCoinValue();
        PublicFunction.SceneInAni(mainRectTransform);
    }

    public void back()
    {
        // Unloads this page's scene, then refreshes the balance in whichever caller scene
        // controller is found.
        SceneManager.UnloadScene("ChargePage");
        GameObject itemSceneManager = GameObject.Find("ItemSceneManager");
        if (itemSceneManager != null)
        {
            itemSceneManager.GetComponent<ItemSceneController>().queryCoinValue();
        }

        GameObject zhutiSceneManager = GameObject.Find("zhutiSceneManager");
        if (zhutiSceneManager != null)
        {
            zhutiSceneManager.GetComponent<ZhuTiSceneController>().queryCoinValue();
        }
    }

    public void Pay()
    {
        // Disabled here and re-enabled in the callbacks of iOSAppStorePay and androidPay.
        buyBtn.interactable = false;
        Toggle tg = getSelectTg();
        if (tg == null)
        {
            return;
        }

        ChargePageToggleTextColor item = tg.gameObject.GetComponent<ChargePageToggleTextColor>();
        mCurBuyName = item.kexuebi.text;
        Debug.Log(" 当前购买的是 " + mCurBuyName);
        // The product is chosen by the selected toggle's label text. Any other label buys nothing.
        switch (mCurBuyName)
        {
            case coin18:
                orderCoinAction("18", item, ChargeType.COIN);
                break;
            case coin48:
                orderCoinAction("48", item, ChargeType.COIN);
                break;
            default:
                break;
        }



    }

    private Toggle getSelectTg()
    {
        foreach (Toggle toggle in monerOptionsToggle)
        {
            // Returns the first active toggle that is on. Hidden toggles are skipped even if they
            // are on.
            if (toggle.gameObject.activeSelf)
            {
                if (toggle.isOn)
                {
                    return toggle;
                }
            }
        }

        return null;
    }

    private void orderCoinAction(string coinNum, ChargePageToggleTextColor item, ChargeType type)
    {
        string amount = "";
        string platform = "";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            amount = item.iosPrice;
            platform = "ios";
        }
        else
        {
            amount = item.androidPrice;
            platform = "android";
        }

        cur_amount = amount;
        cur_coinId = item.coinId + "";
        cur_subject = item.kexuebi.text;
        PublicFunction.Log(amount + " coin " + coinNum + " platform " + platform);
        // Off iPhone this only shows the pay-method page. The order is created later in androidPay
        // with the chosen payType.
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            androidSelectPage.SetActive(true);
        }
        else
        {
            iOSAppStorePay();
        }
    }



    private void iOSAppStorePay()
    {
        PublicFunction.Log("iospay      cur_amount " + cur_amount + "          mCurBuyName " + mCurBuyName +
                           "   cur_coinId:" + cur_coinId);
        // Creates the server order with pay type 30 first, so the order number is in
        // RuntimeOrderInfo before the App Store purchase starts.
        PayWebRequestModel.coinPurchase(cur_coinId, "30", cur_amount,
            (bool success, System.Object result, String reson) =>
            {
                if (success)
                {
                    // A null result becomes an empty order number.
                    var orderNum = (string) result ?? "";
                    cur_dingdanhao = orderNum;

                    RuntimeOrderInfo.orderNum = orderNum;
                    RuntimeOrderInfo.amount = cur_amount;
                    switch (mCurBuyName)
                    {
                        case coin18:
                            appstore.BuyCoin18();
                            break;
                        case coin48:
                            appstore.BuyCoin48();
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    PublicFunction.Toast(reson);
                }

                buyBtn.interactable = true;
            });
    }

    public void androidPay(int payType)
    {
        PayWebRequestModel.coinPurchase(cur_coinId, payType + "", cur_amount,
            (bool success, System.Object result, String reson) =>
            {
                if (success)
                {
                    RuntimeOrderInfo.orderNum = (string) result ?? "";
                    RuntimeOrderInfo.amount = cur_amount;
                    // Passes the server order number and pay type to the current Android
                    // activity's pay method, with a PayResultListener for the outcome.
                    new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")
                        .Call("pay", RuntimeOrderInfo.orderNum, payType, new PayResultListener());
                }
                else
                {
                    PublicFunction.Toast(reson);
                }

                buyBtn.interactable = true;
            });
    }

    private void HandleOnRequestWeiXinOrder(bool success, WeiXinOrderBean bean, String reson)
    {
        if (!success)
        {
            PublicFunction.Toast(reson);
        }
    }

    private void queryCoinValue()
    {
        UserWebRequestModel.getUserInfo((bool success, System.Object result, String reson) =>
        {
            // uib stays null on failure, so onUserInfoBack leaves the balance text unchanged.
            UserInfoBean uib = null;
            if (success)
            {
                uib = (UserInfoBean) result;
            }

            onUserInfoBack(success, uib, reson);
        });
    }

    void onUserInfoBack(bool success, UserInfoBean uib, string reson)
    {
        if (success && uib != null)
        {
            CoinValueText.text = PublicFunction.getUserCoins(uib);
        }

        // The progress indicator is hidden whether or not the query succeeded.
        progress.SetActive(false);
    }


    public void PaySuccessRefresh(bool success)
    {
        progress.SetActive(true);
        // On iPhone the balance is queried at once and the button is re-enabled. Elsewhere the
        // query waits 2 seconds.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            queryCoinValue();
            buyBtn.interactable = true;
        }
        else
        {
            // Invoke looks the method up by its name string, so renaming queryCoinValue silently
            // stops this refresh.
            Invoke("queryCoinValue", 2f);
        }
    }
}
