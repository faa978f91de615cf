/*
 * Drives a top-down car from the arrow keys or WASD, with the keyboard system mapping WASD onto
 * the arrows. The key handler only records which directions are held. FixedUpdate then reads the
 * body's velocity, starts or stops a looping engine sound through mainScript's sound manager, caps
 * the speed, pushes the body along its local right axis and turns it. Last, noGas raises the drag
 * when no throttle key is held.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using UnityEngine;
using EduUtils;

public class CarController : MonoBehaviour {
	public CollectBalls mainScript;

	public float power = 3f;
	//the normal speed of car
	public float maxspeed = 5f;
	//the turning circle radius
	public float turnpower = 2f;
	//the break power
	public float friction = 3f;

	public Vector2  curspeed;

	private Rigidbody2D carRigidbody2D;
	private KeyboardEventSystem keyboard;
	[ReadOnly]
	public bool moveLeft;
	[ReadOnly]
	public bool moveRight;
	[ReadOnly]
	public bool moveUp;
	[ReadOnly]
	public bool moveDown;

	private AudibleSound carNoise;

	private void Start()
	{
		carRigidbody2D = GetComponent<Rigidbody2D>();
		
		keyboard = KeyboardEventSystem.getInstance();
		
		keyboard.addKey(KeyCode.LeftArrow);
		keyboard.addKey(KeyCode.RightArrow);
		keyboard.addKey(KeyCode.UpArrow);
		keyboard.addKey(KeyCode.DownArrow);
        keyboard.addMap(KeyCode.A, KeyCode.LeftArrow);
        keyboard.addMap(KeyCode.D, KeyCode.RightArrow);
        keyboard.addMap(KeyCode.W, KeyCode.UpArrow);
        keyboard.addMap(KeyCode.S, KeyCode.DownArrow);
        
        keyboard.KeyBoardEvent += keyboard_KeyBoardEvent;
	}

	/// <summary>
	/// PRESSED events are ignored, so a flag changes only on a DOWN event, which sets it, or on any
	/// other event type, which clears it.
	/// </summary>
	private void keyboard_KeyBoardEvent(KeyboardEventType keyboardEventType, KeyCode keyCode) {
		if(keyboardEventType == KeyboardEventType.PRESSED) {
			return;
		}
		if(keyCode == KeyCode.LeftArrow) {
			moveLeft = keyboardEventType == KeyboardEventType.DOWN;
		}
		if(keyCode == KeyCode.RightArrow) {
			moveRight = keyboardEventType == KeyboardEventType.DOWN;
		}
		if(keyCode == KeyCode.UpArrow) {
			moveUp = keyboardEventType == KeyboardEventType.DOWN;
		}
		if(keyCode == KeyCode.DownArrow) {
			moveDown = keyboardEventType == KeyboardEventType.DOWN;
		}
	}

	// Update is called once per frame
	void FixedUpdate ()
	{
		
		//you drive with W/S-UpDown
		//you turn with A/D-LeftRight
		curspeed = new Vector2(carRigidbody2D.velocity.x, carRigidbody2D.velocity.y);
		// Above 0.2 speed the engine clip is started and set to loop, and the IsPlaying check
		// keeps a second copy from starting on each step.
		if(curspeed.magnitude>0.2f){
			if (!mainScript.sManager.IsPlaying(mainScript.carFXClip))
			{
				carNoise = mainScript.sManager.Play(mainScript.carFXClip);
				carNoise.loop = true;
			}
		} else {
			if (carNoise != null && mainScript.sManager.IsPlaying(mainScript.carFXClip)) {
				carNoise.Stop();
			}
		}
		// Above maxspeed the body's velocity is cut back to maxspeed.
		if (curspeed.magnitude>maxspeed) {
			// For a velocity of (6, 8), magnitude 10, and maxspeed 5, the direction (0.6, 0.8)
			// scaled by 5 gives (3, 4).
			curspeed = curspeed.normalized;
			curspeed *= maxspeed;
			carRigidbody2D.velocity = curspeed;
		}
		if (moveUp) {
			carRigidbody2D.AddForce(transform.right * power);
			carRigidbody2D.drag = friction;
		}
		if (moveDown) {
			// Reversing pushes with half the forward force, 1.5 against 3 with the default power.
			carRigidbody2D.AddForce(-transform.right * (power / 2));
			carRigidbody2D.drag = friction;
		}
		if (moveLeft) {
			transform.Rotate(Vector3.forward * turnpower);
		} 
		if (moveRight) {
			transform.Rotate(Vector3.forward * -turnpower);
		}
		noGas();
	}

	//...and if you let go of the gas:
	
	void noGas() {
		bool keyDown;
		if (moveUp || moveDown) {
			keyDown = true;
		} else {
			keyDown = false;
		}
		// This runs after the throttle steps in FixedUpdate, so with neither W nor S held the drag
		// becomes twice friction, 6 instead of 3 by default, and the car coasts to a stop faster.
		if (!keyDown) {
			carRigidbody2D.drag = friction*2;
			
		}
	}
	
}
