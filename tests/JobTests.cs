// A test a job, played through the example; one class, so they run in turn
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Each lookup searches the live objects afresh; Controller and Knight are null when none is
    /// active.
    /// </summary>
    static GameController Controller => (GameController)Object.FindObjectOfType(typeof(GameController));
    static KnightController Knight => (KnightController)Object.FindObjectOfType(typeof(KnightController));
    static EnemyController[] Enemies => Object.FindObjectsOfType(typeof(EnemyController)).Cast<EnemyController>().ToArray();
    static string Score => GameObject.Find("Score").GetComponent<Text>().text;

    /// <summary>
    /// GameObject converts to bool, so this is false when no active object has the name.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name);

    // Plays from the title screen with fixed randomness
    static void Play(params string[] lines)
    {
        // A fixed seed gives every test the same Random.Range sequence.
        Random.InitState(7);
        Game.Open();
        lines.ToList().ForEach(Game.Play);
    }

    // Starts a run that no enemy ends: the knight loses its "Player" tag
    static void PlayUntouchable()
    {
        // Space starts the run, and the empty line plays the frame after, which
        // TitleIsFrozenUntilSpaceOrReturn shows is needed before Screen reads 2.
        Play("Space", "");
        GameObject.Find("Knight").tag = "Untagged";
    }

    [Fact]
    public void TitleIsFrozenUntilSpaceOrReturn()
    {
        Play("UpArrow W 1");
        Assert.Equal((0, 0f, 0f), (Controller.Screen, Controller.Vel, Knight.Anim.speed));
        Assert.True(Shown("Continue") && Shown("New Game"));
        Game.Play("Return");
        Game.Play("");
        Assert.Equal(2, Controller.Screen);
    }

    [Fact]
    public void NewGameButtonStartsRun()
    {
        Play("click 1");
        Assert.Equal(2, Controller.Screen);
    }

    [Fact]
    public void RunStartHidesTextsAndStartsTheWorld()
    {
        Play("Space", "");
        Assert.False(Shown("Continue") || Shown("Game Over") || Shown("New Game"));
        // Speed 3, and at once the speed-up's first step
        Assert.Equal((2, 3.1f, 1f), (Controller.Screen, Controller.Vel, Knight.Anim.speed));
    }

    [Fact]
    public void KnightJumpsOnlyFromTheGround()
    {
        Play("Space", "", "UpArrow 0.3");
        Assert.True(Knight.Anim.GetBool("isJumping"));
        Game.Play("W");
        // W pressed in mid-air must leave the upward speed between 0 and 9, with no second push.
        Assert.InRange(Knight.GetComponent<Rigidbody2D>().velocity.y, 0, 9);
        Game.Play("1.5");
        Assert.False(Knight.Anim.GetBool("isJumping"));
    }

    [Fact]
    public void GroundScrollsBySpeedTimesTime()
    {
        Play("Space", "", "1");
        // Speed 3.1 times 0.02 s per frame over 51 frames gives an offset of about 3.162, checked
        // to three decimals.
        Assert.Equal(3.1f * 0.02f * 51, GameObject.Find("Ground").GetComponent<MeshRenderer>().material.mainTextureOffset.x, 3);
    }

    [Fact]
    public void SpeedGrowsInTwoStepsUpToItsCaps()
    {
        PlayUntouchable();
        // Play times add up, so speeds are read 4.1, 24.1, 26.1, 146.1 and 150.1 s into the run;
        // the last two must match once speed is capped.
        var speeds = new[] { "4.1", "20", "2", "120", "4" }.Select(seconds => { Game.Play(seconds); return Controller.Vel; }).ToArray();
        Assert.Equal(3.3f, speeds[0], 3);
        Assert.Equal(speeds[1] + 0.05f, speeds[2], 3);
        Assert.Equal(speeds[3], speeds[4]);
        Assert.InRange(speeds[4], 6.5f, 6.56f);
        Assert.InRange((float)typeof(GameController).GetField("spawnGap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Controller), 1.85f, 2f);
    }

    [Fact]
    public void SpawnerSendsEnemy1EveryGapAndFireOnlyAboveSpeedFour()
    {
        PlayUntouchable();
        Game.Play("4");
        Assert.Contains(Enemies, enemy => enemy.gameObject.name == "Enemy1" && enemy.transform.position.x > 8.5f);
        HashSet<string> seen = new();
        for (int second = 0; second < 60; second++)
        {
            Game.Play("1");
            // The suffix records whether each enemy was seen at speed 4 or below; only Fire must
            // never carry it.
            seen.UnionWith(Enemies.Select(enemy => enemy.gameObject.name + (Controller.Vel > 4 ? "" : " below 4")));
        }
        Assert.Equal(new[] { "Enemy1", "Enemy1 below 4", "Enemy2", "Enemy2 below 4", "Fire" }, seen.OrderBy(name => name));
    }

    [Fact]
    public void EnemiesMoveLeftUntilPastMinus15()
    {
        PlayUntouchable();
        Game.Play("4");
        var enemy = Enemies.First(enemy => enemy.gameObject.name == "Enemy1");
        var x = enemy.transform.position.x;
        Game.Play("");
        // One frame moves an enemy by 3 x speed x 0.02, e.g. 0.198 at speed 3.3.
        Assert.Equal(x - 3 * Controller.Vel * 0.02f, enemy.transform.position.x, 4);
        // Once destroyed, the enemy converts to false; x keeps its last position, which must lie
        // within one step right of -15.
        while (enemy)
        {
            x = enemy.transform.position.x;
            Game.Play("");
        }
        Assert.InRange(x, -15, -15 + 3 * Controller.Vel * 0.02f);
    }

    [Fact]
    public void EnemyTouchingTheKnightEndsTheRun()
    {
        Play("Space", "", "8");
        // With the Player tag kept, within 8 s an enemy comes within 1 unit of the knight and
        // Screen turns 3.
        Assert.Contains(Enemies, enemy => System.Math.Abs(enemy.transform.position.x - Knight.transform.position.x) < 1);
        Assert.Equal(3, Controller.Screen);
    }

    [Fact]
    public void GameOverStopsTheWorldUntilSpaceOrReturn()
    {
        foreach (var key in new[] { "Space", "Return" })
        {
            Play("Space", "", "8");
            var (score, x) = (Score, Enemies[0].transform.position.x);
            Game.Play("1");
            Assert.True(Shown("Game Over") && Shown("Continue") && Shown("New Game"));
            // A second after Game Over, speed is 0 and score and enemy position are unchanged.
            Assert.Equal((0f, score, x), (Controller.Vel, Score, Enemies[0].transform.position.x));
            Game.Play(key);
            Game.Play("");
            Assert.Equal((2, "Score: 0000"), (Controller.Screen, Score));
        }
    }

    [Fact]
    public void ScoreClimbsTwoPointsASecondPaddedToFourDigits()
    {
        PlayUntouchable();
        // Times add up to 3.7, 21.2, 61.7 and 617.2 s, worth 7.4, 42.4, 123.4 and 1234.4 points at
        // two a second.
        foreach (var (seconds, shown) in new[] { ("3.7", "0007"), ("17.5", "0042"), ("40.5", "0123"), ("555.5", "1234") })
        {
            Game.Play(seconds);
            Assert.Equal("Score: " + shown, Score);
        }
    }

    [Fact]
    public void SoundPlaysOnceAtEachMultipleOf15()
    {
        var printed = new StringWriter();
        // Console output is captured; AudioSource.Play writes "plays its sound", counted as split
        // pieces minus one.
        System.Console.SetOut(printed);
        PlayUntouchable();
        // Totals of 7.6, 8.0 and 15.5 s pass score 15 once, add nothing new, then pass 30.
        foreach (var (seconds, sounds) in new[] { ("7.6", 1), ("0.4", 1), ("7.5", 2) })
        {
            Game.Play(seconds);
            Assert.Equal(sounds, printed.ToString().Split("plays its sound").Length - 1);
        }
    }

    [Fact]
    public void PromptFadesOutAndIn()
    {
        Play("1");
        Assert.InRange(GameObject.Find("Continue").GetComponent<Text>().color.a, 0, 0.1f);
        Game.Play("1");
        Assert.InRange(GameObject.Find("Continue").GetComponent<Text>().color.a, 0.9f, 1.1f);
    }
}
