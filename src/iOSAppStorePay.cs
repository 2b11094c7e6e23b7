/*
 * Holds store product identifiers for coin packs and for membership plans, each plan paired with a
 * discounted variant. Public Buy methods for the memberships and for the 18 and 48 coin packs pass
 * the matching identifier to BuyProductID. HandleOnRequestPaySuccess logs a purchase result, shows
 * the reason on failure, and otherwise reports success to PaySuccessNotify.
 */
using UnityEngine;

public class iOSAppStorePay : MonoBehaviour
{
    /// <summary>
    /// Buy methods read these static fields at call time, so changing a field changes which product
    /// a later call requests.
    /// </summary>
    public static string coin60 = "com.prinera.drasalor60";
    public static string coin120 = "com.prinera.drasalor120";
    public static string coin300 = "com.prinera.drasalor300";
    public static string coin880 = "com.prinera.drasalor880";
    public static string coin18 = "com.prinera.drasalor18";
    public static string coin48 = "com.prinera.drasalor48";

    /// <summary>
    /// Each membership identifier has a "_100" counterpart, bought through the matching Youhui
    /// method.
    /// </summary>
    public static string huiyuan = "com.prinera.drasalor365";
    public static string huiyuan_youhui = "com.prinera.drasalor365_100";

    public static string chuzhongwulihuiyuan = "com.prinera.chuzhongwuli365";
    public static string chuzhongwulihuiyuan_youhui = "com.prinera.chuzhongwuli365_100";

    public static string chuzhongwulihuiyuan2 = "com.prinera.chuzhongwuli730";
    public static string chuzhongwulihuiyuan2_youhui = "com.prinera.chuzhongwuli730_100";

    public static string chuzhongwulihuiyuan3 = "com.prinera.chuzhongwuli1095";
    public static string chuzhongwulihuiyuan3_youhui = "com.prinera.chuzhongwuli1095_100";

    private string paySuccessTime;

    // Start is called before the first frame update
    void Start()
    {
        RuntimePlatform platform = Application.platform;
    }

    public void InitializePurchasing()
    {
    }

    private void HandleOnRequestPaySuccess(bool success, object o, string reson)
    {
        PublicFunction.Log("HandleOnRequestPaySuccess: " + reson);
        // On failure the reason is shown to the user and PaySuccessNotify is not called, so no
        // page refreshes.
        if (!success)
        {
            PublicFunction.Toast(reson); 
            return;
        }
        // Only the success path reaches this line, so the notification always carries true.
        PaySuccessNotify.notify(true);
    }

    public void BuyHuiyuan()
    {
        BuyProductID(huiyuan);
    }

    public void BuyHuiyuanYouhui()
    {
        BuyProductID(huiyuan_youhui);
    }

    public void BuyChuZhongWuLiHuiyuan()
    {
        BuyProductID(chuzhongwulihuiyuan);
    }

    public void BuyChuZhongWuLiHuiyuanYouhui()
    {
        BuyProductID(chuzhongwulihuiyuan_youhui);
    }

    public void BuyChuZhongWuLiHuiyuan2year()
    {
        BuyProductID(chuzhongwulihuiyuan2);
    }

    public void BuyChuZhongWuLiHuiyuan2yearYouhui()
    {
        BuyProductID(chuzhongwulihuiyuan2_youhui);
    }

    public void BuyChuZhongWuLiHuiyuan3year()
    {
        BuyProductID(chuzhongwulihuiyuan3);
    }

    public void BuyChuZhongWuLiHuiyuan3yearYouhui()
    {
        BuyProductID(chuzhongwulihuiyuan3_youhui);
    }

    public void BuyCoin18()
    {
        BuyProductID(coin18);
    }
    public void BuyCoin48()
    {
        BuyProductID(coin48);
    }

    void BuyProductID(string productId)
    {
    }
}
