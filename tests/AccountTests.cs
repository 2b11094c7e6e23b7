// Account jobs, each through its scene's own script as the host opens it, against the
// web-server stand-in: captcha and SMS codes are read from the server object.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test gets a new instance, so the constructor and Dispose run around every test and
    /// reset static state that the login scenes keep between tests.
    /// </summary>
    public class AccountTests : AppTest
    {
        public AccountTests()
        {
            // The static user cache is cleared before every test, so the user centre cannot show
            // data left by an earlier test's user.
            UserCenterController.cacheUserData = null;
        }

        public override void Dispose()
        {
            // GuestLoginByDeviceId sets this static flag to true; it is reset here so later tests
            // open a login page without the guest button.
            LoginScript.youkedengluIfShow = false;
            // The flag is reset before the base class disposes.
            base.Dispose();
        }

        /// <summary>
        /// Counts every captcha request the server has recorded. FindAll runs while holding the
        /// list's own lock, so the count comes from one consistent pass over the list.
        /// </summary>
        int Captchas { get { lock (Server.Requests) return Server.Requests.FindAll(r => r.EndsWith("common/randCode")).Count; } }

        LoginScript OpenLogin()
        {
            // The splash opens first and two frames run before the LoginScript is looked up. Tests
            // that call this, including the stored-session test, rely on two frames being enough
            // for the splash to reach the login page.
            OpenSplash();
            EngineLoop.RunFrames(2);
            return Find<LoginScript>();
        }

        // Logs in on the login page itself, which then hands over to FirstPage.
        Server.User LogInOnPage()
        {
            // The account exists on the server before the page sends the credentials, and the
            // returned user object is the server's own record, so callers can read its Id and
            // later changes.
            var u = Server.AddUser(Phone, Pwd);
            var login = OpenLogin();
            login.phoneNum.text = Phone;
            login.psd.text = Pwd;
            Press(login.LoginBtn);
            // Wait returns whether the condition came true, so a FirstPage that never loads fails
            // the test here rather than in a later step.
            Assert.True(Wait(() => Loaded("FirstPage")));
            return u;
        }

        // Asks for an SMS code for the phone and reads it from the server.
        string Sms(string phone, Action ask)
        {
            // The code exists only after the caller's button press, so the press runs first.
            ask();
            // The test waits until the server holds a code for this exact phone, then reads that
            // code again for the caller to type in.
            Assert.True(Wait(() => Server.SmsCode(phone) != null));
            return Server.SmsCode(phone);
        }

        [Fact]
        public void RegisterCreatesAccountAndLogsIn()
        {
            Press(OpenLogin().transform.Find("toRegistPage"));
            // Server.Captcha is typed in only after two captcha requests have been recorded, so
            // the test does not read it while requests are still arriving.
            Assert.True(Wait(() => Loaded("RegistScene") && Captchas == 2));
            var reg = Find<RegistScript>();
            Assert.Contains("用户协议", reg.protocolText.text);
            reg.phoneNum.text = Phone;
            reg.yzm.text = Server.Captcha;
            reg.sms.text = Sms(Phone, () => Press(reg.getSmsYzmBtn.transform));
            // The phone, captcha and SMS code are filled in but the password is still empty, so
            // the register button must stay disabled.
            Assert.False(reg.RegistBtn.interactable);
            reg.psd.text = Pwd;
            Press(reg.RegistBtn);
            Assert.True(Wait(() => Loaded("FirstPage")));
            var u = Server.FindUser(Phone);
            Assert.Equal(Pwd, u.Password);
            // The token kept in PlayerPrefs must start with the new user's Id followed by an
            // underscore.
            Assert.StartsWith(u.Id + "_", PlayerPrefs.GetString(AppSetting.Token));
        }

        [Fact]
        public void PasswordLoginStoresToken()
        {
            var u = LogInOnPage();
            // After a password login the session is held both in memory (UserId and Token) and in
            // PlayerPrefs, and the login scene is no longer loaded.
            Assert.Equal(u.Id.ToString(), NewWebRequestModel.UserId);
            Assert.Equal(NewWebRequestModel.Token, PlayerPrefs.GetString(AppSetting.Token));
            Assert.False(Loaded("LoginScene"));
        }

        // The login page's fields ask for no system keyboard: a tap makes one the on-screen keyboard's
        // input, whose keys type into it (digits on the other panel, letters in either case), and the
        // typed phone and password log in.
        [Fact]
        public void OnScreenKeyboardTypesIntoTappedField()
        {
            Server.AddUser(Phone, "Secret1");
            var login = OpenLogin();
            var kb = Find<KeyBoard>();
            // Presses the keyboard's children by path, in order, for example "fuhaoMain/1" for the
            // digit 1 on the symbol panel.
            void Keys(params string[] keys) { foreach (string k in keys) Press(kb.transform.Find(k)); }
            Press(login.phoneNum);
            // A tapped field's bg grows to a height of 6. The test checks this height to tell
            // which field is active, and expects it to fall back to 1 once the field loses focus.
            Assert.Equal(6, login.phoneNum.transform.Find("bg").GetComponent<RectTransform>().sizeDelta.y);
            // The keyboard slides up until its anchored y is 230, and after "dismiss" it sits at
            // -230.
            Assert.True(Wait(() => ((RectTransform)kb.transform).anchoredPosition.y == 230));
            // The digits are on the symbol panel, so the test switches to that panel before typing
            // the phone.
            Keys("zimuMain/fuhao");
            Keys(Phone.Select(d => "fuhaoMain/" + d).ToArray());
            Assert.Equal(Phone, login.phoneNum.text);
            Press(login.psd);
            Assert.Equal(1, login.phoneNum.transform.Find("bg").GetComponent<RectTransform>().sizeDelta.y);
            // Switches back to letters, turns on upper case, types "S" and turns upper case off
            // again.
            Keys("fuhaoMain/zimu", "zimuMain/daxiaoxieQiehuan1", "zimuMain/s", "zimuMain/daxiaoxieQiehuan1");
            // Types "ecrex", and backClick removes the x, so the field reads "Secre"; then "t"
            // makes it "Secret".
            Keys("ecrex".Select(c => "zimuMain/" + c).Append("backClick").Append("zimuMain/t").ToArray());
            // The case switch on the symbol panel is pressed before "1". The expected "Secret1"
            // shows the digit is still typed as 1.
            Keys("zimuMain/fuhao", "fuhaoMain/daxiaoxieQiehuan2", "fuhaoMain/1", "dismiss");
            Assert.Equal(("Secret1", 1f), (login.psd.text, login.psd.transform.Find("bg").GetComponent<RectTransform>().sizeDelta.y));
            Assert.Equal(-230, ((RectTransform)kb.transform).anchoredPosition.y);
            Press(login.LoginBtn);
            Assert.True(Wait(() => Loaded("FirstPage")));
        }

        [Fact]
        public void SmsLoginStoresToken()
        {
            var u = Server.AddUser(Phone, Pwd);
            OpenLogin();
            var exe = Find<LoginScriptExe>();
            // Toggling tabchangetg switches the login page to its SMS form, handled by
            // LoginScriptExe instead of LoginScript.
            Press(exe.tabchangetg);
            Assert.True(exe.tabchangetg.isOn && exe.smmLoginPage.activeSelf);
            exe.phoneInput.text = Phone;
            exe.smsInput.text = Sms(Phone, () => Press(exe.yzmBtn));
            // After the code is sent, the code button stays disabled while it counts down.
            Assert.True(Wait(() => !exe.yzmBtn.interactable));
            Press(exe.LoginBtn);
            Assert.True(Wait(() => Loaded("FirstPage")));
            Assert.Equal(u.Id.ToString(), NewWebRequestModel.UserId);
        }

        // The guest button shows only where the app says so before the scene loads (no code here does).
        [Fact]
        public void GuestLoginByDeviceId()
        {
            // Set before OpenLogin, because the scene decides whether to show the button when it
            // loads.
            LoginScript.youkedengluIfShow = true;
            Press(OpenLogin().youkedenglu.transform);
            Assert.True(Wait(() => Loaded("FirstPage")));
            // No user was added, so exactly one server user, created by the guest login, must
            // exist.
            var guest = Assert.Single(Server.Users);
            Assert.Equal(DeviceIdGetUtils.deviceUniqueIdentifier(), guest.DeviceId);
            Assert.Equal(guest.Id.ToString(), NewWebRequestModel.UserId);
        }

        [Fact]
        public void WrongPasswordShowsServerReason()
        {
            Server.AddUser(Phone, Pwd);
            var login = OpenLogin();
            login.phoneNum.text = Phone;
            login.psd.text = "wrong";
            Press(login.LoginBtn);
            // The toast shows the server's own error text for the wrong password.
            Assert.True(Wait(() => Toast == "用户名或密码错误"));
            // A failed login leaves the in-memory token empty.
            Assert.Equal("", NewWebRequestModel.Token);
            // The login button becomes pressable again after the failure.
            Assert.True(login.LoginBtn.interactable);
            Assert.True(Loaded("LoginScene"));
        }

        [Fact]
        public void MalformedPhoneIsCaughtBeforeRequest()
        {
            var login = OpenLogin();
            login.psd.text = Pwd;
            // With only the password filled in, the login button stays disabled.
            Assert.False(login.LoginBtn.interactable);
            login.phoneNum.text = "1380000";
            // A seven-digit phone number is pressed through, and five frames run so the check can
            // finish.
            Press(login.LoginBtn, 5);
            Assert.Equal("请输入正确的手机号", Toast);
            // The phone check happens on the page, so the server never gets an account/login
            // request.
            Assert.DoesNotContain(Server.Requests, r => r.EndsWith("account/login"));
        }

        // The next user to log in sees their own data in the user centre.
        [Fact]
        public void LogoutEndsSessionAndOpensLogin()
        {
            var u = LogInOnPage();
            Assert.Equal(Phone, OpenUserCentre().telText.text);
            Press(Find<UserCenterController>().transform.Find("toShezhiPage"));
            Press(Find<UserCenterController>().shezhiPage.transform.Find("loginOut"));
            // Logout loads the login page and clears the in-memory token.
            Assert.True(Wait(() => Loaded("LoginScene") && NewWebRequestModel.Token == ""));
            // The server's session for the old user is also gone, checked by user Id among the
            // session values.
            Assert.True(Wait(() => !Server.Sessions.ContainsValue(u.Id)));
            // A second user logs in from the same login page to show the user centre is refreshed
            // and not stuck on the first user's phone.
            Server.AddUser("13900000003", Pwd);
            var login = Find<LoginScript>();
            (login.phoneNum.text, login.psd.text) = ("13900000003", Pwd);
            Press(login.LoginBtn);
            Assert.True(Wait(() => Loaded("FirstPage")));
            Assert.Equal("13900000003", OpenUserCentre().telText.text);
            Press(Find<UserCenterController>().transform.Find("back"));
            // The back button unloads UserSettingScene and leaves FirstPage loaded.
            Assert.True(!Loaded("UserSettingScene") && Loaded("FirstPage"));
        }

        // The register and reset pages, over the login page, close back to it.
        [Fact]
        public void RegisterAndResetPagesCloseToLogin()
        {
            var login = OpenLogin();
            Press(login.transform.Find("toRegistPage"));
            Assert.True(Wait(() => Loaded("RegistScene")));
            Press(Find<RegistScript>().transform.Find("toLoginPage"));
            Assert.False(Loaded("RegistScene"));
            Press(login.transform.Find("toFindPsdPage"));
            Assert.True(Wait(() => Loaded("ForgetPsdScene")));
            Press(Find<ForgetPsdController>().transform.Find("close"));
            // Each page unloads only its own scene; LoginScene stays loaded under it.
            Assert.True(!Loaded("ForgetPsdScene") && Loaded("LoginScene"));
        }

        // The user centre over FirstPage (its user-centre button), once it shows the user's phone.
        UserCenterController OpenUserCentre()
        {
            Press(Find<MainPageController>().transform.Find("userCenterClick"));
            // The wait also holds until telText is filled, so callers read the phone only after
            // the user data has arrived.
            Assert.True(Wait(() => Loaded("UserSettingScene") && Find<UserCenterController>().telText.text != ""));
            return Find<UserCenterController>();
        }

        [Fact]
        public void ForgotPasswordResetsIt()
        {
            var u = Server.AddUser(Phone, Pwd);
            Press(OpenLogin().transform.Find("toFindPsdPage"));
            // As with registration, two captcha requests must be recorded before Server.Captcha is
            // read.
            Assert.True(Wait(() => Loaded("ForgetPsdScene") && Captchas == 2));
            var page = Find<ForgetPsdController>();
            page.phoneNum.text = Phone;
            page.yzm.text = Server.Captcha;
            page.sms.text = Sms(Phone, () => Press(page.getSmsYzmBtn.transform));
            page.psd.text = "newpass1";
            Press(page.RegistBtn);
            Assert.True(Wait(() => !Loaded("ForgetPsdScene")));
            // u is the server's record, so the new password can be seen on it directly.
            Assert.Equal("newpass1", u.Password);
            var login = Find<LoginScript>();
            login.phoneNum.text = Phone;
            // Logging in with the old password must now fail with the server's error text.
            login.psd.text = Pwd;
            Press(login.LoginBtn);
            Assert.True(Wait(() => Toast == "用户名或密码错误"));
        }

        // The old phone is verified by SMS (its resend button locked while it counts down) before the
        // new one is set; the WeChat binding is shown and removed.
        [Fact]
        public void ChangePhoneAndUnbindThirdParty()
        {
            var u = LogInOnPage();
            // A third-party binding is added to the server record under key 10 before the user
            // centre opens, so the page loads it with the user data.
            u.Third[10] = "wx-account";
            var uc = OpenUserCentre();
            var bind = uc.GetComponent<BindAndPhoneController>();
            // The bind page and its first change-phone page start hidden.
            Assert.False(bind.mainPage.activeSelf || bind.changePhonePage1.activeSelf);
            Press(bind.openBtn);
            Press(bind.tochangePhoneBtn);
            Assert.True(bind.changePhonePage1.activeSelf && !bind.changePhonePage2_1.activeSelf);
            // This SMS code goes to the current phone; tochangePhone2Btn both requests it and
            // moves toward the second page.
            bind.changePhone2_1yzmInput.text = Sms(Phone, () => Press(bind.tochangePhone2Btn));
            // The second page is shown, and the first step's SMS button stays disabled while it
            // counts down.
            Assert.True(Wait(() => bind.changePhonePage2.activeSelf && !bind.changePhonePage2_1.activeSelf && !bind.changePhone2_1SMSbtn.interactable));
            bind.phoneInput.text = "13900000002";
            bind.yzmInput.text = Sms("13900000002", () => Press(bind.getSmsBtn));
            Press(bind.changeConfirmBtn);
            // Both the server record and the displayed phone change to the new number, and the
            // second page closes.
            Assert.True(Wait(() => u.Phone == "13900000002" && uc.telText.text == "13900000002" && !bind.changePhonePage2.activeSelf));
            Press(bind.tojiebangBtn);
            Assert.True(Wait(() => bind.wxBangdingStateText.text == "已绑定"));
            Press(bind.weixinBtn);
            Press(bind.jiebangBtn);
            // Unbinding empties the record's Third map and shows the success toast.
            Assert.True(Wait(() => u.Third.Count == 0 && Toast == "解绑成功" && !bind.jiebangPage1.activeSelf));
        }

        [Fact]
        public void SplashRestoresStoredSession()
        {
            var u = LogInOnPage();
            string token = NewWebRequestModel.Token;
            // Resets the engine loop and blanks the in-memory session by hand. The test relies on
            // the PlayerPrefs token surviving the reset, since the splash must read it from there.
            EngineLoop.Reset();
            NewWebRequestModel.Token = NewWebRequestModel.UserId = "";
            OpenLogin();
            // The splash restores both the token and the user Id from storage.
            Assert.Equal(token, NewWebRequestModel.Token);
            Assert.Equal(u.Id.ToString(), NewWebRequestModel.UserId);
        }

        // A request sent from the user centre after the session ended on the server.
        [Fact]
        public void TokenTimeoutOpensLogin()
        {
            LogInOnPage();
            var uc = OpenUserCentre();
            // Clearing the server's sessions makes the client's token invalid before the next
            // request.
            Server.Sessions.Clear();
            Press(uc.transform.Find("toFanKuiPage"));
            (uc.name.text, uc.tel.text, uc.email.text, uc.message.text) = ("me", Phone, "a@b.cn", "hello");
            Press(uc.feedbackCommitBtn);
            Assert.True(Wait(() => Loaded("LoginScene")));
            // The stored token is removed as well as the page being switched to login.
            Assert.Equal("", PlayerPrefs.GetString(AppSetting.Token));
            Assert.Equal("账号认证失败，请重新登陆", Toast);
        }

        // A server that takes the connection and never answers: the login request runs out its own
        // time and the page tells of the failed connection.
        [Fact]
        public void UnansweredLoginShowsConnectionFailure()
        {
            Server.AddUser(Phone, Pwd);
            var login = OpenLogin();
            // Port 0 lets the system pick a free port. The listener takes connections but nothing
            // ever reads or answers them.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                // Points every request at the silent listener. The user was added to the server
                // earlier, but no request reaches it now.
                NewUrlUtils.baseUrl = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/app/";
                (login.phoneNum.text, login.psd.text) = (Phone, Pwd);
                Press(login.LoginBtn);
                // A limit of 90 is passed to Wait instead of its default, so the request's own
                // timeout can run out first.
                Assert.True(Wait(() => Toast == "与服务器连接失败！请检查网络或稍后再试！", 90));
                Assert.True(login.LoginBtn.interactable);
            }
            finally
            {
                // Stopped in finally, so the port is released even when an assertion fails.
                silent.Stop();
            }
        }
    }
}
