/*
 * Runs whack-a-mole rounds, one letter at a time. PutQ picks a letter to avoid, plays one of its
 * voice clips and starts GenerateMoles every 3.5 s. Each wave raises two or three moles: the first
 * shows the avoided letter and the others show different letters. HideMoles clears the wave 3 s
 * later, and after five waves PutQ picks a new letter or calls die(1). A click on bg swings the
 * stick, whose collider is on only between its down and up tweens. MoleHit treats any mole other
 * than the avoided letter as a good hit.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Visual;

public class WhackAMole : CaietMainGameScript
{
    public float moleRiseAmount = 1.7f;

    public AudioClip bgSound, goodFxSound, badFxSound;
    public AudioClip[] letterFxSounds;
    public ParticleSystemCleaner goodEffectPrefab;

    public GameObject[] moles;
    public GameObject stick;
    public CircleCollider2D stickCollider;
    public GameObject bg;

    private Randomizer rndLetter;
    private string currentLetter = string.Empty;
    private int currentLetterIndex;
    private int currentLetterSoundIndex;

    private int currentScore;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip;
    private SoundClip[] letterFXClips;
    private SoundClip bgClip;

    public bool canClick;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        //Set sounds
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");

        // Voice clips are stored three per letter, in letter order; PutQ reads index letter * 3
        // plus 0 to 2.
        letterFXClips = new SoundClip[letterFxSounds.Length];
        for(int i = 0; i < letterFxSounds.Length; i++)
        letterFXClips[i] = sManager.addSound(letterFxSounds[i], "VOICE");

        //Play background music
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        //Set background mouse event
        bg.GetOrAddComponent<MouseEventSystem>().MouseEvent += StickClick;
        //Set mole spawner collider trigger
        foreach (GameObject mole in moles)
        {
            mole.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += MoleHit;
        }
        // Letter indexes come from moles[0] and are applied to every mole, so all moles need the
        // same letter children in the same order.
        rndLetter = new Randomizer(1, moles[0].GetComponent<ObjectSequence>().children.Length);
        PutQ();
    }

    void MoleHit(ColliderEventSystem trigger, Collider2D other)
    {
        if (other.gameObject == stick)
        {
            // Turned off on first contact, so one swing registers at most one mole.
            stickCollider.enabled = false;
            if (trigger.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex == currentLetterIndex)
            {
                Debug.Log("BAD HIT");
                //Bad - SFX plays
                sManager.Play(badFXClip);
            }
            else
            {
                Debug.Log("GOOD HIT");
                //Good - SFX plays, the mole hides and an effect appears
                sManager.Play(goodFXClip);
                trigger.gameObject.SetActive(false);

                Instantiate(goodEffectPrefab, trigger.transform.position, Quaternion.identity);
            }
        }
    }

    public void StickClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            canClick = false;
            // Swings down to 90 degrees in 0.1 s and enables the collider on arrival. The second
            // tween waits 0.1 s, swings back to 28 degrees and then calls CanClick.
            stick.transform.DORotate(new Vector3(0, 0, 90), 0.1f)
            .SetEase(Ease.Linear)
            .OnComplete(ActivateCollider);

            stick.transform.DORotate(new Vector3(0, 0, 28), 0.1f)
            .SetEase(Ease.Linear)
            .SetDelay(0.1f)
            .OnComplete(CanClick);
        }
    }

    void ActivateCollider()
    {
        stickCollider.enabled = true;
    }

    void CanClick()
    {
        canClick = true;
        // If the swing hit nothing, the collider is still on, and it is switched off here so the
        // resting stick hits no mole.
        if (stickCollider.enabled)
        {
            stickCollider.enabled = false;
        }
    }

    void PutQ()
    {
        // currentScore counts the waves shown for this letter, not hits.
        currentScore = 0;
        if (!rndLetter.randomRule.hasNumbersLeft())
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }
        else
        {
            currentLetterIndex = rndLetter.getRandom() - 1;
            currentLetter = moles[0].GetComponent<ObjectSequence>().children[currentLetterIndex].name;
            Debug.Log("Letter to avoid: " + currentLetter);
            // The int Random.Range excludes the upper bound, so it yields 0, 1 or 2; for letter
            // index 2 this plays clip 6, 7 or 8.
            currentLetterSoundIndex = Random.Range(0, 3);
            sManager.Play(letterFXClips[currentLetterIndex*3+currentLetterSoundIndex]);

            //Reset moles
            foreach (GameObject mole in moles)
            {
                mole.SetActive(false);
            }

            InvokeRepeating("GenerateMoles", 1f, 3.5f);
            canClick = true;
        }
    }

    void GenerateMoles()
    {
        // Yields 2 or 3, since the upper bound 4 is excluded.
        int iter = Random.Range(2, 4);
        // Both randomizers are new each wave, so picks start fresh every wave.
        Randomizer moleRandomizer = new Randomizer(1, moles.Length);
        Randomizer lettersRandomizer = new Randomizer(1, moles[0].GetComponent<ObjectSequence>().children.Length);
        int moleIndex = 0;
        int letterIndex = 0;

        for (int i = 0; i < iter; i++)
        {
            moleIndex = moleRandomizer.getRandom() - 1;
            moles[moleIndex].SetActive(true);
            if (i == 0)
            {
                moles[moleIndex].GetComponent<ObjectSequence>().setCurrentChildIndex(currentLetterIndex);
            }
            else
            {
                //Choose another letter, except the current one
                do
                {
                    if (!lettersRandomizer.randomRule.hasNumbersLeft())
                    {
                        lettersRandomizer.randomRule.Reset();
                    }
                    // Draws repeat until the letter differs from the one to avoid, so only the
                    // first mole of a wave shows it.
                    letterIndex = lettersRandomizer.getRandom() - 1;
                } while (letterIndex == currentLetterIndex);

                moles[moleIndex].GetComponent<ObjectSequence>().setCurrentChildIndex(letterIndex);
            }

            // The rise takes 0.5 s, and the drop back to the saved y runs from 2.5 s to 3 s,
            // ending as HideMoles runs.
            float posY = moles[moleIndex].transform.position.y;
            moles[moleIndex].transform.DOMoveY(moles[moleIndex].transform.position.y + moleRiseAmount, 0.5f)
            .SetEase(Ease.Linear);

            moles[moleIndex].transform.DOMoveY(posY, 0.5f)
            .SetEase(Ease.Linear)
            .SetDelay(2.5f);
        }

        Invoke("HideMoles", 3f);
    }

    void HideMoles()
    {
        for (int i = 0; i < moles.Length; i++)
        {
            if (moles[i].activeSelf)
            {
                moles[i].SetActive(false);
            }
        }

        // The fifth wave cancels the repeating GenerateMoles, blocks clicks and calls PutQ, which
        // re-enables clicks if a letter is left.
        currentScore++;
        if (currentScore >= 5)
        {
            CancelInvoke();
            canClick = false;
            Debug.Log("Choose another letter");
            PutQ();            
        }
    }
}
