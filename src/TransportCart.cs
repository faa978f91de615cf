/*
 * Drives a cart that moves right at a fixed speed and jumps while either wheel touches a rail
 * collider under sectionHolder. Awake pauses the wheel and body tweens and leaves it dead until
 * Init starts motion, the looping engine sound and the tweens. Touching anything outside layer 9
 * resets it to its start. Entering a trigger whose name starts with House stops the sound, slides
 * it level into that trigger and raises InGarage.
 */
using UnityEngine;
using DG.Tweening;

public class TransportCart : Vehicle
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

        DG.Tweening.DOTween.Pause("WHEEL_0");
        DG.Tweening.DOTween.Pause("WHEEL_1");
        DG.Tweening.DOTween.Pause("BODY");

        rails = sectionHolder.GetComponentsInChildren<Collider2D>();

        // While dead, Update and LateUpdate skip input and speed control.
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
        // Starts moving before the first LateUpdate takes over.
        body.velocity = new Vector2(speed, 0);

        mainScript.sManager.Play(mainScript.carFXClip).loop = true;
        DG.Tweening.DOTween.Play("WHEEL_0");
        DG.Tweening.DOTween.Play("WHEEL_1");
        DG.Tweening.DOTween.Play("BODY");
    }

    void Update()
    {
        if (dead)
        {
            paricleSystem.gameObject.SetActive(false);
            return;
        }

        // Unlike a ground check, the particles stay on whenever the cart is alive, even in the
        // air.
        paricleSystem.gameObject.SetActive(true);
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
            // Either wheel on any rail counts, so one wheel on a rail edge still allows a jump.
            if (wheels[0].IsTouching(v) || wheels[1].IsTouching(v))
                return true;
        }
        return false;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Layer 9 is the only layer it may touch without being reset.
        if (collision.collider.gameObject.layer != 9)
        {
            mainScript.sManager.Play(mainScript.badFXClip);
            DG.Tweening.DOTween.Pause("WHEEL_0");
            DG.Tweening.DOTween.Pause("WHEEL_1");
            DG.Tweening.DOTween.Pause("BODY");
            body.isKinematic = true;
            Debug.Log("Bad collision layer!");
            dead = true;
            // Reset makes it non-kinematic and alive again from its start position. The tweens
            // paused just above resume inside Reset.
            Reset();
        }
    }

    void OnTriggerEnter2D(Collider2D trigger)
    {
        if (trigger.gameObject.name.StartsWith("House"))
        {
            mainScript.sManager.StopAll();
            mainScript.sManager.Play(mainScript.goodFXClip);
            dead = true;
            body.isKinematic = true;
            this.transform.eulerAngles = initRotation;

            // Drops the cart to its starting height at its current x. It then moves only
            // horizontally, over 1 s, to the trigger's x.
            this.transform.position = new Vector3(body.transform.position.x, initPosition.y, 0);
            Vector3 end = new Vector3(trigger.transform.position.x, this.transform.position.y, 0);
            this.transform.DOMove(end, 1).SetEase(Ease.Linear);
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
        // Forcing x speed each frame keeps pace even after bumps. Tilt is clamped to the range -45
        // to 45.
        body.velocity = new Vector2(speed, body.velocity.y);
        body.rotation = Mathf.Clamp(body.rotation, -45f, 45f);
    }
}
