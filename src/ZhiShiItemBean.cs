/*
 * A content item built from server JSON by parseJsonObject, or partly copied from another item by
 * copy. Parsing normalizes version strings, converts numbers to ints, sets the item kind from
 * level1Category and builds the sub-resource list. Many fields are read only when their key is
 * present, so on a reused object those fields keep their earlier values. zhuTiBean.convertData
 * reads several of these fields to build a theme.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class ZhiShiItemBean
{
    //是否强制加载下来
    public bool forceDownload=false;

    public int id;
    public int categorycode;

    public string categoryName;

    public string title;

    public string subtitle;

    public string version;

    public string introduce;

    public string iconpath;

    public string imagepath;
    //创建日期时间
    public string createdatetime;
    //修改日期时间
    public string modifydatetime;

    public int visitedcount;
    //科学汤图下载量
    public int downloadCount;

    public object orders;

    public bool istuijian;

    public bool isxinpin;

    //状态
    public int status;
    //创建用户id
    public int createuserid;
    //修改用户id
    public int modifyuserid;



    //android资源文件路径
    public string resourcefileAndroid;
    //ios资源文件路径
    public string resourcefileIos;
    //PC端资源文件路径
    public string resourcefilePc;

    //专题标题
    public string themetitle;
    //专题id
    public object themeid;
    //日价
    public int dayPrice;
    //周价
    public int weekPrice;
    //试看题数
    public object questioncount;
    //限免标志
    public object islimitedfree;
    //会员免费标志
    public object ismemberfree;
    //限免时间
    public object limitedfreeDatetime;
    //购买标志
    public object ispurchased;
    //到期时间
    public object enddate;
    //类别大图
    public string categoryImgUri;
    //类别缩略图
    public string categoryImgLineUri;

    public string borrowExpireTime;

    public string deviceId;

    public int partentId;
    //借阅是否已经选过
    public bool clickEnable = true;

    public zhishiType zhishiType = zhishiType.UNKNOW;

    //用来判断APG在我的列表中显示ico 以及APG二维码
    public bool jqqdFlag;

    //子资源列表
    public List<BookResourceItemBean> mSubList;
    //是否是专题
    public bool falgZhuTi;

    /// <summary>
    /// Copies only the listed fields; categoryName, downloadCount, enddate, borrowExpireTime,
    /// deviceId, zhishiType, mSubList and the other unlisted fields keep their current values.
    /// </summary>
    public void copy(ZhiShiItemBean other)
    {
        this.id = other.id;
        this.categorycode = other.categorycode;
        this.title = other.title;
        this.subtitle = other.subtitle;
        this.visitedcount = other.visitedcount;
        this.version = other.version;
        this.introduce = other.introduce;
        this.iconpath = other.iconpath;
        this.imagepath = other.imagepath;
        this.createdatetime = other.createdatetime;
        this.modifydatetime = other.modifydatetime;
        this.orders = other.orders;
        this.istuijian = other.istuijian;
        this.isxinpin = other.isxinpin;
        this.status = other.status;
        this.createuserid = other.createuserid;
        this.modifyuserid = other.modifyuserid;
        this.dayPrice = other.dayPrice;
        this.weekPrice = other.weekPrice;
        this.islimitedfree = other.islimitedfree;
        this.ismemberfree = other.ismemberfree;
        this.limitedfreeDatetime = other.limitedfreeDatetime;
        this.ispurchased = other.ispurchased;
        this.resourcefileIos = other.resourcefileIos;
        this.resourcefileAndroid = other.resourcefileAndroid;
    }

    public void parseJsonObject(JSONObject data)
    {
        // falgZhuTi is only ever set to true here, never reset, so a reused object keeps true from
        // an earlier parse.
        if (data.HasField("flagIsTopic"))
        {
            if (data["flagIsTopic"].b)
            {
                falgZhuTi = true;
            }

        }
        id = (int)data["id"].i;
        categorycode = (int)data["categoryId"].i;
        title = data["mainTitle"].str;
        subtitle = data["subTitle"].str;

        // Only a non-empty string version is taken; otherwise version keeps its current value.
        if (data.HasField("version")&&data["version"].IsString && data["version"].str != null && data["version"].str != "")
        {
            version = data["version"].str;
            // Appends ".0" unless the string already ends with it: "3.1" becomes "3.1.0", "2"
            // becomes "2.0", and "1.0" stays "1.0".
            if (!(version.EndsWith(".0") )) {
                version += ".0";
             } 
        }

        introduce = data["summary"].str;
        iconpath = data["iconImageUrl"].str;
        imagepath = data["detailImageUrl"].str;
        createdatetime = data["createTime"].str;
        modifydatetime = data["updateTime"].str;
        resourcefileAndroid = data["androidResourceUrl"].str;
        resourcefileIos = data["iosResourceUrl"].str;
        // The counts are read only when present, so otherwise they stay 0 on a new object.
        if (data.HasField("clickCount"))
        {
            visitedcount = (int)data["clickCount"].i;

        }

        if (data.HasField("downloadCount"))
        {
            downloadCount = (int)data["downloadCount"].i;
        }


        if (data.HasField("pricingByDay"))
        {
            // Prices arrive as floats and are truncated, so 9.9 becomes 9.
            dayPrice = (int)data["pricingByDay"].f;
        }
        if (data.HasField("pricingByWeek"))
        {
            weekPrice = (int)data["pricingByWeek"].f;
        }

        if (data.HasField("endTime"))
        {
            enddate = data["endTime"].str;
        }

        // islimitedfree is read as a boolean, and ismemberfree is true only when flagMemberFree
        // equals 1; both are stored boxed in object fields.
        islimitedfree = (data["flagLimitFree"].b );//获取限免标志;
        limitedfreeDatetime = data["limitFreeEndTime"].str;//获取限免结束时间;
        ismemberfree = ((data["flagMemberFree"].i == 1 )? true : false );//获取会员免费标志;
        if (data.HasField("purchase"))
        {
            // ispurchased is left unset (null on a new object) when purchase is absent.
            ispurchased = (data["purchase"].b) ;//获取专辑购买标志
        }

        if (data.HasField("borrowExpireTime"))
        {
            borrowExpireTime = data["borrowExpireTime"].str;//到期时间

            // The raw expiry time is replaced by the result of PublicFunction.getLeftTime, so the
            // field holds its output rather than the server value.
            borrowExpireTime = PublicFunction.getLeftTime(borrowExpireTime);

        }


        if (data.HasField("deviceId"))
        {

            // A numeric deviceId is stored as decimal text; any type other than number or string
            // leaves deviceId unchanged.
            if (data["deviceId"].type == JSONObject.Type.NUMBER)
            {
                deviceId = "" + data["deviceId"].i; 
                  
            }else if (data["deviceId"].type == JSONObject.Type.STRING)
            {
                deviceId = data["deviceId"].str; 
            }
       
        }

        if (data.HasField("level1Category"))
        {
            partentId = (int)data["level1Category"].i;

            // Category 1 gives KEPU and 2 gives XUEKE; any other value keeps zhishiType as it was,
            // UNKNOW on a new object.
            if (partentId == 1)
            {
                zhishiType = zhishiType.KEPU;
            }
            else if (partentId == 2)
            {
                zhishiType = zhishiType.XUEKE;

            }

        }



        // mSubList is created only when subProdList is an array; otherwise it stays null on a new
        // object.
        if (data.HasField("subProdList") && data["subProdList"].IsArray)
        {

            List<JSONObject> list = data["subProdList"].list;
            mSubList = new List<BookResourceItemBean>();
            foreach (JSONObject obj in list)
            {
                BookResourceItemBean bean = new BookResourceItemBean();
                bean.name = obj["mainTitle"].str;
                // Sub-item versions are normalized the same way, so "1.2" becomes "1.2.0"; without
                // a usable version, bean.version is left at its default.
                if (obj.HasField("version"))
                {
                    if (obj["version"].IsString && obj["version"].str != null &&
                        obj["version"].str != "")
                    {
                        bean.version  = obj["version"].str;
                        if (!bean.version.EndsWith(".0")) {
                          bean.version=  bean.version+ ".0";
                         } 
                        }
                    }
                bean.resImgurl = obj["detailImageUrl"].str;
                bean.resIosUrl = obj["iosResourceUrl"].str;
                bean.resAndroidUrl = obj["androidResourceUrl"].str;
                mSubList.Add(bean);
            }
        }

    }
}
