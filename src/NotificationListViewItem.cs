/*
 * Fills a notification row from a NotificationBean: title, content and date text. It hides the
 * detail button when website is an empty string and shows weiduObj when the notification is not
 * opened.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationListViewItem : MonoBehaviour
{
    
    public Text title;
    public Text content;
    public Text date;
    public Button detailBtn;
    public GameObject weiduObj;

    public void setView(NotificationBean bean)
    {
        this.title.text = bean.title;
        this.content.text = bean.content;
        this.date.text = bean.date;
        if (bean.website == "")
        {
            detailBtn.gameObject.SetActive(false);
        }

        if (!bean.opened)
        {
            weiduObj.SetActive(true);
        }
    }
}
