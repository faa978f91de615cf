/*
 * Builds the MemoryGame scene with one LevelN object per level, and only the first level is active
 * at start. For every level it fills four parallel arrays of backs, fronts, job sequences and
 * object sequences, where index i in each array is the same card. Each set becomes that level's
 * entry in cardBacks, cardFronts, cardFrontJobs and cardFrontJobObjects.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;

/// <summary>
/// Three levels of 4, 6 and 8 cards: LevelN/CardM holds the clickable Back and the Front, whose
/// Job and Object sequences show one of six jobs or the object that job uses.
/// </summary>
public static class MemoryGameScene
{
	const int Jobs = 6;

	[Scene ("MemoryGame")]
	static void Build ()
	{
		MemoryGame game = Kit.Game<MemoryGame> ();
		game.bgSound = Kit.Clip ("memory_bg", 30f);
		game.goodFxSound = Kit.Clip ("memory_good");
		game.goodEffectPrefab = Kit.Effect ("GoodEffect", 0.5f);
		game.lvls = new GameObject[3];
		game.cardBacks = new MultiDimensionalGameObjectArray[3];
		game.cardFronts = new MultiDimensionalGameObjectArray[3];
		game.cardFrontJobs = new MultiDimensionalGameObjectArray[3];
		game.cardFrontJobObjects = new MultiDimensionalGameObjectArray[3];
		for (int lvl = 0; lvl < 3; lvl++) {
			// Gives 4, 6 and 8 cards for levels 0, 1 and 2.
			int cards = 4 + lvl * 2;
			GameObject level = game.lvls [lvl] = Kit.Obj ("Level" + (lvl + 1));
			GameObject[] backs = new GameObject[cards], fronts = new GameObject[cards];
			GameObject[] jobs = new GameObject[cards], objects = new GameObject[cards];
			for (int i = 0; i < cards; i++) {
				// i % 4 picks x -6, -2, 2 or 6, and i / 4 picks row y 2 or -2. The eight cards of
				// level 3 fill both rows, while cards 5 and 6 of level 2 sit at x -6 and -2 on the
				// lower row.
				GameObject card = Kit.Obj ("Card" + (i + 1), level, -6f + (i % 4) * 4f, 2f - (i / 4) * 4f);
				fronts [i] = Kit.Sprite ("Front", card, 0f, 0f, 3f, 3.5f);
				// Job and Object are both built with Jobs entries, so a job and its object can
				// share an index.
				jobs [i] = Kit.Sequence ("Job", fronts [i], 0f, 0f, 3f, 3.5f, Kit.Names ("job", Jobs)).gameObject;
				objects [i] = Kit.Sequence ("Object", fronts [i], 0f, 0f, 3f, 3.5f, Kit.Names ("object", Jobs)).gameObject;
				// Back is added after Front, on the same card, at the same place and size.
				backs [i] = Kit.Button ("Back", card, 0f, 0f, 3f, 3.5f);
			}
			game.cardBacks [lvl] = Kit.Array (backs);
			game.cardFronts [lvl] = Kit.Array (fronts);
			game.cardFrontJobs [lvl] = Kit.Array (jobs);
			game.cardFrontJobObjects [lvl] = Kit.Array (objects);
			level.SetActive (lvl == 0);
		}
	}
}
