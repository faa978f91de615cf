using UnityEngine;
using Xunit;

public class ClockGameTests
{
	// The hour a clock shows, read from its hour hand (0 at twelve, 30 degrees an hour clockwise).
	static int Hour (string clock)
	{
		float z = Session.Find (clock + "/HourHand").transform.eulerAngles.z;
		return Mathf.RoundToInt ((360f - z) / 30f) % 12;
	}

	[Fact]
	public void FourQuestionsEndTheGame ()
	{
		Session s = new Session ();
		s.Load ("ClockGame");
		float[] handTrips = { 6.2f, 8.2f, 10.2f, 10.2f };
		for (int round = 0; round < 4; round++) {
			s.Wait (handTrips [round]);
			int[] clicks = new int[3];
			for (int i = 0; i < 3; i++)
				if (Session.Find ("Hand/Clock" + (i + 1)).GetComponent<SpriteRenderer> ().color.a > 0f)
					clicks [i] = (Hour ("Hand/Clock" + (i + 1)) - Hour ("Shelf/Clock" + (i + 1)) + 12) % 12;
			for (int k = 0; k < 12; k++) {
				for (int i = 0; i < 3; i++)
					if (clicks [i] > k)
						s.Click ("Shelf/Clock" + (i + 1));
				if (clicks [0] > k || clicks [1] > k || clicks [2] > k)
					s.Wait (1.6f);
			}
			int before = s.Log.Count;
			s.Click ("CheckButton");
			string answer = string.Join ("\n", s.Log.GetRange (before, s.Log.Count - before));
			Assert.Contains ("[sound] good", answer);
			Assert.DoesNotContain ("[sound] bad", answer);
		}
		s.Wait (1f);
		Assert.Contains ("[analytics] gameOver {game=ClockGame, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}

	[Fact]
	public void ACheckStopsTheWatchAndClocksTurnBackwardsAcrossTwelveInTheirHours ()
	{
		Session s = new Session ();
		s.Load ("ClockGame");
		// The countdown starts when the hand is back at 6 s; a check 2 s later stops it, and the
		// indicators stay lit until the next question's countdown.
		s.Wait (8f);
		s.Click ("CheckButton");
		s.Wait (2.5f);
		for (int i = 1; i <= 5; i++)
			Assert.Equal (1f, Session.Find ("StopWatch/Indicator" + i).GetComponent<SpriteRenderer> ().color.a);

		// From 10 to 3 the hands turn through five hours, 7.5 s at 1.5 s an hour.
		Clock clock = Session.Find ("Shelf/Clock3").GetComponent<Clock> ();
		clock.setTime (10);
		s.Wait (15.1f);
		clock.setTime (3);
		s.Wait (7.6f);
		Assert.True (clock.canChange);
		Assert.Equal (3, Hour ("Shelf/Clock3"));
	}
}
