// Replacement of the platform's web service: the user's drivers (a driver is known by its phone,
// "driverId"), listed, added with the licence photo, shown, edited, deleted, and chosen for a vehicle.
namespace ColdChainServer;

public static class CarDriverScene
{
    static Row Find(Call c) => CarVhcleScene.Mine(c, c.Store.Drivers, "driverId");

    /// <summary>The user's drivers whose phone or name holds the text ("" for all).</summary>
    static Reply Search(Call c, string text) => Reply.Rows(c.Mine(c.Store.Drivers)
        .Where(r => r.Get("driverId").Contains(text) || (r.Get("driverName") ?? "").Contains(text)), c);

    /// <summary>DriverManage's list: the filter value is "0" (all) or the text searched.</summary>
    public static Reply GetDriverList(Call c) => Search(c, c["filterValue"] == "0" ? "" : c["filterValue"]);

    /// <summary>DriverSelected's list: the filter value is "1" (all) or "2" and the text searched.</summary>
    public static Reply GetSelectDriverList(Call c) => Search(c, c["filterValue"] == "1" ? "" : c["filterValue"][1..]);

    /// <summary>The user's type, which hides the search of DriverSelected from a driver.</summary>
    public static Reply RequestDriverList(Call c) => new() { ["ErrorCode"] = "0000", ["usrType"] = c.User.UsrType };

    /// <summary>The driver, and its licence's expiry date in parts.</summary>
    public static Reply RequestDriver(Call c)
    {
        Row driver = Find(c);
        if (driver == null) return CarVhcleScene.Refuse("司机不存在");
        DateTime expiry = DateTime.Parse(driver["lcnExpDate"]);
        return new Reply { ["ErrorCode"] = "0000", ["Driver"] = driver, ["year"] = expiry.Year.ToString(), ["month"] = expiry.ToString("MM"), ["Day"] = expiry.ToString("dd") };
    }

    public static Reply AddDriver(Call c)
    {
        if (Find(c) != null) return CarVhcleScene.Refuse("该司机已添加");
        var driver = new Row { ["owner"] = c["systemUserName"] };
        c.Store.Drivers.Add(driver);
        return CarVhcleScene.Keep(c, driver);
    }

    public static Reply SaveDriver(Call c)
    {
        Row driver = Find(c);
        return driver == null ? CarVhcleScene.Refuse("司机不存在") : CarVhcleScene.Keep(c, driver);
    }

    public static Reply DeleteDriver(Call c) => CarVhcleScene.Delete(c, c.Store.Drivers, "driverId", "司机不存在");
}
