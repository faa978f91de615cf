/*
 * Runs a sorting game. Every 10 seconds RecyclerGame spawns one item per conveyer, gives it an
 * item image and tweens it along x toward that belt's end trigger. ItemController lets the player
 * drag one item at a time and, on release, passes the item's transform to StartMovingTheItem,
 * which snaps it to a belt row and restarts its movement. When an item enters an end trigger,
 * ConverEndEntered compares the item's type with the trigger name. A match scores and destroys the
 * item; a miss shakes the end, sends the item off to x = 15 and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;


public class ItemController : MonoBehaviour{
    private RecyclerGame mainScript;
    private Transform thisTransform;

    /// <summary>
    /// Static, so every item shares it: after one item is grabbed, no other item reacts to a press
    /// until a mouse release sets it back to true in any item's Update.
    /// </summary>
    public static bool canPickup = true;
    private bool isMousePressed;
    private Vector3 mousePos;
    public bool canInteract = true;

    void Awake(){
        mainScript = GameObject.Find("SCRIPT").GetComponent<RecyclerGame>();
        thisTransform = transform;
        canInteract = true;
    }

    void Start(){
        gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += Clicked;
    }

    void Clicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canPickup)
        {
            // Kills the belt tween without completing it, so DOMoveX no longer writes the position
            // while the item is dragged.
            DOTween.Kill(thisTransform, false);
            isMousePressed = true;
            canPickup = false;
        }
    }

    void Update(){
        // Runs on every item for any mouse release, so the held item is sent down the nearest belt
        // again and pickup is allowed again.
        if (Input.GetMouseButtonUp(0)){
            if (isMousePressed)
                mainScript.StartMovingTheItem(thisTransform);
            isMousePressed = false;
            canPickup = true;
        }

        if(isMousePressed){
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;

            // Keeps the dragged item from going left of x = -6.36.
            if(mousePos.x < -6.36f)
                mousePos.x = -6.36f;

            thisTransform.position = mousePos;
        }
    }
}

/// <summary>
/// GenerateItems and StartMovingTheItem read conveyer, converEnds and spawnPoints with the same
/// index, so entry i of each array must describe the same belt.
/// </summary>
public class RecyclerGame : CaietMainGameScript {

	public AudioClip bgSound, goodFxSound, badFxSound;
    public ParticleSystemCleaner goodEffectPrefab;

    public int scoreToAsk = 25;
    public GameObject itemPrefab;
    public NumberRange[] correctRanges;

    public GameObject[] conveyer;
    public GameObject[] converEnds;
    public Transform[] spawnPoints;

    [HideInInspector]
    public TimeCalculator timeCalc = new TimeCalculator(20f, 10f);

    private Randomizer rndItem;
    private int score;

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

        for(int i = 0; i < converEnds.Length; i++){
            converEnds[i].GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ConverEndEntered;    
        }
        // Built with 1 and 16; each draw minus 1 is used as a zero-based child index on the item's
        // ObjectSequence.
        rndItem = new Randomizer(1, 16);
        PutQ();
    }

    void ConverEndEntered(ColliderEventSystem trigger, Collider2D other)
    {
        ItemController itemController = other.gameObject.GetComponent<ItemController>();
        // canInteract keeps an item from being handled twice. A rejected item becomes interactive
        // again after 0.5 s through ResetItemCollider.
        if (!itemController.canInteract)
        {
            return;
        }
        itemController.canInteract = false;
        DOTween.Kill(other.transform, false);

        // The item type is the text before the first underscore of the shown child's name: a child
        // named paper_2 gives paper, which matches any end trigger whose name contains paper.
        string itemType = other.gameObject.GetComponent<ObjectSequence>().CurrentChild.name.Split('_')[0];
        if(trigger.name.Contains(itemType)){
            Debug.Log("GOOD ITEM");
            sManager.Play(goodFXClip);
            Instantiate(goodEffectPrefab, trigger.transform.position, Quaternion.identity);
            Destroy(other.gameObject);

            score++;
            // With the default scoreToAsk of 25, the 25th match ends the game; CancelInvoke first
            // stops the repeating GenerateItems.
            if(score >= scoreToAsk){
                CancelInvoke();
                Debug.Log("END GAME GOOD");
                die(1);
            }  
        }
        else{
            // On a miss, interaction returns at 0.5 s, the item tweens to x = 15 between 0.5 s and
            // 1 s, and it is destroyed at 1 s.
            StartCoroutine(ResetItemCollider(other.gameObject, 0.5f));

            Debug.Log("BAD ITEM");

            //Bad - SFX plays
            sManager.Play(badFXClip);

            //Bad - Conveyor end shakes
            DOTween.Kill(trigger.transform, false);
            // Rotation is reset first, so repeated misses always wobble around zero: six 0.1 s
            // yoyo loops between 0 and -1 degrees.
            trigger.transform.rotation = Quaternion.identity;
            trigger.transform.DORotate(new Vector3(0,0,-1f), 0.1f)
            .SetEase(Ease.Linear)
            .SetLoops(6, LoopType.Yoyo);

            //Bad - Item goes back to the beginning
            other.transform.DOMoveX(15f, 0.5f)
            .SetEase(Ease.Linear)
            .SetDelay(0.5f);
            //Destroy object
            StartCoroutine(DoDestroyObject(other.gameObject, 1f));
        }
    }

    IEnumerator DoDestroyObject(GameObject item, float waitTime){
        yield return new WaitForSeconds(waitTime);
        Destroy(item);
    }

    IEnumerator ResetItemCollider(GameObject otherGameobject, float waitTime){
        yield return new WaitForSeconds(waitTime);
        otherGameobject.gameObject.GetComponent<ItemController>().canInteract = true;
    }

    void PutQ()
    {
        InvokeRepeating("GenerateItems", 0f, 10f);
        canClick = true;
    }

    void GenerateItems(){
        float time = 0;

        // Each item starts at a random x within 5 units on either side of its belt's spawn point.
        for(int i = 0; i < conveyer.Length; i ++){
            GameObject item = Instantiate(
                itemPrefab, 
                new Vector3(Random.Range(spawnPoints[i].position.x - 5, spawnPoints[i].position.x + 5),       
                spawnPoints[i].position.y, 
                spawnPoints[i].position.z), 
                Quaternion.identity);

            // Resetting the empty rule lets spawning go on after every image has been drawn.
            if(!rndItem.randomRule.hasNumbersLeft())
                rndItem.randomRule.Reset();

            item.GetComponent<ObjectSequence>().setCurrentChildIndex(rndItem.getRandom()-1);

            // Items stop 3 units before the end's x; the tween lasts 1.3 times the calcTime result
            // for that path.
            time = timeCalc.calcTime(item.transform.position, new Vector3(converEnds[i].transform.position.x - 3, converEnds[i].transform.position.y, converEnds[i].transform.position.z));
            item.transform.DOMoveX(converEnds[i].transform.position.x - 3, time * 1.3f)
            .SetEase(Ease.Linear);
        }
    }

    public void StartMovingTheItem(Transform itemTransform){
        float yPos = itemTransform.position.y;
        int spawnPointIndex = 0;

        // Takes the first spawn point, in array order, whose y minus 0.3 is below the item. With
        // spawn y values 2, 0, -2 and the item at 0.5, the test fails for 2 (0.5 > 1.7) and passes
        // for 0, so the item goes to row 1. If no entry passes, index 0 is used and the item keeps
        // its own y.
        for(int i = 0; i < spawnPoints.Length; i++){
            if(yPos > spawnPoints[i].position.y - 0.3f){
                yPos = spawnPoints[i].position.y;
                spawnPointIndex = i;
                break;
            }
        }

        // The snap takes 0.3 s. The x tween is delayed 0.31 s so it starts after the snap, and its
        // time is measured from the snapped position.
        itemTransform.DOMoveY(yPos, 0.3f).SetEase(Ease.Linear);

        Vector3 pos = new Vector3(itemTransform.position.x, yPos ,itemTransform.position.z);
        float time = timeCalc.calcTime(pos, new Vector3(converEnds[spawnPointIndex].transform.position.x - 3, converEnds[spawnPointIndex].transform.position.y, converEnds[spawnPointIndex].transform.position.z));            
        
        itemTransform.DOMoveX(converEnds[spawnPointIndex].transform.position.x - 3, time * 1.3f)
        .SetEase(Ease.Linear)
        .SetDelay(0.31f);
    }
}
