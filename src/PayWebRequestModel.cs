/*
 * Wraps the payment and membership endpoints as static methods that each build one BestHTTP
 * request, send it, and report back through a single OnRequestCallbackCommon call. Every method
 * follows the same path: build the URL from NewUrlUtils.baseUrl plus an endpoint path, attach an
 * optional UTF-8 JSON body, run requestCommonSet, then Send. The response handler parses the body
 * as JSON and treats only code 200 as success. On success it passes a typed payload from
 * "content"; on any other code, or when the transport fails, it passes false and null with an
 * error message. Order queries read a paged "content.records" array, while the member-type and
 * coin queries read "content" directly as a list.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;


public class PayWebRequestModel : NewWebRequestModel
{
    /// <summary>
    /// Plain integer codes with no link to the string payType parameter of coinPurchase, which is
    /// sent exactly as the caller gives it.
    /// </summary>
    public const int payType_weixin = 10;
    public const int payType_ali = 20;
    public const int payType_ios = 30;

    /// <summary>
    /// Posts a JSON body holding payType, rechargeAmount and coinId, and on success passes the
    /// "content" string as the payload.
    /// </summary>
    public static void coinPurchase(String coinId, string payType, string rechargeAmount, OnRequestCallbackCommon callback)
    {
        var client = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.orderCoin), HTTPMethods.Post, (request, response) =>
        {
            // A null response or a non-success HTTP status skips JSON parsing entirely and goes to
            // errorCommonCallback, so data is only read when a body arrived.
            if (response != null && response.IsSuccess)
            {
                Log("充值科学币：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, data["content"].str, data["message"].str);
                }
                else
                {
                    // When TokenOutTime returns true the handler returns without calling the
                    // callback, so the caller gets no notification for that failure.
                    if (TokenOutTime(data["message"].str)) return;
                    // The failure message comes from ShowToastMessageByCode, given the server code
                    // and "error" as the default text; the server's own "message" is not passed
                    // on.
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }

            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }
        });

        JSONObject param = new JSONObject();
        param.AddField("payType", payType);
        param.AddField("rechargeAmount", rechargeAmount);
        param.AddField("coinId", coinId);
        // The body must be assigned before Send, because Send starts the request and the handler
        // runs only later, when the response arrives.
        client.RawData = System.Text.Encoding.UTF8.GetBytes(param.ToString());
        // Every method calls requestCommonSet after building the URL and body and right before
        // Send; keep this order when adding new calls.
        requestCommonSet(client);
        client.Send();
    }
    /// <summary>
    /// Sends memberTypeId in the query string and posts no body; on success the payload is the
    /// "content" string.
    /// </summary>
    public static void huiyuanPurchase(string payType, string memberTypeId, OnRequestCallbackCommon callback)
    {
        var client = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.huiyuanPurchase + "?memberTypeId=" + memberTypeId), HTTPMethods.Post, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                Log("开通会员：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, data["content"].str, data["message"].str);
                }
                else
                {
                    if (TokenOutTime(data["message"].str)) return;
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }

            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }
        });
        requestCommonSet(client);
        client.Send();
    }


    /// <summary>
    /// Requests one page of member types, with size as the page length and cp as the page index,
    /// both in the query string.
    /// </summary>
    public static void queryMemberType(int size, int cp, OnRequestCallbackCommon callback)
    {
        var client = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.huiyuanType + "?size=" + size + "&cp="
        + cp), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                Log("查询会员分类 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    // Here "content" is parsed directly as an array, not as the paged "records"
                    // object that the order queries read.
                    List<MemBerTypeBean> list = DataParseUtils.parseMemberTypeList(data["content"].list);
                    callback(true, list, data["message"].str);
                }
                else
                {
                    // Unlike the purchase calls, the query calls never check TokenOutTime, so
                    // every non-200 code still reaches the callback.
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }

            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }
        });
        requestCommonSet(client);
        client.Send();
    }

    /// <summary>
    /// Buys a product for the current user and passes the boolean "content" as the payload.
    /// </summary>
    public static void buyZhiShiItem(string productId, string unit, OnRequestCallbackCommon callback)
    {
        var client = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.buyzhishi), HTTPMethods.Post, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                Log("购买知识：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    // The payload is a bool boxed as object, so callers must cast it to bool, not
                    // to string.
                    callback(true, data["content"].b, data["message"].str);
                }
                else if (TokenOutTime(data["message"].str)) return;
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

        JSONObject param = new JSONObject();
        param.AddField("productId", productId);
        param.AddField("unit", unit);
        // UserId comes from the base class and must be set before this call, because it is read
        // when the body is built.
        param.AddField("userId", UserId);
        client.RawData = System.Text.Encoding.UTF8.GetBytes(param.ToString());
        requestCommonSet(client);
        client.Send();
    }
    /// <summary>
    /// A GET with no parameters; it returns a list of CoinInfo parsed from the "content" array,
    /// despite the method's name.
    /// </summary>
    public static void orderList(OnRequestCallbackCommon callback)
    {
        var client = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.orderList), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                Log("查询科学币分类 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    List<CoinInfo> list = DataParseUtils.parseCoinList(data["content"].list);
                    callback(true, list, data["message"].str);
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
        requestCommonSet(client);
        client.Send();
    }

    /// <summary>
    /// Posts orderNo, amount and payTime after a payment completes.
    /// </summary>
    public static void paySuccess(string orderNo, string amount, string payTime, OnRequestCallbackCommon callback)
    {
        var client = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.purchaseSuccess), HTTPMethods.Post, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                Log("ios支付结果回调 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                // Success needs both code 200 and a true "content"; a 200 with false content is
                // treated as a failure.
                if (data["code"].i == 200 && data["content"].b)
                {
                    // Passes an empty string rather than null as the payload, so callers should
                    // rely only on the bool flag.
                    callback(true, "", data["message"].str);
                }
                else
                {
                    // The default text handed to ShowToastMessageByCode here is a user-facing
                    // order-problem notice instead of "error". There is no TokenOutTime check, so
                    // every failure reaches the callback.
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "订单异常，如果您已支付成功，请联系我们。"));
                }

            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }
        });
        // Logs the order number, the amount and the request path before the request is sent.
        PublicFunction.Log("orderNo:" + orderNo + "   amount:" + amount);
        PublicFunction.Log("www:" + client.Uri.LocalPath);

        JSONObject param = new JSONObject();
        param.AddField("orderNo", orderNo);
        param.AddField("amount", amount);
        param.AddField("payTime", payTime);
        client.RawData = System.Text.Encoding.UTF8.GetBytes(param.ToString());
        requestCommonSet(client);
        client.Send();
    }
    /// <summary>
    /// 会员兑换码开通兑换码
    /// param activateCode
    /// </summary>
    public static void huiyuanPurchaseByCode(string activateCode, OnRequestCallbackCommon callback)
    {
        // The activation code goes in a JSON body, not in the query string.
        var client = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.huiyuanPurchaseByCode), HTTPMethods.Post, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                Log("兑换码开通会员：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, data["content"].str, data["message"].str);
                }
                else
                {
                    if (TokenOutTime(data["message"].str)) return;
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }

            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }
        });
        JSONObject param = new JSONObject();
        param.AddField("activateCode", activateCode);
        client.RawData = System.Text.Encoding.UTF8.GetBytes(param.ToString());
        requestCommonSet(client);
        client.Send();
    }

    /// <summary>
    /// 现金券开通会员
    /// param activateCode
    /// </summary>
    public static void huiyuanPurchaseByQuanCode(string activateCode, string memberTypeId, OnRequestCallbackCommon callback)
    {
        // Sends both the code and the chosen memberTypeId in one JSON body; success handling
        // matches huiyuanPurchaseByCode.
        var client = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.huiyuanPurchaseByQuanCode), HTTPMethods.Post, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                Log("现金券开通会员：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    callback(true, data["content"].str, data["message"].str);
                }
                else
                {
                    if (TokenOutTime(data["message"].str)) return;
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }

            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }
        });
        JSONObject param = new JSONObject();
        param.AddField("activateCode", activateCode);
        param.AddField("memberTypeId", memberTypeId);
        client.RawData = System.Text.Encoding.UTF8.GetBytes(param.ToString());
        requestCommonSet(client);
        client.Send();
    }
    /// <summary>
    /// 现金券是否可用
    /// </summary>
    public static void xianjinquanEnableCheck(string activateCode, OnRequestCallbackCommon callback)
    {
        // A GET with activateCode in the query string and no body.
        var client = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.xianjinquanDetails + "?activateCode=" + activateCode), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                Log("现金券信息：" + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    // The payload is the "content" field read as a float, so a string or null
                    // value in the response yields whatever JSONObject gives for that type.
                    callback(true, data["content"].f, data["message"].str);
                }
                else
                {
                    if (TokenOutTime(data["message"].str)) return;
                    callback(false, null, ShowToastMessageByCode(data["code"].i, "error"));
                }

            }
            else
            {
                callback(false, null, errorCommonCallback(request, response));
            }
        });
        requestCommonSet(client);
        client.Send();
    }
    /// <summary>
    /// 会员订单
    /// param cp
    /// param size
    /// </summary>
    public static void queryMemberOrder(int size, int cp, OnRequestCallbackCommon callback)
    {
        // The member, product and coin order queries differ only in endpoint and parser; each
        // reads the page array from "content.records".
        var client = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.memberOrder + "?size=" + size + "&cp="
        + cp), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                Log("查询会员订单 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    // If "content" has no "records" field, the result depends on how JSONObject
                    // handles that indexer.
                    List<OrderBean> list = DataParseUtils.parseMemberOrderList(data["content"]["records"].list);
                    callback(true, list, data["message"].str);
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
        requestCommonSet(client);
        client.Send();
    }

    /// <summary>
    /// 产品购买订单
    /// param cp
    /// param size
    /// </summary>
    public static void queryProductOrder(int size, int cp, OnRequestCallbackCommon callback)
    {
        // Uses the same size and cp paging parameters as queryMemberOrder, but parses with
        // parseProductOrderList.
        var client = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.productOrder + "?size=" + size + "&cp="
        + cp), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                Log("查询购买产品订单 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    List<OrderBean> list = DataParseUtils.parseProductOrderList(data["content"]["records"].list);
                    callback(true, list, data["message"].str);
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
        requestCommonSet(client);
        client.Send();
    }

    /// <summary>
    ///科学币充值订单
    /// param cp
    /// param size
    /// </summary>
    public static void queryKXcoinOrder(int size, int cp, OnRequestCallbackCommon callback)
    {
        // Returns coin-recharge orders as OrderBean items, through parseCoinOrderList.
        var client = new HTTPRequest(new Uri(NewUrlUtils.baseUrl + NewUrlUtils.KXcoinOrder + "?size=" + size + "&cp="
        + cp), HTTPMethods.Get, (request, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                Log("查询科学币充值订单 " + response.DataAsText);
                JSONObject data = new JSONObject(response.DataAsText);
                if (data["code"].i == 200)
                {
                    List<OrderBean> list = DataParseUtils.parseCoinOrderList(data["content"]["records"].list);
                    callback(true, list, data["message"].str);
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
        requestCommonSet(client);
        client.Send();
    }

}
