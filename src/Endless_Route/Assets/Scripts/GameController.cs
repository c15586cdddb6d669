/*
 * Runs the game as a four-state machine on an integer screen value (0 menu, 1 start, 2 gameplay, 3
 * game over) that other scripts read and set. Update dispatches on that value every frame.
 * Starting a run sets the speed, hides the UI objects found by name and launches two
 * self-restarting coroutines: one raises speed and shortens the spawn gap, the other spawns
 * obstacles. Menu and game over zero the speed, freeze the knight's animation and stop every
 * coroutine. The object survives scene loads, so scene references are looked up again before use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public GameObject prefabObstacle1;
    public GameObject prefabObstacle2;
    public GameObject prefabObstacle3;

    GameObject continueTxt;
    public GameObject gameOverTxt;
    GameObject newGameBtn;

    KnightController playerControllerScript;

    /// <summary>
    /// Taken in Awake from the object tagged Enemy, so such an object must exist when this one
    /// first loads; every spawn is placed from this position.
    /// </summary>
    Vector3 enemyLocationSpawn;

    /// <summary>
    /// Seconds between regular obstacle spawns; lowered by Upgrade and not reset when a new run
    /// starts.
    /// </summary>
    float spawnGap = 4f;
    /// <summary>
    /// Scroll speed, read through Vel by the ground and the obstacles; zero freezes both.
    /// </summary>
    float vel;
    int screen;

    public float Vel
    {
        get { return vel; }
    }

    public int Screen
    {
        get { return screen; }
        set { screen = value; }
    }

    private void Awake()
    {
        enemyLocationSpawn = GameObject.FindWithTag("Enemy").transform.position;
    }

    void Start()
    {
        //So that GameController gameObject will not be deleted
        DontDestroyOnLoad(this);

        continueTxt = GameObject.Find("Continue");
        newGameBtn = GameObject.Find("New Game");

        prefabObstacle1 = Resources.Load("prefabs/Enemy1") as GameObject;
        prefabObstacle2 = Resources.Load("prefabs/Enemy2") as GameObject;
        prefabObstacle3 = Resources.Load("prefabs/Fire") as GameObject;

        playerControllerScript = FindObjectOfType(typeof(KnightController)) as KnightController;
    }

    /// <summary>
    /// Every two seconds vel rises by 0.1 while at or below 4, then by 0.05 until it passes 6.5,
    /// and spawnGap falls by 0.1 until it drops below 2. Example: from the starting vel of 3, about
    /// ten ticks (20 s) bring it to 4.
    /// </summary>
    IEnumerator Upgrade()
    {
        //analogous of increment vel
        if (vel <= 6.5f)
        {
            if(vel <= 4)
            {
                vel += 0.1f;
            } else
            {
                vel += 0.05f;
            }
        }

        //analogous of decrement spawnGap
        if (spawnGap >= 2f)
        {
            spawnGap -= 0.1f;
        }

        yield return new WaitForSeconds(2);
        // Restarting itself by name keeps the loop running until StopAllCoroutines in Menu or
        // GameOver ends it.
        StartCoroutine("Upgrade");
    }

    /// <summary>
    /// Each pass has a one-in-two chance of starting an extra event (the int Range excludes its
    /// upper bound, so it returns 0 or 1), then waits spawnGap, restarts itself and spawns an
    /// Enemy1 obstacle.
    /// </summary>
    IEnumerator EnemySpawner()
    {
        if (Random.Range(0, 2) == 1)
        {
            // Above speed 4 the wider event set, which can add Fire obstacles, is used instead.
            if (vel <= 4)
            {
                StartCoroutine("EventSpawner");
            }
            else
            {
                StartCoroutine("ExtraEventSpawner");
            }
        }

        yield return new WaitForSeconds(spawnGap);
        StartCoroutine("EnemySpawner");
        Instantiate(prefabObstacle1, enemyLocationSpawn, Quaternion.identity);
    }

    /// <summary>
    /// Spawns one rotated Enemy2 obstacle after a third or a half of the current gap, so it lands
    /// between regular spawns. Example: with spawnGap 3 it appears after 1 or 1.5 s.
    /// </summary>
    IEnumerator EventSpawner()
    {
        switch (Random.Range(0, 2))
        {
            case 0:
                yield return new WaitForSeconds(spawnGap / 3);
                Instantiate(prefabObstacle2, enemyLocationSpawn, Quaternion.Euler(0, 0, 45));
                break;
            case 1:
                yield return new WaitForSeconds(spawnGap / 2);
                Instantiate(prefabObstacle2, enemyLocationSpawn, Quaternion.Euler(0, 0, 45));
                break;
        }
    }

    /// <summary>
    /// Chooses one of five cases with equal chance; cases 0, 3 and 4 place a Fire obstacle at
    /// height -3.4, and case 0 shifts it 2 units right beside an Enemy2.
    /// </summary>
    IEnumerator ExtraEventSpawner()
    {
        switch (Random.Range(0, 5))
        {
            case 0:
                yield return new WaitForSeconds(spawnGap / 3);
                Instantiate(prefabObstacle2, enemyLocationSpawn, Quaternion.Euler(0, 0, 45));
                Instantiate(prefabObstacle3, new Vector3(enemyLocationSpawn.x + 2, -3.4f, enemyLocationSpawn.y), Quaternion.identity);
                break;
            case 1:
                yield return new WaitForSeconds(spawnGap / 2);
                Instantiate(prefabObstacle2, enemyLocationSpawn, Quaternion.Euler(0, 0, 45));
                break;
            case 2:
                yield return new WaitForSeconds(spawnGap / 3);
                Instantiate(prefabObstacle2, enemyLocationSpawn, Quaternion.Euler(0, 0, 45));
                break;
            case 3:
                yield return new WaitForSeconds(spawnGap / 2);
                Instantiate(prefabObstacle3, new Vector3(enemyLocationSpawn.x, -3.4f, enemyLocationSpawn.y), Quaternion.identity);
                break;
            case 4:
                yield return new WaitForSeconds(spawnGap / 3);
                Instantiate(prefabObstacle3, new Vector3(enemyLocationSpawn.x, -3.4f, enemyLocationSpawn.y), Quaternion.identity);
                break;
        }
    }

    void Update()
    {
        // Menu and GameOver run on every frame while their state holds, so their resets and
        // StopAllCoroutines repeat each frame.
        switch (screen)
        {
            case 0:
                Menu();
                break;

            case 1:
                StartGame();
                break;

            case 2:
                Gameplay();
                break;

            case 3:
                GameOver();
                break;
        }
    }

    void Menu()
    {
        //Set values to zero
        vel = 0;
        playerControllerScript.Anim.speed = 0;

        //Set active texts and buttons
        continueTxt.SetActive(true);
        newGameBtn.SetActive(true);

        StopAllCoroutines();

        //User can skip this by pressing space or enter
        //Changing screen to 1 (StarGame function)
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
        {
            // Setting the state before loading makes the following Update run StartGame, which
            // relinks the scene objects through nullCheck.
            screen = 1;
            SceneManager.LoadScene("Infinite Fun");
        }
    }

    void StartGame()
    {
        // Objects found in an earlier scene are destroyed on reload and Unity then reports them as
        // null, so they are looked up again here.
        nullCheck();

        //Set false texts and buttons
        continueTxt.SetActive(false);
        gameOverTxt.SetActive(false);
        newGameBtn.SetActive(false);

        //Set values to initial
        vel = 3;
        playerControllerScript.Anim.speed = 1;

        //Start Coroutines
        StartCoroutine("Upgrade");
        StartCoroutine("EnemySpawner", 10f);
        
        // StartGame lasts a single frame; moving to state 2 keeps the coroutines from being
        // started again.
        screen = 2;
    }

    void Gameplay()
    {
        nullCheck();

        //Set false gameOverTxt (hides it when player restart)
        gameOverTxt.SetActive(false);
        continueTxt.SetActive(false);
        newGameBtn.SetActive(false);
    }

    void GameOver()
    {
        //Change all values to zero
        vel = 0;
        playerControllerScript.Anim.speed = 0;

        //Stops coroutines
        StopAllCoroutines();

        //Set True texts
        continueTxt.SetActive(true);
        gameOverTxt.SetActive(true);
        newGameBtn.SetActive(true);

        //User can skip this by pressing space or enter
        //Changing screen to 1 (StarGame function)
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
        {
            newGameSceneLoader();
        }
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so these lookups succeed only while the named
    /// objects are active in the loaded scene.
    /// </summary>
    void nullCheck()
    {
        //Last check (bug fix)
        if (gameOverTxt == null)
        {
            gameOverTxt = GameObject.Find("Game Over");
        }

        if (continueTxt == null)
        {
            continueTxt = GameObject.Find("Continue");
        }

        if (newGameBtn == null)
        {
            newGameBtn = GameObject.Find("New Game");
        }

        if (playerControllerScript == null)
        {
            playerControllerScript = FindObjectOfType(typeof(KnightController)) as KnightController;
        }
    }

    //Event for newGameBtn
    public void newGameSceneLoader()
    {
        SceneManager.LoadScene("Infinite Fun");
        screen = 1;
    }
}
