using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchSilabesTests
{
	static readonly string[] Levels = { "One", "Two", "Three", "Four" };

	/// <summary>The level (1 to 4) of the image in a cell, 0 when the cell is empty.</summary>
	static int Level (string cell)
	{
		Transform t = Session.Find (cell).transform;
		return t.childCount == 0 ? 0 : System.Array.FindIndex (Levels, l => t.GetChild (0).name.Contains (l)) + 1;
	}

	[Fact]
	public void JoiningImagesUpToFoursForFourTurnsEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("MatchSilabes");
		s.Wait (0.5f);
		List<string> cells = new List<string> ();
		for (int r = 1; r <= 3; r++)
			for (int c = 1; c <= 5; c++)
				cells.Add ("Grid/Row" + r + "/Cell" + c);
		int turns = 0;
		for (int move = 0; move < 100 && !s.Text.Contains ("[scene] GameEndScreen"); move++) {
			List<string> full = cells.Where (c => Level (c) > 0).ToList ();
			if (move == 0) {
				s.Click (full [0]);
				s.Click (full.First (c => Level (c) != Level (full [0])));
				s.Wait (0.5f);
				Assert.DoesNotContain ("change the 2 images", s.Text);
			}
			// The highest two equal images, else one image moved to an empty cell.
			string[] pair = full.SelectMany (a => full.Where (b => b != a && Level (b) == Level (a)).Select (b => new[] { a, b }))
				.OrderByDescending (p => Level (p [0])).FirstOrDefault ();
			bool four = pair != null && Level (pair [0]) == 4;
			pair = pair ?? new[] { full [0], cells.First (c => Level (c) == 0) };
			s.Click (pair [0]);
			s.Click (pair [1]);
			s.Wait (four ? 2.5f : 0.5f);
			if (four && ++turns == 1)
				Assert.Equal (2f, Session.Find ("Monkey").transform.position.y, 3);
		}
		Assert.Equal (4, turns);
		Assert.Contains ("END GAME GOOD", s.Text);
		Assert.Contains ("[analytics] gameOver {game=MatchSilabes, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
