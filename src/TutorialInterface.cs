/*
 * Plays the instruction voice for the lesson chosen in BookInterface and shows its image. It then
 * loads that lesson's game when the voice ends or any mouse button is held.
 */
using UnityEngine;
using EduUtils.Sound;
using EduUtils.Interface.Navigation;
using EduUtils.Visual;

public class TutorialInterface : MonoBehaviour
{

	public AudioClip[] cerinte;
	public ObjectSequence images;
	public static int globalIndex;
	bool canGoNext=true;

	public void Start()
	{
		images.setCurrentChildIndex (globalIndex);
		SoundManager.getInstance ().addSound (cerinte [globalIndex], "VOICE").Play ().SoundComplete+= doneSound;
	}
	
	void doneSound (AudibleSound sound)
	{
		// canGoNext is shared with Update, so only the first of the sound end or a click triggers
		// the load.
		if (canGoNext) {
			canGoNext = false;
			goNext ();
		}
	}
	
	void goNext ()
	{
		SoundManager.getInstance().StopAll();
		// globalIndex is 0-based; for example, 0 loads "game1".
		Navigator.getInstance ().LoadLevel ("game" + ((int)globalIndex + 1));
	}
	
	public void Update()
	{
		if (Input.GetMouseButton (0) || Input.GetMouseButton (1) || Input.GetMouseButton (2)) {
			if(canGoNext)
			{
				canGoNext=false;
				goNext();
			}
		}
	}
}
