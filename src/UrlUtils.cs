/*
 * Holds the server base address and endpoint paths as public static strings, which any code can
 * reassign at runtime. Most entries are relative paths with no scheme, while jihuoUrl,
 * checkJihuoUrl, leftJihuoTimes and wxOrderGet are complete absolute URLs. Putting baseUrl in
 * front of those absolute ones would produce an invalid address.
 */
using UnityEngine;

public class UrlUtils
{
    /// <summary>
    /// The shared prefix for the relative paths below; it ends in a slash because the paths do not
    /// start with one.
    /// </summary>
    public static string baseUrl = "http://shop-test.example/";

    public static string doLogin = "api/account/login.json"; 
    public static string loginOut ="api/account/logout.json";
    public static string doRegist = "api/account/regist.json";
    public static string registSms = "api/account/sendcodeRegist.json"; 
    public static string findpsd1 = "api/account/findpasswordSendcode.json"; 
    public static string findpsd2 = "api/account/findpasswordResetpassword.json";
    public static string getFenleiList = "api/product/getProductcategory.json";
    public static string getProductList = "api/product/getProductList.json";
    public static string getYzmPic = "common/getRandcode.json";
    public static string getTjList ="api/product/getTjList.json";
    public static string getXPList = "api/product/getXpList.json"; 
    public static string getThemeList ="api/product/getThemeList.json";
    public static string getThemefenleiList = "api/product/getThemecategory.json";
    public static string getThemeListById = "api/product/getProductListByThemeid.json";
    public static string getBookList ="api/book/getBooklist.json";
    public static string getBookDetail = "api/book/getBookdetails.json";
    public static string getBookDownloadList = "api/book/getBookproducts.json"; 
    public static string getUserInfo = "api/usercenter/getUserinfo.json";
    public static string getCollection = "api/usercenter/getCollectlist.json";
    public static string addCollection = "api/usercenter/addCollect.json";
    /// <summary>
    /// Unlike most user-center paths, this sits directly under "api/" with no "usercenter" segment.
    /// </summary>
    public static string collectionState = "api/isCollected.json"; 
    public static string cancelCollection ="api/usercenter/cancelCollect.json";
    public static string getHistory = "api/usercenter/getHistory.json";
    public static string createHistory = "api/product/openProduct.json"; 
    public static string feedBack = "api/usercenter/feedback/saveFeedback.json";
    public static string headImageUpload = "api/account/headphotoUpload.json"; 
    public static string getHotSearch = "api/getHotsearchword.json";
    public static string searchAll ="api/searchAll.json";
    public static string nicheng ="api/account/updateAliasname.json"; 
    public static string xingbie ="api/account/updateUsersex.json"; 
    public static string xueli ="api/account/updateEducation.json"; 
    public static string shengri ="api/account/updateBirthday.json"; 
    public static string qiuzhishi = "api/usercenter/userinterest/saveUserinterest.json";
    /// <summary>
    /// These three license URLs carry their own host, so they are used as they are, without
    /// baseUrl.
    /// </summary>
    public static string jihuoUrl = "http://license.example/web/license/activeDeviceV1.json";
    public static string checkJihuoUrl ="http://license.example/web/license/deviceActiveCheck.json";
    public static string leftJihuoTimes = "http://license.example/web/license/licenseactiveCheck.json";
    /// <summary>
    /// 充值购买科学币
    /// </summary>
    public static string orderCoin = "api/purchase/orderCoin.json";

    /// <summary>
    /// 开通会员
    /// </summary>
    public static string orderMember = "api/purchase/orderMember.json";

    /// <summary>
    /// Holds the same path as buyzhishi, so changing one without the other makes them point at
    /// different endpoints.
    /// </summary>
    public static string buyProduct = "api/purchase/rechargeProduct.json";

    /// <summary>
    /// 微信统一下单 接口
    /// </summary>
    public static string wxOrderGet = "https://api.mch.weixin.qq.com/pay/unifiedorder";
    
    /// <summary>
    /// ios支付成功回调
    /// </summary>
    public static string purchaseSuccess = "api/purchase/paySuccess.json";
    /// <summary>
    /// Same value as buyProduct.
    /// </summary>
    public static string buyzhishi = "api/purchase/rechargeProduct.json";
    public static string zhishiBuyed = "api/product/isProductpurchased.json";
    public static string zhishiNeedBuy = "api/product/isProductneedpay.json";
    public static string versionUpdate = "api/getAppversion.json";

    /// <summary>
    /// Relative to baseUrl like the account paths above.
    /// </summary>
    public static string youkedenglu = "api/account/visitorlogin.json";
}
