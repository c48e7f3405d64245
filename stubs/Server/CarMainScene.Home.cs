// Replacement of the platform's web service: the home page's counts and the driver's order-taking switch.
namespace ColdChainServer;

public static partial class CarMainScene
{
    internal static readonly DateTime NotTaking = new(9999, 12, 31);

    /// <summary>The home page: the user's type, counts of vehicles, drivers and orders to take or unload, kept city, order-taking state.</summary>
    public static Reply Initialize(Call c)
    {
        User u = c.User;
        var vehicles = c.Mine(c.Store.Vehicles).ToList();
        int drivers = c.Mine(c.Store.Drivers).Count();
        var orders = c.Mine(c.Store.Orders, "carrier").ToList();
        string province = c.Store.Cities.FirstOrDefault(r => r.Get("cityNmCn") == u.City)?.Get("province");
        var reply = new Reply
        {
            ["errorCode"] = "0000", ["usrType"] = u.UsrType, ["pltNum"] = vehicles.FirstOrDefault()?.Get("pltNum") ?? "",
            ["carCount"] = vehicles.Count, ["driverCount"] = drivers,
            ["toTake"] = orders.Count(o => o.Get("statset") == "待揽收"), ["toUnload"] = orders.Count(o => o.Get("statset") == "待卸货"),
            // The kept city with its province before "省", as CarCitySelect.InitData cuts it off; "0" for none.
            ["UseGps"] = u.City == null ? "0" : province == null || province == u.City ? u.City : province + "省" + u.City,
        };
        if (u.UsrType != "2") return reply;
        reply["driverListCount"] = drivers;
        reply["driverStat"] = u.IsDriverAuthed == "1" ? "2" : "0"; // "2": an approved driver
        reply["pickStartTm"] = u.PickStartTm;
        return reply;
    }

    /// <summary>Stops taking orders.</summary>
    public static Reply ChangeStat(Call c)
    {
        c.User.PickStartTm = NotTaking;
        return Reply.Ok();
    }

    /// <summary>Starts taking orders from now.</summary>
    public static Reply ChangeStat1(Call c)
    {
        c.User.PickStartTm = DateTime.Now;
        return Reply.Ok();
    }
}

public partial class User
{
    /// <summary>The service city, as chosen or found by GPS (short name: 安庆).</summary>
    public string City { get; set; }
    /// <summary>Since when the driver takes orders; 9999-12-31 when not taking any.</summary>
    public DateTime PickStartTm { get; set; } = CarMainScene.NotTaking;
}
