// Replacement of the platform's web service: its data, in memory. The starting data comes from
// seed.json; everything else is made by use.
using System.Text.Json;

namespace ColdChainServer;

/// <summary>
/// A record as the client sees it: its fields by the names the client's forms post and its
/// controls read (each DataControl's dataField), so a form is kept and given back as it came.
/// </summary>
public class Row : Dictionary<string, string>
{
    public string Get(string key) => TryGetValue(key, out var v) ? v : null;
}

public partial class Store
{
    public List<User> Users { get; set; } = [];
    /// <summary>Vehicles, each with "owner" (the phone of the user who keeps it).</summary>
    public List<Row> Vehicles { get; set; } = [];
    /// <summary>Drivers, each with "owner".</summary>
    public List<Row> Drivers { get; set; } = [];
    /// <summary>Orders of cargo owners, each with "orderId" and "carrier" (the phone of the user who carries it).</summary>
    public List<Row> Orders { get; set; } = [];
    /// <summary>The city table, grouped by province: "province" and "cityNmCn", short names as the client shows them (安徽, 安庆).</summary>
    public List<Row> Cities { get; set; } = [];

    /// <summary>Uploaded files by the path they are served under.</summary>
    public readonly Dictionary<string, byte[]> Files = [];
    readonly Dictionary<string, (string Code, DateTime Sent)> codes = [];

    public static Store Load(string path) =>
        JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

    public User UserOf(string phone) => Users.FirstOrDefault(u => phone != null && u.Phone == phone);

    /// <summary>A user's phone changes: the records that name the user by it follow.</summary>
    public void Rename(string phone, string newPhone)
    {
        foreach (var property in GetType().GetProperties())
            if (property.GetValue(this) is List<Row> rows)
                foreach (Row row in rows)
                    foreach (string key in new[] { "owner", "carrier", "usrId" })
                        if (row.Get(key) == phone) row[key] = newPhone;
    }

    /// <summary>Makes a new SMS code for the phone; the console stands in for the SMS gateway.</summary>
    public void SendCode(string phone)
    {
        string code = Random.Shared.Next(100000, 1000000).ToString();
        codes[phone] = (code, DateTime.UtcNow);
        Console.WriteLine($"[SMS] {phone}: {code}");
    }

    /// <summary>True for the phone's last code within ten minutes; a code serves once.</summary>
    public bool CheckCode(string phone, string code)
    {
        if (phone == null || !codes.TryGetValue(phone, out var sent) || sent.Code != code || DateTime.UtcNow - sent.Sent > TimeSpan.FromMinutes(10)) return false;
        codes.Remove(phone);
        return true;
    }

    /// <summary>Keeps a file under a new path, with its large version beside it, as the client asks for both.</summary>
    public string SaveFile(byte[] data)
    {
        string path = "/UpLoadFile/image/" + Guid.NewGuid().ToString("D");
        Files[path + ".jpg"] = data;
        Files[path + "big.jpg"] = data;
        return path + ".jpg";
    }
}

public partial class User
{
    public string Phone { get; set; }
    public string Password { get; set; }
    /// <summary>"2" an individual driver, "3" a company.</summary>
    public string UsrType { get; set; }
    public string RealName { get; set; }
    public string IsDriverAuthed { get; set; } = "0";
}
