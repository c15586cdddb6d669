/*
 * Makes the attached UI Text pulse by moving its alpha up or down by each frame's elapsed time, so
 * one fade in or out takes about a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueController : MonoBehaviour
{
    Text text;
    bool isFullAlpha;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // The direction flips only once alpha has passed outside 0 to 1, so each fade slightly
        // overshoots before turning back.
        if (text.color.a > 1)
        {
            isFullAlpha = true;
        }

        if (text.color.a < 0)
        {
            isFullAlpha = false;
        }

        if (isFullAlpha == true)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - Time.deltaTime);
        }
        else
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a + Time.deltaTime);
        }
    }
}
