/*
 * Lists the lessons of one book and handles its back button. Start records this book's index in
 * the static lastBookIndex and subscribes to clicks. A lesson click stores the lesson's
 * globalIndex for TutorialInterface and loads the "Tutorials" scene.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Interface.Navigation;
using EduUtils.Interface;
using EduUtils.Sound;

public class BookInterface : MonoBehaviour
{
	public LessonButton[] lessons;
	public GameObject backButton;
	public AudioClip backButtonSound;
	public int bookIndex;
	public static int lastBookIndex;
	public bool canClick=true;

	public void Start()
	{
		// CaietGameCloseButton and GameEndScreen read this static to return to "interface_book"
		// plus this number.
		lastBookIndex = bookIndex;
		foreach (LessonButton lb in lessons)
		{
			lb.gameObject.GetOrAddComponent <LessonButtonEvent> ().MouseEvent += lessonClick;
		}
		if (backButtonSound != null)
		{
			SoundManager.getInstance ().addSound(backButtonSound, "VOICE");
		}
		backButton.GetOrAddComponent <MouseEventSystem> ().MouseEvent += goBack;
	}

	void goBack (GameObject target, EduUtils.Events.MouseEventType type)
	{
		if (type == MouseEventType.CLICK) {
			Navigator.getInstance ().LoadLevel ("Interface");
		}
	}

	void lessonClick(LessonButton target,MouseEventType type)
	{
		if (type == MouseEventType.CLICK && canClick)
		{
			// Cleared before loading so further clicks cannot start a second load.
			canClick=false;
			TutorialInterface.globalIndex = target.globalIndex;
			Navigator.getInstance ().LoadLevel ("Tutorials");
		}
	}
}

public class LessonButton : MonoBehaviour
{
	public int localIndex;
	public int globalIndex;
}

public class LessonButtonEvent : GenericMouseEvent<LessonButton>
{

}
