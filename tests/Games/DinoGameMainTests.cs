/*
 * Plays the dinosaur dig. Asked turns the counts of shown red and blue dots into the path of the
 * asked grid cell, and Dig clicks a cell three times with pauses. The test digs one wrong cell
 * first. It then digs asked cells until each assembler level shows, and drags every loose bone
 * onto the skeleton part of the same name.
 */
using UnityEngine;
using Xunit;

public class DinoGameMainTests
{
	/// <summary>How many dots of the row are shown: the asked column (red) or row (blue).</summary>
	static int Shown (string dots)
	{
		int n = 0;
		foreach (Transform dot in Session.Find (dots).transform)
			if (dot.gameObject.activeSelf)
				n++;
		return n;
	}

	static string Asked ()
	{
		return "Grid/Column" + Shown ("RedDots") + "/Cell" + Shown ("BlueDots");
	}

	static void Dig (Session s, string cell)
	{
		for (int i = 0; i < 3; i++) {
			s.Click (cell);
			s.Wait (0.7f);
		}
		s.Wait (2.5f);
	}

	[Fact]
	public void DiggingTheAskedBonesAndAssemblingThreeSkeletonsEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("DinoGameMain");
		// Column1/Cell1 is the wrong cell unless it is the asked one, in which case Column2/Cell1
		// is used.
		string asked = Asked (), wrong = asked == "Grid/Column1/Cell1" ? "Grid/Column2/Cell1" : "Grid/Column1/Cell1";
		Dig (s, wrong);
		Assert.False (Session.Find (wrong + "/hideThis").activeSelf);
		Assert.Equal (asked, Asked ());
		for (int lvl = 1; lvl <= 3; lvl++) {
			GameObject level = Session.Find ("Assembler/Level" + lvl);
			// At most six digs per level; digging stops early once the level's assembler shows.
			for (int bone = 0; bone < 6 && !level.activeInHierarchy; bone++)
				Dig (s, Asked ());
			s.Wait (1.5f);
			foreach (Transform loose in Session.Find ("Assembler/Level" + lvl + "/Bones").transform) {
				s.Click ("Assembler/Level" + lvl + "/Bones/" + loose.name);
				s.Click ("Assembler/Level" + lvl + "/Skeleton/" + loose.name);
				s.Wait (0.7f);
			}
			s.Wait (3f);
			// Every level's line stays in the log, so after level n there must be n of them.
			Assert.Equal (lvl, s.Log.FindAll (l => l == "All bones matched!").Count);
		}
		Assert.True (s.WaitFor ("[scene] GameEndScreen", 3f));
		Assert.Contains ("end game good!", s.Text);
		Assert.Contains ("[analytics] gameOver {game=DinoGameMain, state=1}", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
