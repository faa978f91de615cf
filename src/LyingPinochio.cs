/*
 * Runs a true-or-false quiz. PutQ shows a random image from images, and the player answers with
 * goodButton or badButton. Images with an index above 6 belong to goodButton, and indices 0 to 6
 * belong to badButton. A right answer plays a particle effect; when it finishes, the next image is
 * shown, or the game ends once the randomizer has no numbers left. A wrong answer plays a Woody
 * animation and moves the nose right, ending the game once it passes x = 0.8.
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

public class LyingPinochio : CaietMainGameScript {

    public AudioClip bgSound;
    public AudioClip goodFxSound;
	public AudioClip badFxSound;

    public GameObject badButton;
    public GameObject goodButton;

    public GameObject woody;
    public GameObject woodyAnim;
    public GameObject woodyEffect;
    public Transform pinochioNose;

	public ObjectSequence images;
	public ParticleSystemCleaner goodEffectPrefab;

    public float noseIncreaseAmount = 1.2f;

    public bool canClick = false;

    private Randomizer rndimages;
  
  
    private int currentImageIndex;

    private bool badClicked = false;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;
	
	// Use this for initialization
	void Start ()
	{
        
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");
        
        // The background music plays on the BACKGROUND layer, lowered to 0.126 volume and looping,
        // while the effects share the SFX layer.
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        goodButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += GoodButtonClicked;
        badButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += BadButtonClicked;

		// Draws from 1 to the image count; GoodEffectDone ends the game once hasNumbersLeft
		// reports none remain.
		rndimages = new Randomizer (1, images.children.Length, true);
		PutQ ();
		
	}

	void GoodButtonClicked(GameObject target, MouseEventType type){

		if (type == MouseEventType.DOWN && canClick) {

            // Example: image index 7 makes this the right button, while index 6 makes a press here
            // a wrong answer.
            if (currentImageIndex > 6)
            {
                DoGoodMove(target.transform.position);
            }
            else
            {
                // Only the first wrong answer per image is penalised; later wrong presses do
                // nothing until PutQ clears badClicked.
                if (!badClicked)
                {
                    DoBadMove();
                }
            }
		}
	}
    void BadButtonClicked(GameObject target, MouseEventType type)
    {

        if (type == MouseEventType.DOWN && canClick)
        {

            if (currentImageIndex <= 6)
            {
                
                DoGoodMove(target.transform.position);
            }
            else
            {
                if (!badClicked)
                {
                    DoBadMove();
                }
            }
        }
    }

    void DoGoodMove(Vector3 targetPosition)
    {
        // Input stays off until GoodEffectDone shows the next image, so one image cannot be scored
        // twice.
        canClick = false;
        Debug.Log("GOOD CLICK");

        sManager.Play(goodFXClip);
        Instantiate(goodEffectPrefab,targetPosition, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
    }

    void DoBadMove()
    {
        Debug.Log("BAD CLICK");

        badClicked = true;
         sManager.Play(badFXClip);
        StartCoroutine(WoodyAnimation());
        IncreasePinochiosNose();
    }
    void IncreasePinochiosNose()
    {
        // The end test uses the tween's target, not the animated position. Example: with the
        // default step of 1.2, a nose at x = -1.0 goes to 0.2, and a second miss goes to 1.4, past
        // 0.8, which ends the game.
        float newValue = pinochioNose.position.x + noseIncreaseAmount;

        pinochioNose.DOMoveX(newValue, 0.5f,false).SetEase(Ease.Linear);

        if (newValue > 0.8f)
        {
             Debug.Log("END GAME BAD");
            // Unsubscribing both buttons stops any further answers after the game ends.
            goodButton.GetOrAddComponent<MouseEventSystem>().MouseEvent -= GoodButtonClicked;
            badButton.GetOrAddComponent<MouseEventSystem>().MouseEvent -= BadButtonClicked;

            die(1);
           
        }
    }

    /// <summary>
    /// Swaps idle Woody for the animated one and shows the effect from 0.2 s to 1.15 s. The idle
    /// object is restored at about 1.25 s.
    /// </summary>
    IEnumerator WoodyAnimation()
    {
        woody.SetActive(false);
        woodyAnim.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        woodyEffect.SetActive(true);

        yield return new WaitForSeconds(0.95f);
        woodyEffect.SetActive(false);

		yield return new WaitForSeconds(0.1f);
        woodyAnim.SetActive(false);
        woody.SetActive(true);
        
    }



    void GoodEffectDone(ParticleSystemEvent target)
    {
        if (rndimages.randomRule.hasNumbersLeft())
        {
            PutQ();
        }
        else
        {
           
            Debug.Log("END GAME GOOD");
            goodButton.GetOrAddComponent<MouseEventSystem>().MouseEvent -= GoodButtonClicked;
            badButton.GetOrAddComponent<MouseEventSystem>().MouseEvent -= BadButtonClicked;
            die(1);
        }
    }
	void PutQ(){
        badClicked = false;
		// Turns the 1-based draw into the zero-based child index that the button handlers compare
		// with 6.
		currentImageIndex = rndimages.getRandom (false)-1; 
		images.setCurrentChildIndex (currentImageIndex);

		canClick = true;

	}
	




}
