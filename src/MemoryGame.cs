/*
 * Runs a three-level memory game. PutQ turns half of the slots into job cards with random jobs and
 * the rest into object cards that each carry one of those jobs. Clicking two card backs flips them
 * over. CheckPairs compares the ObjectSequence index on the shown front of each card. A match
 * removes the pair once its particle effect finishes, while a mismatch flips both cards back after
 * 1 second. card1Index and card2Index hold the current flip, with -1 meaning empty, and
 * currentLvlActive counts the cards left.
 */
using UnityEngine;
using System.Collections;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using System.Collections.Generic;
using EduUtils.Visual;
using DG.Tweening;

public class MemoryGame : CaietMainGameScript {

	public AudioClip bgSound;
	public AudioClip goodFxSound;
	public ParticleSystemCleaner goodEffectPrefab;
	public GameObject[] lvls;
	public MultiDimensionalGameObjectArray[] cardBacks;
	public MultiDimensionalGameObjectArray[] cardFronts;
	public MultiDimensionalGameObjectArray[] cardFrontJobs;
	public MultiDimensionalGameObjectArray[] cardFrontJobObjects;
	public bool canClick;
	private int currentLvl = 0;
	private int currentLvlActive = 0;
	private Randomizer rndJobs;
	private Randomizer rndJobObjects;
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip bgClip;
	int card1Index = -1;
	int card2Index = -1;

	void Start () {
		SoundManager.reset();
		this.sManager = SoundManager.getInstance();
		this.bgClip = this.sManager.addSound(this.bgSound, "BACKGROUND");
		this.goodFXClip = this.sManager.addSound(this.goodFxSound, "SFX");
		this.sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		this.sManager.Play(this.bgClip).loop = true;
		PutQ ();
	}

	private void PutQ()
	{
		for (int i = 0; i < cardBacks [currentLvl].Length; i++) {
			// Each level uses its own card arrays, so each back gets the handler once.
			cardBacks [currentLvl].elements [i].GetOrAddComponent<MouseEventSystem>().MouseEvent +=  this.CardBackClicked;
			cardFronts[currentLvl].elements[i].SetActive(false);
		}
		for (int i = 0; i < cardFrontJobs [currentLvl].Length; i++) {
			cardFrontJobs [currentLvl].elements [i].SetActive (false);
			cardFrontJobObjects [currentLvl].elements [i].SetActive (false);
		}
		// Counts the cards still in play; HideCards subtracts two per match.
		this.currentLvlActive = cardBacks [currentLvl].Length;
		// The job range is the number of children on the first job card's ObjectSequence.
		this.rndJobs = new Randomizer (1, cardFrontJobs [currentLvl].elements [0].GetComponent<ObjectSequence> ().children.Length, true);
		this.rndJobObjects = new Randomizer (1, cardFrontJobs [currentLvl].Length, true);
		List<int> jobs = new List<int> ();
		List<int> jobObjects = new List<int>();
		// Half of the slots become job cards; for example, 8 slots give 4 jobs.
		for (int i = 0; i < cardFrontJobs[currentLvl].Length / 2; i++) 
		{
			cardFrontJobs [currentLvl].elements [this.rndJobObjects.getRandom (false) - 1].GetComponent<ObjectSequence> ().setCurrentChildIndex (this.rndJobs.getRandom (false) - 1);
			// Via getLastBlock minus one, these lists record the slot and job used by the draw
			// above, and the next loop reads them.
			jobObjects.Add(this.rndJobObjects.randomRule.getLastBlock()-1);
			jobs.Add(this.rndJobs.randomRule.getLastBlock()-1);
			cardFrontJobs [currentLvl].elements [this.rndJobObjects.randomRule.getLastBlock()-1].SetActive (true);
		}
		// Draws each job once, so every job card has exactly one object card to match.
		Randomizer rnd = new Randomizer (1, jobs.Count, true);
		for (int i = 0; i < cardFrontJobObjects [currentLvl].Length; i++) 
		{
			// Slots that got a job card are skipped; with 8 slots and jobs on {1,4,5,7}, slots 0,
			// 2, 3 and 6 become object cards.
			if(jobObjects.Contains(i)) continue;
			cardFrontJobObjects [currentLvl].elements [i].GetComponent<ObjectSequence> ().setCurrentChildIndex (jobs [rnd.getRandom (false) - 1]);
			cardFrontJobObjects [currentLvl].elements [i].SetActive (true);
		}
		jobs.Clear ();
		jobObjects.Clear ();
		this.canClick = true;
	}

	private void CardBackClicked(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN && this.canClick) {
			// The same index addresses the back, the front and both front arrays for this slot.
			int index = System.Array.IndexOf (cardBacks [currentLvl].elements, target);
			if (card1Index == -1) {
				HideBacks (target, index);
				card1Index = index;
			} else if (card2Index == -1) {
				// Input stays off after the second card until HideCards or ResetCards turns it
				// back on.
				canClick = false;
				HideBacks (target, index);
				card2Index = index;
				CheckPairs ();
			} 
		}
	}

	private void HideBacks(GameObject target, int index)
	{
		target.transform.DOScaleX (0f, 0.1f).SetEase (Ease.Linear);
		StartCoroutine (this.HideBack (target, 0.1f));
		// The front starts at X scale 0 and grows only after the back has shrunk for 0.1 seconds,
		// which gives a flip effect.
		this.cardFronts [currentLvl].elements [index].transform.localScale = new Vector3 (0f, this.cardFronts [currentLvl].elements [index].transform.localScale.y, this.cardFronts [currentLvl].elements [index].transform.localScale.z);
		this.cardFronts [currentLvl].elements [index].SetActive (true);
		this.cardFronts [currentLvl].elements [index].transform.DOScaleX (1f, 0.1f).SetEase (Ease.Linear).SetDelay(0.1f);
	}

	private IEnumerator HideBack(GameObject target, float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		target.SetActive (false);
	}

	private void CheckPairs()
	{
		GameObject card1 = null;
		// Each slot shows either a job card or an object card, and whichever is active is used for
		// the comparison.
		if (this.cardFrontJobs [currentLvl].elements [this.card1Index].activeSelf) {
			card1 = this.cardFrontJobs [currentLvl].elements [this.card1Index];
		} else {
			card1 = this.cardFrontJobObjects [currentLvl].elements [this.card1Index];
		}
		GameObject card2 = null;
		if (this.cardFrontJobObjects [currentLvl].elements [this.card2Index].activeSelf) {
			card2 = this.cardFrontJobObjects [currentLvl].elements [this.card2Index];
		} else {
			card2 = this.cardFrontJobs [currentLvl].elements [this.card2Index];
		}
		ObjectSequence os1 = card1.GetComponent<ObjectSequence> ();
		ObjectSequence os2 = card2.GetComponent<ObjectSequence> ();
		// A pair matches when both cards show the same child index.
		if (os1.CurrentChildIndex == os2.CurrentChildIndex) 
		{
			Debug.Log("GOOD MATCH");
			this.sManager.Play(this.goodFXClip);
			ParticleSystemCleaner particle = GameObject.Instantiate (this.goodEffectPrefab, this.cardFrontJobs [currentLvl].elements [this.card2Index].transform.position, Quaternion.identity) as ParticleSystemCleaner;
			// canClick stays false until HideCards runs when the particle effect reports that it
			// is done.
			particle.ParticleSystemDone += HideCards;
		} 
		else 
		{
			Debug.Log("BAD MATCH");
			this.Invoke("ResetCards", 1f);
		}
	}


	private void HideCards(ParticleSystemEvent target)
	{
		// With 8 cards, the fourth match brings the count to zero and ends the level.
		this.currentLvlActive -= 2;
		if (this.currentLvlActive <= 0) {
			Debug.Log ("Next level");
			currentLvl++;
			// Levels run from 0 to 2; finishing the third ends the game with die(1).
			if(currentLvl>2)
			{
				Debug.Log ("END GAME GOOD");
				this.die (1);
				return;
			}
			lvls [currentLvl -1].SetActive (false);
			lvls [currentLvl].SetActive (true);
			card1Index = -1;
			card2Index = -1;
			PutQ ();
			return;
		}
		// The matched backs stop listening, so they cannot be flipped again.
		cardBacks[currentLvl].elements [this.card1Index].GetComponent<MouseEventSystem> ().MouseEvent -= CardBackClicked;
		cardBacks[currentLvl].elements [this.card2Index].GetComponent<MouseEventSystem> ().MouseEvent -= CardBackClicked;
		this.cardFronts [currentLvl].elements [card1Index].SetActive (false);
		this.cardFronts [currentLvl].elements [card2Index].SetActive (false);
		card1Index = -1;
		card2Index = -1;
		this.canClick = true;
	}

	private void ResetCards()
	{
		// Every running tween is stopped, including any flip still in progress, before the cards
		// are turned back.
		DOTween.KillAll (false);
		this.cardFronts [currentLvl].elements [this.card1Index].transform.DOScaleX (0f, 0.1f).SetEase (Ease.Linear);
		StartCoroutine (this.HideBack (this.cardFronts[currentLvl].elements [this.card1Index], 0.1f));
		// The back restarts at X scale 0 and grows after the front has shrunk, reversing the flip.
		this.cardBacks[currentLvl].elements [this.card1Index].transform.localScale = new Vector3 (0f, this.cardFronts[currentLvl].elements [this.card1Index].transform.localScale.y, this.cardFronts[currentLvl].elements [this.card1Index].transform.localScale.z);
		this.cardBacks[currentLvl].elements [this.card1Index].SetActive (true);
		this.cardBacks[currentLvl].elements [this.card1Index].transform.DOScaleX (1f, 0.1f).SetEase (Ease.Linear).SetDelay(0.1f);

		// The second card runs 0.01 seconds behind the first.
		this.cardFronts [currentLvl].elements [this.card2Index].transform.DOScaleX (0f, 0.1f).SetEase (Ease.Linear).SetDelay(0.01f);
		StartCoroutine (this.HideBack (this.cardFronts[currentLvl].elements [this.card2Index], 0.11f));
		this.cardBacks[currentLvl].elements [this.card2Index].transform.localScale = new Vector3 (0f, this.cardFronts[currentLvl].elements [this.card2Index].transform.localScale.y, this.cardFronts[currentLvl].elements [this.card2Index].transform.localScale.z);
		this.cardBacks[currentLvl].elements [this.card2Index].SetActive (true);
		this.cardBacks[currentLvl].elements [this.card2Index].transform.DOScaleX (1f, 0.1f).SetEase (Ease.Linear).SetDelay(0.11f);

		card1Index = -1;
		card2Index = -1;
		this.canClick = true;
	}
}
