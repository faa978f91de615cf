/*
 * Plays BuildEasterBags by clicking an item button and then a basket on the belt. The right button
 * is the item name plus the index that the basket's ObjectSequence currently shows for that item.
 * A first basket with a wrong egg must be refused, and then three rounds of three good baskets
 * must end the game.
 */
using EduUtils.Visual;
using Xunit;

public class BuildEasterBagsTests
{
	[Fact]
	public void ThreeRoundsOfGoodBasketsEndTheGame ()
	{
		Session s = new Session ();
		s.Load ("BuildEasterBags");
		string[] items = { "Egg", "Bunny", "Chick" };
		// A wrong egg in the first basket: the basket is refused and emptied.
		s.Click ("Egg_" + (Shown ("GoodBasket1/Egg") + 1) % 3);
		s.Click ("Belt/GoodBasket1");
		foreach (string item in new[] { "Bunny", "Chick" }) {
			s.Click (item + "_" + Shown ("GoodBasket1/" + item));
			s.Click ("Belt/GoodBasket1");
		}
		Assert.Contains ("BAD BASKET BUILT", s.Text);
		s.Wait (2f);
		for (int round = 0; round < 3; round++) {
			for (int b = 1; b <= 3; b++)
				foreach (string item in items) {
					s.Click (item + "_" + Shown ("GoodBasket" + b + "/" + item));
					s.Click ("Belt/GoodBasket" + b);
				}
			s.Wait (1.5f);
			if (round == 0)
				Assert.Contains ("All good baskets built", s.Text);
		}
		Assert.Contains ("END GAME GOOD", s.Text);
		Assert.Contains ("[analytics] gameOver {game=BuildEasterBags, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}

	static int Shown (string path)
	{
		return Session.Find (path).GetComponent<ObjectSequence> ().CurrentChildIndex;
	}
}
