/*
 * Plays ten rounds of dragging food into the bag. Showing finds which of Item1 to Item6 shows a
 * thing by its current ObjectSequence child name. Drag presses on an item, moves to a bag slot and
 * releases. The ball has no slot, so dropping it on the apple's slot must leave it where it
 * started.
 */
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class ItemsInBagTests
{
	// The item showing that thing now.
	static string Showing (string thing)
	{
		// First throws when no item shows the thing, so every food must be shown in each round.
		int i = Enumerable.Range (1, 6).First (n => Session.Find ("Item" + n).GetComponent<ObjectSequence> ().CurrentChild.name == thing);
		return "Item" + i + "/" + thing;
	}

	static void Drag (Session s, string item, string slot)
	{
		s.Down (item);
		s.Move (slot);
		s.Up ();
	}

	[Fact]
	public void TenRoundsOfFoodInTheBagEndTheGame ()
	{
		Session s = new Session ();
		s.Load ("ItemsInBag");
		// The ball has no slot: dropped on the apple's it goes back.
		string ball = Showing ("Ball");
		Vector3 start = Session.Find (ball).transform.position;
		Drag (s, ball, "Bag/Apple");
		Assert.Equal (start, Session.Find (ball).transform.position);
		for (int round = 1; round <= 10; round++) {
			foreach (string food in new[] { "Apple", "Bread", "Milk", "Cheese" })
				Drag (s, Showing (food), "Bag/" + food);
			// Each filled round adds one line, and earlier ones stay, so after round n the log
			// holds n.
			Assert.Equal (round, s.Log.Count (l => l == "All good items placed"));
			s.Wait (1.5f);
		}
		Assert.Contains ("[analytics] gameOver {game=ItemsInBag, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
