using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example afresh, as a first start: no saved PlayerPrefs.
public abstract class GameTest
{
    protected Game game;

    protected GameTest()
    {
        // PlayerPrefs are cleared before the game is built, so every test meets a first start with
        // no saved settings.
        PlayerPrefs.DeleteAll();
        game = new Game();
    }

    protected void Do(params string[] lines)
    {
        // Every step must succeed; a step that fails returns its reason instead, as MenuTests does
        // with a refused Play.
        foreach (string line in lines) Assert.Equal("", game.Do(line));
    }

    protected static string Text(string name) => Game.Text(name);

    protected static GameController Controller => GameObject.Find("GameController").GetComponent<GameController>();

    protected static Vector2 Pos(string name) => GameObject.Find(name).transform.position;

    // From the menu through the game setup to the interlude of Level 1.
    protected void Setup(string lives, params string[] names)
    {
        // The label is singular only for one player, so one name gives "1 player" and two give "2
        // players".
        Do("click Play", $"pick NbPlayers \"{names.Length} player{(names.Length > 1 ? "s" : "")}\"", $"pick Lifes \"{lives}\"");
        for (int i = 0; i < names.Length; i++) Do($"type \"Multiplayer ({i})\" {names[i]}");
        Do("click Play");
    }

    // A one-player game started at level n, as the interlude would after n - 1 levels.
    protected void StartLevel(int n, string lives = "Lives 3")
    {
        Setup(lives, "Alice");
        // Set before Continue, so Continue loads level n rather than level 1.
        Controller.nbLevel = n;
        Do("click Continue");
    }

    // Lets the game run until the condition holds, for at most the given seconds.
    protected void Until(Func<bool> condition, float seconds)
    {
        // The condition is checked once more after the loop, so a condition first met on the last
        // step still passes.
        for (float t = 0; t < seconds && !condition(); t += Game.Step) game.Wait(Game.Step);
        Assert.True(condition());
    }
}
