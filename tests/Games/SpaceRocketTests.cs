/*
 * Plays SpaceRocket to its good end. A first click on Planet5 is checked to leave the rocket where
 * it started. Then five rounds each pick, from Planet1 to Planet12, the first planet whose letter
 * name starts with the rocket's letter, and click it.
 */
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class SpaceRocketTests
{
	/// <summary>
	/// Gives the name of the child that the ObjectSequence on the object at path reports as
	/// current. The test matches letters by comparing these names.
	/// </summary>
	static string Shown (string path)
	{
		return Session.Find (path).GetComponent<ObjectSequence> ().CurrentChild.name;
	}

	[Fact]
	public void FlyingToEachPlanetWithTheRocketsLetterEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("SpaceRocket");
		Vector3 start = Session.Find ("Rocket").transform.position;
		s.Click ("Planets/Planet5");
		s.Wait (4.5f);
		Assert.Contains ("BAD PLANET", s.Text);
		Assert.Equal (start, Session.Find ("Rocket").transform.position);
		for (int round = 0; round < 5; round++) {
			string letter = Shown ("Rocket/RocketLetter"), planet = null;
			for (int i = 1; i <= 12 && planet == null; i++)
				if (Shown ("Planets/Planet" + i + "/Letter").StartsWith (letter))
					planet = "Planets/Planet" + i;
			s.Click (planet);
			s.Wait (4.8f);
			if (round == 0)
				Assert.Equal (Session.Find (planet).transform.position.x, Session.Find ("MainCamera").transform.position.x);
		}
		Assert.Contains ("END GAME GOOD", s.Text);
		Assert.Contains ("[analytics] gameOver {game=SpaceRocket, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
