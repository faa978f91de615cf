/*
 * Drives the CollectBalls car with key presses through Session. The ball kind and the goal form
 * are read from the log. The nearest active clone of that kind is chased until none is left or
 * twenty chases have passed. The car then parks on a wrong form before parking on the asked one.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CollectBallsTests
{
	/// <summary>Turns the car toward the target with the arrow keys, then gives gas, until it is there.</summary>
	static void Drive (Session s, Transform car, Transform target)
	{
		// At most 60 steer-and-gas steps, stopping once the target is inactive or within 0.5
		// units.
		for (int i = 0; i < 60 && target.gameObject.activeInHierarchy; i++) {
			Vector3 d = target.position - car.position;
			if (d.magnitude < 0.5f)
				return;
			// DeltaAngle gives the signed shortest turn from the heading to the target direction.
			// A positive turn holds LeftArrow, for example for 0.5 s at 50 degrees. Gas is then
			// held for distance over 5, at most 0.4 s.
			float turn = Mathf.DeltaAngle (car.eulerAngles.z, Mathf.Atan2 (d.y, d.x) * Mathf.Rad2Deg);
			KeyCode key = turn > 0f ? KeyCode.LeftArrow : KeyCode.RightArrow;
			if (Mathf.Abs (turn) > 5f) {
				s.Key (key, "down");
				s.Wait (Mathf.Abs (turn) / 100f);
				s.Key (key, "up");
			}
			s.Key (KeyCode.W, "down");
			s.Wait (Mathf.Min (0.4f, d.magnitude / 5f));
			s.Key (KeyCode.W, "up");
		}
	}

	[Fact]
	public void CollectingTheAskedBallsThenParkingOnTheAskedFormEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("CollectBalls");
		Transform car = Session.Find ("Car").transform;
		string kind = Regex.Match (s.Text, "currentBallToCollect: (\\w+)").Groups [1].Value;
		for (int i = 0; i < 20; i++) {
			GameObject ball = UnityHost.RootObjects.Where (go => go.name == kind + "(Clone)" && go.activeInHierarchy)
				.OrderBy (go => Vector3.Distance (go.transform.position, car.position)).FirstOrDefault ();
			if (ball == null)
				break;
			Drive (s, car, ball.transform);
			s.Wait (0.3f);
		}
		// Collected balls end up as children of the car, and five of the asked kind are expected.
		Assert.Equal (5, car.Cast<Transform> ().Count (t => t.name == kind + "(Clone)"));
		string form = Regex.Match (s.Text, "currentGeometricFormToWin: (\\w+)").Groups [1].Value;
		Drive (s, car, Session.Find (form == "Circle" ? "Triangle" : "Circle").transform);
		s.Wait (3.5f);
		Assert.Contains ("BAD GEOMETRIC FORM", s.Text);
		Drive (s, car, Session.Find (form).transform);
		s.Wait (1.5f);
		Assert.Equal ("two", Session.Find ("MainCamera/CountDown").GetComponent<EduUtils.Visual.ObjectSequence> ().CurrentChild.name);
		s.Wait (3f);
		Assert.Contains ("END GAME GOOD", s.Text);
		Assert.Contains ("[analytics] gameOver {game=CollectBalls, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
