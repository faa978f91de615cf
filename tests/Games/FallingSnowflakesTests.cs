/*
 * Plays eight waves of snowflakes. The cloned flakes are grouped by their ObjectSequence index so
 * that alike flakes share a group, and all of a group but its first member are clicked. The first
 * wave also clicks a flake with no twin to check the bad click.
 */
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class FallingSnowflakesTests
{
	/// <summary>
	/// Every flake has the same name, so the click goes to the flake's position rather than to a
	/// path.
	/// </summary>
	static void ClickAt (Session s, ObjectSequence flake)
	{
		s.Move (flake.transform.position);
		s.Down (null);
		s.Up ();
		s.Wait (1.2f);
	}

	[Fact]
	public void EightWavesOfTwinsEndTheGame ()
	{
		Session s = new Session ();
		s.Load ("FallingSnowflakes");
		for (int wave = 0; wave < 8; wave++) {
			s.Wait (wave == 0 ? 4.5f : 5.5f);
			var twins = UnityHost.RootObjects.Where (g => g.name == "Snowflake(Clone)")
				.Select (g => g.GetComponentInChildren<ObjectSequence> ()).GroupBy (f => f.CurrentChildIndex).ToList ();
			// Wave n, counted from 0, holds n + 3 flakes: 3 in the first wave and 10 in the last.
			Assert.Equal (wave + 3, twins.Sum (t => t.Count ()));
			if (wave == 0) {
				ClickAt (s, twins.First (t => t.Count () == 1).First ());
				Assert.Contains ("BAD CLICK", s.Text);
			}
			foreach (var twin in twins)
				foreach (ObjectSequence flake in twin.Skip (1))
					ClickAt (s, flake);
		}
		Assert.Contains ("END GAME GOOD", s.Text);
		Assert.Contains ("[analytics] gameOver {game=FallingSnowflakes, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
