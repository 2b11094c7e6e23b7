/*
 * Stores notifications in one JSON file under the persistent data folder: add appends, update
 * marks matching entries as opened, and delete removes the file. Each operation reads the whole
 * file and writes it back in full.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

public class MessageJsonManager
{
    /// <summary>
    /// Creates the Notification folder and an empty file when they are absent, so every caller
    /// going through this path finds the file present.
    /// </summary>
    public static string getMessageJsonSavePath()
    {
        string dir = Path.Combine(Application.persistentDataPath, "Notification");//可读写目录  
        if (!Directory.Exists(dir))
            Directory.CreateDirectory(dir);

        string path = Path.Combine(dir, "Notification.json");

        if (!File.Exists(path))
            File.Create(path).Dispose();   //如果是文件的话要将这个打开的关闭
        return path;
    }

    public static NotificationBeanList getSavedMessage()
    {
        string path = getMessageJsonSavePath();
        if (!File.Exists(path))
            return null;

        string json = File.ReadAllText(path);
        return JsonUtility.FromJson<NotificationBeanList>(json);
    }

    public static void add(NotificationBean meassage)
    {
        NotificationBeanList list = getSavedMessage();

        // Covers both getSavedMessage returning null and a stored object whose data list is null.
        if (list == null) list = new NotificationBeanList();

        List<NotificationBean> beanLs = null;

        beanLs = list.data;

        if (beanLs == null) beanLs = new List<NotificationBean>();

        beanLs.Add(meassage);

        list.data = beanLs;
        string json = JsonUtility.ToJson(list);

        PublicFunction.Log(json);
        File.WriteAllText(getMessageJsonSavePath(), json);
    }

    public static void delete()
    {
        var path = getMessageJsonSavePath();
        if (File.Exists(path))
        {
            // The next call to getMessageJsonSavePath recreates an empty file.
            File.Delete(path);
        }
    }

    /// <summary>
    /// Returns without writing when nothing is stored; l and l.data must not be null.
    /// </summary>
    public static void update(NotificationBeanList l)
    {
        NotificationBeanList list = getSavedMessage();

        if (list == null || list.data == null) return;

        for (int i = 0; i < list.data.Count; i++)
        {
            NotificationBean b = list.data[i];
            for (int j = 0; j < l.data.Count; j++)
            {
                NotificationBean m = l.data[j];
                // A stored notification counts as read when any entry in l has the same title and
                // content; other fields are ignored.
                if (b.title == m.title && b.content == m.content)
                {
                    b.opened = true;
                }
            }
        }

        string json = JsonUtility.ToJson(list);

        PublicFunction.Log(json);
        File.WriteAllText(getMessageJsonSavePath(), json);
    }

}

[Serializable]
public class NotificationBean
{
    public string title;
    public string content;
    public string website;
    public string date;
    /// <summary>
    /// Set only by update; add stores whatever value the caller passed.
    /// </summary>
    public bool opened;//已阅读过
}

[Serializable]
public class NotificationBeanList
{
    public List<NotificationBean> data;
}
