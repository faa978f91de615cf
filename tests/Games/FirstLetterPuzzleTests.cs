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
}
