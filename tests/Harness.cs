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
