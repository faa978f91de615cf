using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;

/// <summary>
/// The syllable game: Grid/RowR/CellC (3 rows of 5 cells) takes clicks; the images ImageOne to
/// ImageFour hold Pictures (four pictures, one shown) and a Drop shadow; the monkey climbs down.
/// </summary>
public static class MatchSilabesScene
{
	static readonly string[] Levels = { "One", "Two", "Three", "Four" };

	[Scene ("MatchSilabes")]
	static void Build ()
	{
		MatchSilabes game = Kit.Game<MatchSilabes> ();
		game.bgSound = Kit.Clip ("bg", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.monkeyFxSound = Kit.Clip ("monkey");
		game.clickFxSound = Kit.Clip ("click", 0.3f);
		game.uniteFxSound = Kit.Clip ("unite");
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
		GameObject grid = Kit.Obj ("Grid");
		game.grid = new MultiDimensionalGameObjectArray[3];
		for (int r = 0; r < 3; r++) {
			GameObject row = Kit.Obj ("Row" + (r + 1), grid, 0f, 2.2f - r * 2.2f);
			GameObject[] cells = new GameObject[5];
			for (int c = 0; c < 5; c++)
				cells [c] = Kit.Button ("Cell" + (c + 1), row, -4.4f + c * 2.2f, 0f, 2f, 2f);
			game.grid [r] = Kit.Array (cells);
		}
		game.imagePrefabs = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			GameObject image = game.imagePrefabs [i] = Kit.Prefab (Kit.Obj ("Image" + Levels [i]));
			Kit.Sequence ("Pictures", image, 0f, 0f, 1.8f, 1.8f, Kit.Names (Levels [i].ToLower (), 4));
			Kit.Sprite ("Drop", image, 0.1f, -0.1f, 1.8f, 1.8f);
		}
		game.monkey = Kit.Sprite ("Monkey", null, -7f, 3f, 1.5f, 1.5f);
	}
}
