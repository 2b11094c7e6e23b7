/*
 * Receives a payment result from Java as a proxy. Result codes "0" and "9000" are reported to
 * PaySuccessNotify as success, and any other code as failure.
 */
using UnityEngine;
using UnityEngine.UI;
/*支付的回调接口*/
public class PayResultListener : AndroidJavaProxy
{
    public PayResultListener() : base("")
    {

    }

    // 支付结果回调，java层回调
    private void onPayEnd(string result, string resultCode)
    {
        Debug.Log("result:" + result + "  ;resultCode:" + resultCode);
        if (resultCode == "0" || resultCode == "9000")
        {
            PaySuccessNotify.notify(true);
        }
        else
        {
            PaySuccessNotify.notify(false);
        }
    }
}
