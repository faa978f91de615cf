/*
 * Runs a quiz in which the player must click, in the button row of the season whose picture is
 * shown, the button matching the shown geometric form. PutQ draws a form and a season, shows a
 * random picture of that season and moves the cloud in, after which CanClick enables input.
 * DoCheck judges clicks: a right answer plays an effect whose end moves the cloud out and calls
 * PutQ again, until toAsk questions end the game. Wrong clicks show the face's second child and
 * are remembered so they cannot count again, and a wrong season also spawns that season's props.
 */
using UnityEngine;
using EduUtils.Sound;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.GameUtil;
using System;
using EduUtils.Events;
using System.Collections.Generic;

public class TheFourSeasons : CaietMainGameScript
{

    // Sounds
    public AudioClip bgSound, goodFxSound, badFxSound;
    
    //Seasons effects GameObjects
    public GameObject cloud, face;
    /// <summary>
    /// X where each question's cloud starts before moving in to x = 0.
    /// </summary>
    public float cloudInitialXCoord = -13.91f;

    //GeometricForms-parent
    public GameObject geometricForm;
    /// <summary>
    /// Ordered by season index 0 to 3; each name's part before the first underscore must equal the
    /// parent name of that season's buttons.
    /// </summary>
    public GameObject[] seasonPictures;

    // Buttons
    public GameObject[] winterCheckButtons;
    /// <summary>
    /// Within each season array, a button's index must equal the geometric form child index it
    /// stands for.
    /// </summary>
    public GameObject[] springCheckButtons;
    public GameObject[] summerCheckButtons;
    public GameObject[] autumnCheckButtons;

    // Props
    public GameObject lightningPrefab;
    public GameObject raindropPrefab;
    public GameObject snowflakePrefab;

    // Effects
    public ParticleSystemCleaner goodEffectPrefab;

    public bool canClick = false;

    /// <summary>
    /// PutQ increments asked at the start of each question, so with 16 the 16th correct answer ends
    /// the game.
    /// </summary>
    public int toAsk = 16;

    Randomizer rndGeometricForm, rndSeason, rndSeasonPictures;
    int currentSeasonIndex, currentGeometricFormIndex;
    int asked;

    /// <summary>
    /// Buttons clicked wrongly in the current question; DoCheck ignores them until PutQ clears the
    /// list.
    /// </summary>
    List<GameObject> clickedForms;

    SoundManager sManager;
    SoundClip goodFXClip, badFXClip, bgClip;

    // Use this for initialization
    void Start() {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        // Form draws range over all geometricForm children and season draws over 1 to 4; both are
        // shifted to 0-based indices when used.
        rndGeometricForm = new Randomizer(1, geometricForm.GetComponent<ObjectSequence>().children.Length, true);
        rndSeason = new Randomizer(1, 4, true);

        foreach (GameObject obj in winterCheckButtons)
        {
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoCheck;
        }

        foreach (GameObject obj in springCheckButtons)
        {
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoCheck;
        }

        foreach (GameObject obj in summerCheckButtons)
        {
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoCheck;
        }

        foreach (GameObject obj in autumnCheckButtons)
        {
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoCheck;
        }

        PutQ();
    }

    /// <summary>
    /// Checks the button's season first, by its parent name, and then its position within that
    /// season's array.
    /// </summary>
    void DoCheck(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && canClick && clickedForms.Contains(target) == false)
        {
            string parentName = target.transform.parent.name;
            Debug.Log("targetParentName: " + parentName);

            string currentSeasonName = seasonPictures[currentSeasonIndex].name.Split('_')[0];
            Debug.Log("currentSeasonName: " + currentSeasonName);

            if (parentName == currentSeasonName)
            {
                // Compared against the drawn form index, e.g. form index 2 is right only for the
                // third button of the current season's array.
                int targetIndex = 0;

                switch (parentName)
                {
                    case "Spring":
                        targetIndex = Array.IndexOf(springCheckButtons, target);
                        break;

                    case "Summer":
                        targetIndex = Array.IndexOf(summerCheckButtons, target);
                        break;

                    case "Autumn":
                        targetIndex = Array.IndexOf(autumnCheckButtons, target);
                        break;

                    case "Winter":
                        targetIndex = Array.IndexOf(winterCheckButtons, target);
                        break;
                }

                Debug.Log("currentGeometricFormIndex: " + currentGeometricFormIndex);
                Debug.Log("targetIndex: " + targetIndex);

                if (currentGeometricFormIndex == targetIndex)
                {
                    Debug.Log("GOOD CLICK");
                    sManager.Play(goodFXClip);

                    // canClick stays false until the next question's cloud move completes.
                    canClick = false;
                    face.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
                    face.SetActive(true);

                    if (asked < toAsk)
                    {
                        Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
                    }
                    else
                    {
                        Debug.Log("END GAME GOOD");
                        die(1);
                    }

                }
                else
                {
                    face.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
                    face.SetActive(true);
                    Debug.Log("BAD FORM CLICK");
                    sManager.Play(badFXClip);
                    // Remembering the button keeps further clicks on it from replaying the bad
                    // feedback.
                    clickedForms.Add(target);
                }
            }
            else
            {
                face.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
                face.SetActive(true);
                GenerateSeasonEffects();
                Debug.Log("BAD SEASON CLICK");
                sManager.Play(badFXClip);
                clickedForms.Add(target);
            }
        }
    }

    void GenerateSeasonEffects()
    {
        // Schedules ten prop spawns 0.1 seconds apart, at 0 to 0.9 seconds.
        for (int i = 0; i < 10; i++)
        {
            Invoke("GenerateSeasonPrefab", i * 0.1f);
        }
    }

    void GenerateSeasonPrefab()
    {
        // Reads currentSeasonIndex when each Invoke fires and spawns at random x from -4 to 4, y
        // -1.2: raindrops for 0 and 2, raindrop or lightning at even odds for 1, snowflake for 3.
        switch (currentSeasonIndex)
        {
            case 0:
                Instantiate(raindropPrefab, new Vector3(UnityEngine.Random.Range(-4f, 4f), -1.2f, 0), Quaternion.identity);
                break;

            case 1:
                if (UnityEngine.Random.value <= 0.5f)
                {
                    Instantiate(raindropPrefab, new Vector3(UnityEngine.Random.Range(-4f, 4f), -1.2f, 0), Quaternion.identity);
                }
                else
                {
                    Instantiate(lightningPrefab, new Vector3(UnityEngine.Random.Range(-4f, 4f), -1.2f, 0), Quaternion.identity);
                }
                break;

            case 2:
                Instantiate(raindropPrefab, new Vector3(UnityEngine.Random.Range(-4f, 4f), -1.2f, 0), Quaternion.identity);
                break;

            case 3:
                Instantiate(snowflakePrefab, new Vector3(UnityEngine.Random.Range(-4f, 4f), -1.2f, 0), Quaternion.identity);
                break;
        }
    }

    void GoodEffectDone(ParticleSystemEvent target)
    {
        // Moves the cloud to x = 14 over one second, then asks the next question.
        cloud.transform.DOMoveX(14, 1).SetEase(Ease.Linear).OnComplete(PutQ);
    }

    /// <summary>
    /// Resets per-question state, then draws the next form and season; each randomizer is reset
    /// once it has no numbers left, so draws continue past a full cycle.
    /// </summary>
    void PutQ()
    {
        ++asked;

        clickedForms = new List<GameObject>();
        // Snaps the cloud back to its start X so it can move in again.
        cloud.transform.position = new Vector3(cloudInitialXCoord, cloud.transform.position.y, cloud.transform.position.z);

        if (!rndGeometricForm.randomRule.hasNumbersLeft())
        {
            rndGeometricForm.randomRule.Reset();
        }
        currentGeometricFormIndex = rndGeometricForm.getRandom() - 1;
        geometricForm.GetComponent<ObjectSequence>().setCurrentChildIndex(currentGeometricFormIndex);

        if (!rndSeason.randomRule.hasNumbersLeft())
        {
            rndSeason.randomRule.Reset();
        }
        currentSeasonIndex = rndSeason.getRandom() - 1;

        Debug.Log("currentSeasonIndex: " + currentSeasonIndex);

        face.SetActive(false);
        foreach (GameObject season in seasonPictures)
        {
            season.SetActive(false);
        }
        seasonPictures[currentSeasonIndex].SetActive(true);
        ObjectSequence seasonSequence = seasonPictures[currentSeasonIndex].GetComponent<ObjectSequence>();
        // A fresh randomizer each question, from which only one draw is taken.
        rndSeasonPictures = new Randomizer(1, seasonSequence.children.Length, true);
        seasonSequence.setCurrentChildIndex(rndSeasonPictures.getRandom() - 1);

        // Input stays off until the cloud reaches x = 0, when CanClick runs.
        cloud.transform.DOMoveX(0, 1).SetEase(Ease.Linear).OnComplete(CanClick);
    }

    void CanClick()
    {
        canClick = true;
    }

}
