// Replacement of the platform's web service: the user's vehicles, listed, added with their photos,
// shown, edited and deleted. A vehicle saved goes under review ("审核中"); the review itself is
// done outside the client (here: edit "authStat" in the data).
namespace ColdChainServer;

public static class CarVhcleScene
{
    static readonly string[] states = ["审核OK", "审核中", "审核NG"], types = ["普通车", "冷藏车"];

    /// <summary>The user's record whose key field is as posted, or null.</summary>
    internal static Row Mine(Call c, List<Row> rows, string key) => c.Mine(rows).FirstOrDefault(r => r.Get(key) == c[key]);

    /// <summary>A refusal as the vehicle and driver screens read it (Message).</summary>
    internal static Reply Refuse(string message) => new() { ["ErrorCode"] = "0001", ["Message"] = message };

    /// <summary>Keeps what a form posted (its edit type aside) and the photos sent, and puts the record under review.</summary>
    internal static Reply Keep(Call c, Row row)
    {
        foreach (var (key, value) in c.Fields()) if (key != "editType") row[key] = value;
        c.SaveFiles(row);
        row["authStat"] = "审核中";
        return Reply.Ok();
    }

    /// <summary>Deletes the user's record whose key field is as posted; the reply tells the user's type, which the screen returns by.</summary>
    internal static Reply Delete(Call c, List<Row> rows, string key, string missing)
    {
        if (rows.RemoveAll(r => r.Get("owner") == c["systemUserName"] && r.Get(key) == c[key]) == 0) return Refuse(missing);
        var reply = Reply.Ok();
        reply["usrType"] = c.User.UsrType;
        return reply;
    }

    /// <summary>
    /// A page of the list. The filter value is "0" (all), or what CarListView joins with commas:
    /// review states, vehicle types, or a plate or part of one.
    /// </summary>
    public static Reply GetVhcleList(Call c)
    {
        var rows = c.Mine(c.Store.Vehicles);
        foreach (string part in (c["filterValue"] ?? "0").Split(','))
            rows = states.Contains(part) ? rows.Where(r => r.Get("authStat") == part)
                : types.Contains(part) ? rows.Where(r => r.Get("vhcleType") == part)
                : part == "0" ? rows : rows.Where(r => r.Get("pltNum").Contains(part));
        return Reply.Rows(rows, c);
    }

    public static Reply RequestVhcle(Call c)
    {
        Row vehicle = Mine(c, c.Store.Vehicles, "pltNum");
        return vehicle == null ? Refuse("车辆不存在") : new Reply { ["ErrorCode"] = "0000", ["Vhcle"] = vehicle };
    }

    /// <summary>editType "1" adds a vehicle (a plate only once), otherwise the user's vehicle of that plate is edited.</summary>
    public static Reply SaveVhcle(Call c)
    {
        Row vehicle = Mine(c, c.Store.Vehicles, "pltNum");
        if (c["editType"] == "1")
        {
            if (c.Store.Vehicles.Any(r => r.Get("pltNum") == c["pltNum"])) return Refuse("该车牌号的车辆已存在");
            c.Store.Vehicles.Add(vehicle = new Row { ["owner"] = c["systemUserName"] });
        }
        return vehicle == null ? Refuse("车辆不存在") : Keep(c, vehicle);
    }

    public static Reply DeleteVhcle(Call c) => Delete(c, c.Store.Vehicles, "pltNum", "车辆不存在");
}
