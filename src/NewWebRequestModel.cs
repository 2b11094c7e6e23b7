/*
 * Wraps the app's account and session HTTP calls: registration, password and SMS login, guest
 * login, logout, password recovery and change, SMS and picture-code checks, and a version check.
 * Each request method builds a BestHTTP request from NewUrlUtils.baseUrl plus an endpoint and
 * sends it. Most attach a UTF-8 JSON body, and all but checkYzm stamp shared headers through
 * requestCommonSet. Every outcome is reported through one OnRequestCallbackCommon delegate as
 * (success, result, reason). Transport failures go through errorCommonCallback, and a non-200 body
 * code is usually turned into text by ShowToastMessageByCode. Token and UserId hold the shared
 * session: the registration and login calls fill them, and logout empties them.
 */
using System;
using BestHTTP;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

/// <summary>
/// All members are static, so the session fields and helpers are shared by every caller, whether or
/// not an instance exists in a scene.
/// </summary>
public class NewWebRequestModel : MonoBehaviour
{
    /// <summary>
    /// Sent as the osType header by requestCommonSet. The iOS value is used only when running as
    /// IPhonePlayer, and the Android value on every other platform, including the editor.
    /// </summary>
    public const int osType_android = 10;
    public const int osType_ios = 20;

    /// <summary>
    /// Session state in the form "uid_token", or empty when logged out. setToken writes it and
    /// persists it to PlayerPrefs. noAccountLogin assigns it directly without persisting.
    /// </summary>
    public static string Token = "";
    public static string UserId = "";

    /// <summary>
    /// success is true only when the server answered with code 200 (plus extra checks in smsChck
    /// and checkYzm). result is the parsed body or null, and reson is the server message or
    /// readable error text.
    /// </summary>
    public delegate void OnRequestCallbackCommon(bool success, object result, string reson);

    public static void doRegist(string phoneNum, string password, string smsCode, string yzmstr,
        OnRequestCallbackCommon callback)
    {
        // The picture-code text travels twice: as the verifyCodeActual query parameter here, and
        // as validateCode in the body below. It is appended to the URL without escaping.
        var www = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.doRegist + "?verifyCodeActual=" + yzmstr),
            HTTPMethods.Post,
            (request, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    Log("注册：" + response.DataAsText);
                    // The body is parsed twice. NewJsonResultBean gives code and message for the
                    // branch choice, and JSONObject below reads the nested content object for uid
                    // and token.
                    var jsonResultBean = JsonMapper.ToObject<NewJsonResultBean>(response.DataAsText);
                    if (jsonResultBean.code == 200)
                    {
                        var jsonObject = new JSONObject(response.DataAsText);
                        var content = jsonObject["content"];
                        // setToken joins uid and token into Token and saves it, so later requests
                        // can be authenticated. An empty uid or token changes how Token is formed;
                        // see setToken.
                        setToken(content["uid"].str, content["token"].str);
                        Log("注册：token set:" + !string.IsNullOrEmpty(Token));
                        callback(true, jsonResultBean, jsonResultBean.message);
                    }
                    else
                    {
                        // The fallback text is used only when ShowToastMessageByCode has no entry
                        // for the code. The parsed bean is still passed, so callers can read the
                        // raw code.
                        callback(false, jsonResultBean,
                            ShowToastMessageByCode(jsonResultBean.code, "注册失败"));
                    }
                }
                else
                {
                    // Reached on a null response or a non-success HTTP status. result is null
                    // here, so callers must not dereference it on failure.
                    callback(false, null, errorCommonCallback(request, response));
                }
            });
        var json = new JSONObject();
        json.AddField("password", password);
        json.AddField("phoneNum", phoneNum);
        json.AddField("smsCode", smsCode);
        json.AddField("validateCode", yzmstr);
        www.RawData = System.Text.Encoding.UTF8.GetBytes(json.ToString());
        // Adds the device, token, OS and version headers. Calling it more than once on the same
        // request would append duplicate headers, since it uses AddHeader.
        requestCommonSet(www);
        www.Send();
    }

    /// <summary>
    /// Password login. The success path matches doRegist: the session is stored through setToken,
    /// and the callback gets the NewJsonResultBean.
    /// </summary>
    public static void doLogin(string phoneNum, string password, OnRequestCallbackCommon callback)
    {
        var www = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.doLogin), HTTPMethods.Post,
            (request, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    Log("login " + response.DataAsText);
                    var jsonResultBean = JsonMapper.ToObject<NewJsonResultBean>(response.DataAsText);
                    if (jsonResultBean.code == 200)
                    {
                        var jsonObject = new JSONObject(response.DataAsText);
                        var content = jsonObject["content"];
                        setToken(content["uid"].str, content["token"].str);
                        Log("login：token set:" + !string.IsNullOrEmpty(Token));
                        callback(true, jsonResultBean, jsonResultBean.message);
                    }
                    else
                    {
                        callback(false, jsonResultBean,
                            ShowToastMessageByCode(jsonResultBean.code, "登录失败"));
                    }
                }
                else
                {
                    callback(false, null, errorCommonCallback(request, response));
                }
            });
        var json = new JSONObject();
        json.AddField("phoneNum", phoneNum);
        json.AddField("password", password);
        // flagLoginStat is sent as a JSON boolean, not a string. doSMSLogin sends the same flag.
        json.AddField("flagLoginStat", true);
        www.RawData = System.Text.Encoding.UTF8.GetBytes(json.ToString());
        requestCommonSet(www);
        www.Send();
    }

    /// <summary>
    /// SMS-code login. It differs from doLogin only in endpoint and body field (sms instead of
    /// password), and stores the session the same way.
    /// </summary>
    public static void doSMSLogin(string phoneNum, string sms, OnRequestCallbackCommon callback)
    {
        var www = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.smsLogin), HTTPMethods.Post,
            (request, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    Log("smslogin " + response.DataAsText);
                    var jsonResultBean = JsonMapper.ToObject<NewJsonResultBean>(response.DataAsText);
                    if (jsonResultBean.code == 200)
                    {
                        var jsonObject = new JSONObject(response.DataAsText);
                        var content = jsonObject["content"];
                        setToken(content["uid"].str, content["token"].str);
                        Log("login：token set:" + !string.IsNullOrEmpty(Token));
                        callback(true, jsonResultBean, jsonResultBean.message);
                    }
                    else
                    {
                        callback(false, jsonResultBean,
                            ShowToastMessageByCode(jsonResultBean.code, "登录失败"));
                    }
                }
                else
                {
                    callback(false, null, errorCommonCallback(request, response));
                }
            });
        var json = new JSONObject();
        json.AddField("phoneNum", phoneNum);
        json.AddField("sms", sms);
        json.AddField("flagLoginStat", true);
        www.RawData = System.Text.Encoding.UTF8.GetBytes(json.ToString());
        requestCommonSet(www);
        www.Send();
    }

    /// <summary>
    /// Guest login keyed by a device id. On success the callback's result is the raw JSONObject
    /// rather than a NewJsonResultBean, so callers must cast accordingly.
    /// </summary>
    public static void noAccountLogin(string deviceid, OnRequestCallbackCommon callback)
    {
        var www = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.youkedenglu),
            HTTPMethods.Post,
            (request, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    Log("游客登录 " + response.DataAsText);
                    var jsonObject = new JSONObject(response.DataAsText);
                    // The code is read straight from JSONObject here. A body without a code field
                    // would not take this branch normally, because no NewJsonResultBean pass is
                    // made.
                    if (jsonObject["code"].i == 200)
                    {
                        var content = jsonObject["content"];
                        UserId = content["uid"].str;
                        // Builds the same "uid_token" form as setToken but skips the PlayerPrefs
                        // save. The guest session therefore lives only in memory unless something
                        // else persists it.
                        Token = UserId + "_" + content["token"].str;
                        callback(true, jsonObject, jsonObject["message"].str);
                    }
                    else
                    {
                        // On a non-200 code the result is null, unlike the password and SMS
                        // logins, which pass the parsed bean.
                        callback(false, null,
                            ShowToastMessageByCode(jsonObject["code"].i, "登录失败"));
                    }
                }
                else
                {
                    callback(false, null, errorCommonCallback(request, response));
                }
            });
        var json = new JSONObject();
        json.AddField("userName", deviceid);
        json.AddField("password", "123456");
        www.RawData = System.Text.Encoding.UTF8.GetBytes(json.ToString());
        requestCommonSet(www);
        www.Send();
    }

    /// <summary>
    /// Logout uses HTTP DELETE with no body. The current session identity reaches the server only
    /// through the headers set by requestCommonSet.
    /// </summary>
    public static void doLoginOut(OnRequestCallbackCommon callback)
    {
        var www = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.doLoginOut), HTTPMethods.Delete,
            (request, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    Log("loginout " + response.DataAsText);
                    var jsonResultBean = JsonMapper.ToObject<NewJsonResultBean>(response.DataAsText);
                    if (jsonResultBean.code == 200)
                    {
                        callback(true, jsonResultBean, jsonResultBean.message);
                    }
                    else
                        callback(false, jsonResultBean,
                            ShowToastMessageByCode(jsonResultBean.code, "登出失败"));
                }
                else
                {
                    callback(false, null, errorCommonCallback(request, response));
                }

                // Runs after the callback in every branch, including failure. The callback still
                // sees the old Token, and the local session is cleared even if the server rejected
                // the logout.
                setToken("", "");
            });
        requestCommonSet(www);
        www.Send();
    }

    /// <summary>
    /// Password recovery. Unlike doRegist, the picture code is sent only in the query string, and
    /// the body carries password, phone and SMS code.
    /// </summary>
    public static void findpsd(string phoneNum, string password, string smsCode, string yzmstr,
        OnRequestCallbackCommon callback)
    {
        var www = new HTTPRequest(
            new Uri(NewUrlUtils.baseUrl + NewUrlUtils.findpsd2 + "?verifyCodeActual=" + yzmstr), HTTPMethods.Post,
            (request, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    Log("findpsd " + response.DataAsText);
                    var jsonResultBean = JsonMapper.ToObject<NewJsonResultBean>(response.DataAsText);
                    if (jsonResultBean.code == 200)
                    {
                        callback(true, jsonResultBean, jsonResultBean.message);
                    }
                    else
                    {
                        callback(false, jsonResultBean,
                            ShowToastMessageByCode(jsonResultBean.code, "找回密码失败"));
                    }
                }
                else
                {
                    callback(false, null, errorCommonCallback(request, response));
                }
            });
        var json = new JSONObject();
        json.AddField("password", password);
        json.AddField("phoneNum", phoneNum);
        json.AddField("smsCode", smsCode);
        www.RawData = System.Text.Encoding.UTF8.GetBytes(json.ToString());
        requestCommonSet(www);
        www.Send();
    }

    public static void resetpsd(string newPwd, string originPwd, OnRequestCallbackCommon callback)
    {
        // Password change uses PUT. Here requestCommonSet is called before RawData is assigned.
        // Both happen before Send, so the order does not matter.
        var www = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.resetpsd), HTTPMethods.Put,
            (request, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    Log("resetpsd " + response.DataAsText);
                    var jsonResultBean = JsonMapper.ToObject<NewJsonResultBean>(response.DataAsText);
                    if (jsonResultBean.code == 200)
                    {
                        callback(true, jsonResultBean, jsonResultBean.message);
                    }
                    else
                    {
                        callback(false, jsonResultBean,
                            ShowToastMessageByCode(jsonResultBean.code, "error"));
                    }
                }
                else
                {
                    callback(false, null, errorCommonCallback(request, response));
                }
            });
        var json = new JSONObject();
        json.AddField("originPwd", originPwd);
        json.AddField("newPwd", newPwd);
        requestCommonSet(www);
        www.RawData = System.Text.Encoding.UTF8.GetBytes(json.ToString());
        www.Send();
    }

    /// <summary>
    /// Requests an SMS code for a phone number. type is passed through unchanged as a string, and
    /// its meaning is decided by the server.
    /// </summary>
    public static void sendSms(string phoneNum, string type, OnRequestCallbackCommon callback)
    {
        var www = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.sendSms), HTTPMethods.Post,
            (request, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    Log("手机验证码：" + response.DataAsText);
                    var jsonResultBean = JsonMapper.ToObject<NewJsonResultBean>(response.DataAsText);
                    if (jsonResultBean.code == 200)
                    {
                        callback(true, jsonResultBean, jsonResultBean.message);
                    }
                    else
                    {
                        callback(false, jsonResultBean,
                            ShowToastMessageByCode(jsonResultBean.code, "error"));
                    }
                }
                else
                {
                    callback(false, null, errorCommonCallback(request, response));
                }
            });
        Log("phoneNum:" + phoneNum + ";type:" + type);
        var json = new JSONObject();
        json.AddField("phoneNum", phoneNum);
        json.AddField("type", type);
        requestCommonSet(www);
        www.RawData = System.Text.Encoding.UTF8.GetBytes(json.ToString());
        www.Send();
    }

    /// <summary>
    /// Verifies an SMS code. The callback result is null on every path, so only success and reson
    /// carry information.
    /// </summary>
    public static void smsChck(string phoneNum, string smsCode, OnRequestCallbackCommon callback)
    {
        var www = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.SmsCheck), HTTPMethods.Post,
            (request, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    Log("手机验证码校验：" + response.DataAsText);
                    var jsonObject = new JSONObject(response.DataAsText);
                    if (jsonObject["code"].i == 200)
                    {
                        // A 200 code alone is not enough: success also requires the message to be
                        // exactly "OK". Any other message is returned as the failure reason.
                        if (jsonObject["message"].str == "OK")
                        {
                            callback(true, null, jsonObject["message"].str);
                        }
                        else
                        {
                            callback(false, null, jsonObject["message"].str);
                        }
                    }
                    else
                    {
                        callback(false, null, jsonObject["message"].str);
                    }
                }
                else
                {
                    callback(false, null, errorCommonCallback(request, response));
                }
            });
        var json = new JSONObject();
        json.AddField("phoneNum", phoneNum);
        json.AddField("smsCode", smsCode);
        requestCommonSet(www);
        www.RawData = System.Text.Encoding.UTF8.GetBytes(json.ToString());
        www.Send();
    }

    /// <summary>
    /// Checks a picture code with GET. The code is sent only in the query string.
    /// </summary>
    public static void checkYzm(string verifyCodeActual, OnRequestCallbackCommon callback)
    {
        var www = new HTTPRequest(
            new Uri(NewUrlUtils.baseUrl + NewUrlUtils.checkYzmPic + "?verifyCodeActual=" + verifyCodeActual),
            HTTPMethods.Get,
            (request, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    Log("验证图形验证码 " + response.DataAsText);
                    var jsonObject = new JSONObject(response.DataAsText);
                    if (jsonObject["code"].i == 200)
                    {
                        // content is expected to be a boolean. Both a false value and a non-200
                        // code give the same fixed failure text, so callers cannot tell them
                        // apart.
                        if (jsonObject["content"].b)
                        {
                            callback(true, null, jsonObject["message"].str);
                        }
                        else
                        {
                            callback(false, null, "图形验证码错误!");
                        }
                    }
                    else
                    {
                        callback(false, null, "图形验证码错误!");
                    }
                }
                else
                {
                    callback(false, null, errorCommonCallback(request, response));
                }
            });
        // requestCommonSet is not called, so this request carries none of the device, token, OS or
        // version headers.
        www.Send();
    }

    /// <summary>
    /// Writes to the Unity console only while NewUrlUtils.isDebug is true. Otherwise each Log call
    /// in this class does nothing.
    /// </summary>
    public static void Log(string str)
    {
        if (NewUrlUtils.isDebug)
            Debug.Log(str);
    }

    /// <summary>
    /// Stores the session and persists Token under the AppSetting.Token key in PlayerPrefs. For
    /// example, ("42", "abc") gives "42_abc", ("", "abc") gives "abc", and ("", "") gives an empty
    /// Token, which is how logout and TokenOutTime clear it.
    /// </summary>
    public static void setToken(string userid, string token)
    {
        UserId = userid;
        // The joined form is used only when both parts are non-empty. Otherwise the raw token is
        // stored as-is, and UserId is overwritten in every case.
        if (token != "" && userid != "")
        {
            Token = userid + "_" + token;
        }
        else
        {
            Token = token;
        }

        PlayerPrefs.SetString(AppSetting.Token, Token);
    }

    /// <summary>
    /// Shared header setup for every call except checkYzm. content-type is replaced with SetHeader,
    /// while the other headers are appended with AddHeader.
    /// </summary>
    protected static void requestCommonSet(HTTPRequest www)
    {
        www.SetHeader("content-type", "application/json");
        www.AddHeader("deviceNo", DeviceIdGetUtils.deviceUniqueIdentifier());
        // The token header comes from DeviceIdGetUtils.getUserToken11(), not from the Token field
        // directly. The Log line below only reports whether Token is non-empty.
        www.AddHeader("token", DeviceIdGetUtils.getUserToken11());
        var osType = osType_android;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            osType = osType_ios;
        www.AddHeader("osType", "" + osType);
        Log("toekn set: " + !string.IsNullOrEmpty(Token) + "    ostype:" + osType);
        www.AddHeader("appVersion", DeviceIdGetUtils.getAppVersion11());
    }

    /// <summary>
    /// Builds failure text for a transport-level failure. A JSON error body from the server takes
    /// precedence over the exception message, which in turn replaces the default connectivity text.
    /// </summary>
    protected static string errorCommonCallback(HTTPRequest request, HTTPResponse response)
    {
        var str = "与服务器连接失败！请检查网络或稍后再试！";
        // request.Exception is read unconditionally, so request must be non-null. The response may
        // be null, for example when the connection failed.
        if (request.Exception != null)
        {
            str = request.Exception.Message;
        }

        if (response != null)
        {
            // Only bodies that are non-empty and carry both code and message replace the text.
            // Such a body is mapped through ShowToastMessageByCode, falling back to the server's
            // own message for unknown codes.
            if (response.DataAsText != "")
            {
                Log(response.DataAsText);
                var jsonObject = new JSONObject(response.DataAsText);
                if (jsonObject.HasField("code") && jsonObject.HasField("message"))
                    str = ShowToastMessageByCode(jsonObject["code"].i, jsonObject["message"].str);
            }
        }

        return str;
    }

    /// <summary>
    /// Detects an expired or invalid session from a message string. On a match it clears the
    /// session, shows a toast and loads LoginScene asynchronously. message must not be null,
    /// because Contains is called on it.
    /// </summary>
    protected static bool TokenOutTime(string message)
    {
        // Matches the text ShowToastMessageByCode produces for code 401, which contains "认证出错". It
        // also matches any message containing "TOKEN", such as the 1014 text, so mapped messages
        // can trigger the redirect.
        if (message == "认证失败" || message.Contains("TOKEN") || message.Contains("认证出错"))
        {
            setToken("", "");
            PublicFunction.Toast("账号认证失败，请重新登陆");
            SceneManager.LoadSceneAsync("LoginScene");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Maps a server error code to fixed user-facing text and returns the given message for any
    /// code not listed. For example, (1001, "登录失败") returns the 1001 text, while (200, "x") returns
    /// "x".
    /// </summary>
    protected static string ShowToastMessageByCode(long errorcode, string message)
    {
        switch (errorcode)
        {
            // Each case only overwrites message and breaks. Codes that share a text, such as 1004
            // and 1017, stay separate cases with identical strings.
            case 401:
                message = "认证出错(会话已过期或者错误，请重新登录)";
                break;
            case 1001:
                message = "用户名或密码错误";
                break;
            case 1002:
                message = "用户不存在";
                break;
            case 1003:
                message = "用户未登录";
                break;
            case 1004:
                message = "验证码错误";
                break;
            case 1005:
                message = "账号重复";
                break;
            case 1006:
                message = "密码错误";
                break;
            case 1007:
                message = "性别只能修改一次";
                break;
            case 1008:
                message = "用户未注册";
                break;
            case 1009:
                message = "用户已注册";
                break;
            case 9001:
                message = "数据库操作异常";
                break;
            case 1011:
                message = "手机号已注册";
                break;
            case 1012:
                message = "账户余额不足（注意Android iOS不能混用）";
                break;
            case 1013:
                message = "已收藏，无需重复收藏";
                break;
            case 1014:
                message = "缺失必须的请求参数：TOKEN、OS TYPE或App version";
                break;
            case 1015:
                message = "你的借阅数量已达上限";
                break;
            case 1016:
                message = "此产品已被别人借完了，请等待归还吧";
                break;
            case 1017:
                message = "验证码错误";
                break;
            case 1018:
                message = "已有记录，无需重复上传";
                break;
            case 1019:
                message = "你输入的激活码不存在";
                break;
            case 1020:
                message = "激活设备数超出限制";
                break;
            case 1021:
                message = "资源已经失效，不能再借阅";
                break;
            case 1022:
                message = "没有你要找的图像识别资源";
                break;
            case 1023:
                message = "你已经借阅过此资源，还在有效期内，无需重复借阅";
                break;
            case 1024:
                message = "没有你要充值的科学币产品";
                break;
            case 1025:
                message = "你的账号已被禁用";
                break;
            case 1026:
                message = "没有登录权限";
                break;
            case 1027:
                message = "兑换设备与会员平台不符";
                break;
            case 1028:
                message = "激活码与图书不匹配";
                break;
            case 1029:
                message = "header里的osType必须带上";
                break;
            case 1030:
                message = "header里的deviceNo必须带上";
                break;
            case 1031:
                message = "不存在你查询的用户";
                break;
            case 1032:
                message = "你已经回答过这套试题了";
                break;
            case 1033:
                message = "图书已经超出了授权期限";
                break;
            case 1034:
                message = "触发次数达到上限，请联系出版商";
                break;
            case 1035:
                message = "图书还没激活，必须先激活图书";
                break;
            case 1036:
                message = "图书类型不匹配";
                break;
            case 1037:
                message = "不要反复用同一个设备激活同一本图书";
                break;
            case 3001:
                message = "激活码不存在";
                break;
            case 3002:
                message = "激活码已使用";
                break;
            case 3003:
                message = "激活码尚未生效";
                break;
            case 3004:
                message = "激活码已过期";
                break;
            case 3005:
                message = "激活码已激活";
                break;
            case 3006:
                message = "券码批次不可用，激活码已失效";
                break;
            case 3007:
                message = "激活码使用失败";
                break;
            case 3008:
                message = "激活码类型不匹配";
                break;
            case 3009:
                message = "会员类型不存在";
                break;
            case 3010:
                message = "请绑定手机号";
                break;
        }

        // Either the mapped text or, for unlisted codes, the caller's fallback string unchanged.
        return message;
    }

    /// <summary>
    /// Fetches version information. On success the result is whatever DataParseUtils.parseVersion
    /// builds from the content object.
    /// </summary>
    public static void checkVersion(OnRequestCallbackCommon callback)
    {
        var www = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.versionUpdate), HTTPMethods.Get,
            (request, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    Log("检查版本 " + response.DataAsText);
                    var jsonObject = new JSONObject(response.DataAsText);
                    if (jsonObject["code"].i == 200)
                    {
                        // If content is a JSON string instead of an object, the lambda returns
                        // without invoking the callback at all. Callers waiting on it get no
                        // notification in that case.
                        if (jsonObject["content"].type == JSONObject.Type.STRING)
                            return;
                        var versionBean = DataParseUtils.parseVersion(jsonObject["content"]);
                        callback(true, versionBean, jsonObject["message"].str);
                    }
                    else
                    {
                        // Unlike the login calls, a non-200 code here passes a null result rather
                        // than the parsed body.
                        callback(false, null,
                            ShowToastMessageByCode(jsonObject["code"].i, "error"));
                    }
                }
                else
                {
                    callback(false, null, errorCommonCallback(request, response));
                }
            });

        requestCommonSet(www);
        www.Send();
    }
}
