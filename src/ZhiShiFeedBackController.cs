using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Answers to the user's "ask for new knowledge" requests in the user centre: the answered
/// requests, with a red dot while some are unread.
/// </summary>
public class ZhiShiFeedBackController : MonoBehaviour
{
    public static List<QiuzhishiFeedBackBean> feedBackList = new List<QiuzhishiFeedBackBean>();

    public Text feedBackCountText;
    public GameObject unreadDot;

    public void initData()
    {
        if (!PublicFunction.isLogined())
        {
            return;
        }
        UserWebRequestModel.qiuzhishi_feedBack(100, 1, (bool success, object result, string reson) =>
        {
            if (!success)
            {
                return;
            }
            feedBackList = (List<QiuzhishiFeedBackBean>)result;
            feedBackCountText.text = feedBackList.Count.ToString();
            unreadDot.SetActive(feedBackList.Exists(b => !b.isReaded));
        });
    }
}
