/*
 * Plays WhackAMole by reading the last spoken letter from the log and hitting raised moles that
 * show a different letter, after one deliberate hit on a matching mole. Up to 300 steps of 0.3
 * seconds run until the end scene. The test then expects at least 20 good hits and four letters to
 * avoid.
 */
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class WhackAMoleTests
{
	/// <summary>The first raised mole that shows (or doesn't show) the letter last spoken.</summary>
	static string Mole (Session s, bool spoken)
	{
		// Substring(14, 1) takes the character right after the 14-character prefix "[sound]
		// letter", so "[sound] letterB" gives "B".
		string letter = s.Log.Last (l => l.StartsWith ("[sound] letter")).Substring (14, 1);
		for (int i = 1; i <= 6; i++) {
			GameObject mole = Session.Find ("Moles/Mole" + i);
			if (mole.activeSelf && (mole.GetComponent<ObjectSequence> ().CurrentChild.name == letter) == spoken)
				return "Moles/Mole" + i;
		}
		return null;
	}

	[Fact]
	public void WhackingTheOtherLettersThroughFourLettersEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("WhackAMole");
		s.Wait (1.3f);
		s.Click (Mole (s, true));
		s.Wait (0.3f);
		Assert.Contains ("BAD HIT", s.Text);
		for (int t = 0; t < 300 && !s.Text.Contains ("[scene] GameEndScreen"); t++) {
			string mole = Mole (s, false);
			if (mole != null)
				s.Click (mole);
			s.Wait (0.3f);
		}
		Assert.True (s.Log.Count (l => l == "GOOD HIT") >= 20);
		Assert.Equal (4, s.Log.Count (l => l.StartsWith ("Letter to avoid: ")));
		Assert.Contains ("[analytics] gameOver {game=WhackAMole, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
