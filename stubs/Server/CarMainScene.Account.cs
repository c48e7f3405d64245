// Replacement of the platform's web service: the account page of the car owner's main scene (Mine).
namespace ColdChainServer;

public static partial class CarMainScene
{
    /// <summary>The user's name, phone and picture (no screen of the client sets a picture: empty).</summary>
    public static Reply GetPersonalInfo(Call c)
    {
        User user = c.User;
        var reply = Account.Lower(true, "");
        reply["realName"] = user.RealName;
        reply["usrId"] = user.Phone;
        reply["icon"] = "";
        return reply;
    }
}
