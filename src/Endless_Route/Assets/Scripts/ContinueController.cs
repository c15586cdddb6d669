using UnityEngine;
using UnityEngine.UI;

public class ContinueController : MonoBehaviour
{
    Text i;
    bool isFullAlpha;

    // Start is called before the first frame update
    void Start()
    {
        i = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (i.color.a > 1)
        {
            isFullAlpha = true;
        }

        if (i.color.a < 0)
        {
            isFullAlpha = false;
        }

        if (isFullAlpha == true)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a - Time.deltaTime);
        }
        else
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a + Time.deltaTime);
        }
    }
}
