/*
 * Runs a clock-matching game in rounds. putQ moves a hand holding target clocks in and back out,
 * sets their random hours, and shows only as many shelf clocks as the round uses. qAsked then
 * starts the stopwatch and enables clicks; each click moves a shelf clock one hour forward.
 * doCheck runs when the check button is pressed or the stopwatch finishes. It compares shelf hours
 * with hand hours, then either schedules the next putQ or ends the game with die(1). canClick is
 * the shared gate: it is closed during checks and hand moves.
 */
using UnityEngine;
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Visual;

public class ClockGame : CaietMainGameScript {
	public AudioClip bgSound;
	public AudioClip goodFxSound;
	public AudioClip badFxSound;
	public int toAsk=4;
	public bool canClick=true;
	public Clock[] clocksOnShelv,clocksOnHand;
	public Vector3[] handPositions;
	public Transform hand;
	public CalmezoSpecialStopWatch stopWatch;
    [ReadOnly]
    public int asked;
	public GameObject checkBtn;
	
	private int clocksToUse;
	public ParticleSystemCleaner goodEffectPrefab;
	
	public SoundManager sManager;
	public SoundClip goodFXClip;
	public SoundClip badFXClip;
	public SoundClip bgClip;
	
	void Start () {
		checkBtn.AddComponent<MouseEventSystem>().MouseEvent+=doCheckClick;
		
		SoundManager.reset();
		sManager=SoundManager.getInstance();
		bgClip=sManager.addSound(bgSound,"BACKGROUND");
		goodFXClip=sManager.addSound(goodFxSound,"SFX");
		badFXClip=sManager.addSound(badFxSound,"SFX");
		
		sManager.getLayerByName("BACKGROUND").Volume=0.526f;
		sManager.Play(bgClip).loop=true;
		
		hand.position=handPositions[0];
		putQ();
		stopWatch.StopWatchDone+=stopWatchDone;
		foreach(Clock c in clocksOnShelv){
			c.gameObject.AddComponent<ClockMouseEvent>().MouseEvent+=doClockClick;
		}
		
	}
	
	void doCheckClick(GameObject target,MouseEventType type){
		if(type==MouseEventType.DOWN && canClick){
			// Killing the stopwatch tweens stops its completion from calling doCheck a second
			// time.
			stopWatch.Reset();
			doCheck();
		}
	}
	
	void doClockClick(Clock target,MouseEventType type){
		// Only shown, idle clocks respond. Clicking at hour 11 asks for 12, which Clock wraps to
		// 0.
		if(type==MouseEventType.DOWN && target.currentAlpha==1 && target.canChange && canClick)
			target.setTime(target.currentHour+1);
	}
	
	void stopWatchDone(){
		Debug.Log("Time to check it!");
		doCheck();
	}
	
	void doCheck(){
		canClick=false;
		for(int i=0;i<clocksOnShelv.Length;i++){
			// Only the first clocksToUse clocks are judged; hidden ones are skipped.
			if(i<clocksToUse){
				
				if(clocksOnShelv[i].currentHour!=clocksOnHand[i].currentHour){
					sManager.Play(badFXClip);
					Debug.Log("bad clock:"+clocksOnShelv[i].name);
					clocksOnShelv[i].transform.DOShakeRotation(2,new Vector3(0,0,10),10,90).SetEase(Ease.Linear);
					clocksOnShelv[i].transform.DOMoveY(clocksOnShelv[i].transform.position.y+0.2f,0.3f,false).SetEase(Ease.Linear);
					// The one-second delay lets the 0.3 s lift finish before the clock drops back
					// to its start height.
					clocksOnShelv[i].transform.DOMoveY(clocksOnShelv[i].initPosition.y,0.3f,false).SetEase(Ease.Linear).
						SetDelay(1);
				}else{
					sManager.Play(goodFXClip);
					Instantiate(goodEffectPrefab,clocksOnShelv[i].transform.position,Quaternion.identity);
				}
			}
		}
		// asked is counted up in putQ, so with toAsk 4 the check after the fourth round ends the
		// game.
		if(asked<toAsk){
			// The next round starts after a 2-second pause. OnDestroy cancels it if the object
			// goes away first.
			Invoke("putQ",2);
		}else
		{
			Debug.Log("End game good!");
			die(1);
		}
	}

	void OnDestroy(){
		CancelInvoke();
	}

	void putQ(){
		float extraDelay=1;
        EduUtils.GameUtil.Randomizer ru= new EduUtils.GameUtil.Randomizer(1,11,true);
		// Rounds 0 and 1 use one clock with extraDelay 4. Rounds 2 and 3 use two with 6. Later
		// rounds use three with 9. The hand takes 1 s to arrive, so it stays for extraDelay minus
		// 1 seconds.
		switch(asked){
		case 0:
			clocksToUse=1;
			extraDelay+=3;
			break;
		case 1:
			clocksToUse=1;
			extraDelay+=3;
			break;
		case 2:
			clocksToUse=2;
			extraDelay+=5;
			break;
		case 3:
			clocksToUse=2;
			extraDelay+=5;
			break;
		default:
			clocksToUse=3;
			extraDelay+=8;
			break;
		}

		for(int i=0;i<clocksOnShelv.Length;i++){
			float alpha=1;
			if(i>=clocksToUse){
				alpha=0;
				// Unused hand clocks are set to 0 and hidden along with their shelf partners.
				clocksOnHand[i].setTime(0);
			}else{
				clocksOnHand[i].setTime(ru.getRandom()-1);
			}
			clocksOnShelv[i].setAlpha(alpha);
			clocksOnHand[i].setAlpha(alpha);
		}
		hand.DOMove(handPositions[1],1,false).SetEase(Ease.Linear);
		hand.DOMove(handPositions[0],1,false).SetEase(Ease.Linear).SetDelay(extraDelay).OnComplete(qAsked);
		
		asked++;
	}
	
	void qAsked(){
		// The player gets 20 s for one clock, 30 for two and 80 otherwise.
		switch (clocksToUse) {
			case 1:
				stopWatch.time=20;
				break;
			case 2:
				stopWatch.time=30;
				break;
			default:
				stopWatch.time=80;
				break;
		}
		stopWatch.StartTimer();
		// Clicks open only once the hand has gone back, after the targets were shown.
		canClick=true;
	}
}
