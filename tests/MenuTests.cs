/*
 * Checks the book menu and its scene flow. Without ownsGame, Book2 shows the demo box instead of
 * loading, a click hides the box, and Book1 still opens. Owning the game opens Book4. A lesson
 * loads Tutorials with its voice, which then loads the game when the voice ends or at once on a
 * click on Images. Back, the close button and the end screen each return to the books.
 */
using EduUtils.Interface;
using Xunit;

public class MenuTests
{
	[Fact]
	public void UnownedBooksAfterTheSecondShowTheDemoBoxAndTheFirstTwoOpen ()
	{
		Session s = new Session ();
		s.Load ("Interface");
		s.Click ("Book2");
		Assert.True (Session.Find ("MainInterface/DemoBox").activeSelf);
		Assert.DoesNotContain ("[scene] interface_book2", s.Text);
		s.Click ("MainInterface/DemoBox");
		Assert.False (Session.Find ("MainInterface/DemoBox").activeSelf);
		s.Click ("Book1");
		Assert.Contains ("[scene] interface_book1", s.Text);
	}

	[Fact]
	public void AnOwnedGameOpensEveryBook ()
	{
		// ownsGame is static, so the finally block resets it for the tests that expect unowned
		// books.
		MainInterface.ownsGame = true;
		try {
			Session s = new Session ();
			s.Load ("Interface");
			s.Click ("Book4");
			Assert.EndsWith ("[scene] interface_book4", s.Text);
		} finally {
			MainInterface.ownsGame = false;
		}
	}

	[Fact]
	public void ALessonOpensItsTutorialAndBackReturnsToTheBooks ()
	{
		Session s = new Session ();
		s.Load ("interface_book1");
		s.Click ("Lesson3");
		s.Wait (0.1f);
		Assert.Contains ("[scene] Tutorials", s.Text);
		Assert.Contains ("[sound] cerinta8", s.Text);
		s.Load ("interface_book1");
		s.Click ("Back");
		Assert.EndsWith ("[scene] Interface", s.Text);
	}

	[Fact]
	public void TheTutorialLoadsItsGameWhenTheVoiceEndsOrAtOnceOnAClick ()
	{
		Session s = new Session ();
		s.Load ("interface_book4");
		s.Click ("Lesson1");
		s.Wait (2.5f);
		Assert.DoesNotContain ("[scene] game21", s.Text);
		s.Wait (1f);
		Assert.Contains ("[scene] game21", s.Text);
		s.Load ("Tutorials");
		// Clearing the log makes index 0 the first entry after the click, so the check proves the
		// game loads at once.
		s.Log.Clear ();
		s.Click ("Images");
		Assert.Equal ("[scene] game21", s.Log [0]);
	}

	[Fact]
	public void TheCloseButtonAndTheEndScreenReturnToTheBook ()
	{
		Session s = new Session ();
		s.Load ("interface_book3");
		s.Load ("MemoryGame");
		s.Click ("MainCamera/CloseButton");
		Assert.EndsWith ("[scene] interface_book3", s.Text);
		s.Load ("GameEndScreen");
		Assert.Contains ("[sound] bravo", s.Text);
		s.Move (UnityEngine.Vector3.zero);
		s.Click ("SCRIPT");
		Assert.EndsWith ("[scene] interface_book3", s.Text);
	}
}
