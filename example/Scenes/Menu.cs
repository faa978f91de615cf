/*
 * Builds the menu scenes, and each builder starts with a fresh camera from Camera() before adding
 * one interface script and its buttons. One Book builder serves six scene names and works out
 * which book it is from the name. The tutorial scene sizes its clips and pictures from the count
 * of Scenes.Games.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;

/// <summary>The menu scenes: the books, a book's lessons, the tutorial and the end screen.</summary>
public static class MenuScenes
{
	/// <summary>
	/// The camera is named and tagged MainCamera, so both Camera.main and GameObject.Find
	/// ("MainCamera") reach it. Inside this class the name Camera means this method, which is why
	/// the component type is written in full.
	/// </summary>
	static GameObject Camera ()
	{
		GameObject cam = Kit.Obj ("MainCamera");
		cam.transform.position = new Vector3 (0f, 0f, -10f);
		cam.tag = "MainCamera";
		cam.AddComponent<UnityEngine.Camera> ();
		return cam;
	}

	[Scene ("Interface")]
	static void Interface ()
	{
		Camera ();
		MainInterface main = Kit.Obj ("MainInterface").AddComponent<MainInterface> ();
		GameObject demoBox = Kit.Button ("DemoBox", main.gameObject, 0f, 0f, 8f, 5f);
		// Moved to z -2, closer to the camera at z -10; it stays hidden until something shows it.
		demoBox.transform.position = new Vector3 (0f, 0f, -2f);
		demoBox.SetActive (false);
		main.demoBox = demoBox;
		for (int i = 0; i < 6; i++) {
			// x runs from -6.25 to 6.25 in steps of 2.5, and index i tells the button which book
			// it opens.
			CaietButton book = Kit.Button ("Book" + i, null, -6.25f + i * 2.5f, 0f, 2f, 3f).AddComponent<CaietButton> ();
			book.mainInterface = main;
			book.index = i;
		}
	}

	[Scene ("interface_book0"), Scene ("interface_book1"), Scene ("interface_book2"),
	 Scene ("interface_book3"), Scene ("interface_book4"), Scene ("interface_book5")]
	static void Book (string scene)
	{
		Camera ();
		BookInterface book = Kit.Obj ("SCRIPT").AddComponent<BookInterface> ();
		// "interface_book3" leaves "3" after the prefix, so bookIndex is 3.
		book.bookIndex = int.Parse (scene.Substring ("interface_book".Length));
		book.lessons = new LessonButton[Scenes.LessonsPerBook];
		for (int i = 0; i < book.lessons.Length; i++) {
			LessonButton lesson = Kit.Button ("Lesson" + (i + 1), null, -6f + i * 3f, 0f, 2.5f, 2.5f).AddComponent<LessonButton> ();
			lesson.localIndex = i;
			// Lessons are numbered across books, so lesson 1 of book 2 gets 2 × LessonsPerBook +
			// 1.
			lesson.globalIndex = book.bookIndex * Scenes.LessonsPerBook + i;
			book.lessons [i] = lesson;
		}
		book.backButton = Kit.Button ("Back", null, -8f, 4.2f, 1f, 1f);
		book.backButtonSound = Kit.Clip ("back");
	}

	[Scene ("Tutorials")]
	static void Tutorials ()
	{
		Camera ();
		TutorialInterface tutorial = Kit.Obj ("SCRIPT").AddComponent<TutorialInterface> ();
		// There is one clip and one picture per entry of Scenes.Games, so index k of both belongs
		// to game k.
		tutorial.cerinte = Kit.Clips ("cerinta", Scenes.Games.Length, 3f);
		tutorial.images = Kit.Sequence ("Images", null, 0f, 0f, 12f, 7f, Kit.Names ("tutorial", Scenes.Games.Length));
	}

	[Scene ("GameEndScreen")]
	static void EndScreen ()
	{
		Camera ();
		Kit.Obj ("SCRIPT").AddComponent<GameEndScreen> ().goodSound = Kit.Clip ("bravo", 2f);
	}
}
