/*
 * Runs a countdown: StartTimer turns the clock hand one full turn over time seconds and fades the
 * indicators one after another, each over an equal share of that time. When the hand's turn ends,
 * doneTime resets the visuals and raises StopWatchDone. Reset alone stops it without raising the
 * event.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class CalmezoSpecialStopWatch : MonoBehaviour {
	public SpriteRenderer[] colorIndicators;
	public Transform clockHand;
	
	public float time;
	
	public event UnityAction StopWatchDone;
	public void Start () {
	}
	
	public void Reset(){
		// Kills running hand and indicator tweens so a restart or manual check stops the countdown.
		clockHand.DOKill();
		clockHand.eulerAngles=Vector3.zero;
		foreach(SpriteRenderer sr in colorIndicators){
			sr.DOKill();
			sr.color=Color.white;
		}
	}
	
	public void StartTimer(){
		Reset();
		clockHand.DORotate(new Vector3(0,0,-360),time,RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(doneTime);
		// Example: time 20 with 5 indicators gives 5 seconds per fade. The last indicator is never
		// faded, so it stays visible to the end.
		float colorChangeTime=time/(colorIndicators.Length-1);
		Color c=new Color(1,1,1,0);
		for(int i=0;i<colorIndicators.Length-1;i++){
			colorIndicators[i].DOColor(c,colorChangeTime).SetEase(Ease.Linear).SetDelay(colorChangeTime*i);
		}
	}
	
	void doneTime(){
		Reset();
		if(StopWatchDone!=null)
			StopWatchDone();
	}
	
}
