/*
 * Drives a player-controlled flying vehicle: each mouse press pushes its rigidbody upward, and
 * LateUpdate holds a constant forward speed. A dead flag, set by Start, crashes and house
 * triggers, switches the body to kinematic, pauses the tween with id PLANE_BODY and hides the
 * particle system. Init clears the flag and starts the looping engine sound through mainScript's
 * sound manager. Hitting a collider on a non-default layer plays the bad sound and calls Reset.
 * Entering a trigger whose name starts with House glides the vehicle onto it and hands the vehicle
 * to that Garage.
 */
using EduUtils;
using EduUtils.Common;
using EduUtils.Interface;
using UnityEngine;
using DG.Tweening;

public class BirdieControler : Vehicle
{
    public ParticleSystem pSystem;
    public TransportController mainScript;
    bool dispatched = false;
	public float forceToAdd = 2f;
	public float speed = 4f;
    
    void Start()
    {
        // Starts inactive until Init is called, so the vehicle stays still and its effects stay
        // hidden before play begins.
        dead = true;
    }
	public override void Init(){

        base.Init();
        dead = false;
        mainScript.sManager.Play(mainScript.planeFXClip).loop = true;
	}

    bool checkHit(RaycastHit2D hit)
    {
        return hit.collider != null;
    }

    void Update()
    {

        // This runs every frame, so the kinematic state, the tween and the particles follow dead
        // without other code toggling them.
        if (dead)
        {

            body.isKinematic = true;

            DOTween.Pause("PLANE_BODY");
            pSystem.gameObject.SetActive(false);
        }
        else
        {
            pSystem.gameObject.SetActive(true);
            DOTween.Play("PLANE_BODY");
            body.isKinematic = false;
        }

        // Falling below y = -6.5 puts the vehicle back at y = -0.02 with zero velocity.
        if (transform.position.y < -6.5f)
        {
            transform.position = new Vector3(transform.position.x, -0.02f, transform.position.z);
            gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        if (Input.GetMouseButtonDown(0))
        {

            Vector3 mousePos = EDUCam.Instance.mousePosition;
            var ray = Camera.main.ScreenPointToRay(mousePos);
            var hit = Physics2D.Raycast(ray.origin, ray.direction);
            // A press on a GameCloseButton collider returns early, so closing the game does not
            // also make the vehicle jump.
            if (checkHit(hit))
            {
                var ga = hit.collider.gameObject.GetComponent<GameCloseButton>();
                if (ga != null)
                {
                    return;
                }
            }


            body.AddForce(new Vector2(0, forceToAdd));
            mainScript.sManager.Play(mainScript.jumpFXClip);
        }
        
    }

    void LateUpdate()
    {
        if (dead) return;
        // Runs after the physics step, so x speed is set to speed while gravity and jumps decide
        // y; rotation is kept within ±45 degrees.
        body.velocity = new Vector2(speed, body.velocity.y);
        body.rotation = Mathf.Clamp(body.rotation, -45f, 45f);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.gameObject.layer != 0)
        {
            mainScript.sManager.Play(mainScript.badFXClip);
            body.isKinematic = true;
            Debug.Log("Bad collision layer!");
            dead = true;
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
            transform.eulerAngles = initRotation;
            transform.DOMove(trigger.transform.position, 1, false).SetEase(Ease.Linear);
            // dispatched lets dispatchInGarage run only for the first house entered, even if more
            // triggers fire.
            if (!dispatched)
            {
                dispatched = true;
                dispatchInGarage(trigger.gameObject.GetComponent<Garage>());
            }
        }
    }
}
