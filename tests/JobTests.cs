// A test a job (../shared/jobs.md), played through the example; one class, so they run in turn
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    static GameController Controller => (GameController)Object.FindObjectOfType(typeof(GameController));
    static KnightController Knight => (KnightController)Object.FindObjectOfType(typeof(KnightController));
    static EnemyController[] Enemies => Object.FindObjectsOfType(typeof(EnemyController)).Cast<EnemyController>().ToArray();
    static string Score => GameObject.Find("Score").GetComponent<Text>().text;

    static bool Shown(string name) => GameObject.Find(name);

    // Plays from the title screen with fixed randomness
    static void Play(params string[] lines)
    {
        Random.InitState(7);
        Game.Open();
        lines.ToList().ForEach(Game.Play);
    }

    // Starts a run that no enemy ends: the knight loses its "Player" tag
    static void PlayUntouchable()
    {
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
}
