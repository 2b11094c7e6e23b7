/*
 * Lazily created singleton that forwards calls from Unity to the host Android Activity through
 * JNI. GetInstance creates the single instance and resolves the UnityPlayer Java class before
 * returning it. Every bridge method then reads UnityPlayer's static currentActivity again and
 * invokes the Java method of the same name on it. String arguments are passed through, and Java
 * String, int and boolean results are mapped back to C#.
 */
using UnityEngine;

/// <summary>
/// 当前类负责Android与Unity的通信
/// </summary>
public class AndroidUtils
{
    /// <summary>
    /// Each bridge method overwrites this just before use, so it only holds the most recently
    /// fetched activity.
    /// </summary>
    private AndroidJavaObject currentActivity;
    /// <summary>
    /// Stays null until the first GetInstance call, which creates and stores the only instance.
    /// </summary>
    private static AndroidUtils instance = null;

    AndroidJavaClass UnityPlayer;

    public static AndroidUtils GetInstance()
    {
        if (instance == null)
        {
            instance = new AndroidUtils();
            // initProxy must run before the instance is returned, because every bridge method
            // dereferences UnityPlayer and would throw a NullReferenceException if it were still
            // null.
            instance.initProxy();
        }

        return instance;
    }

    /// <summary>
    /// 获取Unity的UnityPlayer类
    /// </summary>
    private void initProxy()
    {
        UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");       //判定android的Activity
    }

    public void takePhoto()        //调用android代码的方法
    {
        // Fetching the static field on each call targets whichever activity UnityPlayer holds at
        // that moment, rather than one captured earlier.
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("takePhoto");
    }

    public void openGallery()        //调用android代码的方法
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("openGallery");
    }

    public void closeUnity()        //调用android代码的方法
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("closeUnity");
    }

    public void unityLibInitComplete()        //调用android代码的方法
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("unityLibInitComplete");
    }

    public void downloadComplete()        //调用android代码的方法
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("downloadComplete");
    }

    public void shareResource(string path)        //调用android代码的方法
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("shareResource", path);
    }

    public void androidShare(string path, string platform)        //调用android代码的方法
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Arguments are passed positionally, so the Java method needs two String parameters in
        // this same order.
        currentActivity.Call("androidShare", path, platform);
    }

    public void scanPageResult(string scanstr, string json)        //调用android代码的方法
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("scanPageResult", scanstr, json);
    }

    public string getUserToken()        
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Call<string> converts the Java String result. The Java method must exist with no
        // parameters and a String return type, or the JNI lookup fails at runtime.
        return currentActivity.Call<string>("getUserToken");
    }

    public string getdeviceId()
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        return currentActivity.Call<string>("getdeviceId");
    }

    public string getAppVersion()       
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        return currentActivity.Call<string>("getAppVersion");
    }

    public string getBaseUrl()        
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        return currentActivity.Call<string>("getBaseUrl");
    }

    public string getCardbookJson()      
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        return currentActivity.Call<string>("getCardbookJson");
    }

    public int getResourceId()       
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // The generic argument must match the Java return type: int here and bool for the device
        // check below, each returned as a primitive value.
        return currentActivity.Call<int>("getResourceId");
    }

    public bool isHuaWeiDevice()
    {
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        return currentActivity.Call<bool>("isHuaWeiDevice");
    }
}
