/*
 * Drives single levels from typed commands and checks what the player sees and what the game
 * holds. Most tests begin with StartLevel, press keys, and then wait with Until for the first
 * frame at which a display or position changes, so they do not depend on exactly when that change
 * happens. The Player and Enemy properties look up the scene's objects again on every use, because
 * a scene load replaces them. A test that needs another level builds a new Game and starts over
 * rather than playing through.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    static Player Player => GameObject.Find("Player").GetComponent<Player>();
    static Enemy Enemy => GameObject.Find("Enemy").GetComponent<Enemy>();

    [Fact]
    public void LevelStartBuildsTheRoomAndTheDisplays()
    {
        // The first level is expected to open with 6 points, 3 lives, a Normal status and no pause
        // or game-over panel.
        StartLevel(1);
        Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        Assert.Equal((2f, 2f, 2.6f), (camera.transform.position.x, camera.transform.position.y, camera.orthographicSize));
        Assert.Equal(25, GameObject.Find("Floors").transform.childCount);
        Assert.Equal(44, GameObject.Find("Borders").transform.childCount);
        Assert.NotNull(GameObject.Find("TopRightCorner"));
        // The table's material is one of three, so the test accepts any of them.
        Assert.Contains(GameObject.Find("Table").GetComponent<MeshRenderer>().material.name, new[] { "Wood", "Metal", "Glass" });
        Assert.Equal(("X 6", "X 3", "Normal"), (Text("PointNumber"), Text("LifeNumber"), Text("StatutText")));
        Assert.Null(GameObject.Find("Pause"));
        Assert.Null(GameObject.Find("GameOver"));
        // After 2 seconds the chrono shows 0:2 beside the player's name.
        game.Wait(2);
        Assert.Equal(("Alice", "0:2"), (Text("ChronoPlayer"), Text("ChronoTime")));
    }

    [Fact]
    public void TheBoundKeysSteerThePlayerWhoKeepsItsDirectionUntilAWall()
    {
        // Rebinds Right to L in the settings before the level starts, so D no longer steers.
        Do("click Settings", "click Right", "press L", "release L", "click Menu");
        StartLevel(1);
        Do("press D", "wait 2", "release D");
        Assert.Equal(new Vector2(0, 0), Pos("Player"));
        Do("press L");
        Until(() => Pos("Player").x > 0, 1);
        // Once L is released the player keeps going right until it stops at x = 4 and stays there.
        Do("release L", "wait 4");
        Assert.Equal(new Vector2(4, 0), Pos("Player"));
        Do("press Z");
        Until(() => Pos("Player").y > 0, 1);
        Do("release Z");
        Until(() => Pos("Player").y >= 2, 2);
    }

    [Fact]
    public void PointsAndPotionsScoreAndSetTheStatusUntilTheirCountdownEnds()
    {
        StartLevel(1);
        Do("press D");
        // Three points eaten take the counter from X 6 to X 3, and the score reads 30.
        Until(() => Text("PointNumber") == "X 3", 4);
        Assert.Equal("30", Text("ScoreText"));
        // The number in brackets is the countdown left on the potion's status, and after 11
        // seconds it is back to Normal.
        Until(() => Text("StatutText") == "Angry(10)", 1);
        Assert.Equal("Angry", Player.Statut);
        game.Wait(11);
        Assert.Equal("Normal", Text("StatutText"));
        Do("press Z");
        Until(() => Text("ScoreText") == "100", 4);
        Assert.Equal("X 1", Text("PointNumber"));

        // Levels 2 to 4 each give a different status to a player walking right; statuses[n - 2]
        // holds the one expected at level n.
        string[] statuses = { "Energized(15)", "BallSpit(1)", "Invisible(5)" };
        for (int n = 2; n <= 4; n++)
        {
            game = new Game();
            StartLevel(n);
            Do("press D");
            Until(() => Text("StatutText") == statuses[n - 2], 5);
        }
        // The last status, Invisible(5) from level 4, is over after 5 seconds.
        game.Wait(5);
        Assert.Equal("Normal", Text("StatutText"));
    }

    [Fact]
    public void EnergyMakesThePlayerFaster()
    {
        StartLevel(2);
        Do("press D");
        Until(() => Player.Statut == "Energy", 5);
        Do("release D", "press Z");
        game.Wait(1);
        // After 1 second of going up under Energy, the player must be at y = 2.25 or higher.
        Assert.True(Pos("Player").y >= 2.25f, "energized: " + Pos("Player"));
    }

    [Fact]
    public void ALaserKillsByFire()
    {
        // On level 5, walking right costs a life, and the player is put back at (0, 0).
        StartLevel(5);
        Do("press D");
        Until(() => Text("LifeNumber") == "X 2", 5);
        Assert.Equal(new Vector2(0, 0), Pos("Player"));
    }

    [Fact]
    public void ABallIsMadeWithActionThrownWithADirectionEatsPointsAndSplashes()
    {
        StartLevel(3);
        Do("press D");
        Until(() => Pos("Player").x == 4 && Text("StatutText") == "BallSpit(1)", 5);
        Do("release D", "press Space");
        game.Wait(0.5f);
        // Last picks the newest object named Ball, the one just made with Space.
        GameObject ball = Host.Objects.Last(g => g.name == "Ball");
        Assert.True(ball.activeSelf);
        Do("press Z");
        // Pressing Z turns the ball's constant force upward within 0.2 seconds.
        Until(() => ball.GetComponent<ConstantForce2D>().force.y > 0, 0.2f);
        Do("release Z", "wait 2");
        // The thrown ball eats points, so the counter falls to X 1 and the score to 100, while the
        // player is still at (4, 0), and the BallSpit charge is used up.
        Assert.Equal(("X 1", "100", "Normal"), (Text("PointNumber"), Text("ScoreText"), Text("StatutText")));
        Assert.Equal("Splash", ball.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new Vector2(4, 0), Pos("Player"));
    }

    [Fact]
    public void EnemiesRoamTheIntersectionsAndUseTheDoors()
    {
        StartLevel(1);
        bool teleported = false;
        // The test allows at most 3000 steps. A jump of 4 or more in x within one step counts as
        // going through a door, and y must stay 4 throughout.
        for (int i = 0; i < 3000 && !teleported; i++)
        {
            Vector2 before = Pos("Enemy");
            game.Wait(Game.Step);
            Assert.Equal(4, Pos("Enemy").y);
            teleported = System.Math.Abs(Pos("Enemy").x - before.x) >= 4;
        }
        Assert.True(teleported);
    }

    [Fact]
    public void AnEnemyTouchingThePlayerCostsALifeAndSendsEveryoneToTheirSpawn()
    {
        StartLevel(1);
        Do("press D");
        Until(() => Pos("Player").x >= 1, 2);
        // Moving the enemy onto the player forces a contact.
        Enemy.transform.position = Player.transform.position;
        Until(() => Text("LifeNumber") == "X 2", 4);
        game.Wait(0.1f);
        // After the lost life the player is back at (0, 0) and the enemy at (2, 4).
        Assert.Equal((new Vector2(0, 0), new Vector2(2, 4)), (Pos("Player"), Pos("Enemy")));
    }

    [Fact]
    public void AnAngryPlayerEatsEnemiesWhoComeBackAndAnInvisibleOneIsNotHurt()
    {
        StartLevel(1);
        Do("press D");
        Until(() => Player.Statut == "Angry", 5);
        Enemy.transform.position = Player.transform.position;
        game.Wait(0.1f);
        Assert.Equal("130", Text("ScoreText"));
        Until(() => Enemy.GetComponent<SpriteRenderer>().sprite.name == "Dead", 2);
        // A dead enemy cannot move until it comes back at (2, 4).
        Assert.False(Enemy.canMove);
        Until(() => Enemy.canMove, 6);
        Assert.Equal(new Vector2(2, 4), Pos("Enemy"));

        game = new Game();
        StartLevel(4);
        Do("press D");
        Until(() => Player.Statut == "Invisible", 5);
        Enemy.transform.position = Player.transform.position;
        // An invisible player who shares a spot with the enemy for 4 seconds keeps all 3 lives.
        game.Wait(4);
        Assert.Equal(("X 3", "Invisible"), (Text("LifeNumber"), Player.Statut));
    }

    [Fact]
    public void WalkingOntoADoorHoldingActionOrPressingItThereTeleportsToTheOtherDoor()
    {
        StartLevel(1);
        Do("press Space", "press Z");
        Until(() => Pos("Player").y >= 3.75f, 4);
        Do("release Space", "release Z");
        Until(() => Pos("Player").x == 4, 1);
        game.Wait(1);
        Assert.Equal(new Vector2(4, 4), Pos("Player"));
        Do("press Space", "release Space");
        Until(() => Pos("Player").x == 0, 1);
        game.Wait(2);
        Assert.Equal(new Vector2(0, 4), Pos("Player"));
    }

    [Fact]
    public void BelowZeroLivesTheGameIsOverAndTheScoreboardComes()
    {
        StartLevel(1, "Lives 1");
        Do("press D");
        Until(() => Text("ScoreText") == "10", 3);
        // With Lives 1 to start with, two contacts take the count to 0 and then to -1, which ends
        // the game.
        for (int lives = 0; lives >= -1; lives--)
        {
            Enemy.transform.position = Player.transform.position;
            Until(() => Text("LifeNumber") == "X " + lives, 4);
            game.Wait(1.5f);
        }
        Assert.Equal("Game Over", Text("GameOver"));
        string time = Text("ChronoTime");
        game.Wait(3);
        // After game over the chrono stands still.
        Assert.Equal(time, Text("ChronoTime"));
        Assert.Equal(10, Controller.Players[0].Score);
        Until(() => Scenes.Current == "endGame", 3);
        // The seconds stored for the player must equal the chrono's.
        Assert.Equal(Controller.GetComponent<Chrono>().secondes, Controller.Players[0].PChronoSec);
    }

    [Fact]
    public void EscapePausesTheChronoTheEnemiesAndThePlayerAndResumesThem()
    {
        StartLevel(1);
        Do("press D", "wait 2", "press Escape", "release Escape");
        Assert.Equal("Pause", Text("PauseTitle"));
        game.Wait(0.5f);
        (Vector2, Vector2, string) paused = (Pos("Player"), Pos("Enemy"), Text("ChronoTime"));
        game.Wait(3);
        // Nothing moves and the chrono does not change during 3 paused seconds.
        Assert.Equal(paused, (Pos("Player"), Pos("Enemy"), Text("ChronoTime")));
        Do("press Escape", "release Escape");
        Assert.Null(GameObject.Find("Pause"));
        game.Wait(1);
        Assert.NotEqual(paused.Item1, Pos("Player"));
    }
}
