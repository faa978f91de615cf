/*
 * Shown after a game: plays a voice clip once, then any held mouse button returns to the last book
 * scene.
 */
using UnityEngine;
using EduUtils.Sound;
using EduUtils.Interface.Navigation;

public class GameEndScreen : MonoBehaviour
{
	public AudioClip goodSound;
	public static int gameState;
	bool canLoad = true;

	public void Start()
	{
		SoundManager.getInstance ().addSound (goodSound, "VOICE").Play ();
	}

	public void Update()
	{
		if (Input.GetMouseButton (0) || Input.GetMouseButton (1) || Input.GetMouseButton (2)) {
			// Loads only if no scene load is pending, and canLoad keeps this to one load.
			if (canLoad && Navigator.getInstance ().sceneToLoad == string.Empty) {
				canLoad = false;
				SoundManager.getInstance().StopAll();
				Navigator.getInstance ().LoadLevel ("interface_book" + BookInterface.lastBookIndex);
			}
		}
	}
}
