// User centre, orders, coins and membership, quiz, notifications, the lessons' rest break and menu,
// and the small shell jobs, each through its scene's own script as the host builds the scene, against
// the web-server stand-in.
// Logout is tested in AccountTests.
using System;
using System.IO;
using System.Linq;
using SuperScrollView;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class UserCentreTests : AppTest
    {
        public UserCentreTests()
        {
            UserCenterController.cacheUserData = null;
            UserCenterController.toDownloadPageFlag = false;
        }

        public override void Dispose()
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
            base.Dispose();
        }

        // A part that the scene held, by its path under the parent.
        static T Part<T>(Component parent, string name) { return parent.transform.Find(name).GetComponent<T>(); }

        // The user centre as FirstPage's user-centre button opens it (again: after the centre's back).
        UserCenterController OpenUserCentre()
        {
            if (!Loaded("FirstPage"))
                Open("FirstPage", 1);
            if (Loaded("UserSettingScene"))
                Tap(Find<UserCenterController>(), "back");
            Tap(Find<MainPageController>(), "userCenterClick");
            Assert.True(Wait(() => Loaded("UserSettingScene")));
            var uc = Find<UserCenterController>();
            Assert.True(Wait(() => uc.kexuebiNum.text != ""));
            return uc;
        }

        // The user's tap on the button the scene named after the handler, under the page given.
        static void Tap(Component page, string handler, int frames = 1) { Press(page.transform.Find(handler), frames); }

        [Fact]
        public void ProfileEditsAreStoredAndShown()
        {
            var u = LogIn(splash: true);
            var uc = OpenUserCentre();
            Assert.Equal("未设置", uc.xingbieText.text);
            Tap(uc, "toZiliaoPage");
            Tap(uc.ziliaoPage.transform, "nichengClick");
            Assert.False(uc.page2SubmitBtn.activeSelf);
            uc.ziliao2Input.text = "小明";
            Tap(uc.ziliao2Input, "page2Submit");
            Assert.True(Wait(() => uc.nichengText.text == "小明" && Toast == "修改成功"));
            // A second choice of a group wins over the first.
            Tap(uc.ziliaoPage.transform, "xingbieClick");
            Press(uc.checkGroup.GetComponentsInChildren<Toggle>()[0]);
            Press(uc.checkGroup.GetComponentsInChildren<Toggle>()[1]);
            Press(uc.page2SubmitBtn.transform);
            Assert.True(Wait(() => uc.xingbieText.text == "女"));
            Tap(uc.ziliaoPage.transform, "xueliClick");
            Press(uc.xueliCheckGroup.GetComponentsInChildren<Toggle>()[3]);
            Press(uc.xueliCheckGroup.GetComponentsInChildren<Toggle>()[4]);
            Press(uc.page2SubmitBtn.transform);
            Assert.True(Wait(() => uc.xueliText.text == "其他"));
            // The picker's title steps out to the years, back to 2010, then in to March and its 5th.
            Tap(uc.ziliaoPage.transform, "birthdayClick");
            var picker = uc.datePicker.GetComponent<Calendar>();
            Func<string, Button> cell = label => picker.cells.FirstOrDefault(c => c.gameObject.activeSelf && c.GetComponentInChildren<Text>().text == label);
            Press(picker.title);
            Press(picker.title);
            while (cell("2010") == null)
                Tap(picker, "last");
            Press(cell("2010"));
            Assert.Equal("2010年", picker.title.text);
            Press(cell("3"));
            Press(cell("5"));
            Press(uc.page2SubmitBtn.transform);
            Assert.True(Wait(() => uc.shengriText.text == "2010年3月5日"));
            Assert.Equal(("小明", "女", "其他", "2010年3月5日"), (u.Alias, u.Sex, u.Education, u.Birthday));
            // The second page's back drops an unsaved edit; the profile's close goes back to the centre.
            Tap(uc.ziliaoPage.transform, "nichengClick");
            uc.ziliao2Input.text = "小红";
            Tap(uc.ziliaoSecondPage.transform, "SecondPageBack");
            Assert.Equal(("小明", "", false), (uc.nichengText.text, uc.ziliao2Input.text, uc.ziliaoSecondPage.activeSelf));
            Tap(uc.ziliaoPage.transform, "close");
            Assert.False(uc.ziliaoPage.activeSelf);
            Tap(uc, "toGuanyuPage");
            Assert.True(uc.guanyuPage.activeSelf);
            UserCenterController.cacheUserData = null;
            uc = OpenUserCentre();
            Assert.True(Wait(() => uc.nichengText.text == "小明" && uc.xueliText.text == "其他"));
        }

        // The member-code scanner, opened over the centre (which it hides, scan button too), is left
        // by its back without a code.
        [Fact]
        public void MemberScannerIsLeftWithoutACode()
        {
            LogIn(splash: true);
            var member = OpenUserCentre().memberController;
            Tap(member, "scanBtn");
            Assert.True(Wait(() => Loaded("MemberCodeScanScene")));
            Assert.False(member.transform.Find("scanBtn").gameObject.activeInHierarchy);
            Tap(Find<MemBerCodeScanController>(), "back");
            Assert.False(Loaded("MemberCodeScanScene"));
            Assert.True(member.transform.Find("scanBtn").gameObject.activeInHierarchy);
        }

        [Fact]
        public void FeedbackIsSentAndEmptyOneRefused()
        {
            LogIn(splash: true);
            var uc = OpenUserCentre();
            Tap(uc, "toFanKuiPage");
            (uc.name.text, uc.tel.text, uc.email.text, uc.message.text) = ("张三", Phone, "a@b.cn", "");
            Press(uc.feedbackCommitBtn, 0);
            Assert.Equal("未填写完整信息", Toast);
            uc.message.text = "   ";
            Press(uc.feedbackCommitBtn, 0);
            Assert.False(uc.feedbackCommitBtn.interactable);
            Assert.True(Wait(() => uc.feedbackCommitBtn.interactable && Toast != "未填写完整信息"));
            Assert.Empty(Server.Feedback);
            uc.message.text = "希望增加化学实验";
            Press(uc.feedbackCommitBtn);
            Assert.True(Wait(() => Toast == "提交成功"));
            Assert.EndsWith(": 希望增加化学实验", Assert.Single(Server.Feedback));
            Assert.Equal("", uc.message.text);
        }

        [Fact]
        public void CachedResourcesAreListedAndDeleted()
        {
            LogIn(splash: true);
            var items = new[] { "a", "b" }.Select(n => new ZhiShiItemBean { title = "课" + n, resourcefileAndroid = "http://x/res/" + n + ".unity3d", version = "1" }).ToList();
            NewCategaryDataSource.totalDatas = items;
            TuiJianXinPinDataSource.tuijianAndxinpinDatas = new System.Collections.Generic.List<ZhiShiItemBean>();
            foreach (var it in items)
                ZhishiCacheManager.getInstance().saveCache(it, new byte[2048]);
            var uc = OpenUserCentre();
            var downloads = uc.GetComponent<MyDownloadPage>();
            Assert.Equal("2", downloads.downloadCountText.text);
            Tap(uc, "tohuancunPage", 0);
            var rows = uc.cacheUiParent.GetComponentsInChildren<UserCenterCacheItemUI>();
            Assert.Equal(new[] { "课b", "课a" }, rows.Select(r => r.titleText.text));
            EngineLoop.RunFrames(1);
            Assert.False(uc.deleteCacheBtn.interactable);
            Press(rows[1].check);
            Press(uc.deleteCacheBtn);
            Assert.False(ZhishiCacheManager.getInstance().resourceHaveExist(items[0]));
            Assert.True(ZhishiCacheManager.getInstance().resourceHaveExist(items[1]));
            Assert.Single(uc.cacheUiParent.GetComponentsInChildren<UserCenterCacheItemUI>());
            Assert.Equal("删除成功！", Toast);
            Tap(uc.huancunPage.transform, "backFromdownload");
            Assert.Equal(("1", false), (downloads.downloadCountText.text, uc.huancunPage.activeSelf));
        }

        [Fact]
        public void CoinRechargeStaysUnpaidUntilPaid()
        {
            var u = LogIn(splash: true);
            Open("ChargePage", 1);
            var page = Find<ChargePageController>();
            var (coin18, coin48) = (page.monerOptionsToggle[0], page.monerOptionsToggle[1]);
            Assert.True(Wait(() => page.CoinValueText.text == "0" && coin48.gameObject.activeSelf));
            Press(coin18);
            Press(coin48);
            Assert.False(page.androidSelectPage.activeSelf);
            Press(page.buyBtn);
            Assert.True(page.androidSelectPage.activeSelf);
            // The select page's Alipay choice orders the second choice and hands the order to the pay
            // bridge, which does nothing here: the pay SDK's answer (PaySuccessNotify) is the test's own.
            Press(Part<Button>(page.androidSelectPage.transform, "aliBtn"));
            Assert.True(Wait(() => page.buyBtn.interactable));
            var order = Assert.Single(Server.Orders);
            Assert.Equal((order.Number, "20", "48科学币", false), (RuntimeOrderInfo.orderNum, order.PayType, order.Name, order.Paid));
            PaySuccessNotify.notify(true);
            Assert.True(page.progress.activeSelf);
            Assert.True(Wait(() => !page.progress.activeSelf));
            Assert.Equal("0", page.CoinValueText.text);
            Assert.True(Server.MarkPaid(order.Number));
            PaySuccessNotify.notify(true);
            Assert.True(Wait(() => page.CoinValueText.text == "48"));
            Assert.Equal(48, u.Coins);
            Press(page.transform.Find("back"));
            Assert.False(Loaded("ChargePage"));
        }

        [Fact]
        public void MembershipOrderShowsMembershipOnlyWhenPaid()
        {
            var u = LogIn(30, true);
            var uc = OpenUserCentre();
            Assert.Equal("30科学币", uc.kexuebiNum.text);
            var member = uc.memberController;
            Assert.Equal("未开通", member.kepuStateText.text);
            // The panel's scan button opens the member-code scanner, whose scan goes back to the panel.
            Tap(member, "scanBtn");
            Assert.True(Wait(() => Loaded("MemberCodeScanScene")));
            Find<MemBerCodeScanController>().qrcodecontroller.ScanFinished("NOPE");
            Assert.True(Wait(() => Toast == "激活码不存在"));
            Assert.False(Loaded("MemberCodeScanScene"));
            // Opened on popular science, the buy page orders the kind chosen next.
            Tap(member, "showBuyPageWithDefaultValue0");
            Assert.True(Wait(() => member.memberTypeToggles[1].GetComponentInChildren<Text>().text == "初中物理会员 298元/年"));
            Press(member.memberTypeToggles[1]);
            Tap(member.buyPage.transform, "buy");
            Assert.True(Wait(() => Server.Orders.Count == 1));
            // Unpaid, the refresh (seen by the coins the user spent meanwhile) shows no membership.
            u.Coins = 20;
            PaySuccessNotify.notify(true);
            Assert.True(Wait(() => uc.kexuebiNum.text == "20科学币"));
            Assert.Equal("未开通", member.wuliStateText.text);
            Assert.Null(u.WuliEnd);
            Server.MarkPaid(Server.Orders[0].Number);
            PaySuccessNotify.notify(true);
            Assert.True(Wait(() => member.wuliStateText.text != "未开通"));
            string end = DateTime.Now.AddDays(365).ToString("yyyy-MM-dd");
            Assert.Equal(("初中物理会员 有效期至" + end, "未开通", "会员有效期:" + end), (member.wuliStateText.text, member.kepuStateText.text, uc.memberTime.text));
        }

        [Fact]
        public void OrdersShowInTheirTabs()
        {
            var u = LogIn(100, true);
            string coin = null, vip = null;
            bool bought = false;
            PayWebRequestModel.coinPurchase("1", "10", "18", (s, r, m) => coin = (string)r);
            PayWebRequestModel.huiyuanPurchase("10", "1", (s, r, m) => vip = (string)r);
            Assert.True(Wait(() => coin != null && vip != null));
            Server.MarkPaid(coin);
            Server.MarkPaid(vip);
            PayWebRequestModel.buyZhiShiItem("1", "20", (s, r, m) => bought = s);
            Assert.True(Wait(() => bought));
            var uc = OpenUserCentre();
            var orders = Find<OrderController>();
            Assert.False(uc.orderPage.activeSelf);
            Tap(uc, "toOrderPage");
            Toggle[] tabs = uc.orderPage.GetComponentsInChildren<Toggle>();
            Func<OrderListViewItem> row = () => orders.mLisetVeiw.GetShownItemByIndex(0)?.GetComponent<OrderListViewItem>();
            Assert.True(Wait(() => row() != null));
            Assert.Equal(("18科学币", true, "充值成功"), (row().coinNameText.text, row().coinTypeObj.activeSelf, row().BuyText.text));
            // The user taps a tab, again after the first until its list has come (the other tabs'
            // replies only store their lists).
            Func<int, Func<OrderListViewItem, GameObject>, bool> tab = (i, kind) => Wait(() =>
            {
                Press(tabs[0]);
                Press(tabs[i]);
                return row() != null && kind(row()).activeSelf;
            });
            Assert.True(tab(1, r => r.memberTypeObj));
            Assert.Equal(("科普知识会员", false, false), (row().memberText.text, row().coinTypeObj.activeSelf, tabs[0].isOn));
            Assert.Equal("kepuSprite", row().memberImage.sprite.name);
            Assert.True(tab(2, r => r.productTypeObj));
            Assert.Equal(("火箭升空", false), (row().productNameText.text, row().memberTypeObj.activeSelf));
            Assert.Equal(1, orders.mLisetVeiw.ShownItemCount);
            // A row opens its details over the list; their close goes back to it, where another row opens its own (the first's texts hidden).
            GameObject details = orders.detailPage.detailsPage;
            Assert.False(details.activeSelf);
            Press(row().clickBtn);
            Assert.Equal(("火箭升空", "<color=#333333>实付：</color>10科学币", true), (orders.detailPage.mainName_chanpin.text, orders.detailPage.shifu_chanpin.text, orders.detailPage.objProduct.activeSelf));
            Press(details.transform.Find("close"));
            Assert.False(details.activeSelf);
            Assert.True(tab(1, r => r.memberTypeObj));
            Press(row().clickBtn);
            Assert.Equal(("科普知识会员", true, false), (orders.detailPage.mainName_huiyuan.text, orders.detailPage.objmem.activeSelf, orders.detailPage.mainName_chanpin.gameObject.activeInHierarchy));
            Assert.Equal(108, u.Coins);
        }

        // A failed submit (the server answers an HTML error page) tells of the failed connection and
        // keeps the form with what the user wrote.
        [Fact]
        public void AskForKnowledgeThatFailsKeepsTheForm()
        {
            LogIn(splash: true);
            OpenUserCentre();
            var ask = Find<QiuZhiShiManager>();
            Server.Route("POST app/usercenter/userinterest", r => new Server.Reply { Status = 502, ContentType = "text/html", Data = System.Text.Encoding.UTF8.GetBytes("<html>502 Bad Gateway</html>") });
            Tap(ask, "show");
            (ask.name.text, ask.content.text) = ("火山", "想看火山喷发的实验");
            Tap(ask.main.transform, "submit");
            Assert.True(Wait(() => Toast == "与服务器连接失败！请检查网络或稍后再试！"));
            Assert.True(ask.main.activeSelf);
            Assert.Equal(("火山", "想看火山喷发的实验"), (ask.name.text, ask.content.text));
        }

        [Fact]
        public void AskForKnowledgeListsAnswersAndReplies()
        {
            LogIn(splash: true);
            OpenUserCentre();
            var ask = Find<QiuZhiShiManager>();
            Tap(ask, "show");
            (ask.name.text, ask.content.text) = ("火山", "想看火山喷发的实验");
            Tap(ask.main.transform, "submit");
            Assert.True(Wait(() => Toast == "提交成功，该知识上架后将通知您"));
            var q = Assert.Single(Server.Questions);
            Assert.Equal("想看火山喷发的实验", q.Detail);
            Server.Answer(q.Id, "下月上架");
            // Opened again, the user centre lists the question with its answer.
            var fb = OpenUserCentre().zhiShiFeedBackController;
            Assert.True(Wait(() => fb.mLoopListView.ShownItemCount == 1));
            var head = fb.mLoopListView.GetShownItemByIndex(0).GetComponent<ListItem12>();
            Assert.Equal(("火山", true, true), (head.mTitleText.text, head.newMessageFlag.activeSelf, fb.unreadDot.activeSelf));
            Press(head.mButton);
            Assert.Equal(4, fb.mLoopListView.ShownItemCount);
            Assert.False(fb.unreadDot.activeSelf);
            var answer = fb.mLoopListView.GetShownItemByIndex(1).GetComponent<ListItem13>();
            Assert.Equal(("下月上架", "pelrorex:"), (answer.mNameText.text, answer.formUser.text));
            var input = fb.mLoopListView.GetShownItemByIndex(3).GetComponent<ListItem13>();
            Assert.True(input.inputObj.activeSelf);
            input.inputText.text = "能加上岩浆吗";
            Press(input.replyBtn);
            Assert.True(Wait(() => q.Answers.Count == 2 && fb.mLoopListView.ShownItemCount == 5));
            Assert.Equal(("能加上岩浆吗", "您："), (fb.mLoopListView.GetShownItemByIndex(2).GetComponent<ListItem13>().mNameText.text, fb.mLoopListView.GetShownItemByIndex(2).GetComponent<ListItem13>().formUser.text));
            Assert.True(Wait(() => q.ReadStatus == 20));
            Press(fb.mLoopListView.GetShownItemByIndex(0).GetComponent<ListItem12>().mdeleteBtn);
            Assert.True(Wait(() => Server.Questions.Count == 0 && fb.mLoopListView.ShownItemCount == 0));
        }

        // The lesson's quiz in a lesson scene that LoadingScreen opens by path (as the AR library's
        // open does; the native app would give the product, here the test): the exam button shows
        // once the quiz arrives, and three answers are scored and sent.
        [Fact]
        public void QuizAfterLessonScoresAnswers()
        {
            LogIn(splash: true);
            OpenItemAction.libOPenType = "path";
            OpenItemAction.mData = new ZhiShiItemBean { id = 1 };
            OpenLesson("LaunchController");
            var view = Find<ExamView>();
            Assert.True(Wait(() => view.examBtn.gameObject.activeInHierarchy));
            Assert.False(view.bg.gameObject.activeSelf);
            Press(view.examBtn);
            Assert.True(view.bg.gameObject.activeSelf);
            Assert.Equal("水在标准大气压下的沸点是多少？", view.questionText.text);
            foreach (var (pick, next) in new[] { (2, "光在真空中的传播速度约为多少？"), (1, "地球绕太阳公转一周约需多长时间？"), (2, "") })
            {
                Press(view.textViewShort.mList[pick].button);
                Assert.True(Wait(() => next == "" ? view.resultPage.activeSelf : view.questionText.text == next));
            }
            Assert.Equal(new[] { true, true, false }, view.btnStarsTg.Select(t => t.isOn));
            Assert.True(Wait(() => Asked("POST app/product/exam/commit")));
            ExamBean again = null;
            UserWebRequestModel.exam(1, (s, r, m) => again = (ExamBean)r);
            Assert.True(Wait(() => again != null));
            Assert.Equal(2, again.score);
        }

        [Fact]
        public void NotificationsAreStoredAndListed()
        {
            LogIn(splash: true);
            // The native side sends each notification to the receiver by its name, as UnitySendMessage does.
            var receiver = GameObject.Find("AndroidiOSNoticationCallBack");
            receiver.SendMessage("callBack", "{\"title\":\"新课上架\",\"content\":\"火山实验已上线\",\"website\":\"\"}");
            receiver.SendMessage("callBack", "{\"title\":\"活动\",\"content\":\"会员八折\",\"website\":\"http://x\"}");
            var path = Path.Combine(Application.persistentDataPath, "Notification", "Notification.json");
            Assert.Contains("火山实验已上线", File.ReadAllText(path));
            var uc = OpenUserCentre();
            var page = uc.GetComponent<MessagePageController>();
            Tap(uc, "toXiaoxiPage");
            var rows = page.messageContent.GetComponentsInChildren<NotificationListViewItem>();
            Assert.Equal(new[] { "活动", "新课上架" }, rows.Select(r => r.title.text));
            Assert.True(rows[0].weiduObj.activeSelf);
            Assert.False(rows[1].detailBtn.gameObject.activeSelf);
            Assert.All(MessageJsonManager.getSavedMessage().data, b => Assert.True(b.opened));
        }

        [Fact]
        public void ToastShowsTextForTwoSeconds()
        {
            OpenSplash();
            PublicFunction.Toast("已保存");
            var toast = GameObject.Find("ToastCanvas").GetComponent<ToastUtils>();
            Assert.Equal(("已保存", true), (toast.toastText.text, toast.rt.gameObject.activeSelf));
            EngineLoop.RunFrames(65);
            Assert.Equal(("", false), (toast.toastText.text, toast.rt.gameObject.activeSelf));
        }

        // The forced rest break of a lesson scene that LoadingScreen opens.
        [Fact]
        public void ForcedRestBreakAfterFifteenMinutes()
        {
            OpenLesson("LaunchController");
            Assert.True(Wait(() => Loaded("zz_ForceWaitTime"), 120));
            Assert.InRange(Time.time, 900f, 911f);
            EngineLoop.RunFrames(45);
            Assert.Equal("快快休息29秒！", Find<relaxPageCutdown>().cutdownText.text);
            Assert.True(Wait(() => !Loaded("zz_ForceWaitTime"), 60));
            Assert.InRange(Time.time, 930f, 942f);
        }

        // The lesson menu (CommonUICanvas) of a lesson scene that LoadingScreen opens: its photo
        // button hides the UI, writes the screen as a PNG and shows the share page. On Android the
        // PNG goes to the phone's DCIM; off Android, to DCIM in persistentDataPath.
        [Fact]
        public void PhotoIsWrittenAsPng()
        {
            // As on Android, persistentDataPath lies four folders below the storage root holding DCIM.
            var storage = Path.Combine(DataDir, "sd");
            Environment.SetEnvironmentVariable("UNITY_DATA_DIR", Path.Combine(storage, "Android", "data", "app"));
            OpenLesson("AmpereRuleController");
            var menu = GameObject.Find("CommonUICanvas").GetComponent<MenuCommonBtnController>();
            Canvas ui = menu.GetComponent<Canvas>();
            EngineLoop.RunFrames(2);
            Assert.False(menu.transform.Find("shareUI").gameObject.activeSelf);
            Application.platform = RuntimePlatform.Android;
            Press(Part<Button>(menu, "photoArea/bottomImg"), 0);
            Assert.False(ui.enabled);
            EngineLoop.RunFrames(2);
            var photo = Assert.Single(Directory.GetFiles(Path.Combine(storage, "DCIM"), "*.png", SearchOption.AllDirectories));
            Assert.Matches(@"photo_\d+_\d\d-\d\d-\d\d\.png$", photo);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(photo).Take(4));
            Assert.True(menu.transform.Find("shareUI").gameObject.activeSelf);
            Assert.True(ui.enabled);
            Application.platform = RuntimePlatform.LinuxPlayer;
            Press(Part<Button>(menu, "photoArea/bottomImg"), 2);
            Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "DCIM"), "*.png", SearchOption.AllDirectories));
            Assert.True(ui.enabled);
        }

        // The lesson menu (CommonUICanvas) of a lesson scene that LoadingScreen opens, once started.
        MenuCommonBtnController OpenMenu()
        {
            OpenLesson("LaunchController");
            EngineLoop.RunFrames(2);
            return GameObject.Find("CommonUICanvas").GetComponent<MenuCommonBtnController>();
        }

        // The record menu (MenuCommonBtnController's camera area and RecoderController, through the
        // ReplayCam stand-in, whose video is a blank file): the mode button turns to recording, the
        // action button starts a 15 s recording whose fill grows, presses meanwhile are ignored, and
        // it stops by itself, its video copied to the gallery, and the mode can be switched back.
        [Fact]
        public void RecordMenuRecordsFifteenSeconds()
        {
            var toasts = KeepToasts();
            var menu = OpenMenu();
            var rec = Find<RecoderController>();
            var (mode, action) = (Part<Button>(menu, "photoArea/topImg"), Part<Button>(menu, "photoArea/bottomImg"));
            Assert.False(rec.stopimg.activeSelf);
            Press(mode, 0);
            Assert.Equal(("recoderTab", "recoderBtn"), (mode.GetComponent<Image>().sprite.name, action.GetComponent<Image>().sprite.name));
            Press(action, 0);
            float start = Time.time;
            Assert.True(rec.isRecodering() && rec.stopimg.activeSelf);
            Assert.Equal("视频录制中...", Assert.Single(toasts));
            EngineLoop.RunFrames(225);
            Assert.InRange(rec.fillImg.fillAmount, 0.45f, 0.55f);
            Press(action, 0);
            Press(mode, 0);
            Assert.InRange(rec.fillImg.fillAmount, 0.45f, 0.55f);
            Assert.Equal("recoderBtn", action.GetComponent<Image>().sprite.name);
            Assert.Single(toasts);
            Assert.True(Wait(() => !rec.stopimg.activeSelf));
            Assert.InRange(Time.time - start, 14.9f, 15.1f);
            Assert.Equal((false, 0f, "视频录制完成，请在相册中查看"), (rec.isRecodering(), rec.fillImg.fillAmount, toasts.Last()));
            DropGalleryCopies();
            Press(mode, 0);
            Assert.Equal("photoBtn", action.GetComponent<Image>().sprite.name);
        }

        // RecoderController copies each video to the phone's fixed gallery folder: the copies are removed.
        static void DropGalleryCopies()
        {
            foreach (string video in Directory.GetFiles(Application.temporaryCachePath))
                File.Delete(Path.Combine("/mnt/sdcard/DCIM/Screenshots", Path.GetFileName(video)));
        }

        // The lesson menu's recorder, PhotoController with its RecoderController: the switch to video
        // plays its clip, the main button then starts and stops recording, and switching back is
        // refused while recording and allowed once it stops.
        [Fact]
        public void PhotoControllerSwitchesToVideoAndRecords()
        {
            KeepToasts();
            var photo = OpenMenu().GetComponentInChildren<PhotoController>();
            var rec = photo.GetComponent<RecoderController>();
            Press(photo.photo2recBtn, 0);
            Assert.True(photo.qiehuanAni.IsPlaying("photo2rec"));
            Assert.Equal(2f, photo.qiehuanAni["photo2rec"].speed);
            Press(photo.mainBtn, 0);
            Assert.True(rec.isRecodering() && rec.stopimg.activeSelf);
            Assert.Equal("视频录制中...", Toast);
            Press(photo.rec2photoBtn, 0);
            Assert.False(photo.qiehuanAni.IsPlaying("rec2photo"));
            EngineLoop.RunFrames(30);
            Press(photo.mainBtn, 0);
            Assert.False(rec.stopimg.activeSelf || rec.isRecodering());
            DropGalleryCopies();
            Press(photo.rec2photoBtn, 0);
            Assert.True(photo.qiehuanAni.IsPlaying("rec2photo"));
        }

        // A recording stopped early and started again runs its own 15 s: the first one's stop is not
        // left pending.
        [Fact]
        public void RecordingStartedAgainRunsItsFullLength()
        {
            KeepToasts();
            var photo = OpenMenu().GetComponentInChildren<PhotoController>();
            var rec = photo.GetComponent<RecoderController>();
            Press(photo.photo2recBtn, 0);
            Press(photo.mainBtn, 150);
            Press(photo.mainBtn, 0);
            Assert.False(rec.isRecodering());
            Press(photo.mainBtn, 360);
            Assert.True(rec.isRecodering() && rec.stopimg.activeSelf);
            DropGalleryCopies();
        }

        // Photo mode's capture (the menu's ShareController) goes, off Android, to DCIM in
        // persistentDataPath (on Android, to the phone's /storage/emulated/0/DCIM); saved on its
        // share page, it is kept when the page closes (the test removes it).
        [Fact]
        public void SavedPhotoIsKeptWhenSharePageCloses()
        {
            var camera = OpenMenu().GetComponentInChildren<PhotoController>();
            var share = camera.sc;
            Press(camera.mainBtn, 0);
            string photo = Application.persistentDataPath + "/DCIM/" + AppSetting.screenshotFold + "/photo_" + ScreenshotManager.ScreenShotNumber + "_" + DateTime.Now.ToString("dd-MM-yy") + ".png";
            Assert.True(Wait(() => share.sharePicPage.activeSelf));
            Assert.True(File.Exists(photo));
            Press(share.saveBtn, 0);
            Press(share.sharePicPage.transform.Find("closeBtn"), 0);
            Assert.False(share.sharePicPage.activeSelf);
            Assert.True(File.Exists(photo));
            File.Delete(photo);
        }
    }
}
