/*
 * Plays TheFourSeasons through sixteen right answers. Each round finds the season whose _Pictures
 * object is active and the shape named by GeometricForm, then clicks that shape under that season.
 * In round one it first clicks the shape under another season and checks that a clone shows up in
 * the Show output and is gone a few seconds later.
 */
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class TheFourSeasonsTests
{
	static readonly string[] Seasons = { "Spring", "Summer", "Autumn", "Winter" };

	[Fact]
	public void SixteenRightAnswersEndTheGame ()
	{
		Session s = new Session ();
		s.Load ("TheFourSeasons");
		for (int round = 0; round < 16; round++) {
			s.Wait (1.2f);
			string season = Seasons.First (n => Session.Find (n + "_Pictures").activeSelf);
			string shape = Session.Find ("GeometricForm").GetComponent<ObjectSequence> ().CurrentChild.name;
			if (round == 0) {
				s.Click (Seasons.First (n => n != season) + "/" + shape);
				Assert.Contains ("BAD SEASON CLICK", s.Text);
				s.Wait (1f);
				Assert.Contains ("(Clone)", s.Show ());
				s.Wait (2.5f);
				Assert.DoesNotContain ("(Clone)", s.Show ());
			}
			s.Click (season + "/" + shape);
			s.Wait (3.2f);
			if (round == 0)
				Assert.Equal (2, s.Log.Count (l => l.StartsWith ("currentSeasonIndex")));
		}
		Assert.Contains ("END GAME GOOD", s.Text);
		Assert.Contains ("[analytics] gameOver {game=TheFourSeasons, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
