/*
 * Moves a clock's hands to an hour from 0 to 11 and reports the result through ClockChanged. With
 * animation, the minute hand makes one full turn per hour passed and the hour hand turns forward
 * with it, both taking animTimePerHour per hour. canChange blocks new requests until doneChange
 * runs at the end of the hour hand's tween. Without animation, the hour hand jumps at once and the
 * event fires straight away.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using EduUtils;

public class Clock : MonoBehaviour {
	public Transform hourHand;
	public Transform minuteHand;
	public float twelveOffset;
	public float animTimePerHour=1.5f;
	public bool shouldAnimate=true;
	public int currentHour;
	public Vector3 initPosition;
	public bool canChange=true;
	[ReadOnly]
	public float currentAlpha=1;

	public void Start(){
		initPosition=transform.position;
	}

	/// <summary>
	/// Tints every child sprite white at the given alpha. currentAlpha keeps that value so callers
	/// can tell hidden clocks from shown ones.
	/// </summary>
	public void setAlpha(float alpha){
		Color c=new Color(1,1,1,alpha);
		SpriteRenderer[] srs=gameObject.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer sr in srs){
			sr.color=c;
		}
		currentAlpha=alpha;
	}
	public void setTime(int hour){
		Debug.Log("should set hour to:"+hour);
		if(!canChange)
			return;
		bool localAnimate=shouldAnimate;
		if(hour==currentHour){
			return;
		}
		canChange=false;
		// This check runs after the equality test, so an hour past 11 wraps to midnight. From 11,
		// setTime(12) animates one hour to 0. From 0, it becomes a full twelve-hour turn back to
		// 0.
		if(hour>11 || hour<0){
			hour=0;
		}
		if(!localAnimate){
			// This is an absolute angle, 30 degrees clockwise per hour from twelveOffset.
			this.hourHand.eulerAngles=new Vector3(0,0,-hour*30+twelveOffset);
			canChange=true;
			if(ClockChanged!=null)
				ClockChanged(this,hour);
		}else{
			int hoursDiff=0;
			float targetEzAngle,targetMinRotation;

			float curHourRot= currentHour*30-twelveOffset;

			if(currentHour<hour){//not trecere prin 12:00
				hoursDiff=hour-currentHour;
				targetEzAngle=-hour*30+twelveOffset;
				Debug.Log("Setting 1");
			}else{//trecere prin 12:00
				if(currentHour==11 && hour==0){
					hoursDiff=1;
				}else{
					// Wrapping past 12 turns through the hours left to 12 and then to hour. Example:
					// 9 to 2 gives 5.
					hoursDiff=hour+12-currentHour;
				}
				float targetHourRot= hour*30-twelveOffset;
				// Here the absolute target is taken a full turn further round. Added to curHourRot
				// below, it becomes the relative turn.
				targetEzAngle=-(curHourRot+(360-(curHourRot-targetHourRot)));
				Debug.Log("Setting 2");
			}
			float time=animTimePerHour*hoursDiff;
			// The minute hand turns -360 per hour passed. Five hours gives -1800 degrees over 7.5
			// s at the default 1.5 s per hour.
			targetMinRotation=-360*hoursDiff;
			minuteHand.DORotate(new Vector3(0,0,targetMinRotation),time,RotateMode.LocalAxisAdd).SetEase(Ease.Linear);

			// Adding curHourRot gives a relative turn of -30 degrees per hour passed. Example with
			// twelveOffset 0, going from 9 to 2: -420 plus 270 gives -150, which is five hours
			// clockwise.
			targetEzAngle=curHourRot+targetEzAngle;
			hourHand.DORotate(new Vector3(0,0,targetEzAngle),time,RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(doneChange);
			Debug.Log("targeting hour rotation: "+targetEzAngle+" minute rotation: "+ targetMinRotation);
		}
		// This is set before the tween ends, so doneChange reports the new hour.
		currentHour=hour;
	}

	void doneChange(){
		// After its whole turns, the minute hand is snapped back to its twelve position.
		minuteHand.eulerAngles=new Vector3(0,0,twelveOffset);
		canChange=true;
		if(ClockChanged!=null)
			ClockChanged(this,currentHour);
	}

	public event UnityAction<Clock,int> ClockChanged;

}
