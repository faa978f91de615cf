/*
 * Runs a basket-matching round. The target baskets are filled at random, and one basket is spawned
 * per spawn point on a row that slides to x = -15.5. The player clicks a figure and then a basket
 * to place that figure in a slot. Start registers the sounds and figure click handlers, then PutQ
 * builds each round. BasketClicked fills a slot and calls CheckForGoodBasket, which judges the
 * basket once every slot is shown. A correct basket plays a cheer and a particle effect whose end
 * feeds GoodEffectDone; a wrong one blinks a cross and empties the basket.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildEasterBags : CaietMainGameScript
{
    /// <summary>
    /// Number of rounds; once three good baskets are done and asked has reached this value,
    /// GoodEffectDone ends the game.
    /// </summary>
    public int toAsk = 3;
    public AudioClip bgSound;
    public AudioClip badFxSound;
    public AudioClip[] putInBasketFxSounds;
    public ParticleSystemCleaner goodEffectPrefab;
    /// <summary>
    /// Target baskets; element 0 of each is the main bag, and its parent's name is copied onto the
    /// spawned basket that must match it.
    /// </summary>
    public MultiDimensionalGameObjectArray[] goodBaskets;
    public MultiDimensionalGameObjectArray[] figures;
    public GameObject basketPrefab;
    public Transform[] spawnPoints;
    public Transform emptyBaskets;
    public GameObject correctPrefab;
    public GameObject incorrectPrefab;
    /// <summary>
    /// Set by PutQ once a round's baskets are in place; both click handlers ignore input while it
    /// is false.
    /// </summary>
    public bool canClick = false;

    private Randomizer rndItem;
    private Randomizer rndCheerSound;

    private List<GameObject> baskets;

    /// <summary>
    /// The figure currently selected, kept between clicks until it is placed or deselected.
    /// </summary>
    private GameObject figureClicked;

    /// <summary>
    /// Correct baskets finished in this round, counted only when their particle effect ends; PutQ
    /// resets it to zero.
    /// </summary>
    private int nrOfGoodBasketsBuilt;

    private SoundManager sManager;
    private SoundClip badFXClip;
    private SoundClip[] putInBasketFXClips;
    private SoundClip bgClip;

    /// <summary>
    /// Rounds started so far; PutQ increments it before building each round.
    /// </summary>
    private int asked;
    /// <summary>
    /// Row position saved in Start so each new round can put the sliding row back before building.
    /// </summary>
    private Vector3 emptyBasketsStartingPosition;
    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        badFXClip = sManager.addSound(badFxSound, "SFX");
        putInBasketFXClips = new SoundClip[putInBasketFxSounds.Length];
        for (int i = 0; i < putInBasketFXClips.Length; i++)
        {
            putInBasketFXClips[i] = sManager.addSound(putInBasketFxSounds[i], "VOICE");
        }
        // Cheer sounds are drawn as 1-based numbers, hence the minus one when indexing
        // putInBasketFXClips.
        rndCheerSound = new Randomizer(1, putInBasketFXClips.Length, true);
        //set bg
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        for (int i = 0; i < figures.Length; i++)
        {
            for (int j = 0; j < figures[i].elements.Length; j++)
            {
                // Every figure in every group routes its mouse events to FigureClicked.
                figures[i].elements[j].GetOrAddComponent<MouseEventSystem>().MouseEvent += FigureClicked;
            }
        }
        emptyBasketsStartingPosition = emptyBaskets.position;
        PutQ();
    }

    private void FigureClicked(GameObject target, MouseEventType type)
    {
        // Selection toggle: a first click selects and highlights a figure, a click on another
        // figure moves the highlight to it, and a second click on the same figure clears it.
        if (type == MouseEventType.DOWN && canClick)
        {
            if (figureClicked == null)
            {
                figureClicked = target;
                Highlight(target, true);
            }
            else if (figureClicked != target)
            {
                Highlight(figureClicked, false);
                figureClicked = null;
                figureClicked = target;
                Highlight(target, true);
            }
            else if (figureClicked == target)
            {
                figureClicked = null;
                Highlight(target, false);
            }
        }
    }

    private void BasketClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            // A basket click only places something when a figure is selected.
            if (figureClicked == null) return;

            // Figure names are split on underscores: the first part names the slot type and the
            // second is the child index to show. For example, Egg_2 fills an empty slot whose name
            // is contained in Egg, and shows its child 2. A name without a numeric second part
            // makes int.Parse throw.
            string[] figureName = figureClicked.name.Split('_');
            string imageName = figureName[0];
            int figureIndex = int.Parse(figureName[1]);

            //search 
            foreach (Transform child in target.transform)
            {
                if (imageName.Contains(child.name))
                {
                    // Only an inactive matching slot is filled; if every matching slot is already
                    // shown, the click does nothing and the selection stays.
                    if (child.gameObject.activeSelf == false)
                    {
                        child.gameObject.SetActive(true);
                        ObjectSequence os = (child.gameObject.GetComponent<ObjectSequence>());
                        os.setCurrentChildIndex(figureIndex);

                        Highlight(figureClicked, false);
                        figureClicked = null;

                        //verify if the bag has the right assembly
                        CheckForGoodBasket(target);
                        // Stops after the first slot is filled, so one click places exactly one
                        // figure.
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// A figure with no children carries the burning effect itself; a figure with children has it
    /// toggled on each direct child instead, so each of those children needs the component.
    /// </summary>
    private void Highlight(GameObject target, bool highlight)
    {
        if (target.transform.childCount == 0)
        {
            target.GetComponent<_2dxFX_BurningFX>().enabled = highlight;
        }
        else
        {
            foreach (Transform child in target.transform)
            {
                child.gameObject.GetComponent<_2dxFX_BurningFX>().enabled = highlight;
            }
        }
    }

    private void CheckForGoodBasket(GameObject target)
    {
        // A basket is only judged once every child, the main bag included, is active.
        bool isBasketFull = true;

        foreach (Transform child in target.transform)
        {
            if (child.gameObject.activeSelf == false)
            {
                isBasketFull = false;
                break;
            }
        }

        if (isBasketFull == false)
        {
            // An incomplete basket returns early; the cheer randomizer is refilled here when it
            // has run out.
            if (!rndCheerSound.randomRule.hasNumbersLeft())
            {
                rndCheerSound.randomRule.Reset();
            }

            return;
        }
        // The basket is matched to a target by name, because PutQ copies the target's parent name
        // onto the basket it spawns for it; when no name matches, index 0 is used.
        int rightBasketIndex = 0;
        for (int i = 0; i < goodBaskets.Length; i++)
        {
            if (goodBaskets[i].elements[0].transform.parent.name == target.name)
            {
                rightBasketIndex = i;
                break;
            }
        }

        bool basketsAreTheSame = true;
        // Slot i of the clicked basket is compared with element i of the target, so the basket
        // prefab's child order must follow the target's element order, and every shown child index
        // must be equal.
        for (int i = 0; i < goodBaskets[rightBasketIndex].elements.Length; i++)
        {
            ObjectSequence correctOS = goodBaskets[rightBasketIndex].elements[i].GetComponent<ObjectSequence>();
            ObjectSequence testingBasketOS = target.transform.GetChild(i).gameObject.GetComponent<ObjectSequence>();

            if (correctOS.CurrentChildIndex != testingBasketOS.CurrentChildIndex)
            {
                basketsAreTheSame = false;
                break;
            }
        }
        if (basketsAreTheSame)
        {
            Debug.Log("GOOD BASKET BUILT");
            
            if (!rndCheerSound.randomRule.hasNumbersLeft())
            {
                rndCheerSound.randomRule.Reset();
            }
            // getRandom yields 1-based values, so one is subtracted to index the clips.
            sManager.Play(putInBasketFXClips[rndCheerSound.getRandom(false) - 1]);

            GameObject correctSignObject = Instantiate(correctPrefab, Vector3.zero, Quaternion.identity);
            correctSignObject.transform.parent = target.transform;
            // The sign is parented to the basket at a fixed local offset, so it travels with the
            // sliding row.
            correctSignObject.transform.localPosition = new Vector3(-1.42f, -2.11f, 0);

            ParticleSystemCleaner goodEffectObject = Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);

            // The round only advances when this effect reports that it is done.
            goodEffectObject.ParticleSystemDone += GoodEffectDone;
        }
        else
        {
            Debug.Log("BAD BASKET BUILT");

            GameObject incorrectSignObject = Instantiate(incorrectPrefab, Vector3.zero, Quaternion.identity);
            incorrectSignObject.transform.parent = target.transform;
            incorrectSignObject.transform.localPosition = new Vector3(-1.42f, -2.11f, 0);

            sManager.Play(badFXClip);
            StartCoroutine(BlinkWrongSign(incorrectSignObject));
        }

    }

    /// <summary>
    /// Toggles the cross five times at 0.3 second steps (1.5 seconds in all), then removes it and
    /// empties its basket. Destroy takes effect at frame end, so the sign's parent can still be
    /// read on the next line.
    /// </summary>
    IEnumerator BlinkWrongSign(GameObject incorrectSign)
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.3f);
            incorrectSign.SetActive(!incorrectSign.activeSelf);
        }
        Destroy(incorrectSign);
        ResetBasket(incorrectSign.transform.parent.gameObject);
    }

    /// <summary>
    /// Starts at child 1, so the main bag at child 0 stays visible while every slot is hidden
    /// again.
    /// </summary>
    private void ResetBasket(GameObject basket)
    {
        for (int i = 1; i < basket.transform.childCount; i++)
        {
            basket.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
    private void GoodEffectDone(ParticleSystemEvent target)
    {
        nrOfGoodBasketsBuilt++;

        // Three correct baskets finish a round.
        if (nrOfGoodBasketsBuilt >= 3)
        {
            Debug.Log("All good baskets built");

            if (asked >= toAsk)
            {
                Debug.Log("END GAME GOOD");
                die(1);
            }
            else
            {
                // Stops the slide tween first, so its EndGame callback does not run for the old
                // row. It then restores the row, destroys its baskets and builds the next round.
                emptyBaskets.DOKill();
                emptyBaskets.position = emptyBasketsStartingPosition;

                foreach (GameObject basket in baskets)
                {
                    Destroy(basket);
                }

                baskets.Clear();

                PutQ();
            }
        }
    }

    /// <summary>
    /// Builds a round in three steps: it randomizes the target baskets, records which main bags
    /// they use, and spawns one basket per spawn point. All but one spawned basket mirror a
    /// target's main bag; one holds a bag that no target uses.
    /// </summary>
    private void PutQ()
    {
        baskets = new List<GameObject>();
        nrOfGoodBasketsBuilt = 0;
        asked++;

        // The main bag of each target is drawn through one shared 1..4 randomizer and shifted to
        // 0..3, while the other slots take any child index.
        Randomizer rnd1_4 = new Randomizer(1, 4, true);
        for (int i = 0; i < goodBaskets.Length; i++)
        {
            for (int j = 0; j < goodBaskets[i].elements.Length; j++)
            {
                ObjectSequence os = goodBaskets[i].elements[j].GetComponent<ObjectSequence>();
                //tinei un rand doar pentru primul copil
                if (j != 0)
                    os.setCurrentChildIndex(Random.Range(0, os.children.Length));
                else
                    os.setCurrentChildIndex(rnd1_4.getRandom(false) - 1);
            }
        }

        //determin ce basket "bun" l-am facut random
        List<int> chosenBasketIndexes = new List<int>();
        for (int i = 0; i < goodBaskets.Length; i++)
        {
            // Collects the distinct main-bag indexes now shown on the targets.
            int basketIndex = (int)goodBaskets[i].elements[0].GetComponent<ObjectSequence>().CurrentChildIndex;
            if (!chosenBasketIndexes.Contains(basketIndex))
            {
                chosenBasketIndexes.Add(basketIndex);
            }
        }

        //avem chosenBasketIndexes care contine 3 dimesiuni
        //acum am 4 cai care mai pot fi
        //rindul 1 poate fi cu oricare din cele 4
        //si generez cu restul basket-uri aiurea
        List<int> availableIndexes = new List<int> { 0, 1, 2 };
        // Picks which spawn point, 0 to 3, gets the basket whose main bag matches no target.
        int correctIndex = Random.Range(0, 4);

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            GameObject basketObject = Instantiate(basketPrefab, spawnPoints[i].position, Quaternion.identity);
            basketObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += BasketClicked;
            basketObject.transform.parent = emptyBaskets;

            baskets.Add(basketObject);

            ObjectSequence mainBagOS = basketObject.transform.GetChild(0).GetComponent<ObjectSequence>();
            for (int j = 1; j < basketObject.transform.childCount; j++)
            {
                basketObject.transform.GetChild(j).gameObject.SetActive(false);
            }

            if (i == correctIndex)
            {
                // Redraws until the main bag differs from every target's. For example, with
                // targets on bags 2, 0 and 3 and four bags in the prefab, this basket ends on bag
                // 1.
                Randomizer rndBasketCombe = new Randomizer(1, mainBagOS.children.Length, true);
                int newBasketIndex = 0;
                do
                {
                    newBasketIndex = rndBasketCombe.getRandom(false) - 1;
                }
                while (chosenBasketIndexes.Contains(newBasketIndex));
                mainBagOS.setCurrentChildIndex(newBasketIndex);
            }
            else
            {
                int randomGoodBasket = 0;
                // Each remaining basket takes a different unused target index and copies that
                // target's main bag and name, which CheckForGoodBasket uses to find the target
                // again.
                if (availableIndexes.Count > 1)
                {
                    randomGoodBasket = availableIndexes[Random.Range(0, availableIndexes.Count)];
                }
                else
                {
                    randomGoodBasket = availableIndexes[0];
                }
                mainBagOS.setCurrentChildIndex((int)goodBaskets[randomGoodBasket].elements[0].GetComponent<ObjectSequence>().CurrentChildIndex);
                basketObject.name = goodBaskets[randomGoodBasket].elements[0].transform.parent.name;
                availableIndexes.Remove(randomGoodBasket);
            }
        }

        // The row slides to x = -15.5 over 60 seconds; when it arrives, EndGame checks whether the
        // round was finished.
        emptyBaskets.DOMoveX(-15.5f, 60).SetEase(Ease.Linear).OnComplete(EndGame);
        canClick = true;
    }

    private void EndGame()
    {
        // Running out of time with fewer than three correct baskets also ends the game through
        // die(1).
        if (nrOfGoodBasketsBuilt < 3)
        {
            Debug.Log("END GAME BAD");
            die(1);
        }
    }
}
