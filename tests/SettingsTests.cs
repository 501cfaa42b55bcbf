using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example afresh, as a first start: no saved PlayerPrefs.
public abstract class GameTest
{
    protected readonly Game game;

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        game = new Game();
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines) Assert.Equal("", game.Do(line));
    }

    protected static string Text(string name) => Game.Text(name);
}

public class SettingsTests : GameTest
{
    [Fact]
    public void FirstStartWritesDefaultsAKeyIsReboundAndResetRestoresThem()
    {
        Do("click Settings");
        Assert.Equal(new[] { "Z", "S", "Q", "D", "Space" }, new[] { "Up", "Down", "Left", "Right", "Action" }.Select(Text));
        Assert.Equal("Yes", PlayerPrefs.GetString("Fullscreen"));
        Assert.Equal("Yes", PlayerPrefs.GetString("AlarmLight"));
        Assert.Equal("1920 * 1080", PlayerPrefs.GetString("Resolution"));

        Do("click Up");
        Assert.NotNull(GameObject.Find("Panel"));
        Do("press W", "release W");
        Assert.Null(GameObject.Find("Panel"));
        Assert.Equal("W", Text("Up"));
        Assert.Equal("W", PlayerPrefs.GetString("Up"));

        Do("toggle AlarmLight", "click Reset");
        Assert.Equal("Z", Text("Up"));
        Assert.Equal("Z", PlayerPrefs.GetString("Up"));
        Assert.Equal("Yes", PlayerPrefs.GetString("AlarmLight"));
    }
}
