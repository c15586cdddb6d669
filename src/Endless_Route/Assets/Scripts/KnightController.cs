/*
 * Controls the player knight. Only in state 2 does it make the rigidbody dynamic, test each frame
 * for ground under a marker object, drive the jumping animation and apply a jump on key press. Its
 * Animator is exposed so GameController can freeze or resume the animation speed.
 */
using UnityEngine;

public class KnightController : MonoBehaviour
{
    public float jumpForce = 1500;

    bool inGround;

    GameController gameControllerScript;

    GameObject checkGround;
    public LayerMask layerGround;

    Rigidbody2D rbPlayer;
    Animator anim;

    //Caller for GameController
    public Animator Anim
    {
        get { return anim; }
        set { anim = value; }
    }

    void Start()
    {
        rbPlayer = gameObject.GetComponent<Rigidbody2D>();
        anim = gameObject.GetComponent<Animator>();
        layerGround = LayerMask.GetMask("Ground");
        checkGround = GameObject.FindWithTag("Check Ground");
        gameControllerScript = FindObjectOfType(typeof(GameController)) as GameController;
    }

    void Update()
    {
        if (gameControllerScript.Screen == 2)
        {
            rbPlayer.bodyType = RigidbodyType2D.Dynamic;

            toCheckGround();
            PlayerJump();
        }
    }

    //Physics method to check if player is in the ground or In the air
    void toCheckGround()
    {
        // Ground counts as touched when any collider on the Ground layer lies within 0.2 units of
        // the object tagged Check Ground.
        if (Physics2D.OverlapCircle(checkGround.transform.position, 0.2f, layerGround) != true)
        {
            //Updates the Animation
            anim.SetBool("isJumping", true);
            inGround = false;
        }
        else
        {
            anim.SetBool("isJumping", false);
            inGround = true;
        }
    }

    public void PlayerJump()
    {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            // Jumping is allowed only when the ground test in this same frame found ground, which
            // prevents jumping again in mid-air.
            if (inGround == true)
            {
                // Clearing the velocity first makes every jump start from rest, whatever fall
                // speed is left over.
                rbPlayer.velocity = Vector2.zero;
                rbPlayer.AddForce(new Vector2(0, jumpForce));
            }
        }
    }
}
