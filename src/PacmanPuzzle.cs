/*
 * Runs a three-level game in which the bug object must touch every good item of a level while bad
 * items and periodically spawned frogs send it back to its start. Start sets up sound and calls
 * PutQ, which picks item looks at random, hooks their triggers and starts frog spawning.
 * Collecting the last good item stops spawning, clears the frogs and plays an effect. When the
 * effect completes, the level objects are swapped and PutQ runs again.
 */
using DG.Tweening;
using EduUtils.Events;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;

public class PacmanPuzzle : CaietMainGameScript
{
    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public AudioClip badFxSound;

    public ParticleSystemCleaner goodEffectPrefab;

    public GameObject[] lvls;
    public GameObject frogPrefab;
    public GameObject bug;

    public MultiDimensionalGameObjectArray[] goodItems;
    public MultiDimensionalGameObjectArray[] badItems;

    public bool canClick = false;

    public Transform[] frogStartingPositions;
    private Randomizer rndFrogStartingPoints;

    private Randomizer rndGoodItems;
    private Randomizer rndBadItems;

    private int currentLvl = 0;
    private int currentLvlGoodItems;

    private List<GameObject> frogs;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();

        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;

        sManager.Play(bgClip).loop = true;

        currentLvl = 0;
        PutQ();
    }

    void PutQ()
    {
        // The randomizers are rebuilt for each level. The 1-based values they return are shifted
        // to 0-based indexes below.
        rndFrogStartingPoints = new Randomizer(1, frogStartingPositions.Length, true);
        frogs = new List<GameObject>();

        // The variant range comes from the first item's ObjectSequence child count, so every item
        // of the level is indexed against that count.
        rndGoodItems = new Randomizer(1, goodItems[currentLvl].elements[0].GetComponent<ObjectSequence>().children.Length, true);
        rndBadItems = new Randomizer(1, badItems[currentLvl].elements[0].GetComponent<ObjectSequence>().children.Length, true);

        currentLvlGoodItems = goodItems[currentLvl].Length;

        for (int i = 0; i < goodItems[currentLvl].Length; i++)
        {
            // Once the randomizer reports no numbers left it is reset, which lets a level hold
            // more items than there are variants.
            if (!rndGoodItems.randomRule.hasNumbersLeft())
            {
                rndGoodItems.randomRule.Reset();
            }

            goodItems[currentLvl].elements[i].GetComponent<ObjectSequence>().setCurrentChildIndex(rndGoodItems.getRandom(false) - 1);
            goodItems[currentLvl].elements[i].GetOrAddComponent<ColliderEventSystem>().TriggerEntered += GoodItemEntered;
        }

        for (int i = 0; i < badItems[currentLvl].Length; i++)
        {
            if (!rndBadItems.randomRule.hasNumbersLeft())
            {
                rndBadItems.randomRule.Reset();
            }

            badItems[currentLvl].elements[i].GetComponent<ObjectSequence>().setCurrentChildIndex(rndBadItems.getRandom(false) - 1);
            badItems[currentLvl].elements[i].GetOrAddComponent<ColliderEventSystem>().TriggerEntered += BadItemEntered;
        }

        // The first frog comes after 0.5 seconds and then one every 8 seconds (0.5, 8.5, 16.5 and
        // so on), until CheckForWin calls CancelInvoke.
        InvokeRepeating("SpawnFrog", 0.5f, 8f);
        canClick = true;
    }

    void SpawnFrog()
    {
        if (!rndFrogStartingPoints.randomRule.hasNumbersLeft())
        {
            rndFrogStartingPoints.randomRule.Reset();
        }

        GameObject frog = Instantiate(frogPrefab, frogStartingPositions[rndFrogStartingPoints.getRandom(false) - 1].position, Quaternion.identity);
        frogs.Add(frog);
    }

    private void BadItemEntered(ColliderEventSystem trigger, Collider2D other)
    {
        if (other.gameObject == bug)
        {
            Debug.Log("BAD ITEM PICKED");
            sManager.Play(badFXClip);
            // Sends the bug back to LadybugController.originalPosition and removes the item so it
            // cannot trigger again.
            bug.transform.position = bug.GetComponent<LadybugController>().originalPosition;
            Destroy(trigger.gameObject);
        }
    }

    private void GoodItemEntered(ColliderEventSystem trigger, Collider2D other)
    {
        if (other.gameObject == bug)
        {
            Debug.Log("GOOD ITEM PICKED");
            sManager.Play(goodFXClip);
            currentLvlGoodItems--;
            CheckForWin();
            Destroy(trigger.gameObject);
        }
    }

    private void CheckForWin()
    {
        if (currentLvlGoodItems <= 0)
        {
            // currentLvl is advanced here, before the effect ends, so GoodEffectDone finds the
            // finished level at currentLvl - 1. For example, finishing level 2 makes it 3, which
            // exceeds 2 and ends the game with die(1).
            currentLvl++;
            // This stops frog spawning both at the game's end and between levels. PutQ starts it
            // again.
            CancelInvoke();
            if (currentLvl > 2)
            {
                Debug.Log("END GAME GOOD");
                die(1);
            }
            else
            {
                Debug.Log("LOAD NEXT LVL");

                foreach (GameObject f in frogs)
                {
                    Destroy(f);
                }
                frogs.Clear();
                
                // The next level loads only when this effect reports done.
                ParticleSystemCleaner particle_cleaner = Instantiate(goodEffectPrefab, bug.transform.position, Quaternion.identity);
                particle_cleaner.ParticleSystemDone += GoodEffectDone;
            }
        }
    }

    void GoodEffectDone(ParticleSystemEvent target)
    {
        lvls[currentLvl - 1].SetActive(false);
        lvls[currentLvl].SetActive(true);

        // Resetting the bug keeps it from starting the new level where it finished the old one.
        bug.transform.position = bug.GetComponent<LadybugController>().originalPosition;

        PutQ();
    }

    /// <summary>
    /// Public entry for a frog contact. It resets the bug and destroys every spawned frog, but
    /// spawning keeps running, so new frogs still arrive on the 8-second schedule.
    /// </summary>
    public void CollidedWitFrog()
    {
        Debug.Log("COLLIDED WITH FROG");
        sManager.Play(badFXClip);
        bug.transform.position = bug.GetComponent<LadybugController>().originalPosition;

        foreach (GameObject f in frogs)
        {
            Destroy(f);
        }
        frogs.Clear();
    }

}
