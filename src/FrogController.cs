/*
 * Moves a frog around a maze. It picks one of four directions, turns to face it and slides a fixed
 * step per frame toward a point ahead. It picks a different direction after a random 1 to 3 second
 * span or on touching a collider tagged wall. Contact with the puzzle's bug is reported to the
 * PacmanPuzzle found on the object named SCRIPT.
 */
using UnityEngine;
using EduUtils.Events;
using DG.Tweening;

public class FrogController : MonoBehaviour
{
	PacmanPuzzle mainScript;
	Transform thisTransform;
	float moveSpeed = .01f;
	bool canMove = true;
	/// <summary>
	/// 0 is up, 1 left, 2 down and 3 right. It starts at 0, so the first move is upward.
	/// </summary>
	int direction;
	float timeUntilChangeDirection;
	Vector3 positionToMove;

	void Awake()
	{
		mainScript = GameObject.Find("SCRIPT").GetComponent<PacmanPuzzle>();
		thisTransform = this.transform;
	}

	void Start()
	{
		this.gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += Collided;
		
		canMove = true;
		timeUntilChangeDirection = Random.Range(1.0f, 3.0f);

		GetPositionToMove(timeUntilChangeDirection);
    }

	void Collided(ColliderEventSystem trigger, Collider2D other)
	{
		if(other.transform.gameObject == mainScript.bug)
			mainScript.CollidedWitFrog();
		else if(other.transform.tag == "wall")
		{
			ChooseNewPosition();
		}
	}

	void ChooseNewPosition()
	{
		int newDirection = 0;
		// Repeats until the draw differs from the current direction; three other values are always
		// available.
		do
		{
			newDirection = Random.Range(0, 4);
		}
		while(newDirection == direction);
		direction = newDirection;
		timeUntilChangeDirection = Random.Range(1.0f, 3.0f);
		GetPositionToMove(timeUntilChangeDirection);
	}

	void StartMovingAgain()
	{
	}

	/// <summary>
	/// The random span in seconds is also used as the distance. A 2.5 s span sets a target 2.5
	/// units ahead, facing 0, 90, 180 or -90 degrees.
	/// </summary>
	void GetPositionToMove(float amount)
	{
		switch(direction)
		{
		case 0:
			positionToMove = new Vector3(thisTransform.position.x, thisTransform.position.y + amount, thisTransform.position.z);
			thisTransform.DORotate(Vector3.zero, 0.5f, RotateMode.Fast).SetEase(Ease.Linear);
			break;
		case 1:
			positionToMove = new Vector3(thisTransform.position.x - amount, thisTransform.position.y, thisTransform.position.z);
			thisTransform.DORotate(new Vector3(0, 0, 90), 0.5f, RotateMode.Fast).SetEase(Ease.Linear);
			break;
		case 2:
			positionToMove = new Vector3(thisTransform.position.x, thisTransform.position.y - amount, thisTransform.position.z);
			thisTransform.DORotate(new Vector3(0, 0, 180), 0.5f, RotateMode.Fast).SetEase(Ease.Linear);
			break;
		case 3:
			positionToMove = new Vector3(thisTransform.position.x + amount, thisTransform.position.y, thisTransform.position.z);
			thisTransform.DORotate(new Vector3(0, 0, -90), 0.5f, RotateMode.Fast).SetEase(Ease.Linear);
			break;
		}
	}

    void Update()
    {
        timeUntilChangeDirection -= Time.deltaTime;

		if(timeUntilChangeDirection <= 0)
		{
			ChooseNewPosition();
		}
		else
		{
			if(canMove)
				thisTransform.position = Vector2.MoveTowards(thisTransform.position, positionToMove, moveSpeed);	//move accordingly
		}
    }
}
