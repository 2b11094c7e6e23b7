using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Membership panel of the user centre and the item page: shows which memberships the user holds
/// and until when, opens the buy page on a membership kind (0 popular science, 1 school physics),
/// and redeems a scanned membership code.
/// </summary>
public class MemberController : MonoBehaviour
{
    public GameObject buyPage;
    public Text kepuStateText, wuliStateText;
    public Toggle[] memberTypeToggles;

    public void showBuyPageWithDefaultValue(int index)
    {
        buyPage.SetActive(true);
        if (memberTypeToggles != null && index < memberTypeToggles.Length)
        {
            memberTypeToggles[index].isOn = true;
        }
    }

    public void initUIState(MemBerInfo info, UserInfoBean uib)
    {
        kepuStateText.text = info.kepuhuiyuan ? "科普会员 有效期至" + info.kepuEndTime : "未开通";
        wuliStateText.text = info.chuzhongwulihuiyuan ? "初中物理会员 有效期至" + info.chuzhongwuliEndTime : "未开通";
    }

    public void ScancodeBack(string code)
    {
        PayWebRequestModel.huiyuanPurchaseByCode(code, (bool success, object result, string reson) =>
        {
            PublicFunction.Toast(success ? "会员兑换成功" : reson);
        });
    }
}
