/*
 * Drags recycled items onto belts. An item's kind is its ObjectSequence child name up to the first
 * underscore. The belt for a kind sits at x = -6, y = 3 - 2 × its index in the kinds list. The
 * second test drops an item on the next kind's belt, clicks empty space, and checks that the
 * rejected item still goes back.
 */
using System;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class RecyclerGameTests
{
	[Fact]
	public void DraggingItemsToTheirBeltsEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("RecyclerGame");
		for (int i = 0; i < 100 && !s.Text.Contains ("[scene] GameEndScreen"); i++) {
			GameObject item = GameObject.Find ("Item(Clone)");
			// Only an item that has come left of x = 8.5 is dragged; otherwise the pass just
			// waits.
			if (item != null && item.transform.position.x < 8.5f) {
				string kind = item.GetComponent<ObjectSequence> ().CurrentChild.name.Split ('_') [0];
				s.Down ("Item(Clone)");
				// Index 0 drops at y = 3, index 1 at y = 1 and index 2 at y = -1.
				s.Move (new Vector3 (-6f, 3f - 2f * Array.IndexOf (RecyclerGameScene.Kinds, kind), 0f));
				s.Up ();
			}
			s.Wait (1.5f);
			if (i == 0)
				Assert.Contains ("GOOD ITEM", s.Text);
		}
		Assert.Contains ("[analytics] gameOver {game=RecyclerGame, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}

	[Fact]
	public void AClickOnEmptySpaceDoesNotStopARejectedItemGoingBack ()
	{
		Session s = new Session ();
		s.Load ("RecyclerGame");
		GameObject item = GameObject.Find ("Item(Clone)");
		string kind = item.GetComponent<ObjectSequence> ().CurrentChild.name.Split ('_') [0];
		// Taking the next kind, wrapping past the last, gives a belt other than the item's own
		// whenever there are at least two kinds.
		int wrong = (Array.IndexOf (RecyclerGameScene.Kinds, kind) + 1) % RecyclerGameScene.Kinds.Length;
		s.Down ("Item(Clone)");
		s.Move (new Vector3 (-6f, 3f - 2f * wrong, 0f));
		s.Up ();
		Assert.True (s.WaitFor ("BAD ITEM", 3f));
		s.Move (new Vector3 (0f, -4.5f, 0f)); // below the belts, on no item
		s.Down (null);
		s.Up ();
		s.Wait (0.8f);
		// An x above 4 shows the item went back toward the right after the empty click.
		Assert.True (item.transform.position.x > 4f, "the rejected item is at " + item.transform.position);
	}
}
