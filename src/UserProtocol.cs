/// <summary>
/// The user agreement that the register page shows under its "agree" toggle.
/// </summary>
public class UserProtocol
{
    public static string content =
        "用户协议\n\n" +
        "一、注册本应用账号时，请使用本人的手机号码，并妥善保管密码和验证码。\n" +
        "二、账号仅限本人使用，不得转让、出借或出售。\n" +
        "三、本应用收集的手机号码和设备号仅用于登录、找回密码和已购内容的使用，不会提供给第三方。\n" +
        "四、通过科学币或会员购买的知识内容，仅供本账号在有效期内学习使用。\n" +
        "五、如对本协议有疑问，请通过“意见反馈”与我们联系。";
}
