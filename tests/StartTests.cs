// The start: the splash restores the stored session and hands over to LoginScene; the scenes open
// with the pages that their code shows only later hidden.
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Checks the app's start: with a stored token the splash hands a user id and the token to
    /// NewWebRequestModel, and each scene opens with the pages it shows only later hidden.
    /// </summary>
    public class StartTests : AppTest
    {
        [Fact]
        public void SplashRestoresTokenAndOpensLogin()
        {
            // The stored token 42_abc must yield user id 42, the part before the underscore, while
            // the token is kept whole.
            PlayerPrefs.SetString(AppSetting.Token, "42_abc");
            OpenSplash();
            Assert.Equal("42", NewWebRequestModel.UserId);
            Assert.Equal("42_abc", NewWebRequestModel.Token);
        }

        [Fact]
        public void PagesShownLaterAreHiddenAtOpen()
        {
            Open("LoginScene", 2);
            // The login scene holds two login scripts, and neither one's progress dialog may be
            // shown.
            Assert.False(Find<LoginScript>().progressDig.activeSelf || Find<LoginScriptExe>().progressDig.activeSelf);
            Open("RegistScene", 2);
            Assert.False(Find<RegistScript>().progressDig.activeSelf);
            Open("FirstPage", 2);
            Assert.False(Find<MainPageController>().noNetPage.activeSelf);
            Open("UserSettingScene", 2);
            var uc = Find<UserCenterController>();
            // Each page's name is the failure message, so a failure names the page that was left
            // visible.
            Assert.All(new[] { uc.ziliaoPage, uc.ziliaoSecondPage, uc.xiaoxiPage, uc.fankuiPage, uc.guanyuPage, uc.zhishiFeedPage }, p => Assert.False(p.activeSelf, p.name));
            Open("bookItemScene", 2);
            Assert.False(Find<BookController>().scanUI.activeSelf || Find<BookController>().ScanQRCodeCompont.activeSelf);
            Open("bookDemoScene", 2);
            Assert.False(Find<NewBookController>().scanUI.activeSelf || Find<NewBookController>().ScanQRCodeCompont.activeSelf);
        }
    }
}
