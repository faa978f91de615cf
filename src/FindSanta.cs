/*
 * Plays rounds of finding one santa in a scene wider than the camera. Each round darkens the view,
 * shows a random child of santas, places the camera more than 12 units away from it, fades back
 * in, starts spoken distance hints and enables clicks. While clicks are enabled the camera eases
 * toward the pointer and the magnifier follows it. A click on a santa child stops the hints and
 * plays the good effect, and the next round starts when the effect finishes, until toAsk rounds
 * are done and die(1) is called.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Sound;

public class FindSanta : CaietMainGameScript {

	public AudioClip bgSound;
	public AudioClip goodFxSound;

	public AudioClip[] distanceFxSounds;
	
	public Camera mainCamera;
	public GameObject santas;
	public GameObject magnifier;
	public ParticleSystemCleaner goodEffectPrefab;

	public bool canClick;
	public int toAsk = 15;
	private int asked;
	
	private Randomizer rndSanta;
	
	public float distanceSoundInterval = 3;
	public float cameraMoveSpeed = 0.01f;
	
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip[] distanceFXClips;
	private SoundClip bgClip;

	private void Start () {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		
		bgClip = sManager.addSound(bgSound, "BACKGROUND");
		goodFXClip = sManager.addSound(goodFxSound, "SFX");
		distanceFXClips = new SoundClip[distanceFxSounds.Length];
		for(int i = 0; i < distanceFxSounds.Length; i++) {
			distanceFXClips[i] = sManager.addSound(distanceFxSounds[i], "VOICE");
		}

		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		sManager.Play(bgClip).loop = true;

		ObjectSequence santasSeq = santas.GetComponent<ObjectSequence>();
		foreach(var g in santasSeq.children) {
			// Handlers are attached once to every child here and removed only at the end of the
			// game.
			g.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoCheck;
		}
		rndSanta = new Randomizer(1, santasSeq.children.Length, true);
		
		PutQ();
	}
	
	private void DoCheck(GameObject target, MouseEventType type) {
		if(type == MouseEventType.DOWN) {
			if(canClick == true) {
				// Stops the repeating DistanceSpeak hints.
				CancelInvoke();
				Debug.Log("GOOD CLICK");
				canClick = false;
				sManager.Play(goodFXClip);
				var go = Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity) as ParticleSystemCleaner;
				go.ParticleSystemDone += GoodEffectDone;
			}
		}
	}
		
	private void GoodEffectDone(ParticleSystemEvent target) {
		PutQ();	
	}
	
	private void PutQ() {
		asked++;
		
		ObjectSequence santasSeq = santas.GetComponent<ObjectSequence>();
		
		// asked is incremented first, so with toAsk at 15 the sixteenth call ends the game.
		if(asked > toAsk) {
			Debug.Log("END GAME GOOD");
			foreach(GameObject g in santasSeq.children) {
				g.GetOrAddComponent<MouseEventSystem>().MouseEvent -= DoCheck;
			}
			die(1);
		} else {
			// Clicks are allowed again when BlackoutEffect ends.
			StartCoroutine(BlackoutEffect());
		}
	}
	
	private IEnumerator BlackoutEffect() {
		var blackoutEffectScript = mainCamera.GetComponent<VignetteAndChromaticAberration>();
		blackoutEffectScript.enabled = true;
		// A hundred steps of 0.01 raise the intensity by 1 over at least a second; the second loop
		// lowers it by the same amount.
		for(int i = 0; i < 100; i++) {
			yield return new WaitForSeconds(0.01f);
			blackoutEffectScript.intensity += 0.01f;
		}
		
		yield return new WaitForSeconds(0.2f);
		
		ShowSanta();
		
		float mainCameraPosX = 0f;
		float santasCurrentPosX = santas.GetComponent<ObjectSequence>().CurrentChild.transform.position.x;
		// Rerolls until the camera is more than 12 units from the santa: with the santa at x 50,
		// values from 38 to 62 are rejected.
		do {
			mainCameraPosX = Random.Range(0f, 106.8f);
		} while(mainCameraPosX >= santasCurrentPosX - 12 && mainCameraPosX <= santasCurrentPosX + 12);
		
		mainCamera.transform.position = new Vector3(mainCameraPosX, mainCamera.transform.position.y, mainCamera.transform.position.z);
	
		for(int i = 0; i < 100; i++) {	
			yield return new WaitForSeconds(0.01f);
			blackoutEffectScript.intensity -= 0.01f;
		}	
		blackoutEffectScript.enabled = false;
		
		InvokeRepeating("DistanceSpeak", 1, distanceSoundInterval);
		// Only now, so a click always comes after the hints it cancels are scheduled.
		BlackoutComplete();
	}
	
	private void BlackoutComplete() {
		canClick = true;
	}
	
	private void ShowSanta() {
		if (rndSanta.randomRule.hasNumbersLeft() == false) {
			rndSanta.randomRule.Reset();
		}
		santas.GetComponent<ObjectSequence>().setCurrentChildIndex(rndSanta.getRandom()-1);
	}
	
	private void DistanceSpeak() {
		float costConst = 21f;
	
		float posDelta = Mathf.Abs(mainCamera.transform.position.x - santas.GetComponent<ObjectSequence>().CurrentChild.transform.position.x);

		// Each 21 units of horizontal gap moves one clip further along. A gap of 50 gives 50/21 ≈
		// 2.38, rounded to index 2, and a gap of 106.8 gives index 5.
		int distanceSoundIndex = (int)Mathf.Round(posDelta / costConst);
		sManager.Play(distanceFXClips[distanceSoundIndex]);
	}

	private void Update() {
		if(canClick == true) {
			Vector3 newMainCameraPosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
			
			Vector3 dest = new Vector3(Mathf.Clamp(newMainCameraPosition.x, 0f, 106.8f), mainCamera.transform.position.y,
										mainCamera.transform.position.z);
			// Moves the fraction cameraMoveSpeed of the way each frame: with the camera at 10, the
			// pointer at 20 and a speed of 0.01, it moves 0.1. The target comes from the same
			// camera, so holding the pointer near an edge keeps panning until the clamp at 0 or
			// 106.8.
			mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, dest, cameraMoveSpeed);
			magnifier.transform.position = new Vector3(newMainCameraPosition.x, newMainCameraPosition.y - 1f, 0);
		}
	}
}
