/*
 * Routes calls between the Unity scene and the native host app: on iOS each wrapper calls a C
 * function linked into the app binary through P/Invoke, and on Android it calls the matching
 * method on the AndroidUtils singleton. Every public wrapper checks Application.platform on each
 * call. Getters return an empty string or 0, and notifications do nothing, on any other platform.
 * There are two exceptions: the device ID falls back to Unity's own identifier, and the cache-root
 * getter has no platform branch.
 */
using System.Runtime.InteropServices;
using UnityEngine;


public class DeviceIdGetUtils : MonoBehaviour {
	/// <summary>
	/// The "__Internal" library name makes the runtime resolve these entry points from the app's
	/// own executable, as statically linked native code on iOS needs. Outside an iOS build they
	/// cannot be resolved, so callers go through the platform-checked wrappers below.
	/// </summary>
	[DllImport ("__Internal", EntryPoint="GetDeviceId")]
	private static extern string GetDeviceId();
	[DllImport ("__Internal", EntryPoint="downloadComplete")]
	private static extern void  downloadComplete();

	[DllImport ("__Internal", EntryPoint="unityLibInitComplete")]
	private static extern void unityLibInitComplete();

	[DllImport ("__Internal", EntryPoint="closeUnity")]
	private static extern void closeUnity();

	[DllImport ("__Internal", EntryPoint="shareResource")]
	private static extern void shareResource(string path, string where);

	[DllImport ("__Internal", EntryPoint="scanPageResult")]
	private static extern void scanPageResult(string qrcode , string type);

	[DllImport ("__Internal", EntryPoint="getUserToken")]
	private static extern string getUserToken();

	[DllImport ("__Internal", EntryPoint="getAppVersion")]
	private static extern string getAppVersion();

	[DllImport ("__Internal", EntryPoint="getBaseUrl")]
	private static extern string getBaseUrl();

	[DllImport ("__Internal", EntryPoint="getCardbookJson")]
	private static extern string getCardbookJson();

	[DllImport ("__Internal", EntryPoint="getResourceId")]
	private static extern int getResourceId();
	
	[DllImport ("__Internal", EntryPoint="getIosABCacheRoot")]
	private static extern string getIosABCacheRoot();


	/// <summary>
	/// Picks the identifier source by platform: the native iOS export, the Android bridge, or
	/// Unity's SystemInfo value on any other platform, such as the editor.
	/// </summary>
	public static string deviceUniqueIdentifier() {
		string deviceidString = "";
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			deviceidString = DeviceIdGetUtils.GetDeviceId();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			deviceidString = AndroidUtils.GetInstance().getdeviceId();
		}else{
			deviceidString = SystemInfo.deviceUniqueIdentifier;
		}
		return deviceidString;
	}

	/// <summary>
	/// Calls the iOS export with no platform branch, so it may only be called in iOS builds.
	/// Elsewhere the entry point lookup fails at call time instead of returning an empty string.
	/// </summary>
	public static string getIosABCacheRoot11() {
		return getIosABCacheRoot();
	}

	/// <summary>
	/// closeUnity11, unityLibInitComplete11 and downloadComplete11 share one shape: they forward a
	/// notification to the native side on iOS or Android and do nothing on any other platform, so
	/// calls to them can stay in place when running in the editor.
	/// </summary>
	public static void closeUnity11() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			DeviceIdGetUtils.closeUnity();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidUtils.GetInstance().closeUnity();
		}
	}

	public static void unityLibInitComplete11() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			DeviceIdGetUtils.unityLibInitComplete();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidUtils.GetInstance().unityLibInitComplete();
		}
	}

	public static void downloadComplete11() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			DeviceIdGetUtils.downloadComplete();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidUtils.GetInstance().downloadComplete();
		}
	}
	
	/// <summary>
	/// ios原生平台 分享功能
	/// </summary>
	/// <param name="path"></param>
	/// <param name="where">微信 weixin 朋友圈 weixinFriend</param>
	public static void iosNativeShare(string path, string where) {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			DeviceIdGetUtils.shareResource(path, where);		
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			// The Android bridge takes only the path, so the where target is not passed on for
			// Android.
			AndroidUtils.GetInstance().shareResource(path);
		}
	}
	
	
	/// <summary>
	/// 将扫描结果返回本地
	/// </summary>
	/// <param name="qrcode"></param>
	/// <param name="type">网址地址</param>
	public static void scanPageResult111(string qrcode, string type) {
		// Forwards qrcode and type unchanged to whichever native side is running.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			DeviceIdGetUtils.scanPageResult(qrcode, type);		
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidUtils.GetInstance().scanPageResult(qrcode, type);
		}
	}

	
	/// <summary>
	/// The token, version, base URL and card-book JSON getters all return "" off-device, so code
	/// that reads them in the editor has to handle an empty string.
	/// </summary>
	public static string getUserToken11() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return DeviceIdGetUtils.getUserToken();		
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			return AndroidUtils.GetInstance().getUserToken();
		}
		return "";
	}
	
	public static string getAppVersion11() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return DeviceIdGetUtils.getAppVersion();		
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			return AndroidUtils.GetInstance().getAppVersion();
		}
		return "";
	}

	public static string getBaseUrl11() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return DeviceIdGetUtils.getBaseUrl();		
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			return AndroidUtils.GetInstance().getBaseUrl();
		}
		return "";
	}
	
	
	public static string getCardbookJson111() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return DeviceIdGetUtils.getCardbookJson();		
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			return AndroidUtils.GetInstance().getCardbookJson();
		}
		return "";
	}
	
	/// <summary>
	/// Returns 0 when neither iOS nor Android is running.
	/// </summary>
	public static int getResourceId11() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return DeviceIdGetUtils.getResourceId();		
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			return AndroidUtils.GetInstance().getResourceId();
		}
		return 0;
	}
	

	/// <summary>
	/// False on iOS and on any non-Android platform; only the Android bridge is asked.
	/// </summary>
	public static bool isHuaWeiDevice()
	{
		if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			return false;
		}
		else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
		{
			return AndroidUtils.GetInstance().isHuaWeiDevice();
		}
		return false;
	}
	
	/// <summary>
	/// android设备原生分享功能
	/// </summary>
	/// <param name="path">分享的图片路径</param>
	/// <param name="platform">所要分享至的平台</param>
	public static void androidShare(string path, string platform)
	{
		// The iOS branch is empty, so this share acts only on Android; iOS sharing goes through
		// iosNativeShare.
		if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
		}
		else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
		{
			AndroidUtils.GetInstance().androidShare(path, platform);
		}
	}
}
