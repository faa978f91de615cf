/*
 * Turns a ladybug to face the mouse each frame. It creeps toward the pointer by moveSpeed units
 * per frame only while the pointer is within followDistance world units.
 */
using UnityEngine;

public class LadybugController : MonoBehaviour
{
	public Vector3 originalPosition;
	Vector3 mousePosition;
	Transform thisTransform;
	
    public float moveSpeed = .1f;

	public float followDistance = 2.5f;

	void Start()
	{
		thisTransform = this.transform;
		originalPosition = thisTransform.position;
	}

    void Update()
    {
		mousePosition = Input.mousePosition;
		mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
		// Zeroing z measures distance and movement in the 2D plane, not toward the camera.
		mousePosition.z = 0;

		thisTransform.LookAt2D(mousePosition);

		//look at the mouse. check the distance of the mouse first

		Debug.Log(Vector3.Distance(mousePosition, thisTransform.position));

		if(Vector3.Distance(mousePosition, thisTransform.position) <= followDistance)
		{
			thisTransform.position = Vector2.MoveTowards(thisTransform.position, mousePosition, moveSpeed);
		}
    }
}
