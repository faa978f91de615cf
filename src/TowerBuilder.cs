/*
 * Runs a tower-stacking game in which the crane swings each new piece from side to side and a
 * mouse click drops it. addNewPiece builds the piece for the current level, hangs it on the crane
 * and sets the crane's range and speed. pieceLanded counts each landing once and starts moveCamUp,
 * which advances the level, may raise the camera and calls addNewPiece again. Only the first piece
 * may touch the Base, and the game ends when a later piece touches it or when the last level is
 * finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils;

public class TowerBuilder : CaietMainGameScript
{
    public AudioClip bgSound;
    public AudioClip goodFxSound;
    public AudioClip badFxSound;
    public Crane crane;
    public Rigidbody2D[] elements;
    public int currentBodyLevel = 0;
    public Rigidbody2D currentObject;
    private Transform attachmentPoint;
    public bool canClick = true;
    public int[] objectsPerLevel;
    public float gravityScale = 1.0f;
    private bool isFirst = true;
    public float[] speedsPerPlaced;
    /// <summary>
    /// Holds the pieces already counted as landed. Its size picks the crane speed and decides when
    /// the camera starts rising.
    /// </summary>
    private List<ColliderEventSystem> newProcessed = new List<ColliderEventSystem>();
    [ReadOnly] public int placedWithCurrent = 0;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");
        
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        
        addNewPiece();
    }

    private void addNewPiece()
    {
        currentObject = Instantiate(elements[currentBodyLevel]);
        // The piece stays kinematic while it hangs, so gravity leaves it on the crane until the
        // click in Update frees it.
        currentObject.isKinematic = true;
        attachmentPoint = crane.transform.GetChild(0);
        currentObject.transform.parent = crane.transform;
        currentObject.transform.position = attachmentPoint.transform.position;
        
        currentObject.gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += pieceLanded;
        //finetuning for other levels
        if(currentBodyLevel == 0) {
            crane.minX = -4.19f;
            crane.maxX = 4.19f;
        }
        
        if(currentBodyLevel == 1) {
            crane.minX = -5.1f;
            crane.maxX = 5.1f;
        }
        
        if(currentBodyLevel == 2) {
            crane.minX = -6.3f;
            crane.maxX = 6.3f;
        }
        
        if(currentBodyLevel == 3) {
            crane.minX = -7.12f;
            crane.maxX = 7.12f;
        }
        float cSpeed;
        // The speed index is one less than the landed count, held at the last entry. With three
        // speeds, a count of 0 or 1 uses [0], a count of 2 uses [1] and a count of 5 uses [2].
        if(newProcessed.Count > 0) {
            if(newProcessed.Count > speedsPerPlaced.Length)
            {
                cSpeed = speedsPerPlaced[speedsPerPlaced.Length - 1];
            }
            else
            {
                cSpeed = speedsPerPlaced[newProcessed.Count - 1];
            }
        } else {
            cSpeed = speedsPerPlaced[0];
        }
        crane.canMove = true;
        crane.speed = cSpeed;
    }

    private void pieceLanded(ColliderEventSystem trigger, Collider2D other)
    {
        if (other.name == "Base")
        {
            // Disabled and unhooked so that a piece resting on the Base is not handled again.
            trigger.enabled = false;
            trigger.ColliderEntered -= pieceLanded;

            if (isFirst)
            {
                newProcessed.Add(trigger);
                isFirst = false;

                StartCoroutine(moveCamUp());
            }
            else
            {
                sManager.Play(badFXClip);
                Debug.Log("bad fall!"); //endgame - bad
                endGame();
            }
        }
        else
        {
            // Pieces that land on other pieces stay hooked, so the Contains check keeps repeated
            // contacts from counting twice.
            if (!newProcessed.Contains(trigger))
            {
                // The first piece on the Base is never added here, so only pieces landing on other
                // pieces count toward a level's quota.
                placedWithCurrent++;
                newProcessed.Add(trigger);
                StartCoroutine(moveCamUp());
            }
        }
    }

    private void endGame()
    {
        crane.canMove = false;
        canClick = false;
        // Every Rigidbody2D in the scene is made kinematic, which freezes the tower as it stands.
        Rigidbody2D[] objects = FindObjectsOfType<Rigidbody2D>();
        foreach (Rigidbody2D o in objects)
        {
            o.isKinematic = true;
        }
        die(1);
    }
    
    private IEnumerator moveCamUp()
    {
        bool ended = false;

        if(placedWithCurrent >= objectsPerLevel[currentBodyLevel]) {
            currentBodyLevel++;
            placedWithCurrent = 0;
            // Moving past the last entry of elements means every level is done.
            if(currentBodyLevel == elements.Length) {
                sManager.Play(goodFXClip);
                Debug.Log("end game good!"); //end game - good
                ended = true;
                endGame();
            }
        }

        if (!ended)
        {
            // The camera rises 1.028 units only from the fourth landed piece on, and the next
            // piece waits for the 0.8-second move to finish.
            if(newProcessed.Count >= 4) {
                EDUCam.Instance.transform.DOMoveY(EDUCam.Instance.transform.position.y + 1.028f, 0.8f)
                    .SetEase(Ease.Linear);
                yield return new WaitForSeconds(0.8f);
            }
            addNewPiece();
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
        {
            if (canClick)
            {
                // Stops any tween on the hanging piece, detaches it from the crane and hands it to
                // physics so it falls.
                currentObject.transform.DOKill();
                currentObject.transform.parent = null;
                currentObject.isKinematic = false;
            }
        }
    }
}
