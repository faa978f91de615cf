using UnityEngine;
using EduUtils.Visual;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// A wide street (x 0 to 106.8) with the hidden figures, one shown each round; the camera follows the
/// mouse and a magnifier follows the pointer.
/// </summary>
public static class FindSantaScene
{
	[Scene ("FindSanta")]
	static void Build ()
	{
		FindSanta game = Kit.Game<FindSanta> ();
		game.mainCamera = Camera.main;
		VignetteAndChromaticAberration blackout = game.mainCamera.gameObject.AddComponent<VignetteAndChromaticAberration> ();
		blackout.enabled = false;
		ObjectSequence santas = Kit.Sequence ("Santas", null, 0f, 0f, 2f, 3f, Kit.Names ("Santa", 6));
		for (int i = 0; i < santas.transform.childCount; i++) {
			GameObject santa = santas.transform.GetChild (i).gameObject;
			santa.transform.position = new Vector3 (5f + i * 19.5f, i % 2 == 0 ? -2f : 1f, 0f);
			Kit.Box (santa, 2f, 3f);
		}
		game.santas = santas.gameObject;
		game.magnifier = Kit.Sprite ("Magnifier", null, 0f, -1f, 3f, 3f);
		// The widest distance, 106.8, speaks clip round (106.8 / 21) = 5.
		game.distanceFxSounds = Kit.Clips ("distance", 6, 2f);
		game.bgSound = Kit.Clip ("background", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
	}
}
