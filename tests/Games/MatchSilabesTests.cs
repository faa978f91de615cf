using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class MatchSilabesTests
{
	static readonly string[] Levels = { "One", "Two", "Three", "Four" };
	static readonly List<string> Cells = Enumerable.Range (1, 3)
		.SelectMany (r => Enumerable.Range (1, 5).Select (c => "Grid/Row" + r + "/Cell" + c)).ToList ();

	/// <summary>The level (1 to 4) of the image in a cell, 0 when the cell is empty.</summary>
	static int Level (string cell)
	{
		Transform t = Session.Find (cell).transform;
		return t.childCount == 0 ? 0 : System.Array.FindIndex (Levels, l => t.GetChild (0).name.Contains (l)) + 1;
	}

	/// <summary>The cells of the highest two equal images, null when no two are equal.</summary>
	static string[] Pair ()
	{
		List<string> full = Cells.Where (c => Level (c) > 0).ToList ();
		return full.SelectMany (a => full.Where (b => b != a && Level (b) == Level (a)).Select (b => new[] { a, b }))
			.OrderByDescending (p => Level (p [0])).FirstOrDefault ();
	}

	/// <summary>Joins the highest two equal images, else moves one image to an empty cell, until the
	/// game ends; checks the monkey after the first turn and returns the turns played.</summary>
	static int PlayToTheEnd (Session s)
	{
		int turns = 0;
		for (int move = 0; move < 100 && !s.Text.Contains ("[scene] GameEndScreen"); move++) {
			string[] pair = Pair ();
			bool four = pair != null && Level (pair [0]) == 4;
			pair = pair ?? new[] { Cells.First (c => Level (c) > 0), Cells.First (c => Level (c) == 0) };
			s.Click (pair [0]);
			s.Click (pair [1]);
			s.Wait (four ? 2.5f : 0.5f);
			if (four && ++turns == 1)
				Assert.Equal (2f, Session.Find ("Monkey").transform.position.y, 3);
		}
		return turns;
	}

	static void AssertEnded (Session s, int turns)
	{
		Assert.Equal (4, turns);
		Assert.Contains ("END GAME GOOD", s.Text);
		Assert.Contains ("[analytics] gameOver {game=MatchSilabes, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}

	[Fact]
	public void JoiningImagesUpToFoursForFourTurnsEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("MatchSilabes");
		s.Wait (0.5f);
		List<string> full = Cells.Where (c => Level (c) > 0).ToList ();
		s.Click (full [0]);
		s.Click (full.First (c => Level (c) != Level (full [0])));
		s.Wait (0.5f);
		Assert.DoesNotContain ("change the 2 images", s.Text);
		AssertEnded (s, PlayToTheEnd (s));
	}

	[Fact]
	public async Task AFullGridTakesNoNewImageAndThePlayGoesOn ()
	{
		// Run in a task, so that a game that hangs fails the case instead of the whole run.
		await Task.Run (() => {
			Session s = new Session ();
			s.Load ("MatchSilabes");
			s.Wait (0.5f);
			while (Cells.Any (c => Level (c) == 0)) {
				s.Click (Cells.First (c => Level (c) > 0));
				s.Click (Cells.First (c => Level (c) == 0));
				s.Wait (0.5f);
			}
			// Two equal images join; before they do, another image goes to the cell the first one left.
			string[] pair = Pair ();
			s.Click (pair [0]);
			s.Click (pair [1]);
			s.Click (Cells.First (c => c != pair [1] && Level (c) > 0));
			s.Click (pair [0]);
			s.Wait (0.5f);
			Assert.All (Cells, c => Assert.True (Level (c) > 0));
			AssertEnded (s, PlayToTheEnd (s));
		}).WaitAsync (TimeSpan.FromSeconds (60));
	}
}
