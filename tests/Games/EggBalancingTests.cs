/*
 * Plays ten egg rounds, each holding the pointer on the background just long enough for the egg to
 * reach the good egg's x scale.
 */
using UnityEngine;
using Xunit;

public class EggBalancingTests
{
	[Fact]
	public void GrowingEggsToTheGoodSizeEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("EggBalancing");
		for (int i = 0; i < 10; i++) {
			// The egg grows 0.002 a frame while the button is held.
			float good = Session.Find ("Rope2/Pan/GoodEgg").transform.localScale.x;
			s.Down ("Background");
			// Frames held are good / 0.002 minus one, at 60 a second; a good scale of 1.2 gives
			// 599 frames, about 9.98 s.
			s.Wait ((good / 0.002f - 1f) / 60f);
			s.Up ();
			s.Wait (4f);
			if (i == 0)
				Assert.Contains ("GOOD WEIGHT", s.Text);
		}
		Assert.Contains ("[analytics] gameOver {game=EggBalancing, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
