/*
 * Plays AnimalMusicians through Session. Each of five rounds reads the tune from the log, waits
 * for it to play, then clicks the animal for each note, found by the note's matching index in the
 * paired arrays. The fifth solved tune must end the game.
 */
using System;
using Xunit;

public class AnimalMusiciansTests
{
	static readonly string[] Words = { "miau", "muuu", "bauu", "ihaa" };
	static readonly string[] Animals = { "Cat", "Cow", "Dog", "Donkey" };

	[Fact]
	public void RepeatingFiveTunesEndsTheGame ()
	{
		Session s = new Session ();
		s.Load ("AnimalMusicians");
		for (int round = 0; round < 5; round++) {
			// The tune as the child hears it; each solved tune is one note longer, up to 6.
			string[] notes = s.Log.FindLast (l => l.StartsWith ("Song to sing: ")).Substring (14).Trim ().Split (' ');
			Assert.Equal (Math.Min (3 + round, 6), notes.Length);
			s.Wait (1.5f + notes.Length * 1.3f);
			if (round == 0) {
				// (index + 1) % 4 always names a different animal, so the first round also checks
				// a wrong click.
				s.Click (Animals [(Array.IndexOf (Words, notes [0]) + 1) % 4]);
				Assert.Contains ("[sound] bad", s.Text);
			}
			foreach (string note in notes) {
				s.Click (Animals [Array.IndexOf (Words, note)]);
				s.Wait (1f);
			}
			s.Wait (2f);
		}
		Assert.Contains ("[analytics] gameOver {game=AnimalMusicians, state=1}", s.Text);
		Assert.Contains ("[scene] GameEndScreen", s.Text);
		Assert.DoesNotContain ("[exception]", s.Text);
	}
}
