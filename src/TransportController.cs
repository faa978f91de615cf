/*
 * Sets up the sound clips for a transport level, starts the vehicle assigned in the inspector and
 * makes the camera follow it. Vehicles play the clips stored here through sManager, so the clips
 * must be registered before a vehicle's Init runs. When a vehicle raises InGarage, the garage is
 * given this controller. LateUpdate keeps the camera's x on the vehicle; canFollow or
 * destroyCurrent stops that.
 */
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Common;
using DG.Tweening;

public class TransportController : MonoBehaviour
{
    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public AudioClip badFxSound;
    public AudioClip jumpFxSound;
    public AudioClip carFxSound;
    public AudioClip boatFxSound;
    public AudioClip planeFxSound;

    public Vehicle currentVehicle;
    public TweenCallbackHelper countDown;
    [HideInInspector]
    public Camera mainCamera;

    public SoundManager sManager;
    public SoundClip goodFXClip;
    public SoundClip badFXClip;
    public SoundClip jumpFXClip;
    public SoundClip carFXClip;
    public SoundClip boatFXClip;
    public SoundClip planeFXClip;
    public SoundClip bgClip;

    public bool canFollow = true;

    void Start()
    {
        mainCamera = EDUCam.Instance.attachedCamera;

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");
        jumpFXClip = sManager.addSound(jumpFxSound, "SFX");
        carFXClip = sManager.addSound(carFxSound, "SFX");
        boatFXClip = sManager.addSound(boatFxSound, "SFX");
        planeFXClip = sManager.addSound(planeFxSound, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        // This runs after the clips are registered, because Init plays the engine clip at once.
        setCurrentVehicle(currentVehicle);
    }

    public void setCurrentVehicle(Vehicle vehicle)
    {
        currentVehicle = vehicle;
        // Calling this twice with the same vehicle adds the handler twice, so Garage.Init would
        // then run twice.
        currentVehicle.InGarage += doInGarage;
        currentVehicle.Init();
    }

    void doInGarage(Garage garage)
    {
        garage.Init(this);
    }

    public void LateUpdate()
    {
        if (currentVehicle != null && canFollow)
        {
            Vector3 pos = mainCamera.transform.position;
            // Only x follows. A vehicle at x 10 with offset 3 puts the camera at x 13, keeping its
            // y and z.
            pos.x = currentVehicle.transform.position.x + currentVehicle.cameraXOffset;
            mainCamera.transform.position = pos;
        }
    }

    internal void destroyCurrent()
    {
        // Nulling the field also stops camera following in LateUpdate.
        Destroy(currentVehicle.gameObject);
        currentVehicle = null;
    }

    internal void playBadSound()
    {
        Debug.Log("Playing bad sound!");
        SoundManager.getInstance().Play(badFXClip);
    }
}
