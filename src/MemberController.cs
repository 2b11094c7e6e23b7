using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Membership panel of the user centre and the item page: shows which memberships the user holds
/// and until when, opens the buy page on a membership kind (0 popular science, 1 school physics)
/// with the server's membership types and prices, orders the chosen one (the payment itself is
/// the pay SDK's; a paid order refreshes the user centre through PaySuccessNotify), and redeems a
/// scanned membership code.
/// </summary>
public class MemberController : MonoBehaviour
{
    public GameObject buyPage;
    public Text kepuStateText, wuliStateText;
    public Toggle[] memberTypeToggles;
    List<MemBerTypeBean> memberTypes = new List<MemBerTypeBean>();

    public void showBuyPageWithDefaultValue(int index)
    {
        buyPage.SetActive(true);
        PayWebRequestModel.queryMemberType(100, 1, (bool success, object result, string reson) =>
        {
            if (!success)
            {
                PublicFunction.Toast(reson);
                return;
            }
            memberTypes = (List<MemBerTypeBean>)result;
            for (int i = 0; i < memberTypeToggles.Length && i < memberTypes.Count; i++)
            {
                memberTypeToggles[i].GetComponentInChildren<Text>().text = memberTypes[i].name + "会员 " + memberTypes[i].androidPrice + "元/年";
            }
        });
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

    public void buy()
    {
        int i = Array.FindIndex(memberTypeToggles, t => t.isOn);
        if (i < 0 || i >= memberTypes.Count)
        {
            PublicFunction.Toast("请选择会员类型");
            return;
        }
        PayWebRequestModel.huiyuanPurchase(PayWebRequestModel.payType_weixin + "", memberTypes[i].typeId + "", (bool success, object result, string reson) =>
        {
            if (success)
            {
                RuntimeOrderInfo.orderNum = (string)result ?? "";
                RuntimeOrderInfo.amount = memberTypes[i].androidPrice + "";
                PublicFunction.Toast("订单已创建，请完成支付");
            }
            else
            {
                PublicFunction.Toast(reson);
            }
        });
    }

    public void ScancodeBack(string code)
    {
        PayWebRequestModel.huiyuanPurchaseByCode(code, (bool success, object result, string reson) =>
        {
            PublicFunction.Toast(success ? "会员兑换成功" : reson);
        });
    }
}
