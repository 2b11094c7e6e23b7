/*
 * Wraps the app's server calls as static methods. Each method posts form fields with the BestHTTP
 * client and reports the outcome through a matching static delegate slot. A method builds an
 * HTTPRequest with a completion callback, adds its fields and calls Send. When the reply arrives,
 * the callback parses the JSON body with LitJson and invokes the handler, reporting success only
 * when the status field equals the string "true". The static Token is filled by doLogin or
 * doRegist, cleared by logOut, and attached to most calls, so login has to finish before account
 * calls. Several methods share one handler slot, so a listener on that slot hears all of them.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// All members are static, so the methods are called through the class name, and no instance of
/// this MonoBehaviour has to be placed in a scene for them to run.
/// </summary>
public class WebRequestModel : MonoBehaviour
{
	/// <summary>
	/// Shared session token, sent as the token field by every request that adds one. doLogin and
	/// doRegist set it from the server's data field and also store it in PlayerPrefs under
	/// AppSetting.Token. logOut empties both. It starts empty, so requests sent before any login
	/// carry an empty token field.
	/// </summary>
	public static string Token = "";//登录用的唯一token

	/// <summary>
	/// Each delegate type fixes the callback signature for one request kind: a success flag, the
	/// parsed result or part of it, and a reason string. On a rejected reply the reason usually
	/// holds the server's msg. When no usable response came back, it holds a fixed
	/// connection-failure text.
	/// </summary>
	public delegate void OnRequestCategory(bool success, List<CategoryBean> data, String reason);
	/// <summary>
	/// Handler slots are public static fields rather than events. Assigning with = drops earlier
	/// listeners, and += chains them. Every call site tests for null first, so a request with no
	/// listener finishes silently.
	/// </summary>
	public static  OnRequestCategory OnRequestCategoryHandler;

	public delegate void OnRequestZhuTiCategory(bool success, List<CategoryBean> data, String reason);
	public static OnRequestZhuTiCategory OnRequestZhuTiCategoryHandler;

	public delegate void OnRequestProductList();
	public static OnRequestProductList OnRequestProductListHandler;

	/// <summary>
	/// On success the full JsonResultBean is passed, and by then its data field has already been
	/// copied into Token.
	/// </summary>
	public delegate void OnRequestLogin(bool success, JsonResultBean result, String reson);
	public static OnRequestLogin OnRequestLoginHandler;

	/// <summary>
	/// Shared by doRegist and findpsd, so the arguments alone do not tell a listener which of the
	/// two produced the callback.
	/// </summary>
	public delegate void OnRequestRegist(bool success, JsonRegistResult result, String reson);
	public static OnRequestRegist OnRequestRegistHandler;

	/// <summary>
	/// Shared by getRegistSMS and findpsdSMS in the same way.
	/// </summary>
	public delegate void OnRequestRegistSMS(bool success, JsonResultBean result, String reson);
	public static OnRequestRegistSMS OnRequestRegistSMSHandler;

	/// <summary>
	/// Unlike most handlers, this one receives the unwrapped data list of JsonHistoryBean, and null
	/// whenever the call failed or was rejected.
	/// </summary>
	public delegate void OnRequestHistory(bool success, List<ZhiShiItemBean> r, String reson);
	public static OnRequestHistory OnRequestHistoryHandler;

	public delegate void OnRequestTuijian(bool success, JsonZhiShiListResult result, String reson);
	public static OnRequestTuijian OnRequestTJHandler;

	public delegate void OnRequestXinPin(bool success, JsonZhiShiListResult result, String reson);
	public static OnRequestXinPin OnRequestXPHandler;

	public delegate void OnRequestZhuTiList(bool success, JsonZhuTiListResult result, String reson);
	public static OnRequestZhuTiList OnRequestZhuTiListHandler;

	public delegate void OnRequestZhuTiContent(bool success, JsonZhiShiListResult result, String reson);
	public static OnRequestZhuTiContent OnRequestZhuTiProductHandler;

	public delegate void OnRequestEachCategory(bool success, JsonZhiShiListResult result, String reson);
	public static OnRequestEachCategory OnRequestECHandler;

	public delegate void OnRequestBookList(bool success, JsonBookListResult result, String reson);
	public static OnRequestBookList OnRequestBookHandler;

	public delegate void OnRequestUserInfo(bool success, JsonUserInfoResult result, String reson);
	public static OnRequestUserInfo OnRequestUserHandler;

	public delegate void OnRequestBookDetail(bool success, JsonBookDetailResult result, String reson);
	public static OnRequestBookDetail OnRequestBookDetailHandler;

	public delegate void OnRequestSearchResult(bool success, JsonSearchResult result, String reson);
	public static OnRequestSearchResult OnRequestSearchResultHandler;

	public delegate void OnRequestHotSearch(bool success, JsonHotSearchResult result, String reson);
	public static OnRequestHotSearch OnRequestHotSearchHandler;

	public delegate void OnRequestCheckActive(bool success, JsonResultBean result, String reson);
	public static OnRequestCheckActive OnRequestCheckActiveHandler;

	public delegate void OnRequestAddCollection(bool success, JsonResultBean result, String reson);
	public static OnRequestAddCollection OnRequestAddCollectionHandler;

	public delegate void OnRequestCancelCollection(bool success, JsonResultBean result, String reson);
	public static OnRequestCancelCollection OnRequestCancelCollectionHandler;

	public delegate void OnRequestCheckCollection(bool success, JsonResultBean result, String reson);
	public static OnRequestCheckCollection OnRequestCheckCollectionHandler;

	public delegate void OnRequestGetCollection(bool success, JsonCollectionResult result, String reson);
	public static OnRequestGetCollection OnRequestGetCollectionHandler;

	/// <summary>
	/// Fired by both coinPurchase and huiyuanPurchase. The second argument is the server's data
	/// field cast to string on success, and an empty string on any failure.
	/// </summary>
	public delegate void OnRequestCoinPurchase(bool success, String dingdanhao, String reson);
	public static OnRequestCoinPurchase OnRequestCoinPurchaseHandler;

	/// <summary>
	/// Receives a WeiXinOrderBean built from the XML reply of WXOrderGet, or null when the request
	/// itself got no successful response.
	/// </summary>
	public delegate void OnRequestWeiXinOrder(bool success, WeiXinOrderBean dingdanhao, String reson);
	public static OnRequestWeiXinOrder OnRequestWeiXinOrderHandler;

	/// <summary>
	/// Carries no result object. The reason is the server's msg on both success and rejection.
	/// </summary>
	public delegate void OnRequestPaySuccess(bool success, String reson);
	public static OnRequestPaySuccess OnRequestPaySuccessHandler;

	public delegate void OnRequestBuyZhishi(bool success, JsonResultBean result, String reson);
	public static OnRequestBuyZhishi OnRequestBuyZhishiHandler;

	public delegate void OnRequestBuyCheck(bool success, JsonResultBean result, String reson);
	public static OnRequestBuyCheck OnRequestBuyCheckHandler;

	public delegate void OnRequestVersionCheck(bool success, VersionBean result, String reson);
	public static OnRequestVersionCheck OnRequestVersionCheckHandler;

	public delegate void OnUploadHeadImg(bool success, JsonUserInfoResult result, String reson);
	public static OnUploadHeadImg OnuploadImgHandler;

	/// <summary>
	/// Reported by noAccountLogin, which, unlike doLogin, leaves Token and PlayerPrefs untouched.
	/// </summary>
	public delegate void OnRequestYouKeLogin(bool success, JsonResultBean result, String reson);
	public static OnRequestYouKeLogin OnRequestYouKeLoginHandler;

	/// <summary>
	/// 获取父母分类列表
	/// </summary>
	public static void getMainPageCategoryList()
	{
		// The callback given to the constructor runs once the exchange ends, whatever the outcome.
		// This request adds no form fields.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getFenleiList), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			// A null response means the exchange never completed, and IsSuccess is false for
			// status codes the library does not count as success. Both cases fall through to the
			// connection-failure branch.
			if (response != null && response.IsSuccess)
			{
				// The body is deserialised into JsonCateGoryResult. Its status, msg and data
				// fields drive the branches below.
				JsonCateGoryResult result = JsonMapper.ToObject<JsonCateGoryResult>(response.DataAsText);
				// The check is an exact string comparison, so any status text other than "true",
				// including other casing, counts as a rejection.
				if (result.status.Equals("true"))
				{
					if (OnRequestCategoryHandler != null) OnRequestCategoryHandler(true, result.data, result.msg);
				}
				else
				{
					// A rejected reply still reaches the listener with its msg, but the category
					// list is replaced by null.
					if (OnRequestCategoryHandler != null) OnRequestCategoryHandler(false, null, result.msg);
				}
			}
			else
			{
				// No parsed body exists here, so the listener gets null data and the fixed
				// connection-failure text.
				if (OnRequestCategoryHandler != null) OnRequestCategoryHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		// Send hands the request to the BestHTTP manager and returns at once. The outcome arrives
		// later through the callback above.
		request.Send();
	}

	/// <summary>
	/// 获取专题列表
	/// </summary>
	public static void getZhuTiCategoryList()
	{
		// Same flow as getMainPageCategoryList, against the theme category endpoint, reporting to
		// OnRequestZhuTiCategoryHandler with the same JsonCateGoryResult shape.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getThemefenleiList), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonCateGoryResult result = JsonMapper.ToObject<JsonCateGoryResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestZhuTiCategoryHandler != null) OnRequestZhuTiCategoryHandler(true, result.data, result.msg);
				}
				else
				{
					if (OnRequestZhuTiCategoryHandler != null) OnRequestZhuTiCategoryHandler(false, null, result.msg);
				}
			}
			else
			{
				if (OnRequestZhuTiCategoryHandler != null) OnRequestZhuTiCategoryHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.Send();
	}
	/// <summary>
	/// 推荐
	/// </summary>
	/// <param name="pageIndex"></param>
	public static void getTuiJianList(int pageIndex)
	{
		// Requests one page of the recommended list. On success the listener receives the whole
		// JsonZhiShiListResult and an empty reason.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getTjList), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				// The result type keeps status and msg alongside the list, so listeners can read
				// either.
				JsonZhiShiListResult result = JsonMapper.ToObject<JsonZhiShiListResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestTJHandler != null) OnRequestTJHandler(true, result,"");
				}
				else
				{
					// On a rejected reply the parsed result is still passed, so the listener can
					// inspect it as well as the msg.
					if (OnRequestTJHandler != null) OnRequestTJHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestTJHandler != null) OnRequestTJHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		// The callback was attached at construction, but the fields must be in place before Send
		// is called.
		request.AddField("token", Token);
		request.AddField("platform", PublicFunction.getPlatform());
		// The page number is sent as its decimal text; for example, pageIndex 2 goes out as offset
		// "2".
		request.AddField("offset", pageIndex + "");
		request.Send();
	}
	public static void getXinpinList(int pageIndex)
	{
		// Mirrors getTuiJianList for the new-items list and reports to OnRequestXPHandler with the
		// same three outcomes.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getXPList), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonZhiShiListResult result = JsonMapper.ToObject<JsonZhiShiListResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestXPHandler != null) OnRequestXPHandler(true, result,"");
				}
				else
				{
					if (OnRequestXPHandler != null) OnRequestXPHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestXPHandler != null) OnRequestXPHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("token", Token);
		request.AddField("offset", pageIndex + "");
		request.AddField("platform", PublicFunction.getPlatform());
		request.Send();
	}
	/// <summary>
	/// 根据父类分类获取列表，pageindex从-1开始
	/// </summary>
	/// <param name="categorycode"></param>
	/// <param name="pageIndex"></param>
	public static void getMainPageProductList(string categorycode, string pageIndex)
	{
		// Pages through the items of one parent category and reports to OnRequestECHandler.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getProductList), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonZhiShiListResult result = JsonMapper.ToObject<JsonZhiShiListResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					// The reason is empty on success; only a rejection forwards msg.
					if (OnRequestECHandler != null) OnRequestECHandler(true, result,"");
				}
				else
				{
					if (OnRequestECHandler != null) OnRequestECHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestECHandler != null) OnRequestECHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("token", Token);
		// pageIndex is already a string and is sent unchanged, so the caller formats it, including
		// the starting value the summary gives.
		request.AddField("offset", pageIndex);
		request.AddField("categorycode", categorycode);
		request.AddField("platform", PublicFunction.getPlatform());
		request.Send();
	}
	/// <summary>
	/// 登录
	/// </summary>
	/// <param name="phoneNum"></param>
	/// <param name="psd"></param>
	public static void doLogin(string phoneNum, string psd)
	{
		// Sends the credentials and, when they are accepted, makes the returned data the session
		// token.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.doLogin), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					// The data field is cast to string and stored before the listener runs, so the
					// handler can already issue token-bearing requests.
					Token = (string)result.data;
					// Storing the token under AppSetting.Token keeps it in PlayerPrefs across app
					// restarts.
					PlayerPrefs.SetString(AppSetting.Token, Token);
					if (OnRequestLoginHandler != null) OnRequestLoginHandler(true, result,"");
				}
				else
				{
					if (OnRequestLoginHandler != null) OnRequestLoginHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestLoginHandler != null) OnRequestLoginHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		// The phone number serves as the username.
		request.AddField("username", phoneNum);
		request.AddField("password", psd);
		request.Send();
	}

	/// <summary>
	/// 注册账户
	/// </summary>
	/// <param name="phoneNum"></param>
	/// <param name="psd"></param>
	/// <param name="yzm"></param>
	/// <param name="sms"></param>
	public static void doRegist(string phoneNum, string psd, string yzm, string sms)
	{
		// Creates an account and, like doLogin, adopts the returned data field as the session
		// token.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.doRegist), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				// The reply uses JsonRegistResult rather than JsonResultBean, and that type is
				// what the listener receives.
				JsonRegistResult result = JsonMapper.ToObject<JsonRegistResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					// Same ordering as in doLogin: Token and PlayerPrefs are updated before the
					// listener is called.
					Token = (string)result.data;
					PlayerPrefs.SetString(AppSetting.Token, Token);
					if (OnRequestRegistHandler != null) OnRequestRegistHandler(true, result,"");
				}
				else
				{
					if (OnRequestRegistHandler != null) OnRequestRegistHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestRegistHandler != null) OnRequestRegistHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});

		// The phone number is sent twice, as username and as telphone, alongside the image code
		// and the SMS code.
		request.AddField("username", phoneNum);
		request.AddField("password", psd);
		request.AddField("telphone", phoneNum);
		request.AddField("yzm_image", yzm);
		request.AddField("yzm_phone", sms);
		request.Send();
	}
	/// <summary>
	/// 获取远程验证码
	/// </summary>
	/// <param name="telphone"></param>
	/// <param name="yzmcode"></param>
	public static void getRegistSMS(string telphone, string yzmcode)
	{
		// Asks the server to send an SMS code to telphone, with the image code yzmcode sent
		// alongside. The result goes to OnRequestRegistSMSHandler.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.registSms), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{

					if (OnRequestRegistSMSHandler != null) OnRequestRegistSMSHandler(true, result,"");
				}
				else
				{
					if (OnRequestRegistSMSHandler != null) OnRequestRegistSMSHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestRegistSMSHandler != null) OnRequestRegistSMSHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("yzmcode", yzmcode);
		request.AddField("telphone", telphone);
		request.Send();
	}
	/// <summary>
	/// 忘记密码
	/// </summary>
	/// <param name="phoneNum"></param>
	/// <param name="psd"></param>
	/// <param name="sms"></param>
	public static void findpsd(string phoneNum, string psd, string sms)
	{
		// Resets the password using the SMS code. It reports through OnRequestRegistHandler but,
		// unlike doRegist, never changes Token on success.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.findpsd2), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				// Parsed as JsonRegistResult so the shared handler's signature fits.
				JsonRegistResult result = JsonMapper.ToObject<JsonRegistResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestRegistHandler != null) OnRequestRegistHandler(true, result,"");
				}
				else
				{
					if (OnRequestRegistHandler != null) OnRequestRegistHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestRegistHandler != null) OnRequestRegistHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});

		// The new password, phone number and SMS code are the only fields; no token is sent.
		request.AddField("newpassword", psd);
		request.AddField("telphone", phoneNum);
		request.AddField("yzm_phone", sms);
		request.Send();
	}
	/// <summary>
	/// 忘记密码获取验证码
	/// </summary>
	/// <param name="telphone"></param>
	/// <param name="yzm_image"></param>
	public static void findpsdSMS(string telphone, string yzm_image)
	{
		// Requests the SMS code for the reset flow and reports through the same slot as
		// getRegistSMS.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.findpsd1), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestRegistSMSHandler != null) OnRequestRegistSMSHandler(true, result,"");
				}
				else
				{
					if (OnRequestRegistSMSHandler != null) OnRequestRegistSMSHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestRegistSMSHandler != null) OnRequestRegistSMSHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("yzm_image", yzm_image);
		request.AddField("telphone", telphone);
		request.Send();
	}
	/// <summary>
	/// 获取专题列表
	/// </summary>
	public static void getZhuTiList()
	{
		// Fetches the theme list with no fields and reports JsonZhuTiListResult to
		// OnRequestZhuTiListHandler.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getThemeList), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				// Parsed as JsonZhuTiListResult, which is the type the listener receives.
				JsonZhuTiListResult result = JsonMapper.ToObject<JsonZhuTiListResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestZhuTiListHandler != null) OnRequestZhuTiListHandler(true, result, "");
				}
				else
				{
					if (OnRequestZhuTiListHandler != null) OnRequestZhuTiListHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestZhuTiListHandler != null) OnRequestZhuTiListHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.Send();
	}


	/// <summary>
	///  根据专题分类获取列表，pageindex不需要， id从1开始.
	/// </summary>
	/// <param name="id"></param>
	public static void getZhuTiProductById(int id)
	{
		// Loads all items of one theme in a single reply; no paging field is sent.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getThemeListById), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonZhiShiListResult result = JsonMapper.ToObject<JsonZhiShiListResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestZhuTiProductHandler != null) OnRequestZhuTiProductHandler(true, result, "");
				}
				else
				{
					if (OnRequestZhuTiProductHandler != null) OnRequestZhuTiProductHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestZhuTiProductHandler != null) OnRequestZhuTiProductHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		// The id is sent as decimal text; for example, 3 becomes themeid "3".
		request.AddField("themeid", id + "");
		request.Send();
	}
	/// <summary>
	/// 获取与用户信息相关的数据
	/// </summary>
	public static void getUserInfo()
	{
		// Token is the only field sent, so the reply depends entirely on the current session
		// token.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getUserInfo), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonUserInfoResult result = JsonMapper.ToObject<JsonUserInfoResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestUserHandler != null) OnRequestUserHandler(true, result, "");
				}
				else
				{
					if (OnRequestUserHandler != null) OnRequestUserHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestUserHandler != null) OnRequestUserHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("token", Token);
		request.Send();
	}
	/// <summary>
	/// 获取绘本列表
	/// </summary>
	public static void getBookList(int index)
	{
		// Book list paging sends only offset; no token is attached.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getBookList), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonBookListResult result = JsonMapper.ToObject<JsonBookListResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestBookHandler != null) OnRequestBookHandler(true, result, "");
				}
				else
				{
					if (OnRequestBookHandler != null) OnRequestBookHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestBookHandler != null) OnRequestBookHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("offset", index + "");
		request.Send();
	}
	/// <summary>
	/// 获取绘本详情
	/// </summary>
	public static void getBookDetail(int id)
	{
		// bookid carries the decimal form of id, and the result goes to
		// OnRequestBookDetailHandler.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getBookDetail), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonBookDetailResult result = JsonMapper.ToObject<JsonBookDetailResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestBookDetailHandler != null) OnRequestBookDetailHandler(true, result, "");
				}
				else
				{
					if (OnRequestBookDetailHandler != null) OnRequestBookDetailHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestBookDetailHandler != null) OnRequestBookDetailHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}
		});
		request.AddField("bookid", id + "");
		request.Send();
	}

	/// <summary>
	/// 意见反馈
	/// </summary>
	/// <param name="name"></param>
	/// <param name="tel"></param>
	/// <param name="email"></param>
	/// <param name="message"></param>
	public static void feedBack(string name,string tel,string email,string message)
	{
		// Sends feedback with the session token. The callback ignores the reply, so callers get no
		// notice of success or failure.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.feedBack), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
			}
		});
		request.AddField("token", Token);
		request.AddField("contactsperson",name);
		request.AddField("telphone",tel);
		request.AddField("email",email);
		request.AddField("message",message);
		request.Send();

	}
	/// <summary>
	/// 搜索 
	/// </summary>
	/// <param name="keystring"></param>
	/// <param name="searchCount"></param>
	/// <param name="pageindex"></param>
	public static void getSearchResult(string keystring, int searchCount, int pageindex)
	{
		// Searches by keyword with a page size and offset, both sent as decimal text; for example,
		// searchCount 20 and pageindex 0 become "20" and "0".
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.searchAll), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonSearchResult result = JsonMapper.ToObject<JsonSearchResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestSearchResultHandler != null) OnRequestSearchResultHandler(true, result, "");
				}
				else
				{
					if (OnRequestSearchResultHandler != null) OnRequestSearchResultHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestSearchResultHandler != null) OnRequestSearchResultHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("keyword", keystring);
		request.AddField("pagesize", searchCount + "");
		request.AddField("offset", pageindex + "");
		request.Send();
	}
	public static void getHotSearch()
	{
		// Fetches the hot search terms with no fields.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getHotSearch), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonHotSearchResult result = JsonMapper.ToObject<JsonHotSearchResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestHotSearchHandler != null) OnRequestHotSearchHandler(true, result, "");
				}
				else
				{
					if (OnRequestHotSearchHandler != null) OnRequestHotSearchHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestHotSearchHandler != null) OnRequestHotSearchHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.Send();
	}
	public static void logOut()
	{
		// The local token is cleared before the server call, so it is gone even if that call never
		// completes.
		Token = "";
		PlayerPrefs.SetString(AppSetting.Token, "");
		// Built without a method or callback, so the request uses the library's default method,
		// carries no token field, and its response is never examined.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.loginOut));
		request.Send();
	}
	public static void nicheng(string newNc)
	{
		// Updates aliasname. The callback checks the response but does nothing with it, so the
		// caller receives no result.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.nicheng), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null)
			{
				if (response.IsSuccess)
				{

				}
			}
		});
		request.AddField("token", Token);
		request.AddField("aliasname", newNc);
		request.Send();
	}
	public static void xingbie(string newNc)//男1，女0
	{

		// Same fire-and-forget form as nicheng; the argument is sent verbatim as usersex.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.xingbie), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null)
			{
				if (response.IsSuccess)
				{

				}
			}
		});
		request.AddField("token", Token);
		request.AddField("usersex", newNc);
		request.Send();
	}
	public static void xueli(string newxl)
	{
		// Same fire-and-forget form, updating education.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.xueli), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null)
			{
				if (response.IsSuccess)
				{

				}
			}
		});
		request.AddField("token", Token);
		request.AddField("education", newxl);
		request.Send();
	}
	public static void shengri(string newsr)
	{
		// Same form, updating birthday. The string is sent as given, so its format is set by the
		// caller.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.shengri), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null)
			{
				if (response.IsSuccess)
				{

				}
			}
		});
		request.AddField("token", Token);
		request.AddField("birthday", newsr);
		request.Send();

	}
	/// <summary>
	/// 检测绘本激活状况
	/// </summary>
	/// <param name="bookname"></param>
	/// <param name="deviceId"></param>
	public static void checkBookActiveState(string bookname, string deviceId)
	{
		// Uses UrlUtils.checkJihuoUrl on its own, without baseUrl, so that value has to be a
		// complete absolute URL, or the Uri constructor throws before anything is sent.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.checkJihuoUrl), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestCheckActiveHandler != null) OnRequestCheckActiveHandler(true, result, "");
					return;
				}
				else
				{
					if (OnRequestCheckActiveHandler != null) OnRequestCheckActiveHandler(false, result, result.msg);
					return;
				}
			}
			else
			{
				// Here, and in the collection and history calls below, a failed exchange reports
				// an empty reason instead of the connection-failure text.
				if (OnRequestCheckActiveHandler != null) OnRequestCheckActiveHandler(false, null, "");
			}

		});
		request.AddField("deviceid", deviceId);
		request.AddField("bookname", bookname);
		request.Send();
	}
	/// <summary>
	/// 添加收藏
	/// </summary>
	/// <param name="producttype"></param>
	/// <param name="productid"></param>
	public static void addCollection(string producttype, string productid)
	{
		// Adds the item given by producttype and productid to the collection of the user
		// identified by Token.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.addCollection), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestAddCollectionHandler != null)
						OnRequestAddCollectionHandler(true, result, "");
					return;
				}
				else
				{
					if (OnRequestAddCollectionHandler != null)
						OnRequestAddCollectionHandler(false, result, result.msg);
					return;
				}
			}
			else
			{
				if (OnRequestAddCollectionHandler != null) OnRequestAddCollectionHandler(false, null, "");
			}

		});
		request.AddField("token", Token);
		request.AddField("producttype", producttype);
		request.AddField("productid", productid);
		request.Send();
	}
	/// <summary>
	/// 取消收藏  
	/// </summary>
	/// <param name="producttype"></param>
	/// <param name="productid"></param>
	public static void cancelCollection(string producttype, string productid)
	{
		// Removes an item from the collection, using the same fields as addCollection, and reports
		// to OnRequestCancelCollectionHandler.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.cancelCollection), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestCancelCollectionHandler != null) OnRequestCancelCollectionHandler(true, result, "");
					return;
				}
				else
				{
					if (OnRequestCancelCollectionHandler != null) OnRequestCancelCollectionHandler(false, result, result.msg);
					return;
				}
			}
			else
			{
				if (OnRequestCancelCollectionHandler != null) OnRequestCancelCollectionHandler(false, null, "");
			}

		});
		request.AddField("token", Token);
		request.AddField("producttype", producttype);
		request.AddField("productid", productid);
		request.Send();
	}
	/// <summary>
	/// 获取收藏列表
	/// </summary>
	/// <param name="producttype"></param>
	/// <param name="offset"></param>
	public static void getCollection(string producttype, int offset)
	{
		// Pages the collection for one producttype, with offset sent as decimal text.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getCollection), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				// Parsed as JsonCollectionResult, which the listener receives whole.
				JsonCollectionResult result = JsonMapper.ToObject<JsonCollectionResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestGetCollectionHandler != null) OnRequestGetCollectionHandler(true, result, "");
					return;
				}
				else
				{
					if (OnRequestGetCollectionHandler != null) OnRequestGetCollectionHandler(false, result, result.msg);
					return;
				}
			}
			else
			{
				if (OnRequestGetCollectionHandler != null) OnRequestGetCollectionHandler(false, null, "");
			}

		});
		request.AddField("token", Token);
		request.AddField("producttype", producttype);
		request.AddField("offset", offset + "");
		request.Send();
	}
	/// <summary>
	/// 收藏状态
	/// </summary>
	/// <param name="producttype"></param>
	/// <param name="productid"></param>
	public static void collectionState(string producttype, string productid)
	{
		// Asks about the collection state of one item. The listener reads the answer from the
		// success flag and the returned JsonResultBean.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.collectionState), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestCheckCollectionHandler != null) OnRequestCheckCollectionHandler(true, result, "");
					return;
				}
				else
				{
					if (OnRequestCheckCollectionHandler != null) OnRequestCheckCollectionHandler(false, result, result.msg);
					return;
				}
			}
			else
			{
				if (OnRequestCheckCollectionHandler != null) OnRequestCheckCollectionHandler(false, null, "");
			}

		});
		request.AddField("token", Token);
		request.AddField("producttype", producttype);
		request.AddField("productid", productid);
		request.Send();
	}
	/// <summary>
	/// 历史记录
	/// </summary>
	/// <param name="offset"></param>
	public static void gethistory(int offset)
	{
		// Pages the viewing history for the current token and platform.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.getHistory), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonHistoryBean result = JsonMapper.ToObject<JsonHistoryBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					// The listener gets result.data directly, not the wrapper, which matches the
					// OnRequestHistory signature.
					if (OnRequestHistoryHandler != null) OnRequestHistoryHandler(true, result.data, "");
					return;
				}
				else
				{
					if (OnRequestHistoryHandler != null) OnRequestHistoryHandler(false, null, result.msg);
					return;
				}
			}
			else
			{
				if (OnRequestHistoryHandler != null) OnRequestHistoryHandler(false, null, "");
			}

		});
		request.AddField("token", Token);
		request.AddField("platform", PublicFunction.getPlatform());
		request.AddField("offset", offset + "");
		request.Send();
	}
	/// <summary>
	/// 扫一扫  传入产品id和停留时长
	/// </summary>
	/// <param name="productid"></param>
	/// <param name="duration"></param>
	public static void createHistory(int productid, int duration)
	{
		
		// Records a viewed item and its duration, both ints sent as decimal text. The reply is
		// ignored.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.createHistory), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null)
			{
				if (response.IsSuccess)
				{
					

				}
				

			}
		});
		request.AddField("token", Token);
		request.AddField("productid", productid + "");
		request.AddField("duration", duration + "");
		request.Send();
	}
	/// <summary>
	/// 下单
	/// </summary>
	/// <param name="money"></param>
	/// <param name="coinNum"></param>
	/// <param name="platform"></param>
	public static void coinPurchase(string money, string coinNum, string platform)
	{
		// Creates a coin order. On success the listener gets the server's data field as a string.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.orderCoin), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestCoinPurchaseHandler != null) OnRequestCoinPurchaseHandler(true, (string)result.data, "");
				}
				else
				{
					if (OnRequestCoinPurchaseHandler != null) OnRequestCoinPurchaseHandler(false, "", result.msg);
				}
			}
			else
			{
				if (OnRequestCoinPurchaseHandler != null) OnRequestCoinPurchaseHandler(false, "", "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("token", Token);
		request.AddField("money", money);
		request.AddField("coins", coinNum);
		request.AddField("platform", platform);
		request.Send();
	}
	/// <summary>
	/// 会员下单
	/// </summary>
	/// <param name="money"></param>
	/// <param name="days"></param>
	/// <param name="platform"></param>
	public static void huiyuanPurchase(string money,string days,string platform)
	{
		// Same as coinPurchase but orders a membership by days against orderMember. It reports
		// through the same OnRequestCoinPurchaseHandler, so a listener there hears both kinds of
		// order.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.orderMember), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestCoinPurchaseHandler != null) OnRequestCoinPurchaseHandler(true, (string)result.data, "");
				}
				else
				{
					if (OnRequestCoinPurchaseHandler != null) OnRequestCoinPurchaseHandler(false, "", result.msg);
				}
			}
			else
			{
				if (OnRequestCoinPurchaseHandler != null) OnRequestCoinPurchaseHandler(false, "", "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("token", Token);
		request.AddField("money", money);
		request.AddField("days", days);
		request.AddField("platform", platform);
		request.Send();
	}
	/// <summary>
	/// Posts a raw XML order to UrlUtils.wxOrderGet, an absolute URL used without baseUrl, and
	/// turns the XML reply into a WeiXinOrderBean. The method computes no signature: sign and every
	/// other argument are inserted exactly as passed.
	/// </summary>
	public static void WXOrderGet(string body, string nonce_str, string sign, string out_trader_no, string price, string ip)
	{
		HTTPRequest request1 = new HTTPRequest(new Uri(UrlUtils.wxOrderGet), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				Debug.Log("微信下单 " +  response.DataAsText);
				// The reply is XML rather than JSON, so it is loaded into an XmlDocument instead
				// of going through LitJson.
				System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
				// With no resolver set, XmlDocument does not fetch external DTDs or entities that
				// the reply references.
				xml.XmlResolver = null;
				xml.LoadXml(response.DataAsText);
				// SelectSingleNode picks the top-level element named xml, and its children carry
				// the reply fields.
				System.Xml.XmlNodeList nodelist = xml.SelectSingleNode("xml").ChildNodes;
				string return_code = "";
				string return_msg = "";
				string prepay_id = "";
				string se_nonce_str = "";
				string se_sign = "";
				// Each known element name is copied into its local variable. Other elements are
				// skipped, and an absent element leaves its variable as an empty string.
				foreach (System.Xml.XmlElement childElem in nodelist)
				{
					if (childElem.Name == "return_code")
					{
						return_code = childElem.InnerText;
					}
					else if (childElem.Name == "return_msg")
					{
						return_msg = childElem.InnerText;
					}
					else if (childElem.Name == "prepay_id")
					{
						prepay_id = childElem.InnerText;
					}
					else if (childElem.Name == "nonce_str")
					{
						se_nonce_str = childElem.InnerText;
					}
					else if (childElem.Name == "sign")
					{
						se_sign = childElem.InnerText;
					}
				}

				// The bean is built in every case, so the listener sees whatever fields were
				// present even on failure.
				WeiXinOrderBean bean = new WeiXinOrderBean();
				bean.return_code = return_code;
				bean.return_msg = return_msg;
				bean.prepay_id = prepay_id;
				bean.nonce_str = se_nonce_str;
				bean.sign = se_sign;
				// Success depends on return_code being exactly SUCCESS. Otherwise the bean still
				// goes to the listener, with return_msg as the reason.
				if (bean.return_code.Equals("SUCCESS"))
				{
					if (OnRequestWeiXinOrderHandler != null) OnRequestWeiXinOrderHandler(true, bean, "");
				}
				else
				{
					if (OnRequestWeiXinOrderHandler != null) OnRequestWeiXinOrderHandler(false, bean, bean.return_msg);
				}
			}
			else
			{
				if (OnRequestWeiXinOrderHandler != null) OnRequestWeiXinOrderHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		// The body is built by string concatenation, UTF-8 encoded and sent raw; the split
		// "<xml><" + "appid>" still yields <xml><appid>. Fields follow in alphabetical order with
		// sign last, price goes out as total_fee exactly as given, and trade_type is fixed to APP.
		request1.RawData = System.Text.Encoding.UTF8.GetBytes(
			"<xml><" +
		"appid>" + AppSetting.wxAppId + "</appid>" +
		"<body>" + body + "</body>" +
		"<mch_id>" + AppSetting.wxMchId + "</mch_id>" +
		"<nonce_str>" + nonce_str + "</nonce_str>" +
		"<notify_url>" + NewUrlUtils.wx_notify_url + "</notify_url>" +
		"<out_trade_no>" + out_trader_no + "</out_trade_no>" +
		"<spbill_create_ip>" + ip + "</spbill_create_ip>" +
		"<total_fee>" + price + "</total_fee>" +
		"<trade_type>APP</trade_type>" +
		"<sign>" + sign + "</sign>" +
		"</xml>");
		// Setting RawData gives the request a body without form fields, and sending starts the
		// exchange.
		request1.Send();
	}

	public static void paySuccess(string order)
	{
		// Reports payment completion for the given order as orderNum. The listener gets the
		// server's msg on both success and rejection.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.purchaseSuccess), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				// Only status and msg are read from the reply; data is not used here.
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestPaySuccessHandler != null) OnRequestPaySuccessHandler(true, result.msg);
				}
				else
				{
					if (OnRequestPaySuccessHandler != null) OnRequestPaySuccessHandler(false, result.msg);
				}
			}
			else
			{
				if (OnRequestPaySuccessHandler != null) OnRequestPaySuccessHandler(false, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("orderNum", order);
		request.Send();
	}

	/// <summary>
	/// 购买知识
	/// </summary>
	/// <param name="productid"></param>
	/// <param name="coins"></param>
	/// <param name="days"></param>
	/// <param name="platform"></param>
	public static void buyZhiShiItem(string productid, string coins, string days, string platform)
	{
		// Buys an item with coins and days for a platform. The reply's msg is forwarded even on
		// success.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.buyzhishi), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestBuyZhishiHandler != null) OnRequestBuyZhishiHandler(true, result, result.msg);
				}
				else
				{
					if (OnRequestBuyZhishiHandler != null) OnRequestBuyZhishiHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestBuyZhishiHandler != null) OnRequestBuyZhishiHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("productid",productid);
		request.AddField("token",Token);
		request.AddField("coins",coins);
		request.AddField("days", days);
		request.AddField("platform",platform);
		request.Send();
	}

	/// <summary>
	/// 是否需要购买
	/// </summary>
	/// <param name="productid"></param>
	/// <param name="platform"></param>
	public static void checkZhishiNeedBuyed(string productid, string platform)
	{
		// Asks whether productid has to be bought on platform. The listener reads the answer from
		// the success flag and the result.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.zhishiNeedBuy), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestBuyCheckHandler != null) OnRequestBuyCheckHandler(true, result, result.msg);
				}
				else
				{
					if (OnRequestBuyCheckHandler != null) OnRequestBuyCheckHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestBuyCheckHandler != null) OnRequestBuyCheckHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("productid", productid);
		request.AddField("platform", platform);
		request.AddField("token",Token);
		request.Send();
	}

	/// <summary>
	/// 版本更新
	/// </summary>
	/// <param name="platform"></param>
	public static void checkVersion(string platform)
	{
		// Checks for a newer version on the given platform.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.versionUpdate), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonVersionResult result = JsonMapper.ToObject<JsonVersionResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestVersionCheckHandler != null) OnRequestVersionCheckHandler(true, result.data, result.msg);
				}
				else
				{
					// result.data is passed even when status is not "true", so a rejected reply
					// can still deliver a VersionBean.
					if (OnRequestVersionCheckHandler != null) OnRequestVersionCheckHandler(false, result.data, result.msg);
				}
			}
			else
			{
				if (OnRequestVersionCheckHandler != null) OnRequestVersionCheckHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("platform", platform);
		request.Send();
	}
	/// <summary>
	/// 上传 用户头像
	/// </summary>
	/// <param name="file"></param>
	public static void uploadHeadImg(Texture2D file)
	{
		// Uploads a new avatar and receives updated user info, as JsonUserInfoResult, through
		// OnuploadImgHandler.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.headImageUpload), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonUserInfoResult result = JsonMapper.ToObject<JsonUserInfoResult>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnuploadImgHandler != null) OnuploadImgHandler(true, result, result.msg);
				}
				else
				{
					if (OnuploadImgHandler != null) OnuploadImgHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnuploadImgHandler != null) OnuploadImgHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			} 

		});
		// The texture is encoded to PNG in memory and attached as the file part file, with file
		// name image.png. Binary data makes BestHTTP send a multipart form, with token as a plain
		// field beside it.
		request.AddBinaryData("file",file.EncodeToPNG(), "image.png");
		request.AddField("token",Token);
		request.Send(); 
	}
	public static void qiuzhishi(string knowledgeName,string interestContent)
	{
		// Submits a wished-for knowledge entry. The empty callback means no result reaches any
		// caller.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.qiuzhishi), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
		});
		request.AddField("token", Token);
		request.AddField("knowledgename", knowledgeName);
		request.AddField("interestcontent", interestContent);
		request.Send();
	}
	/// <param name="deviceid"></param>
	public static void noAccountLogin(string deviceid)
	{
		// Logs in by device id without an account. It reports through OnRequestYouKeLoginHandler
		// and leaves Token and PlayerPrefs unchanged.
		HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.baseUrl + UrlUtils.youkedenglu), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response)
		{
			if (response != null && response.IsSuccess)
			{
				JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
				if (result.status.Equals("true"))
				{
					if (OnRequestYouKeLoginHandler != null) OnRequestYouKeLoginHandler(true, result, result.msg);
				}
				else
				{
					if (OnRequestYouKeLoginHandler != null) OnRequestYouKeLoginHandler(false, result, result.msg);
				}
			}
			else
			{
				if (OnRequestYouKeLoginHandler != null) OnRequestYouKeLoginHandler(false, null, "与服务器连接失败！请检查网络或稍后再试！");
			}

		});
		request.AddField("deviceid", deviceid);
		request.Send();
	}
}
