/*
 * Runs a letter game across a set of planets. The rocket shows a random letter, and each planet
 * shows a letter image and a colour. The player flies the rocket to a planet in the same row or
 * column as the current one. Landing on the planet marked good and active plays a success effect,
 * advances along goodPlanets, picks a new letter and re-rolls every planet's images. Any other
 * landing blows the rocket up and puts it back above currentPlanet. canClick stays off from
 * take-off until one of these outcomes finishes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;

//LIMBA si Litere
public class SpaceRocket : CaietMainGameScript
{
    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public AudioClip badFxSound;
    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner explosionEffectPrefab;
    public GameObject rocket;
    public ObjectSequence rocketLetter;
    public GameObject rocketBurnEffect;
    public GameObject[] planets;

    public bool canClick = false;

    public GameObject currentPlanet = null;
    public GameObject[] goodPlanets;
    
    private int currentGoodPlanetIndex = 0;

    private Randomizer rndPlanetLetter;
    private Randomizer rndPlanetColor;
    private Randomizer rndRocketLetter;

    private int currentLetterIndex = 0;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;


    /// <summary>
    /// Only the first offset's y is read, placing the rocket about 0.89 above a planet's centre
    /// when it lands or respawns.
    /// </summary>
    private Vector3[] rocketPositions = {new Vector3(0, 0.8905878f, 0), new Vector3(0.949823f, 0, 0), new Vector3(0, -1.010023f, 0), new Vector3(-0.909f, 0, 0) };


    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        // The letter and colour ranges come from the first planet's child 0 and child 1 sequences;
        // RandomizePlanetImages applies them to every planet.
        rndPlanetLetter = new Randomizer(1, planets[0].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().children.Length, true);
        rndPlanetColor = new Randomizer(1, planets[0].transform.GetChild(1).gameObject.GetComponent<ObjectSequence>().children.Length, true);
        rndRocketLetter = new Randomizer(1, rocketLetter.children.Length, true);

        foreach (var planet in planets)
        {
            planet.GetOrAddComponent<MouseEventSystem>().MouseEvent += PlanetClicked;
        }

        PutQ();
    }

    void PlanetClicked(GameObject target, MouseEventType type){
       
        if(type == MouseEventType.DOWN && canClick ){

            // Presses on the planet the rocket already sits on are ignored.
            if (target == currentPlanet) return;

            Vector3 temp = target.transform.position;
            Vector3 tempPlanet = currentPlanet.transform.position;

            // A target that differs from the current planet in both x and y is rejected, so only
            // row or column moves pass; exact float equality decides this.
            if (temp.y > tempPlanet.y || temp.y < tempPlanet.y)
            {
                if (temp.x > tempPlanet.x || temp.x < tempPlanet.x)
                {
                    return;
                }
            }
            canClick = false;

            rocketBurnEffect.SetActive(true);

            Vector3 targetPosition = temp;
            targetPosition = new Vector3(targetPosition.x, targetPosition.y + rocketPositions[0].y, targetPosition.z);
            
            // The rocket turns to face the travel direction: 0 degrees for up, 180 for down, -90
            // for right and 90 for left. The line after this block turns it upright again after 2
            // s, while the 3 s move is still running.
            if (temp.y > tempPlanet.y)
            {
              
                rocket.transform.DORotate(new Vector3(0, 0, 0), 1,0);
            }
            else if (temp.y < tempPlanet.y)
            {
				
                rocket.transform.DORotate(new Vector3(0, 0, 180), 1,0);
            }
            else if (temp.x > tempPlanet.x)
            {
                rocket.transform.DORotate(new Vector3(0, 0, -90), 1, 0);
            }
            else if (temp.x < tempPlanet.x)
            {
                rocket.transform.DORotate(new Vector3(0, 0, 90), 1,0);
            }
           
            rocket.transform.DORotate(Vector3.zero, 0.7f, 0).SetDelay(2);

            rocket.transform.DOMove(targetPosition, 3, false).SetEase(Ease.Linear).OnComplete(()=>{
                StopRocketEngine(target);
            });
        }
    }


    void StopRocketEngine(GameObject target)
    {
        PlanetController pController = target.GetComponent<PlanetController>();
        rocketBurnEffect.SetActive(false);
        // Success needs both flags, so landing on a good planet that is not yet active counts as a
        // crash.
        if (pController.goodPlanet && pController.isActive)
        {
            Debug.Log("GOOD PLANET");
            sManager.Play(goodFXClip);
            Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
            StartCoroutine(GoodEffectDone(target,1.5f));
            
          
        }
        else
        {
            Debug.Log("BAD PLANET");
            sManager.Play(badFXClip);
            // The rocket is hidden while the explosion plays; ExplosionEffectDone restores it
            // above currentPlanet, which has not changed.
            rocket.SetActive(false);

            Instantiate(explosionEffectPrefab, target.transform.position, Quaternion.identity).ParticleSystemDone += ExplosionEffectDone;
        }
    }

    IEnumerator GoodEffectDone(GameObject target, float waitTime)
    {
		yield return new WaitForSeconds (waitTime);

        currentGoodPlanetIndex++;
        // Example: with five goodPlanets, successes raise the index to 1, 2 and 3 and play
        // continues; the fourth success raises it to 4 and ends the game.
        if (currentGoodPlanetIndex >= goodPlanets.Length - 1)
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }
        else
        {
            // The planet just landed on becomes the new base and is deactivated, and
            // goodPlanets[index + 1] becomes the next target.
            currentPlanet = target;
            currentPlanet.GetComponent<PlanetController>().isActive = false;
            goodPlanets[currentGoodPlanetIndex + 1].GetComponent<PlanetController>().isActive = true;

            // The randomizer is reset once exhausted, so rocket letters can repeat in a long game.
            if (rndRocketLetter.randomRule.hasNumbersLeft() == false)
            {
                rndRocketLetter.randomRule.Reset();
            }
            currentLetterIndex = rndRocketLetter.getRandom(false) - 1;
            rocketLetter.setCurrentChildIndex(currentLetterIndex);

            Debug.Log("current good letter: " + rocketLetter.CurrentChild.name);

            RandomizePlanetImages();
           

            canClick = true;
        }
    }

    void ExplosionEffectDone(ParticleSystemEvent target)
    {
        rocket.SetActive(true);
        Vector3 temp = currentPlanet.transform.position;
        rocket.transform.position = new Vector3(temp.x, temp.y + rocketPositions[0].y, temp.z);
        rocket.transform.DORotate(Vector3.zero,0,0);

        canClick = true;
    }

    void PutQ()
    {
        currentLetterIndex = rndRocketLetter.getRandom(false) - 1;
        rocketLetter.setCurrentChildIndex(currentLetterIndex);
        Debug.Log("current good letter: " + rocketLetter.CurrentChild.name);

        RandomizePlanetImages();
        canClick = true;
    }

    void RandomizePlanetImages()
    {
        foreach (var planet in planets)
        {
            ObjectSequence planetChildren = planet.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>();
            ObjectSequence planetColor = planet.transform.GetChild(1).gameObject.GetComponent<ObjectSequence>();
            int tempIndex = 0;
            PlanetController pController = planet.GetComponent<PlanetController>();
            if (pController.goodPlanet && pController.isActive)
            {
                // Each letter owns a pair of planet images: letter k uses images 2k and 2k+1.
                // Example: letter 3 gives the target planet image 6 or 7, since Range's integer
                // maximum is exclusive.
                tempIndex = UnityEngine.Random.Range(currentLetterIndex*2, (currentLetterIndex*2)+2);
            }
            else
            {
                // Other planets keep redrawing until they get an image outside the current
                // letter's pair, so none of them shows the rocket's letter.
                do
                {
                    if (rndPlanetLetter.randomRule.hasNumbersLeft() == false)
                    {
                        rndPlanetLetter.randomRule.Reset();
                    }
                    tempIndex = rndPlanetLetter.getRandom(false) - 1;
                } while (tempIndex == currentLetterIndex * 2 || tempIndex == (currentLetterIndex * 2) + 1);
            }
           

          

            planetChildren.setCurrentChildIndex(tempIndex);
                // Colours are drawn independently of letters, and the colour randomizer is reset
                // when it runs out.
                if (rndPlanetColor.randomRule.hasNumbersLeft() == false)
                {
                    rndPlanetColor.randomRule.Reset();
                }

            planetColor.setCurrentChildIndex(rndPlanetColor.getRandom(false) - 1);
        }
    }
  


   
}
