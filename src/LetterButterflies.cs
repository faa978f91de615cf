/*
 * Runs a letter-matching round: a group of letter butterflies flies in, follows the mouse, and
 * must be steered onto the flower image showing that letter. PutQ picks the group, sets one image
 * to the matching child and the others to different children, flies the butterflies in and
 * schedules StartGame. StartGame opens mouse control and subscribes the images' trigger handler. A
 * matching trigger scatters the butterflies and schedules GoodEffectDone, which hides the group
 * and then either sets the next question or ends the game.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class LetterButterflies : CaietMainGameScript
{
    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public ParticleSystemCleaner goodEffectPrefab;
    public ObjectSequence[] images;
    public MultiDimensionalGameObjectArray[] letters;
    public Transform[] randomPositions;
    public bool canClick;
    public int toAsk = 10;

    /// <summary>
    /// Maximum world units the group moves per frame toward the mouse; 0.015 at 60 frames per
    /// second is about 0.9 units per second.
    /// </summary>
    public float moveSpeed = 0.015f;
    private Vector3 mousePosition;
    private Randomizer rndLetter;
    private int asked;

    private string currentLetter = string.Empty;
    private int currentLetterIndex;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip bgClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        rndLetter = new Randomizer(1, letters.Length);
        PutQ();
    }

    private void TriggerEntered(ColliderEventSystem trigger, Collider2D other)
    {
        ObjectSequence ogImage = trigger.gameObject.GetComponent<ObjectSequence>();
        // The match rests on the image's current child name equalling the name of the letter
        // group's parent object.
        if (ogImage.CurrentChild.name == currentLetter)
        {
            foreach (var image in images)
            {
                // Removing the handler from all images stops a second match from firing while the
                // butterflies scatter.
                image.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered -= TriggerEntered;
            }

            Debug.Log("GOOD FLOWER");
            sManager.Play(goodFXClip);
            Randomizer rndPosition = new Randomizer(1, randomPositions.Length);
            for (int i = 0; i < letters[currentLetterIndex].elements.Length; i++)
            {
                GameObject letterButterfly = letters[currentLetterIndex].elements[i];
                int rndPosInd = rndPosition.getRandom() - 1;
                letterButterfly.transform.LookAt2D(randomPositions[rndPosInd].position);
                letterButterfly.transform.DOMove(randomPositions[rndPosInd].position, 1.5f).SetEase(Ease.Linear);
            }

            Instantiate(goodEffectPrefab, trigger.transform.position, Quaternion.identity);
            // Scheduled just after the 1.5 s scatter tweens finish.
            Invoke("GoodEffectDone", 1.51f);
        }
    }

    private void GoodEffectDone()
    {
        canClick = false;
        letters[currentLetterIndex].elements[0].transform.parent.gameObject.SetActive(false);
        // Start's PutQ makes asked 1 and the test is strict, so with toAsk 10 the game ends after
        // the round in which asked is 11.
        if (asked > toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }
        else
        {
            Invoke("PutQ", 0.5f);
        }
    }

    private void PutQ()
    {
        asked++;
        currentLetterIndex = rndLetter.getRandom() - 1;
        currentLetter = letters[currentLetterIndex].elements[0].transform.parent.name;
        Debug.Log("currentLetter: " + currentLetter);

        // images[0]'s child count bounds the draws for every non-matching image; it needs at least
        // two children, or no index other than currentLetterIndex exists.
        Randomizer rndImage = new Randomizer(1, images[0].children.Length);
        int li = Random.Range(0, images.Length);
        for (int i = 0; i < images.Length; i++)
        {
            if (i == li)
            {
                // The image at li gets child currentLetterIndex, the same index used to pick the
                // letter group.
                images[i].setCurrentChildIndex(currentLetterIndex);
            }
            else
            {
                int rnd;
                do
                {
                    // Resetting when the rule runs out lets the redraw loop continue until it
                    // draws an index other than the answer.
                    if (!rndImage.randomRule.hasNumbersLeft())
                    {
                        rndImage.randomRule.Reset();
                    }

                    rnd = rndImage.getRandom() - 1;
                } while (rnd == currentLetterIndex);

                images[i].setCurrentChildIndex(rnd);
            }
        }

        Randomizer rndPosition = new Randomizer(1, randomPositions.Length);
        letters[currentLetterIndex].elements[0].transform.parent.gameObject.SetActive(true);
        for (int i = 0; i < letters[currentLetterIndex].elements.Length; i++)
        {
            GameObject letterButterfly = letters[currentLetterIndex].elements[i];
            letterButterfly.transform.position = randomPositions[rndPosition.getRandom() - 1].position;
            LetterButterflyController btf = letterButterfly.GetComponent<LetterButterflyController>();
            letterButterfly.transform.LookAt2D(btf.initialPosition);
            letterButterfly.transform.DOMove(btf.initialPosition, 2.5f).SetEase(Ease.Linear);
        }

        // The 4.5 s delay leaves time for the 2.5 s fly-in before control and triggers open.
        Invoke("StartGame", 4.5f);
    }

    private void StartGame()
    {
        canClick = true;
        foreach (var image in images)
        {
            image.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += TriggerEntered;
        }
    }

    private void Update()
    {
        if (canClick)
        {
            mousePosition = Input.mousePosition;
            mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
            // Moving the shared parent drags every butterfly; the Vector2 result also sets the
            // parent's z to 0.
            letters[currentLetterIndex].elements[0].transform.parent.position = Vector2.MoveTowards(
                letters[currentLetterIndex].elements[0].transform.parent.position, mousePosition, moveSpeed);
        }
    }
}
