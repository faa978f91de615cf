/*
 * Each frame, moves the object to the mouse's world position, offset 0.7 left and 1 up with z set
 * to 0, so it follows the cursor.
 */
using UnityEngine;

public class StickController : MonoBehaviour {
	public WhackAMole mainScript;
	
	private Vector3 mousePosition;
	private Transform thisTransform;

	void Start () 
	{
		thisTransform = this.transform;
	}
	
	void Update () 
	{
		this.mousePosition = Input.mousePosition;
		this.mousePosition = Camera.main.ScreenToWorldPoint (mousePosition);
		thisTransform.position = new Vector3 (mousePosition.x - 0.7f, mousePosition.y + 1f, 0f);
	}
}
