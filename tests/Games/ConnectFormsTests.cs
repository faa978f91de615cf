/*
 * Drives the ConnectForms scene with pointer down, move and up events. One test draws chains
 * through the three forms the pattern slots show until the end screen appears. The other draws a
 * free line above the field to check that only a stroke crossing itself clears it. Slot reads a
 * slot's current ObjectSequence child name, which is also the name of the matching form.
 */
using System;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class ConnectFormsTests
{
	static string Slot (int i)
	{
		return Session.Find ("Pattern/Slot" + i).GetComponent<ObjectSequence> ().CurrentChild.name;
	}

	[Fact]
	public void ChainsThatFollowThePatternChangeTheBackgroundsAndEndTheGame ()
	{
		Session s = new Session ();
		s.Load ("ConnectForms");
		for (int i = 0; i < 200 && !s.Text.Contains ("[scene] GameEndScreen"); i++) {
			string[] kinds = { Slot (1), Slot (2), Slot (3) };
			// While any form of the pattern is hidden, wait 2 s and look again instead of drawing;
			// the loop stops after 200 passes.
			if (!Array.TrueForAll (kinds, k => Session.Find ("Form(Clone)/" + k).activeInHierarchy)) {
				s.Wait (2f);
				continue;
			}
			s.Down ("Form(Clone)/" + kinds [0]);
			for (int k = 1; k < 3; k++) {
				s.Wait (0.05f);
				s.Move ("Form(Clone)/" + kinds [k]);
			}
			s.Wait (0.05f);
			s.Up ();
			// After the sixth point the next background comes in 2.2 s.
			s.Wait (2.5f);
			if (s.Text.Contains ("Score = 5") && !s.Text.Contains ("END GAME"))
				Assert.False (Session.Find ("Background1").activeSelf);
		}
		Assert.Contains ("GOOD CHAIN", s.Text);
		Assert.Contains ("[analytics] gameOver {game=ConnectForms, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}

	[Fact]
	public void OnlyALineThatCrossesItselfBreaks ()
	{
		Session s = new Session ();
		s.Load ("ConnectForms");
		// Above the field: a curve whose last segment passes over the first one without crossing it.
		s.Move (new Vector3 (-2f, 4.3f, 0f));
		s.Down (null);
		s.Move (new Vector3 (-0.8f, 4.9f, 0f));
		s.Move (new Vector3 (-0.8f, 4.95f, 0f));
		s.Move (new Vector3 (-1.5f, 4.85f, 0f));
		Assert.DoesNotContain ("[sound] bad", s.Text);
		// Four points, one for the press and one for each move, show that nothing broke the line.
		Assert.Equal (4, Session.Find ("Line").GetComponent<LineRenderer> ().positionCount);
		// This segment runs down through the first one. At x = -1.5 the first segment is at y =
		// 4.55, which lies between 4.85 and 4.4. The line crosses itself, plays the bad sound and
		// is emptied.
		s.Move (new Vector3 (-1.5f, 4.4f, 0f));
		Assert.Contains ("[sound] bad", s.Text);
		Assert.Equal (0, Session.Find ("Line").GetComponent<LineRenderer> ().positionCount);
		s.Up ();
	}
}
