// Store pages, each from its scene's own script against the web-server stand-in: the
// main page, product cards, search, theme packs, item detail, books and the physics index.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SuperScrollView;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the store scenes end to end: most tests log in through the AppTest base, open
    /// FirstPage, press real UI controls and wait frame by frame until the scene's own scripts have
    /// fetched from Server and drawn, then assert on shown text, on PlayerPrefs or on what Server
    /// recorded (coins, orders, collections, borrows, history). The helpers chain: OpenMain loads
    /// the page, TopTab switches its tabs, and OpenItem and OpenPack press a card and wait until
    /// the detail scene has filled in its balance. Shown reads what a recycling list currently
    /// displays, in data order. Product and Buy call the web-request models directly to set up
    /// state without the UI. The constructor resets the static MainPageController.isComplete and
    /// collects engine log lines that start with "Exception" into errors, which several tests
    /// require to stay empty.
    /// </summary>
    public class StoreTests : AppTest
    {
        /// <summary>
        /// Log lines starting with "Exception" seen during this test; a test ending with
        /// Assert.Empty(errors) fails if any scene script logged one, even when no assertion above
        /// it failed.
        /// </summary>
        readonly List<string> errors = new List<string>();

        public StoreTests()
        {
            // isComplete is static and shared by every test, so without this reset a finished load
            // from an earlier test would let the Wait on it pass before this test's
            // popular-science data had arrived.
            MainPageController.isComplete = false;
            KeepToasts();
            // Every line is echoed to the console, cut to its first 2000 characters (a
            // 5000-character line prints 2000); only lines beginning with "Exception" are kept in
            // errors.
            EngineLoop.Log = s => { if (s.StartsWith("Exception")) errors.Add(s); Console.WriteLine(s.Length > 2000 ? s.Substring(0, 2000) : s); };
        }

        /// <summary>
        /// Reads an instance field by reflection, public or non-public, cast to T; used for state
        /// the tests can't reach otherwise, such as mLoadingTipStatus, categoryTabIndexList and
        /// Server's store. A wrong name makes GetField return null, so the GetValue call throws and
        /// the test fails.
        /// </summary>
        static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o); }

        /// <summary>
        /// Loads FirstPage through the base class's Open and hands back that scene's
        /// MainPageController for the caller's asserts.
        /// </summary>
        MainPageController OpenMain()
        {
            Open("FirstPage", 1);
            return Find<MainPageController>();
        }

        // A tap on a top tab of the main page: 0 subjects, 1 popular science, 2 books, 3 institution, 4 maths.
        static void TopTab(int index)
        {
            // Indexes the Toggles under the ToggleChange in hierarchy order, so the numbering
            // above holds only while that order does; TopTab(4) is the maths tab, whose underline
            // is Tab5Line.
            Press(Find<ToggleChange>().GetComponentsInChildren<Toggle>()[index]);
        }

        static List<T> Shown<T>(LoopListView2 list) where T : Component
        {
            // LoopListView2 recycles its item objects, so hierarchy order need not match data
            // order; sorting by ItemIndex restores list order, and SelectMany flattens rows that
            // hold several cards (the popular-science grid) into one list. Only items currently in
            // the content are counted, so counts reflect what is in view, not the whole data set.
            return list.ScrollRect.content.GetComponentsInChildren<LoopListViewItem2>().OrderBy(r => r.ItemIndex).SelectMany(r => r.GetComponentsInChildren<T>()).ToList();
        }

        [Fact]
        public void MainPageShowsCategoryTabsAndProductGrid()
        {
            LogIn();
            var main = OpenMain();
            // The subject tab (physics) loads first.
            var physics = main.GetComponent<DownPullRefreshListView>();
            // The subject list fills only after the server answers, so the count is polled until
            // both physics products are shown.
            Assert.True(Wait(() => Shown<ResourceItem>(physics.mLoopListView).Count == 2));
            Assert.Equal(new[] { "安培定则", "凸透镜成像" }, Shown<ResourceItem>(physics.mLoopListView).Select(c => c.mainTitleText.text));
            // The popular-science tab: recommended, new, then one block per category.
            TopTab(1);
            Assert.True(Wait(() => MainPageController.isComplete));
            // The two category tabs carry codes 11 and 12, the same codes Product uses to fetch
            // ids 1 to 3.
            Assert.Equal(new[] { 11, 12 }, main.CategoryListParent.GetComponentsInChildren<ResoureTab>().Select(t => t.getCategoryCode()));
            // The grid's rows and cards are the host scene's own prefabs.
            Assert.Equal(new[] { "火箭升空", "恐龙骨架", "卫星轨道", "火箭升空", "卫星轨道", "恐龙骨架" }, Shown<ResourceItem>(main.mLoopListView).Select(c => c.mainTitleText.text));
            // categoryTabIndexList holds the grid row each category tab scrolls to; Take(2) checks
            // just the entries for the two category tabs, rows 3 and 5.
            Assert.Equal(new[] { 3, 5 }, Field<List<int>>(main, "categoryTabIndexList").Take(2));
            // A category tab moves the grid to its first card's row, the recommended tab back to the top.
            Press(main.CategoryListParent.GetComponentsInChildren<ResoureTab>()[1].btn);
            // After the jump only the last block's two cards are in view, so the shown list drops
            // from six cards to two.
            Assert.Equal(new[] { "卫星轨道", "恐龙骨架" }, Shown<ResourceItem>(main.mLoopListView).Select(c => c.mainTitleText.text));
            Press(main.tuijianTab.GetComponent<ResoureTab>().btn);
            // Scrolled back to the top, all six cards are in view again.
            Assert.Equal(6, Shown<ResourceItem>(main.mLoopListView).Count);
            // Started again with no network (as at a new start, no data loaded yet), the page shows
            // the cards cached by the first load; once the no-network page has faded in, its offline button makes them live.
            Server.Dispose();
            // Reset so the reopened page is not taken as already loaded from the first run.
            MainPageController.isComplete = false;
            main = OpenMain();
            TopTab(1);
            var shade = main.noNetPage.GetComponent<Image>();
            // Waits for full alpha and for no running DOTween tween on the shade's Image, so the
            // offline button is pressed only after the fade-in has finished.
            Assert.True(Wait(() => main.noNetPage.activeSelf && shade.color.a == 1 && !DG.Tweening.DOTween.IsTweening(shade)));
            Press(main.noNetPage.transform.Find("offLineMode"));
            Assert.False(main.noNetPage.activeSelf);
            // The day price on a cached card shows the grid was rebuilt from the first load's
            // cache, not left empty.
            Assert.Equal("3币/天", Shown<ResourceItem>(main.mLoopListView).First(c => c.mainTitleText.text == "卫星轨道").priceDayText.text);
            Assert.Empty(errors);
        }

        // Product 1 to 5 as its category's list (in the store data) gives it.
        ZhiShiItemBean Product(int id)
        {
            bool done = false;
            List<ZhiShiItemBean> all = null;
            // The id picks its category code from the array: ids 1 and 3 are in 11, 2 in 12, 4 in
            // 21 and 5 in 22. For example Product(4) fetches category 21, up to 100 entries on
            // page 1, then takes the entry with id 4. The callback sets done, which Wait polls; if
            // the product is not in that list, First throws.
            ZhiShiWebRequestModel.getMainPageProductList(new[] { 11, 12, 11, 21, 22 }[id - 1], 100, 1, false, false, (ok, r, m) => { all = (List<ZhiShiItemBean>)r; done = true; });
            Assert.True(Wait(() => done));
            return all.First(p => p.id == id);
        }

        // The user buys the product for a week with coins.
        void Buy(int product)
        {
            bool bought = false;
            // product + "" gives the id as a string, and unit_week buys one week. bought turns
            // true only when the call reports ok, so a refused purchase makes the Wait time out
            // and the assert fail; in ProductCardsShowPriceBadgesAndCacheTheirImages, Buy(1) takes
            // a 20-coin balance down to 10.
            PayWebRequestModel.buyZhiShiItem(product + "", InterfaceFiled.unit_week, (ok, r, m) => bought = ok);
            Assert.True(Wait(() => bought));
        }

        // The item page as a tap on its card opens it: in the subject list, or on the popular-science tab.
        ItemSceneController OpenItem(string title, bool kepu = false)
        {
            var main = OpenMain();
            // The subject list is the DownPullRefreshListView on the main page's own object; the
            // popular-science grid is main.mLoopListView, chosen instead when kepu is set.
            var list = main.GetComponent<DownPullRefreshListView>().mLoopListView;
            if (kepu)
            {
                TopTab(1);
                list = main.mLoopListView;
            }
            Assert.True(Wait(() => Shown<ResourceItem>(list).Any(c => c.mainTitleText.text == title)));
            // Presses the first shown card with that title; a title shown twice in the grid opens
            // from its earlier card.
            Press(Shown<ResourceItem>(list).First(c => c.mainTitleText.text == title).btn);
            Assert.True(Wait(() => Loaded("ItemScene")));
            EngineLoop.RunFrames(2);
            var item = Find<ItemSceneController>();
            // The balance text is filled only after its request returns, so non-empty text marks
            // the page as ready for asserts.
            Assert.True(Wait(() => item.CoinValueText.text != ""));
            return item;
        }

        [Fact]
        public void ProductCardsShowPriceBadgesAndCacheTheirImages()
        {
            var u = LogIn(20);
            Buy(1);
            var main = OpenMain();
            TopTab(1);
            // Waits both for the load flag and for all six grid cards to be in view before picking
            // cards out.
            Assert.True(Wait(() => MainPageController.isComplete && Shown<ResourceItem>(main.mLoopListView).Count == 6));
            // Each title appears twice in the grid, so First takes the earliest shown card for
            // each title, in grid order.
            var cards = new[] { "火箭升空", "恐龙骨架", "卫星轨道" }.Select(t => Shown<ResourceItem>(main.mLoopListView).First(c => c.mainTitleText.text == t)).ToList();
            Assert.True(cards[0].yidingyueObj.activeSelf);
            // The bought card shows seven days left, one week from Buy(1).
            Assert.Equal("已购买（剩余7天）", cards[0].dingyueLeftTimeText.text);
            Assert.True(cards[1].freeObj.activeSelf);
            Assert.True(cards[1].todayUpdate.gameObject.activeSelf);
            Assert.True(cards[2].priceDayFreeText.transform.parent.gameObject.activeSelf);
            Assert.Equal("3币/天", cards[2].priceDayFreeText.text);
            Assert.True(cards[2].weekUpdate.gameObject.activeSelf);
            var root = AppSetting.getImgCacheRootDir();
            // At least three png files under the image cache root, as many as the distinct
            // products in the grid, show the card images were written to disk.
            Assert.True(Wait(() => System.IO.Directory.Exists(root) && System.IO.Directory.GetFiles(root, "*.png", System.IO.SearchOption.AllDirectories).Length >= 3));
            Assert.Equal(10, u.Coins);
        }

        [Fact]
        public void SearchShowsHotWordsMatchesAndHistory()
        {
            var main = OpenMain();
            var search = main.GetComponent<SearchController>();
            // The hot words come from the server, so the count of three is polled; the main page's
            // search box text is checked once they have arrived.
            Assert.True(Wait(() => search.remenLayout.childCount == 3));
            Assert.Equal("火箭", search.searchOfMainPage.text);
            // The main page's search box opens the search page; an empty box searches for nothing.
            Press(main.mainCanvas.transform.Find("searchBox"));
            Assert.False(main.mainCanvas.activeSelf);
            var searchButton = main.searchCanvas.transform.Find("search");
            Press(searchButton);
            Assert.False(search.searchCompletePage.activeSelf);
            // Child 1 is the second hot word; pressing it runs a search for that word.
            var hot = search.remenLayout.GetChild(1).GetComponent<Searchitem>();
            Assert.Equal("透镜", hot.content);
            Press(hot.btn);
            Assert.True(Wait(() => search.kexueLayout.childCount == 1));
            // The result count sits in the header text: one match for the hot word.
            Assert.Equal("生动科学（1)", search.kexueText.text);
            var card = search.kexueLayout.GetComponentInChildren<ResourceItem>();
            Assert.Equal("凸透镜成像", card.mainTitleText.text);
            Assert.Equal("8币/周", card.priceWeekText.text);
            Assert.True(card.priceDayText.gameObject.activeSelf);
            // The word just searched is stored in PlayerPrefs under the first history key.
            Assert.Equal("透镜", PlayerPrefs.GetString("HistoryKeyWordsStringArray0"));

            // A word nothing matches: no cards, and the word is still kept.
            search.searchText.text = "飞船";
            Press(searchButton);
            Assert.True(Wait(() => search.kexueText.text == "生动科学（0)"));
            // With no matches the results layout is hidden as well as emptied.
            Assert.False(search.kexueLayout.gameObject.activeSelf);
            // The earlier search's card is gone, not left at the scene's root.
            Assert.True(card == null);
            // Back on the main page, the search box shows the history, whose words search again.
            Press(main.searchCanvas.transform.Find("back"));
            Assert.True(main.mainCanvas.activeSelf);
            Press(main.mainCanvas.transform.Find("searchBox"));
            var history = search.lishiLayout.GetComponentsInChildren<Searchitem>();
            // History lists the words in the order they were searched: the hot word first, then
            // the unmatched one.
            Assert.Equal(new[] { "透镜", "飞船" }, history.Select(h => h.content));
            Press(history[0].btn);
            // Pressing a history word runs its search again and brings back the one lens match.
            Assert.True(Wait(() => search.kexueText.text == "生动科学（1)"));
        }

        // A theme pack's detail as its card opens it, on the popular-science page's theme-pack tab.
        ZhuTiSceneController OpenPack(MainPageController main, int index)
        {
            var packs = main.GetComponent<ZhuTiPullDownRefreshListView>();
            TopTab(1);
            Press(main.zhutiTab.GetComponent<ResoureTab>().btn);
            // The Wait needs the loading tip to have left WaitLoad and both pack cards to be
            // shown; index then picks which pack opens.
            Assert.True(Wait(() => Field<LoadingTipStatus>(packs, "mLoadingTipStatus") != LoadingTipStatus.WaitLoad && Shown<ZhuTiItem>(packs.mLoopListView).Count == 2));
            Press(Shown<ZhuTiItem>(packs.mLoopListView)[index].clickBtn);
            Assert.True(Wait(() => Loaded("zhutiItemScene")));
            EngineLoop.RunFrames(2);
            var page = Find<ZhuTiSceneController>();
            // As in OpenItem, a filled balance marks the pack page as ready.
            Assert.True(Wait(() => page.CoinValueText.text != ""));
            return page;
        }

        static List<zhutiDetailViewItem> Cells(ZhuTiSceneController page)
        {
            return Shown<zhutiDetailViewItem>(page.listView.mLoopListView);
        }

        [Fact]
        public void ThemePackListDetailAndBuy()
        {
            var u = LogIn(20);
            var main = OpenMain();
            var page = OpenPack(main, 0);
            Assert.Equal("太空主题包", page.titleText.text);
            Assert.Equal("15币/周", page.priceText.text);
            Assert.Equal("累计2个知识", page.resourceCountText.text);
            Assert.Equal("余额：20科学币", page.CoinValueText.text);
            // Each cell shows its resource's name and its position out of the pack's total, 1/2
            // and 2/2.
            Assert.Equal(new[] { "火箭升空 1/2", "卫星轨道 2/2" }, Cells(page).Select(c => c.nameText.text + " " + c.numText.text));
            Assert.True(page.buyBtn.gameObject.activeSelf);
            Assert.False(page.buyPage.activeSelf);
            Press(page.buyBtn);
            Assert.True(page.buyPage.activeSelf);
            // Paying with coins: the 15-coin week taken from 20 leaves 5, checked below.
            Press(page.payKxbBtn);
            Assert.True(Wait(() => Toast == "购买成功!!"));
            Assert.False(page.buyBtn.gameObject.activeSelf);
            Assert.Equal(5, u.Coins);
            // Opened again, the page asks the server and shows the pack as bought.
            Press(page.transform.Find("back"));
            // A freshly opened page reads its state from the server, so the hidden buy button
            // shows the purchase was stored, not just reflected on the old page.
            page = OpenPack(main, 0);
            Assert.True(Wait(() => !page.buyBtn.gameObject.activeSelf));
            Assert.Equal("余额：5科学币", page.CoinValueText.text);
        }

        // A pull-down refresh of the theme packs whose answer comes while the list is scrolled past
        // its header row still shows the answer: the pack renamed on the server meanwhile.
        [Fact]
        public void ThemePackRefreshShowsItsAnswerWithTheHeaderOutOfView()
        {
            LogIn();
            var main = OpenMain();
            var packs = main.GetComponent<ZhuTiPullDownRefreshListView>();
            LoopListView2 list = packs.mLoopListView;
            TopTab(1);
            Press(main.zhutiTab.GetComponent<ResoureTab>().btn);
            Assert.True(Wait(() => Field<LoadingTipStatus>(packs, "mLoadingTipStatus") == LoadingTipStatus.None && Shown<ZhuTiItem>(list).Count == 2));
            Assert.Equal("太空主题包", Shown<ZhuTiItem>(list)[0].titleText.text);
            // Renames product 101 directly in Server's store, so the next fetch returns the new
            // title with nothing else changed.
            Field<System.Text.Json.Nodes.JsonObject>(Server, "store")["products"].AsArray().First(p => (int)p["id"] == 101)["mainTitle"] = "星空主题包";
            // Sends begin-drag, drag and end-drag to the list with the pointer ending at height
            // rise, so the list sees a release after a drag from wherever its content has been
            // placed.
            void Drag(float rise)
            {
                var e = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                UnityEngine.EventSystems.ExecuteEvents.Execute(list.gameObject, e, UnityEngine.EventSystems.ExecuteEvents.beginDragHandler);
                UnityEngine.EventSystems.ExecuteEvents.Execute(list.gameObject, e, UnityEngine.EventSystems.ExecuteEvents.dragHandler);
                e.position = new Vector2(0, rise);
                UnityEngine.EventSystems.ExecuteEvents.Execute(list.gameObject, e, UnityEngine.EventSystems.ExecuteEvents.endDragHandler);
            }
            // Pulled down past the header and let go; then, while it loads, scrolled up a row.
            list.ScrollRect.content.anchoredPosition3D = new Vector3(0, -130, 0);
            Drag(0);
            // The release starts the refresh, and the status stays WaitLoad until the answer
            // arrives.
            Assert.Equal(LoadingTipStatus.WaitLoad, Field<LoadingTipStatus>(packs, "mLoadingTipStatus"));
            list.ScrollRect.content.anchoredPosition3D = Vector3.zero;
            // A second drag ending one RowHeight up scrolls the list so item 0 is no longer shown;
            // the null check confirms it while the refresh is still pending.
            Drag(LoopListView2.RowHeight);
            Assert.Null(list.GetShownItemByItemIndex(0));
            Assert.True(Wait(() => Field<LoadingTipStatus>(packs, "mLoadingTipStatus") != LoadingTipStatus.WaitLoad));
            // Once the status leaves WaitLoad, the first pack card must carry the new name even
            // though item 0 was out of view when the answer came.
            Assert.Equal("星空主题包", Shown<ZhuTiItem>(list)[0].titleText.text);
            Assert.Empty(errors);
        }

        // The chosen resource opens through LoadingScene to its lesson (its bundle let go when it closes); one without a bundle is refused.
        [Fact]
        public void ThemePackOpensTheChosenResource()
        {
            LogIn();
            var main = OpenMain();
            var page = OpenPack(main, 0);
            var cells = Cells(page);
            // The first cell starts selected: its background sprite is the clicked sprite.
            Assert.Same(cells[0].resourceClickedUI, cells[0].bgImg.sprite);
            Press(cells[1].clickBtn);
            cells = Cells(page);
            // Selecting cell 1 deselects cell 0, so only one cell at a time shows the clicked
            // sprite.
            Assert.Equal(new[] { false, true }, cells.Select(c => c.bgImg.sprite == c.resourceClickedUI));
            // Cell 1's resource has no bundle, so start shows the refusal toast and no scene
            // loads.
            Press(page.startbtn, 0);
            Assert.Equal("无资源可供打开", Toast);
            Press(cells[0].clickBtn);
            Press(page.startbtn);
            Assert.True(Wait(() => Loaded("LaunchController")));
            // The lesson's bundle was requested from Server under res/ by its scene name.
            Assert.True(Asked("GET res/LaunchController.unity3d"));
            Assert.True(Wait(() => !Loaded("LoadingScene")));
            Assert.False(page.rootUI.activeSelf);
            Assert.False(main.mainCanvas.activeSelf);
            // runningAS is set while the lesson runs and cleared below when it closes.
            Assert.NotNull(OpenItemAction.runningAS);
            CloseLesson();
            Assert.False(Loaded("LaunchController"));
            // Closing the lesson unloads its scene and shows the pack page and the main canvas
            // again.
            Assert.True(page.rootUI.activeSelf && main.mainCanvas.activeSelf);
            Assert.Null(OpenItemAction.runningAS);
            Assert.Empty(errors);
        }

        // The lesson toolbar's close (in the shared toolbar scene, once the lesson has loaded it).
        static void CloseLesson()
        {
            Assert.True(Wait(() => Loaded("ResourceCommonUIScene")));
            // closeBtn sits under the toolbar scene's first root object.
            Press(SceneManager.GetSceneByName("ResourceCommonUIScene").GetRootGameObjects()[0].transform.Find("closeBtn"));
        }

        [Fact]
        public void ItemPageShowsInfoAndPriceAndKeepsCollection()
        {
            var u = LogIn(20);
            var item = OpenItem("安培定则");
            Assert.Equal("安培定则", item.titleText.text);
            Assert.Equal("1币/天", item.dayText.text);
            Assert.Equal("5币/周", item.weekText.text);
            Assert.Equal("2.1.0", item.versionText.text);
            Assert.Equal("电与磁", item.categoryText.text);
            // Opened from the store, the item is not borrowed: no return button or borrow days.
            Assert.False(item.returnBtn.activeSelf || item.jieyueDaytext.gameObject.activeInHierarchy);
            Assert.True(item.dingyueBtn.activeSelf);
            Assert.False(item.tansuoBtn.activeSelf);
            Assert.Equal("余额：20科学币", item.CoinValueText.text);
            // Each press of the collect toggle waits until the toggle is enabled again.
            Assert.True(Wait(() => item.shoucangToggle.enabled));
            Press(item.shoucangToggle);
            // Product 4 is 安培定则; collecting adds it to the user's collections on Server and
            // switches the label.
            Assert.True(Wait(() => Server.Collections(u).Contains(4)));
            Assert.Equal("取消收藏", item.shoucangText.text);
            Assert.True(Wait(() => item.shoucangToggle.enabled));
            Press(item.shoucangToggle);
            // The second press removes it again, leaving the user's collections empty.
            Assert.True(Wait(() => Server.Collections(u).Count == 0));
            Assert.Equal("收藏", item.shoucangText.text);
            Press(item.mainCanvas.transform.Find("BackAction"));
            Assert.True(Wait(() => !Loaded("ItemScene")));
            // Back leaves only the main page loaded.
            Assert.True(Loaded("FirstPage"));
        }

        // Bought from its popular-science card, the item's cards on the main page show the time bought.
        [Theory]
        [InlineData(true, 18, "23小时")]
        [InlineData(false, 10, "7天")]
        public void ItemBoughtByDayOrWeekWithCoins(bool byDay, int left, string time)
        {
            var u = LogIn(20);
            var item = OpenItem("火箭升空", true);
            Press(item.dingyueBtn.transform);
            // By day costs 2 coins and leaves 18 of 20; by week costs 10 and leaves 10.
            Press(item.bugPage.transform.Find(byDay ? "day" : "week"));
            Assert.Equal(byDay ? "2" : "10", item.showPrice.text);
            Press(item.bugPage.transform.Find("buyZhishi"));
            Assert.True(Wait(() => Toast == "购买成功!!"));
            Assert.Equal(left, u.Coins);
            Assert.True(item.tansuoBtn.activeSelf);
            Assert.False(item.bugPage.activeSelf);
            // getLeftTime is given Server's expiry for product 1 in yyyy-MM-dd HH:mm:ss form; a
            // one-day purchase reads as 23 hours, a week as 7 days.
            Assert.Equal(time, PublicFunction.getLeftTime(Server.Bought(u, 1).Value.ToString("yyyy-MM-dd HH:mm:ss")));
            var cards = Shown<ResourceItem>(Find<MainPageController>().mLoopListView).Where(c => c.mainTitleText.text == "火箭升空").ToList();
            // 火箭升空 appears twice in the grid, and both cards must show the new remaining time.
            Assert.Equal(2, cards.Count);
            Assert.All(cards, c => Assert.Equal("已购买（剩余" + time + "）", c.dingyueLeftTimeText.text));
        }

        [Fact]
        public void BuyingWithTooFewCoinsIsRefused()
        {
            var u = LogIn(3);
            var item = OpenItem("安培定则");
            Press(item.dingyueBtn.transform);
            // The buy page is confirmed without choosing day or week; with 3 coins the server
            // refuses, so the balance stays, nothing is recorded for product 4 and the charge page
            // opens.
            Press(item.bugPage.transform.Find("buyZhishi"));
            Assert.True(Wait(() => Toast.StartsWith("账户余额不足")));
            Assert.Equal(3, u.Coins);
            Assert.Null(Server.Bought(u, 4));
            Assert.True(item.dingyueBtn.activeSelf);
            Assert.True(Wait(() => Loaded("ChargePage")));
        }

        [Fact]
        public void BorrowedItemIsReturned()
        {
            var u = LogIn();
            // Gives the user one borrowed item, from device D7, for the institution list to show.
            Server.Borrow(u, "D7", 5, 3);
            var main = OpenMain();
            Press(main.jigouTab.GetComponent<Toggle>());
            // Being its parent's last child puts the institution page in front, since Unity draws
            // later UI siblings on top.
            Assert.Equal(main.jigouPage.transform.parent.childCount - 1, main.jigouPage.transform.GetSiblingIndex());
            var jigou = GameObject.Find("jigou").GetComponent<DownPullRefreshListView>();
            Assert.True(Wait(() => Shown<JiGouResourceItem>(jigou.mLoopListView).Count == 1));
            var card = Shown<JiGouResourceItem>(jigou.mLoopListView)[0];
            Assert.Equal("D7", card.data.deviceId);
            Press(card.btn);
            Assert.True(Wait(() => Loaded("ItemScene")));
            EngineLoop.RunFrames(2);
            var item = Find<ItemSceneController>();
            // The item page shows the days left to return the borrowed item in place of the week
            // price.
            Assert.Equal("剩余3天归还", item.jieyueDaytext.text);
            Assert.True(item.jieyueDaytext.gameObject.activeInHierarchy);
            Assert.True(item.returnBtn.activeSelf);
            Assert.False(item.weekText.gameObject.activeSelf);
            Press(item.returnBtn.transform);
            Assert.True(Wait(() => Toast == "已成功归还"));
            Assert.Empty(Server.Borrows[u.Id]);
            // A successful return also closes the item page.
            Assert.False(Loaded("ItemScene"));
            // The institution list asks again: the returned item leaves it.
            Assert.True(Wait(() => Shown<JiGouResourceItem>(jigou.mLoopListView).Count == 0));
        }

        [Fact]
        public void ItemCacheIsCleared()
        {
            LogIn();
            var p = Product(4);
            // A one-byte entry is enough for the cache to count product 4 as present.
            ZhishiCacheManager.getInstance().saveCache(p, new byte[] { 1 });
            var item = OpenItem("安培定则");
            // The clear-cache press deletes that entry and shows its toast at once.
            Press(item.clsCacheImg, 0);
            Assert.Equal("缓存清理完成", Toast);
            Assert.False(ZhishiCacheManager.getInstance().resourceHaveExist(p));
            // With nothing cached, the clear-cache button hides.
            Assert.False(item.clsCacheImg.gameObject.activeSelf);
        }

        [Fact]
        public void ItemNeedingANewerAppAsksForUpdate()
        {
            LogIn(8);
            // Product 5 costs 8 coins a week, so Buy(5) spends the whole balance of 8.
            Buy(5);
            var item = OpenItem("凸透镜成像");
            // The update dialog is not shown on opening; it appears only once explore is pressed
            // for this product.
            Assert.False(item.UpdateAppDig.activeSelf);
            Press(item.tansuoBtn.transform);
            Assert.True(Wait(() => item.UpdateAppDig.activeSelf));
            Press(item.UpdateAppDig.transform.Find("upDateVersion"));
            // Accepting the update asks Server for the app version before anything else.
            Assert.True(Wait(() => Asked("GET app/appVersion")));
            // The server's version names no download address.
            Assert.True(Wait(() => Toast == "获取更新地址失败"));
            // With no download address the update stops at the toast and no loading scene starts.
            Assert.False(Loaded("LoadingScene"));
            Press(item.UpdateAppDig.transform.Find("cancelUpdate"));
            Assert.False(item.UpdateAppDig.activeSelf);
        }

        // The item page's membership button opens the buy page on the item's kind (school physics), which orders it.
        [Fact]
        public void MembershipIsOrderedFromItemPage()
        {
            LogIn();
            var item = OpenItem("安培定则");
            Press(item.xufeiObj.transform);
            // memberTypeToggles[1] being on, with its label text filled, means the buy page opened
            // on the item's kind and its prices arrived.
            Assert.True(Wait(() => item.mc.memberTypeToggles[1].isOn && item.mc.memberTypeToggles[1].GetComponentInChildren<Text>().text != ""));
            Press(item.mc.buyPage.transform.Find("buy"));
            Assert.True(Wait(() => Server.Orders.Count == 1));
            // The order is recorded with kind member and id 2.
            Assert.Equal(("member", 2), (Server.Orders[0].Kind, Server.Orders[0].ItemId));
        }

        // An item's lesson opens from the main page through LoadingScene; the
        // toolbar's close goes back to the item page (its bundle let go), whose back returns to the main page.
        [Fact]
        public void ItemLessonOpensThroughLoadingSceneAndIsLeft()
        {
            var u = LogIn(5);
            // The 5 coins pay exactly for product 4's week.
            Buy(4);
            var item = OpenItem("安培定则");
            Press(item.tansuoBtn.transform);
            Assert.True(Wait(() => Loaded("AmpereRuleController")));
            // While the lesson runs, the item page's canvas and its membership button are hidden.
            Assert.False(item.mainCanvas.activeSelf || item.xufeiObj.activeInHierarchy);
            Assert.True(Asked("GET res/AmpereRuleController.unity3d"));
            Assert.True(Wait(() => !Loaded("LoadingScene")));
            // Opening the lesson adds product 4 to the user's history on Server.
            Assert.True(Wait(() => Server.History(u).Contains(4)));
            // The fetched bundle is kept in the item cache for the product that was opened.
            Assert.True(ZhishiCacheManager.getInstance().resourceHaveExist(OpenItemAction.mData));
            CloseLesson();
            // Closing unloads both the lesson scene and the shared toolbar scene.
            Assert.False(Loaded("AmpereRuleController") || Loaded("ResourceCommonUIScene"));
            Assert.True(item.mainCanvas.activeSelf);
            Assert.Null(OpenItemAction.runningAS);
            Press(item.mainCanvas.transform.Find("BackAction"));
            Assert.True(Wait(() => !Loaded("ItemScene")));
            Assert.True(Find<MainPageController>().mainCanvas.activeSelf);
        }

        // The item page's ARCore prompt (its AndroidARcoreCheckDig), hidden: on an Android device whose
        // ARCore is not installed the explore button runs the ARCore check first, which shows the prompt;
        // its cancel goes on to the lesson without AR, through LoadingScene, and is remembered.
        [Fact]
        public void ARCorePromptCancelGoesOnWithoutAR()
        {
            LogIn(5);
            Buy(4);
            var item = OpenItem("安培定则");
            var arcore = item.GetComponent<AndroidARcoreCheckDig>();
            Assert.False(arcore.dig.activeSelf);
            (Application.platform, GoogleARCore.Session.Availability) = (RuntimePlatform.Android, GoogleARCore.ApkAvailabilityStatus.SupportedNotInstalled);
            try
            {
                Press(item.tansuoBtn.transform);
                Assert.True(Wait(() => arcore.dig.activeSelf));
            }
            finally
            {
                (Application.platform, GoogleARCore.Session.Availability) = (RuntimePlatform.LinuxPlayer, GoogleARCore.ApkAvailabilityStatus.UnsupportedDeviceNotCapable);
            }
            // Cancel hides the prompt and the lesson goes on loading without AR.
            Press(arcore.cancelClick);
            Assert.False(arcore.dig.activeSelf);
            Assert.False(AppSetting.showARCoreStatusWindow);
            // Cancel cleared this static flag; it is set back to true so later tests see the
            // prompt enabled.
            AppSetting.showARCoreStatusWindow = true;
            Assert.True(Wait(() => Loaded("AmpereRuleController")));
            Assert.False(item.mainCanvas.activeSelf);
            Assert.True(Wait(() => !Loaded("LoadingScene")));
        }

        [Fact]
        public void BookShelfAndDetailStayLockedWhenLicenceRefused()
        {
            LogIn();
            var main = OpenMain();
            TopTab(2);
            var list = main.GetComponent<BookPullDownRefreshListView>().mLoopListView;
            Assert.True(Wait(() => Shown<BookItem>(list).Count == 2));
            var book = Shown<BookItem>(list)[0];
            Assert.Equal("物理实验图册", book.mainTitle.text);
            // The shelf card shows weijihuoObj for this book, and it stays shown after the refused
            // check below.
            Assert.True(book.weijihuoObj.activeSelf);
            Press(book.toDownloadBtn);
            Assert.True(Wait(() => Loaded("bookDemoScene")));
            var page = Find<NewBookController>();
            Assert.True(Wait(() => Asked("GET app/book/activeCheck")));
            // The detail page reads the book's state from the licence check and hides
            // hasActivedStateObj when the check refuses.
            Assert.True(Wait(() => !page.hasActivedStateObj.activeSelf));
            Assert.Equal("物理实验图册", page.mainTitle.text);
            Press(page.startBtn);
            // The licence check refuses, so the camera opens for the book's licence code.
            Assert.True(Wait(() => Field<QRCodeDecodeController>(page, "qrcodecontroller") != null));
            var scanner = page.qrcodeObj.GetComponent<QRCodeDecodeController>();
            Assert.False(page.activeFailedDig.activeSelf);
            // ScanFinished is polled until it takes the scanned text, which carries the book's id
            // and a licence code the server does not know.
            Assert.True(Wait(() => scanner.ScanFinished("https://app.example/?qrtype=book&activecode=K1&bookId=1")));
            // The unknown code fails with its message in the failure dialog, and the book stays
            // locked on the shelf.
            Assert.True(Wait(() => page.activeFailedDigText.text == "你输入的激活码不存在"));
            Assert.True(book.weijihuoObj.activeSelf);
            Press(page.activeFailedDig.transform.Find("close"));
            Assert.False(page.activeFailedDig.activeSelf);
        }

        [Fact]
        public void PhysicsIndexOpensLessonsAndTabsSwitchPages()
        {
            LogIn();
            var main = OpenMain();
            // Waits until the subject category data holds both entries, which the index's chapters
            // are matched against.
            Assert.True(Wait(() => XueKeCategaryDataSource.getTotalData().Count == 2));
            // The host's index: the first chapter names a product, the last none.
            var chapters = Find<WuliNavigationController>().itemParent.GetComponentsInChildren<Button>();
            Press(chapters[0]);
            Assert.True(Wait(() => Loaded("ItemScene")));
            // The first chapter opens the item page for its product, 安培定则.
            Assert.Equal("安培定则", OpenItemAction.mData.title);
            // The last chapter names no product, so a toast appears instead of a new scene.
            Press(chapters.Last(), 0);
            Assert.Equal("没用找到对应的知识", Toast);

            var tabs = Find<ToggleChange>();
            TopTab(4);
            // Tab 4's underline is Tab5Line; the first tab's underline is hidden.
            Assert.True(tabs.Tab5Line.activeSelf);
            Assert.False(tabs.Tab1Line.activeSelf);
            var maths = Find<ShuxueDateSource>().GetComponent<DownPullRefreshListView>();
            Assert.True(Wait(() => Shown<ResourceItem>(maths.mLoopListView).Count == 2));
            // As with the institution page, being the last sibling puts the maths page in front.
            Assert.Equal(main.shuxuePage.transform.parent.childCount - 1, main.shuxuePage.transform.GetSiblingIndex());
        }
    }
}
