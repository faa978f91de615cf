/*
 * Drives a boat that moves right at a fixed speed and jumps while its first wheel touches the
 * rails. Awake pauses the wheel and body tweens and leaves it dead, so Update and LateUpdate do
 * nothing until Init starts motion, the looping engine sound and the tweens. Touching anything
 * outside layer 8 resets it to its start. Entering a trigger whose name starts with House stops
 * the sound, moves it into that trigger and raises InGarage.
 */
using UnityEngine;
using DG.Tweening;

public class TransportBoat : Vehicle
{
    public float speed = 4;
    public float jumpForce;
    public GameObject sectionHolder;
    public Collider2D[] wheels;
    private Collider2D[] rails;
    [EduUtils.ReadOnly]
    public float cameraOffset;
    public ParticleSystem paricleSystem;
    public TransportController mainScript;

    public override void Awake()
    {
        base.Awake();

        // These calls pause every tween with these ids, not only this object's.
        DG.Tweening.DOTween.Pause("WHEEL_0");
        DG.Tweening.DOTween.Pause("WHEEL_1");
        DG.Tweening.DOTween.Pause("BODY");

        // Every collider under sectionHolder counts as rail for grounded.
        rails = sectionHolder.GetComponentsInChildren<Collider2D>();

        dead = true;
    }

    public override void Init()
    {
        doneCountDown();
    }

    void doneCountDown()
    {
        dead = false;
        body.isKinematic = false;
        body.velocity = new Vector2(speed, 0);

        mainScript.sManager.Play(mainScript.boatFXClip).loop = true;
        DG.Tweening.DOTween.Play("WHEEL_0");
        DG.Tweening.DOTween.Play("WHEEL_1");
        DG.Tweening.DOTween.Play("BODY");
    }

    void Update()
    {
        if (dead)
        {
            paricleSystem.gameObject.SetActive(false);
            gameObject.GetComponent<Animator>().enabled = false;
            return;
        }

        // The Animator runs only while the boat is alive.
        gameObject.GetComponent<Animator>().enabled = true;

        if (grounded())
            paricleSystem.gameObject.SetActive(true);
        else
            paricleSystem.gameObject.SetActive(false);
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2) ||
            Input.GetKeyDown(KeyCode.Space))
        {
            addJumpForce();
        }
    }

    void addJumpForce()
    {
        if (grounded())
        {
            Debug.Log("Jumping!");
            body.AddForce(new Vector2(0, jumpForce));
            mainScript.sManager.Play(mainScript.jumpFXClip);
        }
    }

    bool grounded()
    {
        foreach (Collider2D v in rails)
        {
            // Only wheels[0] is checked.
            if (wheels[0].IsTouching(v))
                return true;
        }
        return false;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.gameObject.layer != 8)
        {
            mainScript.sManager.Play(mainScript.badFXClip);
            DG.Tweening.DOTween.Pause("WHEEL_0");
            DG.Tweening.DOTween.Pause("WHEEL_1");
            DG.Tweening.DOTween.Pause("BODY");
            body.isKinematic = true;
            Debug.Log("Bad collision layer!");
            dead = true;
            // Vehicle.Reset puts it back at its start and sets dead false again, so the run
            // restarts at once. LateUpdate restores speed on the next frame.
            Reset();
        }
    }

    void OnTriggerEnter2D(Collider2D trigger)
    {
        if (trigger.gameObject.name.StartsWith("House"))
        {
            // Stops the looping engine and background before the success sound.
            mainScript.sManager.StopAll();
            mainScript.sManager.Play(mainScript.goodFXClip);
            dead = true;
            body.isKinematic = true;
            // Restores the starting tilt and glides for 1 s to the trigger's centre while
            // kinematic.
            this.transform.eulerAngles = initRotation;
            this.transform.DOMove(trigger.transform.position, 1).SetEase(Ease.Linear);
            this.dispatchInGarage(trigger.gameObject.GetComponent<Garage>());
        }
    }

    public override void Reset()
    {
        base.Reset();
        DG.Tweening.DOTween.Play("WHEEL_0");
        DG.Tweening.DOTween.Play("WHEEL_1");
        DG.Tweening.DOTween.Play("BODY");
    }

    void LateUpdate()
    {
        if (dead)
            return;
        // Only x velocity is forced, so y still comes from gravity and jumps. Tilt is kept between
        // -45 and 45 degrees.
        body.velocity = new Vector2(speed, body.velocity.y);
        body.rotation = Mathf.Clamp(body.rotation, -45f, 45f);
    }
}
