/*
 * Runs a weighing game. The player holds the mouse on the background to grow an egg that follows
 * the cursor, then releases it to send the egg to the scale. ScaleHit moves the ropes according to
 * how far the egg's size differs from the target egg. Half a second later CheckForWin judges the
 * match: within 0.05 scores, larger ends the turn as a miss, and smaller lets the player keep
 * growing the same egg. EndTurn resets the board and calls PutQ for a new target size, or ends the
 * game after toAsk matches.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class EggBalancing : CaietMainGameScript
{
    public bool canClick;
    public int toAsk = 10;
    public float eggGrowSpeed = 0.002f;
    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public AudioClip badFxSound;
    public ParticleSystemCleaner goodEffectPrefab;
    public GameObject bg;
    public GameObject strut;
    public GameObject eggPrefab;
    public GameObject goodEgg;
    public GameObject[] ropes;
    public GameObject[] wheels;
    public GameObject redLine;
    public GameObject scale;
    private int asked;
    private bool isMousePressed;
    private Vector3 mousePosition;
    private GameObject playerEgg;
    private float initialGoodEggPositionY;
    private float strutInitialPositionX;
    private float[] initialRopePositions = new float[2];
    /// <summary>
    /// The rope height used when both eggs match; ScaleHit shifts the ropes from it in proportion
    /// to the size difference.
    /// </summary>
    private float balancedPosition = 4.32f;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    TimeCalculator timeCalc = new TimeCalculator(2.0f, 0.5f);

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        ItemController.canPickup = true;
        initialRopePositions[0] = ropes[0].transform.position.y;
        initialRopePositions[1] = ropes[1].transform.position.y;

        initialGoodEggPositionY = goodEgg.transform.position.y;
        strutInitialPositionX = strut.transform.position.x;
        bg.GetOrAddComponent<MouseEventSystem>().MouseEvent += GrowEgg;
        PutQ();
    }

    private void ScaleHit()
    {
        playerEgg.transform.parent = scale.transform;
        playerEgg.GetComponent<SpriteRenderer>().sortingLayerName = "foreground3";

        float firstEggLSX = playerEgg.transform.localScale.x;
        // For example, a target of 0.8 and a player egg of 0.6 give a difference of 0.2, which is
        // 25 percent.
        float diffLocalScale1 = goodEgg.transform.localScale.x - firstEggLSX;
        float percentsDiffFromGoodes = 0f;

        if (goodEgg.transform.localScale.x != 0)
        {
            percentsDiffFromGoodes = (diffLocalScale1 * 100) / goodEgg.transform.localScale.x;
        }

        float first1f = balancedPosition * ropes[0].transform.localScale.x;
        // In that example, rope 0 rises by 4.32 * 25 / 100 = 1.08 from its scaled base. rope 1
        // goes to 4.32 - 1.08 = 3.24, so a lighter player egg raises one rope and lowers the
        // other.
        float second1f = first1f + ((balancedPosition * percentsDiffFromGoodes) / 100);

        // Keeps rope 0 from going lower than 2.83.
        if (second1f < 2.83f)
        {
            second1f = 2.83f;
        }

        float second2f = balancedPosition - ((balancedPosition * percentsDiffFromGoodes) / 100);

        // Keeps rope 1 from going higher than 6.03.
        if (second2f > 6.03f)
        {
            second2f = 6.03f;
        }

        foreach (GameObject wheel in wheels)
        {
            // Snaps the wheels back to zero rotation first, so each weighing spins them a fresh
            // 180 degrees alongside the half-second rope tween.
            wheel.transform.DORotate(Vector3.zero, 0.0f);
            wheel.transform.DORotate(new Vector3(0f, 0f, 180f), 0.5f).SetEase(Ease.Linear);
        }

        ropes[0].transform.DOMoveY(second1f, 0.5f).SetEase(Ease.Linear);
        ropes[1].transform.DOMoveY(second2f, 0.5f).SetEase(Ease.Linear);

        // Scheduled just after the 0.5-second rope tweens finish.
        Invoke("CheckForWin", 0.51f);
    }

    private void CheckForWin()
    {
        canClick = true;
        float timeToWait = 1f;
        float localScaleValue = playerEgg.transform.localScale.x;

        // A match means the player's scale is within 0.05 of the target's on either side.
        if (localScaleValue >= goodEgg.transform.localScale.x - 0.05f && localScaleValue <= goodEgg.transform.localScale.x + 0.05f)
        { //player egg matches good egg
            canClick = false;
            Debug.Log("GOOD WEIGHT");
            sManager.Play(goodFXClip);
            timeToWait = 2.5f;
            asked++;
            Instantiate(goodEffectPrefab, goodEgg.transform.position, Quaternion.identity);
            strut.SetActive(true);
            strut.transform.DOMoveX(14.0f, 2f).SetEase(Ease.Linear);
            // The eggs are hidden one after the other while the strut slides across for two
            // seconds, and EndTurn follows at 2.5 seconds.
            Invoke("StealEgg", 0.9f);
            Invoke("StealGoodEgg", 1.4f);
            Invoke("EndTurn", timeToWait);
        }
        else if (localScaleValue > goodEgg.transform.localScale.x - 0.05f)
        { //player egg weighs more than good egg
            canClick = false;
            Debug.Log("BAD WEIGHT");
            sManager.Play(badFXClip);
            Invoke("EndTurn", 1.5f);
        }

    }

    private void StealEgg()
    {
        playerEgg.SetActive(false);
    }

    private void StealGoodEgg()
    {
        goodEgg.SetActive(false);
    }

    private void EndTurn()
    {
        // With toAsk 10, the tenth correct match ends the game.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }
        else
        {
            Destroy(playerEgg);
            playerEgg = null;
            ResetRopes();

            // The target egg is reset to unit scale before PutQ gives it a new random size.
            goodEgg.transform.localScale = Vector3.one;
            goodEgg.transform.position = new Vector3(goodEgg.transform.position.x, initialGoodEggPositionY, goodEgg.transform.position.z);
            strut.SetActive(false);
            strut.transform.position = new Vector3(strutInitialPositionX, strut.transform.position.y, strut.transform.position.z);
            goodEgg.SetActive(true);
            PutQ();
        }
    }

    public void ResetRopes()
    {
        ropes[0].transform.position = new Vector3(ropes[0].transform.position.x, initialRopePositions[0], ropes[0].transform.position.z);
        ropes[1].transform.position = new Vector3(ropes[1].transform.position.x, initialRopePositions[1], ropes[1].transform.position.z);
    }

    private void GrowEgg(GameObject target, MouseEventType type)
    {
        if (!canClick) return;
        if (type == MouseEventType.DOWN)
        {
            isMousePressed = true;
            // An egg is created only when none exists, so after a light weighing the next press
            // picks up and keeps growing the same egg.
            if (playerEgg == null)
            {
                mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                mousePosition.z = 0f;
                playerEgg = Instantiate(eggPrefab, mousePosition, Quaternion.identity);
                playerEgg.transform.localScale = Vector3.zero;
            }
            playerEgg.GetComponent<SpriteRenderer>().sortingLayerName = "foreground4";
        }
    }

    private void PutQ()
    {
        float randomSize = Random.Range(0.5f, 1.0f);
        goodEgg.transform.localScale = new Vector3(randomSize, randomSize, randomSize);
        goodEgg.transform.localPosition = new Vector3(-0.03f, -0.11f, 0f);
        canClick = true;
    }

    private void Update()
    {
        // Releasing the mouse sends the egg to the scale at a duration from timeCalc, and ScaleHit
        // runs on arrival.
        if (Input.GetMouseButtonUp(0) && isMousePressed)
        {
            isMousePressed = false;
            if (playerEgg != null)
            {
                canClick = false;
                float scaleTime = timeCalc.calcTime(playerEgg.transform.position, scale.transform.position);
                playerEgg.transform.DOMove(scale.transform.position, scaleTime).SetEase(Ease.Linear).OnComplete(ScaleHit);
            }
        }

        // Growth requires canClick, so it stops once the egg has been released or a result is
        // pending.
        if (isMousePressed && playerEgg != null && canClick)
        {
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePosition.z = 0f;
            playerEgg.transform.position = mousePosition;

            // The egg grows by eggGrowSpeed each frame and is capped at scale 2. At the default
            // 0.002 and 60 frames per second, that is 0.12 per second.
            if (playerEgg.transform.localScale.x < 2f)
            {
                Vector3 tempScale = new Vector3(playerEgg.transform.localScale.x + (eggGrowSpeed), playerEgg.transform.localScale.y + (eggGrowSpeed), playerEgg.transform.localScale.z + (eggGrowSpeed));
                playerEgg.transform.localScale = tempScale;
            }

        }
    }
}
