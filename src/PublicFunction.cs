/*
 * Static helpers used across the app; every member is static, so none needs an instance of this
 * MonoBehaviour. Scene navigation passes data to the next scene through static fields on
 * OpenItemAction and LoginScript, which are set before each additive load, and backFromItemScene
 * undoes those loads. Dates travel as "yyyy-MM-dd HH:mm:ss" strings: getNowTimeFormat and
 * refreshZhishiBuyed write that layout, and the expiry, membership and countdown checks parse it
 * back field by field. Platform checks choose Android or iPhone behaviour for toasts, paths, coins
 * and membership fields. The remaining helpers turn urls, files and byte counts into names, keys
 * and size text.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PublicFunction : MonoBehaviour
{

    /// <summary>
    /// True only when the whole input is "1" followed by exactly ten digits, eleven characters in
    /// all: "12345678901" passes, while a leading "+" or a twelfth digit fails. A null input throws
    /// from Regex.IsMatch.
    /// </summary>
    public static bool IsPhoneNumber(string strInput)
    {
        if (new Regex("(^1\\d{10}$)").IsMatch(strInput))
        {
            return true;
        }
        else
        {

            return false;
        }

    }
    /// <summary>
    /// Tries three patterns in turn and returns true at the first match, or false if none matches.
    /// reg3 alone accepts any 6 to 15 characters where each one is a letter, a digit or one of
    /// !@#$%^&amp;*., so passwords of one or two character kinds of that length pass through it.
    /// </summary>
    public static bool IsTruePsd(string psd)
    {
        String reg = "^(?![a-zA-Z]{6,15}$)(?![\\d{6,15}])(?![!@#$%^&*.]{6,15}$)(?![a-zA-Z\\d]{6,15}$)(?![a-zA-Z!@#$%^&*.]{6,15})(?![\\d!@#$%^&*.]{6,15}$)\r\n        ([a-zA-Z\\d!@#$%^&*.]{6,15}&)";
        String reg2 = "^(?![a-zA-Z]{6,15}$)(?![\\d{6,15}])(?![!@#$%^&*.]{6,15}$)([a-zA-Z\\d]|[a-zA-Z!@#$%^&*.]|[\\d!@#$%^&*.]){6,15}$"; //上面组合反之
        String reg3 = "^([a-zA-Z]|[\\d{6,15}]|[!@#$%^&*.]){6,15}$";//三种状态都可以
        Regex r = new Regex(reg);
        Regex r2 = new Regex(reg2);
        Regex r3 = new Regex(reg3);
        if (r.IsMatch(psd))
        {
            return true;
        }
        else if (r2.IsMatch(psd))
        {
            return true;
        }
        else if (r3.IsMatch(psd))
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Does nothing while bookDemoScene is already loaded, so a second call neither replaces
    /// OpenItemAction.mBookData nor loads a second copy. Otherwise the data is stored before the
    /// additive load starts.
    /// </summary>
    public static void toBookItemScene(BookItemBean bean)
    {

        if (!SceneManager.GetSceneByName("bookDemoScene").isLoaded)
        {
            OpenItemAction.mBookData = bean;
            Application.LoadLevelAdditiveAsync("bookDemoScene");
        }

    }




    /// <summary>
    /// Loads RegistScene additively, on top of the scenes already open.
    /// </summary>
    public static void toRegistScene()
    {
        Application.LoadLevelAdditiveAsync("RegistScene");
    }

    /// <summary>
    /// A single-mode load of FirstPage replaces every open scene, including additive ones such as
    /// ItemScene.
    /// </summary>
    public static void toMainScene()
    {
        SceneManager.LoadSceneAsync("FirstPage");
    }

    public static void toLoginScene()
    {
        SceneManager.LoadSceneAsync("LoginScene");
    }




    /// <summary>
    /// Stores the item, the origin flag and the failure text in OpenItemAction static fields, then
    /// loads ItemScene additively. Nothing checks whether ItemScene is already open;
    /// backFromItemScene unloads every copy by name.
    /// </summary>
    public static void toLoadItemScene(ZhiShiItemBean it, bool fromMain, String faileReson)
    {
        OpenItemAction.mData = it;
        OpenItemAction.formMain = fromMain;
        OpenItemAction.faileReason = faileReson;
        Application.LoadLevelAdditiveAsync("ItemScene");
    }

    public static void toZhuTiBaoOpenScene(zhuTiBean bean)
    {
        OpenItemAction.mzhutiData = bean;
        Application.LoadLevelAdditiveAsync("zhutiItemScene");
    }

    /// <summary>
    /// Outside FirstPage, the whole stack is replaced by a fresh FirstPage. When FirstPage is
    /// active, only the ItemScene instances are unloaded, and FirstPage and any other additive
    /// scenes stay in place.
    /// </summary>
    public static void backFromItemScene()
    {
        Scene activity = SceneManager.GetActiveScene();
        if (!activity.name.Equals("FirstPage"))
        {
            toMainScene();

        }
        else
        {
            // Matching scenes are gathered first and then unloaded in a second pass.
            List<Scene> scenes = new List<Scene>();
            Scene[] allScenes = SceneManager.GetAllScenes();
            for (int i = 0; i < allScenes.Length; i++)
            {
                if ("ItemScene".Equals(allScenes[i].name))
                {
                    scenes.Add(allScenes[i]);
                }
            }
            for (int i = 0; i < scenes.Count; i++)
            {
                SceneManager.UnloadScene(scenes[i]);
            }
        }




    }

    /// <summary>
    /// On Android a native toast is shown. Elsewhere the text goes to a "toast" method on the
    /// object named ToastCanvas, and DontRequireReceiver keeps SendMessage silent if no component
    /// has that method. GameObject.Find returns null when no such object exists, so the call then
    /// throws.
    /// </summary>
    public static void Toast(String text)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _ShowAndroidToastMessage(text);
        }
        else
        {
            GameObject.Find("ToastCanvas").SendMessage("toast", text, SendMessageOptions.DontRequireReceiver);
        }

    }

    /// <summary>
    /// Android views must be touched on the UI thread, so the toast is created and shown inside
    /// runOnUiThread; duration 0 is Toast.LENGTH_SHORT. If currentActivity is null, nothing is
    /// shown.
    /// </summary>
    private static void _ShowAndroidToastMessage(string message)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }


    /// <summary>
    /// Logged in means NewWebRequestModel.Token holds a non-empty string.
    /// </summary>
    public static bool isLogined()
    {
        return !string.IsNullOrEmpty(NewWebRequestModel.Token);

    }


    /// <summary>
    /// Any platform other than iPhone, including the editor and desktop, reports "android".
    /// </summary>
    public static string getPlatform()
    {
        string platform = "android";
        if (Application.platform == RuntimePlatform.Android)
        {

            platform = "android";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

            platform = "ios";
        }
        return platform;
    }


    public static string convertScenePath(string savePath)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return "jar:file://" + savePath;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return savePath;
        }
        else
        {
            return "file://" + savePath;
        }

    }


    /// <summary>
    /// Walks dirPath and all its subfolders, returning the full paths of files whose names end in
    /// ".unity3d" (case-sensitive). A missing folder yields an empty list.
    /// </summary>
    public static List<string> getAllFilesByDir(string dirPath)
    {
        List<string> list = new List<string>();
        if (Directory.Exists(dirPath))
        {
            DirectoryInfo dir = new DirectoryInfo(dirPath);
            FileInfo[] files = dir.GetFiles("*", SearchOption.AllDirectories);

            foreach (FileInfo file in files)
            {
                if (file.Name.EndsWith(".unity3d"))
                    list.Add(file.FullName);

            }
        }

        return list;


    }

    /// <summary>
    /// Returns the last path segment up to its first dot: "a/b/photo.v2.png" gives "photo". A
    /// segment without a dot comes back whole, and null or empty input gives "".
    /// </summary>
    public static string getUrlName(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            string[] first = url.Split('/');
            string name = first[first.Length - 1];
            string[] second = name.Split('.');
            name = second[0];
            return name;
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Checks only the ending, case-sensitively: "x.PNG" and "x.jpg" pass, while "x.Png" and
    /// "x.jpeg" do not. A null url throws.
    /// </summary>
    public static bool isPicUrl(string url)
    {
        bool isPic = false;

        if (url.EndsWith("png") || url.EndsWith("PNG") || url.EndsWith("jpg") || url.EndsWith("JPG"))
        {
            isPic = true;
        }



        return isPic;
    }


    /// <summary>
    /// "a/b/c.png" gives "c.png". A url ending in "/" gives "", as does null or empty input.
    /// </summary>
    public static string getUrlNameWithExt(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            string[] first = url.Split('/');
            return first[first.Length - 1];
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Joins the parent folder with the file name up to its first dot: "x/dir/file.png" gives
    /// "dirfile". The url needs at least one "/"; otherwise first.Length - 2 is -1 and the index
    /// throws.
    /// </summary>
    public static string geturlKey(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            string[] first = url.Split('/');
            string name = first[first.Length - 1];
            string[] second = name.Split('.');
            name = second[0];
            name = first[first.Length - 2] + name;
            return name;
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// On Android, the diagonal in inches is the pixel diagonal divided by Screen.dpi: 1200×1920 at
    /// 320 dpi gives about 2264 / 320 = 7.08, so the device counts as a pad. On the iPhone player,
    /// a device model starting with "iPa" counts as a pad. Every other platform returns false.
    /// </summary>
    public static bool isPad()
    {
        bool isPad = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            float length = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
            if (length / Screen.dpi >= 7)
            {
                isPad = true;
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (SystemInfo.deviceModel.ToString().Substring(0, 3) == "iPa")
            {
                isPad = true;
            }
        }

        return isPad;
    }

    /// <summary>
    /// Parses "yyyy-MM-dd HH:mm:ss" and returns the whole days elapsed since then, truncated: two
    /// and a half days ago gives 2. Null or empty gives 0. A string in another layout throws from
    /// the index or from int.Parse.
    /// </summary>
    public static int newZhishiState(string createDate)
    {
        if (string.IsNullOrEmpty(createDate))
        {
            return 0;
        }
        string[] strs = createDate.Split(' ');
        string datestr = strs[0];
        string realitystr = strs[1];
        string[] datestrs = datestr.Split('-');
        string[] realitystrs = realitystr.Split(':');
        int year = int.Parse(datestrs[0]);
        int month = int.Parse(datestrs[1]);
        int day = int.Parse(datestrs[2]);
        int hour = int.Parse(realitystrs[0]);
        int minute = int.Parse(realitystrs[1]);
        int second = int.Parse(realitystrs[2]);
        DateTime dt = new DateTime(year, month, day, hour, minute, second);
        TimeSpan ts = DateTime.Now - dt;
        return ts.Days;
    }

    /// <summary>
    /// ts is the time remaining until endDate. A non-string endDate throws at the cast.
    /// </summary>
    public static string getLeftTime(System.Object endDate)
    {
        if (endDate == null)
        {
            return "";
        }
        string et = (string)endDate;
        if (et == "")
        {
            return "";
        }
        string[] strs = et.Split(' ');
        string datestr = strs[0];
        string realitystr = strs[1];
        string[] datestrs = datestr.Split('-');
        string[] realitystrs = realitystr.Split(':');
        int year = int.Parse(datestrs[0]);
        int month = int.Parse(datestrs[1]);
        int day = int.Parse(datestrs[2]);
        int hour = int.Parse(realitystrs[0]);
        int minute = int.Parse(realitystrs[1]);
        int second = int.Parse(realitystrs[2]);
        DateTime dt = new DateTime(year, month, day, hour, minute, second);
        DateTime nowdt = DateTime.Now;
        TimeSpan ts = dt - nowdt;
        // At one day or more, a remainder of 23 hours rounds up: 2 days 23 hours 10 minutes gives
        // "3天", and 2 days 5 hours gives "2天".
        if (ts.Days >= 1)
        {
            if (ts.Hours >= 23)
            {
                return (ts.Days + 1) + "天";
            }
            return ts.Days + "天";
        }
        // Under one hour, only the minutes part is shown: 45 minutes gives "约45分". Otherwise whole
        // hours are shown: 5 hours 40 minutes gives "5小时".
        if (ts.Hours < 1)
        {
            return "约" + ts.Minutes + "分";
        }
        return ts.Hours + "小时";


    }

    /// <summary>
    /// True when any one of the five membership flags is set.
    /// </summary>
    public static bool huiyuanStateCheck(MemBerInfo meminfo)
    {
        if (meminfo.kepuhuiyuan || meminfo.chuzhongwulihuiyuan || meminfo.chuzhonghuaxuehuiyuan || meminfo.chuzhongshengwuhuiyuan || meminfo.chuzhongdilihuiyuan)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Parses the end date as "yyyy-MM-dd HH:mm:ss"; null or empty means not a member.
    /// </summary>
    public static bool huiyuanStateCheck(System.Object memberEnddate)
    {
        if (memberEnddate == null)
        {
            return false;
        }
        string et = (string)memberEnddate;
        if (string.IsNullOrEmpty(et))
        {
            return false;
        }
        string[] strs = et.Split(' ');
        string datestr = strs[0];
        string realitystr = strs[1];
        string[] datestrs = datestr.Split('-');
        string[] realitystrs = realitystr.Split(':');
        int year = int.Parse(datestrs[0]);
        int month = int.Parse(datestrs[1]);
        int day = int.Parse(datestrs[2]);
        int hour = int.Parse(realitystrs[0]);
        int minute = int.Parse(realitystrs[1]);
        int second = int.Parse(realitystrs[2]);
        DateTime dt = new DateTime(year, month, day, hour, minute, second);
        TimeSpan ts = DateTime.Now - dt;
        // The parts of a TimeSpan share its sign, so this holds exactly when now is less than one
        // minute past the end. An end 30 seconds ago gives true, an end 2 minutes ago gives false,
        // and any future end gives true.
        if (ts.Minutes <= 0 && ts.Hours <= 0 && ts.Days <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs the same test as huiyuanStateCheck(object), but against nowstr instead of the device
    /// clock. nowstr must use the layout that getNowTimeFormat produces, and a null nowstr throws
    /// inside convertDateTime.
    /// </summary>
    public static bool lateDate(System.Object nowstr, System.Object memberEnddate)
    {


        if (memberEnddate == null)
        {
            return false;
        }
        string et = (string)memberEnddate;
        if (string.IsNullOrEmpty(et))
        {
            return false;
        }
        DateTime dbdt = convertDateTime(et);

        TimeSpan ts = convertDateTime((string)nowstr) - dbdt;
        if (ts.Minutes <= 0 && ts.Hours <= 0 && ts.Days <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Expects "yyyy-MM-dd HH:mm:ss". A missing space or part throws IndexOutOfRangeException, a
    /// non-numeric part throws FormatException, and an impossible date throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static DateTime convertDateTime(string createDate)
    {
        string[] strs = createDate.Split(' ');
        string datestr = strs[0];
        string realitystr = strs[1];
        string[] datestrs = datestr.Split('-');
        string[] realitystrs = realitystr.Split(':');
        int year = int.Parse(datestrs[0]);
        int month = int.Parse(datestrs[1]);
        int day = int.Parse(datestrs[2]);
        int hour = int.Parse(realitystrs[0]);
        int minute = int.Parse(realitystrs[1]);
        int second = int.Parse(realitystrs[2]);
        return new DateTime(year, month, day, hour, minute, second);
    }

    /// <summary>
    /// Produces the layout that convertDateTime and the date checks parse back.
    /// </summary>
    public static string getNowTimeFormat()
    {

        DateTime nowdt = DateTime.Now;
        return string.Format("{0:yyyy-MM-dd HH:mm:ss}", nowdt);
    }

    /// <summary>
    /// Scans every IPv4-capable interface and overwrites the result each time, so the last IPv4
    /// unicast address found wins, with no filter on loopback. If none is found, the result is "".
    /// </summary>
    public static string GetIPAddress()
    {
        string IPAddress = "";
        NetworkInterface[] Interfaces = NetworkInterface.GetAllNetworkInterfaces();

        foreach (NetworkInterface n in Interfaces)

        {
            if (n.Supports(NetworkInterfaceComponent.IPv4))
            {
                UnicastIPAddressInformationCollection information = n.GetIPProperties().UnicastAddresses;
                if (information.Count > 0)
                {
                    foreach (UnicastIPAddressInformation _IPAddress in information)
                    {
                        if (_IPAddress.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)//IPv4
                        {
                            IPAddress = _IPAddress.Address.ToString();
                        }
                    }
                }
            }
        }
        Debug.Log("ip = " + IPAddress);
        return IPAddress;
    }




    /// <summary>
    /// iPhone players read coinsIos; every other platform reads coinsAndroid.
    /// </summary>
    public static string getUserCoins(UserInfoBean b)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "" + b.coinsIos;
        }
        return "" + b.coinsAndroid;
    }


    /// <summary>
    /// With only one of the two flags set, that membership's end date is returned; with neither
    /// set, the result is "".
    /// </summary>
    public static string memberTimeOutDate(MemBerInfo b)
    {
        string dateString = "";
        if (b.chuzhongwulihuiyuan)
        {

            if (b.kepuhuiyuan)
            {
                string wulidateString = b.chuzhongwuliEndTime;

                string kepudateString = b.kepuEndTime;
                // Only year and month are compared, using the first two "-" parts, and the earlier
                // date is kept. In the same year, month 5 for wuli and month 3 for kepu gives
                // kepu's date. Equal year and month keep wuli's date, whatever the days.
                string[] wuliyearmonth = wulidateString.Split('-');
                string[] keyearmonth = kepudateString.Split('-');
                if (int.Parse(wuliyearmonth[0]) < int.Parse(keyearmonth[0]))
                {
                    dateString = wulidateString;

                }
                else if (int.Parse(wuliyearmonth[0]) == int.Parse(keyearmonth[0]))
                {
                    if (int.Parse(wuliyearmonth[1]) > int.Parse(keyearmonth[1]))
                    {
                        dateString = kepudateString;

                    }
                    else
                    {
                        dateString = wulidateString;
                    }
                }
                else
                {
                    dateString = kepudateString;

                }

            }
            else
            {
                dateString = b.chuzhongwuliEndTime;
            }
        }
        else if (b.kepuhuiyuan)
        {
            dateString = b.kepuEndTime;
        }
        return dateString;
    }

    /// <summary>
    /// The order decides the state: a purchase wins over everything, then both prices at zero give
    /// Free, then an active limited-free window gives TimeFree. Everything else is Normal.
    /// </summary>
    public static ZhishiState zhishiState(ZhiShiItemBean data)
    {
        if (data.ispurchased != null && (bool)data.ispurchased)
        {
            return ZhishiState.Buyed;
        }
        else
        {
            if (data.weekPrice == 0 && data.dayPrice == 0)
            {
                return ZhishiState.Free;
            }
            else
            {
                if (data.islimitedfree != null && (bool)data.islimitedfree)
                {
                    // Reuses the membership end-date test, so the window counts as active until
                    // one minute after limitedfreeDatetime.
                    if (huiyuanStateCheck(data.limitedfreeDatetime))
                    {
                        return ZhishiState.TimeFree;
                    }
                    else
                    {
                        return ZhishiState.Normal;
                    }
                }
                else
                {
                    return ZhishiState.Normal;
                }
            }

        }
    }

    public static bool isIOsLiuHaiPhone()
    {
        return false;
    }

    /// <summary>
    /// Marks the item purchased and sets enddate to now plus 7 or 1 days, in the layout
    /// convertDateTime reads. Any other buyDays value leaves enddate unchanged, and a null buyDays
    /// throws.
    /// </summary>
    public static void refreshZhishiBuyed(ZhiShiItemBean b, string buyDays)
    {
        b.ispurchased = true;
        DateTime nowdt = DateTime.Now;
        if (buyDays.Equals("7"))
        {
            DateTime outTimeDate = nowdt.AddDays(7);
            string sj = string.Format("{0:yyyy-MM-dd HH:mm:ss}", outTimeDate);
            b.enddate = sj;
        }
        else if (buyDays.Equals("1"))
        {
            DateTime outTimeDate = nowdt.AddDays(1);
            string sj = string.Format("{0:yyyy-MM-dd HH:mm:ss}", outTimeDate);
            b.enddate = sj;
        }
    }
    /// <summary>
    /// Places the panel one screen width to the right, then uses DOTween to move its x back to 0
    /// over 0.2 seconds, so it slides in from the right.
    /// </summary>
    public static void SceneInAni(RectTransform mainRt)
    {
        float time = 0.2f;
        int canvasWidth = Screen.width;
        mainRt.anchoredPosition = new Vector2(canvasWidth, 0);
        mainRt.DOAnchorPosX(0, time);

    }

    /// <summary>
    /// Matches the certificate validation callback shape and accepts only when no SSL policy errors
    /// were reported.
    /// </summary>
    private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
    {
        return errors == SslPolicyErrors.None;
    }

    /// <summary>
    /// Formats bytes as text with two decimals: 1536 gives "1.50KB", 5242880 gives "5.00MB", and 0
    /// gives "0.00KB". The GB threshold, 1073741824, still fits in an int.
    /// </summary>
    public static string GetSize(long L)
    {
        float len;
        string typeTemp = "";
        if (L >= 1024 * 1024 * 1024)
        {
            len = (L / (1024 * 1024 * 1024f));
            typeTemp = "GB";
        }
        else if (L >= 1048576)
        {
            len = (L / (1048576f));
            typeTemp = "MB";
        }
        else
        {
            len = (L / 1024f);
            typeTemp = "KB";
        }
        return len.ToString("0.00") + typeTemp;
    }

    /// <summary>
    /// Size text of a resource: the size of its downloaded bundle in the knowledge cache, or "" when
    /// it is not downloaded.
    /// </summary>
    public static string GetInfo(string url)
    {
        string path = Path.Combine(AppSetting.getZhishiCacheRootPathNew(), getUrlNameWithExt(url));
        // getUrlNameWithExt returns "" for null or empty urls, so Path.Combine runs without
        // throwing before the emptiness check short-circuits.
        return !string.IsNullOrEmpty(url) && File.Exists(path) ? GetSize(new FileInfo(path).Length) : "";
    }

    /// <summary>
    /// Sums the files directly inside path, then recurses into each subfolder. A missing folder
    /// counts as 0.
    /// </summary>
    public static long getDirSize(string path)
    {
        long size = 0;
        if (Directory.Exists(path))
        {
            DirectoryInfo di = new DirectoryInfo(path);
            //求出所有文件的大小
            FileInfo[] files = di.GetFiles();
            foreach (FileInfo fi in files)
            {
                size += fi.Length;
            }
            //求出所有文件夹的大小
            DirectoryInfo[] Directorys = di.GetDirectories();
            foreach (DirectoryInfo dinfo in Directorys)
            {
                size += getDirSize(dinfo.FullName);
            }
            return size;
        }
        return 0;
    }

    /// <summary>
    /// Ids are padded to six digits: 42 gives "DRASALOR000042". Ids of 100000 or more are not padded.
    /// Negative ids take the first branch: -5 gives "DRASALOR00000-5".
    /// </summary>
    public static string createKexueNumber(int id)
    {
        if (id < 10)
        {
            return "DRASALOR00000" + id;
        }
        else if (id < 100)
        {
            return "DRASALOR0000" + id;
        }
        else if (id < 1000)
        {
            return "DRASALOR000" + id;
        }
        else if (id < 10000)
        {
            return "DRASALOR00" + id;
        }
        else if (id < 100000)
        {
            return "DRASALOR0" + id;
        }
        else return "DRASALOR" + id;
    }

    /// <summary>
    /// Writes to the Unity log only while NewUrlUtils.isDebug is true.
    /// </summary>
    public static void Log(string message)
    {
        if (NewUrlUtils.isDebug)
        {
            UnityEngine.Debug.Log(message);
        }

    }


    /// <summary>
    /// Shows the toast only while NewUrlUtils.isDebug is true.
    /// </summary>
    public static void testToast(string message)
    {
        if (NewUrlUtils.isDebug)
        {
            Toast(message);
        }

    }


    /// <summary>
    /// Without a token, the login scene is loaded additively instead, the requested name is kept in
    /// LoginScript.nextSceneName, and a toast asks the user to log in.
    /// </summary>
    public static void LoadSceneWithCheckLogined(String toSceneName)
    {
        if (isLogined())
        {
            Application.LoadLevelAdditiveAsync(toSceneName);

        }
        else
        {
            Application.LoadLevelAdditiveAsync("LoginScene");
            LoginScript.nextSceneName = toSceneName;
            Toast("请先登录！");

        }

    }


    /// <summary>
    /// Compares up to three dot-separated parts as numbers: "1.2.10" against "1.2.9" is newer, and
    /// equal versions are not.
    /// </summary>
    public static bool compareVersion(string newVersion, string currentVersion)
    {
        bool isNewer = false;
        // Any parse or index failure is logged and stops the checks, keeping whatever was set
        // before it. "1.3" against "1.2" returns true, while "1.2" against "1.2" throws on the
        // third part and returns false.
        try
        {
            string[] nversion = newVersion.Split('.');
            string[] cversion = currentVersion.Split('.');
            if (int.Parse(nversion[0]) > int.Parse(cversion[0]))
            {
                isNewer = true;
            }
            if (int.Parse(nversion[0]) == int.Parse(cversion[0]) && int.Parse(nversion[1]) > int.Parse(cversion[1]))
            {
                isNewer = true;
            }
            if (int.Parse(nversion[0]) == int.Parse(cversion[0]) && int.Parse(nversion[1]) == int.Parse(cversion[1]) && int.Parse(nversion[2]) > int.Parse(cversion[2]))
            {
                isNewer = true;
            }
        }
        catch (Exception e)
        {
            Debug.Log("versionCompare error:" + e.Message);
        }
        return isNewer;
    }


    /// <summary>
    /// Product ids are copied as they are. On iPhone the Ios date fields are read, and on every
    /// other platform the Android ones. Each flag comes from huiyuanStateCheck, and each time
    /// string keeps only the date part.
    /// </summary>
    public static MemBerInfo parseMemBerInfo(UserInfoBean uib)
    {
        MemBerInfo bean = new MemBerInfo();
        bean.kepuMemberProductIds = uib.kepuMemberProductIds;
        bean.czwlMemberProductIds = uib.czwlMemberProductIds;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            bean.chuzhongdilihuiyuan = huiyuanStateCheck(uib.czdlEnddateIos);
            bean.kepuhuiyuan = huiyuanStateCheck(uib.memberEnddateIos);
            bean.chuzhongwulihuiyuan = huiyuanStateCheck(uib.czwlEnddateIos);
            bean.chuzhongshengwuhuiyuan = huiyuanStateCheck(uib.czswEnddateIos);
            bean.chuzhonghuaxuehuiyuan = huiyuanStateCheck(uib.czhxEnddateIos);

            bean.chuzhongdiliEndTime = getdatastring(uib.czdlEnddateIos);
            bean.chuzhonghuaxueEndTime = getdatastring(uib.czhxEnddateIos);
            bean.chuzhongshengwuEndTime = getdatastring(uib.czswEnddateIos);
            bean.chuzhongwuliEndTime = getdatastring(uib.czwlEnddateIos);
            bean.chuzhongwuliStartTime = getdatastring(uib.czwlStartdateIos);
            bean.kepuEndTime = getdatastring(uib.memberEnddateIos);
            bean.kepuStartTime = getdatastring(uib.memberStartdateIos);

        }
        else
        {
            bean.chuzhongdilihuiyuan = huiyuanStateCheck(uib.czdlEnddateAndroid);
            bean.kepuhuiyuan = huiyuanStateCheck(uib.memberEnddateAndroid);
            bean.chuzhongwulihuiyuan = huiyuanStateCheck(uib.czwlEnddateAndroid);
            bean.chuzhongshengwuhuiyuan = huiyuanStateCheck(uib.czswEnddateAndroid);
            bean.chuzhonghuaxuehuiyuan = huiyuanStateCheck(uib.czhxEnddateAndroid);

            bean.chuzhongdiliEndTime = getdatastring(uib.czdlEnddateAndroid);
            bean.chuzhonghuaxueEndTime = getdatastring(uib.czhxEnddateAndroid);
            bean.chuzhongshengwuEndTime = getdatastring(uib.czswEnddateAndroid);
            bean.chuzhongwuliEndTime = getdatastring(uib.czwlEnddateAndroid);
            bean.chuzhongwuliStartTime = getdatastring(uib.czwlStartdateAndroid);
            bean.kepuEndTime = getdatastring(uib.memberEnddateAndroid);
            bean.kepuStartTime = getdatastring(uib.memberStartdateAndroid);
        }
        return bean;
    }

    /// <summary>
    /// "yyyy-MM-dd HH:mm:ss" becomes "yyyy-MM-dd" and null becomes "". A non-string value throws at
    /// the cast.
    /// </summary>
    public static string getdatastring(System.Object b)
    {
        if (b == null)
        {
            return "";
        }
        return ((string)b).Split(' ')[0];
    }

    /// <summary>
    /// Hands the url to the platform through Application.OpenURL.
    /// </summary>
    public static void openWeb(string url)
    {
        Application.OpenURL(url);
    }


    /// <summary>
    /// Reads only the text between the first and second "?" and picks the first pair that contains
    /// key anywhere, so key "id" also matches "uid=5". "p?a=1&amp;b=2" with key "b" gives "2"; no
    /// "?" or no match gives "". A matched pair without "=" throws.
    /// </summary>
    public static string getUrlParamValue(string url, string key)
    {
        string value = "";
        if (url.Contains("?"))
        {
            string paramString = url.Split('?')[1];
            if (paramString.Contains("&"))
            {
                string[] allparams = paramString.Split('&');
                foreach (string param in allparams)
                {
                    if (param.Contains(key))
                    {
                        value = param.Split('=')[1];
                        break;
                    }
                }
            }
            else
            {
                if (paramString.Contains(key))
                {
                    value = paramString.Split('=')[1];
                }
            }
        }

        return value;

    }
}
