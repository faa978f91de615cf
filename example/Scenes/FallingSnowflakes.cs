using UnityEngine;
using EduUtils.Visual;

/// <summary>The snowflake game: a prefab whose child shows one of six flakes and spins with its Animator.</summary>
public static class FallingSnowflakesScene
{
	[Scene ("FallingSnowflakes")]
	static void Build ()
	{
		FallingSnowflakes game = Kit.Game<FallingSnowflakes> ();
		game.bgSound = Kit.Clip ("bg", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		GameObject snowflake = Kit.Prefab (Kit.Obj ("Snowflake"));
		GameObject flake = Kit.Sequence ("Flake", snowflake, 0f, 0f, 2f, 2f, Kit.Names ("snowflake", 6)).gameObject;
		flake.AddComponent<Animator> ();
		Kit.Box (flake, 2f, 2f);
		game.snowflakePrefab = snowflake;
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
	}
}
