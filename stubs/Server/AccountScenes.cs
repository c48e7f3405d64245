// Replacement of the platform's web service: the account screens (quick login, set a password,
// register, forgotten password, change password and phone).
namespace ColdChainServer;

public partial class User
{
    /// <summary>Set for a user of the quick login: "0" until a password is set (Upgrade), then "1".</summary>
    public string IsDriver { get; set; }
}

static class Account
{
    /// <summary>The reply of the screens that read lower-case errorCode/errorMessage; "0001" a refusal.</summary>
    public static Reply Lower(bool ok, string message) => new() { ["errorCode"] = ok ? "0000" : "0001", ["errorMessage"] = message };

    public static Reply Done(string message) => new() { ["ErrorCode"] = "0000", ["ErrorMessage"] = message };

    public const string Taken = "该手机号已注册", Unknown = "该手机号尚未注册", WrongCode = "验证码错误或已过期";
}

public static class LoginQuickScene
{
    public static Reply GetVerifyCode(Call c)
    {
        c.Store.SendCode(c["phonenumber"]);
        return Reply.Ok();
    }

    /// <summary>Login with the texted code; an unknown phone becomes a new user who sets a password next.</summary>
    public static Reply Login(Call c)
    {
        if (!c.Store.CheckCode(c["phonenumber"], c["verifycode"])) return Reply.Fail(Account.WrongCode);
        User user = c.Store.UserOf(c["phonenumber"]);
        if (user == null) c.Store.Users.Add(user = new User { Phone = c["phonenumber"], UsrType = "1", IsDriver = "0" });
        if (user.UsrType == "3") return Reply.Fail("企业用户请使用账号密码登录！");
        var reply = Reply.Ok();
        reply["token"] = Guid.NewGuid().ToString("N");
        reply["UsrType"] = user.UsrType;
        if (user.IsDriver != null) reply["IsDriver"] = user.IsDriver;
        return reply;
    }
}

public static class UpgradeScene
{
    /// <summary>The quick-login user sets a password and becomes an individual driver.</summary>
    public static Reply SetPSD(Call c)
    {
        User user = c.Store.UserOf(c["usrid"]);
        if (user == null) return Reply.Fail(Account.Unknown);
        user.Password = c["psd"];
        user.UsrType = "2";
        user.IsDriver = "1";
        var reply = Reply.Ok();
        reply["usrId"] = user.Phone;
        return reply;
    }
}

public static class RegisterScene
{
    public static Reply GetKeyCode(Call c)
    {
        if (c.Store.UserOf(c["phonenumber"]) != null) return Account.Lower(false, Account.Taken);
        c.Store.SendCode(c["phonenumber"]);
        return Account.Lower(true, "");
    }

    /// <summary>Makes an individual driver with the phone and password, the code checked.</summary>
    public static Reply Register(Call c)
    {
        string phone = c["phonenumber"];
        if (c.Store.UserOf(phone) != null) return Account.Lower(false, Account.Taken);
        if (!c.Store.CheckCode(phone, c["verifycode"])) return Account.Lower(false, Account.WrongCode);
        c.Store.Users.Add(new User { Phone = phone, Password = c["password"], UsrType = "2" });
        var reply = Account.Lower(true, "注册成功");
        reply["phoneNumber"] = phone;
        return reply;
    }
}

public static class ForgetPasswordScene
{
    public static Reply GetKeyCode(Call c)
    {
        if (c.Store.UserOf(c["phonenumtext"]) == null) return Account.Lower(false, Account.Unknown);
        c.Store.SendCode(c["phonenumtext"]);
        return Account.Lower(true, "");
    }

    public static Reply SetNewPassword(Call c)
    {
        User user = c.Store.UserOf(c["phoneNumber"]);
        if (user == null) return Account.Lower(false, Account.Unknown);
        if (!c.Store.CheckCode(user.Phone, c["verifycode"])) return Account.Lower(false, Account.WrongCode);
        user.Password = c["password"];
        var reply = Account.Lower(true, "密码已重设，请用新密码登录");
        reply["phoneNumber"] = user.Phone;
        return reply;
    }
}

public static class COInfoEditScene
{
    public static Reply SubmitChangePassword(Call c)
    {
        if (c.User.Password != c["oldpassword"]) return Reply.Fail("原密码错误");
        c.User.Password = c["newpassword"];
        return Account.Done("密码修改成功");
    }

    /// <summary>Sends a code to the new phone, one no user has.</summary>
    public static Reply GetVerifyCode(Call c)
    {
        if (c.Store.UserOf(c["newphonenumber"]) != null) return Reply.Fail(Account.Taken);
        c.Store.SendCode(c["newphonenumber"]);
        return Reply.Ok();
    }

    /// <summary>The user's phone becomes the new one, the code sent to it checked; the user's records follow.</summary>
    public static Reply ChangePhoneNum(Call c)
    {
        string phone = c["newphonenumber"];
        if (c.Store.UserOf(phone) != null) return Reply.Fail(Account.Taken);
        if (!c.Store.CheckCode(phone, c["verifycode"])) return Reply.Fail(Account.WrongCode);
        c.Store.Rename(c.User.Phone, phone);
        c.User.Phone = phone;
        return Account.Done("手机号修改成功，请用新手机号登录");
    }
}
