using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreboardController : MonoBehaviour
{
    Text scoreboard;
    AudioSource upgradeMsc;

    GameController gameControllerScript;

    bool toPlaySound = true;
    int i;
    float j;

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
            j = 0;
            i = 0;
        }
    }

    void Scoreboard()
    {
        j += 2f * Time.deltaTime;
        i = (int)j;

        if (i < 10)
        {
            scoreboard.text = "Score: 000" + i;
        }
        else if (i >= 10 && i < 100)
        {
            scoreboard.text = "Score: 00" + i;
        }
        else if (i >= 100 && i < 1000)
        {
            scoreboard.text = "Score: 0" + i;
        }
        else
        {
            scoreboard.text = "Score: " + i;
        }
    }

    //Play the sound only when the score is a higher number than zero && bool can be played
    void PlaySound()
    {
        if (i % 15 == 0 && i != 0 && toPlaySound == true)
        {
            upgradeMsc.Play();
            toPlaySound = false;
            StartCoroutine("reactivateBool");
        }
    }
}
