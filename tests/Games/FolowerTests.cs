/*
 * Steers the follower by holding the mouse at points relative to the camera. Aiming straight ahead
 * first runs into a pillar. Aiming up, down and up again then passes the pillars until the end
 * screen shows, with a single bad sound in the whole log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FolowerTests
{
	// Holds the mouse at a point of the screen, given from the camera's centre in world units.
	static void Aim (Session s, float x, float y)
	{
		// The 10 is added to the camera's z; with a camera at z = -10, the point lies at z = 0.
		s.Move (Camera.main.transform.position + new Vector3 (x, y, 10f));
	}

	[Fact]
	public void SteeringPastThePillarsReachesTheEnd ()
	{
		Session s = new Session ();
		s.Load ("Folower");
		Aim (s, 3f, 0f);
		s.Wait (2.5f);
		Assert.Contains ("[sound] bad", s.Text);
		Aim (s, 3f, 3f);
		s.Wait (2f);
		Assert.True (Session.Find ("MainCamera/SCRIPT").transform.position.x > 9f, "past the first pillar");
		Aim (s, 3f, -3f);
		s.Wait (4f);
		Aim (s, 3f, 3f);
		Assert.True (s.WaitFor ("[scene] GameEndScreen", 10f));
		Assert.Single (s.Log.Where (line => line == "[sound] bad"));
		Assert.Contains ("end game good", s.Text);
		Assert.Contains ("[analytics] gameOver {game=Folower, state=1}", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
