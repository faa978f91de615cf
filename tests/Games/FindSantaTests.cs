using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class FindSantaTests
{
	[Fact]
	public void FindingTheFigureFifteenTimesEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("FindSanta");
		Transform cam = Camera.main.transform;
		ObjectSequence santas = Session.Find ("Santas").GetComponent<ObjectSequence> ();
		int first = -1;
		for (int round = 0; round < 15; round++) {
			s.Wait (4f);
			if (round == 1)
				Assert.NotEqual (first, santas.CurrentChildIndex);
			first = santas.CurrentChildIndex;
			// Hold the pointer at the screen's edge toward the figure until the camera shows it.
			float x = santas.CurrentChild.transform.position.x;
			for (int t = 0; t < 30 && Mathf.Abs (cam.position.x - x) > 6f; t++) {
				s.Move (new Vector3 (cam.position.x + Mathf.Sign (x - cam.position.x) * 8.5f, 0f, 0f));
				s.Wait (1f);
			}
			s.Click ("Santas/" + santas.CurrentChild.name);
		}
		s.Wait (2f);
		Assert.Contains ("[analytics] gameOver {game=FindSanta, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}

	[Fact]
	public void AFoundFigureStopsTheHintsEvenWhenClickedAsTheFadeEnds ()
	{
		Session s = new Session ();
		s.Load ("FindSanta");
		ObjectSequence santas = Session.Find ("Santas").GetComponent<ObjectSequence> ();
		// One click while the picture still fades in, one just after.
		s.Wait (3.2f);
		s.Click ("Santas/" + santas.CurrentChild.name);
		s.Wait (0.5f);
		s.Click ("Santas/" + santas.CurrentChild.name);
		int found = s.Log.Count;
		Assert.Contains ("GOOD CLICK", s.Text);
		// No hint until the next figure has faded in.
		s.Wait (4.4f);
		Assert.DoesNotContain (s.Log.GetRange (found, s.Log.Count - found), l => l.StartsWith ("[sound] distance"));
	}
}
