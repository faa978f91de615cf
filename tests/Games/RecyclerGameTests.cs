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
		s.Click ("Item(Clone)"); // the first press only arms pickup
		for (int i = 0; i < 100 && !s.Text.Contains ("[scene] GameEndScreen"); i++) {
			GameObject item = GameObject.Find ("Item(Clone)");
			if (item != null && item.transform.position.x < 8.5f) {
				string kind = item.GetComponent<ObjectSequence> ().CurrentChild.name.Split ('_') [0];
				s.Down ("Item(Clone)");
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
}
