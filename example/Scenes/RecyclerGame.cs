/*
 * Builds the recycler scene with one row per entry of Kinds, stacked at y 3 - 2i (3, 1, -1, -3).
 * Each row has a belt, an End_<kind> trigger at the left and a spawn point at x 4. The conveyer,
 * converEnds and spawnPoints arrays are parallel and indexed by kind. Every item comes from a
 * single prefab that holds all sixteen pictures.
 */
using UnityEngine;
using EduUtils.Visual;

/// <summary>Four belts running left to a bin named by its kind; items of sixteen pictures.</summary>
public static class RecyclerGameScene
{
	public static readonly string[] Kinds = { "Paper", "Plastic", "Glass", "Metal" };

	[Scene ("RecyclerGame")]
	static void Build ()
	{
		RecyclerGame game = Kit.Game<RecyclerGame> ();
		game.bgSound = Kit.Clip ("recyclerMusic", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");

		int n = Kinds.Length;
		game.conveyer = new GameObject[n];
		game.converEnds = new GameObject[n];
		game.spawnPoints = new Transform[n];
		for (int i = 0; i < n; i++) {
			float y = 3f - i * 2f;
			// The belt lies 0.6 below its row, 15 wide and centred at x 0.5.
			game.conveyer [i] = Kit.Sprite ("Conveyor" + (i + 1), null, 0.5f, y - 0.6f, 15f, 0.4f);
			game.converEnds [i] = Kit.Sprite ("End_" + Kinds [i], null, -7.5f, y, 1f, 1.6f);
			Kit.Box (game.converEnds [i], 1f, 1.6f, true);
			game.spawnPoints [i] = Kit.Obj ("Spawn" + (i + 1), null, 4f, y).transform;
		}

		GameObject item = Kit.Button ("Item", null, 0f, 0f, 1f, 1f);
		// The pictures are added kind by kind, Paper_1 to Metal_4, so kind k owns pictures 4k to
		// 4k + 3.
		foreach (string kind in Kinds)
			for (int k = 1; k <= 4; k++)
				Kit.Sprite (kind + "_" + k, item);
		item.AddComponent<ObjectSequence> ();
		item.AddComponent<ItemController> ();
		game.itemPrefab = Kit.Prefab (item);
	}
}
