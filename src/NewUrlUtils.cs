/*
 * Holds relative paths grouped by feature (account, user centre, products, device borrowing,
 * books, purchases), plus the base and one absolute address. Nothing here sends a request or joins
 * strings. Every field is a public static, non-readonly string, so any code can repoint baseUrl or
 * an endpoint at runtime, and all later reads see the new value.
 */
using UnityEngine;

/// <summary>
/// Endpoint table of the current web API, used by NewWebRequestModel and the models built on it.
/// Each path is appended to baseUrl; members that share a name with UrlUtils are the same jobs in
/// the older API. Paths ending in "/" take an id after them.
/// </summary>
public class NewUrlUtils
{
    /// <summary>
    /// Ends with a slash and no path starts with one, so plain concatenation gives a well-formed
    /// address.
    /// </summary>
    public static string baseUrl = "https://api.example/app/";

    public static bool isDebug = false;

    //账号
    public static string doLogin = "account/login";
    public static string smsLogin = "account/smsLogin";
    public static string youkedenglu = "account/visitorLogin";
    public static string doLoginOut = "account/logout";
    public static string doRegist = "account/regist";
    public static string findpsd2 = "account/findPassword";
    public static string resetpsd = "account/password";
    public static string sendSms = "sms/send";
    public static string SmsCheck = "sms/check";
    public static string getYzmPic = "common/randCode";
    public static string checkYzmPic = "common/checkRandCode";
    /// <summary>
    /// A bare segment with no group prefix, so it sits directly under baseUrl.
    /// </summary>
    public static string versionUpdate = "appVersion";
    public static string checkPhoneHasBind = "account/phoneBindState";
    public static string checkThirdAccountHasBindPhone = "account/thirdBindState";
    public static string thirdLogin = "account/thirdLogin";
    public static string bindThird = "account/bindThird";
    public static string unbindThird = "account/unbindThird";
    public static string updatePhone = "account/updatePhone";

    //用户中心
    public static string getUserInfo = "usercenter/userInfo";
    /// <summary>
    /// Same resource as getUserInfo but with an id appended, e.g. baseUrl + submitUserInfo + 7 ends
    /// in usercenter/userInfo/7.
    /// </summary>
    public static string submitUserInfo = "usercenter/userInfo/";
    public static string qiuzhishi = "usercenter/userinterest";
    public static string deleteqiuzhishi = "usercenter/userinterest/";
    public static string qiuzhishiBack = "usercenter/userinterest/feedback";
    public static string addColletion = "usercenter/collect";
    public static string collectionState = "usercenter/collect/state";
    public static string getCollection = "usercenter/collectList";
    public static string createHistory = "usercenter/history/create";
    public static string getHistory = "usercenter/history";
    public static string feedback = "usercenter/feedback";

    //产品
    public static string getFenleiList = "product/category";
    public static string getProductList = "product/list";
    public static string getHotSearch = "product/hotSearch";
    public static string searchAll = "product/search";
    public static string scanProductList = "product/scanList";
    public static string droductVersionCheck = "product/versionCheck";
    public static string imageRecognition = "product/imageRecognition";
    public static string getFuture = "product/future";
    public static string zhishiNeedBuy = "product/needPay";
    /// <summary>
    /// Takes an id after the slash: productCounter + 42 gives product/counter/42, and baseUrl goes
    /// in front.
    /// </summary>
    public static string productCounter = "product/counter/";
    public static string imagetCounter = "product/imageCounter/";
    public static string exam = "product/exam/";
    /// <summary>
    /// Unlike exam it has no trailing slash, so nothing is appended.
    /// </summary>
    public static string examcommit = "product/exam/commit";

    //设备借阅
    public static string scanQRCode = "device/borrow";
    /// <summary>
    /// {0} is the device id, {1} the product id.
    /// </summary>
    public static string scanProductReturn = "device/{0}/return/{1}";

    //图书
    public static string bookList = "book/list";
    public static string bookquery = "book/detail/";
    public static string bookActive = "book/active";
    public static string checkBookActive = "book/activeCheck";
    public static string codequery = "book/codeQuery";
    public static string tushuBResourceGet = "book/resource";

    //购买
    public static string orderCoin = "purchase/orderCoin";
    public static string huiyuanPurchase = "purchase/orderMember";
    public static string huiyuanType = "purchase/memberTypes";
    public static string buyzhishi = "purchase/buyProduct";
    public static string orderList = "purchase/coinList";
    public static string purchaseSuccess = "purchase/paySuccess";
    public static string huiyuanPurchaseByCode = "purchase/memberByCode";
    public static string huiyuanPurchaseByQuanCode = "purchase/memberByCoupon";
    public static string xianjinquanDetails = "purchase/couponDetails";
    public static string memberOrder = "purchase/memberOrders";
    public static string productOrder = "purchase/productOrders";
    public static string KXcoinOrder = "purchase/coinOrders";

    /// <summary>
    /// 微信支付结果通知地址
    /// </summary>
    public static string wx_notify_url = "https://api.example/app/purchase/wxNotify";
}
