/*
 * Checks the end-of-game scoreboard and the record kept in PlayerPrefs. EndGame sets each player's
 * score and time by hand, then loads the endGame scene directly. Lines reads the board's rows, so
 * the tests can compare rank, score, time and remark in one string each. The record is set up by
 * writing PlayerPrefs beforehand or by ending earlier games.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoreTests : GameTest
{
    // A game of these players, ended with these scores and times.
    void EndGame(params (string name, int score, int min, int sec)[] players)
    {
        Setup("Lives 3", players.Select(p => p.name).ToArray());
        for (int i = 0; i < players.Length; i++)
            (Controller.Players[i].Score, Controller.Players[i].PChronoMin, Controller.Players[i].PChronoSec) = (players[i].score, players[i].min, players[i].sec);
        Controller.LoadLevel("endGame");
        game.Wait(0.1f);
    }

    /// <summary>
    /// Reads rows Ligne 1 to Ligne 6 and drops those that are missing, so the array is as long as
    /// the number of players.
    /// </summary>
    static string[] Lines() => Enumerable.Range(1, 6).Select(n => Text("Ligne " + n)).Where(t => t != null).ToArray();

    [Fact]
    public void TheScoreboardRanksThePlayersAndMarksANewHighScore()
    {
        EndGame(("Alice", 120, 1, 5), ("Bob", 300, 0, 50));
        // Rows are ordered by score, highest first, and with no record saved both are marked New
        // HighScore !.
        Assert.Equal(new[] { "1. Bob: 300 points 0min50 New HighScore !", "2. Alice: 120 points 1min5 New HighScore !" }, Lines());
        Assert.NotNull(GameObject.Find("HighScore"));
        Assert.Equal(Color.blue, GameObject.Find("Ligne 1").GetComponent<UnityEngine.UI.Text>().color);
        Assert.Equal((300, "Bob"), (PlayerPrefs.GetInt("RecordScore"), PlayerPrefs.GetString("RecordPlayer")));
    }

    [Fact]
    public void TiesAreSplitAndTheFastestAndSlowestAreNamed()
    {
        // A record of 1000 is saved first, so no score here beats it.
        PlayerPrefs.SetInt("RecordScore", 1000);
        EndGame(("Alice", 100, 1, 10), ("Bob", 300, 0, 50), ("Carol", 100, 1, 10));
        // Alice and Carol tie at 100 points and 1min10. Carol ranks second and is named the
        // slowest, and Alice's row ends in two spaces.
        Assert.Equal(new[] { "1. Bob: 300 points 0min50 The fastest", "2. Carol: 100 points 1min10 The slowest", "3. Alice: 100 points 1min10  " }, Lines());
        Assert.Null(GameObject.Find("HighScore"));
    }

    [Fact]
    public void TheRecordOutlastsARestartAndOnlyAHigherScoreBeatsIt()
    {
        EndGame(("Alice", 200, 1, 0));
        // The new Game keeps the saved record of 200, so 150 does not beat it but 250 does.
        game = new Game();
        EndGame(("Bob", 150, 1, 0));
        Assert.Null(GameObject.Find("HighScore"));
        Assert.Equal((200, "Alice"), (PlayerPrefs.GetInt("RecordScore"), PlayerPrefs.GetString("RecordPlayer")));
        game = new Game();
        EndGame(("Carol", 250, 1, 0));
        Assert.EndsWith("New HighScore !", Lines()[0]);
        Assert.Equal((250, "Carol"), (PlayerPrefs.GetInt("RecordScore"), PlayerPrefs.GetString("RecordPlayer")));
    }

    [Fact]
    public void SubmittingTheHighScoreOpensThePageWithTheRecord()
    {
        EndGame(("Alice", 120, 1, 5));
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // The OpenURL line is printed to the console, so the test catches it in a StringWriter.
        // The finally block puts the console back even when the click fails.
        Console.SetOut(output);
        try
        {
            Do("click Submit");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("OpenURL http://scores.example/highscore.php?pseudo=Alice&score=120&temps=1:5&save=no", output.ToString());
    }
}
