using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// Pinocchio beside a picture: pictures 0–6 of Images are false, 7 and on true; the child answers
/// with the Good or Bad button, and a wrong answer grows the nose toward x 0.8.
/// </summary>
public static class LyingPinochioScene
{
	[Scene ("LyingPinochio")]
	static void Build ()
	{
		LyingPinochio game = Kit.Game<LyingPinochio> ();
		game.bgSound = Kit.Clip ("background", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		game.goodButton = Kit.Button ("GoodButton", null, 3f, -3.5f, 2f, 1.2f);
		game.badButton = Kit.Button ("BadButton", null, -1f, -3.5f, 2f, 1.2f);
		game.woody = Kit.Sprite ("Woody", null, -6f, 0f, 2f, 4f);
		game.woodyAnim = Kit.Sprite ("WoodyAnim", null, -6f, 0f, 2f, 4f);
		game.woodyAnim.SetActive (false);
		game.woodyEffect = Kit.Sprite ("WoodyEffect", null, -6f, 1f, 3f, 3f);
		game.woodyEffect.SetActive (false);
		game.pinochioNose = Kit.Sprite ("Nose", null, -2.5f, 0.5f, 1f, 0.3f).transform;
		string[] pictures = new string[10];
		Kit.Names ("False", 7).CopyTo (pictures, 0);
		Kit.Names ("True", 3).CopyTo (pictures, 7);
		game.images = Kit.Sequence ("Images", null, 2f, 1f, 6f, 4f, pictures);
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
	}
}
