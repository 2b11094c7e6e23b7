/*
 * Registers image targets for two AR back ends and passes recognition events on to handlers
 * supplied by a caller. Awake finds an EasyAR ARSession and its image tracker, and creates an
 * "ImageTargets" holder under this object. Start subscribes to the static found and lost events of
 * ImageTargetController and then starts LoadTarget. For Vuforia, LoadTarget adopts the scene
 * objects that still carry Unity's default name as targets. For EasyAR, it builds one target per
 * card image in streaming assets. It lists that folder on non-Android players and reads a JSON
 * name list on Android.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Vuforia;
using easyar;

public class ImageTragetAddAndTrackInterface : MonoBehaviour
{
    /// <summary>
    /// Holder that every adopted or created target is parented to, so all targets sit under this
    /// object.
    /// </summary>
    Transform parent;
    private DataSet dataset;
    private ObjectTracker tracker = null;
    /// <summary>
    /// Both callbacks may stay null until setEventHnadler runs, so OnFound and OnLost check before
    /// invoking them.
    /// </summary>
    private Action<string> lostHandler;
    private Action<string> foundHandler;
    /// <summary>
    /// Stays null when there is no ARSession at Awake; it is assigned as the Tracker of each EasyAR
    /// target created in LoadTarget.
    /// </summary>
    private ImageTrackerFrameFilter imageTracker;
    ARSession Session;

    /// <summary>
    /// Name of the ImageTargetController already in the scene; card images with this key are
    /// skipped so the same image is not added a second time.
    /// </summary>
    string existPicName;

    void Awake()
    {
        Session = FindObjectOfType<ARSession>();
        if (Session != null)
        {
            imageTracker = Session.GetComponentInChildren<ImageTrackerFrameFilter>();
        }
        parent = new GameObject("ImageTargets").transform;
        parent.parent = transform;
    }

    // Use this for initialization
    void Start()
    {
        // The events are static, so the subscription outlives this object unless OnDestroy removes
        // it; the two sides must stay paired.
        ImageTargetController.onfoundEvent += OnFound;
        ImageTargetController.onlostEvent += OnLost;
        StartCoroutine(LoadTarget());
    }

    /// <summary>
    /// Replaces any handlers set earlier; passing null turns that callback off.
    /// </summary>
    public void setEventHnadler(Action<string> lost, Action<string> found)
    {
        lostHandler = lost;
        foundHandler = found;
    }

    void OnDestroy()
    {
        ImageTargetController.onfoundEvent -= OnFound;
        ImageTargetController.onlostEvent -= OnLost;
    }

    void OnFound(string s)
    {
        PublicFunction.Log("识别到图片            " + s);
        if (foundHandler != null)
        {
            foundHandler(s);
        }

    }

    /// <summary>
    /// The lost event brings no name here, so the lost handler always receives an empty string.
    /// </summary>
    void OnLost()
    {
        if(lostHandler != null)
        {
            lostHandler("");
        }
    }

    IEnumerator LoadTarget()
    {
        // Delays the scan to the end of the first frame, so objects created during that frame's
        // Awake and Start calls already exist when FindObjectsOfType runs.
        yield return new WaitForEndOfFrame();

        if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
        {
            // The data set is created only while none exists, and it stays null if no
            // ObjectTracker is returned.
            if (dataset == null)
            {
                tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
                if(tracker != null)
                {
                    dataset = tracker.CreateDataSet();
                }
            }
            GameObject[] objs = UnityEngine.GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];
            int i = 0;
            foreach (GameObject obj in objs)
            {
                // Objects still named "New Game Object" are treated as generated targets and given
                // tracking components. They are renamed imageTarget0, imageTarget1 and so on in
                // scan order, and the new name also keeps them from matching a later scan.
                if (obj.name == "New Game Object")
                {
                    obj.transform.parent = parent;
                    obj.name = "imageTarget" + i;
                    obj.AddComponent<TurnOffBehaviour>();
                    obj.AddComponent<DefaultTrackableEventHandler>();
                    i++;
                }
            }
        }
        if(Session != null)
        {

            existPicName = "";
            ImageTargetController itc = FindObjectOfType<ImageTargetController>();
            if(itc != null)
            {
                // The existing target's Name becomes the excluded key, and a leading slash is
                // stripped from its path, e.g. "/easyar/a.jpg" becomes "easyar/a.jpg".
                existPicName = itc.ImageFileSource.Name;
                if (itc.ImageFileSource.Path.StartsWith("/")) itc.ImageFileSource.Path = itc.ImageFileSource.Path.Substring(1);

            }
            string easyarDownloadPath = Application.streamingAssetsPath + "/easyar/cardbook";
            // On Android the streaming assets folder lies inside the APK and cannot be listed with
            // System.IO, so that branch reads a name list through WWW instead.
            if (Application.platform != RuntimePlatform.Android)
            {
                if (Directory.Exists(easyarDownloadPath))
                {

                    EasyarFileNameBean filenamebean = new EasyarFileNameBean();
                    List<string> filenames = new List<string>();

                    DirectoryInfo dirInfo = new DirectoryInfo(easyarDownloadPath);
                    FileInfo[] fileinfo = dirInfo.GetFiles("*", SearchOption.AllDirectories);  //我可以在这里添加后缀名进行过滤，如：*.a
                    for (int i = 0; i < fileinfo.Length; i++)
                    {
                        if (!fileinfo[i].Name.EndsWith(".meta"))
                        {
                            if (fileinfo[i].Name.EndsWith(".jpg"))
                            {
                                //目录信息
                                string filePath = "easyar/cardbook/" + fileinfo[i].Name;
                                //文件名字key
                                string key = fileinfo[i].Name.Split('.')[0];
                                // The key is the text before the first dot, e.g. "moon.jpg" gives
                                // "moon" and "moon.v2.jpg" also gives "moon". Every key goes into
                                // the list, including the excluded existing one.
                                filenames.Add(key);

                                if (key != existPicName)
                                {
                                    // Each new target loads its image from streaming assets under
                                    // easyar/cardbook at scale 0.1 and is tracked by the session's
                                    // image tracker.
                                    ImageTargetController target = CreateTargetNode("ImageTarget-" + key);
                                    target.Tracker = imageTracker;
                                    target.ImageFileSource.PathType = PathType.StreamingAssets;
                                    target.ImageFileSource.Path = filePath;
                                    target.ImageFileSource.Name = key;
                                    target.ImageFileSource.Scale = 0.1f;
                                }
                            }

                        }
                    }
                    filenamebean.names = filenames;
                    // The collected names are written out only on non-Android, non-iPhone players,
                    // such as the editor.
                    if (Application.platform != RuntimePlatform.IPhonePlayer)
                    {
                        FirstPageCacheDataProvider.writeEasyArFolder(filenamebean);
                    }
                }
            }
            else
            {
                string easyarDownloadPath2 = Application.streamingAssetsPath + "/easyar/names.xml";

                // The using block disposes the WWW request once its text has been read or its
                // error handled.
                using (WWW www = new WWW(easyarDownloadPath2))
                {
                    yield return www;
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        PublicFunction.Log("error:" + www.error);
                        // On a failed read, no EasyAR targets are created; the coroutine yields
                        // once more and ends.
                        yield return null;
                    }
                    else
                    {
                        // The text is parsed as JSON into EasyarFileNameBean despite the .xml
                        // name. Each entry "x" maps to the path "easyar/cardbook/x.jpg".
                        EasyarFileNameBean filenamebean = JsonUtility.FromJson<EasyarFileNameBean>(www.text);

                        for (int i = 0; i < filenamebean.names.Count; i++)
                        {

                            string filePath = "easyar/cardbook/" + filenamebean.names[i] + ".jpg";
                            string key = filenamebean.names[i];
                            if (key != existPicName)
                            {
                                ImageTargetController target = CreateTargetNode("ImageTarget-" + key);
                                target.Tracker = imageTracker;
                                target.ImageFileSource.PathType = PathType.StreamingAssets;
                                target.ImageFileSource.Path = filePath;
                                target.ImageFileSource.Name = key;
                                target.ImageFileSource.Scale = 0.1f;
                            }
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Creates an empty child of the holder carrying an ImageTargetController; the callers fill in
    /// its tracker and image source right after.
    /// </summary>
    private ImageTargetController CreateTargetNode(string targetName)
    {
        var go = new GameObject(targetName);
        go.transform.SetParent(parent);
        return go.AddComponent<ImageTargetController>();
    }
}
