/*
 * Runs a multi-level puzzle in which each picture moves one step at a time in the direction of its
 * active arrow, and the aim is to bring it onto a letter whose shown child name starts the
 * picture's shown child name. PutQ scans the active level's children by name to collect letters,
 * pictures, path modifiers and the replay button, wires their events and randomly pairs each
 * letter with a matching picture. ImageClick moves pictures, PathModifierEntered turns their
 * arrows, and LetterEntered scores matches. Once all letters are matched, LetterEntered advances
 * through ShowNextLevel and HideBorder, and PutQ rebuilds the lists and nrOfGoodMoves for the new
 * level.
 */
using UnityEngine;
using EduUtils.Sound;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.GameUtil;
using System;
using EduUtils.Events;
using System.Collections.Generic;

public class FirstLetterPuzzle : CaietMainGameScript
{
    // Sounds
    public AudioClip bgSound, goodFxSound, badFxSound, moveFxSound;
    /// <summary>
    /// Level roots in play order; PutQ scans only the one at currentLevel, and ShowNextLevel moves
    /// activation from the previous one to it.
    /// </summary>
    public GameObject[] levels;
    /// <summary>
    /// Shown over the board while the next level is swapped in; HideBorder hides it again.
    /// </summary>
    public GameObject border;
    public SpriteRenderer[] borders;

    // Effects
    public ParticleSystemCleaner goodEffectPrefab;
    /// <summary>
    /// HideBorder gives these and borders the sprite borderSprites[currentLevel].
    /// </summary>
    public SpriteRenderer[] normalBorders;

    /// <summary>
    /// Indexed by level, so it needs an entry for every level after the first.
    /// </summary>
    public Sprite[] borderSprites;

    /// <summary>
    /// Cleared when a level is complete and set again at the end of PutQ, so picture and replay
    /// clicks are ignored during the level change.
    /// </summary>
    public bool canClick = false;

    /// <summary>
    /// PutQ stores each level's replay button at that level's index, so the array must be at least
    /// as long as levels.
    /// </summary>
    public GameObject[] replayButtons;

    /// <summary>
    /// PutQ pairs letters[i] with images[i] in scan order, so a level needs at least as many
    /// pictures as Match entries.
    /// </summary>
    List<ObjectSequence> images;
    List<ObjectSequence> letters;
    List<GameObject> pathModifiers;

    int currentLevel;

    Randomizer rndLetters;

    int nrOfGoodMoves;

    /// <summary>
    /// Seconds left before another blocked-move sound may play; ImageClick sets it to 1 and Update
    /// counts it down.
    /// </summary>
    float badFxTimeToFinish = 0;

    SoundManager sManager;
    SoundClip goodFXClip, badFXClip, moveFXClip, bgClip;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");
        moveFXClip = sManager.addSound(moveFxSound, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        // PutQ reads levels[currentLevel], so the index must be set before the call.
        currentLevel = 0;

        PutQ();
    }

    /// <summary>
    /// Puts every picture of the current level back where and how it started, using what
    /// ImageController recorded, and reactivates matched letters; the letters and pictures drawn by
    /// PutQ stay as they are. Any mouse event type triggers it, not only a release.
    /// </summary>
    void ReplayButtonPushed(GameObject target, MouseEventType type)
    {
        if (canClick)
        {
            nrOfGoodMoves = 0;

            foreach (ObjectSequence image in images)
            {
                Transform tImg = image.transform.parent;
                ImageController ictr = image.gameObject.GetComponent<ImageController>();
                tImg.position = ictr.originalPosition;
                ictr.hasMoved = false;
                image.gameObject.GetComponent<ImageController>().canMove = true;
                Transform arrows = tImg.GetChild(0);
                foreach (Transform tr in arrows)
                {
                    if (tr.name == "Box")
                    {
                        continue;
                    }
                    tr.gameObject.SetActive(false);
                }
                // originalDirection indexes the arrow holder's children, 1 to 4 being the arrows;
                // a 0, left when no arrow was active at start, re-enables child 0.
                arrows.GetChild(ictr.originalDirection).gameObject.SetActive(true);
            }
            foreach (ObjectSequence obj in letters)
            {
                if (!obj.gameObject.activeSelf)
                {
                    obj.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Moves the clicked picture's parent one box width or height in the direction of its active
    /// arrow, unless another picture lies near the target spot.
    /// </summary>
    void ImageClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && canClick)
        {
            ImageController ic = target.GetComponent<ImageController>();
            if (!ic.canMove) { return; }

            Transform anImage = target.transform.parent;
            Transform anArrow = anImage.GetChild(0);
            Transform box = anArrow.GetChild(0);
            SpriteRenderer sr = box.gameObject.GetComponent<SpriteRenderer>();
            // The step is the box sprite's world size, so movement scales with that sprite.
            float ppWidth = sr.bounds.size.x;
            float ppHeight = sr.bounds.size.y;

            ObjectSequence osImage = target.GetComponent<ObjectSequence>();

            Vector3 v = anImage.position;
            // Arrow children 1 to 4 mean right, up, left and down; with none active v stays put.
            // For example, a 2-unit box with child 3 active sends a picture at (1, 0) to (-1, 0).
            if (anArrow.GetChild(1).gameObject.activeSelf)
            {
                v = new Vector3(anImage.position.x + ppWidth, anImage.position.y, anImage.position.z);
            }
            else if (anArrow.GetChild(2).gameObject.activeSelf)
            {
                v = new Vector3(anImage.position.x, anImage.position.y + ppHeight, anImage.position.z);
            }
            else if (anArrow.GetChild(3).gameObject.activeSelf)
            {
                v = new Vector3(anImage.position.x - ppWidth, anImage.position.y, anImage.position.z);
            }
            else if (anArrow.GetChild(4).gameObject.activeSelf)
            {
                v = new Vector3(anImage.position.x, anImage.position.y - ppHeight, anImage.position.z);
            }

            foreach (ObjectSequence otherImage in images)
            {
                // Only the clicked picture itself is skipped; every other picture, even one showing
                // the same child, blocks the move.
                if (otherImage == osImage)
                {
                    continue;
                }
                // Another picture blocks when both its x and y lie within 0.5 of v, e.g. one at
                // (-0.7, 0.3) blocks a target of (-1, 0).
                if (otherImage.gameObject.transform.position.y >= v.y - 0.5f)
                {
                    if (otherImage.gameObject.transform.position.y <= v.y + 0.5f)
                    {
                        if (otherImage.gameObject.transform.position.x >= v.x - 0.5f)
                        {
                            if (otherImage.gameObject.transform.position.x <= v.x + 0.5f)
                            {
                                // Repeated blocked clicks play the bad sound at most about once
                                // per second.
                                if (badFxTimeToFinish <= 0)
                                {
                                    badFxTimeToFinish = 1;
                                    sManager.Play(badFXClip);
                                }
                                return;
                            }
                        }
                    }
                }
            }

            anImage.position = v;
            sManager.Play(moveFXClip);
            // From now on PathModifierEntered will react to this picture.
            if (!ic.hasMoved)
            {
                ic.hasMoved = true;
            }
        }
    }

    /// <summary>
    /// Fires when a picture's collider enters a letter trigger; a picture whose name does not match
    /// keeps moving and nothing is counted.
    /// </summary>
    void LetterEntered(ColliderEventSystem trigger, Collider2D other)
    {
        ObjectSequence osOther = other.gameObject.GetComponent<ObjectSequence>();
        ObjectSequence osLetter = trigger.gameObject.GetComponent<ObjectSequence>();

        if (osOther.CurrentChild.name.StartsWith(osLetter.CurrentChild.name))
        {
            Debug.Log("GOOD MOVE");
            sManager.Play(goodFXClip);
            // The matched picture is locked and all its arrows except Box are hidden.
            other.gameObject.GetComponent<ImageController>().canMove = false;

            Transform tOther = other.transform.parent;
            Transform tArrow = tOther.GetChild(0);
            foreach (Transform t in tArrow)
            {
                if (t.name == "Box")
                {
                    continue;
                }
                if (t.gameObject.activeSelf)
                {
                    t.gameObject.SetActive(false);
                }
            }
            trigger.gameObject.SetActive(false);
            nrOfGoodMoves++;
            // The level is complete when the number of good moves reaches the number of letters.
            // Each letter trigger is turned off after a match, so it cannot count twice.
            if (nrOfGoodMoves >= letters.Count)
            {
                canClick = false;
                currentLevel++;
                if (currentLevel >= levels.Length)
                {
                    Debug.Log("END GAME GOOD");
                    die(1);
                }
                else
                {
                    border.SetActive(true);
                    // The level swap runs while the border is up, and the border is hidden only
                    // after it.
                    Invoke("ShowNextLevel", 0.75f);
                    Invoke("HideBorder", 1.5f);
                }
            }
            // Spawned at the letter's position, which stays readable after its trigger was
            // deactivated above.
            Instantiate(goodEffectPrefab, osLetter.CurrentChild.transform.position, Quaternion.identity);
        }
        else
        {
            Debug.Log("BAD MOVE");
        }
    }

    void ShowNextLevel()
    {
        // LetterEntered already incremented currentLevel, so the finished level is at currentLevel
        // - 1.
        levels[currentLevel - 1].SetActive(false);
        levels[currentLevel].SetActive(true);

        PutQ();
    }

    void HideBorder()
    {
        foreach (SpriteRenderer sr in borders)
        {
            sr.sprite = borderSprites[currentLevel];
        }
        foreach (SpriteRenderer sr in normalBorders)
        {
            sr.sprite = borderSprites[currentLevel];
        }
        border.SetActive(false);
    }

    /// <summary>
    /// Names are tested in the order shown, so a name containing both replay and Match counts as
    /// replay, and any child matching none of the three words is taken as a picture whose child 2
    /// carries the ObjectSequence and click handler.
    /// </summary>
    void PutQ()
    {
        nrOfGoodMoves = 0;
        letters = new List<ObjectSequence>();

        images = new List<ObjectSequence>();

        pathModifiers = new List<GameObject>();

        foreach (Transform t in levels[currentLevel].transform)
        {
            if (t.name.Contains("replay"))
            {
                replayButtons[currentLevel] = t.gameObject;
                replayButtons[currentLevel].GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayButtonPushed;
            }
            else if (t.name.Contains("PathModifier"))
            {
                pathModifiers.Add(t.gameObject);
                t.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += PathModifierEntered;
            }
            else if (t.name.Contains("Match"))
            {
                // For a Match entry the letter sequence is child 1.
                GameObject go = t.GetChild(1).gameObject;
                letters.Add(go.GetComponent<ObjectSequence>());
                go.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += LetterEntered;
            }
            else
            {
                GameObject go = t.GetChild(2).gameObject;
                images.Add(go.GetComponent<ObjectSequence>());
                go.GetOrAddComponent<MouseEventSystem>().MouseEvent += ImageClick;
            }
        }

        // The letter range comes from the first letter's child count only. The randomizer is reset
        // when exhausted, so a level with more letters than choices repeats some.
        rndLetters = new Randomizer(1, letters[0].children.Length, true);
        for (int i = 0; i < letters.Count; i++)
        {
            if (!rndLetters.randomRule.hasNumbersLeft())
            {
                rndLetters.randomRule.Reset();
            }
            int letterIndex = rndLetters.getRandom() - 1;
            letters[i].setCurrentChildIndex(letterIndex);

            // Takes the first picture child whose name contains the letter's child name; if none
            // does, child 0 is kept.
            int imgIndex = 0;
            for (int j = 0; j < images[i].children.Length; j++)
            {
                string imageName = images[i].children[j].name;
                string childName = letters[i].CurrentChild.name;
                if (imageName.Contains(childName))
                {
                    imgIndex = j;
                    break;
                }
            }

            images[i].setCurrentChildIndex(imgIndex);

            // The shown picture child has its own ObjectSequence, and a random child of it is
            // chosen as its start.
            ObjectSequence os = images[i].CurrentChild.GetComponent<ObjectSequence>();
            Randomizer rndArrowStarterPosition = new Randomizer(1, os.children.Length, true);
            os.setCurrentChildIndex(rndArrowStarterPosition.getRandom() - 1);
        }

        canClick = true;
    }

    /// <summary>
    /// Turns a moved picture's arrow to the direction named in the modifier object's name.
    /// </summary>
    void PathModifierEntered(ColliderEventSystem trigger, Collider2D other)
    {
        // Pictures not moved since start or replay are ignored, so one resting on a modifier at
        // the start keeps its arrow.
        if (!other.gameObject.GetComponent<ImageController>().hasMoved)
        {
            return;
        }

        // The text after the first underscore, up to any second one, is matched against arrow
        // names.
        string modifier = trigger.name.Split('_')[1];

        Transform tOther = other.transform.parent;
        Transform tArrow = tOther.GetChild(0);

        foreach (Transform t in tArrow)
        {
            if (t.name == "Box")
            {
                continue;
            }
            if (t.gameObject.activeSelf)
            {
                t.gameObject.SetActive(false);
            }
            // After every active arrow is turned off, each non-Box arrow whose name contains that
            // text is turned on.
            if (t.name.Contains(modifier))
            {
                t.gameObject.SetActive(true);
            }
        }
    }

    void Update()
    {
        // The countdown may end slightly below zero, which ImageClick treats as expired.
        if (badFxTimeToFinish > 0)
        {
            badFxTimeToFinish -= Time.deltaTime;
        }
    }
}
