/*
 * Places three puzzles piece by piece. Each pass collects the pieces standing within 0.1 of x = 6,
 * clicks each one and then the puzzle's piece of the same name, and waits for the next deal until
 * none is left. In the first puzzle each pass also tries a wrong place, which must not log a use.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleGameTests
{
	[Fact]
	public void PlacingEveryPieceOfThreePuzzlesEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("PuzzleGame");
		for (int p = 1; p <= 3; p++) {
			string puzzle = "Puzzle" + p + "/";
			Assert.True (Session.Find ("Puzzle" + p).activeSelf);
			s.Wait (1.2f);
			while (true) {
				// The pieces dealt to the tray on the right.
				string[] tray = UnityHost.RootObjects.Where (g => g.name.StartsWith ("Piece") && Mathf.Abs (g.transform.position.x - 6f) < 0.1f)
					.Select (g => g.name).ToArray ();
				if (tray.Length == 0)
					break;
				if (p == 1) {
					s.Click (tray [0]);
					// The wrong place is Piece1, or Piece2 when the tray piece is Piece1.
					s.Click (puzzle + (tray [0] == "Piece1" ? "Piece2" : "Piece1"));
					Assert.DoesNotContain ("used:", s.Text);
					s.Click (tray [0]);
				}
				foreach (string piece in tray) {
					s.Click (piece);
					s.Click (puzzle + piece);
				}
				s.Wait (1.5f);
			}
		}
		Assert.Contains ("used: 1 out of:1", s.Text);
		Assert.Contains ("[analytics] gameOver {game=PuzzleGame, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
