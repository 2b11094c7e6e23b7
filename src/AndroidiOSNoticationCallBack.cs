/*
 * Receives a notification JSON string, parses it into a NotificationBean, stamps it with the local
 * time and stores it through MessageJsonManager.
 */
using System;
using UnityEngine;

public class AndroidiOSNoticationCallBack : MonoBehaviour
{
    public void callBack(string message)
    {
        PublicFunction.Log("notification: " + message);

        NotificationBean nb = JsonUtility.FromJson<NotificationBean>(message);

        DateTime dt = DateTime.Now;
        string time = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dt);

        nb.date = time;
        MessageJsonManager.add(nb);

    }

  
}
