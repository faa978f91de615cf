/*
 * Runs a catching game in which leaves drop one at a time on a timer and the player steers a
 * basket left and right with A/D or the arrows to catch them. Start sets up the sound layers and
 * keys. PutQ then gives each leaf a random look, hooks its trigger to DoCheck and starts the
 * SendLeaf timer. Each caught leaf adds to a count, and the game ends once that count reaches
 * maxLeavesToFall. If the leaf list runs out first, the game ends through EndGameBad, and both
 * endings unhook the key handler and call die(1).
 */
using System;
using EduUtils.Events;
using EduUtils.Sound;
using UnityEngine;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine.UI;
using EduUtils;

public class FallingLeaves : CaietMainGameScript
{
	public GameObject[] arrows = new GameObject[2];
	public bool canClick = true;
	public int maxLeavesToFall = 25;
	public float increaseXAmount = 0.5f;
	public float increaseYAmount = 0.2f;
	public float leafInBagStartPositionX = -1;
	public float leafInBagStartPositiony = 0.5f;
	public AudioClip bgSound;
	public AudioClip goodFxSound;
	public AudioClip badFxSound;
	public GameObject basket;
	public List<GameObject> leaves;
	public ParticleSystemCleaner goodEffectPrefab;
	private int currentLeavesCount;
	private float leafInBagPositionX;
	private float leafInBagPositionY;
	public float moveSpeed = 0.1f;
	private KeyboardEventSystem keyboard;
	[ReadOnly] public bool moveLeft;
	[ReadOnly] public bool moveRight;

	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip bgClip;
	
	private void Start() 
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		bgClip = sManager.addSound(bgSound, "BACKGROUND");
		goodFXClip = sManager.addSound(goodFxSound, "SFX");
		badFXClip = sManager.addSound(badFxSound, "SFX");
		
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		sManager.Play(bgClip).loop = true;
		
		keyboard = KeyboardEventSystem.getInstance();
		
		keyboard.addKey(KeyCode.LeftArrow);
		keyboard.addKey(KeyCode.RightArrow);
        keyboard.addMap(KeyCode.A, KeyCode.LeftArrow);
        keyboard.addMap(KeyCode.D, KeyCode.RightArrow);

        
        keyboard.KeyBoardEvent += keyboard_KeyBoardEvent;

		leafInBagPositionX = leafInBagStartPositionX;
		leafInBagPositionY =  leafInBagStartPositiony;
		PutQ();
	}

	private void keyboard_KeyBoardEvent(KeyboardEventType keyboardEventType, KeyCode keyCode) {
		if(keyboardEventType == KeyboardEventType.PRESSED) {
			return;
		}
		if(keyCode == KeyCode.LeftArrow) {
			moveLeft = keyboardEventType == KeyboardEventType.DOWN;
		}
		if(keyCode == KeyCode.RightArrow) {
			moveRight = keyboardEventType == KeyboardEventType.DOWN;
		}
	}

	private void PutQ()
	{
		Randomizer randomizer = new Randomizer(1, 3, true);
		
		foreach (GameObject l in leaves)
		{
			// The draw is reset whenever the rule reports no numbers left, so every leaf gets a
			// look however many leaves there are.
			if (!randomizer.randomRule.hasNumbersLeft())
			{
				randomizer.randomRule.Reset();
			}

			// Draws start at 1, so subtracting 1 gives a zero-based child index.
			l.GetComponent<ObjectSequence>().setCurrentChildIndex(randomizer.getRandom(false) - 1);
			l.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += DoCheck;
		}
		InvokeRepeating("SendLeaf", 1.0f, 3.0f);
	}

	private void SendLeaf()
	{
		//End game !
		if (leaves.Count == 0)
		{
			CancelInvoke();
			EndGameBad();
			return;
		}
		int curIndex = 0;
		if (leaves.Count > 1)
		{
			Randomizer randomizer = new Randomizer(1, leaves.Count, true);
			curIndex = randomizer.getRandom(false) - 1;
		}
		GameObject currentFallingLeaf = leaves[curIndex];
		currentFallingLeaf.transform.DOShakeRotation(1, 90, 10, 90).SetEase(Ease.Linear);
		// The drop to y = -7 starts after the 1-second shake and takes 2.5 seconds. If it
		// completes, the leaf was missed and DestroyLeaf plays the bad sound.
		currentFallingLeaf.transform.DOMoveY(-7, 2.5f).SetDelay(1).SetEase(Ease.Linear).OnComplete(
			() =>
			{
				DestroyLeaf(currentFallingLeaf);	
			}
		);
		// The leaf is removed at once so it can't be picked again, which means the empty-list
		// check above runs one interval after the last leaf has been sent.
		leaves.Remove(currentFallingLeaf);
	}
	
	private void EndGameBad()
	{
		Debug.Log("END GAME BAD");
		
		keyboard.KeyBoardEvent -= keyboard_KeyBoardEvent;
		die(1);
	}

	
	private void DestroyLeaf(GameObject currentFallingLeaf)
	{
		sManager.Play(badFXClip);
		Destroy(currentFallingLeaf);
	}
	
	void DoCheck(ColliderEventSystem trigger, Collider2D other) {
		if (other.name == "basket")
		{
			sManager.Play(goodFXClip);
			ColliderEventSystem truth = trigger.gameObject.GetOrAddComponent<ColliderEventSystem>();
			// Unhooking and disabling the event component makes each leaf count only once, even if
			// it touches the basket again.
			truth.TriggerEntered -= DoCheck;
			truth.enabled = false;
			Instantiate(goodEffectPrefab, trigger.transform.position, 
				Quaternion.identity);
			currentLeavesCount++;
			Debug.Log("currentLeavesCount: "+ currentLeavesCount);
			if (currentLeavesCount >= maxLeavesToFall)
			{
				CancelInvoke();
				DG.Tweening.DOTween.KillAll();
				Debug.Log("END GAME GOOD");
				keyboard.KeyBoardEvent -= keyboard_KeyBoardEvent;
				die(1);
				

			}
			//put into basket
			if (currentLeavesCount > 5)
			{
				// DOKill stops the fall tween without completing it, so OnComplete never runs and
				// no bad sound plays for a kept leaf.
				trigger.transform.DOKill();
				trigger.transform.parent = basket.transform;
				trigger.transform.localPosition =
					new Vector3(leafInBagPositionX, leafInBagPositionY,
						trigger.transform.localPosition.z);

				// With the defaults, X runs -1, -0.5, 0, 0.5, 1. The next step, 1.5, is past 1, so
				// X wraps back to the start and the row moves 0.2 up, giving five leaves per row.
				leafInBagPositionX += increaseXAmount;
				if (leafInBagPositionX > 1)
				{
					leafInBagPositionX = leafInBagStartPositionX;
					leafInBagPositionY += increaseYAmount;
				}
			}
			//destroy
			else
			{
				// The first five caught leaves are destroyed rather than kept.
				Destroy(trigger.gameObject);
			}

		}
	}

	private void FixedUpdate()
	{
		if (moveLeft || moveRight)
		{
			Vector3 pos = basket.transform.position;
			if (moveRight)
			{
				// The bound is checked before the step, so the basket can end up to one moveSpeed
				// past 7.5, for example 7.45 + 0.1 = 7.55.
				if (pos.x < 7.5f)
				{
					pos.x += moveSpeed;
				}
			}
			if (moveLeft)
			{
				if (pos.x > -7.5f)
				{
					pos.x -= moveSpeed;
				}
			}
			basket.transform.position = pos;
		}
	}
}
