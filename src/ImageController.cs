/*
 * Records, when Unity first starts this component, where a picture's parent stood and which arrow
 * child 1 to 4 was active, so ReplayButtonPushed can restore both; hasMoved and canMove are the
 * per-picture flags the puzzle reads and sets.
 */
using UnityEngine;

public class ImageController : MonoBehaviour {

    public bool hasMoved;
    public Vector3 originalPosition;
    public int originalDirection;

    public bool canMove = true;

    // Use this for initialization
    void Start () {
        hasMoved = false;
        canMove = true;
        Transform aImage = transform.parent;
        originalPosition = aImage.position;
        Transform anArrow = aImage.GetChild(0);
        if (anArrow.GetChild(1).gameObject.activeSelf)
        {
            originalDirection = 1;
        }
        else if (anArrow.GetChild(2).gameObject.activeSelf)
        {
            originalDirection = 2;
        }
        else if (anArrow.GetChild(3).gameObject.activeSelf)
        {
            originalDirection = 3;
        }
        else if (anArrow.GetChild(4).gameObject.activeSelf)
        {
            originalDirection = 4;
        }
    }
}
