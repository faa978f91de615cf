/*
 * Moves a projectile in two chained tweens, a straight flight to a target and then a drop straight
 * down to y = -7, raising FallDone with its ObjectSequence when it lands. shootAndFall returns the
 * flight time, and the projectile's sprite moves to the foreground5 sorting layer on impact.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using EduUtils.Visual;

public class ColorProjectile : MonoBehaviour
{
    public Transform shootTarget;

    public event UnityAction<ObjectSequence> FallDone;

    TimeCalculator shootTCalc = new TimeCalculator(1f, 0.01f);
    TimeCalculator fallTCalc = new TimeCalculator(7f, 4f);

    public float shootAndFall(Transform target)
    {   
        shootTarget = target;

        float diff = shootTCalc.calcTime(target.position, this.transform.position);


        Vector3 fallTarget = target.position;
        fallTarget.y = -7f;

        float fallDiff = fallTCalc.calcTime(target.position, fallTarget);

        this.transform.DOMove(target.position, diff).SetEase(Ease.Linear).OnComplete(setLayer);

        // The fall is delayed by the flight time, so it starts from the target point once the
        // first tween ends.
        this.transform.DOMove(fallTarget, fallDiff).SetDelay(diff).SetEase(Ease.Linear).OnComplete(fallDone);

        return diff;
    }

    private void setLayer()
    {
        gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent< SpriteRenderer>().sortingLayerName = "foreground5";
    }

    private void fallDone()
    { 
        FallDone?.Invoke(gameObject.GetComponent<ObjectSequence>()); 
    }
}
