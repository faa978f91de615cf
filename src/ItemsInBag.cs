/*
 * Runs rounds of placing items. PutQ shows a random child in each item sequence, and
 * ItemInBagController drags them and calls PutItemInRightPlace on release, which snaps an item
 * onto an object of the same name. Once every target whose name is shown among the items has an
 * item on it, input stops and a particle effect plays. GoodEffectDone then either ends the game or
 * restores the saved item positions and starts another round.
 */
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Events;
using UnityEngine;

public class ItemsInBag : CaietMainGameScript
{
    public int toAsk = 10;
    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public AudioClip clickFxSound;
    public AudioClip goodPlaceFxSound;
    public ParticleSystemCleaner goodEffectPrefab;
    public GameObject[] goodItems;
    public ObjectSequence[] items;
    public bool canClick = false;

    private Randomizer rndItem;
    private List<string> goodItemNames;
    private int asked = 0;
    /// <summary>
    /// Start-up positions of the item sequences, restored before each new round.
    /// </summary>
    private Vector3[] initialItemPositions;

    /// <summary>
    /// Raised by each grab in ItemInBagController, so the last grabbed sprite is drawn on top.
    /// </summary>
    [HideInInspector]
    public int sortingOrder = 0;

    public SoundManager sManager;
    SoundClip goodFXClip;
    public SoundClip clickFXClip;
    SoundClip goodPlaceFXClip;
    SoundClip bgClip;
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        clickFXClip = sManager.addSound(clickFxSound, "SFX");
        goodPlaceFXClip = sManager.addSound(goodPlaceFxSound, "SFX");
        //set bg
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        goodItemNames = new List<string>();
        foreach (GameObject item in goodItems)
        {
            goodItemNames.Add(item.name);
        }
        initialItemPositions = new Vector3[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            initialItemPositions[i] = items[i].transform.position;
        }

        PutQ();
    }

    public bool PutItemInRightPlace(GameObject item)
    {
        // Casts from the mouse's world point and keeps the first hit that is not the dragged item;
        // when nothing is found, the default hit has a null collider, which the check below
        // rejects.
        RaycastHit2D hit = System.Array.Find(Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.one), h => h.collider.gameObject != item);
        // A drop is accepted only on another object with exactly the same name as the dragged one.
        if (hit.collider != null &&
            hit.collider.gameObject.name == item.name &&
            hit.collider.gameObject != item)
        {
            item.transform.parent.position = hit.collider.gameObject.transform.position;
            if (AllGoodItemsOcuppied())
            {
                // Input stays off until the next round's PutQ turns it back on.
                canClick = false;
                Debug.Log("All good items placed");
                sManager.Play(goodFXClip);
                Instantiate(goodEffectPrefab, item.transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;

            }
            else
            {
                sManager.Play(goodPlaceFXClip);
            }
            return true;
        }
        return false;
    }
    private void GoodEffectDone(ParticleSystemEvent target)
    {
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }
        else
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].transform.position = initialItemPositions[i];
            }
            PutQ();
        }
    }
    /// <summary>
    /// Fails as soon as any item showing a target's name is not positioned exactly on that target;
    /// targets whose name no item shows do not block a solve.
    /// </summary>
    bool AllGoodItemsOcuppied()
    {
        bool isSolved = true;
        foreach (GameObject goodItem in goodItems)
        {
            foreach (ObjectSequence item in items)
            {
                if (goodItem.name == item.CurrentChild.name &&
                    goodItem.transform.position != item.CurrentChild.transform.parent.position)
                {
                    isSolved = false;
                    break;
                }
            }
        }
        return isSolved;
    }
    void PutQ()
    {
        asked++;
        // Each item gets a child index drawn from 1..items.Length and shifted to 0-based, so every
        // item sequence needs at least that many children.
        rndItem = new Randomizer(1, items.Length, true);

        foreach (ObjectSequence item in items)
        {
            item.setCurrentChildIndex(rndItem.getRandom(false) - 1);
        }
        canClick = true;
    }
}
