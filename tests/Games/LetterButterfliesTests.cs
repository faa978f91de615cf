/*
 * Plays eleven rounds. After each wait it finds the one shown letter and the flower whose
 * ObjectSequence shows that letter, then holds the mouse over that flower. It polls every 0.5 s,
 * for up to 20 s, until the round's good flower line is logged.
 */
using System;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class LetterButterfliesTests
{
	[Fact]
	public void SteeringEachLetterOntoItsFlowerEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("LetterButterflies");
		for (int round = 1; round <= 11; round++) {
			s.Wait (4.6f);
			string letter = Array.Find (LetterButterfliesScene.Letters, l => Session.Find ("Letters/" + l).activeSelf);
			int flower = 1;
			while (Session.Find ("Flowers/Flower" + flower).GetComponent<ObjectSequence> ().CurrentChild.name != letter)
				flower++;
			s.Move ("Flowers/Flower" + flower);
			// The count is compared with the round number, since earlier rounds' lines stay in the
			// log.
			for (int t = 0; t < 40 && s.Log.FindAll (l => l == "GOOD FLOWER").Count < round; t++)
				s.Wait (0.5f);
			Assert.Equal (round, s.Log.FindAll (l => l == "GOOD FLOWER").Count);
			s.Wait (2f);
		}
		Assert.Contains ("[analytics] gameOver {game=LetterButterflies, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
