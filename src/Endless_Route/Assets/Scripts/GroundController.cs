/*
 * Scrolls the ground by shifting its material's texture offset along x by the game speed times
 * frame time, leaving the transform in place. OffsetPos holds the x offset as it was before this
 * frame's shift.
 */
using UnityEngine;

public class GroundController : MonoBehaviour
{
    GameController controllerScript;
    MeshRenderer groundRenderer;

    float offsetPos;

    public float OffsetPos
    {
        get { return offsetPos; }
    }

    void Start()
    {
        groundRenderer = gameObject.GetComponent<MeshRenderer>();
        controllerScript = FindObjectOfType(typeof(GameController)) as GameController;
    }

    void Update()
    {
        toGroundMove();
    }

    private void toGroundMove()
    {
        // While Vel is 0, in the menu or on game over, the offset stays still and the ground
        // stops.
        Vector2 offset = new Vector2(controllerScript.Vel * Time.deltaTime, 0);
        
        //Method to move Ground without manipulating X Ground Transform
        offsetPos = groundRenderer.material.mainTextureOffset.x;
        groundRenderer.material.mainTextureOffset += offset;
    }
}
