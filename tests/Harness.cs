// Starts the host in a load context of its own, so every start has fresh statics as a new process would,
// feeds it commands and returns what it printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using CodeStage.AntiCheat.ObscuredTypes;
using LANTAVAN.Serializer;
using LANTAVAN.Server.Local;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Harness
{
    static readonly string Bin = AppContext.BaseDirectory;

    sealed class Fresh : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            return name.Name == "host" || name.Name == "LANTAVAN" || name.Name == "stubs"
                ? LoadFromAssemblyPath(Path.Combine(Bin, name.Name + ".dll")) : null;
        }
    }

    public static string NewDataFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>Runs the host on the data folder; setup can reach the fresh copy's types by full name first.</summary>
    public static string Play(string data, string commands, string scene = null, Action<Func<string, Type>> setup = null)
    {
        return Play(data, seen => commands.Split('\n'), scene, setup);
    }

    /// <summary>Feeds the commands one by one; the script can read what the game printed so far.</summary>
    public static string Play(string data, Func<Func<string>, IEnumerable<string>> script, string scene = null, Action<Func<string, Type>> setup = null)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        var context = new Fresh();
        Assembly host = context.LoadFromAssemblyPath(Path.Combine(Bin, "host.dll"));
        Assembly stubs = context.LoadFromAssemblyName(new AssemblyName("stubs"));
        Assembly game = context.LoadFromAssemblyName(new AssemblyName("LANTAVAN"));
        setup?.Invoke(name => stubs.GetType(name) ?? game.GetType(name));
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            var input = new Lines(script(() => output.ToString()).GetEnumerator());
            host.GetType("Host.Program").GetMethod("Run").Invoke(null, new object[] { scene == null ? new string[0] : new[] { scene }, input });
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    sealed class Lines : TextReader
    {
        readonly IEnumerator<string> _lines;
        public Lines(IEnumerator<string> lines) { _lines = lines; }
        public override string ReadLine() { return _lines.MoveNext() ? _lines.Current : null; }
    }

    /// <summary>A new data folder holding a returning player, as the game saves it, who has done the tutorial.</summary>
    public static string Returning(Action<User> change = null)
    {
        string data = NewDataFolder();
        var user = new User
        {
            hammersOwned = new List<ObscuredInt> { 0 }, showAds = true, bombs = 10, slowmo = 10,
            savedTimes = new Dictionary<string, DateTime>(), questIndices = new Dictionary<string, int>()
        };
        change?.Invoke(user);
        FileIO.WriteToDisk(FileIO.SerializeToBytes(user, true), "localUserData", data);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        PlayerPrefs.SetInt("completedTutorial", 1);
        PlayerPrefs.SetInt("RecievedInitialPowerups", 1);
        return data;
    }

    public static User SavedUser(string data)
    {
        return FileIO.Deserialize<User>(FileIO.ReadFromDisk<byte[]>("localUserData", data), true);
    }

    /// <summary>Sets the billing stand-in to paid, as only the tests may.</summary>
    public static void Paid(Func<string, Type> types) { types("Unibiller").GetField("Paid").SetValue(null, true); }
}
