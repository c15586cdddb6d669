/*
 * Shows a score that grows by two points per second during gameplay and resets it to zero in the
 * start state. It plays a sound each time the score reaches a non-zero multiple of 15.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreboardController : MonoBehaviour
{
    Text scoreboard;
    AudioSource upgradeMsc;

    GameController gameControllerScript;

    /// <summary>
    /// Stops the sound from replaying on every frame while the score stays on the same multiple of
    /// 15; reactivateBool sets it back after one second.
    /// </summary>
    bool toPlaySound = true;
    int score;
    float rawScore;

    //Re-enables the PlaySound method
    IEnumerator reactivateBool()
    {
        yield return new WaitForSeconds(1);
        toPlaySound = true;
    }

    void Start()
    {
        scoreboard = gameObject.GetComponent<Text>();
        gameControllerScript = FindObjectOfType(typeof(GameController)) as GameController;
        upgradeMsc = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (gameControllerScript.Screen == 2)
        {
            Scoreboard();
            PlaySound();
        }
        else if (gameControllerScript.Screen == 1)
        {
            rawScore = 0;
            score = 0;
        }
    }

    void Scoreboard()
    {
        // rawScore keeps the fraction and score truncates it. Example: after 7.6 s rawScore is
        // 15.2, score is 15, and the text shows Score: 0015.
        rawScore += 2f * Time.deltaTime;
        score = (int)rawScore;

        if (score < 10)
        {
            scoreboard.text = "Score: 000" + score;
        }
        else if (score >= 10 && score < 100)
        {
            scoreboard.text = "Score: 00" + score;
        }
        else if (score >= 100 && score < 1000)
        {
            scoreboard.text = "Score: 0" + score;
        }
        else
        {
            scoreboard.text = "Score: " + score;
        }
    }

    //Play the sound only when the score is a higher number than zero && bool can be played
    void PlaySound()
    {
        // At two points per second the score holds one value for half a second, so the one-second
        // lockout allows a single play per multiple.
        if (score % 15 == 0 && score != 0 && toPlaySound == true)
        {
            upgradeMsc.Play();
            toPlaySound = false;
            StartCoroutine("reactivateBool");
        }
    }
}
