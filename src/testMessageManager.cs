/*
 * Test actions for MessageJsonManager: add saves a fixed notification, delete removes saved
 * messages, and query logs the title and content of each one.
 */
using System.Collections.Generic;
using UnityEngine;
using QRCodeScan;

public class testMessageManager : MonoBehaviour
{
    public void add()
    {
        MessageJsonManager.add(new NotificationBean()
        {
            title = "111",
            content = "水水水水水水水水水水水水水水水水水水水"
        });
    }
    
    public void delete()
    {
        MessageJsonManager.delete();
    }

    public void query()
    {
        NotificationBeanList lis = MessageJsonManager.getSavedMessage();
        // Either the saved list or its data can be null, so both are checked before the loop. When
        // nothing is saved, nothing is logged.
        List<NotificationBean> data = null;
        if (lis != null)
        {
            data = lis.data;
        }
        if (data != null)
        {
            foreach (NotificationBean item in data)
            {
                PublicFunction.Log(item.title + "     " + item.content);
            }
        }
    }
}
