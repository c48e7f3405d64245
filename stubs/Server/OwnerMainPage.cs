// Replacement of the platform's web service: the count of new messages the client polls for.
namespace ColdChainServer;

public static partial class OwnerMainPage
{
    /// <summary>The user's unread messages (by the posted usrId).</summary>
    public static Reply ShowMsgCount(Call c) => new() { ["msgCount"] = c.Store.Messages.Count(m => m.Get("usrId") == c["usrId"] && m.Get("isRead") != "1") };
}

public partial class Store
{
    /// <summary>Messages to users: "usrId" (the receiver's phone), "text", "isRead" ("1" once read).</summary>
    public List<Row> Messages { get; set; } = [];
}
