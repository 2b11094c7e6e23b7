// Stand-in for the server's account jobs: captcha, SMS codes, register, log in (password, SMS code,
// guest device), log out, find and reset password, change phone, third-party binding, user info.
// Captcha and SMS codes are logged and kept here for tests. The app sends the token header only on
// mobile (DeviceIdGetUtils.getUserToken11 returns "" elsewhere), so a call without a token is matched
// by its deviceNo header to the session that device logged in last; a token that is sent must be valid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public class User
    {
        public int Id;
        public string Phone = "", Password = "", DeviceId, Alias = "";
        public int Coins;  // coin balance, spent by the store's coin purchases
        public string Sex = "", Education = "", Birthday = "";  // profile labels, set by the user centre
        public DateTime? KepuEnd, WuliEnd;  // membership ends (popular science, school physics), set by paid member orders
        public readonly Dictionary<int, string> Third = new Dictionary<int, string>();
    }

    public partial class AppServer
    {
        public readonly List<User> Users = new List<User>();
        public readonly Dictionary<string, int> Sessions = new Dictionary<string, int>();
        public readonly List<string> Feedback = new List<string>();
        readonly Dictionary<string, string> deviceSessions = new Dictionary<string, string>();
        readonly Dictionary<string, string> smsCodes = new Dictionary<string, string>();
        readonly Random random = new Random();
        int nextUserId = 1;

        // The captcha now shown (the last one served) and the last SMS code sent to each phone.
        public string Captcha { get; private set; }
        public string SmsCode(string phone) { lock (gate) return smsCodes.TryGetValue(phone ?? "", out var c) ? c : null; }
        public User FindUser(string phone) { lock (gate) return Users.FirstOrDefault(u => u.Phone == phone && phone != ""); }

        public User AddUser(string phone, string password)
        {
            lock (gate)
            {
                var u = new User { Id = nextUserId++, Phone = phone, Password = password, Alias = "用户" + phone.Substring(Math.Max(0, phone.Length - 4)) };
                Users.Add(u);
                return u;
            }
        }

        void AddAccountRoutes()
        {
            Route("app/appVersion", r => Ok(new { id = 1, platform = r.Headers["osType"] == "20" ? "ios" : "android", appname = "app", versionNum = 1, versionName = "1.0.0", downloadurl = "", visitorloginflag = 1, publishStatus = 1, forceUpdate = false }));
            Route("app/common/randCode", r => NewCaptcha());
            Route("app/common/checkRandCode", r => Ok(CaptchaOk(r.Query["verifyCodeActual"])));
            Route("app/sms/send", SendSms);
            Route("app/sms/check", r => SmsOk(r.Arg("phoneNum"), r.Arg("smsCode")) ? Ok() : Fail(1004, "验证码错误"));
            Route("app/account/regist", Register);
            Route("app/account/login", r =>
            {
                var u = FindUser(r.Arg("phoneNum"));
                if (u == null) return Fail(1008, "用户未注册");
                return u.Password == r.Arg("password") ? LoggedIn(u, r) : Fail(1001, "用户名或密码错误");
            });
            Route("app/account/smsLogin", r =>
            {
                var u = FindUser(r.Arg("phoneNum"));
                if (u == null) return Fail(1008, "用户未注册");
                return UseSms(r.Arg("phoneNum"), r.Arg("sms")) ? LoggedIn(u, r) : Fail(1004, "验证码错误");
            });
            Route("app/account/visitorLogin", r =>
            {
                var device = r.Arg("userName") ?? "";
                var u = Users.FirstOrDefault(x => x.DeviceId == device && device != "");
                if (u == null)
                {
                    u = AddUser("", r.Arg("password") ?? "");
                    u.DeviceId = device;
                    u.Alias = "游客" + u.Id;
                }
                return LoggedIn(u, r);
            });
            Route("app/account/logout", r => Authed(r, u =>
            {
                foreach (var t in Sessions.Where(s => s.Value == u.Id).Select(s => s.Key).ToList()) Sessions.Remove(t);
                deviceSessions.Remove(r.Headers["deviceNo"] ?? "");
                Log("logout user " + u.Id);
                return Ok();
            }));
            Route("app/account/findPassword", r =>
            {
                if (!CaptchaOk(r.Query["verifyCodeActual"])) return Fail(1017, "验证码错误");
                var u = FindUser(r.Arg("phoneNum"));
                if (u == null) return Fail(1008, "用户未注册");
                if (!UseSms(u.Phone, r.Arg("smsCode"))) return Fail(1004, "验证码错误");
                u.Password = r.Arg("password") ?? "";
                Log("password reset for " + u.Phone);
                return Ok();
            });
            Route("app/account/password", r => Authed(r, u =>
            {
                if (u.Password != r.Arg("originPwd")) return Fail(1006, "密码错误");
                u.Password = r.Arg("newPwd") ?? "";
                return Ok();
            }));
            Route("app/account/phoneBindState", r =>
            {
                var u = FindUser(r.Query["phone"]);
                return Ok(new { flagBinded = u != null && u.Third.Count > 0, flagRegisted = u != null });
            });
            Route("app/account/thirdBindState", r =>
            {
                int.TryParse(r.Query["bindType"], out int type);
                var account = r.Query["account"];
                return Ok(Users.Any(u => u.Phone != "" && u.Third.TryGetValue(type, out var a) && a == account));
            });
            Route("app/account/thirdLogin", r =>
            {
                var phone = r.Arg("phone") ?? "";
                int.TryParse(r.Arg("thirdpartyBindType"), out int type);
                var account = r.Arg("thirdpartyAccount") ?? "";
                var u = Users.FirstOrDefault(x => x.Third.TryGetValue(type, out var a) && a == account && account != "");
                if (u == null)
                {
                    if (!UseSms(phone, r.Arg("sms"))) return Fail(1004, "验证码错误");
                    u = FindUser(phone) ?? AddUser(phone, "");
                    u.Third[type] = account;
                    if (!string.IsNullOrEmpty(r.Arg("thirdpartyNickName"))) u.Alias = r.Arg("thirdpartyNickName");
                }
                return LoggedIn(u, r);
            });
            Route("app/account/bindThird", r => Authed(r, u =>
            {
                int.TryParse(r.Arg("thirdpartyBindType"), out int type);
                u.Third[type] = r.Arg("thirdpartyAccount") ?? "";
                return Ok(true);
            }));
            Route("app/account/unbindThird", r => Authed(r, u =>
            {
                bool had = u.Third.Count > 0;
                u.Third.Clear();
                return had ? Ok(true) : Ok(false, "未绑定第三方账号");
            }));
            Route("app/account/updatePhone", r => Authed(r, u =>
            {
                var phone = r.Arg("phone") ?? "";
                if (FindUser(phone) != null) return Fail(1011, "手机号已注册");
                if (!UseSms(phone, r.Arg("sms"))) return Fail(1004, "验证码错误");
                Log("user " + u.Id + " phone " + u.Phone + " -> " + phone);
                u.Phone = phone;
                return Ok(true);
            }));
            Route("GET app/usercenter/userInfo/", r => Authed(r, u => Ok(UserInfo(u))));
            Route("app/usercenter/feedback", r => Authed(r, u =>
            {
                var text = r.Arg("content") ?? "";
                if (text.Trim() == "") return Fail(1040, "反馈内容不能为空");
                Feedback.Add(u.Id + ": " + text);
                return Ok();
            }));
        }

        Reply NewCaptcha()
        {
            Captcha = random.Next(1000, 10000).ToString();
            Log("captcha: " + Captcha);
            return new Reply { ContentType = "image/png", Data = CaptchaImage.Png(Captcha) };
        }

        bool CaptchaOk(string code) { return Captcha != null && string.Equals(code, Captcha, StringComparison.OrdinalIgnoreCase); }

        Reply SendSms(Request r)
        {
            var phone = r.Arg("phoneNum") ?? "";
            var type = r.Arg("type");
            if (phone.Length != 11 || !phone.All(char.IsDigit)) return Fail(1031, "手机号格式错误");
            bool known = Users.Any(u => u.Phone == phone);
            if (type == "10" && known) return Fail(1011, "手机号已注册");
            if ((type == "20" || type == "70") && !known) return Fail(1008, "用户未注册");
            var code = random.Next(100000, 1000000).ToString();
            smsCodes[phone] = code;
            Log("SMS to " + phone + " (type " + type + "): " + code);
            return Ok();
        }

        bool SmsOk(string phone, string code) { return phone != null && code != null && smsCodes.TryGetValue(phone, out var c) && c == code; }

        // An SMS code is used up once an account job accepts it.
        bool UseSms(string phone, string code)
        {
            if (!SmsOk(phone, code)) return false;
            smsCodes.Remove(phone);
            return true;
        }

        Reply Register(Request r)
        {
            var phone = r.Arg("phoneNum") ?? "";
            if (!CaptchaOk(r.Query["verifyCodeActual"] ?? r.Arg("validateCode"))) return Fail(1017, "验证码错误");
            if (FindUser(phone) != null) return Fail(1011, "手机号已注册");
            if (!UseSms(phone, r.Arg("smsCode"))) return Fail(1004, "验证码错误");
            var u = AddUser(phone, r.Arg("password") ?? "");
            Log("registered user " + u.Id + " " + phone);
            return LoggedIn(u, r);
        }

        Reply LoggedIn(User u, Request r)
        {
            var token = Guid.NewGuid().ToString("N");
            Sessions[token] = u.Id;
            var device = r.Headers["deviceNo"];
            if (!string.IsNullOrEmpty(device)) deviceSessions[device] = token;
            Log("login user " + u.Id);
            return Ok(new { uid = u.Id.ToString(), token });
        }

        // The user of a call: its token header ("uid_token" or the bare token), else its device's session.
        public User UserOf(Request r)
        {
            var t = r.Headers["token"];
            if (string.IsNullOrEmpty(t)) deviceSessions.TryGetValue(r.Headers["deviceNo"] ?? "", out t);
            if (string.IsNullOrEmpty(t)) return null;
            t = t.Substring(t.LastIndexOf('_') + 1);
            return Sessions.TryGetValue(t, out int id) ? Users.FirstOrDefault(u => u.Id == id) : null;
        }

        Reply Authed(Request r, Func<User, Reply> f)
        {
            var u = UserOf(r);
            return u != null ? f(u) : Fail(401, "认证失败");
        }

        static object UserInfo(User u)
        {
            return new
            {
                id = u.Id, username = u.Phone != "" ? u.Phone : u.DeviceId, password = "", coinsAndroid = u.Coins, coinsIos = u.Coins,
                aliasname = u.Alias, telphone = u.Phone, usersex = u.Sex, avatar = "", userstatus = 1, education = u.Education,
                formatedBirthday = u.Birthday, createdatetime = "", modifydatetime = "", KXnumber = "",
                memberEnddateAndroid = End(u.KepuEnd), memberEnddateIos = End(u.KepuEnd), czwlEnddateAndroid = End(u.WuliEnd), czwlEnddateIos = End(u.WuliEnd),
                kepuMemberProductIds = new int[0], czwlMemberProductIds = new int[0]
            };
        }

        // Licence and activation: the stand-in never grants one.
        void AddLicenceRoutes()
        {
            Route("app/book/active", r => Fail(1019, "你输入的激活码不存在"));
            Route("app/book/activeCheck", r => Ok(false));
            Route("app/book/codeQuery", r => Fail(3001, "激活码不存在"));
            Route("app/purchase/memberByCode", r => Fail(3001, "激活码不存在"));
            Route("app/purchase/memberByCoupon", r => Fail(3001, "激活码不存在"));
            Route("app/purchase/couponDetails", r => Fail(3001, "激活码不存在"));
            foreach (var p in new[] { "web/license/activeDeviceV1.json", "web/license/deviceActiveCheck.json", "web/license/licenseactiveCheck.json" })
                Route(p, r => OldReply(false, "激活码不存在"));
        }
    }
}
