using System.Linq;
using UnityEngine;
using Xunit;

public class KidsPlaygroundTests
{
	/// <summary>The path of a shown kid pose whose name holds the place, or of one on screen that doesn't.</summary>
	static string Kid (string place, bool at, float cam)
	{
		for (int k = 1; k <= 6; k++)
			foreach (Transform pose in Session.Find ("Kid" + k).transform)
				if (pose.gameObject.activeInHierarchy && pose.name.Contains (place) == at
					&& (at || Mathf.Abs (pose.position.x - cam) < 8f))
					return "Kid" + k + "/" + pose.name;
		return null;
	}

	[Fact]
	public void FindingTenHiddenKidsEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("KidsPlayground");
		Transform cam = Camera.main.transform;
		for (int round = 0; round < 10; round++) {
			s.Wait (7.2f);
			Assert.Equal (round + 1, s.Log.Count (l => l.StartsWith ("kid to search: ")));
			string place = s.Log.Last (l => l.StartsWith ("kid to search: ")).Substring (15).Replace (" ", "");
			if (round == 0) {
				s.Click (Kid (place, false, cam.position.x));
				s.Click (Kid (place, false, cam.position.x));
				Assert.Single (s.Log.Where (l => l == "[sound] bad"));
			}
			// Hold the pointer at the screen's edge toward the kid until the camera shows it.
			string kid = Kid (place, true, 0f);
			float x = Session.Find (kid).transform.position.x;
			for (int t = 0; t < 20 && Mathf.Abs (cam.position.x - x) > 7.5f; t++) {
				s.Move (new Vector3 (cam.position.x + Mathf.Sign (x - cam.position.x) * 8.5f, 0f, 0f));
				s.Wait (1f);
			}
			s.Click (kid);
			s.Wait (1.2f);
		}
		Assert.Contains ("[analytics] gameOver {game=KidsPlayground, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
