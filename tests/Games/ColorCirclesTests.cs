using System.Linq;
using EduUtils.Visual;
using Xunit;

public class ColorCirclesTests
{
	static bool On (int c, int r)
	{
		return Session.Find ("Circle (" + c + ")/Ring" + r).activeSelf;
	}

	// The top ring (the smallest shown), 0 for an empty circle.
	static int Top (int c)
	{
		return Enumerable.Range (1, 4).LastOrDefault (r => On (c, r));
	}

	static int[] Outer = { 1, 2, 3, 4 };

	static void Drop (Session s, int from, int to)
	{
		s.Click ("Circle (" + from + ")/Base");
		s.Click ("Circle (" + to + ")/Base");
	}

	// Moves the top ring of from onto a circle not in skip whose top ring is larger.
	static bool Move (Session s, int from, params int[] skip)
	{
		int to = Outer.FirstOrDefault (c => c != from && !skip.Contains (c) && Top (c) < Top (from));
		if (to > 0)
			Drop (s, from, to);
		return to > 0;
	}

	[Fact]
	public void FourFullCirclesEndTheGame ()
	{
		Session s = new Session ();
		s.Load ("ColorCircles");
		s.Wait (3f);
		// A ring dropped on a smaller one goes back.
		int a = Outer.First (c => Top (c) > 0), b = Outer.First (c => Top (c) > Top (a)), ta = Top (a), tb = Top (b);
		Drop (s, a, b);
		Assert.Equal (new[] { ta, tb }, new[] { Top (a), Top (b) });
		for (int step = 0, wins = 0; step < 600 && !s.Text.Contains ("[scene] GameEndScreen"); step++) {
			// Build on the circle with the longest run of rings from the largest.
			int t = Outer.OrderByDescending (c => Enumerable.Range (1, 4).TakeWhile (r => On (c, r)).Count ()).First ();
			int need = Enumerable.Range (1, 4).TakeWhile (r => On (t, r)).Count () + 1;
			int middle = Top (0), aim = Session.Find ("Arrow").GetComponent<ObjectSequence> ().CurrentChildIndex + 1;
			if (need > 4) {
				// Won (the circle clears itself), or filled by the middle ring: take one off.
				if (s.Log.Count (l => l == "GOOD CIRCLE") > wins) {
					wins++;
					s.Wait (1.2f);
				} else
					Move (s, t);
				continue;
			}
			int from = Outer.FirstOrDefault (c => c != t && Top (c) == need);
			if (Top (t) >= need && Move (s, t))
				continue;
			if (from > 0) {
				Drop (s, from, t);
				continue;
			}
			if (Outer.Any (c => c != t && On (c, need) && Move (s, c, t)))
				continue;
			if (middle > 0 && Top (aim) >= middle && Move (s, aim, aim == t ? 0 : t))
				continue;
			s.Wait (0.3f);
		}
		Assert.Equal (4, s.Log.Count (l => l == "GOOD CIRCLE"));
		Assert.Contains ("[analytics] gameOver {game=ColorCircles, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
