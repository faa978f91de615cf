/*
 * Runs a stacking puzzle. The player picks up the top disc of one stack and drops it on another,
 * and a stack with every disc slot active counts as solved. Meanwhile, a disc appears in the
 * middle circle and moves by itself to the stack the arrow points at. It moves only if that stack
 * is empty or its top value is larger; otherwise it waits until that stack changes. PutQ counts
 * rounds. MoveCircle and GenerateMiddleCircle call each other to keep middle discs coming, and
 * GoodEffectDone clears a solved stack and starts the next round.
 */
using System.Collections;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class ColorCircles : CaietMainGameScript
{
    public bool canClick;
    public int toAsk = 4;
    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public AudioClip clickFxSound;
    public ParticleSystemCleaner goodEffectPrefab;
    /// <summary>
    /// Entry 0 is the middle circle; the rest are stacks. In each entry, elements[0] is the
    /// clickable base and elements[1..4] are disc slots whose first child holds an ObjectSequence
    /// showing the disc's value.
    /// </summary>
    public MultiDimensionalGameObjectArray[] circles;
    public ObjectSequence arrow;
    public Material spritesDefaultMaterial;
    public GameObject[] winEffects;
    private int circleClicked = -1;
    private int winEffectIndex;
    private Randomizer rndNumber;
    private Randomizer rndArrow;
    private int currentNumber;
    /// <summary>
    /// Index of the stack the middle disc is waiting on, or -1 when no move is pending.
    /// </summary>
    private int middleCircleNextMoveIndex = -1;
    private int redNumber;
    private int greenNumber;
    private int blueNumber;
    private int yellowNumber;
    private int currentCircle;
    private int asked;
    private int numberOfCircles;
    private int winingCircleIndex;
    private GameObject circleToMove;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;
    private SoundClip bgClip;
    private Vector3 startPosition;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        clickFXClip = sManager.addSound(clickFxSound, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        // Handlers are attached from index 1 up, so the middle circle itself never receives
        // clicks.
        for (int i = 1; i < circles.Length; i++)
        {
            circles[i].elements[0].GetOrAddComponent<MouseEventSystem>().MouseEvent += CircleClicked;
        }
        PutQ();
    }

    private void CircleClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            // Reads the number in brackets from the parent's name, so "Circle (3)" gives 3. A
            // parent name with no "(n)" makes this line throw.
            int circleIndex = int.Parse(target.transform.parent.name.Split('(')[1].Split(')')[0]);
            Debug.Log("circleIndex: " + circleIndex);

            // The highest active slot is the top disc; the result is -1 for an empty stack.
            int circleIndexToTake = VizibleCircleIndex(circleIndex);

            sManager.Play(clickFXClip);

            // No disc is held yet, so this click picks one up; clicking an empty stack does
            // nothing.
            if (circleClicked < 0)
            {
                if (circleIndexToTake > 0)
                {
                    circleClicked = circleIndex; //circle index
                    // The shake loops forever until DOKill further down stops it when the disc is
                    // dropped.
                    circles[circleClicked].elements[circleIndexToTake].transform.DOShakeRotation(0.5f, new Vector3(0f, 0f, 10f), 10, 90f).SetLoops(-1);
                    circleToMove = circles[circleClicked].elements[circleIndexToTake];
                    startPosition = target.transform.position;
                    target.GetComponent<Collider2D>().enabled = false;
                }
            }
            else
            {
                bool isSuccess = false;
                if (circleClicked != 0)
                {
                    if (circleIndex != 0)
                    {
                        isSuccess = CheckNumbers(circleIndexToTake, circleIndex);
                    }
                }
                else
                {
                    isSuccess = true;
                }


                // A move toggles the same slot index: the slot is hidden in the source stack and
                // shown in the destination. Each stack therefore owns its own object for every
                // slot.
                int firstSelectedCircleIndex = VizibleCircleIndex(circleClicked);
                if (isSuccess)
                {
                    circles[circleClicked].elements[firstSelectedCircleIndex].SetActive(false);
                    circles[circleIndex].elements[firstSelectedCircleIndex].SetActive(true);

                    if (CheckForWin(circleIndex))
                    {
                        Debug.Log("GOOD CIRCLE");
                        winingCircleIndex = circleIndex;
                        sManager.Play(goodFXClip);
                        canClick = false;
                        winEffects[winEffectIndex].SetActive(true);
                        winEffectIndex++;
                        // Win effects are used in rotation and wrap back to the first.
                        if (winEffectIndex >= winEffects.Length) winEffectIndex = 0;
                        Instantiate(goodEffectPrefab, circles[circleIndex].elements[firstSelectedCircleIndex].transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
                    }
                    else
                    {
                        // The pending middle move was blocked by the stack just taken from, so it
                        // is retried now that that stack's top has changed.
                        if (middleCircleNextMoveIndex >= 0 && middleCircleNextMoveIndex == circleClicked)
                        {
                            middleCircleNextMoveIndex = -1;
                            StartCoroutine(MoveCircle(0.05f));
                        }
                    }
                }

                // Runs for success and failure alike: it completes the shake, re-enables the
                // base's collider, and returns the held disc upright to the recorded position with
                // the default material.
                circles[circleClicked].elements[firstSelectedCircleIndex].transform.DOKill(true);
                circles[circleClicked].elements[0].GetComponent<Collider2D>().enabled = true;
                circleToMove = null;
                circles[circleClicked].elements[firstSelectedCircleIndex].transform.position = startPosition;
                circles[circleClicked].elements[firstSelectedCircleIndex].transform.eulerAngles = Vector3.zero;
                circles[circleClicked].elements[firstSelectedCircleIndex].GetComponent<SpriteRenderer>().material = spritesDefaultMaterial;
                circleClicked = -1;
            }
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        // With toAsk 4, Start's PutQ sets asked to 1 and each win adds one more. The fourth solved
        // stack therefore reaches this branch and ends the game.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }
        else
        {
            // Empties the solved stack so it can be filled again.
            for (int i = 1; i < circles[winingCircleIndex].elements.Length; i++)
            {
                circles[winingCircleIndex].elements[i].SetActive(false);
            }
            // Hides the win effect shown for this stack, the one before winEffectIndex.
            if (winEffectIndex > 0)
                winEffects[winEffectIndex-1].SetActive(false);
            else
                winEffects[winEffects.Length-1].SetActive(false);
            // A middle disc blocked by the stack just emptied can now move, because an empty stack
            // always accepts it.
            if (middleCircleNextMoveIndex >= 0 && VizibleCircleIndex(middleCircleNextMoveIndex) == -1)
            {
                middleCircleNextMoveIndex = -1;
                StartCoroutine(MoveCircle(0.05f));
            }
            PutQ();
        }
    }

    private bool CheckForWin(int circleIndex)
    {
        bool isSuccess = true;
        // Solved means every slot from 1 up is active; the first inactive slot ends the check.
        for (int i = circles[circleIndex].Length - 1; i >= 1; i--)
        {
            if (!circles[circleIndex].elements[i].activeSelf)
            {
                isSuccess = false;
                break;
            }
        }
        return isSuccess;
    }

    private int VizibleCircleIndex(int circleIndex)
    {
        int circleIndexToTake = -1;
        for (int i = circles[circleIndex].Length - 1; i >= 1; i--)
        {
            if (circles[circleIndex].elements[i].activeSelf)
            {
                circleIndexToTake = i;
                break;
            }
        }
        return circleIndexToTake;
    }

    private bool CheckNumbers(int secondCircleClickedImageIndex, int secondCircleIndex)
    {
        bool result = false;
        if (secondCircleClickedImageIndex > 0)
        {
            int firstCircleImageIndex = VizibleCircleIndex(circleClicked);
            int firstClicked = (int)circles[circleClicked].elements[firstCircleImageIndex].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChildIndex;
            int secondClicked = (int)circles[secondCircleIndex].elements[secondCircleClickedImageIndex].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChildIndex;

            // A disc may go only onto a strictly larger top value. With the values set in PutQ,
            // yellow (0) may go onto blue (1), but blue may not go onto yellow. An empty
            // destination (index -1) goes to the else branch and always accepts.
            if(secondClicked > firstClicked)
            {
                result = true;
            }
        }
        else
        {
            result = true;
        }
        return result;
    }

    private void PutQ()
    {
        asked++;
        // The first call sets up the whole board; later calls only hand control back to the
        // player.
        if (asked <= 1)
        {
            winEffectIndex = 0;
            numberOfCircles = 0;
            redNumber = 3;
            greenNumber = 2;
            blueNumber = 1;
            yellowNumber = 0;
            rndNumber = new Randomizer(2, 5, true);
            currentNumber = rndNumber.getRandom(false) - 1;

            rndArrow = new Randomizer(1, arrow.children.Length, true);

            arrow.gameObject.SetActive(true);

            for (int i = 0; i < circles.Length; i++)
            {
                // Values 3, 2, 1, 0 for slots 1 to 4, so higher slots hold smaller values. This
                // matches the ordering that CheckNumbers and MoveCircle enforce.
                circles[i].elements[1].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(redNumber);
                circles[i].elements[1].SetActive(false);
                circles[i].elements[2].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(greenNumber);
                circles[i].elements[2].SetActive(false);
                circles[i].elements[3].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(blueNumber);
                circles[i].elements[3].SetActive(false);
                circles[i].elements[4].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(yellowNumber);
                circles[i].elements[4].SetActive(false);
            }
            GenerateMiddleCircle();
        }
        else
        {
            canClick = true;
        }
    }

    private IEnumerator MoveCircle(float waitTime)
    {
        // Stops any BlinkCircle repeat left from an earlier call before a new wait starts.
        CancelInvoke();
        if (waitTime > 1.0f)
        {
            // Blinking is scheduled only for waits longer than one second, that is, the two-second
            // waits from GenerateMiddleCircle.
            InvokeRepeating("BlinkCircle", 0f, 1f);
        }
        yield return new WaitForSeconds(waitTime);
        bool canMove = false;
        // The arrow's child index is offset by one because entry 0 is the middle circle.
        int toMoveCircleIndex = VizibleCircleIndex((int)arrow.CurrentChildIndex + 1);
        if (toMoveCircleIndex >= 0)
        {
            int toMoveCircleValue = (int)circles[(int)arrow.CurrentChildIndex + 1].elements[toMoveCircleIndex].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChildIndex;
            int middleCircleValue = (int)circles[0].elements[currentNumber].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChildIndex;
            // The middle disc needs a strictly larger top value, as in CheckNumbers. If the value
            // is not larger, the target is recorded so that CircleClicked or GoodEffectDone can
            // retry the move later.
            if (toMoveCircleValue > middleCircleValue)
            {
                canMove = true;
            }
            else
            {
                middleCircleNextMoveIndex = (int)arrow.CurrentChildIndex + 1;
            }
        }
        else
        {
            canMove = true;
        }

        if (canMove)
        {
            CancelInvoke();
            circles[0].elements[currentNumber].SetActive(false);
            // The middle disc moves into the same slot index it occupied in the middle circle.
            circles[(int)arrow.CurrentChildIndex + 1].elements[currentNumber].SetActive(true);
            // Restarts the random pool whenever it is exhausted, so the middle circle never runs
            // out of discs.
            if (!rndNumber.randomRule.hasNumbersLeft()) { rndNumber.randomRule.Reset(); }
            currentNumber = rndNumber.getRandom(false) - 1;
            GenerateMiddleCircle();
        }
    }

    private void Update()
    {
        if (circleToMove != null)
        {
            Vector3 mousePosition = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
            mousePosition.z = 0f;
            circleToMove.transform.position = mousePosition;
        }
    }

    private void GenerateMiddleCircle()
    {
        circles[0].elements[currentNumber].SetActive(true);
        if (!rndArrow.randomRule.hasNumbersLeft()) { rndArrow.randomRule.Reset(); }
        arrow.setCurrentChildIndex(rndArrow.getRandom(false) - 1);

        float moveCircleIn = 1f;
        // The first two middle discs move after one second. From the third on, the wait is two
        // seconds and clicking is switched on.
        if (numberOfCircles > 1)
        {
            moveCircleIn = 2f;
            if (!canClick) canClick = true;
        }
        // A successful MoveCircle calls back here, which keeps the cycle of middle discs going.
        StartCoroutine(MoveCircle(moveCircleIn));

        numberOfCircles++;
    }

    private void BlinkCircle()
    {
    }
}
