using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour
{
    GameController gameControllerScript;

    // Start is called before the first frame update
    void Start()
    {
        gameControllerScript = FindObjectOfType(typeof(GameController)) as GameController;
    }

    public void OnBtnPress()
    {
        // Reloads the game scene and sets screen to 1, which starts a new run.
        gameControllerScript.newGameSceneLoader();
    }
}
