// Replacement of the platform's web service (not to be had here): POST /{service}.asmx/{method}
// with a form, JSON reply; uploaded files served back under the path the reply names.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:8000
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace ColdChainServer;

public static class Server
{
    static readonly JsonSerializerOptions json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Main(string[] args)
    {
        Build(args).Run();
    }

    /// <summary>The app over a store read from seed.json beside the program.</summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        app.MapPost("/{service}.asmx/{method}", async (string service, string method, HttpRequest request) =>
        {
            MethodInfo handler = Type.GetType("ColdChainServer." + service)?.GetMethod(method, BindingFlags.Public | BindingFlags.Static);
            if (handler == null) return Results.NotFound(service + ".asmx/" + method + " is not a method of this service");
            var call = new Call(store, await request.ReadFormAsync());
            object reply;
            try { lock (store) reply = handler.Invoke(null, new object[] { call }); }
            catch (TargetInvocationException e) when (e.InnerException is UnknownUser) { reply = UnknownUser.Reply; }
            return Results.Text(JsonSerializer.Serialize(reply, json), "application/json; charset=utf-8");
        });
        app.MapGet("/{**path}", (string path) =>
            store.Files.TryGetValue("/" + path.TrimStart('/'), out var bytes) ? Results.Bytes(bytes, "image/jpeg") : Results.NotFound());
        return app;
    }
}

/// <summary>One request: its form fields and files, and the user it comes from (systemUserName).</summary>
public class Call
{
    public readonly Store Store;
    readonly IFormCollection form;

    public Call(Store store, IFormCollection form)
    {
        Store = store;
        this.form = form;
    }

    /// <summary>The first value of a field, or null when it was not sent.</summary>
    public string this[string key] => form.TryGetValue(key, out var v) && v.Count > 0 ? v[0] : null;

    /// <summary>Every value of a field sent more than once, in order.</summary>
    public string[] All(string key) => form.TryGetValue(key, out var v) ? v.ToArray() : [];

    /// <summary>The user of the request, known by the stored usrId it carries; an unknown one ends the request with a refusal.</summary>
    public User User => Store.UserOf(this["systemUserName"]) ?? throw new UnknownUser();

    /// <summary>The rows that name the user of the request under the key: "owner" of vehicles and drivers, "carrier" of orders, "usrId" of accounts.</summary>
    public IEnumerable<Row> Mine(List<Row> rows, string key = "owner") => rows.Where(r => r.Get(key) == this["systemUserName"]);

    /// <summary>The fields the client posted, less those every request carries.</summary>
    public Row Fields()
    {
        var row = new Row();
        foreach (var (key, value) in form)
            if (key is not ("systemUserName" or "userName" or "systemUserToken" or "userToken")) row[key] = value[0];
        return row;
    }

    /// <summary>Keeps each uploaded file and puts its path into the row under the file's field name.</summary>
    public void SaveFiles(Row row)
    {
        foreach (var file in form.Files) row[file.Name] = Save(file.Name);
    }

    /// <summary>Keeps an uploaded file and gives the path it is served under, or null when none was sent.</summary>
    public string Save(string key)
    {
        var file = form.Files.GetFile(key);
        if (file == null) return null;
        using var data = new MemoryStream();
        file.CopyTo(data);
        return Store.SaveFile(data.ToArray());
    }
}

/// <summary>A request from a user the server does not know (such as the old phone after a change), refused in both casings of the error keys, as the screens read one or the other.</summary>
public class UnknownUser : Exception
{
    public static Reply Reply
    {
        get
        {
            Reply reply = Account.Lower(false, Account.Unknown);
            foreach (var pair in Reply.Fail(Account.Unknown)) reply.Add(pair.Key, pair.Value);
            return reply;
        }
    }
}

/// <summary>A JSON reply: each key written with the exact casing its caller reads.</summary>
public class Reply : Dictionary<string, object>
{
    public static Reply Ok() => new() { ["ErrorCode"] = "0000", ["ErrorMessage"] = "" };
    public static Reply Fail(string message) => new() { ["ErrorCode"] = "1001", ["ErrorMessage"] = message };

    /// <summary>A page of rows as the list controls read it (RowNumber, Datas), from startPos, count rows at most.</summary>
    public static Reply Rows(IEnumerable<Row> rows, Call c)
    {
        var page = rows.Skip(int.TryParse(c["startPos"], out int start) ? start : 0).Take(int.TryParse(c["count"], out int n) ? n : int.MaxValue).ToList();
        var reply = Ok();
        reply["RowNumber"] = page.Count;
        reply["Datas"] = page;
        return reply;
    }
}
