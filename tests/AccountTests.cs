using System.Linq;
using Xunit;

public class AccountTests : AppHarness
{
    string Code(string phone, string button = "VerifyButton")
    {
        Do("click " + button);
        return SmsCode(phone);
    }

    string QuickLogin(string phone, string code = null)
    {
        Do("click LoginQuickButton", "type phonenumber " + phone);
        return Do("type verifycode " + (code ?? Code(phone)), "click LoginButton");
    }

    string Open(string page)
    {
        BackButtonScript.LoadPage(page);
        return Do("wait 1");
    }

    ColdChainServer.User User(string phone)
    {
        return Store.UserOf(phone);
    }

    // J2: a code is texted with a 60-second countdown on its button; a new phone logs in and is asked to set a password.
    [Fact]
    public void QuickLoginWithATextedCode()
    {
        Do("click LoginQuickButton", "type phonenumber 13700000009", "click VerifyButton");
        Assert.Contains("VerifyButton  [button] 重新获取(", Do("show"));
        Assert.Contains("VerifyButton  [button] 获取验证码", Do("wait 60", "show"));

        Assert.Contains("scene loaded: Upgrade", Do("type verifycode " + SmsCode("13700000009"), "click LoginButton"));
        Assert.Equal("13700000009", LocalInfoAccess.GetLocalInfo("usrId"));
        Assert.NotEmpty(LocalInfoAccess.GetLocalInfo("token"));
    }

    // J1, J3: the quick-login user sets a password, also when first logging in with one reset meanwhile, and is a driver from then on, by code or by password.
    [Fact]
    public void SetPasswordAfterQuickLogin()
    {
        QuickLogin("13700000009");
        Launch();
        Do("click ForgetPasswordButton", "type phoneNumber 13700000009", "type password 777777");
        Do("type verifycode " + Code("13700000009"), "click SubmitButton", "click SureButton");
        Assert.Contains("scene loaded: Upgrade", Do("type phonenumber 13700000009", "type password 777777", "click LoginButton"));
        Assert.Contains("scene loaded: Main1", Do("type psd 888888", "click SubmitButton"));
        Assert.Equal("13700000009", LocalInfoAccess.GetLocalInfo("Upgrade", "LoginTypeId"));

        Launch();
        Assert.Contains("scene loaded: Main1", Do("type password 888888", "click LoginButton"));
        Launch();
        Assert.Contains("scene loaded: Main1", QuickLogin("13700000009"));
    }

    [Fact]
    public void QuickLoginRefusesAWrongCodeAndADriver()
    {
        Assert.Contains("message: 验证码错误或已过期", QuickLogin("13700000009", "000000"));
        Launch();
        Assert.Contains("message: 个体司机请使用账号密码登录！", QuickLogin("13900000002"));
        Assert.Equal(2, Store.Users.Count);
    }

    // J4: register with a texted code; the login page then shows with the phone filled.
    [Fact]
    public void RegisterWithATextedCode()
    {
        Do("click RegisterButton", "type phonenumber 13600000006", "type password abc123");
        Do("type verifycode " + Code("13600000006"));
        Assert.Contains("message: 注册成功，请返回登录！", Do("click RegisterButton"));
        Assert.Contains("scene loaded: Login", Do("click SureButton"));
        Assert.Contains("phonenumber  [input] \"13600000006\"", Do("show"));
        Assert.Contains("scene loaded: Main1", Do("type password abc123", "click LoginButton"));
    }

    [Fact]
    public void RegisterRefusesATakenPhoneAndAWrongCode()
    {
        Do("click RegisterButton", "type phonenumber 13800000001");
        Assert.Contains("message: 该手机号已注册", Do("click VerifyButton"));
        Assert.Null(SmsCode("13800000001"));

        Do("type phonenumber 13600000006", "click VerifyButton", "type password abc123", "type verifycode 000000");
        Assert.Contains("message: 验证码错误或已过期", Do("click RegisterButton"));
        Assert.Null(User("13600000006"));
    }

    // J5: a code to a registered phone, then a new password; the old one no longer logs in.
    [Fact]
    public void ForgottenPasswordIsReset()
    {
        Do("click ForgetPasswordButton", "type phoneNumber 13700000009");
        Assert.Contains("message: 该手机号尚未注册", Do("click VerifyButton"));

        Do("type phoneNumber 13800000001", "type password 654321");
        Do("type verifycode " + Code("13800000001"));
        Assert.Contains("message: 密码已重设，请用新密码登录", Do("click SubmitButton"));
        Assert.Contains("scene loaded: Login", Do("click SureButton"));
        Assert.Contains("message: 密码错误", Do("type password 123456", "click LoginButton"));
        Assert.Contains("scene loaded: Main", Do("type password 654321", "click LoginButton"));
    }

    // J14: the back key closes a notice and drops its callback: the next notice's 确定 only closes it.
    [Fact]
    public void BackKeyDropsTheNoticesCallback()
    {
        Do("click ForgetPasswordButton", "type phoneNumber 13800000001", "type password 654321");
        Do("type verifycode " + Code("13800000001"), "click SubmitButton");
        Assert.Contains("page back", Do("back"));
        Assert.Contains("message: 请输入手机号码", Do("type phonenumber", "click LoginButton"));
        Assert.DoesNotContain("scene loaded", Do("click SureButton"));
    }

    // J6: the old password is checked by the server, the confirmation by the client; the remembered password is dropped.
    [Fact]
    public void ChangePasswordChecksTheOldOne()
    {
        Do("type phonenumber 13800000001", "type password 123456", "click isSavedPassword/记住密码", "click LoginButton");
        Open("Mine");
        Assert.Contains("scene loaded: COInfoEdit", Do("click EditButton"));

        Do("type oldpassword 000000", "type newpassword 654321", "type confirmnewpassword 654322");
        Assert.Contains("message: 两次输入的密码不一致，请重新输入!", Do("click SubmitPasswordButton"));
        Assert.Contains("message: 原密码错误", Do("type confirmnewpassword 654321", "click SubmitPasswordButton"));
        Assert.Contains("message: 密码修改成功", Do("type oldpassword 123456", "click SubmitPasswordButton"));
        Assert.Contains("scene loaded: COInfoEdit", Do("click MessageBox(Clone)/SureButton"));
        Assert.Equal("654321", User("13800000001").Password);
        Assert.False(LocalInfoAccess.HasKey("password"));
    }

    // J7: a code to the new phone, one no user has; the account then logs in by it.
    [Fact]
    public void ChangePhoneNumberWithACodeToTheNewOne()
    {
        Do("type phonenumber 13800000001", "type password 123456", "click LoginButton");
        Open("COInfoEdit");
        Assert.Contains("ChangePhoneNum/phonenumber/Text  \"13800000001\"", Do("show"));

        Do("type newphonenumber 13900000002");
        Assert.Contains("message: 该手机号已注册", Do("click ChangePhoneNum/VerifyButton"));
        Do("type newphonenumber 13500000005", "click ChangePhoneNum/VerifyButton");
        Assert.Contains("message: 验证码错误或已过期", Do("type verifycode 000000", "click SubmitPhoneButton"));
        Assert.NotNull(User("13800000001"));

        Do("type verifycode " + SmsCode("13500000005"));
        Assert.Contains("message: 手机号修改成功，请用新手机号登录", Do("click SubmitPhoneButton"));
        Assert.Null(User("13800000001"));
        Assert.Equal("鲜运冷链有限公司", User("13500000005").RealName);
        Assert.Equal(7, Store.Orders.Count(o => o.Get("carrier") == "13500000005"));
    }

    // J8: my account shows the name and phone; logging out asks, and goes back to the login the user came by.
    [Fact]
    public void MyAccountShowsTheUserAndLogsOut()
    {
        Do("type phonenumber 13800000001", "type password 123456", "click LoginButton");
        string shown = Open("Mine") + Do("show");
        Assert.Contains("realName/Text  \"鲜运冷链有限公司\"", shown);
        Assert.Contains("phoneNumber/Text  \"13800000001\"", shown);

        Assert.Contains("question: 确定要退出登录吗？", Do("click LogOutButton"));
        Assert.DoesNotContain("question", Do("click CancelButton", "show"));
        Assert.Contains("scene loaded: Login", Do("click LogOutButton", "click SureButton"));

        User("13900000002").IsDriver = "1";
        Launch();
        QuickLogin("13900000002");
        Open("Mine");
        Assert.Contains("scene loaded: LoginQuick", Do("click LogOutButton", "click SureButton"));
    }
}
