using UnityEngine;
using EduUtils;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// Base vehicle: holds the start pose for resets and raises InGarage on arrival.
/// </summary>
public class Vehicle : CaietMainGameScript
{
    public Rigidbody2D body;
    public float cameraXOffset;
    protected Vector3 initRotation;
    protected Vector3 initPosition;
    [ReadOnly]
    public bool dead;

    public event UnityAction<Garage> InGarage;

    public virtual void Awake()
    {
        // Start pose taken in Awake, before any physics moves it.
        initRotation = this.transform.eulerAngles;
        initPosition = this.transform.position;
        body = GetComponent<Rigidbody2D>();
    }

    protected void dispatchInGarage(Garage house)
    {
        if (InGarage != null)
            InGarage(house);
    }

    public virtual void Init()
    {
    }

    public virtual void Reset()
    {
        // Kinematic while moving it; its motion is cleared as well, since a 2D body keeps it
        // through the switch and would carry it over from the old spot.
        body.isKinematic = true;
        body.velocity = Vector2.zero;
        body.angularVelocity = 0f;
        this.transform.position = initPosition;
        this.transform.eulerAngles = initRotation;
        body.isKinematic = false;
        dead = false;
    }
}
