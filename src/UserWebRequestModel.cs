/*
 * Wraps the user-facing HTTP endpoints: Q&A posts, favourites, history, feedback, profile, book
 * activation, exams and third-party login, each as one static method on top of BestHTTP. Every
 * method builds a URL from NewUrlUtils.baseUrl plus an endpoint path and query, attaches a
 * completion delegate, may add a UTF-8 JSON body, applies requestCommonSet and calls Send. Results
 * come back asynchronously through OnRequestCallbackCommon as (success, payload, message). A
 * transport failure goes to errorCommonCallback, JSON code 200 counts as success, and any other
 * code becomes a message from ShowToastMessageByCode. Some handlers also write static caches on
 * page controllers or store a new token before the caller is notified.
 */
using BestHTTP;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds only static methods. Log, UserId, Token, setToken, requestCommonSet, errorCommonCallback,
/// TokenOutTime and ShowToastMessageByCode are used unqualified here and are resolved through
/// NewWebRequestModel, so the identity and headers sent depend on that shared state.
/// </summary>
public class UserWebRequestModel : NewWebRequestModel
{


    //求知识
    public static void qiuzhishi(String title, String detail, OnRequestCallbackCommon callback)
    {
        // The delegate runs only after Send completes. The JSON body assigned below is still part
        // of the request because RawData is set before Send. A null response or a non-success
        // status skips JSON parsing and reports errorCommonCallback's message instead.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.qiuzhishi), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {

            if (response != null && response.IsSuccess)
            {
                Log("求知识：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                // Only the JSON field "code" decides success. HTTP 200 carrying {"code":500} still
                // reaches the failure branch.
                if (data["code"].i == 200)
                {
                    callback(true, null, data["message"].str);
                }
                else
                {
                    // When TokenOutTime returns true for the server message, the handler returns
                    // without invoking callback, so the caller never hears back for this request.
                    if (TokenOutTime(data["message"].str))
                    {
                        return;
                    }
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }
        });
        JSONObject dataPara = new JSONObject();
        dataPara.AddField("title", title);
        dataPara.AddField("detail", detail);
        // UserId is read from shared state when the body is built, not captured earlier, so a
        // login that completes before this call changes the sender.
        dataPara.AddField("userId", UserId);
        request.RawData = Encoding.UTF8.GetBytes(dataPara.ToString());
        requestCommonSet(request);
        request.Send();
    }
    //删除求知识
    public static void deleteQiuzhishi(int id, OnRequestCallbackCommon callback)
    {

        // The numeric id is appended directly to the endpoint path with no separator, e.g. path
        // "…/" plus id 15 gives "…/15". Whether a slash is present depends on the path constant.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.deleteqiuzhishi + id), HTTPMethods.Delete, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("删除求知识：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    // On success the payload is the boolean in "content", boxed as object, so the
                    // caller has to cast it to bool.
                    callback(true, data["content"].b, data["message"].str);
                }
                else
                {
                    // Unlike the post and follow-up handlers, this failure branch never consults
                    // TokenOutTime. Every non-200 code reaches the callback.
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        requestCommonSet(request);

        request.Send();
    }
    //求知识追问
    public static void qiuzhishiAddQuestion(String content, int questionId, OnRequestCallbackCommon callback)
    {

        // questionId is used twice: once appended to the endpoint path and once as a field in the
        // JSON body built below.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.deleteqiuzhishi + questionId), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("求知识新增提问：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, null, data["message"].str);
                }
                else
                {
                    if (TokenOutTime(data["message"].str))
                    {
                        return;
                    }
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        JSONObject dataPara = new JSONObject();
        dataPara.AddField("content", content);
        dataPara.AddField("questionId", questionId);
        request.RawData = Encoding.UTF8.GetBytes(dataPara.ToString());
        requestCommonSet(request);
        request.Send();
    }
    //求知识更新读取状态
    public static void refreshqiuzhishiReadState(String id, String userReadStatus, OnRequestCallbackCommon callback)
    {

        // The id goes into the path and also into the query string, together with userReadStatus.
        // The values are concatenated without escaping, so they must already be URL-safe.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.deleteqiuzhishi + id + "?id=" + id + "&userReadStatus=" + userReadStatus), HTTPMethods.Put, delegate (HTTPRequest request, HTTPResponse response) {


            // The completion only logs on success. Failures produce no log entry and no
            // notification.
            if (response != null && response.IsSuccess)
            {
                Log("求知识是否读取更新：" + response.DataAsText);
            }
        });
        requestCommonSet(request);
        request.Send();
    }
    //求知识反馈列表查询
    public static void qiuzhishi_feedBack(int size, int cp, OnRequestCallbackCommon callback)
    {

        // Paging is sent as size and cp with a fixed userReadStatus=30 filter. For example, size
        // 10 and cp 2 give "?size=10&cp=2&userReadStatus=30".
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.qiuzhishiBack + "?size=" + size + "&cp=" + cp+"&userReadStatus=30"), HTTPMethods.Get, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("求知识反馈列表 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    // Only content.records is parsed. Any other paging fields in "content", such
                    // as totals, are not passed to the caller.
                    List<QiuzhishiFeedBackBean> backList = DataParseUtils.parseqiuzhishiFeedBackList(data["content"]["records"].list);
                    callback(true, backList, data["message"].str);
                }
                else
                {
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        requestCommonSet(request);

        request.Send();
    }
    //添加收藏
    public static void addCollection(String productId,String opType, OnRequestCallbackCommon callback)
    {

        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.addColletion), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("添加收藏：" + response.DataAsText);
                // This handler maps the whole response with LitJson into NewJsonResultBean instead
                // of reading fields by hand. The bean's code and message then drive the branch.
                NewJsonResultBean star = LitJson.JsonMapper.ToObject<NewJsonResultBean>(response.DataAsText);
                if (star.code == 200)
                {
                    callback(true, star, star.message);
                }
                else
                {
                    // Unlike most handlers here, the failure path still passes the parsed bean as
                    // payload, so the caller can inspect the server's code.
                    callback(false, star, ShowToastMessageByCode(star.code, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

       
        });
        JSONObject dataPara = new JSONObject();
        dataPara.AddField("productId", productId);
        dataPara.AddField("userId", UserId);
        dataPara.AddField("opType", opType);
        // Logs the UserId that goes into the body, which shows which account the favourite was
        // recorded for.
        Log("userId: " + UserId);
        request.RawData = Encoding.UTF8.GetBytes(dataPara.ToString());

        requestCommonSet(request);
        request.Send();
    }
    //知识是否被收藏
    public static void collectionState(int productid, OnRequestCallbackCommon callback)
    {

        // The product id is added as a path segment after a literal "/". The response's "content"
        // boolean is returned as the favourite state.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.collectionState + "/" + productid), HTTPMethods.Get, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("收藏状态：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, data["content"].b, data["message"].str);
                }
                else
                {
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        requestCommonSet(request);

        request.Send();
    }
    //查询收藏知识
    public static void getCollection(int size, int cp, OnRequestCallbackCommon callback)
    {

        // Same paging query as the feedback list but with no read-status filter, e.g. size 20, cp
        // 1 gives "?size=20&cp=1".
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.getCollection + "?size=" + size + "&cp=" + cp), HTTPMethods.Get, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("查询收藏知识 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    List<ZhiShiItemBean> dataList = DataParseUtils.parseCollectionZhishiList(data["content"]["records"].list);
                    // The parsed page replaces
                    // CollectionAndHistoryPageController.cacheCollectionData before the callback
                    // runs. Each call overwrites the cache with the latest page rather than
                    // appending to it.
                    CollectionAndHistoryPageController.cacheCollectionData = dataList;
                    callback(true, dataList, data["message"].str);
                }
                else
                {
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        requestCommonSet(request);

        request.Send();
    }
    //打开资源记录
    public static void createHistory(int productid, long duration, String deviceId)
    {
        // The deviceId query parameter is added only when a non-null, non-empty id is given. "abc"
        // yields "&deviceId=abc", and null or "" leaves the query as prodId and learnPeriod only.
        String deivceIdPara = "";
        if (!String.IsNullOrEmpty(deviceId))
        {
            deivceIdPara = "&deviceId=" + deviceId;
        }

        // No callback parameter exists. The record is sent and forgotten, and the completion only
        // logs a successful response.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.createHistory + "?prodId=" + productid + "&learnPeriod=" + duration+ deivceIdPara), HTTPMethods.Post, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                Log("打开资源记录：" + response.DataAsText);
            }

        });

        requestCommonSet(request);
        // Logs the full request URI, including the query, after requestCommonSet and before
        // sending.
        PublicFunction.Log("www:资源记录"+ request.Uri.ToString());

        request.Send();
    }
    //历史知识
    public static void gethistory(int size, int cp, OnRequestCallbackCommon callback)
    {

        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.getHistory + "?size=" + size + "&cp=" + cp), HTTPMethods.Get, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("查询历史知识 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    List<ZhiShiItemBean> dataList = DataParseUtils.parseCollectionZhishiList(data["content"]["records"].list);
                    // Mirrors getCollection but fills cacheHistoryData, so the history and
                    // favourites caches are kept apart even though both are parsed by
                    // parseCollectionZhishiList.
                    CollectionAndHistoryPageController.cacheHistoryData = dataList;
                    callback(true, dataList, data["message"].str);
                }
                else
                {
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        requestCommonSet(request);

        request.Send();
    }
    // 商务反馈
    public static void feedBack(String contactName, String phone, String email, String content, OnRequestCallbackCommon callback)
    {

        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.feedback), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("商务反馈：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    // The response is parsed twice: JSONObject reads the code, and LitJson then
                    // maps the same text into NewJsonResultBean so the caller receives a typed
                    // result.
                    NewJsonResultBean feedback = LitJson.JsonMapper.ToObject<NewJsonResultBean>(response.DataAsText);
                    callback(true, feedback, feedback.message);
                }
                else
                {
                    if (TokenOutTime(data["message"].str))
                    {
                        return;
                    }
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        JSONObject dataPara = new JSONObject();
        dataPara.AddField("contactName", contactName);
        dataPara.AddField("content", content);
        dataPara.AddField("email", email);
        dataPara.AddField("phone", phone);
        dataPara.AddField("userId", UserId);
        // memo is always sent as an empty string. No caller value reaches it.
        dataPara.AddField("memo", "");

        request.RawData = Encoding.UTF8.GetBytes(dataPara.ToString());
        requestCommonSet(request);

        request.Send();
    }
    //查询个人信息
    public static void getUserInfo(OnRequestCallbackCommon callback)
    {

        // UserId forms the last path segment, and the body built below repeats it as "id" even
        // though the method is GET.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.getUserInfo + "/" + UserId), HTTPMethods.Get, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("个人信息：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    // The parsed profile feeds two static caches before the callback: a
                    // member-info value derived by PublicFunction.parseMemBerInfo for
                    // MainPageController, and the raw bean for UserCenterController. Both are up
                    // to date when the caller's callback runs.
                    UserInfoBean userInfo = DataParseUtils.ParseUserInfo(data["content"]);
                    MainPageController.memBerInfo = PublicFunction.parseMemBerInfo(userInfo);
                    UserCenterController.cacheUserData = userInfo;
                    callback(true, userInfo, data["message"].str);
                }
                else
                {
                    if (TokenOutTime(data["message"].str))
                    {
                        return;
                    }
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        JSONObject dataPara = new JSONObject();
        dataPara.AddField("id", UserWebRequestModel.UserId);
        request.RawData = Encoding.UTF8.GetBytes(dataPara.ToString());
        requestCommonSet(request);

        request.Send();
    }
    // 知识是否被购买
    public static void checkZhishiNeedBuyed(int productid, OnRequestCallbackCommon callback)
    {

        // The path ends in "/" plus the product id, and the "content" boolean comes back as
        // payload. Failures never check TokenOutTime.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.zhishiNeedBuy + "/" + productid), HTTPMethods.Get, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("产品是否被购买：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, data["content"].b, data["message"].str);
                }
                else
                {
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }


        });
        requestCommonSet(request);

        request.Send();
    }
    //修改个人信息
    public static void submitUserInfo(String nicheng, String xingbie, String xueli, String shengri, String profilePhotoUrl, OnRequestCallbackCommon callback)
    {
        String reqPara = "";
        String textPara = "";
        String photoPara = "";
        // Only one field is updated per call, chosen by a fixed priority: birth date, then
        // nickname, gender, education and finally the photo URL. For example, passing nickname
        // "Tom" and gender "1" sends only nickName, and gender is ignored.
        if (shengri != null && shengri != "")
        {
            reqPara = "birthDate";
            textPara = shengri;
        }
        else if (nicheng != null && nicheng != "")
        {
            reqPara = "nickName";
            textPara = nicheng;
        }
        else if (xingbie != null && xingbie != "")
        {
            reqPara = "gender";
            textPara = xingbie;
        }
        else if (xueli != null && xueli != "")
        {
            reqPara = "education";
            textPara = xueli;
        }
        else if (profilePhotoUrl != null)
        {
            reqPara = "profilePhotoUrl";
            textPara = profilePhotoUrl;
            // For a photo update the URL is sent twice, as fieldValue and as an extra profilePhoto
            // parameter. Both copies are escaped with Uri.EscapeDataString.
            photoPara = "&profilePhoto=" + Uri.EscapeDataString(profilePhotoUrl);
        }
        else
        {
            // With no usable argument the callback fires synchronously with a parameter-error
            // message and no request is made.
            callback(false, null, "参数错误");
            return;
        }
        // fieldName is one of the fixed names chosen above, so it is not escaped. Only the
        // user-supplied value is escaped. UserId is appended straight to the path.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.submitUserInfo + UserId + "?fieldName="
            +reqPara + "&fieldValue=" + Uri.EscapeDataString(textPara) + photoPara), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("更新个人信息：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, null, data["message"].str);
                }
                else
                {
                    if (TokenOutTime(data["message"].str))
                    {
                        return;
                    }
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        // This request skips requestCommonSet and sets its own state instead: an "id" form field,
        // the "token" header from shared Token, and a ClientOSType header.
        request.AddField("id", UserId);
        request.AddHeader("token", Token);
        // ClientOSType is 10 by default and 20 when running on the iPhone player, so other
        // platforms, including the editor, report 10.
        int clientType = 10;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            clientType = 20;
        }
        request.AddHeader("ClientOSType", clientType + "");
        request.Send();
    }

    //iPad第三方扫码大屏知识
    public static void scanDpDeviceQRcodeResult(String productid, String deviceno, OnRequestCallbackCommon callback)
    {

        // The device number comes before the product id in the path: "/" + deviceno + "/" +
        // productid.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.scanQRCode + "/" + deviceno + "/" + productid), HTTPMethods.Get, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("大屏二维码扫描：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    JSONObject result = data["content"];
                    JiGouScanResult scanResult = DataParseUtils.parseScanResult(result);
                    // A code-200 response can still fail here. A non-empty reason in the parsed
                    // scan result is passed to the caller as a failure message with no payload.
                    if (!String.IsNullOrEmpty(scanResult.reason)){
                        callback(false, null, scanResult.reason);
                        return;
                    }
                    // On success the payload is the "content" object serialised back to a JSON
                    // string, not the parsed JiGouScanResult.
                    callback(true, result.ToString(), data["message"].str);
                }
                else
                {
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        requestCommonSet(request);

        request.Send();
    }
    //归还借阅
    public static void returnScanProduct(String deviceId,String prodId, OnRequestCallbackCommon callback)
    {
        // The endpoint is a format template. deviceId fills slot {0} and prodId fills slot {1},
        // and the result is appended to baseUrl.
        string path = string.Format(NewUrlUtils.scanProductReturn, deviceId, prodId);

        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + path), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("归还借阅：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    // On success the payload is the entire parsed response, not only its
                    // "content".
                    callback(true, data, data["message"].str);
                }
                else
                {
                    if (TokenOutTime(data["message"].str))
                    {
                        return;
                    }
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        requestCommonSet(request);
        request.Send();
    }
    //浏览或下载资源计数
    public static void resourceCount(int prodId, String resourceVersion, String opType, String deviceId)
    {
        string deviceIdPara = "";
        // Only the empty string suppresses the deviceId parameter. Any other value, including one
        // made of spaces, is appended as is.
        if (deviceId != "")
        {
            deviceIdPara = "&deviceId=" + deviceId;
        }

        // The product id is appended to the path, and resourceVersion and opType are concatenated
        // unescaped into the query.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.productCounter + prodId
            + "?resourceVersion="+ resourceVersion+ "&opType="+ opType+deviceIdPara), HTTPMethods.Get, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {

                // opType only selects the log label. "10" and "20" have their own labels, and any
                // other value logs nothing even on success.
                if (opType == "10")
                {
                    Log("浏览资源计数 " + response.DataAsText);
                }
                else if (opType == "20")
                {
                    Log("下载资源计数 " + response.DataAsText);
                }
            }

        });
        PublicFunction.Log("url:" + request.Uri.ToString());
        requestCommonSet(request);

        request.Send();
    }
    //浏览图像计数
    public static void ImageCount(int imageId)
    {

        // Fire-and-forget POST with the image id appended to the path. Only a successful response
        // is logged.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.imagetCounter + imageId), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("图像识别计数 " + response.DataAsText);
            }

        });
        PublicFunction.Log("url:" + request.Uri.ToString());
        requestCommonSet(request);

        request.Send();
    }
    //激活教材
    public static void activeBook(String activeCode, String deviceNo, String bookId, OnRequestCallbackCommon callback)
    {

        // All three values are sent as query parameters on a POST with no body, concatenated
        // without escaping.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.bookActive + "?activeCode=" + activeCode + "&deviceNo=" + deviceNo + "&bookId=" + bookId), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("激活图书 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    // The success payload is an int computed from "content". For example,
                    // maxActivated 5 and alreadyActivated 3 yield 2.
                    JSONObject result = data["content"];
                    //can use = maxActivated - alreadyActivated 
                    callback(true, result["maxActivated"].i - result["alreadyActivated"].i, data["message"].str);
                }
                else
                {
                    // The failure payload depends on the message. If it contains the device-limit
                    // text, the payload is content.maxActivated; otherwise it is the response
                    // code. Both are ints, so the caller has to tell them apart by message. This
                    // branch does not consult TokenOutTime.
                    if (data["message"].str.Contains("激活设备数超出限制"))
                    {
                        callback(false, data["content"]["maxActivated"].i, data["message"].str);
                    } else
                        callback(false, data["code"].i, data["message"].str);
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });

        requestCommonSet(request);

        request.Send();
    }
    //检查书是否被激活
    public static void checkActiveBook(int bookId, String deviceNo, OnRequestCallbackCommon callback)
    {

        // The book id and device number go in the query, and the "content" boolean is returned as
        // the activation state.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.checkBookActive + "?bookId=" + bookId + "&deviceNo=" + deviceNo), HTTPMethods.Get, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("检查图书是否激活 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, data["content"].b, data["message"].str);
                }
                else
                {
                    if (TokenOutTime(data["message"].str))
                    {
                        return;
                    }
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        requestCommonSet(request);

        request.Send();
    }
    //测试题
    public static void exam(int productId, OnRequestCallbackCommon callback)
    {

        // The product id is appended directly to the exam path. The parsed ExamBean is the success
        // payload.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.exam + productId), HTTPMethods.Get, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("测试题 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    ExamBean star = DataParseUtils.parseExam(data["content"]);
                    callback(true, star, data["message"].str);
                }
                else
                {
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }
        });
        requestCommonSet(request);
        request.Send();
    }
    //测试题提交
    public static void examCommit(int examid, Dictionary<int, String> chosemap, OnRequestCallbackCommon callback)
    {

        // The completion only logs a successful response. No outcome is reported to the caller.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.examcommit), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("测试题提交 " + response.DataAsText);
            }
        });

        JSONObject dataPara = new JSONObject();
        dataPara.AddField("examId", examid);
        List<JSONObject> jsonobjlist = new List<JSONObject>();
        // Each dictionary entry becomes one answer object. For example, {12:"B"} produces
        // {"questionId":12,"seq":"B"}. Dictionary keys are unique, so each question is answered at
        // most once, and the order follows the dictionary's enumeration.
        foreach (KeyValuePair<int, string> kvp in chosemap)
        {
            JSONObject jObj = new JSONObject();
            jObj.AddField("questionId", kvp.Key);
            jObj.AddField("seq", kvp.Value);
            jsonobjlist.Add(jObj);
        }
        // The list is copied into an array so it can be wrapped by a JSONObject that becomes the
        // answerList value of the body.
        JSONObject[] answerArray = new JSONObject[jsonobjlist.Count];
        for (int i = 0; i < jsonobjlist.Count; i++)
        {
            answerArray[i] = jsonobjlist[i];
        }
        dataPara.AddField("answerList", new JSONObject( answerArray));
        String str = dataPara.ToString();
        Log(str);
        request.RawData = Encoding.UTF8.GetBytes(str);
        requestCommonSet(request);
        request.Send();
    }
    //检查第三方账号是否绑定手机号
    public static void checkThirdLoginHasBindedPhoneNum(int bindType, String account, OnRequestCallbackCommon callback)
    {

        // bindType and account are concatenated into the query unescaped. The account must already
        // be URL-safe.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.checkThirdAccountHasBindPhone + "?bindType=" + bindType + "&account=" + account), HTTPMethods.Get, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("检查第三方账号是否绑定了手机号 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, data["content"].b, data["message"].str);
                }
                else
                {
                    // Even on failure the payload is the "content" boolean, unlike most handlers
                    // here, which pass null.
                    callback(false, data["content"].b, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });

        requestCommonSet(request);
        request.Send();
    }
    //检查手机号是否已经绑定并注册
    public static void checkPhoneNumHasBindedAndRegisted(String phone, OnRequestCallbackCommon callback)
    {

        // The phone number is sent as a query parameter. On success the raw "content" JSONObject
        // is returned for the caller to read.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.checkPhoneHasBind + "?phone=" + phone), HTTPMethods.Get, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("检查手机号是否注册绑定 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, data["content"], data["message"].str);
                }
                else
                {
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }


        });
        requestCommonSet(request);

        request.Send();
    }
    //第三方方登录
    public static void thirdLogin(String phone, String sms, String thirdpartyAccount, String thirdpartyAvatarUrl, int thirdpartyBindType, String thirdpartyNickName, OnRequestCallbackCommon callback)
    {

        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.thirdLogin), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("第三方登录 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    JSONObject loginResult = data["content"];
                    // The uid and token from the login result are stored through setToken before
                    // the callback. Requests made from the callback therefore already carry the
                    // new identity.
                    setToken(loginResult["uid"].str, loginResult["token"].str);
                    Log("login：token set");
                    callback(true, loginResult, data["message"].str);
                }
                else
                {
                    // On failure the server's own message is passed to ShowToastMessageByCode in
                    // place of the generic "error" used elsewhere. TokenOutTime is not checked,
                    // since no session exists yet.
                    callback(false, null, ShowToastMessageByCode(data["code"].i,data["message"].str));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        // requestCommonSet runs before RawData is assigned here. The body is still sent because
        // both happen before Send.
        requestCommonSet(request);
        JSONObject dataPara = new JSONObject();
        // flagLoginStat is always true. phone and sms are left out of the body only when they are
        // exactly the empty string.
        dataPara.AddField("flagLoginStat", true);
        if (phone != "")
        {
            dataPara.AddField("phone", phone);
        }
        if (sms != "")
        {
            dataPara.AddField("sms", sms);
        }
        dataPara.AddField("thirdpartyAccount", thirdpartyAccount);
        dataPara.AddField("thirdpartyAvatarUrl", thirdpartyAvatarUrl);
        dataPara.AddField("thirdpartyNickName", thirdpartyNickName);
        dataPara.AddField("thirdpartyBindType", thirdpartyBindType);
        request.RawData = Encoding.UTF8.GetBytes(dataPara.ToString());
        request.Send();
    }
    //更换手机号
    public static void updatePhone(String phone, String sms, OnRequestCallbackCommon callback)
    {

        // Sends the new phone number and SMS code as a JSON body. The "content" boolean is
        // returned on success.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.updatePhone), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("更换手机号 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, data["content"].b, data["message"].str);
                }
                else
                {
                    if (TokenOutTime(data["message"].str))
                    {
                        return;
                    }
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        requestCommonSet(request);
        JSONObject dataPara = new JSONObject();
        dataPara.AddField("phone", phone);
        dataPara.AddField("sms", sms);
        request.RawData = Encoding.UTF8.GetBytes(dataPara.ToString());
        request.Send();
    }
    //解绑第三方账户绑定
    public static void unbindThird(OnRequestCallbackCommon callback)
    {

        // No body or parameters are sent. The account to unbind is determined only by what
        // requestCommonSet attaches.
        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.unbindThird), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("解绑第三方 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, data["content"].b, data["message"].str);
                }
                else
                {
                    if (TokenOutTime(data["message"].str))
                    {
                        return;
                    }
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });

        requestCommonSet(request);
        request.Send();
    }
    //第三方账户绑定
    public static void bindThird(String thirdpartyAccount, String thirdpartyAvatarUrl, int thirdpartyBindType, String thirdpartyNickName, OnRequestCallbackCommon callback)
    {

        HTTPRequest request = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.bindThird), HTTPMethods.Post, delegate (HTTPRequest request, HTTPResponse response) {


            if (response != null && response.IsSuccess)
            {
                Log("绑定第三方 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, data["content"].b, data["message"].str);
                }
                else
                {
                    if (TokenOutTime(data["message"].str))
                    {
                        return;
                    }
                    // Like thirdLogin, the failure message falls back to the server's text. Unlike
                    // it, a token timeout ends the handler without notifying the caller.
                    callback(false, null, ShowToastMessageByCode(data["code"].i, data["message"].str));
                }
            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }

        });
        requestCommonSet(request);

        // The body matches thirdLogin's third-party fields but has no phone, sms or flagLoginStat,
        // since the binding targets the account already logged in.
        JSONObject dataPara = new JSONObject();
        dataPara.AddField("thirdpartyAccount", thirdpartyAccount);
        dataPara.AddField("thirdpartyAvatarUrl", thirdpartyAvatarUrl);
        dataPara.AddField("thirdpartyNickName", thirdpartyNickName);
        dataPara.AddField("thirdpartyBindType", thirdpartyBindType);
        request.RawData = Encoding.UTF8.GetBytes(dataPara.ToString());
        request.Send();
    }


}
