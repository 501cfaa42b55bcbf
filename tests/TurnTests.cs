/*
 * Checks how play moves on: from one level to the next, from one player's turn to the next, and on
 * to the scoreboard. It also checks how the chrono counts through these changes and through
 * pauses. Some tests steer the player with Hold, while others call the controller's NextLevel and
 * AddPoint directly. Seconds turns the chrono text into a count of seconds so that times can be
 * compared.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TurnTests : GameTest
{
    /// <summary>
    /// Splits min:sec and folds it, for example 1:5 gives 1 * 60 + 5 = 65.
    /// </summary>
    static int Seconds(string chrono) => chrono.Split(':').Select(int.Parse).Aggregate((min, sec) => min * 60 + sec);

    /// <summary>
    /// Holds the key until the condition holds, for at most 4 seconds, then releases it.
    /// </summary>
    void Hold(string key, System.Func<bool> until)
    {
        Do("press " + key);
        Until(until, 4);
        Do("release " + key);
    }

    [Fact]
    public void EatingTheLastPointEndsTheLevel()
    {
        StartLevel(1);
        // Going right, then up, then left eats the last of level 1's points, and that leads to the
        // interlude of Level 2.
        Hold("D", () => Pos("Player").x == 4);
        Hold("Z", () => Pos("Player").y == 4);
        Hold("Q", () => Scenes.Current == "Interlude");
        Assert.Equal("Level 2", Text("LevelTitle"));
        Assert.Equal(2, Controller.nbLevel);
    }

    [Fact]
    public void NextLevelGoesToTheNextLevelThenTheNextPlayerThenTheScoreboard()
    {
        Setup("Lives 3", "Alice", "Bob");
        // Jumps Alice to level 5. Ending it with 50 points hands the turn to Bob at Level 1, with
        // lives back at 3 and the score at 0, while Alice keeps 50 points and 3 seconds.
        Controller.nbLevel = 5;
        Do("click Continue");
        Controller.Lives = 0;
        Controller.AddPoint(50, "Multiple");
        game.Wait(3);
        Controller.NextLevel();
        game.Wait(0.1f);
        Assert.Equal(("Interlude", "Level 1", 1), (Scenes.Current, Text("LevelTitle"), Controller.PlayerActif));
        Assert.Equal((3, 0), (Controller.Lives, Controller.score));
        Assert.Equal((50, 3), (Controller.Players[0].Score, Controller.Players[0].PChronoSec));
        Do("click Continue");
        game.Wait(2);
        Assert.Equal(("Bob", "0:2"), (Text("ChronoPlayer"), Text("ChronoTime")));
        // Bob's name on the chrono is blue.
        Assert.Equal(Color.blue, GameObject.Find("ChronoPlayer").GetComponent<Text>().color);

        Controller.nbLevel = 5;
        Controller.AddPoint(10, "Multiple");
        // Ending the second player's level 5 brings the scoreboard, and Bob keeps his 10 points.
        Controller.NextLevel();
        game.Wait(0.1f);
        Assert.Equal("endGame", Scenes.Current);
        Assert.Equal(10, Controller.Players[1].Score);
    }

    [Fact]
    public void TheChronoCountsOneSecondPerSecondInEveryLevelAndStopsAtPause()
    {
        StartLevel(1);
        game.Wait(2);
        Controller.NextLevel();
        // The chrono carries on from the earlier level, so the test counts from the value it shows
        // after Continue.
        Do("wait 1", "click Continue", "wait 1");
        int start = Seconds(Text("ChronoTime"));
        game.Wait(3);
        Assert.Equal(start + 3, Seconds(Text("ChronoTime")));
        Do("press Escape", "release Escape");
        // Pausing stores the chrono's seconds in the player, and the chrono then stays at that
        // value.
        int paused = Controller.Players[0].PChronoSec;
        Assert.Equal(Controller.GetComponent<Chrono>().secondes, paused);
        game.Wait(2);
        Assert.Equal(paused, Controller.GetComponent<Chrono>().secondes);
        Do("press Escape", "release Escape");
        game.Wait(3);
        // After the pause, 3 more seconds have been counted since the value stored at pause.
        Assert.Equal(paused + 3, Seconds(Text("ChronoTime")));
    }
}
