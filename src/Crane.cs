using UnityEngine;

public class Crane : MonoBehaviour
{

	public bool canMove;
	public float minX;
	public float maxX;
	public float speed;
	private float currentSpeed;
    
    // Start is called before the first frame update
    public void Start()
    {
	    currentSpeed = speed;
    }

    // Update is called once per frame
    void Update()
    {
	    if(canMove) {
			// Speed is set by direction rather than flipped, so the crane cannot get stuck shaking
			// at an edge; currentSpeed is in world units per frame, so the swing rate depends on
			// frame rate.
			if(transform.position.x <= minX) {
				currentSpeed = speed;
			}
			if(transform.position.x >= maxX) {
				currentSpeed = speed * -1f;
			}

			Vector3 newPosition = transform.position;
			newPosition.x += currentSpeed;
			transform.position = newPosition;
		}
    }
}
