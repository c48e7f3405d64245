// Replacement of the platform's web service: the password login of the Login screen.
namespace ColdChainServer;

public static class LoginScene
{
    public static Reply Login(Call c)
    {
        User user = c.Store.UserOf(c["phonenumber"]);
        if (user == null) return Reply.Fail(Account.Unknown);
        if (user.Password != c["password"]) return Reply.Fail("密码错误");
        var reply = Reply.Ok();
        reply["UsrType"] = user.UsrType;
        reply["userName"] = user.Phone;
        if (user.UsrType == "2") reply["IsDriverAuthed"] = user.IsDriverAuthed;
        return reply;
    }
}
