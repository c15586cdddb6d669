// The start: lays out the scenes and prefabs in code, runs frames with the typed keys and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Runs once before Main: registers the layer, both scenes and three enemy prefabs, which
    /// AddPrefab takes back out of the live object list so they are never updated themselves, only
    /// copied.
    /// </summary>
    static Game()
    {
        // Added before any scene is laid out so NameToLayer("Ground") returns 1 (after "Default"
        // at 0) instead of -1.
        Host.layers.Add("Ground");
        Host.AddScene("Title", () => LayOut(true));
        Host.AddScene("Infinite Fun", () => LayOut(false));
        foreach (var name in new[] { "Enemy1", "Enemy2", "Fire" })
        {
            var enemy = Make(name, 0, 0, typeof(BoxCollider2D), typeof(EnemyController));
            // As triggers they send OnTriggerEnter2D on overlap instead of being solids the knight
            // could land on.
            enemy.GetComponent<BoxCollider2D>().isTrigger = true;
            Host.AddPrefab("prefabs/" + name, enemy);
        }
    }

    static void Main()
    {
        Open();
        // One Play call and one printed screen per input line, until end of input.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Play(line);
        }
    }

    public static void Open()
    {
        Host.OpenScene("Title");
        // One empty frame lets the title's behaviours run Awake and Start and prints the first
        // screen.
        Play("");
    }

    // Keys pressed in the line's first frame, a click on New Game, and seconds to play
    public static void Play(string line)
    {
        var keys = new List<KeyCode>();
        float seconds = 0;
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // Numbers are tried before key names because Enum.TryParse also accepts numeric
            // strings, so "1" would otherwise become KeyCode.Return; a later number replaces an
            // earlier one.
            if (float.TryParse(word, CultureInfo.InvariantCulture, out var time))
            {
                seconds = time;
            }
            else if (Enum.TryParse(word, true, out KeyCode key))
            {
                keys.Add(key);
            }
            else if (word == "click")
            {
                // Acts at once, before any frame runs; the ?. skips it when no active "New Game"
                // exists.
                GameObject.Find("New Game")?.GetComponent<CanvasController>().OnBtnPress();
            }
        }
        for (int frame = 0; frame < Math.Max(1, Math.Round(seconds / Time.deltaTime)); frame++)
        {
            // Keys count only in the first frame, since RunFrame replaces the pressed set each
            // time.
            Host.RunFrame(frame == 0 ? keys.ToArray() : new KeyCode[0]);
        }
        var prompt = GameObject.Find("Continue");
        var knight = GameObject.Find("Knight");
        // A hidden prompt gives an empty entry, dropped before printing.
        var screen = new List<string> { $"{Time.time:0.00}s", prompt ? $"Continue ({prompt.GetComponent<Text>().color.a:0.00})" : "" };
        screen.AddRange(new[] { "Game Over", "New Game" }.Where(name => GameObject.Find(name)));
        screen.Add(GameObject.Find("Score").GetComponent<Text>().text);
        // Adding 3.5 makes the starting height -3.5 print as 0.00.
        screen.Add($"knight at {knight.transform.position.y + 3.5f:0.00}" + (knight.GetComponent<Animator>().GetBool("isJumping") ? " in the air" : ""));
        screen.AddRange(UnityEngine.Object.FindObjectsOfType(typeof(EnemyController)).Cast<Component>().Select(enemy => $"{enemy.gameObject.name} x {enemy.transform.position.x:0.0}"));
        screen.Add($"ground {GameObject.Find("Ground").GetComponent<MeshRenderer>().material.mainTextureOffset.x:0.00}");
        Console.WriteLine(string.Join(" | ", screen.Where(shown => shown != "")));
    }

    // Only the title screen holds the GameController, and no Game Over
    static void LayOut(bool title)
    {
        if (title)
        {
            Make("Game Controller", 0, 0, typeof(GameController));
        }
        // The top edge of the 30 x 2 box is at -4, where the knight's 1 x 1 box placed at -3.5 has
        // its bottom, so the knight starts standing on the ground.
        var ground = Make("Ground", 0, -5, typeof(BoxCollider2D), typeof(MeshRenderer), typeof(GroundController));
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.GetComponent<BoxCollider2D>().size = new Vector2(30, 2);
        var knight = Make("Knight", -6, -3.5f, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(KnightController));
        knight.tag = "Player";
        // Still until play starts; a jump clears any enemy
        var body = knight.GetComponent<Rigidbody2D>();
        (body.bodyType, body.mass, body.gravityScale) = (RigidbodyType2D.Kinematic, 3, 2);
        // As the knight's child, (0, -0.5) is an offset: at its feet
        var feet = Make("Check Ground", 0, -0.5f);
        (feet.tag, feet.transform.parent) = ("Check Ground", knight.transform);
        Make("Enemy Spawn", 10, -3.5f).tag = "Enemy";
        Make("Continue", 0, 0, typeof(Text), typeof(ContinueController));
        if (!title)
        {
            Make("Game Over", 0, 0, typeof(Text));
        }
        Make("New Game", 0, 0, typeof(CanvasController));
        Make("Score", 0, 0, typeof(Text), typeof(AudioSource), typeof(ScoreboardController)).GetComponent<Text>().text = "Score: 0000";
    }

    static GameObject Make(string name, float x, float y, params Type[] parts)
    {
        var thing = new GameObject(name);
        thing.transform.position = new Vector3(x, y);
        parts.ToList().ForEach(part => thing.AddComponent(part));
        return thing;
    }
}
