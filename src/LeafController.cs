/*
 * Destroys its own object timeToFallToGround seconds after starting, 2.5 by default.
 */
using UnityEngine;

public class LeafController : MonoBehaviour {


	public float timeToFallToGround = 2.5f;
	
	// Use this for initialization
	void Start () {
		Invoke("DestroyMe", timeToFallToGround);
	}

	private void DestroyMe()
	{
		Destroy(gameObject);
	}
	
}
