/*
 * Parses reply records, one per call, into new bean objects. No shared state is kept between
 * calls. Lists go through one of three routes: delegation to the bean's own parse method, a direct
 * read of named fields by this class, or LitJson mapping for the user record. Direct reads fetch
 * every key unconditionally, so those records are expected to carry all the listed fields. The
 * scan result is the only parser here that checks for an optional part.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Turns the "content" part of the web API's replies into beans. List parsers take the records
/// array and keep its order; a null list gives an empty result. Beans with their own parse method
/// are filled by it; the others are read by field name.
/// </summary>
public class DataParseUtils
{
    public static List<CategoryBean> parseZhishiCategory(List<JSONObject> list)
    {
        List<CategoryBean> result = new List<CategoryBean>();
        // Null list means no records; the caller always gets a list to iterate.
        if (list == null) return result;
        foreach (JSONObject item in list)
        {
            CategoryBean bean = new CategoryBean();
            // CategoryBean decides for itself which fields it reads.
            bean.parseJsonObject(item);
            result.Add(bean);
        }
        return result;
    }

    public static ZhiShiItemBean parseZhishiitem(JSONObject data)
    {
        ZhiShiItemBean bean = new ZhiShiItemBean();
        bean.parseJsonObject(data);
        return bean;
    }

    public static List<ZhiShiItemBean> parseZhishiList(List<JSONObject> list)
    {
        List<ZhiShiItemBean> result = new List<ZhiShiItemBean>();
        if (list == null) return result;
        foreach (JSONObject item in list)
        {
            // Reuses the single-item parser, so list and detail items are filled the same way.
            result.Add(parseZhishiitem(item));
        }
        return result;
    }

    /// <summary>
    /// 备战升学 list: the same product records as the main lists.
    /// </summary>
    public static List<ZhiShiItemBean> parseBzsxList(List<JSONObject> list)
    {
        return parseZhishiList(list);
    }

    /// <summary>
    /// Collection and history records: a record that wraps its product under "product" is read
    /// through it, otherwise the record itself is the product.
    /// </summary>
    public static List<ZhiShiItemBean> parseCollectionZhishiList(List<JSONObject> list)
    {
        List<ZhiShiItemBean> result = new List<ZhiShiItemBean>();
        if (list == null) return result;
        foreach (JSONObject item in list)
        {
            // Records with a "product" field are unwrapped, others are parsed whole, so one list
            // may mix both shapes.
            result.Add(parseZhishiitem(item.HasField("product") ? item["product"] : item));
        }
        return result;
    }

    public static List<HotSearchBean> parseHotSearch(List<JSONObject> list)
    {
        List<HotSearchBean> result = new List<HotSearchBean>();
        if (list == null) return result;
        foreach (JSONObject item in list)
        {
            HotSearchBean bean = new HotSearchBean();
            // Integer fields are read as long and narrowed to int.
            bean.id = (int)item["id"].i;
            bean.hotsearchword = item["hotsearchword"].str;
            result.Add(bean);
        }
        return result;
    }

    public static List<ImageTargetBean> parseImageTargetBeanList(List<JSONObject> list)
    {
        List<ImageTargetBean> result = new List<ImageTargetBean>();
        if (list == null) return result;
        foreach (JSONObject item in list)
        {
            ImageTargetBean bean = new ImageTargetBean();
            bean.id = (int)item["id"].i;
            // Each record carries a per-platform download address and a version string; no
            // platform filtering happens here.
            bean.androidResourceUrl = item["androidResourceUrl"].str;
            bean.iosResourceUrl = item["iosResourceUrl"].str;
            bean.version = item["version"].str;
            result.Add(bean);
        }
        return result;
    }

    public static BookItemBean parseBookitem(JSONObject data)
    {
        BookItemBean bean = new BookItemBean();
        bean.parseJsonObject(data);
        return bean;
    }

    public static List<BookItemBean> parseBookList(List<JSONObject> list)
    {
        List<BookItemBean> result = new List<BookItemBean>();
        if (list == null) return result;
        foreach (JSONObject item in list)
        {
            result.Add(parseBookitem(item));
        }
        return result;
    }

    public static VersionBean parseVersion(JSONObject data)
    {
        VersionBean bean = new VersionBean();
        // Each field is read by name with no presence check, so the version record must hold all
        // nine.
        bean.id = (int)data["id"].i;
        bean.platform = data["platform"].str;
        bean.appname = data["appname"].str;
        bean.versionNum = (int)data["versionNum"].i;
        bean.versionName = data["versionName"].str;
        bean.downloadurl = data["downloadurl"].str;
        bean.visitorloginflag = (int)data["visitorloginflag"].i;
        bean.publishStatus = (int)data["publishStatus"].i;
        // forceUpdate is read as a boolean, while visitorloginflag and publishStatus stay ints.
        bean.forceUpdate = data["forceUpdate"].b;
        return bean;
    }

    public static List<QiuzhishiFeedBackBean> parseqiuzhishiFeedBackList(List<JSONObject> list)
    {
        List<QiuzhishiFeedBackBean> result = new List<QiuzhishiFeedBackBean>();
        if (list == null) return result;
        foreach (JSONObject item in list)
        {
            QiuzhishiFeedBackBean bean = new QiuzhishiFeedBackBean();
            bean.parseJsonObject(item);
            result.Add(bean);
        }
        return result;
    }

    /// <summary>
    /// The user record has the bean's field names, so it is mapped by LitJson; fields the record
    /// lacks keep their defaults.
    /// </summary>
    public static UserInfoBean ParseUserInfo(JSONObject data)
    {
        // Goes through the record's text form, so the LitJson mapping sees exactly the JSON the
        // server sent.
        return JsonMapper.ToObject<UserInfoBean>(data.ToString());
    }

    public static JiGouScanResult parseScanResult(JSONObject data)
    {
        JiGouScanResult result = new JiGouScanResult();
        // result and reason are read unconditionally; only data is optional.
        result.result = data["result"].b;
        result.reason = data["reason"].str;
        // The item is parsed only when "data" exists and is an object; otherwise result.data keeps
        // its default.
        if (data.HasField("data") && data["data"].IsObject)
        {
            result.data = parseZhishiitem(data["data"]);
        }
        return result;
    }

    public static ExamBean parseExam(JSONObject data)
    {
        ExamBean bean = new ExamBean();
        // ExamBean parses itself through parse, not parseJsonObject as the other beans do.
        bean.parse(data);
        return bean;
    }

    public static List<MemBerTypeBean> parseMemberTypeList(List<JSONObject> list)
    {
        List<MemBerTypeBean> result = new List<MemBerTypeBean>();
        if (list == null) return result;
        foreach (JSONObject item in list)
        {
            MemBerTypeBean bean = new MemBerTypeBean();
            bean.name = item["name"].str;
            bean.typeId = (int)item["typeId"].i;
            // Only the Android price is read from a member type record.
            bean.androidPrice = (int)item["androidPrice"].i;
            result.Add(bean);
        }
        return result;
    }

    public static List<CoinInfo> parseCoinList(List<JSONObject> list)
    {
        List<CoinInfo> result = new List<CoinInfo>();
        if (list == null) return result;
        foreach (JSONObject item in list)
        {
            CoinInfo bean = new CoinInfo();
            bean.id = (int)item["id"].i;
            bean.name = item["name"].str;
            bean.price = (int)item["price"].i;
            bean.osType = (int)item["osType"].i;
            result.Add(bean);
        }
        return result;
    }

    public static List<OrderBean> parseMemberOrderList(List<JSONObject> list)
    {
        List<OrderBean> result = new List<OrderBean>();
        if (list == null) return result;
        foreach (JSONObject item in list)
        {
            OrderBean bean = new OrderBean();
            // All three order lists build the same OrderBean type; only the parse method differs
            // per order kind, so the matching list parser must be chosen.
            bean.parseMemberJsonObject(item);
            result.Add(bean);
        }
        return result;
    }

    public static List<OrderBean> parseProductOrderList(List<JSONObject> list)
    {
        List<OrderBean> result = new List<OrderBean>();
        if (list == null) return result;
        foreach (JSONObject item in list)
        {
            OrderBean bean = new OrderBean();
            // Product orders use their own parse method.
            bean.parseProductJsonObject(item);
            result.Add(bean);
        }
        return result;
    }

    public static List<OrderBean> parseCoinOrderList(List<JSONObject> list)
    {
        List<OrderBean> result = new List<OrderBean>();
        if (list == null) return result;
        foreach (JSONObject item in list)
        {
            OrderBean bean = new OrderBean();
            // Coin orders use their own parse method.
            bean.parseCoinJsonObject(item);
            result.Add(bean);
        }
        return result;
    }
}
