/*
 * Drives the app's main page: it switches between several sub-pages and, for the recommended page,
 * fills a LoopListView2 whose row 0 is a pull-down refresh tip and whose other rows each hold four
 * knowledge items. Loading runs in two steps: TuiJianXinPinDataSource loads the recommended and
 * new items, then a category-list request lets NewCategaryDataSource merge everything and return
 * the item index where each category starts, and those indices drive both the tabs and the
 * scrolling. The static isComplete flag, GridScrollerViewVerticalValue and the data sources'
 * static lists let getData restore the page without fetching again. Drag callbacks and Update run
 * the refresh tip through None, WaitRelease, WaitLoad, Loaded and back to None, while item
 * creation during scrolling updates the highlighted tab.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using QRCode;
using SuperScrollView;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public class MainPageController : MonoBehaviour
{
	public static MemBerInfo memBerInfo;
	/// <summary>
	/// Seconds left to show the "Loaded" tip. OnDataSourceRefreshFinished sets it to 0.7 and Update
	/// counts it down.
	/// </summary>
	private float mDataLoadedTipShowLeftTime;
	/// <summary>
	/// Static, so it outlives this component. Once it is true, Start collapses the refresh tip and
	/// getData restores from static data instead of fetching.
	/// </summary>
	public static bool isComplete = false;

	/// <summary>
	/// Number of leading list rows before the item rows (the refresh tip). It is added to every row
	/// count and subtracted from row indices.
	/// </summary>
	private int extraGroup = 1;
	private float mLoadingTipItemHeight = 120f;
	/// <summary>
	/// Starts as WaitLoad so that the first data arrival finishes through
	/// OnDataSourceRefreshFinished.
	/// </summary>
	private LoadingTipStatus mLoadingTipStatus = LoadingTipStatus.WaitLoad;
	/// <summary>
	/// Positions 0 to 2 are the fixed tabs (recommended, new, topic) and category tabs follow from
	/// 3. A tab's index is its position in this list.
	/// </summary>
	private List<GameObject> categoryTabs = new List<GameObject>();
	private List<ZhiShiItemBean> mGridViewDatas = new List<ZhiShiItemBean>();

	/// <summary>
	/// Entry i is the index in mGridViewDatas where the category of tab i+3 begins.
	/// </summary>
	private List<int> categoryTabIndexList = new List<int>();

	/// <summary>
	/// Static index of the last selected or scroll-highlighted tab; getData reselects it when
	/// restoring.
	/// </summary>
	public static int GridScrollerViewVerticalValue = 0;

	/// <summary>
	/// Tab highlighted when the grid is scrolled to the top: 0, 1 or 3, depending on which leading
	/// sections are empty.
	/// </summary>
	private int initFirstTabIndex = 0;

	public GameObject ArPage, BookPage, xuekePage, jigouPage, zhutiPage, shuxuePage;
	public GameObject CategroyPre;
	public Transform CategoryListParent, ZhiShiCardParent;
	public RectTransform contentRect, tabRect;

	private GridLayoutGroup contentLayoutGroup;
	public GameObject LunBoTuObj, ZhiShiCard, zhutiCard, ProgressBar;
	public GameObject tuijianTab, xinpinTab, zhutiTab, mainCanvas, searchCanvas;
	private int mCurSelectTab = 0;
	private ZhuTiDataSource zhutidata;
	public ShuxueDateSource shuxuedata;
	private BookDataSource bookData;
	private NewCategaryDataSource categoryData;
	private TuiJianXinPinDataSource tjxpData;
	private MainPageTabProvider tabData;
	public JiGouPullDownRefreshListViewDataSource jigouData;

	public LoopListView2 mLoopListView;
	private int mItemTotalCount = 0;
	/// <summary>
	/// Items per grid row; all row and index arithmetic divides by this.
	/// </summary>
	private const int mItemCountPerRow = 4;
	public ScrollRect mGridViewRect;

	/// <summary>
	/// Index in mGridViewDatas where the new items begin; tab 1 scrolls here.
	/// </summary>
	private int mXinPinIndex = 0;

	private bool isDraging;
	/// <summary>
	/// Tolerance on the normalized vertical position for treating the grid as at its top or bottom.
	/// </summary>
	private float scrollFixedValue = 0.001f;
	public RectTransform touxiangrRT;

	public GameObject successLoginDig;
	public RectTransform successLoginDigRT;
	public GameObject noNetPage;

	bool isLiuhai;
	public Button mengbanbtn;
	public GameObject jifouMengBanTip;
	public GameObject jigouTab;
	/// <summary>
	/// Makes initKepuData fetch only on its first call.
	/// </summary>
	bool kepuinit = false;
	private bool isInSearchPage;
    private void Start()
    {
		if (NewUrlUtils.isDebug && NewUrlUtils.baseUrl == "http://203.0.113.10:8081/")
		{
			PublicFunction.Toast("当前连接的是开发服务器 开发服务器  开发服务器 开发服务器  开发服务器");
		}
		if (NewUrlUtils.isDebug && NewUrlUtils.baseUrl == "https://api.example/app/")
		{
			PublicFunction.Toast("当前连接的是生产服务器 生产服务器  生产服务器 生产服务器  生产服务器");
		}
		// The overlay button shows and selects the institution tab, saves in PlayerPrefs that the
		// tip was seen, hides the tip and reloads institution data.
		mengbanbtn.onClick.AddListener(() =>
		{
			jigouTab.SetActive(true);
			jigouTab.GetComponent<Toggle>().isOn = true;
			PlayerPrefs.SetInt(AppSetting.jigouTipShowKey, 1);
			jifouMengBanTip.SetActive(false);
			jigouData.initData(false);
		});

		refreshJiGouData();
		if(PublicFunction.isLogined()&&LoginScript.showLoginDig)
		{
			successLoginDigAnition();
		}
		else
		{
			successLoginDig.SetActive(false);
		}
		isLiuhai = PublicFunction.isIOsLiuHaiPhone();

        zhutidata = GetComponent<ZhuTiDataSource>();
		bookData = GetComponent<BookDataSource>();
		categoryData = GetComponent<NewCategaryDataSource>();
		tjxpData = GetComponent<TuiJianXinPinDataSource>();
		tabData = GetComponent<MainPageTabProvider>();
		contentLayoutGroup = ZhiShiCardParent.GetComponent<GridLayoutGroup>();
		changeContentLayout(ContentLayoutType.tuijian);
		// Data already loaded in this process, so the tip row starts collapsed instead of showing
		// "refreshing".
		if (isComplete)
		{
			mLoadingTipStatus = LoadingTipStatus.None;
		}
		// The cached list fills the grid at once; initListView sizes the list from it before any
		// network data arrives.
		mGridViewDatas = FirstPageCacheDataProvider.getcacheList(FirstPageCacheDataProvider.kp);
		initListView();

		// These callbacks drive pull-to-refresh and decide whether scrolling may change the
		// highlighted tab.
		mLoopListView.mOnBeginDragAction = OnBeginDrag;
		mLoopListView.mOnDragingAction = OnDraging;
		mLoopListView.mOnEndDragAction = OnEndDrag;
		GetComponent<DownPullRefreshDataSource>().initData();
	}
    void initKepuData()
    {
		if (!kepuinit)
		{
			getData();
		}
		kepuinit = true;
	}
	public void refreshJiGouData()
    {
		jigouData.initData(false);
	}
	public void successLoginDigAnition()
	{
		successLoginDig.SetActive(true);
		successLoginDigRT.DOAnchorPosY(131, 0.5f);
	}
	/// <summary>
	/// Brings the chosen page to the front by making it the last sibling, which Unity draws on top,
	/// then initializes that page's data. Value 3 without a login loads the login scene additively
	/// and skips loading. Values outside 0 to 4 do nothing.
	/// </summary>
	public void changeTopTab(int isSelectLeft)
	{
		if (isSelectLeft==0)
		{
			//改为初中化页面
			xuekePage.transform.SetAsLastSibling();
			GetComponent<DownPullRefreshDataSource>().initData();
			return;
		}
		if(isSelectLeft==1)
		{
			ArPage.transform.SetAsLastSibling();
			initKepuData();
		}
		if (isSelectLeft == 2)
		{
			BookPage.transform.SetAsLastSibling();
			bookData.initData();
		}
		if(isSelectLeft==3)
		{
			jigouPage.transform.SetAsLastSibling();
			if(!PublicFunction.isLogined())
			{
				Application.LoadLevelAdditiveAsync("LoginScene");
				LoginScript.nextSceneName = null;
				PublicFunction.Toast("请先登录,才能查看机构借阅！");
				return;
			}
			jigouData.initData(true);
		}
		if(isSelectLeft==4)
		{
			shuxuePage.transform.SetAsLastSibling();
			shuxuedata.initData();
		}
	}
    public void toSearchView(bool to)
    {
		isInSearchPage = to;
		mainCanvas.SetActive(!to);
		searchCanvas.SetActive(to);
		if(to)
        {
			PublicFunction.SceneInAni(searchCanvas.GetComponent<RectTransform>());
		}
	}
	/// <summary>
	/// Entering an item view hides both canvases. Leaving it restores the search canvas or the main
	/// canvas, according to isInSearchPage.
	/// </summary>
	public void toResourseItemView(bool to)
	{
		if (to)
		{
			mainCanvas.SetActive(false);
			searchCanvas.SetActive(false);
			return;
		}
		if (isInSearchPage)
		{
			searchCanvas.SetActive(true);
			return;
		}
		mainCanvas.SetActive(true);
	}
	/// <summary>
	/// Fetches fresh data, or if isComplete is set rebuilds the tabs and grid from the static lists
	/// and reselects the stored tab.
	/// </summary>
	private void getData()
	{
		if (!isComplete)
		{
			tjxpData.getData(HandlegetDataFinishListener);
		}
		else
		{
			Debug.Log("恢复数据");
			mXinPinIndex = TuiJianXinPinDataSource.mXinPinIndex;
			mGridViewDatas = NewCategaryDataSource.totalDatas;
			categoryTabIndexList = NewCategaryDataSource.mIndexList;
			hideProgressBar();
			initCategoryTab(NewCategaryDataSource.mData);
			changeTab(GridScrollerViewVerticalValue);
		}
	}
	void changeTabInvoke()
	{
		mLoopListView.RefreshAllShownItem();
	}
	private void HandlegetDataFinishListener(List<ZhiShiItemBean> data, int xinPinIndex)
	{
		mXinPinIndex = xinPinIndex;
		// The data argument is not used here; OnRequestCategoryBack later reads the items through
		// tjxpData.getList(). A failed request passes an empty list with success false.
		ZhiShiWebRequestModel.getMainPageCategoryList(1, 100, 1, (bool success, object result, string reson) =>
		 {
			 List<CategoryBean> data_1 = new List<CategoryBean>();

			 if (success)
			 {
				 data_1 = (List<CategoryBean>)result;
			 }
			 OnRequestCategoryBack(success, data_1, reson);
		 });
	}
	private void OnRequestCategoryBack(bool success, List<CategoryBean> data, string reason)
	{
		if (success)
		{
			// An empty category list only shows a toast, so the progress bar and the WaitLoad tip
			// remain as they are.
			if (data == null||data.Count==0)
			{
				Debug.Log("分类列表数据为空");
				PublicFunction.Toast("分类列表数据为空");
				return;
			}
			// The merge finishes asynchronously in categoryHandlegetDataFinishListener1, while the
			// tabs are built right away from the category list.
			categoryData.getData
			(
				 data, tjxpData.getList(), new NewCategaryDataSource.getDataFinishListener(categoryHandlegetDataFinishListener1)
			);
			initCategoryTab( data);
		}
		else
		{
			// On failure the refresh tip is finished, the progress bar hides after one second and
			// the no-network page fades from transparent to opaque over half a second.
			OnDataSourceRefreshFinished();
			Debug.Log(reason);
			Invoke("hideProgressBar", 1.0f);
			noNetPage.SetActive(true);
			noNetPage.GetComponent<Image>().DOFade(0, 0).OnComplete(() =>
			{
				noNetPage.SetActive(true);
				noNetPage.GetComponent<Image>().DOFade(1f, 0.5f).OnComplete(() =>
				{
					noNetPage.SetActive(true);
				});
			});

		}
	}
	public void refreshNet()
    {
		refreshAll();
		noNetPage.SetActive(false);
    }
	private void initCategoryTab(List<CategoryBean> data)
	{
		// Destroys the category tabs from an earlier build (positions above 2) and keeps the three
		// fixed tabs, which the next lines put back at positions 0 to 2.
		for(int i = 0; i < categoryTabs.Count; i++)
		{
			if (i > 2)
			{
				categoryTabs[i].transform.parent = null;
				Destroy(categoryTabs[i]);
			}
		}
		categoryTabs.Clear();
		categoryTabs.Add(tuijianTab);
		categoryTabs.Add(xinpinTab);
		categoryTabs.Add(zhutiTab);

		for (int i = 0; i < data.Count; i++)
		{
			// Each category gets a tab with index i+3, the same as its position in categoryTabs.
			// Known category names get their own color; from tabData's sprites the first two go to
			// setIconSprite and the third to setTipImg.
			GameObject tabObj = Instantiate(CategroyPre);
			tabObj.transform.parent = CategoryListParent;
			tabObj.transform.localScale = new Vector3(1, 1, 1);
			ResoureTab tab = tabObj.GetComponent<ResoureTab>();
			CategoryBean categoryBean = data[i];
			if (categoryBean.categoryname == "爱心专区")
			{
				Color color;
				ColorUtility.TryParseHtmlString("#ff1a1a", out color);
				tab.setActiveColor(color);
				tab.setIconSprite(tabData.zhuanquSprites[0], tabData.zhuanquSprites[1]);
				tab.tipImg = null;
			}
			if (categoryBean.categoryname == "航空航天")
			{
				Color color;
				ColorUtility.TryParseHtmlString("#66c1ff", out color);
				tab.setActiveColor(color);
				tab.setIconSprite(tabData.getHKHTsprites()[0], tabData.getHKHTsprites()[1]);
				tab.setTipImg(tabData.getHKHTsprites()[2]);
			}
			if (categoryBean.categoryname == "远古生物")
			{
				Color color;
				ColorUtility.TryParseHtmlString("#5ce65d", out color);
				tab.setActiveColor(color);
				tab.setIconSprite(tabData.getYGGSsprites()[0], tabData.getYGGSsprites()[1]);
				tab.setTipImg(tabData.getYGGSsprites()[2]);
			}
			if (categoryBean.categoryname == "学科知识")
			{
				Color color;
				ColorUtility.TryParseHtmlString("#32d0eb", out color);
				tab.setActiveColor(color);
				tab.setIconSprite(tabData.getXKZSsprites()[0], tabData.getXKZSsprites()[1]);
				tab.setTipImg(tabData.getXKZSsprites()[2]);
			}
			if (categoryBean.categoryname == "古代智慧")
			{
				Color color;
				ColorUtility.TryParseHtmlString("#ffaa23", out color);
				tab.setActiveColor(color);
				tab.setIconSprite(tabData.getGDZHsprites()[0], tabData.getGDZHsprites()[1]);
				tab.setTipImg(tabData.getGDZHsprites()[2]);
			}
			if (categoryBean.categoryname == "自然生命")
			{
				Color color;
				ColorUtility.TryParseHtmlString("#82b60a", out color);
				tab.setActiveColor(color);
				tab.setIconSprite(tabData.getZRSMsprites()[0], tabData.getZRSMsprites()[1]);
				tab.setTipImg(tabData.getZRSMsprites()[2]);
			}
			if (categoryBean.categoryname == "机械运转")
			{
				Color color;
				ColorUtility.TryParseHtmlString("#5579ff", out color);
				tab.setActiveColor(color);
				tab.setIconSprite(tabData.getJXYZsprites()[0], tabData.getJXYZsprites()[1]);
				tab.setTipImg(tabData.getJXYZsprites()[2]);
			}
			if (categoryBean.categoryname == "科学人文")
			{
				Color color;
				ColorUtility.TryParseHtmlString("#cf85ee", out color);
				tab.setActiveColor(color);
				tab.setIconSprite(tabData.getKXRWsprites()[0], tabData.getKXRWsprites()[1]);
				tab.setTipImg(tabData.getKXRWsprites()[2]);
			}
			tab.initTab(categoryBean.categoryname, false,categoryBean.categorycode, i+3);
			// tab is declared inside the loop, so each listener captures its own tab and switches
			// to that tab's index.
			tab.btn.onClick.AddListener(()=>
			{
				changeTab(tab.getTabIndex());
			});
			categoryTabs.Add(tabObj);
		}
		foreach (GameObject tab in categoryTabs)
		{
			if (isLiuhai)
			{
				RectTransform tabRect = tab.GetComponent<RectTransform>();
				tabRect.sizeDelta = new Vector2(this.tabRect.sizeDelta.x, tabRect.sizeDelta.y);
			}
		}
		// mXinPinIndex 0 means there are no recommended items, and mXinPinIndex equal to the list
		// count means there are no new items. If both hold, the first category (3) becomes the
		// first tab. Example: count 10 and index 0 hide the recommended tab and start at 1.
		// Passing true forces the highlight without a drag.
		if (TuiJianXinPinDataSource.mXinPinIndex == 0&& TuiJianXinPinDataSource.mXinPinIndex == TuiJianXinPinDataSource.tuijianAndxinpinDatas.Count)
        {
			xinpinTab.SetActive(false);
			tuijianTab.SetActive(false);
			changeTabStateInScroll(3,true);
			initFirstTabIndex = 3;
		}
		else if (TuiJianXinPinDataSource.mXinPinIndex == 0)
		{
			tuijianTab.SetActive(false);
			changeTabStateInScroll(1, true);
			initFirstTabIndex = 1;
		}
		else if(TuiJianXinPinDataSource.mXinPinIndex == TuiJianXinPinDataSource.tuijianAndxinpinDatas.Count)
        {
			xinpinTab.SetActive(false);
			initFirstTabIndex = 0;
		}
        else
        {
			initFirstTabIndex = 0;
			xinpinTab.SetActive(true);
			tuijianTab.SetActive(true);
		}
	}
	private void categoryHandlegetDataFinishListener1(List<ZhiShiItemBean> data, List<int> indexList)
	{
		// Stores the merged items and the start index of each category. A pending refresh
		// (WaitLoad) finishes through OnDataSourceRefreshFinished; otherwise the list is resized
		// directly.
		mGridViewDatas = data;
		categoryTabIndexList = indexList;
		foreach(int i in categoryTabIndexList)
		{
		}
		Invoke("hideProgressBar", 1.0f);
		if (mLoadingTipStatus == LoadingTipStatus.WaitLoad)
		{
			Debug.Log("刷新完成");
			OnDataSourceRefreshFinished();
		}
        else
        {
			Debug.Log("初始化完成");
			notifyDataHasChanged();
		}
		isComplete = true;
	}
	void hideProgressBar()
	{
		ProgressBar.SetActive(false);
	}
	/// <summary>
	/// Maps a tab to a start item: 0 to item 0, 1 to mXinPinIndex, 3 and up to
	/// categoryTabIndexList[index-3]. Tab 2 loads topic data without scrolling. lastIndex is set to
	/// the target so that the next calculateFirstIndex compares against it.
	/// </summary>
	public void changeTab(int index)
	{

		GridScrollerViewVerticalValue = index;
        if (index == 0)
        {
			changeContentLayout(ContentLayoutType.tuijian);
			moveToIndex(0, index);
			lastIndex = 0;
		}
		else if (index == 1)
		{
			changeContentLayout(ContentLayoutType.common);
			moveToIndex(mXinPinIndex, index);
			lastIndex = mXinPinIndex;

		}
		else if (index == 2)
        {
			zhutidata.initData();
		}
        else
		{
			//category
			changeContentLayout(ContentLayoutType.common);
			moveToIndex(categoryTabIndexList[index - 3], index);
			lastIndex = categoryTabIndexList[index - 3];
		}
		for (int i = 0; i < categoryTabs.Count; i++)
		{
			ResoureTab tabScript = categoryTabs[i].GetComponent<ResoureTab>();
			if (i == index)
			{
				tabScript.onstate(true);
			}
			else
			{
				tabScript.offState();
			}
		}
		// Set after moveToIndex, which compares against the previous tab and does not scroll when
		// the same tab is chosen again.
		mCurSelectTab = index;
	}
	public void doResourseItemClickAction(ZhiShiItemBean it)
    {
		PublicFunction.toLoadItemScene(it, true, "");
	}
	public void userCenterClick()
	{
		PublicFunction.LoadSceneWithCheckLogined("UserSettingScene");
	}
	void changeContentLayout(ContentLayoutType type)
	{
	}
	private void initListView()
	{


		mItemTotalCount = mGridViewDatas.Count;

		// Rows are the item count divided by four, rounded up, plus the tip row. Example: 10 items
		// give 3 rows plus 1, so 4.
		int groupCount = mItemTotalCount / mItemCountPerRow;
		if (mItemTotalCount % mItemCountPerRow > 0)
		{
			++groupCount;
		}
        mLoopListView.InitListView(groupCount+ extraGroup, OnGetItemByIndex);
    }
	//加载数据
	LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int rowIndex)
    {
        // Row 0 is always the refresh tip. Later rows drop extraGroup to get the item row, so row
        // 3 becomes item row 2 with items 8 to 11.
        if (rowIndex < 0 || rowIndex > mGridViewDatas.Count)
        {
            return null;
        }
        LoopListViewItem2 item = null;
        if (rowIndex == 0)
        {
            item = listView.NewListViewItem("ItemPrefab0");
            UpdateLoadingTip(item);
            return item;
        }
        rowIndex -= extraGroup;
		//这里需要计算当前第一个Item是属于那一类的 动态更改CategoryTab
		calculateFirstIndex(rowIndex);
		LoopListViewItem2 item1 = listView.NewListViewItem("RowPrefab");
		ListViewInit ListViewInit = item1.GetComponent<ListViewInit>();
        // Pooled items are reused, so Init runs only the first time an item is created.
        if (item1.IsInitHandlerCalled == false)
        {
			item1.IsInitHandlerCalled = true;
			ListViewInit.Init();
        }

		for (int i = 0; i < mItemCountPerRow; i++)
		{
			int dataIndex = rowIndex * mItemCountPerRow + i;
			// Slots past the last item in the final row are hidden.
			if (dataIndex >= mItemTotalCount)
			{
				ListViewInit.mItemList[i].gameObject.SetActive(false);
				continue;
			}

			ZhiShiItemBean itemData = mGridViewDatas[dataIndex];
			ZhiShiItemBean preItemData = null;
			if (dataIndex > 0)
			{
				preItemData = mGridViewDatas[dataIndex - 1];
			}
			if (itemData != null)
			{
				ListViewInit.mItemList[i].gameObject.SetActive(true);
				ListViewInit.mItemList[i].data = itemData;
				int visitCount = 0;
				visitCount = itemData.visitedcount;
				ListViewInit.mItemList[i].initResourceCard(itemData.id, visitCount, itemData.title, itemData.subtitle, false, false, itemData.iconpath);
				// The first item of a category, or the first item overall, shows categoryImg.
				// Following items with the same categorycode show categoryLine instead.
				if (preItemData != null)
				{
					if (itemData.categorycode == preItemData.categorycode)
					{
						ListViewInit.mItemList[i].categoryImg.enabled = false;
						ListViewInit.mItemList[i].categoryLine.enabled = true;
					}
					else
					{
						ListViewInit.mItemList[i].categoryImg.enabled = true;
						ListViewInit.mItemList[i].categoryLine.enabled = false;
					}
				}
				else
				{
					ListViewInit.mItemList[i].categoryImg.enabled = true;
					ListViewInit.mItemList[i].categoryLine.enabled = false;
				}
			}
			else
			{
				ListViewInit.mItemList[i].gameObject.SetActive(false);
			}
		}

		return item1;
	}
	void moveToIndex(int itemIndex,int tabIndex)
    {
		
		// Reselecting the current tab leaves the scroll position unchanged.
		if(mCurSelectTab==tabIndex)
        {
			
			return;
		}
		if (itemIndex < 0)
		{
			itemIndex = 0;
		}
		// Adding one, dividing with round-up and subtracting one gives the row holding the item.
		// Example: item 5 becomes 6, which rounds up to 2, minus 1 gives row 1. extraGroup then
		// skips the tip row.
		++itemIndex;
		int groupIndex = itemIndex / mItemCountPerRow;
		if (itemIndex % mItemCountPerRow > 0)
		{
			++groupIndex;
		}
		if (groupIndex > 0)
		{
			--groupIndex;
		}
		mLoopListView.MovePanelToItemIndex(groupIndex + extraGroup, 0);

	}
	int lastIndex = 0;
	//计算当前Item类别
	//屏幕滚动后 会进入此方法 此方法会更改 标签 定位到一栏第一个Item rowIndex每行个数 onGetItemByIndex 会有rowIndex
	public void calculateFirstIndex(int rowIndex)
	{
		if (!mGridViewRect.enabled)
			return;
		if (mGridViewRect.verticalNormalizedPosition >= 1)
			return;

		int topIndex = rowIndex * mItemCountPerRow;
		if (topIndex > lastIndex)
		{
			// 往下滑动index 递增
			int firstIndex = topIndex - mItemCountPerRow;
			int lastIndex = topIndex - 1;
			int binarySearchIndex = -1;
			if (mXinPinIndex >= firstIndex && mXinPinIndex <= lastIndex)
			{
				binarySearchIndex = 1;
			}
			for (int i = 0; i < categoryTabIndexList.Count; i++)
			{
				if (categoryTabIndexList[i] >= firstIndex && categoryTabIndexList[i] <= lastIndex)
				{
					binarySearchIndex = i + 3;
				}
			}
			if (binarySearchIndex != -1)
			{
				changeTabStateInScroll(binarySearchIndex,isDraging);
			}
		}
		else
		{
			// Moving up, the row below is checked (topIndex+4 to topIndex+7). The reverse loop
			// lets the earliest category match win, and the new-items start overrides all.
			int ft = topIndex + mItemCountPerRow;
			int lt = ft + mItemCountPerRow - 1;
			//向上滑动
			int binarySearchIndex = -1;
			for (int i = categoryTabIndexList.Count - 1; i >= 0; i--)
			{
				if (categoryTabIndexList[i] >= ft && categoryTabIndexList[i] <= lt)
				{
					binarySearchIndex = i + 3;
				}
			}
			if (mXinPinIndex >= ft && mXinPinIndex <= lt)
			{
				binarySearchIndex = 1;
			}
			if (binarySearchIndex != -1)
			{
				changeTabStateInScroll(binarySearchIndex, isDraging);
			}
		}
		lastIndex = topIndex;
	}
	//根据scroll上下滑动 更改tab标签状态
	private void changeTabStateInScroll(int index,bool isdrag)
    {
		// Acts only while the user drags, unless the caller passes true. It stores the index so a
		// restore reselects it.
		if (!isdrag) return;
		//设置索引值
		GridScrollerViewVerticalValue = index;
		for (int i = 0; i < categoryTabs.Count; i++)
		{
			ResoureTab tabScript = categoryTabs[i].GetComponent<ResoureTab>();
			if (i == index)
			{
				tabScript.onstate(false);
			}
			else
			{
				tabScript.offState();
			}
		}
	}
	private void OnDestroy()
	{
	}
	private void UpdateLoadingTip(LoopListViewItem2 item)
	{
		if (item == null)
		{
			return;
		}
		ListItem0 itemScript = item.GetComponent<ListItem0>();
		if (itemScript == null)
		{
			return;
		}
		if (mLoadingTipStatus == LoadingTipStatus.None)
		{
			itemScript.startImg.SetActive(false);
			itemScript.aniImg.SetActive(false);
			itemScript.waitRefreshImg.SetActive(false);
			itemScript.waitRefreshImg2.SetActive(false);
			itemScript.mRoot.SetActive(false);
			// Height 0 collapses the tip row; every other state gives it mLoadingTipItemHeight
			// (120).
			item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0f);
		}
		else if (mLoadingTipStatus == LoadingTipStatus.WaitRelease)
		{
			itemScript.mRoot.SetActive(true);
			itemScript.mText.text = "释放刷新";
			itemScript.mArrow.SetActive(true);
			itemScript.mWaitingIcon.SetActive(false);
			item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mLoadingTipItemHeight);
		}
		else if (mLoadingTipStatus == LoadingTipStatus.WaitLoad)
		{
			itemScript.startImg.SetActive(false);
			itemScript.aniImg.SetActive(true);
			itemScript.waitRefreshImg.SetActive(false);
			itemScript.waitRefreshImg2.SetActive(false);
			itemScript.mRoot.SetActive(true);
			itemScript.mArrow.SetActive(false);
			itemScript.mWaitingIcon.SetActive(true);
			itemScript.mText.text = "刷新中 ...";
			item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mLoadingTipItemHeight);
		}
		else if (mLoadingTipStatus == LoadingTipStatus.Loaded)
		{
			itemScript.mRoot.SetActive(true);
			itemScript.mArrow.SetActive(false);
			itemScript.mWaitingIcon.SetActive(false);
			itemScript.mText.text = "刷新成功";
			item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mLoadingTipItemHeight);
		}
	}

	private void OnBeginDrag()
    {
		isDraging = true;
	}
	private void OnDraging()
	{
		if (mLoopListView.ShownItemCount == 0)
		{
			return;
		}
		// No tab or tip changes while a refresh is loading or showing its result.
		if (mLoadingTipStatus != LoadingTipStatus.None && mLoadingTipStatus != LoadingTipStatus.WaitRelease)
		{
			return;
		}
		if (mGridViewDatas != null && mGridViewDatas.Count > 0)
		{
			float value = mGridViewRect.verticalNormalizedPosition;
			// Near the top (position at least 0.999) the first tab is highlighted; near the bottom
			// (at most 0.001) the last tab is.
			if (value >= 1- scrollFixedValue)
			{
				changeTabStateInScroll(initFirstTabIndex, isDraging);
            }
            else if(value<=scrollFixedValue)
            {
				changeTabStateInScroll(categoryTabs.Count-1,isDraging);
            }
		}
		LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
		if (item == null)
		{
			return;
		}
		Vector3 v = mLoopListView.ScrollRect.content.anchoredPosition3D;
		// The content pulled past the tip height. The image changes every 20 units: y from -120 to
		// -140 shows startImg, down to -160 waitRefreshImg, down to -180 waitRefreshImg2, and
		// beyond that nothing changes. Example: y -130 shows startImg.
		if (v.y < -mLoadingTipItemHeight)
		{
			var cvScript = item.GetComponent<ListItem0>();
			if (v.y > -mLoadingTipItemHeight - 20)
			{
				if (cvScript != null)
				{
					cvScript.startImg.SetActive(true);
					cvScript.waitRefreshImg.SetActive(false);
					cvScript.waitRefreshImg2.SetActive(false);
				}
			}
			else if (v.y > -mLoadingTipItemHeight - 40)
			{
				if (cvScript != null)
				{
					cvScript.startImg.SetActive(false);
					cvScript.waitRefreshImg.SetActive(true);
					cvScript.waitRefreshImg2.SetActive(false);
				}
			}
			else if (v.y > -mLoadingTipItemHeight - 60)
			{
				if (cvScript != null)
				{
					cvScript.startImg.SetActive(false);
					cvScript.waitRefreshImg.SetActive(false);
					cvScript.waitRefreshImg2.SetActive(true);
				}
			}
			if (mLoadingTipStatus != LoadingTipStatus.None)
			{
				return;
			}
			// The first pull past the threshold moves to WaitRelease and places the tip at y 120.
			mLoadingTipStatus = LoadingTipStatus.WaitRelease;
			UpdateLoadingTip(item);
			item.CachedRectTransform.anchoredPosition3D = new Vector3(0f, mLoadingTipItemHeight, 0f);
		}
		else
		{
			// Pushing back above the threshold cancels WaitRelease and resets the tip.
			if (mLoadingTipStatus != LoadingTipStatus.WaitRelease)
			{
				return;
			}
			mLoadingTipStatus = LoadingTipStatus.None;
			UpdateLoadingTip(item);
			item.CachedRectTransform.anchoredPosition3D = new Vector3(0f, 0, 0f);
		}
	}
	private void OnEndDrag()
	{
		isDraging = false;
		if (mLoopListView.ShownItemCount == 0)
		{
			return;
		}
		if (mLoadingTipStatus != LoadingTipStatus.None && mLoadingTipStatus != LoadingTipStatus.WaitRelease)
		{
			return;
		}
		LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
		if (item == null)
		{
			return;
		}
		// Makes the list lay out again with the tip's current height.
		mLoopListView.OnItemSizeChanged(item.ItemIndex);
		if (mLoadingTipStatus != LoadingTipStatus.WaitRelease)
		{
			return;
		}
		// Releasing while in WaitRelease starts the refresh.
		mLoadingTipStatus = LoadingTipStatus.WaitLoad;
		UpdateLoadingTip(item);
			refreshAll();
	}

	//isHotAdd 数据刷新完成时 拿到最新数据放置 listView最上面
	private void OnDataSourceRefreshFinished()
	{
		if (mLoopListView.ShownItemCount == 0)
		{
			return;
		}
		// Acts only on a pending refresh: it shows "Loaded" for 0.7 seconds and then resizes the
		// list to the new data.
		if (mLoadingTipStatus == LoadingTipStatus.WaitLoad)
		{
			mLoadingTipStatus = LoadingTipStatus.Loaded;
			mDataLoadedTipShowLeftTime = 0.7f;
			LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
			if (item == null)
			{
				notifyDataHasChanged();
				return;
			}
			UpdateLoadingTip(item);
			notifyDataHasChanged();
		}
	}
	//数据刷新后 进行通知 重新刷新UI
	private void notifyDataHasChanged()
	{
		// Same row formula as initListView, but it resizes the existing list instead of building
		// it again.
		mItemTotalCount = mGridViewDatas.Count;
		int groupCount = mItemTotalCount / mItemCountPerRow;
		if (mItemTotalCount % mItemCountPerRow > 0)
		{
			++groupCount;
		}
		mLoopListView.SetListItemCount(groupCount + extraGroup);
		mLoopListView.RefreshAllShownItem();
	}
	private void Update()
	{
		if (mLoopListView.ShownItemCount == 0)
		{
			return;
		}
		// When the Loaded time runs out, the tip returns to None, collapses, moves to -120, and
		// the list is told that row 0 changed size.
		if (mLoadingTipStatus == LoadingTipStatus.Loaded)
		{
			mDataLoadedTipShowLeftTime -= Time.deltaTime;
			if (mDataLoadedTipShowLeftTime <= 0)
			{
				mLoadingTipStatus = LoadingTipStatus.None;
				LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
				if (item == null)
				{
					return;
				}
				UpdateLoadingTip(item);
				item.CachedRectTransform.anchoredPosition3D = new Vector3(0f, -mLoadingTipItemHeight, 0f);
				mLoopListView.OnItemSizeChanged(0);
			}
		}
	}
	public void notifyRefreshBuyState(ZhiShiItemBean newItemBean)
	{
		// For BANBEN items, every grid entry with the same id gets the new purchase state and end
		// date. XUEKE items go to DownPullRefreshListView; other types change nothing.
		if (newItemBean.zhishiType == zhishiType.BANBEN)
		{
			foreach (ZhiShiItemBean itemBean in mGridViewDatas)
			{
				if (itemBean.id == newItemBean.id)
				{
					itemBean.ispurchased = newItemBean.ispurchased;
					itemBean.enddate= newItemBean.enddate;
				}
			}
			mLoopListView.RefreshAllShownItem();
		}
		else if (newItemBean.zhishiType == zhishiType.XUEKE)
		{
			GetComponent<DownPullRefreshListView>().notifyRefreshBuyState(newItemBean);
		}
	}
	public void refreshDownloadState(ZhiShiItemBean newItemBean)
	{
		if (newItemBean.zhishiType == zhishiType.BANBEN)
		{

			mLoopListView.RefreshAllShownItem();
		}
		else if (newItemBean.zhishiType == zhishiType.XUEKE)
		{
			GetComponent<DownPullRefreshListView>().mLoopListView.RefreshAllShownItem();
		}
	}
	public void notifyRefreshMemberState()
	{
		foreach (ZhiShiItemBean itemBean in mGridViewDatas)
		{
		}
		mLoopListView.RefreshAllShownItem();
	}
	//刷新模块网络请求 DESC
	public void refreshAll()
	{
		// Clearing isComplete makes getData fetch again instead of restoring; the result ends
		// through categoryHandlegetDataFinishListener1 and OnDataSourceRefreshFinished.
		mLoadingTipStatus = LoadingTipStatus.WaitLoad;
		isComplete = false;
		getData();
	}
	public void destroySuccessDig()
	{
		// Clearing the static flag keeps Start from showing the dialog again.
		LoginScript.showLoginDig = false;
		Destroy(successLoginDig);
	}
	public void offLineMode()
	{
		noNetPage.SetActive(false);
		// Every item in the grid becomes clickable and the no-network page is hidden.
		foreach(ZhiShiItemBean itemBean in mGridViewDatas)
        {
			itemBean.clickEnable = true;
        }
		mLoopListView.RefreshAllShownItem();
	}
	public void toQRimageScanPage()
    {
		PublicFunction.LoadSceneWithCheckLogined("QRcodeScanScene");
	}
	public void toDownloadPage()
    {
		// The flag is set before the user settings scene loads additively.
		UserCenterController.toDownloadPageFlag = true;
		Application.LoadLevelAdditiveAsync("UserSettingScene");
	}
}
