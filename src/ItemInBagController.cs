/*
 * Lets the player drag an item. Pressing grabs it and brings it to the front, and Update moves its
 * parent to the mouse while the button is held. Releasing asks ItemsInBag.PutItemInRightPlace to
 * accept the drop and snaps the parent back to where the drag began if it is refused.
 */
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class ItemInBagController : MonoBehaviour
{
    private ItemsInBag mainScript;
    private Transform thisParent;
    private bool isMousePressed;
    private Vector3 mousePos;
    private SpriteRenderer thisSpriteRenderer;
    private Vector3 startPosition;
    private void Start()
    {
        thisParent = transform.parent;
        gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += Clicked;
        thisSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        // The main script is found through the scene object named SCRIPT, which must exist when
        // Start runs.
        mainScript = GameObject.Find("SCRIPT").GetComponent<ItemsInBag>();
    }

    private void Clicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && mainScript.canClick == true)
        {
            isMousePressed = true;
            mainScript.sManager.Play(mainScript.clickFXClip);
            // A shared counter on the main script gives each grabbed sprite a higher sorting order
            // than any sprite grabbed before it.
            mainScript.sortingOrder++;
            thisSpriteRenderer.sortingOrder = mainScript.sortingOrder;

            startPosition = transform.parent.position;
        }
        if (type == MouseEventType.UP && mainScript.canClick == true)
        {
            isMousePressed = false;
            if (!mainScript.PutItemInRightPlace(target))
            {
                transform.parent.position = startPosition;
            }
        }
    }

    private void Update()
    {
        if (isMousePressed)
        {
            // The mouse point is flattened to z = 0 before the parent follows it.
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
            thisParent.position = mousePos;
        }
    }
}
