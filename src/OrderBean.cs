/*
 * Turns an order JSON object into display strings for one of three order kinds: membership,
 * product paid in coins, or coin recharge. Each parse method calls commonParse to read the id,
 * order number and timestamps, sets type, then builds the price text, main name and payment type
 * text for its kind. The price strings wrap their label in a Unity rich-text color tag. Fields a
 * parser does not touch keep the values they had before.
 */
using UnityEngine;

public class OrderBean {

    public string date;
    public string mainName;
    public OrderType type;
    public string price;
    public string productPrice;
    public string productImgUrl;
    public int id;
    public string truePrice;
    public string orderNumber;
    public string payTypeStr;
    //创建时间
    public string createTime;
    //支付时间
    public string payTime;
    //完成时间
    public string completeTime;
   
    public void parseMemberJsonObject(JSONObject json)
    {
        commonParse(json);

        type = OrderType.huiyuan;

        // Stays "0" unless amount is numeric; 12.5 is formatted as "12.50".
        string amount = "0";
        if (json["amount"].type == JSONObject.Type.NUMBER)
        {
            amount = json["amount"].f.ToString("0.00");

        }
        price = "<color=#333333>实付：</color>￥" + amount + "元";
        mainName = json["memberTypeName"].str + "会员";

     
        if (json["orderPayType"].i == 30)//兑换券支付
        {           
            payTypeStr = "兑换券";

        }
        else//现金支付
        {
            // If cashPayType matches none of the three constants, payTypeStr keeps its previous
            // value, which is null on a new object.
            int paytype = (int)json["cashPayType"].i;
            if (paytype == PayWebRequestModel.payType_ios)
            {
                payTypeStr = "苹果支付";
            }
            else if (paytype == PayWebRequestModel.payType_ali)
            {
                payTypeStr = "支付宝支付";
            }
            else if (paytype == PayWebRequestModel.payType_weixin)
            {
                payTypeStr = "微信支付";
            }


        }
        // The cast truncates, so a price of 19.9 shows as "￥19元".
        int priceYuan= (int)json["price"].f; 
        truePrice = "￥" + priceYuan + "元";
        
    }

    public void parseProductJsonObject(JSONObject json)
    {

        type = OrderType.chanpin;
        commonParse(json);
        // For product orders, price is read as coins per week; 30.0 becomes "30币/周", and truePrice
        // later copies this text.
        int weekCoins = (int)json["price"].f;
        productPrice =   weekCoins + "币/周";
       
        // The paid amount is truncated to whole coins.
        int paidCoins= (int)json["amount"].f;
        price = "<color=#333333>实付：</color>" + paidCoins + "科学币";

        JSONObject productObj = json["product"];

        mainName = productObj["mainTitle"].str;

        productImgUrl = productObj["iconImageUrl"].str;
        payTypeStr = "科学币余额";
        truePrice=productPrice;
    }

    public void parseCoinJsonObject(JSONObject json)
    {
        type = OrderType.kexuebi;
        commonParse(json);

        string amount = "0";
        if (json["rechargeAmount"].type== JSONObject.Type.NUMBER)
        {
            amount = json["rechargeAmount"].f.ToString("0.00");
        }
        price = "<color=#333333>实付：</color>￥" + amount + "元";
        mainName = json["coinName"].str;

        //设置支付方式
        if( json["payType"].type == JSONObject.Type.NUMBER ){
               
               int paytype=(int)json["payType"].i;
               if (paytype == PayWebRequestModel.payType_ios)
               {
            			payTypeStr = "苹果支付";

               }
               else if (paytype == PayWebRequestModel.payType_ali)
               {
            			
                        payTypeStr = "支付宝支付";
               }else if(paytype==PayWebRequestModel.payType_weixin){
               
                        payTypeStr = "微信支付";
               }
               }
    }


    private void commonParse(JSONObject json) {

        id = (int)json["id"].i;
        // date and createTime both come from createTime, and completeTime comes from updateTime.
        date = json["createTime"].str;
        this.orderNumber = json["orderNumber"].str;
        this.createTime = json["createTime"].str;

        this.completeTime = json["updateTime"].str;

        // When payTime is absent, the payment time falls back to the creation time.
        if (json.HasField("payTime"))
        {
            this.payTime = json["payTime"].str;

        }
        else
        {
            this.payTime=this.createTime;
        }

      

    }

    public  OrderBean(){}

}
