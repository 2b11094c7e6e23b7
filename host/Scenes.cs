// The host's scene table: which root objects, with which of the app's classes, make each scene that
// the code loads, and the app's URL settings pointed at the web-server stand-in. The host and the
// tests both call Setup. The splash also holds the toast box that every scene's toasts use, and the
// kept receiver of the native notifications. A root is written "Type", "Name=Type" or
// "Name=TypeA+TypeB" (one object with several components). Classes are found by name in the app's
// assembly; a scene whose classes are not all built yet is left out. A null serialized field whose
// type is one of the app's classes is wired to the root of that class, as the scene file would; the
// store pages' lists (with their row prefabs) and card prefabs, the user centre's lists, downloads
// page, choice groups, birthday picker and hidden pages, the pages and dialogs that the code shows
// only later (hidden, the dialogs with their close), the orders page's tabs, the membership buy
// page's kinds, the SMS buttons' count-downs, the charge page's options and select page, the
// on-screen keyboard with the fields it types into, each array that the code indexes by a constant (blank entries), and the
// buttons and inputs bound to handlers that no code calls (and the pages' back buttons) are made as
// the scene file held them; the engine fills the rest with placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SuperScrollView;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.SceneParts;

namespace Host
{
    public static class Scenes
    {
        public const string Splash = "SplashScene";

        static readonly Assembly App = typeof(splashController).Assembly;

        // Told the name of each scene as it is built (the host prints it).
        public static Action<string> Log = s => { };

        static readonly string[][] Table =
        {
            new[] { "LoginScene", "yzmWebRequest", "LoginScript", "LoginScriptExe", "KeyBoard", "InputKeyboard" },
            new[] { "RegistScene", "yzmWebRequest", "RegistScript", "KeyBoard", "InputKeyboard" },
            new[] { "ForgetPsdScene", "yzmWebRequest", "ForgetPsdController", "KeyBoard", "InputKeyboard" },
            new[] { "FirstPage", "FirstSceneManager=MainPageController+ZhuTiDataSource+ZhuTiPullDownRefreshListView+BookDataSource+BookPullDownRefreshListView+NewCategaryDataSource+TuiJianXinPinDataSource+MainPageTabProvider+DownPullRefreshDataSource+DownPullRefreshListView+XueKeCategaryDataSource+SearchController", "NavigationBase", "shuxue=ShuxueDateSource+DownPullRefreshListView+XueKeCategaryDataSource", "jigou=JiGouPullDownRefreshListViewDataSource+DownPullRefreshListView", "wuli=WuliNavigationController", "tabs=ToggleChange" },
            new[] { "ItemScene", "ItemSceneManager=ItemSceneController+AndroidARcoreCheckDig", "MemberController" },
            new[] { "zhutiItemScene", "zhutiSceneManager=ZhuTiSceneController", "listView=zhutiDetailListView" },
            new[] { "UserSettingScene", "userCenterManager=UserCenterController+BindAndPhoneController+MyDownloadPage+MessagePageController+OrderController", "MemberController", "ZhiShiFeedBackController", "OrderDetailPage", "QiuZhiShiManager" },
            new[] { "ChargePage", "chargeManager=ChargePageController+iOSAppStorePay" },
            new[] { "zz_ForceWaitTime", "relaxPageCutdown" },
            new[] { "bookItemScene", "BookController" },
            new[] { "bookDemoScene", "bookDemoManager=NewBookController" },
            new[] { "LoadingScene", "LoadingScreen" },
        };

        // The scene file's lists: an owner's LoopListView2 gets the row prefab "RowPrefab", the row
        // script holding that many cards.
        static readonly Dictionary<Type, (Type row, Type card, int count)> Lists = new Dictionary<Type, (Type, Type, int)>
        {
            { typeof(MainPageController), (typeof(ListViewInit), typeof(ResourceItem), 4) },
            { typeof(DownPullRefreshListView), (typeof(ListViewInit), typeof(ResourceItem), 4) },
            { typeof(BookPullDownRefreshListView), (typeof(BookListViewInit), typeof(BookItem), 5) },
            { typeof(ZhuTiPullDownRefreshListView), (typeof(ZhuTiListViewInit), typeof(ZhuTiItem), 2) },
            { typeof(zhutiDetailListView), (typeof(zhutiDetailViewInit), typeof(zhutiDetailViewItem), 3) },
        };

        // A root whose list holds its own kind of card: the institution page, with the institution's cards.
        static readonly Dictionary<string, Type> CardsOfRoot = new Dictionary<string, Type>
        {
            { "jigou", typeof(JiGouResourceItem) },
        };

        // The physics index's chapter buttons, as WuliNavigationController reads them under itemParent:
        // two name products of the store data, the last names none.
        static readonly string[] PhysicsChapters = { "第1节 安培定则", "第2节 凸透镜成像", "第3节 浮力" };

        // The card prefabs that pages instantiate: owner, field, card script.
        static readonly (Type owner, string field, Type card)[] CardPrefabs =
        {
            (typeof(MainPageController), "ZhiShiCard", typeof(ResourceItem)),
            (typeof(BookDataSource), "bookPrefab", typeof(BookItem)),
        };

        // The lists whose rows are the row scripts themselves: owner, list field, and each row prefab
        // (the name the code asks for, the row script).
        static readonly (Type owner, string field, (string name, Type row)[] rows)[] RowLists =
        {
            (typeof(OrderController), "mLisetVeiw", new[] { ("item0", typeof(OrderListViewItem)) }),
            (typeof(ZhiShiFeedBackController), "mLoopListView", new[] { ("ItemPrefab1", typeof(ListItem12)), ("ItemPrefab2", typeof(ListItem13)) }),
        };

        // The SMS buttons that count down on themselves (their CountDownBtn's smsBtn), and the inputs
        // whose change events call a method of their owner: owner, button or (method, inputs).
        static readonly (Type owner, string field)[] CountDowns =
        {
            (typeof(LoginScriptExe), "yzmBtn"),
            (typeof(BindAndPhoneController), "changePhone2_1SMSbtn"),
        };
        static readonly (Type owner, string method, string[] inputs)[] Inputs =
        {
            (typeof(BindAndPhoneController), "setBtnActiveState", new[] { "phoneInput", "yzmInput" }),
            (typeof(LoginScript), "setLoginBtnActiveState", new[] { "phoneNum", "psd" }),
            (typeof(LoginScript), "setbangdingBtnActiveState", new[] { "bangdingPhone", "bangdingSms" }),
            (typeof(LoginScriptExe), "setLoginBtnActiveState", new[] { "phoneInput", "smsInput" }),
            (typeof(RegistScript), "setRegistBtnActiveState", new[] { "phoneNum", "psd", "yzm", "sms" }),
            (typeof(ForgetPsdController), "setRegistBtnActiveState", new[] { "phoneNum", "psd", "yzm", "sms" }),
        };

        // The handlers that the lost scenes bound to buttons in the inspector and that no code calls,
        // or that other code calls too (the pages' back): owner, place, handlers. The place is a field
        // of the owner that is the handlers' own button (a Button, or the object or image the button is
        // on); ending in "/", the page they act on, under which each gets a plain Button named after it;
        // empty, the same under the owner's object.
        static readonly (Type owner, string at, string handlers)[] Buttons =
        {
            (typeof(LoginScript), "LoginBtn", "doLogin"),
            (typeof(LoginScript), "youkedenglu", "noAcountLogin"),
            (typeof(LoginScript), "", "toRegistPage toFindPsdPage Exit"),
            (typeof(RegistScript), "RegistBtn", "doRegist"),
            (typeof(RegistScript), "getSmsYzmBtn", "getSmsCode"),
            (typeof(RegistScript), "", "toLoginPage Exit userProtocolClick"),
            (typeof(ForgetPsdController), "RegistBtn", "doFindPsd"),
            (typeof(ForgetPsdController), "getSmsYzmBtn", "getSmsCode"),
            (typeof(ForgetPsdController), "", "close"),
            (typeof(MainPageController), "", "userCenterClick toQRimageScanPage toDownloadPage"),
            (typeof(MainPageController), "noNetPage/", "refreshNet offLineMode"),
            (typeof(MainPageController), "successLoginDig/", "destroySuccessDig"),
            (typeof(ItemSceneController), "dingyueBtn", "showBuyPage"),
            (typeof(ItemSceneController), "bugPage/", "buyZhishi hideBuyPage"),
            (typeof(ItemSceneController), "tansuoBtn", "openResource"),
            (typeof(ItemSceneController), "UpdateAppDig/", "upDateVersion"),
            (typeof(ItemSceneController), "UpdateAppChoseDig/", "upDateVersion"),
            (typeof(ItemSceneController), "returnBtn", "returnProduct"),
            (typeof(ItemSceneController), "clsCacheImg", "clearCache"),
            (typeof(ItemSceneController), "xufeiObj", "huiyuanClick"),
            (typeof(ItemSceneController), "shoucangBtnNoLogin", "shoucangClickNoLogin"),
            (typeof(ItemSceneController), "mainCanvas/", "BackAction"),
            (typeof(AndroidARcoreCheckDig), "okClick", "okClickEvent"),
            (typeof(AndroidARcoreCheckDig), "cancelClick", "cancelClickEvent"),
            (typeof(ZhuTiSceneController), "", "back"),
            (typeof(UserCenterController), "", "back toXiaoxiPage toShezhiPage tozhishiFeedPage toOrderPage toZiliaoPage toGuanyuPage toFanKuiPage tohuancunPage toPurchasePage changeHeadImage saveQRcode developingToast"),
            (typeof(UserCenterController), "shezhiPage/", "loginOut"),
            (typeof(UserCenterController), "guanyuPage/", "VersionInfoClick"),
            (typeof(UserCenterController), "ziliaoPage/", "nichengClick xingbieClick xueliClick birthdayClick"),
            // The nickname page hides page2SubmitBtn (nichengClick): its input holds its own.
            (typeof(UserCenterController), "ziliao2Input/", "page2Submit"),
            (typeof(UserCenterController), "page2SubmitBtn", "page2Submit"),
            (typeof(UserCenterController), "feedbackCommitBtn", "feedBackBtnClick"),
            (typeof(UserCenterController), "huancunPage/", "backFromdownload"),
            (typeof(UserCenterController), "ziliaoSecondPage/", "SecondPageBack"),
            (typeof(UserCenterController), "deleteCacheBtn", "deleteCache"),
            (typeof(UserCenterController), "headImgFromChose/", "takephoto openGallery"),
            (typeof(MemberController), "buyPage/", "buy"),
            (typeof(QiuZhiShiManager), "", "show"),
            (typeof(QiuZhiShiManager), "main/", "submit"),
            (typeof(ChargePageController), "buyBtn", "Pay"),
            (typeof(ChargePageController), "", "back"),
            (typeof(BookController), "startBtn", "toDiscover"),
            (typeof(BookController), "rootUI/", "back"),
            (typeof(BookController), "scanUI/", "backFormScan"),
            (typeof(NewBookController), "updateAppDig/", "upDateVersion"),
        };

        // The pages and dialogs that the code shows only later, hidden until then: owner, page, and
        // the owner's controls on it (its buttons and inputs).
        static readonly (Type owner, string page, string controls)[] Hidden =
        {
            (typeof(LoginScript), "progressDig", ""),
            (typeof(LoginScriptExe), "progressDig", ""),
            (typeof(RegistScript), "progressDig", ""),
            (typeof(MainPageController), "noNetPage", ""),
            (typeof(UserCenterController), "ziliaoSecondPage", "ziliao2Input checkGroup xueliCheckGroup datePicker page2SubmitBtn"),
            (typeof(BookController), "scanUI", ""),
            (typeof(BookController), "ScanQRCodeCompont", ""),
            (typeof(NewBookController), "scanUI", "scanPageBackBtn"),
            (typeof(NewBookController), "ScanQRCodeCompont", ""),
        };

        // What else a scene file held for an owner: hidden pages, its options and their choices.
        static readonly Dictionary<Type, Action<Component>> Parts = new Dictionary<Type, Action<Component>>
        {
            // The cache list (huancunPage) is the downloads page that back closes, hidden until opened.
            { typeof(MyDownloadPage), c =>
            {
                GameObject page = Blank("huancunPage", c.transform);
                page.SetActive(false);
                c.GetComponent<UserCenterController>().huancunPage = ((MyDownloadPage)c).downloadPage = page;
            } },
            // The profile page's choice groups: two sexes and five school levels; its birthday picker
            // (Calendar), whose title steps out to the months and years, with its steps to the last
            // and next page and its 42 cells; the pages it opens (profile, messages, about, knowledge
            // feedback, settings, and feedback with its fields), hidden until opened, each with its
            // close. The roots shown at open are the ones that a page opened over the centre hides.
            { typeof(UserCenterController), c =>
            {
                var uc = (UserCenterController)c;
                uc.checkGroup = Choices("checkGroup", 2, c.transform);
                uc.xueliCheckGroup = Choices("xueliCheckGroup", 5, c.transform);
                var picker = Child(c.gameObject, "datePicker").AddComponent<Calendar>();
                uc.datePicker = picker.gameObject;
                picker.title = Key(uc.datePicker, "title", picker.up).gameObject.AddComponent<Text>();
                Key(uc.datePicker, "last", picker.last);
                Key(uc.datePicker, "next", picker.next);
                picker.cells = Enumerable.Range(0, 42).Select(i => Key(uc.datePicker, "cell" + i)).ToArray();
                foreach (string page in new[] { "ziliaoPage", "xiaoxiPage", "guanyuPage", "zhishiFeedPage", "shezhiPage" })
                    CloseButton(Page(uc, page));
                CloseButton(Page(uc, "fankuiPage", "name", "tel", "email", "message", "feedbackCommitBtn"));
                uc.canvasSet = c.gameObject.scene.GetRootGameObjects().Where(g => g.activeSelf).ToArray();
            } },
            // The account page and the pages it opens, hidden until opened, each with its controls:
            // changing the phone (the bound number, the old number's SMS check, the new number) and
            // unbinding (the bound logins, then the one to unbind).
            { typeof(BindAndPhoneController), c =>
            {
                Page(c, "mainPage", "tochangePhoneBtn", "tojiebangBtn");
                Page(c, "changePhonePage1", "tochangePhone2Btn");
                Page(c, "changePhonePage2_1", "changePhone2_1SMSbtn", "changePhone2_1yzmInput");
                Page(c, "changePhonePage2", "phoneInput", "yzmInput", "getSmsBtn", "changeConfirmBtn");
                Page(c, "jiebangPage1", "weixinBtn", "qqBtn");
                Page(c, "jiebangPage2", "jiebangBtn");
            } },
            // The user centre's orders page, hidden until opened, with its close and its three tabs in
            // one group (coins, memberships, products; the first is firstTab), each showing its orders
            // once chosen. The list's badges are art: blank sprites named after the fields.
            { typeof(OrderController), c =>
            {
                var orders = (OrderController)c;
                GameObject page = Page(c.GetComponent<UserCenterController>(), "orderPage");
                CloseButton(page);
                Toggle[] tabs = Choices("tabs", 3, page.transform).GetComponentsInChildren<Toggle>(true);
                orders.firstTab = tabs[0];
                for (int i = 0; i < tabs.Length; i++)
                {
                    int tab = i;
                    tabs[i].onValueChanged.AddListener(on => { if (on) orders.changeTab(tab); });
                }
                Sprites(c);
            } },
            // The membership buy page, hidden until opened, with its two kinds (popular science, school
            // physics) in one group, and the membership panel's buttons that open it on each kind; its
            // scan button opens the member-code scanner over the page, which gives the code back to it.
            { typeof(MemberController), c =>
            {
                var member = (MemberController)c;
                member.buyPage = Choices("buyPage", 2, c.transform);
                member.memberTypeToggles = member.buyPage.GetComponentsInChildren<Toggle>();
                member.buyPage.SetActive(false);
                for (int i = 0; i < member.memberTypeToggles.Length; i++)
                {
                    int kind = i;
                    Child(c.gameObject, "showBuyPageWithDefaultValue" + kind).AddComponent<Button>().onClick.AddListener(() => member.showBuyPageWithDefaultValue(kind));
                }
                Key(c.gameObject, "scanBtn", () => SceneManager.LoadSceneAsync("MemberCodeScanScene", LoadSceneMode.Additive));
            } },
            // The 18 and 48 coin options in one group, hidden until the price list names them, and the
            // select page (hidden until Pay), whose two choices pay by WeChat or Alipay.
            { typeof(ChargePageController), c =>
            {
                var page = (ChargePageController)c;
                ToggleGroup options = Blank("monerOptions", c.transform).AddComponent<ToggleGroup>();
                page.monerOptionsToggle = new[] { ChargePageController.coin18, ChargePageController.coin48 }.Select(coin =>
                {
                    GameObject option = Blank(coin, options.transform);
                    var info = option.AddComponent<ChargePageToggleTextColor>();
                    info.coinName = coin;
                    info.kexuebi = Blank("kexuebi", option.transform).AddComponent<Text>();
                    info.kexuebi.text = coin;
                    option.SetActive(false);
                    Toggle toggle = option.AddComponent<Toggle>();
                    toggle.group = options;
                    return toggle;
                }).ToArray();
                page.androidSelectPage = Blank("androidSelectPage", c.transform);
                Blank("weixinBtn", page.androidSelectPage.transform).AddComponent<Button>().onClick.AddListener(() => page.androidPay(PayWebRequestModel.payType_weixin));
                Blank("aliBtn", page.androidSelectPage.transform).AddComponent<Button>().onClick.AddListener(() => page.androidPay(PayWebRequestModel.payType_ali));
                page.androidSelectPage.SetActive(false);
            } },
            // The top tabs (subjects, popular science, books, institution, maths): toggles in one group,
            // the first on, each that turns on telling the header its index, which the main page's
            // header forwards; the institution tab is the one the main page and item page turn on.
            { typeof(ToggleChange), c =>
            {
                var tabs = (ToggleChange)c;
                tabs.mainPage = true;
                Toggle[] toggles = Choices("topTabs", 5, c.transform).GetComponentsInChildren<Toggle>();
                for (int i = 0; i < toggles.Length; i++)
                {
                    int index = i;
                    toggles[i].isOn = i == 0;
                    toggles[i].onValueChanged.AddListener(on => { if (on) tabs.TabChange(index); });
                }
                GameObject.Find("FirstSceneManager").GetComponent<MainPageController>().jigouTab = toggles[3].gameObject;
            } },
            // The popular-science page's fixed tabs before the category tabs (recommended, new, theme
            // packs): each tab's button shows its part of the page, as the category tabs' buttons do.
            { typeof(MainPageController), c =>
            {
                var main = (MainPageController)c;
                string[] fixedTabs = { "tuijianTab", "xinpinTab", "zhutiTab" };
                for (int i = 0; i < fixedTabs.Length; i++)
                {
                    int index = i;
                    ((GameObject)Held(c, fixedTabs[i])).GetComponent<ResoureTab>().btn.onClick.AddListener(() => main.changeTab(index));
                }
            } },
            // The search page (searchCanvas), hidden until the main page's search box opens it with the
            // history shown: its input, its search button, its back to the main page, and the page of
            // hot words and history that a search swaps for its results.
            { typeof(SearchController), c =>
            {
                var search = (SearchController)c;
                var main = c.GetComponent<MainPageController>();
                var canvas = (GameObject)Held(main, "searchCanvas");
                search.searchText = Blank("searchText", canvas.transform).AddComponent<InputField>();
                search.searchPage = Blank("searchPage", canvas.transform);
                search.remenLayout = Blank("remenLayout", search.searchPage.transform).transform;
                search.lishiLayout = Blank("lishiLayout", search.searchPage.transform).transform;
                Key(canvas, "search", () => search.doSearch(true));
                Key(canvas, "back", () => main.toSearchView(false));
                Key((GameObject)Held(main, "mainCanvas"), "searchBox", () => main.toSearchView(true)).onClick.AddListener(() => search.doSearch(false));
                canvas.SetActive(false);
            } },
            // The item's pages and dialogs, hidden until shown: the buy page with its texts and two
            // choices (by the day and by the week), the update dialogs each with its cancel (the one
            // with a file goes on), the close dialog with its reason, the return button and the
            // borrow days' holder. Its root is tagged, so opening a lesson or the member-code scanner
            // hides its canvas, which holds the membership panel and the buy and renew buttons. On it, the
            // ARCore dialog that Android's check shows (its texts, install and cancel buttons): once the
            // check goes on (cancel, installed or no ARCore), the item opens as on other platforms; install
            // clears the page's opening flag (through its setter, which no code calls), so that a later
            // tap on explore checks again.
            { typeof(ItemSceneController), c =>
            {
                var item = (ItemSceneController)c;
                var arcore = c.GetComponent<AndroidARcoreCheckDig>();
                Page(arcore, "dig", "ArcoreTitle", "content", "okButton", "cancelButton", "okClick", "cancelClick");
                arcore.onPlacedAction.AddListener(item.toDownloadScene);
                arcore.okClick.onClick.AddListener(() => item.setIsOpeningResourceValue(false));
                c.gameObject.tag = "ItemScene";
                foreach (GameObject part in new[] { item.mc.gameObject, (GameObject)Held(c, "dingyueBtn"), (GameObject)Held(c, "xufeiObj") })
                    part.transform.SetParent(((GameObject)Held(c, "mainCanvas")).transform, false);
                GameObject page = Page(c, "bugPage", "buyName", "dayPice", "weekPrice", "showPrice");
                Key(page, "day", () => item.dayOrWeekCheck(true));
                Key(page, "week", () => item.dayOrWeekCheck(false));
                Key(Page(c, "UpdateAppDig"), "cancelUpdate", () => item.cancelUpdate(false));
                Key(Page(c, "UpdateAppChoseDig"), "goon", () => item.cancelUpdate(true));
                Page(c, "closeDig", "closeReasonText");
                ((GameObject)Held(c, "returnBtn")).SetActive(false);
                ((Text)Held(c, "jieyueDaytext")).transform.SetParent(Child(c.gameObject, "jieyueDay", false).transform, false);
            } },
            // The order's details page, hidden until a row opens it, with its panels and texts and its close;
            // each order type's texts under its own panel (the wuli icon with the membership ones).
            { typeof(OrderDetailPage), c =>
            {
                Page(c, "objmem", "mainName_huiyuan", "shifu_huiyuan", "zongjia_huiyuan", "wuliIconObj");
                Page(c, "objCoin", "mainName_kexuebi", "shifu_kexuebi", "zongjia_kexuebi");
                Page(c, "objProduct", "mainName_chanpin", "shifu_chanpin", "zongjia_chanpin", "image_chanpin");
                CloseButton(Page(c, "detailsPage", "objProduct", "objmem", "objCoin", "createText", "payText", "completeText", "orderText", "payTypeText"));
            } },
            // The theme pack's buy page, hidden until opened, with its texts and its pay and close buttons.
            { typeof(ZhuTiSceneController), c => Page(c, "buyPage", "buyPageTitle", "buyPagePriceText", "buyPagePriceBtnText", "payKxbBtn", "buyPageCloseBtn") },
            // The book's dialogs, hidden until shown, each with its text (the refused one with the
            // shops' buttons) and its close, and its resource list with its title and back.
            { typeof(NewBookController), c =>
            {
                CloseButton(Page(c, "activeSuccessDig", "activeSuccessDigText"));
                CloseButton(Page(c, "cardbookactiveSuccessDig", "cardbookactiveSuccessDigText"));
                CloseButton(Page(c, "qrcodebookactiveSuccessDig", "qrcodebookactiveSuccessDigText"));
                CloseButton(Page(c, "activeFailedDig", "activeFailedDigText", "failedDigBuyBtn1", "failedDigBuyBtn2"));
                CloseButton(Page(c, "activeFailed1Dig"));
                CloseButton(Page(c, "updateAppDig", "updateAppDigText"));
                Page(c, "resourceListViewObj", "listMainTitle", "resourcePageBackBtn");
            } },
        };

        // A card's children that it finds by name or whose parent it hides; the last part of a path
        // that names a field of the card gets that field's component. The engine gives the card's
        // other fields their Text/Image/Button children.
        static readonly Dictionary<Type, string[]> CardParts = new Dictionary<Type, string[]>
        {
            { typeof(ResourceItem), new[] { "bg", "priceDayFreeBadge/priceDayFreeText" } },
        };

        public static void Setup(string serverBaseUrl)
        {
            NewUrlUtils.baseUrl = serverBaseUrl + "app/";
            NewUrlUtils.isDebug = true;
            UrlUtils.baseUrl = serverBaseUrl;
            UrlUtils.jihuoUrl = serverBaseUrl + "web/license/activeDeviceV1.json";
            UrlUtils.checkJihuoUrl = serverBaseUrl + "web/license/deviceActiveCheck.json";
            UrlUtils.leftJihuoTimes = serverBaseUrl + "web/license/licenseactiveCheck.json";
            UrlUtils.wxOrderGet = serverBaseUrl + "pay/unifiedorder";
            foreach (string[] row in Table)
                Add(row[0], row.Skip(1).ToArray());
            SceneTable.Register(Splash, () =>
            {
                Log("loading scene " + Splash);
                ToastCanvas();
                // The receiver of the native notifications, which send to it by name, kept across scenes.
                var notices = new GameObject(nameof(AndroidiOSNoticationCallBack));
                notices.AddComponent<DoNotDestroyOnLoad_perName>();
                notices.AddComponent<AndroidiOSNoticationCallBack>();
                new GameObject("splashController").AddComponent<splashController>();
            });
            ARRig.Register();
            DrasalorRig.Register();
            LegacyRig.Register();
            DalvidorRig.Register();
            ZennotiaRig.Register();
            TopLessonsRig.Register();
        }

        // The toast box that PublicFunction.Toast finds by name: kept across scenes, hidden until a
        // toast, with the size fitters that ToastUtils reads; the box keeps itself left by half its
        // width (AdjustToastBgSize).
        public static void ToastCanvas()
        {
            var canvas = new GameObject("ToastCanvas");
            var toast = canvas.AddComponent<ToastUtils>();
            canvas.AddComponent<DoNotDestroyOnLoad_perName>();
            var box = new GameObject("rt");
            box.transform.SetParent(canvas.transform, false);
            toast.rt = box.AddComponent<RectTransform>();
            box.AddComponent<AdjustToastBgSize>().rt = toast.rt;
            box.AddComponent<ContentSizeFitter>();
            var label = new GameObject("toastText");
            label.transform.SetParent(box.transform, false);
            toast.toastText = label.AddComponent<Text>();
            label.AddComponent<ContentSizeFitter>();
            box.SetActive(false);
        }

        public static void OpenSplash()
        {
            SceneManager.LoadScene(Splash);
        }

        static void Add(string scene, string[] roots)
        {
            var spec = new List<KeyValuePair<string, Type[]>>();
            foreach (string root in roots)
            {
                string[] parts = root.Split('=');
                Type[] types = parts[parts.Length - 1].Split('+').Select(n => App.GetType(n)).ToArray();
                if (types.Any(t => t == null))
                    return;
                spec.Add(new KeyValuePair<string, Type[]>(parts.Length > 1 ? parts[0] : types[0].Name, types));
            }
            SceneTable.Register(scene, () =>
            {
                Log("loading scene " + scene);
                Build(spec);
            });
        }

        static void Build(List<KeyValuePair<string, Type[]>> spec)
        {
            var made = new List<Component>();
            foreach (var root in spec)
            {
                var go = new GameObject(root.Key);
                foreach (Type t in root.Value)
                    made.Add(go.AddComponent(t));
            }
            foreach (Component c in made)
            {
                Dictionary<int, int> indexed = Indexed(c.GetType());
                for (Type t = c.GetType(); t != null && t.Assembly == App; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // A sprite set is art, lost with the scene file: two blank sprites (a normal and a pressed one).
                        if (f.FieldType == typeof(Sprite[]) && f.IsPublic && f.GetValue(c) == null)
                            f.SetValue(c, new[] { Resources.Load<Sprite>(f.Name + "0"), Resources.Load<Sprite>(f.Name + "1") });
                        if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType()) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            && f.GetValue(c) == null && indexed.TryGetValue(f.MetadataToken, out int n))
                            f.SetValue(c, Entries(f, n, c.transform));
                        if (f.FieldType.Assembly != App || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null)
                            continue;
                        // One on the same object first, as a scene's lists and their data sources are wired.
                        Component other = made.FirstOrDefault(o => o != c && o.gameObject == c.gameObject && f.FieldType.IsInstanceOfType(o))
                            ?? made.FirstOrDefault(o => o != c && f.FieldType.IsInstanceOfType(o));
                        if (other != null)
                            f.SetValue(c, other);
                    }
                }
            }
            foreach (WuliNavigationController nav in made.OfType<WuliNavigationController>())
                PhysicsIndex(nav);
            foreach (KeyBoard keyboard in made.OfType<KeyBoard>())
                Keyboard(keyboard, made.OfType<InputKeyboard>().Single(), made);
            // The prefabs are kept in the scene under an inactive holder: never awake there, active once copied.
            GameObject prefabs = null;
            foreach (Component c in made.Where(c => Lists.ContainsKey(c.GetType()) || CardPrefabs.Any(p => p.owner == c.GetType()) || RowLists.Any(r => r.owner == c.GetType())))
            {
                if (prefabs == null)
                {
                    prefabs = new GameObject("Prefabs");
                    prefabs.SetActive(false);
                }
                if (Lists.TryGetValue(c.GetType(), out var kind))
                    GiveList(c, kind.row, CardsOfRoot.TryGetValue(c.name, out Type card) ? card : kind.card, kind.count, prefabs.transform);
                foreach (var p in CardPrefabs.Where(p => p.owner == c.GetType()))
                    c.GetType().GetField(p.field).SetValue(c, Card(p.card, prefabs.transform, p.field).gameObject);
                foreach (var r in RowLists.Where(r => r.owner == c.GetType()))
                {
                    LoopListView2 list = ListView(c, r.field);
                    foreach (var (name, row) in r.rows)
                    {
                        var prefab = new GameObject(name, typeof(RectTransform), row);
                        prefab.transform.SetParent(prefabs.transform, false);
                        list.mItemPrefabDataList.Add(new ItemPrefabConfData { mItemPrefab = prefab });
                    }
                }
            }
            foreach (Component c in made)
            {
                foreach (var b in CountDowns.Where(b => b.owner == c.GetType()))
                {
                    var button = (Button)Part(c, b.field);
                    button.gameObject.AddComponent<CountDownBtn>().smsBtn = button;
                }
                foreach (var w in Inputs.Where(w => w.owner == c.GetType()))
                {
                    foreach (string input in w.inputs)
                        ((InputField)Held(c, input)).onValueChanged.AddListener(s => c.GetType().GetMethod(w.method).Invoke(c, null));
                }
                if (Parts.TryGetValue(c.GetType(), out var part))
                    part(c);
                foreach (var h in Hidden.Where(h => h.owner == c.GetType()))
                    Page(c, h.page, h.controls.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            // Once the pages above are in place.
            foreach (Component c in made)
            {
                foreach (var b in Buttons.Where(b => b.owner == c.GetType()))
                {
                    object place = b.at == "" ? c : Held(c, b.at.TrimEnd('/'));
                    GameObject go = place as GameObject ?? ((Component)place).gameObject;
                    foreach (string handler in b.handlers.Split(' '))
                    {
                        Button button = b.at == "" || b.at.EndsWith("/") ? Child(go, handler).AddComponent<Button>() : go.GetComponent<Button>() ?? go.AddComponent<Button>();
                        button.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), c, handler));
                    }
                }
            }
        }

        // The arrays that the code of a type indexes by a constant (ldfld a; ldc.i4 n; ldelem), by field
        // token, with the length that the highest index needs.
        static Dictionary<int, int> Indexed(Type type)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var length = new Dictionary<int, int>();
            for (Type t = type; t != null && t.Assembly == App; t = t.BaseType)
            {
                // Lambdas, closures and coroutines are compiled into nested types.
                foreach (MethodBase m in t.GetNestedTypes(all).Append(t).SelectMany(n => n.GetMethods(all).Concat<MethodBase>(n.GetConstructors(all))))
                {
                    byte[] il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
                    foreach (int i in Starts(il))
                    {
                        int n = ConstantIndex(il, i), field = n > 0 ? BitConverter.ToInt32(il, i + 1) : 0;
                        if (n > 0)
                            length[field] = Math.Max(length.TryGetValue(field, out int known) ? known : 0, n);
                    }
                }
            }
            return length;
        }

        // n blank entries for an array field, named after it: objects, their components or assets.
        static Array Entries(FieldInfo f, int n, Transform parent)
        {
            Type e = f.FieldType.GetElementType();
            Array a = Array.CreateInstance(e, n);
            for (int i = 0; i < n; i++)
            {
                a.SetValue(e == typeof(GameObject) ? Blank(f.Name + i, parent)
                    : typeof(Component).IsAssignableFrom(e) ? Blank(f.Name + i, parent).GetComponent(e) : Resources.Load(f.Name + i, e), i);
            }
            return a;
        }

        // A blank object named after the owner's field, holding a component of the field's type, set on the field.
        static Component Part(Component owner, string field)
        {
            FieldInfo f = owner.GetType().GetField(field);
            Component part = Blank(field, owner.transform).AddComponent(f.FieldType);
            f.SetValue(owner, part);
            return part;
        }

        // What the owner's field holds, a blank part named after it (as the engine would make) if the scene set none yet.
        static object Held(Component owner, string field)
        {
            FieldInfo f = owner.GetType().GetField(field);
            if (f.GetValue(owner) == null)
                f.SetValue(owner, f.FieldType == typeof(GameObject) ? Blank(field, owner.transform) : (object)Part(owner, field));
            return f.GetValue(owner);
        }

        // A blank group of n blank toggles, named after the group: one of them on turns the others off.
        static GameObject Choices(string name, int n, Transform parent)
        {
            GameObject group = Blank(name, parent);
            ToggleGroup choices = group.AddComponent<ToggleGroup>();
            for (int i = 0; i < n; i++)
                Blank(name + i, group.transform).AddComponent<Toggle>().group = choices;
            return group;
        }

        // A page of the owner (its field), hidden until opened, with the owner's controls (its fields) under it.
        internal static GameObject Page(Component owner, string field, params string[] controls)
        {
            GameObject page = Blank(field, owner.transform);
            page.SetActive(false);
            owner.GetType().GetField(field).SetValue(owner, page);
            foreach (string control in controls)
            {
                object part = Held(owner, control);
                (part as GameObject ?? ((Component)part).gameObject).transform.SetParent(page.transform, false);
            }
            return page;
        }

        static LoopListView2 ListView(Component owner, string field)
        {
            var go = new GameObject(field, typeof(RectTransform));
            go.transform.SetParent(owner.transform, false);
            var list = go.AddComponent<LoopListView2>();
            owner.GetType().GetField(field).SetValue(owner, list);
            return list;
        }

        static void PhysicsIndex(WuliNavigationController nav)
        {
            nav.itemParent = new GameObject("itemParent", typeof(RectTransform)).transform;
            nav.itemParent.SetParent(nav.transform, false);
            foreach (string chapter in PhysicsChapters)
            {
                var button = new GameObject(chapter, typeof(RectTransform), typeof(Button));
                button.transform.SetParent(nav.itemParent, false);
                var text = new GameObject("Text", typeof(RectTransform), typeof(Text));
                text.transform.SetParent(button.transform, false);
                text.GetComponent<Text>().text = chapter;
            }
        }

        // The on-screen keyboard, below the screen until shown: the letter panel and the digit panel
        // (hidden), each with its case key (ignored on digits) and its switch to the other, and the
        // delete and done keys; its keys type into the InputKeyboard. A tap on each of the scene's
        // HideVirtualKeyboard fields (which ask for no system keyboard) makes that field the input
        // and shows the keyboard.
        static void Keyboard(KeyBoard kb, InputKeyboard input, List<Component> made)
        {
            kb.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(0, -230);
            kb.inputRT = input.gameObject;
            (input.xuanzhongkuang, input.weixuanzhongkuang) = (Resources.Load<Sprite>("xuanzhongkuang"), Resources.Load<Sprite>("weixuanzhongkuang"));
            kb.zimuMain = Child(kb.gameObject, "zimuMain");
            kb.fuhaoMain = Child(kb.gameObject, "fuhaoMain", false);
            kb.btns = "abcdefghijklmnopqrstuvwxyz".Select(k => Key(kb.zimuMain, k.ToString()))
                .Concat("0123456789".Select(k => Key(kb.fuhaoMain, k.ToString()))).ToArray();
            kb.zimus = kb.btns.Take(26).Select(b => b.GetComponentInChildren<Text>()).ToArray();
            kb.daxiaoxieQiehuan1 = Key(kb.zimuMain, "daxiaoxieQiehuan1", kb.changeDaxiaoxie).gameObject.AddComponent<Image>();
            kb.daxiaoxieQiehuan2 = Key(kb.fuhaoMain, "daxiaoxieQiehuan2", kb.changeDaxiaoxie).gameObject.AddComponent<Image>();
            kb.daxiaoxieQiehuan1.sprite = kb.daxiaoxieQiehuan2.sprite = kb.daxiaoxieSprites[0];
            Key(kb.zimuMain, "fuhao", () => kb.fuhaoOrzimu(true));
            Key(kb.fuhaoMain, "zimu", () => kb.fuhaoOrzimu(false));
            Key(kb.gameObject, "backClick", kb.backClick);
            Key(kb.gameObject, "dismiss", kb.dismiss);
            foreach (Component owner in made)
            {
                foreach (FieldInfo f in owner.GetType().GetFields().Where(f => f.FieldType == typeof(HideVirtualKeyboard)))
                {
                    var field = (HideVirtualKeyboard)Part(owner, f.Name);
                    var tap = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
                    tap.callback.AddListener(e =>
                    {
                        input.setCurInput(field);
                        kb.show();
                    });
                    field.gameObject.AddComponent<EventTrigger>().triggers.Add(tap);
                }
            }
        }

        // A key that types its label (the label is its child Text), and one that does what it is pressed for.
        static Button Key(GameObject panel, string label)
        {
            var key = Child(panel, label).AddComponent<Button>();
            Child(key.gameObject, "Text").AddComponent<Text>().text = label;
            return key;
        }

        // A plain button under the panel, joined to its handler as the scene joins it.
        internal static Button Key(GameObject panel, string name, UnityAction press)
        {
            var key = Child(panel, name).AddComponent<Button>();
            key.onClick.AddListener(press);
            return key;
        }

        static void GiveList(Component owner, Type rowType, Type cardType, int count, Transform prefabs)
        {
            LoopListView2 list = ListView(owner, "mLoopListView");
            var row = new GameObject("RowPrefab", typeof(RectTransform));
            row.transform.SetParent(prefabs, false);
            var script = row.AddComponent(rowType);
            FieldInfo cards = rowType.GetFields().First(f => f.FieldType == typeof(List<>).MakeGenericType(cardType));
            var items = (System.Collections.IList)Activator.CreateInstance(cards.FieldType);
            for (int i = 0; i < count; i++)
                items.Add(Card(cardType, row.transform, cardType.Name + i));
            cards.SetValue(script, items);
            list.mItemPrefabDataList.Add(new ItemPrefabConfData { mItemPrefab = row });
        }

        static Component Card(Type type, Transform parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            var card = go.AddComponent(type);
            foreach (string path in CardParts.Where(p => p.Key.IsAssignableFrom(type)).SelectMany(p => p.Value))
            {
                Transform t = go.transform;
                foreach (string part in path.Split('/'))
                {
                    var child = new GameObject(part, typeof(RectTransform));
                    child.transform.SetParent(t, false);
                    t = child.transform;
                }
                FieldInfo f = type.GetField(t.name);
                if (f != null)
                    f.SetValue(card, t.gameObject.AddComponent(f.FieldType));
            }
            Sprites(card);
            return card;
        }

        // Its sprites are art: blank ones named after the fields.
        static void Sprites(Component owner)
        {
            foreach (FieldInfo f in owner.GetType().GetFields().Where(f => f.FieldType == typeof(Sprite)))
                f.SetValue(owner, Resources.Load<Sprite>(f.Name));
        }
    }
}
