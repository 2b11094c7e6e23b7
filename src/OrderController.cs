/*
 * Shows the user's orders in a LoopListView2 with three tabs: index 0 for coin top-ups, 1 for
 * membership and 2 for product orders. initData resets the lists and starts three queries. Only
 * the coin reply refreshes the view; the other two just store their lists for changeTab. Clicking
 * an item fills OrderDetailPage.
 */
using System.Collections.Generic;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

public class OrderController : MonoBehaviour
{

    public Sprite kepuSprite;
    public Sprite wuliSprite;
    public Sprite goumaiSprite;
    public Sprite chongzhiSprite;

    public LoopListView2 mLisetVeiw;

    private List<OrderBean> mdatas = new List<OrderBean>();
    private List<OrderBean> mMemberdatas = new List<OrderBean>();
    private List<OrderBean> mProductdatas = new List<OrderBean>();
    private List<OrderBean> mCoindatas = new List<OrderBean>();

    /// <summary>
    /// Tab index of the list in mdatas; initData resets it to 0 to match firstTab.
    /// </summary>
    private int curIndex = 0;

    public Toggle firstTab;

    public OrderDetailPage detailPage;


    // Use this for initialization
    void Start()
    {
        // The list starts with the current count of mdatas, normally zero; refreshList sets the
        // count later.
        initListView();
    }

    public void initData()
    {

        mdatas = new List<OrderBean>();
        mMemberdatas = new List<OrderBean>();
        mProductdatas = new List<OrderBean>();
        mCoindatas = new List<OrderBean>();
        curIndex = 0;
        firstTab.isOn = true;

        //获取会员订单
        PayWebRequestModel.queryMemberOrder(1000, 1,(bool success, object result, string reson) =>
        {
            if (success)
            {
                mMemberdatas = (List<OrderBean>)result;
            }
        });


        //获取产品订单
        PayWebRequestModel.queryProductOrder(1000, 1, (bool success, object result, string reson) =>
        {
            if (success)
            {
                mProductdatas = (List<OrderBean>)result;
            }
        });

        //获取科学币订单
        PayWebRequestModel.queryKXcoinOrder(1000, 1,(bool success, object result, string reson) =>
        {
            if (success)
            {
                mCoindatas = (List<OrderBean>)result;
                // Tab 0 is the default, so the coin reply becomes the shown list. If that query
                // fails, the list stays empty until the tab changes.
                mdatas = mCoindatas;
                refreshList();
            }
        });

    }

    public void changeTab(int index)
    {
        // Choosing the tab already shown does nothing. An index outside 0–2 keeps the current list
        // but still refreshes it.
        if(index == curIndex)
        {
            return;
        }
        curIndex = index;
        PublicFunction.Log("changeTab:"+index);
        if (index == 0)
        {
            mdatas = mCoindatas;
        }
        else if (index == 1)
        {
            mdatas = mMemberdatas;
        }
        else if (index == 2)
        {
            mdatas = mProductdatas;
        }
        refreshList();
    }



    private void initListView()
    {
        mLisetVeiw.InitListView(mdatas.Count, onGetItemByIndex);
    }

    private void refreshList()
    {
        mLisetVeiw.SetListItemCount(mdatas.Count);
        mLisetVeiw.RefreshAllShownItem();
    }

    private LoopListViewItem2 onGetItemByIndex(LoopListView2 listView, int index)
    {
        // Bounds and null checks return null for positions without data; otherwise an item from
        // prefab item0 is reused or created.
        if (index < 0 || index >= mdatas.Count)
        {
            return null;
        }
        OrderBean itemData = mdatas[index];
        if (itemData == null)
        {
            return null;
        }

        // create a new item, item prefab must has unique name under Viewport
        LoopListViewItem2 item = mLisetVeiw.NewListViewItem("item0");
        OrderListViewItem itemScript = item.GetComponent<OrderListViewItem>();

        //first initial
        if (item.IsInitHandlerCalled == false)
        {
            // Init and the click handler run once per pooled item, because IsInitHandlerCalled
            // stays true when the list reuses it.
            item.IsInitHandlerCalled = true;
            itemScript.init();
            itemScript.setClickHandler(itemClicked);
        }

        // Coin orders get the recharge icon and text, all others the purchase ones. Membership
        // orders also choose their icon by whether mainName contains a fixed substring.
        if (itemData.type == OrderType.kexuebi)
        {
            itemScript.BuyImage.sprite = chongzhiSprite;
            itemScript.BuyText.text = "充值成功";
        }
        else
        {
            itemScript.BuyImage.sprite = goumaiSprite;
            itemScript.BuyText.text = "购买成功";
            if (itemData.type == OrderType.huiyuan)
            {
                if (itemData.mainName.Contains("科普知识"))
                {
                    itemScript.memberImage.sprite = kepuSprite;
                } else
                {
                    itemScript.memberImage.sprite = wuliSprite;
                }
            }
        }
        itemScript.setItemData(itemData);

        return item;
    }

    public void itemClicked(OrderBean bean)
    {
        detailPage.initData(bean);
    }
}
