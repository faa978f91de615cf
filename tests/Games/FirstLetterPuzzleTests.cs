using System.Linq;
using UnityEngine;
using Xunit;

public class FirstLetterPuzzleTests
{
	// A picture that reached its letter shows no arrow (child 0 of its arrows is the Box).
	static bool Pointing (string pic)
	{
		Transform arrows = Session.Find (pic + "/Arrows").transform;
		return Enumerable.Range (1, 4).Any (i => arrows.GetChild (i).gameObject.activeSelf);
	}

	[Fact]
	public void PicturesSteppedToTheirLettersClearThreeLevels ()
	{
		Session s = new Session ();
		s.Load ("FirstLetterPuzzle");
		// The second picture runs into the first one standing in its way.
		s.Click ("Level1/Pic1/Picture");
		s.Click ("Level1/Pic1/Picture");
		for (int i = 0; i < 3; i++)
			s.Click ("Level1/Pic2/Picture");
		Assert.Contains ("[sound] bad", s.Text);
		// Level 1's third picture has no letter: the level ends without it.
		int[] pictures = { 2, 2, 3 };
		for (int level = 1; level <= 3; level++) {
			for (int pic = 1; pic <= pictures [level - 1]; pic++) {
				string path = "Level" + level + "/Pic" + pic;
				for (int clicks = 0; !s.Text.Contains ("GameEndScreen") && Pointing (path) && clicks < 10; clicks++)
					s.Click (path + "/Picture");
			}
			s.Wait (2f);
			if (level < 3)
				Assert.True (Session.Find ("Level" + (level + 1)).activeSelf);
		}
		Assert.Equal (7, s.Log.Count (l => l == "GOOD MOVE"));
		Assert.Contains ("[analytics] gameOver {game=FirstLetterPuzzle, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}

	[Fact]
	public void ReplayPutsBackTheArrowOfAPictureThatStartsOnAPathModifier ()
	{
		Session s = new Session ();
		s.Load ("FirstLetterPuzzle");
		// Pic3 starts pointing Left on PathModifier_Up. Every mouse event over the replay button
		// replays, so the modifier's turn comes last only when the mouse leaves the button before the
		// next physics step. Each pass takes seven frames, so in six passes the mouse passes over the
		// button at each frame of the six-frame physics cycle.
		Transform arrows = Session.Find ("Level1/Pic3/Arrows").transform;
		for (int i = 0; i < 6; i++) {
			s.Click ("Level1/Pic3/Picture");
			s.Move ("Level1/replay");
			s.Move (Vector3.zero);
			s.Wait (2f / 60f);
			Assert.Equal (new Vector3 (4.5f, -3f, -1f), arrows.position);
			Assert.True (arrows.Find ("Left").gameObject.activeSelf);
			Assert.False (arrows.Find ("Up").gameObject.activeSelf);
		}
	}
}
