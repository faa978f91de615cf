/*
 * Drives TransportController by time and position. WaitUntilPast steps the session a sixtieth of a
 * second at a time until a vehicle's x reaches a mark, and Pick clicks a garage button by the
 * picture it shows. The first test jumps the cart, sends the wrong and then the right picture to
 * House1, jumps the boat, picks the plane at House2 and clicks it twice to reach the end scene.
 * The second test jumps into the rock and checks that the cart does not rise afterwards.
 */
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class TransportControllerTests
{
	static void WaitUntilPast (Session s, string vehicle, float x)
	{
		while (Session.Find (vehicle).transform.position.x < x)
			s.Wait (1f / 60f);
	}

	// Clicks the garage button showing the picture (or, with right false, one that does not).
	static void Pick (Session s, string house, string picture, bool right = true)
	{
		foreach (Transform button in Session.Find (house).transform)
			if ((button.GetComponent<ObjectSequence> ().CurrentChild.name == picture) == right) {
				s.Click (house + "/" + button.name);
				return;
			}
	}

	[Fact]
	public void CartBoatAndPlaneReachTheirHousesToTheEnd ()
	{
		Session s = new Session ();
		s.Load ("TransportController");
		WaitUntilPast (s, "Cart", 7.5f);
		s.Key (KeyCode.Space);
		Assert.True (s.WaitFor ("[sound] good", 8f));
		s.Wait (1f);
		Pick (s, "House1", "Boat", false);
		Assert.Contains ("Playing bad sound!", s.Text);
		Pick (s, "House1", "Boat");
		WaitUntilPast (s, "Boat", 51.5f);
		Assert.Contains ("[sound] boat", s.Text);
		s.Key (KeyCode.Space);
		s.Wait (7f);
		Pick (s, "House2", "Plane");
		WaitUntilPast (s, "Plane", 84f);
		s.Click ("Plane");
		WaitUntilPast (s, "Plane", 88f);
		s.Click ("Plane");
		Assert.True (s.WaitFor ("[scene] GameEndScreen", 5f));
		Assert.Contains ("End game good!", s.Text);
		Assert.DoesNotContain ("Bad collision layer!", s.Text);
		Assert.Contains ("[analytics] gameOver {game=TransportController, state=1}", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}

	[Fact]
	public void ACartThatCrashesWhileJumpingStartsAgainAtRest ()
	{
		Session s = new Session ();
		s.Load ("TransportController");
		// A jump just before the rock hits it on the way up.
		WaitUntilPast (s, "Cart", 8.8f);
		s.Key (KeyCode.Space);
		Assert.True (s.WaitFor ("Bad collision layer!", 1f));
		float startY = Session.Find ("Cart").transform.position.y;
		s.Wait (0.5f);
		Assert.True (Session.Find ("Cart").transform.position.y <= startY + 0.01f, "the cart rose to " + Session.Find ("Cart").transform.position);
	}
}
