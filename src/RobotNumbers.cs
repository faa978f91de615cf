/*
 * Runs a number game. PutQ picks a number, shows it on robotNumber, puts the matching dot pattern
 * in robotDot and resets every light bulb. Clicking a bulb whose index appears in the current
 * pattern lights it white. A wrong click briefly swaps the number for its dots and blocks clicks
 * during the swap. When every dot's bulb is white, staggered ActivateColor runs recolour the lit
 * bulbs in a fixed sweep, and the run with colour index 4 asks PutQ for the next number. Once no
 * numbers are left, PutQ calls die(1).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;

public class RobotNumbers : CaietMainGameScript {
	public AudioClip bgSound, goodFxSound, badFxSound;
    public ParticleSystemCleaner goodEffectPrefab;
    public GameObject[] lightBulbs;
    public ObjectSequence robotEye, robotNumber, robotDot;

    private Randomizer rndNumber;
    private int currentNumber;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip;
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
        //Play background music
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        foreach(GameObject lightBulb in lightBulbs){
            //Set light bulb mouse event
            lightBulb.GetOrAddComponent<MouseEventSystem>().MouseEvent += LightBulbClicked;
        }
        // Built with 2 and the number count; PutQ subtracts 1 from each draw to get the child
        // index for both robotNumber and robotDot.
        rndNumber = new Randomizer(2, robotNumber.children.Length);
        PutQ();
    }

    void LightBulbClicked(GameObject target, MouseEventType type){
        if(type == MouseEventType.DOWN && canClick){
            // Indexes are read from between the parentheses in the object name: Bulb (12) splits
            // to "12)" and then to 12. The same indexes address the lightBulbs array, so its order
            // must follow the names.
            int currentLightBulbIndex = int.Parse(target.name.Split('(')[1].Split(')')[0]); 

            int currentIndex = 0;
            bool isCorrect = false; 
            // A click is correct if any dot in the current pattern has the same index.
            foreach(Transform dot in robotDot.CurrentChild.transform){
                currentIndex = int.Parse(dot.name.Split('(')[1].Split(')')[0]);

                if(currentIndex == currentLightBulbIndex){
                    isCorrect = true;
                    break;
                }
            }

            if(isCorrect){
                Debug.Log("GOOD CLICK");
                // Each bulb's children are used by position: 0 is the normal bulb, 1 is the white
                // (lit) bulb, and 2 is a group of colour variants.
                target.transform.GetChild(0).gameObject.SetActive(false);
                target.transform.GetChild(1).gameObject.SetActive(true);
                
                if(NumberIsComplete()){
                    canClick = false;
                    Debug.Log("NUMBER COMPLETE");
                    sManager.Play(goodFXClip);
                    robotEye.setCurrentChildIndex(0);    
                    Instantiate(goodEffectPrefab, robotEye.transform.position, Quaternion.identity);

                    // Starts one run per colour child of the first bulb's group, 0.25 s apart (0,
                    // 0.25, 0.5, …), so each later colour sweeps over the one before.
                    for(int i = 0; i < lightBulbs[0].transform.GetChild(2).childCount ; i++)
                    {
                        StartCoroutine(ActivateColor(i,i*0.25f));
                    }
                }
            }else{
                Debug.Log("BAD CLICK");
                sManager.Play(badFXClip);
                canClick = false;
                // canClick stays false for the 0.5 s that ShowDots takes, and ShowDots sets it
                // back.
                StartCoroutine(ShowDots());
            }
        }
    }

    IEnumerator ActivateColor(int colorIndex, float waitTime)
    {
        //First, second and third line of dots
        yield return new WaitForSeconds(waitTime);

        // The sweep visits fixed bulb indexes 0.05 s apart; for example, i * 4 - 1 for i from 2 to
        // 7 gives 7, 11, 15, 19, 23, 27. SetColor skips any of these that aren't lit.
        for (int i = 0; i <= 3; i++)
        {
            SetColor(i, colorIndex);
            yield return new WaitForSeconds(0.05f);
        }

        for(int i = 2; i <= 7; i ++)
        {
            SetColor(i * 4 - 1, colorIndex);
            yield return new WaitForSeconds(0.05f);
        }

        for (int i = 26; i >= 24; i--)
        {
            SetColor(i, colorIndex);
            yield return new WaitForSeconds(0.05f);
        }

        //Straight line of dot
        for(int i = 5; i >= 1; i --)
        {
            SetColor(i * 4, colorIndex);
            yield return new WaitForSeconds(0.05f);
        }

        //First and second line of cheeks
        for(int i = 5; i <= 6; i++)
        {
            SetColor(i, colorIndex);
            yield return new WaitForSeconds(0.05f);
        }

        for(int i = 3; i <= 6; i++)
        {
            SetColor(i * 4 - 2, colorIndex);
            yield return new WaitForSeconds(0.05f);
        }

        for(int i = 5; i >= 2; i--)
        {
            SetColor(i * 4 + 1, colorIndex);
            yield return new WaitForSeconds(0.05f);
        }

        //Go to the next number after the color with index 4
        if (colorIndex == 4)
        {
            Invoke("GoodEffectDone", 0f);
        }
    }

    void SetColor(int index, int colorIndex)
    {
        // Only bulbs whose normal child is hidden, meaning those lit white or already coloured,
        // are recoloured; the rest keep their normal look.
        if (!lightBulbs[index].transform.GetChild(0).gameObject.activeSelf){
            if (lightBulbs[index].transform.GetChild(1).gameObject.activeSelf){
                lightBulbs[index].transform.GetChild(1).gameObject.SetActive(false);
            }
            if (!lightBulbs[index].transform.GetChild(2).gameObject.activeSelf){
                lightBulbs[index].transform.GetChild(2).gameObject.SetActive(true);
            }

            // All colour variants are hidden before the chosen one is shown, so an earlier run's
            // colour is replaced instead of stacked.
            foreach (Transform go in lightBulbs[index].transform.GetChild(2))
            {
                go.gameObject.SetActive(false);
            }

            lightBulbs[index].transform.GetChild(2).GetChild(colorIndex).gameObject.SetActive(true);
        }
    }

    void GoodEffectDone()
    {
        PutQ();
    }

    IEnumerator ShowDots(){
        robotNumber.gameObject.SetActive(false);
        robotDot.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        robotDot.gameObject.SetActive(false);
        robotNumber.gameObject.SetActive(true);

        canClick = true;
    }

    /// <summary>
    /// True only if every dot's bulb shows its white child; a pattern with no dots counts as
    /// complete.
    /// </summary>
    bool NumberIsComplete(){
        bool temp = true;
        int index = 0;
        foreach(Transform dot in robotDot.CurrentChild.transform){
            index = int.Parse(dot.name.Split('(')[1].Split(')')[0]); 
            if(lightBulbs[index].transform.GetChild(1).gameObject.activeSelf == false){
                temp = false;    
                break;
            }
        }

        return temp;
    }

    void PutQ(){
        if(!rndNumber.randomRule.hasNumbersLeft()){
            Debug.Log("END GAME GOOD");
            die(1);
        }else{
            currentNumber = rndNumber.getRandom() - 1;
            Debug.Log("currentNumber: " + (currentNumber + 1));

            // The eye shows child 1 while a number is open; a completed number switches it to
            // child 0.
            robotEye.setCurrentChildIndex(1);

            // Every bulb goes back to its normal child, which undoes both the white and the
            // coloured states of the last number.
            foreach(GameObject lightBulb in lightBulbs){
                GameObject normalBulb = lightBulb.transform.GetChild(0).gameObject;
                GameObject whiteBulb = lightBulb.transform.GetChild(1).gameObject;
                GameObject coloredBulb = lightBulb.transform.GetChild(2).gameObject;

                if(normalBulb.activeSelf == false)
                    normalBulb.SetActive(true);

                if(whiteBulb.activeSelf == true)
                    whiteBulb.SetActive(false);

                if(coloredBulb.activeSelf == true)
                    coloredBulb.SetActive(false);
            }

            robotNumber.setCurrentChildIndex(currentNumber);
            // The dots use the same index as the number, so the pattern that clicks are checked
            // against, and that ShowDots reveals, belongs to the number on screen.
            robotDot.setCurrentChildIndex(currentNumber);

            canClick = true;
        }
    }
}
