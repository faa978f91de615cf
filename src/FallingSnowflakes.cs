/*
 * Runs eight waves of falling snowflakes in which the player clicks flakes that share their shown
 * child index with another flake. PutQ starts each wave, and GenerateSnowflake drops flakes in
 * pairs of the same index, enabling clicks once they have landed. A click on a flake that has a
 * partner removes only the clicked flake; a click on one without a partner marks it as used. When
 * a good effect ends and NoMorePairs finds no pair left, the remaining flakes fall away and are
 * destroyed after three seconds while the next wave begins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Sound;

public class FallingSnowflakes : CaietMainGameScript {

	public AudioClip bgSound;
	public AudioClip goodFxSound;
	public AudioClip badFxSound;
	
	public ParticleSystemCleaner goodEffectPrefab;
	public GameObject snowflakePrefab;
	public bool canClick;

	private Randomizer rndSnowflake;
	public int toAsk = 9;
	private int asked;
	public float startingPositionY = 9f;
	
	private List<GameObject> snowflakes;
	private List<GameObject> toDestroySnowflakes;
	private List<GameObject> snowlakesClicked;
	
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip bgClip;

	private void Start () {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		
		bgClip = sManager.addSound(bgSound, "BACKGROUND");
		goodFXClip = sManager.addSound(goodFxSound, "SFX");
		badFXClip = sManager.addSound(badFxSound, "SFX");
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		sManager.Play(bgClip).loop = true;

		PutQ();
	}
	
	private void SnowflakeClick(GameObject target, MouseEventType type) {
		if(type == MouseEventType.DOWN) {
			// Flakes in snowlakesClicked were already clicked without a partner and are ignored
			// until PutQ starts a new list.
			if(canClick == true && snowlakesClicked.Contains(target) == false) {	
				bool foundPair = false;
			
				foreach(GameObject t in snowflakes) {
					if(t != target) {
						if(t.GetComponent<ObjectSequence>().CurrentChildIndex == target.GetComponent<ObjectSequence>().CurrentChildIndex) {
							Debug.Log("GOOD CLICK");
							sManager.Play(goodFXClip);
							foundPair = true;
							// Only the clicked flake goes. Its partner then has a pair only if
							// another flake shares its index.
							snowflakes.Remove(target);
							// target is the child that holds the sprites, and its parent is the
							// root that falls, so destroying the parent removes both.
							Destroy(target.transform.parent.gameObject);
							var go = Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity) as ParticleSystemCleaner;
							go.ParticleSystemDone += GoodEffectDone;
							break;
						}
					}
				}
				
				if(foundPair == false) {
					Debug.Log("BAD CLICK");
					sManager.Play(badFXClip);
					snowlakesClicked.Add(target);
				}
			}
		}
	}
	
	private void GoodEffectDone(ParticleSystemEvent target) {
		// canClick is false once the wave is cleared, so a second effect ending before the next
		// wave settles does nothing.
		if(canClick == true && NoMorePairs()) {
			canClick = false;
			toDestroySnowflakes = new List<GameObject>();
			// Handlers are removed and the remaining flakes fall to y -6.8 over 3 seconds,
			// matching the 3-second delay before DestroySnowflake removes them.
			foreach(GameObject t in snowflakes) {
				t.GetComponent<MouseEventSystem>().MouseEvent -= SnowflakeClick;
				t.GetComponent<Animator>().enabled = true;
				t.transform.parent.DOMoveY(-6.8f, 3f).SetEase(Ease.Linear);
				toDestroySnowflakes.Add(t.transform.parent.gameObject);
			}
			snowflakes.Clear();
			Invoke("DestroySnowflake", 3f);
			// The next wave starts at once, alongside the outgoing flakes.
			PutQ();
		}	
	}
	
	private void DestroySnowflake() {
		foreach(var g in toDestroySnowflakes) {
			Destroy(g);
		}
		toDestroySnowflakes.Clear();
	}
	
	private bool NoMorePairs() {
		bool noPair = true;
		// Compares every pair once; an empty list or a single flake gives true.
		for(int i = 0; i < snowflakes.Count - 1; i++) {
			for(int j = i + 1; j < snowflakes.Count; j++) {
				if(snowflakes[i].GetComponent<ObjectSequence>().CurrentChildIndex == snowflakes[j].GetComponent<ObjectSequence>().CurrentChildIndex) {
					noPair = false;
					break;
				}
			}
		}
		return noPair;
	}
	
	
	private void PutQ() {
		asked++;
		snowlakesClicked = new List<GameObject>();
		
		// asked is incremented first, so waves 1 to 8 play and the ninth call ends the game.
		// toDestroySnowflakes was set by GoodEffectDone before that call.
		if(asked > 8) {
			Debug.Log("END GAME GOOD");
			
			foreach(var g in toDestroySnowflakes) {
				Destroy(g);
			}
			toDestroySnowflakes.Clear();
			
			die(1);
			return;
		}
		
		snowflakes = new List<GameObject>();

		// Each wave gets a new pool of six numbers, giving sprite indices 0 to 5.
		rndSnowflake = new Randomizer(1, 6, true);
		
		StartCoroutine(GenerateSnowflake());
	}
	
	private IEnumerator GenerateSnowflake() {
		int sameSprite = 0;
		int snowflakeSpriteIndex = rndSnowflake.getRandom() - 1;
		// Wave n drops n + 2 flakes, so wave 1 has 3 and wave 8 has 10.
		for (int i = 0; i < asked + 2; i++)	{
			Vector3 snowFlakePosition = GetFormCoords();
			var snowflake = Instantiate(snowflakePrefab, snowFlakePosition, Quaternion.identity) as GameObject;
			snowflake.transform.DOMoveY(snowFlakePosition.y - 9f, 4f).SetEase(Ease.Linear);
			
			var childSnowflake = snowflake.transform.GetChild(0).gameObject;
			childSnowflake.GetOrAddComponent<MouseEventSystem>().MouseEvent += SnowflakeClick;
			var snowflakeSpriteRenderer = childSnowflake.GetComponent<ObjectSequence>();
			// sameSprite gives each index to two flakes in a row. In wave 1 the indices run A, A,
			// B, so after one A is clicked no pairs remain and the wave ends.
			if(sameSprite < 2) {
				sameSprite++;
			} else {
				sameSprite = 1;
				int prevSnowflakeSpriteIndex = snowflakeSpriteIndex;
				// Redraws until the index differs from the previous one, even after a pool reset,
				// so neighbouring pairs never share a sprite.
				do {
					if (rndSnowflake.randomRule.hasNumbersLeft() == false) {
						rndSnowflake.randomRule.Reset();
					}
					snowflakeSpriteIndex = rndSnowflake.getRandom() - 1;
				} while (snowflakeSpriteIndex == prevSnowflakeSpriteIndex);
			}
			
			snowflakeSpriteRenderer.setCurrentChildIndex(snowflakeSpriteIndex);
			
			snowflakes.Add(childSnowflake);
			yield return new WaitForSeconds(0.1f);
		}
		// This wait covers the last flake's 4-second fall, so clicks start only after every flake
		// has landed.
		yield return new WaitForSeconds(4f);
		
		foreach(var s in snowflakes) {
			s.GetComponent<Animator>().enabled = false;
		}
		
		canClick = true;
	}
	
	private Vector3 GetFormCoords() {
		Vector3 vect = new Vector3(-99,-99,-99);
		bool hasFoundAPosition = false;
		do {
			// Retries until the point is at least 3 units (squared distance 9) from each flake
			// already in this wave, measured where those flakes are at that moment, since earlier
			// ones are already falling.
			vect = new Vector3(Random.Range(-8.06f, 8.11f), Random.Range(startingPositionY-3.5f, startingPositionY+3.5f), 0f);
			hasFoundAPosition = false;
			
			foreach(GameObject g in snowflakes) {
				Vector3 diff = g.transform.position - vect;
				float curDistance = diff.sqrMagnitude;
				
				if(curDistance < 9f) {
					hasFoundAPosition = true;
					break;
				}
			}
		} while (hasFoundAPosition == true);
		
		return vect;
	}
}
