using UnityEngine;

/// <summary>
/// The user centre's message page: one NotificationListViewItem row per notification kept by
/// MessageJsonManager, newest first; opening the page marks them all read.
/// </summary>
public class MessagePageController : MonoBehaviour
{
    public Transform messageContent;
    public NotificationListViewItem itemPrefab;
    public GameObject emptyTip;

    public void fillLayout()
    {
        for (int i = messageContent.childCount - 1; i >= 0; i--)
        {
            Destroy(messageContent.GetChild(i).gameObject);
        }
        NotificationBeanList list = MessageJsonManager.getSavedMessage();
        bool empty = list == null || list.data == null || list.data.Count == 0;
        emptyTip.SetActive(empty);
        if (empty)
        {
            return;
        }
        for (int i = list.data.Count - 1; i >= 0; i--)
        {
            NotificationListViewItem row = Instantiate(itemPrefab, messageContent);
            row.gameObject.SetActive(true);
            row.setView(list.data[i]);
            list.data[i].opened = true;
        }
        MessageJsonManager.update(list);
    }
}
