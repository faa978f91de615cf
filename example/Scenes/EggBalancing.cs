/*
 * Builds the EggBalancing scene: a clickable background, a red line, two wheels with ropes, the
 * scale under the left rope and a pan holding the good egg under the right rope, a hidden strut,
 * and an egg prefab with EggController.
 */
using UnityEngine;
using EduUtils.Visual;

/// <summary>A two-pan scale hanging from two ropes: the left pan takes the child's egg, the right pan holds the good egg.</summary>
public static class EggBalancingScene
{
	[Scene ("EggBalancing")]
	static void Build ()
	{
		EggBalancing game = Kit.Game<EggBalancing> ();
		game.bgSound = Kit.Clip ("eggMusic", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");

		game.bg = Kit.Button ("Background", null, 0f, 0f, 18f, 10f);
		game.redLine = Kit.Sprite ("RedLine", null, 0f, 4.6f, 8f, 0.05f);
		game.ropes = new GameObject[2];
		game.wheels = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			float x = i == 0 ? -3f : 3f;
			game.wheels [i] = Kit.Sprite ("Wheel" + (i + 1), null, x, 4.6f, 0.6f, 0.6f);
			// Wheels sit at x = -3 and 3, y = 4.6, and each rope starts 0.28 units below its
			// wheel.
			game.ropes [i] = Kit.Sprite ("Rope" + (i + 1), null, x, 4.32f, 0.05f, 3f);
		}
		// The scale and the pan are children of the ropes, 5 units below each, so moving a rope
		// carries them along.
		game.scale = Kit.Sprite ("Scale", game.ropes [0], 0f, -5f, 2f, 0.3f);
		game.goodEgg = Kit.Sprite ("GoodEgg", Kit.Sprite ("Pan", game.ropes [1], 0f, -5f, 2f, 0.3f), 0f, 0f, 1f, 1.3f);
		game.strut = Kit.Sprite ("Strut", null, -12f, -0.7f, 2f, 1.5f);
		game.strut.SetActive (false);

		GameObject egg = Kit.Sprite ("Egg", null, 0f, 0f, 1f, 1.3f);
		egg.AddComponent<EggController> ();
		game.eggPrefab = Kit.Prefab (egg);
	}
}
