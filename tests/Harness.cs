using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the program for each test: the engine stand-in reset, the scripts' static
/// fields back to their first values (as a new process would have them), and an empty data folder.
/// </summary>
public abstract class Harness : IDisposable
{
    protected Harness()
    {
        Restart(Path.Combine(Path.GetTempPath(), "coldchain-test-" + Guid.NewGuid().ToString("N")));
    }

    /// <summary>Starts the program again over the given data folder, as a new process would.</summary>
    protected static void Restart(string dataFolder)
    {
        EngineHost.Reset();
        foreach (Type type in typeof(CDataWindow).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters) continue;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
            }
            type.TypeInitializer?.Invoke(null, null);
        }
        EngineHost.persistentDataPath = dataFolder;
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
    }
}

/// <summary>
/// The program as a user starts it: the server replacement on a loopback port of its own, and the
/// player's session pointed at it, the Login scene loaded.
/// </summary>
public abstract class AppHarness : Harness
{
    protected readonly Microsoft.AspNetCore.Builder.WebApplication server;
    protected readonly string url;
    protected Session session;
    protected readonly StringWriter console = new StringWriter();

    protected AppHarness()
    {
        Console.SetOut(console);
        server = ColdChainServer.Server.Build(new[] { "--urls", "http://127.0.0.1:0" });
        server.StartAsync().Wait();
        url = System.Linq.Enumerable.First(server.Urls);
        Launch();
    }

    /// <summary>Starts the player again, over the same data folder.</summary>
    protected string Launch()
    {
        session = new Session(url);
        return session.Start();
    }

    /// <summary>Runs the player's commands, one a line, and gives what they printed.</summary>
    protected string Do(params string[] commands)
    {
        var said = new System.Text.StringBuilder();
        foreach (string command in commands) said.Append(session.Execute(command));
        return said.ToString();
    }

    /// <summary>The last SMS code the server sent to the phone (its console stands in for the SMS gateway).</summary>
    protected string SmsCode(string phone)
    {
        var m = System.Text.RegularExpressions.Regex.Matches(console.ToString(), @"\[SMS\] " + phone + @": (\d+)");
        return m.Count > 0 ? m[m.Count - 1].Groups[1].Value : null;
    }

    protected ColdChainServer.Store Store
    {
        get { return (ColdChainServer.Store)server.Services.GetService(typeof(ColdChainServer.Store)); }
    }

    public override void Dispose()
    {
        server.StopAsync().Wait();
        base.Dispose();
    }
}
