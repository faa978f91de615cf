/*
 * Steers a physics body toward the mouse while a Mover advances, and ends the game when that Mover
 * raises Ended. Update turns the mouse into an offset from the body, and FixedUpdate turns that
 * offset into a velocity capped by the current speed. Any collision starts a 3 s slowdown tracked
 * by the shared slowedDownn flag. Waypoints reached set where the left-edge respawn returns the
 * Mover.
 */
using System.Collections;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Sound;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

public class Folower : CaietMainGameScript
{
    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public AudioClip badFxSound;

    public Animator animator;
    public float normalMoveSpeed = 5.0f;
    public bool slowedDownn;
    public float slowMoveSpeed = 2.0f;
    public Mover camMover;
    public float minLocalX = -9.873f;
    public Vector2 targetPosition;
    public Vector2 relativePosition;
    public Transform[] waypoints;
    /// <summary>
    /// Respawn index into waypoints; it rises once for each waypoint this object enters for the
    /// first time.
    /// </summary>
    private int currentWaypointIndex;
    private Vector2 movement;
    private Vector2 speed = new Vector2(5f, 5f);
    private Rigidbody2D body;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        camMover.Ended += gameGoodEnd;
        gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += collisionHappened;
        body = GetComponent<Rigidbody2D>();

        currentWaypointIndex = 0;
        foreach (var wp in waypoints)
        {
            // Waypoint0 gets no handler, so only the other waypoints advance the index.
            if (wp.name != "Waypoint0")
            {
                wp.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += WaypointEntered;
            }
        }
    }

    private void WaypointEntered(ColliderEventSystem trigger, Collider2D other)
    {
        if (other.gameObject == gameObject)
        {
            // Unsubscribing makes each waypoint count once, even if the body enters it again.
            trigger.TriggerEntered -= WaypointEntered;
            currentWaypointIndex++;
        }
    }

    private void gameGoodEnd()
    {
        sManager.Play(goodFXClip);
        animator.enabled = false;
        DOTween.KillAll();
        Debug.Log("end game good");
        body.isKinematic = true; //so it doesn't fall when gameGoodEnd
        die(1);
    }

    private void collisionHappened(ColliderEventSystem trigger, Collider2D other)
    {
        // The guard stops a collision during a slowdown from starting a second, overlapping blink.
        if (!slowedDownn)
        {
            StartCoroutine(doSlowDown());
        }
    }

    private IEnumerator doSlowDown()
    {
        sManager.Play(badFXClip);
        slowedDownn = true;
        SpriteRenderer sRenderer = gameObject.GetComponent<SpriteRenderer>();
        Color cColor = sRenderer.color;
        // 15 steps of 0.2 s blink for about 3 s; an opaque sprite drops to alpha 0.5 first and
        // then alternates each step.
        for (int i = 0; i < 15; i++)
        {
            if (cColor.a == 0.5f)
            {
                cColor.a = 1.0f;
            }
            else
            {
                cColor.a = 0.5f;
            }

            sRenderer.color = cColor;
            yield return new WaitForSeconds(0.2f);
        }

        // Alpha is forced to 1 whatever the last step left, and clearing the flag returns
        // FixedUpdate to normal speed.
        cColor.a = 1.0f;
        sRenderer.color = cColor;
        slowedDownn = false;
    }

    void Update()
    {
        // Returning while ended or paused also keeps the left-edge block from running again during
        // its 1 s pause.
        if (camMover.ended|| !camMover.canMove) return;

        // Dropping off the left edge sends the camera back to the last waypoint reached and places
        // the character at local x -3.34. Scrolling stops for 1 s, and a slowdown is applied as a
        // penalty unless one is already running.
        if (transform.localPosition.x <= minLocalX)
        {
            camMover.canMove = false;
            camMover.transform.position = waypoints[currentWaypointIndex].position;
            transform.localPosition = new Vector3(-3.34f,0,transform.localPosition.z);
            if (!slowedDownn)
                StartCoroutine(doSlowDown());
            // Invoke finds the method by name, so renaming RestartCameraMove means updating this
            // string.
            Invoke("RestartCameraMove",1f);
        }
        targetPosition =
            Camera.main.ScreenToWorldPoint(Input.mousePosition); //mouse position in world space from main camera
        relativePosition = new Vector2(targetPosition.x - gameObject.transform.position.x,
            targetPosition.y - gameObject.transform.position.y);
    }

    private void RestartCameraMove()
    {
        camMover.canMove = true;
    }

    void FixedUpdate() // we need fixed update for the motion effect
    {
        if (camMover.ended|| !camMover.canMove) return;

        // Rebuilt every step so that the slowdown flag and the speed fields take effect at once.
        speed = new Vector2(normalMoveSpeed, normalMoveSpeed);
        if (slowedDownn)
        {
            speed = new Vector2(slowMoveSpeed, Mathf.Abs(slowMoveSpeed));
        }

        if (speed.x * Time.deltaTime >= relativePosition.x * -1.0f)
        {
            movement.x = relativePosition.x;
        }
        else
        {
            movement.x = speed.x * Mathf.Sign(relativePosition.x);
        }

        // If one step at capped speed covers the vertical gap, the raw offset is used; otherwise
        // the body moves at full speed toward it. For example, offset -3, speed 5 and a 0.02 s
        // step give 0.1 < 3, so movement.y is -5.
        if (speed.y * Time.deltaTime >= Mathf.Abs((relativePosition.y)))
        {
            movement.y = relativePosition.y;
        }
        else
        {
            movement.y = speed.y * Mathf.Sign(relativePosition.y);
        }

        body.velocity = movement;
    }
}
