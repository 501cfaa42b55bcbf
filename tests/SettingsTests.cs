/*
 * Checks the settings screen: the defaults written on the first start, rebinding a key, the
 * toggles, the resolution, and Reset. A key is rebound by clicking its button, which shows a Panel
 * until the next key is pressed. Each change is checked both on screen and in PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
    [Fact]
    public void FirstStartWritesDefaultsAKeyIsReboundAndResetRestoresThem()
    {
        Do("click Settings");
        // Up, Down, Left, Right and Action default to Z, S, Q, D and Space.
        Assert.Equal(new[] { "Z", "S", "Q", "D", "Space" }, new[] { "Up", "Down", "Left", "Right", "Action" }.Select(Text));
        Assert.Equal("Yes", PlayerPrefs.GetString("Fullscreen"));
        Assert.Equal("Yes", PlayerPrefs.GetString("AlarmLight"));
        Assert.Equal("1920 * 1080", PlayerPrefs.GetString("Resolution"));

        Do("click Up");
        Assert.NotNull(GameObject.Find("Panel"));
        // The next key pressed becomes the binding, and the panel closes.
        Do("press W", "release W");
        Assert.Null(GameObject.Find("Panel"));
        Assert.Equal("W", Text("Up"));
        Assert.Equal("W", PlayerPrefs.GetString("Up"));

        // Reset brings back Z and AlarmLight Yes after the toggle.
        Do("toggle AlarmLight", "click Reset");
        Assert.Equal("Z", Text("Up"));
        Assert.Equal("Z", PlayerPrefs.GetString("Up"));
        Assert.Equal("Yes", PlayerPrefs.GetString("AlarmLight"));
    }
}

public class SettingsRuleTests : GameTest
{
    [Fact]
    public void ToggleAndResolutionAreSavedAppliedAndShownOnTheNextStart()
    {
        // Turns fullscreen off, picks 800 * 600, and rebinds Up to W.
        Do("click Settings", "toggle Fullscreen", "pick Resolution \"800 * 600\"", "click Up", "press W", "release W");
        Assert.Equal("No", PlayerPrefs.GetString("Fullscreen"));
        Assert.Equal("800 * 600", PlayerPrefs.GetString("Resolution"));
        Assert.Equal((800, 600, false), (Screen.width, Screen.height, Screen.fullScreen));

        // A new Game applies the saved screen settings before Settings is even opened.
        game = new Game();
        Assert.Equal((800, 600, false), (Screen.width, Screen.height, Screen.fullScreen));
        Do("click Settings");
        Assert.Equal("W", Text("Up"));
        Assert.False(GameObject.Find("Fullscreen").GetComponent<UnityEngine.UI.Toggle>().isOn);
        // The dropdown shows 800 * 600 at index 2.
        Assert.Equal(2, GameObject.Find("Resolution").GetComponent<UnityEngine.UI.Dropdown>().value);
    }
}
