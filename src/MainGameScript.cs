/*
 * die ends a game. It stops all sounds, sends a "gameOver" analytics event with the scene name and
 * state, stores the state for GameEndScreen and loads that scene. SettingsType lists the settings
 * a SettingsTypeDelegate can report, as ISettings.SettingsChanged does.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Sound;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class CaietMainGameScript : MainGameScript
{
	public override void die (int state)
	{
		// Stopped first so no game sound carries into the end screen.
		SoundManager.getInstance ().StopAll();
		string eventName = "gameOver";
		Dictionary<string,object> mParameters = new Dictionary<string,object> ();
		mParameters.Add ("game", SceneManager.GetActiveScene().name);
		mParameters.Add ("state", state);
		UnityEngine.Analytics.Analytics.CustomEvent(eventName,mParameters);

		GameEndScreen.gameState = state;
		EduUtils.Interface.Navigation.Navigator.getInstance ().LoadLevel ("GameEndScreen");

	}
}

public enum SettingsType
{
	RESOLUTION, 
	BACKGROUND_VOLUME, 
	SFX_VOLUME, 
	VOICE_VOLUME, 
	MOVIE_VOLUME, 
	QUALITY, 
	PLAYED_INTRO, 
	OFFLINE_VIDEO, 
	GGS_ASK_STATE, 
	GGS_AUTO_LOGIN, 
	OWNS_FULL_VERSION, 
	USED_KEY, 
	PROMPT_FOR_UPDATE, 
	VERSION
}

public delegate void SettingsTypeDelegate(SettingsType type);
