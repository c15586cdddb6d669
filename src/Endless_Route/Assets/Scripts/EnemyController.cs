/*
 * Moves an obstacle left at three times the game speed each frame, destroys it once it passes x =
 * -15, and switches the game to its game-over state (3) when an object tagged Player enters its
 * trigger.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    Transform enemyTransform;

    GameController controllerScript;

    // Start is called before the first frame update
    void Start()
    {
        enemyTransform = gameObject.GetComponent<Transform>();
        controllerScript = FindObjectOfType(typeof(GameController)) as GameController;
    }

    // Update is called once per frame
    void Update()
    {
        toGroundMove();
        DestroyEnemies();
    }

    private void toGroundMove()
    {
        Vector3 offset = new Vector3(controllerScript.Vel * Time.deltaTime, 0);
        // Example: at Vel 3 and a 0.02 s frame, offset is 0.06, so the obstacle shifts 0.18 units
        // left.
        enemyTransform.localPosition -= 3 * offset;
    }

    private void DestroyEnemies()
    {
        if (transform.position.x < -15)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            controllerScript.Screen = 3;
        }
    }
}
