/*
 * Runs a hide-and-seek quiz: each round hides the scene behind a vignette and reshuffles which
 * kids show, then voices a hiding place and waits for the player to click the kid there. Start
 * registers sounds and click handlers and calls PutQ. PutQ starts BlackoutEffect and schedules
 * BlackoutComplete 7 s later, matching the coroutine's roughly 2 s fade in, 3 s hold and 2 s fade
 * out. BlackoutComplete sets the object, position and index that DoCheck compares clicks against.
 * A correct click either starts another round after its particle effect or ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Vector3 = UnityEngine.Vector3;

public class KidsPlayground : CaietMainGameScript
{
    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public AudioClip badFxSound;
    public AudioClip startFxSound;

    // 0 -> sandwich base -> In
    // 1 -> sandwich dreapta -> Topogan
    // 2 -> sandwich stanga -> Topogan
    // 3 -> sandwich pe -> Masa
    // 4 -> sandwich sub -> Masa

    // 5 -> mocanita dreapta -> Masa
    // 6 -> mocanita centru -> Rotitor
    // 7 -> mocanita centru -> Hinta
    // 8 -> mocanita dreapta -> Hinta
    // 9 -> mocanita stanga -> Rotitor

    // 10 -> leagan stanga -> Rotitor
    // 11 -> leagan stanga -> Hinta
    // 12 -> leagan dreapta -> Hinta

    // 13 -> nimic

    // 14 -> topogan pe -> Topogan
    // 15 -> masa stanga -> Masa

    // 16 -> sandwich nimic

    // 17 -> pom dreapta-> pom
    public AudioClip[] hidingPlaceSounds;
    public Camera mainCamera;
    public GameObject[] kids;
    public Randomizer rndKid;
    public ParticleSystemCleaner goodEffectPrefab;

    public bool canClick;

    /// <summary>
    /// Object and position strings of the current question; the clicked kid's entry must match
    /// both.
    /// </summary>
    private string currentObjectToSearch = string.Empty;
    private string currentPositionToObjectToSearch = string.Empty;

    public GameObject reListenButton;

    private List<GameObject> selectedKids;
    private List<GameObject> kidsToHide;

    /// <summary>
    /// Index into a kid's parallel playgroundObject and kidPosition arrays; DoCheck reads the same
    /// index on whichever kid is clicked.
    /// </summary>
    private int currentKidControllerIndex;
    private GameObject currentKidToSearch;
    private int currentHidingKidSoundIndex;
    public int toAsk = 10;
    private int asked;

    /// <summary>
    /// Kids already clicked wrongly this round; PutQ replaces the list, so each kid costs at most
    /// one bad sound per round.
    /// </summary>
    private List<GameObject> clickedKids;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip startFXClip;
    private SoundClip[] hidingPlaceFXClips;
    private SoundClip bgClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");
        startFXClip = sManager.addSound(startFxSound, "SFX");
        hidingPlaceFXClips = new SoundClip[hidingPlaceSounds.Length];
        for (int i = 0; i < hidingPlaceSounds.Length; i++)
        {
            hidingPlaceFXClips[i] = sManager.addSound(hidingPlaceSounds[i], "VOICE");
        }
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        foreach (var kid in kids)
        {
            foreach (Transform childKid in kid.transform)
            {
                // Every child variant of each kid gets the handler, so whichever variant is active
                // later can be clicked.
                childKid.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoCheck;
            }
        }

        reListenButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenAudio;

        PutQ();
    }

    private void DoCheck(GameObject target, MouseEventType type)
    {
        // Clicks count only while a question is open and only on kids not already rejected this
        // round.
        if (type == MouseEventType.CLICK && canClick && !clickedKids.Contains(target))
        {
            KidController kidController = target.GetComponent<KidController>();
            if (kidController.playgroundObject.Length > currentKidControllerIndex)
            {
                // A kid matches when its entry at the current index holds both the asked object
                // and the asked position, so any kid with that pair at that index is accepted.
                if (kidController.playgroundObject[currentKidControllerIndex].ToString() ==
                    currentObjectToSearch &&
                    kidController.kidPosition[currentKidControllerIndex].ToString() ==
                    currentPositionToObjectToSearch)
                {
                    // Clearing canClick at once blocks further clicks and camera panning until the
                    // next question opens.
                    canClick = false;
                    Debug.Log("GOOD CLICK");
                    sManager.Play(goodFXClip);
                    // Start's PutQ makes asked 1, so with toAsk 10 the correct click made while
                    // asked is 10 ends the game.
                    if (asked < toAsk)
                    {
                        Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity)
                            .ParticleSystemDone += GoodEffectDone;
                    }
                    else
                    {
                        Debug.Log("END GAME GOOD");
                        die(1);
                    }
                }
                else
                {
                    Debug.Log("BAD CLICK");
                    sManager.Play(badFXClip);
                    clickedKids.Add(target);
                }
            }
            else
            {
                // A kid with too few entries for the current index cannot match, so the click
                // counts as wrong.
                Debug.Log("BAD CLICK");
                sManager.Play(badFXClip);
                clickedKids.Add(target);
            }
        }
    }

    private void RelistenAudio(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            // Replays the current hiding-place clip; the click is ignored between questions.
            sManager.Play(hidingPlaceFXClips[currentHidingKidSoundIndex]);
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        PutQ();
    }

    private void PutQ()
    {
        // The count rises when a question is set up, not when it is answered.
        asked++;
        clickedKids = new List<GameObject>();
        StartCoroutine(BlackoutEffect());
        Invoke("BlackoutComplete", 7f);
    }

    private void GenerateNewKids()
    {
        foreach (var kid in kids)
        {
            kid.SetActive(false);
            foreach (Transform childKid in kid.transform)
            {
                childKid.gameObject.SetActive(false);
            }
        }

        selectedKids = new List<GameObject>();
        kidsToHide = new List<GameObject>();

        // Built with bounds 1 and kids.Length every round. Its draws minus 1 index kids, and
        // getLastBlock() minus 1 is the index used for the rest of each iteration.
        rndKid = new Randomizer(1, kids.Length);
        for (int i = 0; i < kids.Length; i++)
        {
            kids[rndKid.getRandom() - 1].SetActive(true);
            int kidChoice;
            // A kid with several children gets one at random; a kid with a single child always
            // uses child 0.
            if (kids[rndKid.randomRule.getLastBlock() - 1].transform.childCount > 1)
            {
                Randomizer rndKidChoice =
                    new Randomizer(1, kids[rndKid.randomRule.getLastBlock() - 1].transform.childCount);
                kidChoice = rndKidChoice.getRandom() - 1;
            }
            else
            {
                kidChoice = 0;
            }

            kids[rndKid.randomRule.getLastBlock() - 1].transform.GetChild(kidChoice).gameObject.SetActive(true);
            // The first five iterations put the chosen children in selectedKids; later iterations
            // add the parent to kidsToHide, which BlackoutEffect switches off. For example, with 8
            // kids, iterations 0 to 4 feed selectedKids and iterations 5 to 7 feed kidsToHide.
            if (i < 5)
            {
                selectedKids.Add(kids[rndKid.randomRule.getLastBlock() - 1].transform.GetChild(kidChoice)
                    .gameObject);
            }
            else
            {
                kidsToHide.Add(kids[rndKid.randomRule.getLastBlock() - 1]);
            }
        }
    }

    private IEnumerator BlackoutEffect()
    {
        sManager.Play(startFXClip);

        var blackoutEffectScript = mainCamera.GetComponent<VignetteAndChromaticAberration>();
        blackoutEffectScript.enabled = true;

        // 100 steps of 0.02 s raise intensity by about 1.0 over about 2 s; the later loop removes
        // the same amount.
        for (int i = 0; i < 100; i++)
        {
            yield return new WaitForSeconds(0.02f);
            blackoutEffectScript.intensity += 0.01f;
        }

        // Kids are regenerated and the camera moved at full intensity, before the fade back out
        // begins.
        GenerateNewKids();

        foreach (GameObject kid in kidsToHide)
        {
            kid.SetActive(false);
        }

        // The random start x uses the same 0 to 19.26 range that Update clamps panning to.
        mainCamera.transform.position = new Vector3(Random.Range(0f, 19.26f), mainCamera.transform.position.y,
            mainCamera.transform.position.z);

        yield return new WaitForSeconds(3f);

        for (int i = 0; i < 100; i++)
        {
            yield return new WaitForSeconds(0.02f);
            blackoutEffectScript.intensity -= 0.01f;
        }

        blackoutEffectScript.enabled = false;
    }

    private void BlackoutComplete()
    {
        // Picks one of the candidate kids. This needs selectedKids to be non-empty;
        // GenerateNewKids filled it about 5 s earlier.
        Randomizer rndKidToSearch = new Randomizer(1, selectedKids.Count);
        currentKidToSearch = selectedKids[rndKidToSearch.getRandom() - 1];
        KidController kidController = currentKidToSearch.GetComponent<KidController>();

        // A kid with one entry always uses index 0; otherwise one entry is picked at random.
        if (kidController.playgroundObject.Length == 1)
        {
            currentKidControllerIndex = 0;
        }
        else
        {
            Randomizer rndKidController = new Randomizer(1, kidController.playgroundObject.Length);
            currentKidControllerIndex = rndKidController.getRandom() - 1;
        }

        currentObjectToSearch =
            kidController.playgroundObject[currentKidControllerIndex].ToString();
        currentPositionToObjectToSearch = kidController.kidPosition[currentKidControllerIndex].ToString();
        Debug.Log("kid to search: " + currentPositionToObjectToSearch + " " + currentObjectToSearch);

        // The position and object pair picks an index into hidingPlaceFXClips; for example, Pe
        // with Hinta gives 7. A pair with no case keeps the previous round's index.
        if (currentPositionToObjectToSearch == "In" && currentObjectToSearch == "Pom")
        {
            currentHidingKidSoundIndex = 0;
        }

        if (currentPositionToObjectToSearch == "Sub")
        {
            if (currentObjectToSearch == "Masa")
            {
                currentHidingKidSoundIndex = 4;
            }
        }
        else if (currentPositionToObjectToSearch == "Dreapta")
        {
            switch (currentObjectToSearch)
            {
                case "Topogan":
                    currentHidingKidSoundIndex = 1;
                    break;
                case "Masa":
                    currentHidingKidSoundIndex = 5;
                    break;
                case "Rotitor":
                    currentHidingKidSoundIndex = 10;
                    break;
                case "Hinta":
                    currentHidingKidSoundIndex = 12;
                    break;
                case "Pom":
                    currentHidingKidSoundIndex = 17;
                    break;
            }
        }
        else if (currentPositionToObjectToSearch == "Stanga")
        {
            switch (currentObjectToSearch)
            {
                case "Topogan":
                    currentHidingKidSoundIndex = 2;
                    break;
                case "Rotitor":
                    currentHidingKidSoundIndex = 9;
                    break;
                case "Hinta":
                    currentHidingKidSoundIndex = 11;
                    break;
                case "Masa":
                    currentHidingKidSoundIndex = 15;
                    break;
            }
        }
        else if (currentPositionToObjectToSearch == "Pe")
        {
            switch (currentObjectToSearch)
            {
                case "Masa":
                    currentHidingKidSoundIndex = 3;
                    break;
                case "Rotitor":
                    currentHidingKidSoundIndex = 6;
                    break;
                case "Hinta":
                    currentHidingKidSoundIndex = 7;
                    break;
                case "Topogan":
                    currentHidingKidSoundIndex = 14;
                    break;
            }
        }

        sManager.Play(hidingPlaceFXClips[currentHidingKidSoundIndex]);
        // Clicking opens only after the clip starts, so DoCheck and RelistenAudio see the fields
        // set above.
        canClick = true;
    }

    private void Update()
    {
        if (canClick)
        {
            // Each frame the camera moves 1.5% of the way toward the mouse x, clamped to 0 to
            // 19.26, keeping y and z. For example, from 0 toward 10 it moves to 0.15.
            Vector3 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            Vector3 posToComeTo = new Vector3(Mathf.Clamp(mousePosition.x, 0, 19.26f),
                mainCamera.transform.position.y,
                mainCamera.transform.position.z);
            mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, posToComeTo, 0.015f);
        }
    }
}
