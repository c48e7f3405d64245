// Replacement of the platform's web service: the counts that the vehicle and driver lists start from.
namespace ColdChainServer;

public static partial class CarMainScene
{
    /// <summary>The user's own vehicles and drivers counted, and the user's type (lower-case errorCode, as both lists read it).</summary>
    public static Reply GetPersonalDriverCount(Call c) => new()
    {
        ["errorCode"] = "0000",
        ["carCount"] = c.Mine(c.Store.Vehicles).Count(),
        ["driverCount"] = c.Mine(c.Store.Drivers).Count(),
        ["usrType"] = c.User.UsrType,
    };
}
