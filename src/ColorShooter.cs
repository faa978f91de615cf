/*
 * Runs a color-recognition game. A voice names a target color, a cannon fires a shuffled set of
 * bubbles at spaced targets, and the player clicks the bubbles of that color. Start registers the
 * sounds and calls putQ, which picks the color and starts the ShootBubbles coroutine. Clicks and
 * FallDone callbacks remove bubbles from the shared bubbles list. checkEnd starts the next
 * question once that list is empty and no wrong bubble is still flying, and ends the game through
 * die after toAsk questions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Common;
using EduUtils;

public class ColorShooter : CaietMainGameScript
{
	public AudioClip bgSound, goodFxSound, badFxSound;
	public AudioClip[] colorFxSounds;
	public GameObject[] colorSplatters;

	public Transform[] targets;
	public Transform[] badTargets;
	public Transform projectileSpawnPoint;
	public GameObject projectilePrefab, cannon;
	public int shootPerLevel, minGoodPerLevel, maxGoodPerLevel;
	public string[] colors;
	public int currentColorIndex;
	[ReadOnly]
	public int asked;
	public float cannonRotationSpeed;
	/// <summary>
	/// Kept across questions; putQ resets its rule once it has no numbers left.
	/// </summary>
	Randomizer colorQRandom;
	/// <summary>
	/// Bubbles of the current question still in play; an empty list means the round is cleared.
	/// </summary>
	public List<GameObject> bubbles;
	/// <summary>
	/// Wrongly clicked bubbles still moving toward a bad target; the round cannot end while this is
	/// above zero.
	/// </summary>
	int flyingBad;

	SoundManager sManager;
	SoundClip goodFXClip, badFXClip;
	SoundClip[] colorFXClips;
	SoundClip bgClip;
	public int toAsk=5;

	void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		bgClip = sManager.addSound(bgSound, "BACKGROUND");
		goodFXClip = sManager.addSound(goodFxSound, "SFX");
		badFXClip = sManager.addSound(badFxSound, "SFX");

		colorFXClips = new SoundClip[colorFxSounds.Length];
		// colorFXClips shares indices with colors and colorSplatters, because currentColorIndex
		// indexes all three.
		for(int i=0;i<colorFxSounds.Length;i++)
		{
			colorFXClips [i] = sManager.addSound (colorFxSounds [i], "VOICE");
		}

		sManager.getLayerByName ("BACKGROUND").Volume = 0.126f;
		sManager.Play (bgClip).loop=true;

		// Draws 1-based values, so callers subtract 1 to get an index into colors.
		colorQRandom = new Randomizer (1, colors.Length,true);
		putQ ();
	}

	void putQ()
	{
		if (!colorQRandom.randomRule.hasNumbersLeft ()) {
			colorQRandom.randomRule.Reset ();
		}
		// For example, a draw of 3 gives index 2.
		currentColorIndex = colorQRandom.getRandom(false)-1;
		sManager.Play (colorFXClips [currentColorIndex]);
		asked++;
		StartCoroutine (ShootBubbles());
	}


	IEnumerator ShootBubbles()
	{
		// Gives the spoken color a second before the shots begin.
		yield return new WaitForSeconds (1f);
		Debug.Log ("Started shooting: " + colors [currentColorIndex]);

		Randomizer goodBubbleCountRandom = new Randomizer (minGoodPerLevel, maxGoodPerLevel, true);
		int goodBubbleCount = goodBubbleCountRandom.getRandom (false);

		bubbles = new List<GameObject> ();

		Randomizer colorRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1,colors.Length,true);
		// With shootPerLevel 5 and goodBubbleCount 2, the first two get the target color and the
		// other three get other colors.
		for (int i = 0; i < shootPerLevel; i++) {
			GameObject go = (GameObject)Instantiate (projectilePrefab);
			bubbles.Add (go);
			if (goodBubbleCount > 0) {
				go.GetComponent<EduUtils.Visual.ObjectSequence> ().setCurrentChildIndex (currentColorIndex);
				goodBubbleCount--;
			} else {
				int colorIndex=colorRandom.getRandom(false)-1;
				// Redraws until the color differs from the asked one.
				while (colorIndex == currentColorIndex) {
					colorIndex=colorRandom.getRandom(false)-1;
				}
				go.GetComponent<EduUtils.Visual.ObjectSequence> ().setCurrentChildIndex (colorIndex);
			}

			// Parented to the cannon at the spawn point so they follow its rotation until
			// launched.
			go.transform.parent = cannon.transform;
			go.transform.position = projectileSpawnPoint.position;
		}
		// Shuffles the list so the correct bubbles are not all fired first.
		ArrayUtils.randomizeList (ref bubbles);

		Randomizer targetRandom = new Randomizer (1, targets.Length, true);
		// Iterates a copy, because clicks and falls during the waits below remove entries from
		// bubbles.
		List<GameObject> shots = new List<GameObject> (bubbles);
		for (int i = 0; i < shots.Count; i++) {
			int targetIndex = targetRandom.getRandom (false) - 1;
			bool good = false;
			// Rerolls the target until its x lies at least 1.21 from every launched bubble's
			// target. Targets at x=0 and x=1 conflict. Too few spaced targets keeps this looping.
			while (!good) {
				good = true;
				for (int a = 0; a < bubbles.Count; a++) {
					// Only bubbles already launched have a shootTarget, and removed bubbles no
					// longer block a target.
					if (bubbles [a].GetComponent <ColorProjectile> ().shootTarget != null) {
						if (Mathf.Abs (targets [targetIndex].position.x - bubbles [a].GetComponent<ColorProjectile> ().shootTarget.position.x) < 1.21f) {
							good = false;
						}
					}
				}
				if (!good) {
					targetIndex = targetRandom.getRandom (false) - 1;
				}
			}

			// Turns the cannon toward the target; the wait below lasts just as long before firing.
			cannon.transform.DORotate (cannon.transform.GetLookRotaion2D(targets [targetIndex]), cannonRotationSpeed).SetEase (Ease.Linear);
			// Detached so the shot moves independently of the cannon.
			shots [i].transform.parent = null;

			shots [i].GetComponent <ColorProjectile> ().FallDone += bubbleFallDone;
			shots [i].GetOrAddComponent <EduUtils.Events.SequenceMouseEvent> ().MouseEvent += bubbleClick;
			
			yield return new WaitForSeconds (cannonRotationSpeed);
			float shootDuration = 0;
			try
			{
				shootDuration=shots[i].GetComponent<ColorProjectile>().shootAndFall(targets[targetIndex]);
			}
			catch(System.Exception)
			{
				Debug.Log("something wrong with index?");
				// Any exception from launching ends the game through die with state 1.
				die(1);
			}
			// Waits for the flight time returned by shootAndFall, or not at all if the launch
			// threw.
			yield return new WaitForSeconds (shootDuration);
		}
	}

	void bubbleClick(EduUtils.Visual.ObjectSequence target,EduUtils.Events.MouseEventType type)
	{
		if(type==EduUtils.Events.MouseEventType.CLICK)
		{
			bubbles.Remove (target.gameObject);
			// Unsubscribed so a second click on the same bubble does nothing.
			target.gameObject.GetOrAddComponent <EduUtils.Events.SequenceMouseEvent> ().MouseEvent -= bubbleClick;
			
			if((int)target.CurrentChildIndex==currentColorIndex)
			{
				sManager.Play (goodFXClip);
				GameObject showFX=(GameObject)Instantiate(colorSplatters[currentColorIndex]);
				showFX.transform.position=target.transform.position;
				Destroy(target.gameObject);
			}
			else
			{
				sManager.Play (badFXClip);
				Randomizer badTargetRandom=Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1,badTargets.Length,true);
				// Stops the bubble's running tweens so its shot does not compete with the move to
				// a bad target.
				target.transform.DOKill(false);
				target.transform.DOMove (badTargets[badTargetRandom.getRandom(false)-1].position, (float)0.1f).SetEase (Ease.Linear).OnComplete(delegate{destroyFlying(target.gameObject);});
				// Decremented in destroyFlying when the move completes.
				flyingBad++;
			}
			checkEnd();
		}
	}

	void destroyFlying(GameObject bubble)
	{
		flyingBad--;
		bubble.transform.DOKill (false);
		Destroy (bubble);
		checkEnd ();
	}

	void bubbleFallDone(EduUtils.Visual.ObjectSequence target)
	{
		// A missed bubble of the right color is only logged; it carries no penalty.
		if ((int)target.CurrentChildIndex == currentColorIndex) {
			Debug.Log("bad fall");
		}

		bubbles.Remove (target.gameObject);
		Destroy (target.gameObject);
		checkEnd ();
	}

	void checkEnd()
	{
		// With toAsk 5, the fifth cleared round finds asked equal to 5 and ends the game.
		if (bubbles.Count == 0&&flyingBad==0) {
			if(asked<toAsk)
			{
				putQ();
			}
			else
			{
				sManager.Play (goodFXClip);
				Debug.Log("end game good!");
				die(1);
			}
		}
	}
}
