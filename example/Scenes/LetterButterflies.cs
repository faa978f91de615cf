/*
 * Builds the LetterButterflies scene in three parts: three flower sequences along the bottom,
 * twelve hidden letter groups of four butterflies, and six edge positions. Each part goes to the
 * game through its own array field. The flowers and the letter groups are both built from Letters
 * in the same order, so letter group i and entry i of each flower's list name the same letter.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;

/// <summary>
/// Twelve letters of four butterflies each (Letters/A … Letters/L, hidden until asked), three
/// flowers along the bottom that show letters, six points at the edges where butterflies come from.
/// </summary>
public static class LetterButterfliesScene
{
	public static readonly string[] Letters = "A B C D E F G H I J K L".Split (' ');

	[Scene ("LetterButterflies")]
	static void Build ()
	{
		LetterButterflies game = Kit.Game<LetterButterflies> ();
		game.bgSound = Kit.Clip ("butterflyMusic", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");

		GameObject flowers = Kit.Obj ("Flowers");
		game.images = new ObjectSequence[3];
		for (int i = 0; i < 3; i++) {
			// The flowers sit at x -5, 0 and 5, all at y -3.5.
			game.images [i] = Kit.Sequence ("Flower" + (i + 1), flowers, -5f + i * 5f, -3.5f, 1.5f, 1.5f, Letters);
			Kit.Box (game.images [i].gameObject, 1.5f, 1.5f, true);
		}
		GameObject letters = Kit.Obj ("Letters");
		game.letters = new MultiDimensionalGameObjectArray[Letters.Length];
		for (int i = 0; i < Letters.Length; i++) {
			GameObject letter = Kit.Obj (Letters [i], letters, 0f, 2f);
			GameObject[] butterflies = new GameObject[4];
			for (int b = 0; b < 4; b++) {
				// With b % 2 picking the column and b / 2 the row, the butterflies are at (-0.4,
				// -0.4), (0.4, -0.4), (-0.4, 0.4) and (0.4, 0.4): a 2 × 2 square around the
				// letter's centre.
				butterflies [b] = Kit.Sprite ("Butterfly" + (b + 1), letter, b % 2 * 0.8f - 0.4f, b / 2 * 0.8f - 0.4f, 0.5f, 0.5f);
				Kit.Box (butterflies [b], 0.5f, 0.5f);
				butterflies [b].AddComponent<LetterButterflyController> ();
			}
			game.letters [i] = Kit.Array (butterflies);
			// The group is deactivated only after its butterflies and their controllers have been
			// added.
			letter.SetActive (false);
		}
		GameObject positions = Kit.Obj ("Positions");
		game.randomPositions = new Transform[6];
		// Positions 1–3 are on the left at x -8.5 and 4–6 on the right at x 8.5; i % 3 puts each
		// side's three at y 4, 1 and -2.
		for (int i = 0; i < 6; i++)
			game.randomPositions [i] = Kit.Obj ("Position" + (i + 1), positions, i < 3 ? -8.5f : 8.5f, 4f - i % 3 * 3f).transform;
	}
}
