using UnityEngine;

/// <summary>
/// Follows the rocket, keeping it one unit above the view centre and the camera's own depth.
/// </summary>
public class CameraController : MonoBehaviour
{
    public Transform rocketTransform;
    Transform thisTransform;


	// Use this for initialization
	void Start ()
	{
        thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
        thisTransform.position = new Vector3(rocketTransform.position.x, rocketTransform.position.y-1, thisTransform.position.z);
    }
}
