/*
 * Runs a merge puzzle on a grid of slots holding images of four levels, named with One to Four;
 * the player clicks one image and then another slot. Dropping onto an empty slot moves the image
 * and spawns two new ones, while dropping onto an image of the same name merges both into the next
 * level. Merging onto a Four image moves the monkey down one unit and ends the round. figures and
 * imageTypes track the live images and the variants used per level, and PutQ resets both each
 * round.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchSilabes : CaietMainGameScript
{
    public int toAsk = 4;
    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public AudioClip monkeyFxSound;
    public AudioClip clickFxSound;
    public AudioClip uniteFxSound;
    public ParticleSystemCleaner goodEffectPrefab;
    public MultiDimensionalGameObjectArray[] grid;
    public GameObject[] imagePrefabs;
    public GameObject monkey;
    public bool canClick = false;

    /// <summary>
    /// One variant randomizer per level, each drawing 1..4.
    /// </summary>
    private Randomizer[] rndImages;

    private int asked;
    private GameObject firstImage;

    private List<GameObject> figures;
    /// <summary>
    /// Per level (index 0..3), the variant indexes currently shown, used to avoid repeating a
    /// variant while fewer than four are in use.
    /// </summary>
    private List<int>[] imageTypes;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip monkeyFXClip;
    private SoundClip clickFXClip;
    private SoundClip uniteFXClip;
    private SoundClip bgClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        monkeyFXClip = sManager.addSound(monkeyFxSound, "SFX");
        clickFXClip = sManager.addSound(clickFxSound, "SFX");
        uniteFXClip = sManager.addSound(uniteFxSound, "SFX");
        //set bg
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].elements.Length; j++)
            {
                grid[i].elements[j].GetOrAddComponent<MouseEventSystem>().MouseEvent += ImageClick;
            }
        }

        rndImages = new Randomizer[4];
        for (int i = 0; i < rndImages.Length; i++)
        {
            rndImages[i] = new Randomizer(1, 4, true);
        }
        PutQ();
    }

    private void ImageClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            sManager.Play(clickFXClip);

            // A first click only selects when the slot holds an image; clicking an empty slot with
            // nothing selected does nothing.
            if (firstImage == null)
            {
                if (target.transform.childCount > 0)
                {
                    Debug.Log("first image attached");
                    GameObject targetAttached = target.transform.GetChild(0).gameObject;
                    // Shrinks the selected image to 0.8 as the selection mark.
                    targetAttached.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.1f).SetEase(Ease.Linear);
                    firstImage = targetAttached;
                }
            }
            else
            {
                // Any second click restores the selected image's size, and the selection is
                // cleared at the end whatever the outcome.
                firstImage.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.Linear);
                if (target.transform.childCount > 0)
                {
                    GameObject targetAttached = target.transform.GetChild(0).gameObject;
                    if (firstImage == targetAttached) //el e de la inceput, deci deselect
                    {
                        Debug.Log("deselect");
                        firstImage = null;
                    }
                    else
                    {
                        // Images with different names are not merged; the click just drops the
                        // selection.
                        if (firstImage.name == targetAttached.name)
                        {
                            firstImage.transform.parent = target.transform;

                            SpriteRenderer thisSprite = firstImage.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
                            SpriteRenderer dropThisSprite = firstImage.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>();
                                // Both sprites move to the foreground9 layer so the moving image
                                // draws over the one it lands on.
                                thisSprite.sortingLayerName = "foreground9";
                                dropThisSprite.sortingLayerName = "foreground9";
                            firstImage.transform.DOMove(targetAttached.transform.position, 0.3f).SetEase(Ease.Linear);

                            // Merging onto a Four image ends the round instead of creating a
                            // higher level.
                            if (targetAttached.name.Contains("Four"))
                            {
                                Debug.Log("turn end, move monkey down");
                                canClick = false;
                                // Waits 0.31 s so the 0.3 s move finishes before the target is
                                // destroyed.
                                StartCoroutine(MoveMonkeyDown(targetAttached, 0.31f));
                            }
                            else
                            {
                                Debug.Log("change the 2 images");
                                StartCoroutine(GenerateNewImage(firstImage, targetAttached, 0.31f));
                            }
                        }
                    }
                }
                else
                {
                    Debug.Log("move to empty space and generate 2 other figures");
                    firstImage.transform.parent = target.transform;
                    firstImage.transform.DOMove(target.transform.position, 0.3f).SetEase(Ease.Linear);
                    // Each move into an empty slot adds two images of a random level 0..2, since
                    // Random.Range excludes the upper bound.
                    InstantiateNewImage(Random.Range(0, 3));
                    InstantiateNewImage(Random.Range(0, 3));
                }
                firstImage = null;
            }
        }
    }

    IEnumerator MoveMonkeyDown(GameObject targetGameObject, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(targetGameObject);
        sManager.Play(monkeyFXClip);
        // The monkey drops one unit over one second, and its completion decides whether the game
        // ends or another round starts.
        monkey.transform.DOMoveY(monkey.transform.position.y - 1, 1).SetEase(Ease.Linear).OnComplete(MonkeyMoveDone);
    }

    private void MonkeyMoveDone()
    {
        if (asked >= toAsk)
        {
            sManager.Play(goodFXClip);
            Instantiate(goodEffectPrefab, monkey.transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
        }
        else
        {
            // Entries already destroyed, such as a merged Four target, compare equal to null in
            // Unity and are skipped.
            foreach (GameObject item in figures)
            {
                if (item != null)
                {
                    Destroy(item);
                }
            }
            figures.Clear();

            // PutQ runs after half a second, called by name through Invoke.
            Invoke("PutQ", 0.5f);
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        die(1);
    }
    IEnumerator GenerateNewImage(GameObject firstGameObject, GameObject secondGameObject, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        int imageIndex = 0;
        // One gives 1, Two gives 2 and Three gives 3. The value is both the prefab index of the
        // next level and, minus one, the level list the two merged images leave. For example, two
        // One images spawn imagePrefabs[1] in the shared slot and drop their variants from
        // imageTypes[0].
        if (firstGameObject.name.Contains("One"))
        {
            imageIndex = 1;
        }
        else if (firstGameObject.name.Contains("Two"))
        {
            imageIndex = 2;
        }
        else if (firstGameObject.name.Contains("Three"))
        {
            imageIndex = 3;
        }

        sManager.Play(uniteFXClip);
        InstantiateNewImage(imageIndex, firstGameObject.transform.parent);

        figures.Remove(firstGameObject);
        imageTypes[imageIndex - 1].Remove((int)firstGameObject.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChildIndex);
        figures.Remove(secondGameObject);
        imageTypes[imageIndex - 1].Remove((int)secondGameObject.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChildIndex);

        // DestroyImmediate removes them now, so getImageCount below no longer counts them.
        DestroyImmediate(firstGameObject);
        DestroyImmediate(secondGameObject);

        List<int> images = getImageCount();
        // With several images and no two of the same level, a copy of an existing level is added
        // so a pair can be made; otherwise the new image gets a random level 0..2.
        if (images.Count > 1)
        {
            if (!isOneRepeating(images))
            {
                InstantiateNewImage(images[Random.Range(0, images.Count)] - 1);
                Debug.Log("Adding new image from existing ones!");
            }
            else
            {
                Debug.Log("Added new random image");
                InstantiateNewImage(Random.Range(0, 3));
            }
        }
        else
        {
            Debug.Log("Added new random image");
            InstantiateNewImage(Random.Range(0, 3));
        }
    }

    /// <summary>
    /// True when any value appears at two different positions; for example, levels 1, 2, 1 give
    /// true and levels 1, 2, 3 give false.
    /// </summary>
    private bool isOneRepeating(List<int> elements)
    {
        foreach (int item in elements)
        {
            if (elements.IndexOf(item) != elements.LastIndexOf(item))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns one level per occupied slot: 1 to 3 when the attached image's name contains One, Two
    /// or Three, and 4 otherwise.
    /// </summary>
    private List<int> getImageCount()
    {
        List<int> images = new List<int>();
        foreach (MultiDimensionalGameObjectArray arr in grid)
        {
            foreach (GameObject target in arr)
            {
                if (target.transform.childCount > 0)
                {
                    GameObject targetAttached = target.transform.GetChild(0).gameObject;

                    int imageType = 4;
                    if (targetAttached.name.Contains("One"))
                    {
                        imageType = 1;
                    }
                    else if (targetAttached.name.Contains("Two"))
                    {
                        imageType = 2;
                    }
                    else if (targetAttached.name.Contains("Three"))
                    {
                        imageType = 3;
                    }
                    images.Add(imageType);
                }
            }
        }
        return images;
    }
    /// <summary>
    /// Creates an image from imagePrefabs[index], either in gridPosition or, when that is null, in
    /// a random empty slot; with a null gridPosition and every slot filled, it returns without
    /// creating anything.
    /// </summary>
    private void InstantiateNewImage(int index, Transform gridPosition = null)
    {
        if (gridPosition == null && getImageCount().Count == grid.Length * grid[0].elements.Length)
        {
            return;
        }
        // Columns are drawn from 1..5 and rows from 1..3, shifted to 0-based, so the grid needs at
        // least 3 rows of 5 elements; each randomizer is refilled when empty so the search can go
        // on.
        Randomizer randomX = new Randomizer(1, 5, true);
        Randomizer randomY = new Randomizer(1, 3, true);
        int randX = 0;
        int randY = 0;
        do
        {
            if (!randomX.randomRule.hasNumbersLeft())
            {
                randomX.randomRule.Reset();
            }
            randX = randomX.getRandom(false) - 1;

            if (!randomY.randomRule.hasNumbersLeft())
            {
                randomY.randomRule.Reset();
            }

            randY = randomY.getRandom(false) - 1;
        } while (gridPosition == null && grid[randY].elements[randX].transform.childCount > 0);

        Transform futureParrent = grid[randY].elements[randX].transform;
        if (gridPosition != null)
        {
            futureParrent = gridPosition;
        }

        GameObject image = Instantiate(imagePrefabs[index], futureParrent.position, Quaternion.identity);
        figures.Add(image);
        image.transform.parent = futureParrent;

        int figureIndex = 0;
        // While fewer than four variants of this level are shown, the draw repeats until the
        // variant is not already used; once four or more exist, any variant may repeat.
        if (imageTypes[index].Count >= 4)
        {
            if (!rndImages[index].randomRule.hasNumbersLeft())
            {
                rndImages[index].randomRule.Reset();
            }
            figureIndex = rndImages[index].getRandom(false) - 1;
        }
        else
        {
            do
            {
                if (!rndImages[index].randomRule.hasNumbersLeft())
                {
                    rndImages[index].randomRule.Reset();
                }
                figureIndex = rndImages[index].getRandom(false) - 1;
            } while (imageTypes[index].Contains(figureIndex));
        }

        image.transform.GetChild(0).GetComponent<ObjectSequence>().setCurrentChildIndex(figureIndex);
        // Records the variant so later images of this level avoid it and merges can remove it.
        imageTypes[index].Add(figureIndex);
    }
    /// <summary>
    /// Starts a round with empty tracking lists and no selection, then places two level-1 images
    /// and one level-2 image (prefab indexes 0, 0 and 1) in random empty slots.
    /// </summary>
    private void PutQ()
    {
        asked++;
        figures = new List<GameObject>();
        imageTypes = new List<int>[4];
        for (int i = 0; i < imageTypes.Length; i++)
        {
            imageTypes[i] = new List<int>();
        }
        firstImage = null;

        for (int i = 0; i < 3; i++)
        {
            int index = 0;
            if (i == 2)
            {
                index = 1;
            }
            InstantiateNewImage(index);
        }

        canClick = true;
    }
}
