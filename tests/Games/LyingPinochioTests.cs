/*
 * Answers the picture quiz: a picture whose name starts with True takes the good button, any other
 * picture the bad one. The first answer is wrong on purpose, which logs a bad click and moves the
 * nose right of x = -2.5. Up to ten right answers then follow until the end screen.
 */
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class LyingPinochioTests
{
	[Fact]
	public void AnsweringEveryPictureEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("LyingPinochio");
		bool first = Session.Find ("Images").GetComponent<ObjectSequence> ().CurrentChild.name.StartsWith ("True");
		s.Click (first ? "BadButton" : "GoodButton");
		Assert.Contains ("BAD CLICK", s.Text);
		Assert.True (Session.Find ("Nose").transform.position.x > -2.5f);
		for (int i = 0; i < 10 && !s.Text.Contains ("GameEndScreen"); i++) {
			string shown = Session.Find ("Images").GetComponent<ObjectSequence> ().CurrentChild.name;
			s.Click (shown.StartsWith ("True") ? "GoodButton" : "BadButton");
			s.Wait (1.5f);
			if (i == 0)
				Assert.NotEqual (shown, Session.Find ("Images").GetComponent<ObjectSequence> ().CurrentChild.name);
		}
		Assert.Contains ("END GAME GOOD", s.Text);
		Assert.Contains ("[analytics] gameOver {game=LyingPinochio, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
