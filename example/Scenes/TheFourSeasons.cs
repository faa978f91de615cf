/*
 * Builds the four-seasons scene, with a cloud, a hidden Happy/Sad face and a shape sequence along
 * the top. It adds one picture sequence per season and, below them, one column of the four shape
 * buttons per season. The buttons are gathered per season into a jagged array and handed out by
 * fixed index 0–3, so the order of Seasons decides which column feeds which check-button field.
 * The raindrop, lightning and snowflake prefabs all come from the Drop helper.
 */
using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// A shape and a season picture under a cloud; below, one column of shape buttons per season. The
/// seasons are in the order the game's effects expect: Spring, Summer (storms), Autumn, Winter (snow).
/// </summary>
public static class TheFourSeasonsScene
{
	static readonly string[] Seasons = { "Spring", "Summer", "Autumn", "Winter" };
	static readonly string[] Shapes = { "Circle", "Square", "Triangle", "Star" };

	[Scene ("TheFourSeasons")]
	static void Build ()
	{
		TheFourSeasons game = Kit.Game<TheFourSeasons> ();
		game.bgSound = Kit.Clip ("background", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		// The x coordinate comes from the game's own cloudInitialXCoord field, so the built cloud
		// starts where that field says.
		game.cloud = Kit.Sprite ("Cloud", null, game.cloudInitialXCoord, 3.2f, 4f, 2f);
		game.face = Kit.Sequence ("Face", null, 6f, 2.5f, 2f, 2f, "Happy", "Sad").gameObject;
		game.face.SetActive (false);
		game.geometricForm = Kit.Sequence ("GeometricForm", null, 0f, 3.2f, 1.5f, 1.5f, Shapes).gameObject;
		game.seasonPictures = new GameObject[Seasons.Length];
		GameObject[][] buttons = new GameObject[Seasons.Length][];
		for (int s = 0; s < Seasons.Length; s++) {
			// All four season sequences share the spot (0, 1), and each holds three pictures.
			game.seasonPictures [s] = Kit.Sequence (Seasons [s] + "_Pictures", null, 0f, 1f, 5f, 2.5f, Kit.Names (Seasons [s], 3)).gameObject;
			// The columns stand at x -6, -2, 2 and 6. Within a column, the shapes step down by 1,
			// to y offsets 0, -1, -2 and -3.
			GameObject column = Kit.Obj (Seasons [s], null, -6f + s * 4f, -1f);
			buttons [s] = new GameObject[Shapes.Length];
			for (int i = 0; i < Shapes.Length; i++)
				buttons [s] [i] = Kit.Button (Shapes [i], column, 0f, -i * 1f, 1.5f, 0.9f);
		}
		game.springCheckButtons = buttons [0];
		game.summerCheckButtons = buttons [1];
		game.autumnCheckButtons = buttons [2];
		game.winterCheckButtons = buttons [3];
		game.raindropPrefab = Drop ("Raindrop");
		game.lightningPrefab = Drop ("Lightning");
		game.snowflakePrefab = Drop ("Snowflake");
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
	}

	/// <summary>
	/// Each of the three falling objects gets the same LeafController before it is made into a
	/// prefab.
	/// </summary>
	static GameObject Drop (string name)
	{
		GameObject drop = Kit.Sprite (name, null, 0f, 0f, 0.5f, 0.5f);
		drop.AddComponent<LeafController> ();
		return Kit.Prefab (drop);
	}
}
