/*
 * Builds the TowerBuilder tower with seven clicks on Base. Each click waits until the crane holds
 * a second child and hangs within 0.2 of x zero. The test then waits up to three seconds for the
 * end scene and checks the good-end and analytics lines, with no bad fall logged.
 */
using UnityEngine;
using Xunit;

public class TowerBuilderTests
{
	[Fact]
	public void StackedPiecesClimbTheLevelsToTheGoodEnd ()
	{
		Session s = new Session ();
		s.Load ("TowerBuilder");
		for (int piece = 0; piece < 7; piece++) {
			// As a child would: wait for a hanging piece over the tower, then click.
			Transform crane = Session.Find ("MainCamera/Crane").transform;
			while (crane.childCount < 2 || Mathf.Abs (crane.position.x) > 0.2f)
				s.Wait (1f / 60f);
			if (piece == 3)
				Assert.Equal ("Piece2(Clone)", crane.GetChild (1).name);
			if (piece == 6)
				Assert.True (crane.position.y > 7f, "the camera climbs with the tower");
			s.Click ("Base");
			s.Wait (1.5f);
		}
		Assert.True (s.WaitFor ("[scene] GameEndScreen", 3f));
		Assert.Contains ("end game good!", s.Text);
		Assert.DoesNotContain ("bad fall!", s.Text);
		Assert.Contains ("[analytics] gameOver {game=TowerBuilder, state=1}", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
