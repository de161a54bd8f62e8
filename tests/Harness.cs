// Starts the host in a load context of its own, so every start has fresh statics as a new process would,
// feeds it commands and returns what it printed.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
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
            host.GetType("Host.Program").GetMethod("Run").Invoke(null, new object[] { scene == null ? new string[0] : new[] { scene }, new StringReader(commands) });
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>Sets the billing stand-in to paid, as only the tests may.</summary>
    public static void Paid(Func<string, Type> types) { types("Unibiller").GetField("Paid").SetValue(null, true); }
}
