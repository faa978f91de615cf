/*
 * Relays an animation-finished signal to subscribers, passing this component's own game object.
 */
using UnityEngine;

public class ExplosionEvent : MonoBehaviour
{
	public delegate void GameObjectDelegate(GameObject target);
	public event GameObjectDelegate AnimDone;
	
	public void dispatchAnimDoneEvent()
	{
		// Skips raising when nothing subscribed, since invoking a null delegate throws.
		if (AnimDone != null)
			AnimDone(gameObject);
	}
}
