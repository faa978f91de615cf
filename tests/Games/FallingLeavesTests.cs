/*
 * Plays the leaf catch with the keyboard. A long press of A lets the first leaf fall past the
 * basket. Each later pass waits for a leaf under the tree to drop below y = 2.9, moves the basket
 * beneath it with the arrow keys, and waits until the leaf leaves the tree.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FallingLeavesTests
{
	[Fact]
	public void CatchingSevenLeavesEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("FallingLeaves");
		Transform tree = Session.Find ("Tree").transform, basket = Session.Find ("basket").transform;
		// Wrong move: the basket runs to the far left and lets the first leaf fall.
		s.Key (KeyCode.A, "down");
		s.Wait (1.6f);
		s.Key (KeyCode.A, "up");
		Assert.True (s.WaitFor ("[sound] leafBad", 5f));
		bool inBasket = false;
		for (int i = 0; i < 10 && !s.Text.Contains ("[scene] GameEndScreen"); i++) {
			Transform leaf = null;
			while (leaf == null && !s.Text.Contains ("[scene] GameEndScreen")) {
				s.Wait (1f / 60f);
				leaf = tree.Cast<Transform> ().FirstOrDefault (t => t.position.y < 2.9f);
			}
			// A null leaf means the end screen came first; a dx of 0 then skips the move.
			float dx = leaf != null ? leaf.position.x - basket.position.x : 0f;
			if (Mathf.Abs (dx) > 0.3f) {
				KeyCode key = dx > 0f ? KeyCode.RightArrow : KeyCode.LeftArrow;
				s.Key (key, "down");
				// The key is held for |dx| / 5 s, so a gap of 2 units holds it for 0.4 s.
				s.Wait (Mathf.Abs (dx) / 5f);
				s.Key (key, "up");
			}
			while (leaf != null && leaf.parent == tree)
				s.Wait (1f / 60f);
			// One leaf landing in the basket is enough for the check after the loop.
			inBasket |= leaf != null && leaf.parent == basket;
		}
		Assert.True (inBasket);
		Assert.Contains ("currentLeavesCount: 6", s.Text);
		Assert.Contains ("END GAME GOOD", s.Text);
		Assert.Contains ("[analytics] gameOver {game=FallingLeaves, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
