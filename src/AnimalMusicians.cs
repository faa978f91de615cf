/*
 * Runs a listen-and-repeat memory game: a random sequence of animal indices is played back with
 * sprite changes and voice clips, and the player must then click the animals in the same order.
 * PutQ builds each sequence and starts SingTheSong, which opens clicks when playback ends. DoCheck
 * compares each click against song[currentSoundIndex], and AnimateAnimal either advances the index
 * or, on the last note, spawns the reward effect. When that effect completes, GoodEffectDone
 * starts the next sequence or ends the game. These steps share the song array, the index,
 * canClick, the placed note objects and the list of wrongly clicked animals.
 */
using UnityEngine;

public class AnimalMusicians : CaietMainGameScript
{
    /// <summary>
    /// Number of sequences to complete; asked counts PutQ calls, so with 5 the game ends once the
    /// fifth sequence's reward effect finishes.
    /// </summary>
    public int toAsk = 5;
    /// <summary>
    /// Note objects for correct clicks are placed left to right from this x, each one this far from
    /// the last: -4.68, -2.64, -0.60 and so on.
    /// </summary>
    public float animalSoundStartPositionX = -4.68f;
    public float animalSoundPositionIncreaseRate = 2.04f;

    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public AudioClip badFxSound;
    public AudioClip[] animalFxSounds;

    public EduUtils.Visual.ParticleSystemCleaner goodEffectPrefab;

    public bool canClick = false;

    public GameObject[] animals;
    public GameObject[] animalSongPrefabs;

    public GameObject reListenButton;

    /// <summary>
    /// Blocks a second replay while Sing runs; cleared when Sing finishes and whenever a new
    /// sequence is built.
    /// </summary>
    private bool isRelistening;
    private float animalSoundPositionX;
    private int[] song;
    private int currentSoundIndex;
    /// <summary>
    /// Starts at three notes and grows by one after each completed sequence, capped at six, so the
    /// default lengths are 3, 4, 5, 6, 6.
    /// </summary>
    private int currentSongLength = 3;
    private System.Collections.Generic.List<GameObject> animalSounds;
    private int asked = 0;

    /// <summary>
    /// Animals clicked wrongly for the current note; they ignore clicks until a correct click
    /// replaces the list.
    /// </summary>
    private System.Collections.Generic.List<GameObject> clickedAnimals;

    private EduUtils.Sound.SoundManager sManager; //sound manager
    private EduUtils.Sound.SoundClip goodFXClip;
    private EduUtils.Sound.SoundClip badFXClip;
    private EduUtils.Sound.SoundClip[] animalFXClips;
    private EduUtils.Sound.SoundClip bgClip;
    // Start is called before the first frame update
    void Start()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();

        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");

        animalFXClips = new EduUtils.Sound.SoundClip[animalFxSounds.Length];
        for (int i = 0; i < animalFxSounds.Length; i++)
        {
            animalFXClips[i] = sManager.addSound(animalFxSounds[i], "VOICE");
        }

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;

        sManager.Play(bgClip).loop = true;
        

        canClick = false;
        animalSoundPositionX = animalSoundStartPositionX;

        foreach (var animal in animals)
        {
            animal.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += DoCheck;
        }

        reListenButton.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += RelistenAudio;

        // Starts the first sequence; clicks stay closed until its playback ends.
        PutQ();
    }

    private void RelistenAudio(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.DOWN && canClick && !isRelistening)
        {
            // Sing only replays the notes and leaves the player's progress untouched, so a replay
            // does not restart the attempt.
            isRelistening = true;
            StartCoroutine(Sing());
        }
    }

    private void DoCheck(GameObject target, EduUtils.Events.MouseEventType type)
    {
        // Only mouse-down events count, only while clicks are open, and only for animals not
        // already marked wrong for this note.
        if (type == EduUtils.Events.MouseEventType.DOWN && canClick && !clickedAnimals.Contains(target))
        {
            // The clicked object's position in animals is its animal index, the same numbering
            // used by song, animalSongPrefabs and animalFXClips.
            int animalIndex = System.Array.IndexOf(animals, target);
            // A match closes clicks until AnimateAnimal finishes and empties the wrong-click list,
            // so every animal can be tried for the next note.
            if(animalIndex == song[currentSoundIndex])
            {
                //GOOD
                canClick = false;
                Debug.Log("GOOD CLICK");
                clickedAnimals = new System.Collections.Generic.List<GameObject>();

                // Keeps the prefab's own y but uses the running x, then steps x for the next
                // placed note.
                GameObject animalSound = (GameObject)Instantiate(animalSongPrefabs[animalIndex], new Vector3(animalSoundPositionX, animalSongPrefabs[animalIndex].transform.position.y, 0f), Quaternion.identity);
                animalSoundPositionX += animalSoundPositionIncreaseRate;
                animalSounds.Add(animalSound);

                StartCoroutine(AnimateAnimal(target, animalIndex));
            }
            else
            {
                //BAD
                Debug.Log("BAD CLICK");
                // A wrong click marks the animal and restarts the player's attempt from the first
                // note.
                clickedAnimals.Add(target);
                sManager.Play(badFXClip);
                ResetAnimalSounds();
            }
        }
    }

    private void ResetAnimalSounds()
    {
        // The attempt restarts at note zero, so the animal for song[0] must be clickable even if
        // it was marked wrong; other marked animals stay blocked.
        if (clickedAnimals.Contains(animals[song[0]]))
        {
            clickedAnimals.Remove(animals[song[0]]);
        }
        // Rewinds the placement x and the note index, then destroys every placed note object and
        // empties the list.
        animalSoundPositionX = animalSoundStartPositionX;
        currentSoundIndex = 0;
        foreach (GameObject o in animalSounds)
        {
            Destroy(o);
        }
        animalSounds.Clear();
    }

    private System.Collections.IEnumerator AnimateAnimal(GameObject target, int animalIndex)
    {
        EduUtils.Visual.ObjectSequence targetSpriteSequence = target.GetComponent<EduUtils.Visual.ObjectSequence>();
        targetSpriteSequence.setCurrentChildIndex(1);
        sManager.Play(animalFXClips[animalIndex]);

        // Shows the sequence's second child for 0.8 seconds, then restores the first one.
        yield return new WaitForSeconds(0.8f);

        targetSpriteSequence.setCurrentChildIndex(0);

        

        // The index points at the note just matched, so reaching currentSongLength - 1 means the
        // whole sequence is done; clicks then stay closed and the reward effect's completion
        // continues the game.
        if (currentSoundIndex >= currentSongLength - 1)
        {
            Debug.Log("GOOD SONG");

            Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
            sManager.Play(goodFXClip);
        }
        else
        {
            currentSoundIndex++;
            canClick = true;
        }
    }

    private void GoodEffectDone(EduUtils.Events.ParticleSystemEvent target)
    {
        // Grows the next sequence before PutQ reads the length.
        currentSongLength++;
        if (currentSongLength > 6) currentSongLength = 6;
        // asked already counts the sequence just finished, because PutQ increments it when the
        // sequence is built.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD");
            foreach (var animal in animals)
            {
                animal.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent -= DoCheck;
            }

            die(1);
        }
        else
        {
            // Clears placed notes and rewinds the index before the next sequence is built.
            ResetAnimalSounds();
            PutQ();
        }
    }

    private void PutQ()
    {
        asked++;
        isRelistening = false;
        clickedAnimals = new System.Collections.Generic.List<GameObject>();
        song = new int[currentSongLength];

        foreach (var animal in animals)
        {
            animal.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(0);
        }


        string songString = string.Empty;
        EduUtils.GameUtil.Randomizer rnd = new EduUtils.GameUtil.Randomizer(1, 4, true);

        for (int i = 0; i < currentSongLength; i++)
        {
            // When the rule reports no numbers left, it is reset before drawing; the drawn value
            // minus one is used as an index into animals and animalFXClips.
            if (!rnd.randomRule.hasNumbersLeft())
            {
                rnd.randomRule.Reset();
            }
            song[i] = rnd.getRandom(false) - 1;
            // The text only feeds the debug log.
            switch (song[i])
            {
                case 0:
                    songString += "miau ";
                    break;
                case 1:
                    songString += "muuu ";
                    break;
                case 2:
                    songString += "bauu ";
                    break;
                case 3:
                    songString += "ihaa ";
                    break;
                default:
                    break;
            }
        }

        Debug.Log("Song to sing: " + songString);
        StartCoroutine(SingTheSong());
    }

    private System.Collections.IEnumerator SingTheSong()
    {
        // Each note shows its animal for one second and then waits 0.3 seconds, so a three-note
        // sequence takes 1 + 3 × 1.3 = 4.9 seconds before clicks open.
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < currentSongLength; i++)
        {
            EduUtils.Visual.ObjectSequence animalSpriteSequence = animals[song[i]].GetComponent<EduUtils.Visual.ObjectSequence>();
            animalSpriteSequence.setCurrentChildIndex(1);
            sManager.Play(animalFXClips[song[i]]);

            yield return new WaitForSeconds(1f);

            animalSpriteSequence.setCurrentChildIndex(0);

            yield return new WaitForSeconds(0.3f);

        }

        // The note list is created here, before clicks open, so DoCheck finds it ready.
        animalSounds = new System.Collections.Generic.List<GameObject>();
        currentSoundIndex = 0;
        canClick = true;
    }

    private System.Collections.IEnumerator Sing()
    {
        // Replays with the same per-note timing as SingTheSong but without the opening wait, and
        // without touching the index, the note list or canClick.
        for (int i = 0; i < currentSongLength; i++)
        {
            EduUtils.Visual.ObjectSequence animalSpriteSequence = animals[song[i]].GetComponent<EduUtils.Visual.ObjectSequence>();
            animalSpriteSequence.setCurrentChildIndex(1);
            sManager.Play(animalFXClips[song[i]]);

            yield return new WaitForSeconds(1f);

            animalSpriteSequence.setCurrentChildIndex(0);

            yield return new WaitForSeconds(0.3f);

        }

        isRelistening = false;
    }
}
