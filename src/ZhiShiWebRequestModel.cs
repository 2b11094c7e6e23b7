/*
 * Static wrappers for server endpoints (categories, product lists, search, book and code lookups)
 * that each build an HTTPRequest from NewUrlUtils.baseUrl plus a path and query string, apply
 * requestCommonSet, and send it. Every response handler has the same shape: a missing or
 * unsuccessful response goes through errorCommonCallback; a reply whose JSON "code" is 200 has its
 * "content" read, mostly via DataParseUtils, and passed on with true; any other code goes through
 * ShowToastMessageByCode with false. The caller's callback always gets (success, payload,
 * message), where the payload type depends on the method.
 */
using BestHTTP;
using System.Collections.Generic;

public class ZhiShiWebRequestModel : NewWebRequestModel
{
    /// <summary>
    /// 查询分类接口
    /// </summary>
    /// <param name="parentId"> -1： 获取全部分类； 0：获取二级分类； 非0：获取相应类型下的分类；</param>
    /// <param name="size"></param>
    /// <param name="cp"></param>
    /// <param name="callback"></param>
    public static void getMainPageCategoryList(int parentId, int size, int cp, OnRequestCallbackCommon callback)
    {
        // Paging and parentId go into the query unchanged; for example size 10, cp 1, parentId 0
        // gives "?size=10&cp=1&parentId=0".
        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.getFenleiList + "?size=" + size + "&cp=" + cp + "&parentId=" + parentId), HTTPMethods.Get, (request, response) =>
        {
            // A null response and a non-success HTTP status both fall to the else branch, so the
            // JSON body is only parsed for successful replies.
            if (response != null && response.IsSuccess)
            {
                NewWebRequestModel.Log("查询分类 " + response.DataAsText);
                JSONObject baseDataObj = new JSONObject(response.DataAsText);
                // HTTP success is not enough: the server's own "code" field must be 200, otherwise
                // the caller gets false, a null payload and the message from
                // ShowToastMessageByCode.
                if (baseDataObj["code"].i == 200)
                {

                    // 取值
                    List<CategoryBean> lists = DataParseUtils.parseZhishiCategory(baseDataObj["content"]["records"].list);
                    // The list comes from content.records, so the reply is read as a paged result;
                    // the server's message is passed through on success too.
                    callback.Invoke(true, lists, baseDataObj["message"].str);
                }
                else
                {
                    callback.Invoke(false, null, ShowToastMessageByCode(baseDataObj["code"].i, baseDataObj["message"].str));
                }
            }
            else
            {
                // Transport-level failure: the message is built by errorCommonCallback from the
                // request and the possibly null response.
                callback.Invoke(false, null, errorCommonCallback(request, response));
            }
        });

        // requestCommonSet runs after the callback is attached but before Send, so whatever shared
        // settings it applies take effect on this request.
        requestCommonSet(request);
        // Send returns at once; the lambda above runs later when the request finishes, so callers
        // cannot expect the result on return.
        request.Send();
    }

    /// <summary>
    /// 查询某分类的所有数据
    /// </summary>
    /// <param name="categoryId"></param>
    /// <param name="size"></param>
    /// <param name="cp"></param>
    /// <param name="callback"></param>
    public static void getMainPageProductList(int categoryId, int size, int cp, bool flagCommend, bool flagLatest, OnRequestCallbackCommon callback)
    {
        // Each optional flag is appended only when true, so false leaves it out of the query
        // entirely. bool.ToString gives "True", so flagCommend true adds "&flagRecommend=True".
        string recommond = "";
        if (flagCommend)
        {
            recommond = "&flagRecommend=" + flagCommend.ToString();
        }
        string latest = "";
        if (flagLatest)
        {
            latest = "&flagLatest=" + flagLatest.ToString();
        }
        // Example: categoryId 5, size 20, cp 1 and both flags true gives
        // "?size=20&cp=1&categoryId=5&flagRecommend=True&flagLatest=True".
        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.getProductList + "?size=" + size + "&cp=" + cp + "&categoryId=" + categoryId + recommond + latest), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                NewWebRequestModel.Log("查询分类下的数据 " + response.DataAsText);
                JSONObject baseDataObj = new JSONObject(response.DataAsText);
                if (baseDataObj["code"].i == 200)
                {

                    // 取值
                    List<ZhiShiItemBean> lists = DataParseUtils.parseZhishiList(baseDataObj["content"]["records"].list);
                    // Rows are parsed as ZhiShiItemBean, the same bean type returned by search,
                    // the scan list and the upcoming-product query.
                    callback.Invoke(true, lists, baseDataObj["message"].str);
                }
                else
                {
                    callback.Invoke(false, null, ShowToastMessageByCode(baseDataObj["code"].i, baseDataObj["message"].str));
                }
            }
            else
            {
                callback.Invoke(false, null, errorCommonCallback(request, response));
            }
        });

        requestCommonSet(request);
        request.Send();
    }

    /// <summary>
    /// 查询搜索统计词汇
    /// </summary>
    /// <param name="size"></param>
    /// <param name="cp"></param>
    /// <param name="callback"></param>
    public static void getHotSearch(int size, int cp, OnRequestCallbackCommon callback)
    {
        // Only paging values are sent; content.records is parsed into HotSearchBean entries.
        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.getHotSearch + "?size=" + size + "&cp=" + cp), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                NewWebRequestModel.Log("查询搜索统计词汇 " + response.DataAsText);
                JSONObject baseDataObj = new JSONObject(response.DataAsText);
                if (baseDataObj["code"].i == 200)
                {

                    // 取值
                    List<HotSearchBean> lists = DataParseUtils.parseHotSearch(baseDataObj["content"]["records"].list);
                    callback.Invoke(true, lists, baseDataObj["message"].str);
                }
                else
                {
                    callback.Invoke(false, null, ShowToastMessageByCode(baseDataObj["code"].i, baseDataObj["message"].str));
                }
            }
            else
            {
                callback.Invoke(false, null, errorCommonCallback(request, response));
            }
        });

        requestCommonSet(request);
        request.Send();
    }

    /// <summary>
    /// 查询搜索结果
    /// </summary>
    /// <param name="size"></param>
    /// <param name="cp"></param>
    /// <param name="callback"></param>
    public static void getSearchResult(string kw, int size, int cp, OnRequestCallbackCommon callback)
    {
        // The keyword is escaped with Uri.EscapeDataString so spaces, ampersands or non-ASCII text
        // stay inside the kw value; for example "a b&c" is sent as "a%20b%26c".
        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.searchAll + "?size=" + size + "&cp=" + cp + "&kw=" + System.Uri.EscapeDataString(kw)), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                NewWebRequestModel.Log("搜索结果 " + response.DataAsText);
                JSONObject baseDataObj = new JSONObject(response.DataAsText);
                if (baseDataObj["code"].i == 200)
                {

                    // 取值
                    List<ZhiShiItemBean> lists = DataParseUtils.parseZhishiList(baseDataObj["content"]["result"]["records"].list);
                    // Unlike the other list calls, search records sit one level deeper, under
                    // content.result.records.
                    callback.Invoke(true, lists, baseDataObj["message"].str);
                }
                else
                {
                    callback.Invoke(false, null, ShowToastMessageByCode(baseDataObj["code"].i, baseDataObj["message"].str));
                }
            }
            else
            {
                callback.Invoke(false, null, errorCommonCallback(request, response));
            }
        });

        requestCommonSet(request);
        request.Send();
    }


    /// <summary>
    /// 【扫一扫】借阅产品列表
    /// </summary>
    /// <param name="size"></param>
    /// <param name="cp"></param>
    /// <param name="callback"></param>
    public static void getScanDpDroductList(int size, int cp, OnRequestCallbackCommon callback)
    {
        // Same paging-only request as getHotSearch, but the records are parsed as ZhiShiItemBean.
        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.scanProductList + "?size=" + size + "&cp=" + cp), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                NewWebRequestModel.Log("借阅产品列表 " + response.DataAsText);
                JSONObject baseDataObj = new JSONObject(response.DataAsText);
                if (baseDataObj["code"].i == 200)
                {

                    // 取值
                    List<ZhiShiItemBean> lists = DataParseUtils.parseZhishiList(baseDataObj["content"]["records"].list);
                    callback.Invoke(true, lists, baseDataObj["message"].str);
                }
                else
                {
                    callback.Invoke(false, null, ShowToastMessageByCode(baseDataObj["code"].i, baseDataObj["message"].str));
                }
            }
            else
            {
                callback.Invoke(false, null, errorCommonCallback(request, response));
            }
        });

        requestCommonSet(request);
        request.Send();
    }

    /// <summary>
    /// 验证资源版本
    /// </summary>
    /// <param name="productId"></param>
    /// <param name="prodType"></param>
    /// <param name="callback"></param>
    public static void queryProductVersionCheck(int productId, int prodType, OnRequestCallbackCommon callback)
    {
        // No paging here; just the two ids are sent.
        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.droductVersionCheck + "?prodType=" + prodType + "&productId=" + productId), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                NewWebRequestModel.Log("资源版本 " + response.DataAsText);
                JSONObject baseDataObj = new JSONObject(response.DataAsText);
                if (baseDataObj["code"].i == 200)
                {
                    bool latest = baseDataObj["content"].b;
                    // Content is a single boolean, not a list, so the success payload is a bool;
                    // on failure the payload is still null.
                    callback.Invoke(true, latest, baseDataObj["message"].str);
                }
                else
                {
                    callback.Invoke(false, null, ShowToastMessageByCode(baseDataObj["code"].i, baseDataObj["message"].str));
                }
            }
            else
            {
                callback.Invoke(false, null, errorCommonCallback(request, response));
            }
        });

        requestCommonSet(request);
        request.Send();
    }

    /// <summary>
    /// 图片识别后的资源
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="size"></param>
    /// <param name="cp"></param>
    /// <param name="callback"></param>
    public static void getImageTargetResourceByName(string fileName, int size, int cp, OnRequestCallbackCommon callback)
    {
        // The file name goes into the query beside the paging values, and the matching records
        // come back as ImageTargetBean entries.
        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.imageRecognition + "?size=" + size + "&cp=" + cp + "&fileName=" + fileName), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                NewWebRequestModel.Log("获取图片识别后的资源 " + response.DataAsText);
                JSONObject baseDataObj = new JSONObject(response.DataAsText);
                if (baseDataObj["code"].i == 200)
                {

                    // 取值
                    List<ImageTargetBean> lists = DataParseUtils.parseImageTargetBeanList(baseDataObj["content"]["records"].list);
                    callback.Invoke(true, lists, baseDataObj["message"].str);
                }
                else
                {
                    callback.Invoke(false, null, ShowToastMessageByCode(baseDataObj["code"].i, baseDataObj["message"].str));
                }
            }
            else
            {
                callback.Invoke(false, null, errorCommonCallback(request, response));
            }
        });

        requestCommonSet(request);
        request.Send();
    }

    /// <summary>
    /// 图书配套列表
    /// </summary>
    /// <param name="size"></param>
    /// <param name="cp"></param>
    /// <param name="callback"></param>
    public static void getbookList(int size, int cp, OnRequestCallbackCommon callback)
    {
        // The device identifier is sent as deviceNo, so the returned list depends on the device as
        // well as on paging.
        string uuid = DeviceIdGetUtils.deviceUniqueIdentifier();

        // Only when debug mode is on and the base URL equals one specific internal test server is
        // the device number shown as a toast, so it can be read on screen.
        if (NewUrlUtils.isDebug && NewUrlUtils.baseUrl == "http://203.0.113.10:8081/")  //内测
        {
            PublicFunction.Toast("deviceNo: " + uuid);
        }

        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.bookList + "?size=" + size + "&cp=" + cp + "&deviceNo=" + uuid), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                NewWebRequestModel.Log("图书配套列表 " + response.DataAsText);
                JSONObject baseDataObj = new JSONObject(response.DataAsText);
                if (baseDataObj["code"].i == 200)
                {

                    // 取值
                    List<BookItemBean> lists = DataParseUtils.parseBookList(baseDataObj["content"]["records"].list);
                    callback.Invoke(true, lists, baseDataObj["message"].str);
                }
                else
                {
                    callback.Invoke(false, null, ShowToastMessageByCode(baseDataObj["code"].i, baseDataObj["message"].str));
                }
            }
            else
            {
                callback.Invoke(false, null, errorCommonCallback(request, response));
            }
        });

        requestCommonSet(request);
        request.Send();
    }
    /// <summary>
    /// 图书查询（扫图书）
    /// </summary>
    /// <param name="bookid"></param>
    /// <param name="callback"></param>
    public static void queryBook(string bookid, OnRequestCallbackCommon callback)
    {

        string uuid = DeviceIdGetUtils.deviceUniqueIdentifier();

        // Here bookid is appended directly to the bookquery path rather than as a query parameter,
        // and deviceNo is the only query value; for example bookid "12" yields
        // "<bookquery>12?deviceNo=<id>".
        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.bookquery + bookid + "?deviceNo=" + uuid), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                NewWebRequestModel.Log("图书查询 " + response.DataAsText);
                JSONObject baseDataObj = new JSONObject(response.DataAsText);
                if (baseDataObj["code"].i == 200)
                {
                    // 取值
                    BookItemBean model = DataParseUtils.parseBookitem(baseDataObj["content"]);
                    // The payload is a single BookItemBean parsed from content itself, not a list.
                    callback.Invoke(true, model, baseDataObj["message"].str);
                }
                else
                {
                    callback.Invoke(false, null, ShowToastMessageByCode(baseDataObj["code"].i, baseDataObj["message"].str));
                }
            }
            else
            {
                callback.Invoke(false, null, errorCommonCallback(request, response));
            }
        });

        requestCommonSet(request);
        request.Send();
    }



    /// <summary>
    /// 券码查询
    /// </summary>
    /// <param name="code"></param>
    /// <param name="callback"></param>
    public static void queryQRcode(string code, OnRequestCallbackCommon callback)
    {
        // The code is the only query value, sent as activateCode.
        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.codequery + "?activateCode=" + code), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                NewWebRequestModel.Log("券码查询 " + response.DataAsText);
                JSONObject baseDataObj = new JSONObject(response.DataAsText);
                if (baseDataObj["code"].i == 200)
                {
                    // 取值
                    long userId = baseDataObj["content"].i;                 //用户ID
                    // Content is read as an integer and passed as a long payload, the user id per
                    // the inline note.
                    callback.Invoke(true, userId, baseDataObj["message"].str);
                }
                else
                {
                    callback.Invoke(false, null, ShowToastMessageByCode(baseDataObj["code"].i, baseDataObj["message"].str));
                }
            }
            else
            {
                callback.Invoke(false, null, errorCommonCallback(request, response));
            }
        });

        requestCommonSet(request);
        request.Send();
    }

    /// <summary>
    /// 图书b资源获取
    /// </summary>
    /// <param name="paramstr"></param>
    /// <param name="callback"></param>
    public static void tushuBResourceget(string paramstr, OnRequestCallbackCommon callback)
    {
        // This is the only POST here, yet its parameters still travel in the URL: paramstr must
        // already be a query string such as "a=1&b=2" without a leading "?". No body is set.
        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.tushuBResourceGet + "?" + paramstr), HTTPMethods.Post, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                NewWebRequestModel.Log("图书b资源 " + response.DataAsText);
                JSONObject baseDataObj = new JSONObject(response.DataAsText);
                if (baseDataObj["code"].i == 200)
                {

                    // 取值
                    ZhiShiItemBean model = DataParseUtils.parseZhishiitem(baseDataObj["content"]);
                    // The payload is a single ZhiShiItemBean parsed from content.
                    callback.Invoke(true, model, baseDataObj["message"].str);
                }
                else
                {
                    // Unlike every other method, a non-200 reply here passes the raw content
                    // JSONObject as payload, so callers of this method must not assume the payload
                    // is null on failure.
                    callback.Invoke(false, baseDataObj["content"], ShowToastMessageByCode(baseDataObj["code"].i, baseDataObj["message"].str));
                }
            }
            else
            {
                callback.Invoke(false, null, errorCommonCallback(request, response));
            }
        });

        requestCommonSet(request);
        request.Send();
    }

    /// <summary>
    /// 查询即将上新
    /// </summary>
    /// <param name="type">10 敬请期待   20 即将上新  30 本周上新</param>
    /// <param name="size"></param>
    /// <param name="cp"></param>
    /// <param name="callback"></param>
    public static void getFutureProductByCode(int type, int size, int cp, OnRequestCallbackCommon callback)
    {
        // Type is sent as given; only 10, 20 and 30 get a log line below, but any other value is
        // still requested and parsed.
        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.getFuture + "?size=" + size + "&cp=" + cp + "&type=" + type), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                // These independent checks choose only the log label; the parsing path below is
                // the same for every type.
                if (type == 10)
                {
                    NewWebRequestModel.Log("查询敬请期待 " + response.DataAsText);
                }
                if (type == 20)
                {
                    NewWebRequestModel.Log("查询即将上新 " + response.DataAsText);
                }
                if (type == 30)
                {
                    NewWebRequestModel.Log("查询本周上新 " + response.DataAsText);
                }


                JSONObject baseDataObj = new JSONObject(response.DataAsText);
                if (baseDataObj["code"].i == 200)
                {

                    // 取值
                    List<ZhiShiItemBean> lists = DataParseUtils.parseBzsxList(baseDataObj["content"]["records"].list);
                    // Records go through parseBzsxList rather than parseZhishiList, though the
                    // result is still a list of ZhiShiItemBean.
                    callback.Invoke(true, lists, baseDataObj["message"].str);
                }
                else
                {
                    callback.Invoke(false, null, ShowToastMessageByCode(baseDataObj["code"].i, baseDataObj["message"].str));
                }
            }
            else
            {
                callback.Invoke(false, null, errorCommonCallback(request, response));
            }
        });

        requestCommonSet(request);
        request.Send();
    }
}
