/*
 * Shows one order row: the shared date and price text, plus one of three panels chosen by the
 * order type. Clicks go to the handler with the row's current OrderBean, which is read at click
 * time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OrderListViewItem : MonoBehaviour
{
    //会员
    public GameObject memberTypeObj;

    //这是课程
    public GameObject productTypeObj;

    //课学币
    public GameObject coinTypeObj;

    //充值类型
    public Image BuyImage;
    public Text BuyText;
    public Text dateText;
    public Text priceText;

    //会员类型
    public Image memberImage;
    public Text memberText;

    //课学币类型
    public Text coinNameText;

    //课程类型
    public Text productNameText;
    public Text productPriceText;
    public Image productImage;

    public Button clickBtn;
    private Action<OrderBean> mClickHandler;
    private OrderBean curdata;

    public void init()
    {
        // Adds a listener on each call, so init must run once per row, or one click reports the
        // order several times.
        clickBtn.onClick.AddListener(click);
    }

    void click()
    {
        // With no handler set the click does nothing; before setItemData it passes null.
        mClickHandler?.Invoke(curdata);
    }



    public void setClickHandler(Action<OrderBean> clickHandler)
    {
        mClickHandler = clickHandler;
    }
    
    public void setItemData(OrderBean bean)
    {
        curdata = bean;
        dateText.text = bean.date;
        priceText.text = bean.price;

        // Each known type leaves exactly one panel active; any other type leaves the panels as
        // they were.
        if (bean.type == OrderType.chanpin)
        {
            productPriceText.text = bean.productPrice;
            productNameText.text = bean.mainName;
            SpriteCacheUtils.getSpriteCache().load(bean.productImgUrl, productImage, null);

            memberTypeObj.SetActive(false);
            productTypeObj.SetActive(true);
            coinTypeObj.SetActive(false);
        }
        
        else if (bean.type == OrderType.huiyuan)
        {
            memberText.text = bean.mainName;
            memberTypeObj.SetActive(true);
            productTypeObj.SetActive(false);
            coinTypeObj.SetActive(false);
        }
        
        else if (bean.type == OrderType.kexuebi)
        {

            coinNameText.text = bean.mainName;
            memberTypeObj.SetActive(false);
            productTypeObj.SetActive(false);
            coinTypeObj.SetActive(true);
        }
    }
}
