/*
 * Plays RobotNumbers to its good end. It makes one wrong bulb click, then runs up to nine rounds
 * that click every grid bulb named after the dots under the current RobotDot child. Finally it
 * checks the good-end line, the gameOver analytics event and the end scene, with no logged
 * exception.
 */
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class RobotNumbersTests
{
	[Fact]
	public void DrawingEveryNumberEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("RobotNumbers");
		s.Click ("Grid/Bulb (5)");
		Assert.Contains ("BAD CLICK", s.Text);
		Assert.True (Session.Find ("RobotDot").activeSelf);
		s.Wait (0.6f);
		// Nine only caps the loop; it stops as soon as GameEndScreen appears in the text.
		for (int round = 0; round < 9 && !s.Text.Contains ("GameEndScreen"); round++) {
			GameObject dots = Session.Find ("RobotDot").GetComponent<ObjectSequence> ().CurrentChild;
			foreach (Transform dot in dots.transform)
				s.Click ("Grid/" + dot.name);
			Assert.Contains ("NUMBER COMPLETE", s.Text);
			s.Wait (1.5f);
			Assert.True (Session.Find ("Grid/" + dots.transform.GetChild (0).name + "/Colors").activeSelf);
			s.Wait (1.5f);
			if (round == 0)
				Assert.NotSame (dots, Session.Find ("RobotDot").GetComponent<ObjectSequence> ().CurrentChild);
		}
		Assert.Contains ("END GAME GOOD", s.Text);
		Assert.Contains ("[analytics] gameOver {game=RobotNumbers, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
