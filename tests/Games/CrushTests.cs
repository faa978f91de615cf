using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CrushTests
{
	const int R = CrushScene.Rows, C = CrushScene.Cols;

	/// <summary>The cells (row * C + col) in lines of three or more alike through n.</summary>
	static IEnumerable<int> Runs (Sprite[] b, int n)
	{
		foreach (int d in new[] { 1, C }) {
			var line = new List<int> { n };
			foreach (int s in new[] { -d, d })
				for (int k = n + s; k >= 0 && k < R * C && (d == C || k / C == n / C) && b [k] == b [n]; k += s)
					line.Add (k);
			if (line.Count >= 3)
				foreach (int k in line)
					yield return k;
		}
	}

	/// <summary>The swaps of unlike neighbours a and c, each with the cells of the lines it makes.</summary>
	static IEnumerable<(int a, int c, List<int> runs)> Swaps (Sprite[] b)
	{
		for (int a = 0; a < R * C; a++)
			foreach (int c in new[] { a % C < C - 1 ? a + 1 : a, a + C < R * C ? a + C : a }.Where (c => b [c] != b [a])) {
				var t = (Sprite[])b.Clone ();
				(t [a], t [c]) = (b [c], b [a]);
				yield return (a, c, Runs (t, a).Concat (Runs (t, c)).ToList ());
			}
	}

	[Fact]
	public void AfterAMatchThePiecesFallOntoTheirCells ()
	{
		var s = new Session ();
		s.Load ("Crush");
		s.Wait (3f);
		Func<int, string> path = n => "Grid/Row" + n / C + "/Cell" + n % C;
		Func<int, Transform> cell = n => Session.Find (path (n)).transform;
		Sprite[] b = Enumerable.Range (0, R * C).Select (n => cell (n).GetChild (0).GetComponent<SpriteRenderer> ().sprite).ToArray ();
		// the swap of unlike neighbours that makes the lowest line, so pieces above it fall
		var m = Swaps (b).Where (w => w.runs.Count > 0).OrderByDescending (w => w.runs.Max () / C).First ();
		Assert.True (m.runs.Max () / C > 0);
		s.Click (path (m.a));
		s.Click (path (m.c));
		// then until every cell holds one piece, neither falling nor exploding
		s.Wait (1f);
		Func<Transform, bool> busy = p => p.GetComponent<CrushCandyElement> ().isFalling || p.GetChild (0).gameObject.activeSelf;
		for (int i = 0; i < 40 && Enumerable.Range (0, R * C).Any (n => cell (n).childCount != 1 || busy (cell (n).GetChild (0))); i++)
			s.Wait (0.25f);
		for (int n = 0; n < R * C; n++)
			Assert.True (cell (n).GetChild (0).position == cell (n).position, cell (n).GetChild (0).name + " at " + cell (n).GetChild (0).position + ", its cell at " + cell (n).position);
	}

	[Fact]
	public void SwapsFreeTheChestSymbolsUntilTheGameEnds ()
	{
		var s = new Session ();
		s.Load ("Crush");
		Func<int, string> cell = n => "Grid/Row" + n / C + "/Cell" + n % C;
		for (int step = 0, moves = 0; step < 8000 && !s.Text.Contains ("GameEndScreen"); step++, s.Wait (0.25f)) {
			// the next slot is the first whose symbol has not flown from the board to the chest
			int next = UnityHost.RootObjects.Count (g => g.name.StartsWith ("candy") && g.transform.childCount > 1), target = -1;
			Transform slot = Session.Find ("Chest/Slot" + Math.Min (next + 1, 3)).transform;
			var b = new Sprite[R * C];
			for (int n = 0; n < R * C && next < 3 && slot.childCount > 0; n++) {
				Transform c = Session.Find (cell (n)).transform, p = c.childCount > 0 ? c.GetChild (0) : null;
				if (p == null || p.localPosition != Vector3.zero || p.GetChild (0).gameObject.activeSelf)
					break;
				b [n] = p.GetComponent<SpriteRenderer> ().sprite;
				target = p.Find (slot.GetChild (0).name) != null ? n : target;
			}
			if (b [R * C - 1] == null)
				continue;
			// swaps of unlike neighbours: first one that frees the symbol, else the lowest line
			var swaps = Swaps (b).Select (w => new[] { w.a, w.c, w.runs.Count == 0 ? 999 : w.runs.Contains (target == w.a ? w.c : target == w.c ? w.a : target) ? -99 : -w.runs.Max () / C }).ToList ();
			int[] m = moves++ == 0 ? swaps.First (w => w [2] == 999) : swaps.OrderBy (w => w [2]).First ();
			s.Click (cell (m [0]));
			s.Click (cell (m [1]));
		}
		Assert.Contains ("Bad click!\n[sound] bad", s.Text);
		Assert.Contains ("All symbols on chest", s.Text);
		Assert.Contains ("[analytics] gameOver {game=Crush, state=1}\n[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
