/*
 * Leads the ladybug with the mouse. Walk puts the pointer at most 2 units ahead of the bug every
 * 0.4 s, for up to 20 steps, until the bug is within 0.3 units of the target. The test first walks
 * onto Bad1, then to each Good item of three levels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PacmanPuzzleTests
{
	/// <summary>Leads the ladybug with the mouse, never more than 2 units ahead of it.</summary>
	static void Walk (Session s, Transform bug, Vector3 to)
	{
		for (int i = 0; i < 20 && Vector3.Distance (bug.position, to) > 0.3f; i++) {
			// For a target 5 units away, the point lies 2 units along the way; from 1.5 units
			// away, the point is the target itself.
			s.Move (bug.position + Vector3.ClampMagnitude (to - bug.position, 2f));
			s.Wait (0.4f);
		}
	}

	[Fact]
	public void EatingEveryGoodItemOfThreeLevelsEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("PacmanPuzzle");
		Transform bug = Session.Find ("Ladybug").transform;
		Walk (s, bug, Session.Find ("Level1/Bad1").transform.position);
		Assert.Contains ("BAD ITEM PICKED", s.Text);
		for (int lvl = 1; lvl <= 3; lvl++) {
			Transform level = Session.Find ("Level" + lvl).transform;
			// ToList takes the Good children before any walking starts. The item != null check
			// ends the tries once Unity reports the object destroyed.
			foreach (Transform item in level.Cast<Transform> ().Where (t => t.name.StartsWith ("Good")).ToList ())
				for (int tries = 0; tries < 5 && item != null; tries++)
					Walk (s, bug, item.position);
			s.Wait (1.5f);
			if (lvl < 3)
				Assert.True (Session.Find ("Level" + (lvl + 1)).activeSelf);
		}
		Assert.Contains ("END GAME GOOD", s.Text);
		Assert.Contains ("[analytics] gameOver {game=PacmanPuzzle, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
