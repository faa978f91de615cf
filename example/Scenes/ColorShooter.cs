/*
 * Builds the ColorShooter scene: one sound and one splatter prefab per entry of colors, a cannon
 * with its spawn point, eight targets, two bad targets, a bubble prefab whose pictures are named
 * by colors, and the level settings.
 */
using UnityEngine;
using EduUtils.Visual;

/// <summary>ColorShooter: a cannon below shoots coloured bubbles to targets along the top; they fall and the child clicks the asked colour.</summary>
public static class ColorShooterScene
{
	[Scene ("ColorShooter")]
	static void Build ()
	{
		ColorShooter game = Kit.Game<ColorShooter> ();
		game.colors = new string[] { "red", "green", "blue", "yellow" };
		game.bgSound = Kit.Clip ("shooterBackground", 30f);
		game.goodFxSound = Kit.Clip ("bubbleGood", 0.5f);
		game.badFxSound = Kit.Clip ("bubbleBad", 0.5f);
		game.colorFxSounds = new AudioClip[game.colors.Length];
		game.colorSplatters = new GameObject[game.colors.Length];
		for (int i = 0; i < game.colors.Length; i++) {
			game.colorFxSounds [i] = Kit.Clip (game.colors [i], 1.5f);
			// Sounds, splatters and colors share their indices, so index i names the same colour
			// in all three.
			game.colorSplatters [i] = Kit.Prefab (Kit.Sprite ("splatter_" + game.colors [i], null, 0f, 0f, 1.2f, 1.2f));
		}
		game.cannon = Kit.Sprite ("cannon", null, 0f, -4f, 1.5f, 0.8f);
		game.projectileSpawnPoint = Kit.Obj ("SpawnPoint", game.cannon, 1f, 0f).transform;
		game.targets = new Transform[8];
		for (int i = 0; i < game.targets.Length; i++)
			game.targets [i] = Kit.Obj ("Target" + (i + 1), null, -6.3f + i * 1.8f, i % 2 == 0 ? 3f : 2f).transform;
		game.badTargets = new Transform[] { Kit.Obj ("BadTarget1", null, -10f, 6f).transform, Kit.Obj ("BadTarget2", null, 10f, 6f).transform };
		// The bubble's pictures are named by the colors array, so picture i matches colour i.
		ObjectSequence bubble = Kit.Sequence ("Bubble", null, 0f, 0f, 0.9f, 0.9f, game.colors);
		Kit.Box (bubble.gameObject, 0.9f, 0.9f);
		bubble.gameObject.AddComponent<ColorProjectile> ();
		game.projectilePrefab = Kit.Prefab (bubble.gameObject);
		game.shootPerLevel = 5;
		game.minGoodPerLevel = 2;
		game.maxGoodPerLevel = 3;
		game.cannonRotationSpeed = 0.4f;
	}
}
