/*
 * Runs a two-part driving game: first the car must pick up every ball of one randomly chosen type
 * among balls scattered at spaced random spots, then it must stay still on a randomly chosen
 * geometric form for three seconds. Ball triggers call DoCheck when the car touches them; the ball
 * tweens into the car, and CheckForGoodBall either stores it or throws it back out to a new spot.
 * Enough stored balls call ActivateSecondPart, which shows the coach, blinks the arrow and pans
 * the camera. Update then drives the countdown using flags set by the form trigger handlers, and
 * the reward effect's completion ends the game.
 */
using UnityEngine;
using DG.Tweening;

public class CollectBalls : CaietMainGameScript
{
    /// <summary>
    /// Bounds kept as public fields; the right one is raised from 8.4 to 24.5 once the second part
    /// opens.
    /// </summary>
    public float carMoveXLeftBoundry = -8.4f;
    public float carMoveXRightBoundry = 8.4f;
    public float carMoveYBoundry = 4.8f;

    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public AudioClip badFxSound;
    public AudioClip carFxSound;
    public AudioClip collectFxSound;
    public AudioClip throwOutFxSound;

    public AudioClip[] ballFxSounds;

    public AudioClip[] formFxSounds;
    
    public EduUtils.Visual.ParticleSystemCleaner goodEffectPrefab;

    public bool canClick = false;
    public GameObject car;
    public GameObject arrow;
    public GameObject coach;  
        
    public GameObject[] ballPrefabs;
    public GameObject[] geometricForms;
    public GameObject countDownNumber;
    public CarController carController;
    public Camera mainCamera;
    /// <summary>
    /// Balls spawned per type, and also the number of correct balls needed to finish the first
    /// part.
    /// </summary>
    public int ballsToGenerateForEachType = 5;
    public GameObject reListenButton;

    /// <summary>
    /// Name of the prefab to collect; clones match by containing this name, since Unity names
    /// instantiated clones after their prefab.
    /// </summary>
    private string currentBallToCollect = string.Empty;
    private string currentGeometricFormToWin = string.Empty;

    private System.Collections.Generic.List<GameObject> allBalls;
    private System.Collections.Generic.List<GameObject> collectedBalls;

    private int currentBallToCollectIndex;
    private int currentGeometricFormToWinIndex;
    private EduUtils.GameUtil.Randomizer rndBallToCollect;
    private EduUtils.GameUtil.Randomizer rndGeometricFormForWin;

    /// <summary>
    /// Set when any form trigger is entered; while it is set and the car is still, Update counts
    /// seconds.
    /// </summary>
    private bool isCountingToThree;
    /// <summary>
    /// True only while the car is inside the trigger of the chosen form.
    /// </summary>
    private bool isStandingOnGoodForm;
    private bool isFirstPart = true;
    /// <summary>
    /// When false, Update skips the moving branch and treats the car as stopped.
    /// </summary>
    private bool canMove = true;
    /// <summary>
    /// Set on success; it stops Update from doing anything more.
    /// </summary>
    private bool isEnd;
    /// <summary>
    /// Set after a wrong-form countdown, so counting does not restart until the car moves again.
    /// </summary>
    private bool isWaitingForMove;

    /// <summary>
    /// Seconds accumulated toward the next countdown step, and the step reached, from 0 up to 3.
    /// </summary>
    private float currentCountTime;
    private int currentCountNumber;

    /// <summary>
    /// Public but hidden from the Inspector, as Start assigns it.
    /// </summary>
    [HideInInspector]
    public EduUtils.Sound.SoundManager sManager; //sound manager
    private EduUtils.Sound.SoundClip goodFXClip;
    private EduUtils.Sound.SoundClip badFXClip;
    [HideInInspector]
    public EduUtils.Sound.SoundClip carFXClip;
    private EduUtils.Sound.SoundClip collectFXClip;
    private EduUtils.Sound.SoundClip throwOutFXClip;
    private EduUtils.Sound.SoundClip[] ballFXClips;
    private EduUtils.Sound.SoundClip[] formFXClips;

    private EduUtils.Sound.SoundClip bgClip;

    private void Start()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();

        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");
        carFXClip = sManager.addSound(carFxSound, "SFX");
        collectFXClip = sManager.addSound(collectFxSound, "SFX");
        throwOutFXClip = sManager.addSound(throwOutFxSound, "SFX");

        ballFXClips = new EduUtils.Sound.SoundClip[ballFxSounds.Length];
        for (int i = 0; i < ballFxSounds.Length; i++)
        {
            ballFXClips[i] = sManager.addSound(ballFxSounds[i], "VOICE");
        }
        formFXClips = new EduUtils.Sound.SoundClip[formFxSounds.Length];
        for (int i = 0; i < formFxSounds.Length; i++)
        {
            formFXClips[i] = sManager.addSound(formFxSounds[i], "VOICE");
        }

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;

        sManager.Play(bgClip).loop = true;

        foreach (GameObject geometricForm in geometricForms)
        {
            geometricForm.GetOrAddComponent<EduUtils.Events.ColliderEventSystem>().TriggerEntered += GeometricFormEntered;
            geometricForm.GetOrAddComponent<EduUtils.Events.ColliderEventSystem>().TriggerExited += GeometricFormExited;
        }

        // Each draw is shifted down by one to index ballPrefabs and geometricForms.
        rndBallToCollect = new EduUtils.GameUtil.Randomizer(1, ballPrefabs.Length, true);
        rndGeometricFormForWin = new EduUtils.GameUtil.Randomizer(1, geometricForms.Length, true);

        reListenButton.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += RelistenAudio;

        PutQ();
    }

    private void RelistenAudio(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.DOWN && canClick)
        {
            // The first part repeats the ball prompt, the second part the form prompt.
            if (isFirstPart)
            {
                ballFXClips[currentBallToCollectIndex].Play();
            }
            else
            {
                sManager.Play(formFXClips[currentGeometricFormToWinIndex]);   
            }     
        }
    }

    private void GeometricFormEntered(EduUtils.Events.ColliderEventSystem trigger, Collider2D other)
    {
        // Counting is switched on for any form, but the count restarts only for the chosen one;
        // the Exited handler clears only the standing flag, so leaving a form does not stop
        // counting.
        isCountingToThree = true;
        if(trigger.name == currentGeometricFormToWin)
        {
            isStandingOnGoodForm = true;
            currentCountTime = 0f;
            currentCountNumber = 0;
        }
    }

    private void GeometricFormExited(EduUtils.Events.ColliderEventSystem trigger, Collider2D other)
    {
        if(trigger.name == currentGeometricFormToWin)
        {
            isStandingOnGoodForm = false;
        }
    }

    private void PutQ()
    {
        allBalls = new System.Collections.Generic.List<GameObject>();
        collectedBalls = new System.Collections.Generic.List<GameObject>();

        isFirstPart = true;
        canMove = true;
        isCountingToThree = false;
        isWaitingForMove = false;

        currentCountNumber = 0;
        countDownNumber.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(0);

        isEnd = false;
        
        // Balls are placed one at a time, and each spot is checked against the balls already
        // added, so all of them stay spaced apart.
        foreach (var ball in ballPrefabs)
        {
            for (int j = 0; j < ballsToGenerateForEachType; j++)
            {
                Vector3 newBallPos = GetBallCoords() ;
                GameObject ballClone = (GameObject)Instantiate(ball, newBallPos, Quaternion.identity);
                ballClone.GetOrAddComponent<EduUtils.Events.ColliderEventSystem>().TriggerEntered += DoCheck;
                allBalls.Add(ballClone);
            }
        }
        // When the rule reports no numbers left, it is reset before drawing; the form draw below
        // does the same.
        if (!rndBallToCollect.randomRule.hasNumbersLeft())
        {
            rndBallToCollect.randomRule.Reset();
        }
        currentBallToCollectIndex = rndBallToCollect.getRandom(false) - 1;
        currentBallToCollect = ballPrefabs[currentBallToCollectIndex].name;
        Debug.Log("currentBallToCollect: " + currentBallToCollect);

        sManager.Play(ballFXClips[currentBallToCollectIndex]);
        if (!rndGeometricFormForWin.randomRule.hasNumbersLeft())
        {
            rndGeometricFormForWin.randomRule.Reset();
        }
        currentGeometricFormToWinIndex = rndGeometricFormForWin.getRandom(false) - 1;
        currentGeometricFormToWin = geometricForms[currentGeometricFormToWinIndex].name;

        canClick = true;
    }

    private void DoCheck(EduUtils.Events.ColliderEventSystem trigger, Collider2D other)
    {
        // Only the car collects; any other collider entering a ball is ignored.
        if (other.name == car.name)
        {
            sManager.Play(collectFXClip);

            // Unsubscribing first stops the ball from being handled again while it tweens into the
            // car over 0.2 seconds.
            trigger.gameObject.GetOrAddComponent<EduUtils.Events.ColliderEventSystem>().TriggerEntered -= DoCheck;
            trigger.transform.DOMove(other.transform.position, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                CheckForGoodBall(trigger.gameObject);
            });
        }
    }

    private void CheckForGoodBall(GameObject trigger)
    {
        // A ball that arrives after the first part has ended takes the throw-out branch, even when
        // it is of the right type.
        if (trigger.name.Contains(currentBallToCollect) && isFirstPart)
        {
            allBalls.Remove(trigger);
            collectedBalls.Add(trigger);

            // A correct ball is parented to the car and hidden, and it leaves allBalls, so later
            // placements and the second-part unsubscription ignore it.
            trigger.transform.parent = car.transform;
            trigger.SetActive(false);
            // With the default of five per type, the fifth correct ball spawns the effect at the
            // car and opens the second part.
            if(collectedBalls.Count >= ballsToGenerateForEachType)
            {
                Instantiate(goodEffectPrefab, car.transform.position, Quaternion.identity);

                ActivateSecondPart();
            }
        }
        else
        {
            sManager.Play(throwOutFXClip);

            // A wrong ball is drawn above the others, put just left of the car, grown to double
            // size, flown to a new spaced spot, and shrunk back when it lands.
            trigger.GetComponent<SpriteRenderer>().sortingOrder = 3;
            trigger.transform.position = new Vector3(car.transform.position.x - 0.25f, car.transform.position.y, car.transform.position.z);

            EduUtils.Visual.TimeCalculator tCalculator = new EduUtils.Visual.TimeCalculator(3f, 0.22f);

            Vector3 newBallPos = GetBallCoords();
            trigger.transform.DOScale(2f * Vector3.one, 0.1f).SetEase(Ease.Linear);
            // Flight time comes from the calculator using the start and end points; the move waits
            // 0.1 seconds for the growth to finish, and the shrink is delayed until the flight
            // ends.
            float dTime = tCalculator.calcTime(trigger.transform.position, newBallPos);
            trigger.transform.DOMove(newBallPos, dTime).SetEase(Ease.Linear).SetDelay(0.1f) ;
            trigger.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.Linear).SetDelay(dTime);
            float totalWaitingTime = 0.1f + dTime;

            // Collision returns only after the growth plus the flight, so the ball cannot be
            // collected again mid-flight.
            StartCoroutine(ReAddCollisionCheck(trigger, totalWaitingTime));
        }
    }

    private System.Collections.IEnumerator ReAddCollisionCheck(GameObject trigger, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Restores the normal sorting order and, while the first part lasts, makes the ball
        // collectable again once it lies still.
        trigger.GetComponent<SpriteRenderer>().sortingOrder = 1;
        if (isFirstPart)
            trigger.GetOrAddComponent<EduUtils.Events.ColliderEventSystem>().TriggerEntered += DoCheck;
    }

    private Vector3 GetBallCoords()
    {
        // Random points with x from -7.5 to 8.4 and y from -4.8 to 4.8 are drawn until none lies
        // within squared distance 3 (about 1.73 units) of a ball in allBalls. For example, a ball
        // at (0,0) rejects (1,1), squared distance 2, but accepts (2,0), squared distance 4.
        Vector3 ballCoords = Vector3.zero;
        bool isClose = false;
        do
        {
            ballCoords = new Vector3(Random.Range(-7.5f, 8.4f), Random.Range(-4.8f, 4.8f), 0f);
            isClose = false;
            foreach (GameObject ball in allBalls)
            {
                Vector3 vVector = ball.transform.position - ballCoords;
                float squareSpeedMagnitude = vVector.sqrMagnitude;
                if(squareSpeedMagnitude < 3f)
                {
                    isClose = true;
                    break;
                }
            }
        }
        while (isClose);
        
        return ballCoords;
    }

    private void ActivateSecondPart()
    {
        sManager.Play(goodFXClip);

        isFirstPart = false;
        canMove = false;
        // Leaving the first part stops all remaining balls from being collected.
        foreach (var ball in allBalls)
        {
            ball.GetOrAddComponent<EduUtils.Events.ColliderEventSystem>().TriggerEntered -= DoCheck;
        }

        StartCoroutine(ShowCoachWithHand());
        // Toggles the arrow every 0.3 seconds until CancelInvoke runs on success.
        InvokeRepeating("BlinkArrow", 0, 0.3f);

        // If the car is right of x = 0, the camera pans to it over one second, with movement
        // blocked until CameraMoveDone; otherwise movement and the wider bound are granted at
        // once.
        if (car.transform.position.x > 0f)
        {
            mainCamera.transform.DOMoveX(car.transform.position.x, 1f).SetEase(Ease.Linear).OnComplete(CameraMoveDone);
        }
        else
        {
            canMove = true  ;
            carMoveXRightBoundry = 24.5f;
        }
        Debug.Log("currentGeometricFormToWin: " + currentGeometricFormToWin);
    }

    /// <summary>
    /// Shows the coach and its second child for two seconds, then plays the form prompt.
    /// </summary>
    private System.Collections.IEnumerator ShowCoachWithHand()
    {
        coach.SetActive(true);
        coach.transform.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        coach.transform.GetChild(1).gameObject.SetActive(false);
        coach.SetActive(false);
        sManager.Play(formFXClips[currentGeometricFormToWinIndex]);
    }

    private void BlinkArrow()
    {
        arrow.SetActive(!arrow.activeSelf);
    }

    private void CameraMoveDone()
    {
        canMove = true;
        carMoveXRightBoundry = 24.5f;
    }

    private void Update()
    {
        if (isEnd) return;
        // Movement means moveUp or moveDown on the controller; while moving, any countdown is
        // cancelled and its display reset.
        if (canMove && (carController.moveUp || carController.moveDown))
        {
            // In the second part, the camera follows the car's x while it is between 0 and 16.1.
            if (!isFirstPart)
            {
                if (car.transform.position.x > 0f)
                {
                    if(car.transform.position.x < 16.1f)
                    {
                        mainCamera.transform.position = new Vector3(car.transform.position.x, mainCamera.transform.position.y, mainCamera.transform.position.z);
                    }
                }
            }

            if (isCountingToThree)
            {
                if (isWaitingForMove)
                {
                    isWaitingForMove = false;
                }

                currentCountNumber = 0;
                currentCountTime = 0f;
                countDownNumber.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(0);
                if (countDownNumber.activeSelf) countDownNumber.SetActive(false);
                // Counting stays on while the car's x is above 9.437; at or below it, only
                // entering a form trigger turns counting back on.
                if (car.transform.position.x <= 9.437f)
                {
                    isCountingToThree = false;
                }

            }
            
        }
        else
        {
            // With the car stopped, each full second advances the shown number. On the third
            // second, the chosen form ends the game; any other form resets the count and waits for
            // the car to move before counting again.
            if (isCountingToThree && !isWaitingForMove)
            {
                if(!countDownNumber.activeSelf) countDownNumber.SetActive(true);
                currentCountTime += Time.deltaTime;
                if (currentCountTime >= 1f)
                {
                    currentCountTime = 0f;
                    currentCountNumber++;

                    if (currentCountNumber >= 3)
                    {
                        if (isStandingOnGoodForm)
                        {
                            // isEnd freezes Update and CancelInvoke stops the arrow blinking; the
                            // game ends when the reward effect reports completion.
                            isEnd = true;

                            CancelInvoke();

                            sManager.Play(goodFXClip);
                            Instantiate(goodEffectPrefab, car.transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
                        }
                        else
                        {
                            Debug.Log("BAD GEOMETRIC FORM");
                            sManager.Play(badFXClip);
                            currentCountNumber = 0;
                            currentCountTime = 0f;
                            countDownNumber.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(0);
                            if (countDownNumber.activeSelf) countDownNumber.SetActive(false);
                            isWaitingForMove = true;
                        }
                    }
                    else
                    {
                        countDownNumber.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(currentCountNumber);
                    }
                }
            }
        }
    }

    private void GoodEffectDone(EduUtils.Events.ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        die(1);
    }
}
