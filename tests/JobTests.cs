using System.IO;
using Xunit;

public class JobTests
{
    [Fact]
    public void StartCreatesThePlayerThenFindsItAgain()
    {
        string data = Harness.NewDataFolder();
        string first = Harness.Play(data, "wait 4\nshow\n");
        Assert.Contains("ServerAssistant - CreateUser()", first);
        Assert.Contains("Scene: Game  State: Home", first);
        Assert.Contains("Bombs: 10  Slow-mo: 10", first);
        Assert.True(File.Exists(Path.Combine(data, "localUserData")));

        string second = Harness.Play(data, "wait 4\nshow\n");
        Assert.Contains("ServerAssistant - Load()", second);
        Assert.DoesNotContain("CreateUser", second);
        Assert.Contains("State: Home", second);
    }
}
