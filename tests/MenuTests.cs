/*
 * Walks through the menu, the game setup and the interlude by clicking, picking and typing, as a
 * player would. The tests check which scene is current, which panels appear, and what the
 * controller holds after each step. Between setups, a new Game returns to the menu, and
 * PlayerPrefs are not deleted again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuLeadsToSetupAndSettingsAndExitSavesAndQuits()
    {
        Do("click Play");
        Assert.Equal("Multiplayer", Scenes.Current);
        // A new Game starts again at the menu.
        game = new Game();
        Do("click Settings");
        Assert.Equal("Settings", Scenes.Current);
        Do("click Menu", "click Exit");
        Assert.True(Host.Quit);
        // Exit writes the prefs to PlayerPrefs.txt, and that file holds the default binding Up=Z.
        Assert.Contains("Up=Z", File.ReadAllLines("PlayerPrefs.txt"));
    }

    [Fact]
    public void SetupShowsPanelsCountsReadyPlayersAndBeginsWithTheChosenLives()
    {
        Do("click Play", "pick NbPlayers \"3 players\"", "pick Lifes \"Lives 5\"");
        // For 3 players only panels 0 to 2 exist.
        Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => GameObject.Find($"Multiplayer ({i})") != null));
        Do("type \"Multiplayer (0)\" Alice", "type \"Multiplayer (2)\" Carol");
        Assert.Equal("2 out of 3 ready", Text("PlayersReady"));
        // game.Do reports the Play button as missing while one of the three players has not typed
        // a name.
        Assert.Equal("no button Play", game.Do("click Play"));
        Do("type \"Multiplayer (1)\" Bob");
        Assert.Equal("3 out of 3 ready", Text("PlayersReady"));
        RealPlayer carol = Controller.Players.Single(p => p.id == 2);
        // The player of panel 2 is given green.
        Assert.Equal(("Carol", Color.green), (carol.name, carol.PColor));
        Do("click Play");
        Assert.Equal("Interlude", Scenes.Current);
        Assert.Equal(5, Controller.Lives);
    }

    [Fact]
    public void SavingAPanelAgainUpdatesItsPlayer()
    {
        Do("click Play", "pick NbPlayers \"2 players\"", "type \"Multiplayer (0)\" Alice", "type \"Multiplayer (1)\" Bob", "type \"Multiplayer (0)\" Ann");
        // Typing in panel 0 again renames its player and does not add another.
        Assert.Equal(new[] { "Ann", "Bob" }, Controller.Players.Select(p => p.name));
        Assert.Equal("Ann", GameObject.Find("Multiplayer (0)").transform.FindChild("Layer").GetComponent<Text>().text);
    }

    [Fact]
    public void InterludeTellsEachLevelAndLoadsIt()
    {
        Setup("Lives 3", "Alice");
        Assert.Equal("Level 1", Text("LevelTitle"));
        Assert.Equal("Difficulty: Easy", Text("Difficulty"));
        Assert.Contains("press 'Space' key", Text("Hint"));
        Assert.StartsWith("It is were all begins", Text("History"));
        // Holds the difficulty expected for each level n, at index n - 1.
        string[] difficulties = { "Easy", "Easy", "Medium", "Easy", "Hard" };
        for (int n = 2; n <= 5; n++)
        {
            Controller.nbLevel = n;
            // Reloads the interlude directly, so the level number changes without playing a level.
            Controller.LoadLevel("Interlude");
            game.Wait(0.1f);
            Assert.Equal(("Level " + n, "Difficulty: " + difficulties[n - 1]), (Text("LevelTitle"), Text("Difficulty")));
            Assert.Equal("Illustration " + n, GameObject.Find("HintImage").GetComponent<Image>().sprite.name);
        }
        Assert.StartsWith("A crazy scientist", Text("History"));
        Do("click Continue");
        // Continue loads the level scene whose name is Level followed by nbLevel.
        Assert.Equal("Level5", Scenes.Current);
    }
}
