/*
 * Plays five rounds of the colour shooter through a Session. Each round reads the asked colour
 * from the log, then clicks every shown bubble of that colour, with one wrong click in the first
 * round. The count and the click path both rely on each bubble's current ObjectSequence child
 * being named after its colour.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class ColorShooterTests
{
	/// <summary>The bubbles of this colour flying or falling on the screen.</summary>
	static int Shown (string color)
	{
		return UnityHost.RootObjects.Count (go => go.name == "Bubble(Clone)" && go.transform.position.y > -2.9f
			&& go.GetComponent<ObjectSequence> ().CurrentChild.name == color);
	}

	/// <summary>The colour asked in this round, once its shooting starts.</summary>
	static string Asked (Session s, int round)
	{
		// Waits up to 900 steps of 1/60 s, about 15 s. Earlier rounds' lines stay in the log, so
		// round n is found once n matches exist and takes the nth; otherwise the result is null.
		for (int frame = 0; frame < 900; frame++, s.Wait (1f / 60f)) {
			MatchCollection asked = Regex.Matches (s.Text, "Started shooting: (\\w+)");
			if (asked.Count >= round)
				return asked [round - 1].Groups [1].Value;
		}
		return null;
	}

	[Fact]
	public void ClickingTheAskedColourForFiveRoundsEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("ColorShooter");
		for (int round = 1; round <= 5; round++) {
			string color = Asked (s, round);
			Assert.NotNull (color);
			s.Wait (round == 1 ? 1.2f : 2.5f);
			if (round == 1) {
				// Wrong move while the cannon is still shooting.
				string wrong = new[] { "red", "green", "blue", "yellow" }.First (c => c != color && Shown (c) > 0);
				s.Click ("Bubble(Clone)/" + wrong);
				Assert.Contains ("[sound] bubbleBad", s.Text);
				s.Wait (1.3f);
			}
			// The count is taken once before clicking, so one click per bubble counted must leave
			// none of that colour.
			for (int n = Shown (color); n > 0; n--)
				s.Click ("Bubble(Clone)/" + color);
			Assert.Equal (0, Shown (color));
		}
		Assert.True (s.WaitFor ("[scene] GameEndScreen", 10f));
		Assert.Contains ("end game good!", s.Text);
		Assert.Contains ("[analytics] gameOver {game=ColorShooter, state=1}", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
