/*
 * Plays three levels of a memory game. Face reads, without flipping, whether a card's front is a
 * job and which ObjectSequence index that face has. A job card pairs with the object card of the
 * same index. For each job card the test finds that object card and clicks both backs.
 */
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class MemoryGameTests
{
	/// <summary>The face a card will show when flipped: its job, or the object of a job.</summary>
	static int Face (string card, out bool isJob)
	{
		GameObject job = Session.Find (card + "/Front/Job");
		isJob = job.activeSelf;
		GameObject face = isJob ? job : Session.Find (card + "/Front/Object");
		return face.GetComponent<ObjectSequence> ().CurrentChildIndex;
	}

	[Fact]
	public void MatchingEveryJobWithItsObjectClearsThreeLevelsAndEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("MemoryGame");
		for (int lvl = 1; lvl <= 3; lvl++) {
			string level = "Level" + lvl + "/Card";
			// Level n has 2 + 2n cards: 4, 6 and 8.
			int cards = 2 + lvl * 2;
			for (int i = 1; i <= cards; i++) {
				bool isJob, otherIsJob;
				int face = Face (level + i, out isJob);
				if (!isJob)
					continue;
				int other = 1;
				// Skips the card itself, cards of another index, and other job cards.
				while (other == i || Face (level + other, out otherIsJob) != face || otherIsJob)
					other++;
				if (i == 1) {
					s.Click (level + i + "/Back");
					// Card 2 is the wrong partner unless it is the match, in which case card 3 is
					// used.
					s.Click (level + (other == 2 ? 3 : 2) + "/Back");
					s.Wait (1.5f);
					Assert.Contains ("BAD MATCH", s.Text);
				}
				s.Click (level + i + "/Back");
				s.Click (level + other + "/Back");
				s.Wait (1f);
			}
			if (lvl < 3)
				Assert.True (Session.Find ("Level" + (lvl + 1)).activeSelf);
		}
		Assert.Contains ("[analytics] gameOver {game=MemoryGame, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
