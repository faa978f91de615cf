using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// Three puzzles of 4, 6 and 9 pieces: PuzzleN holds slots PieceM, and the pieces PieceM are dealt
/// four at a time from the start holders (off screen) to the finish holders (the tray on the right).
/// </summary>
public static class PuzzleGameScene
{
	const int Holders = 4;

	static GameObject Holder (string name, float x)
	{
		GameObject holder = Kit.Obj (name);
		for (int i = 0; i < Holders; i++)
			Kit.Obj ("Place" + (i + 1), holder, x, 3f - i * 2f);
		return holder;
	}

	[Scene ("PuzzleGame")]
	static void Build ()
	{
		PuzzleGame game = Kit.Game<PuzzleGame> ();
		game.bgSound = Kit.Clip ("bg", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.clickFxSound = Kit.Clip ("click", 0.3f);
		game.goodPieceFxSound = Kit.Clip ("goodPiece");
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
		game.puzzles = new GameObject[3];
		GameObject start = Holder ("Start", 12f), finish = Holder ("Finish", 6f);
		game.startPositionHolders = new GameObject[] { start, start, start };
		game.finishPositionHolders = new GameObject[] { finish, finish, finish };
		GameObject[][] pieces = new GameObject[3][];
		int[] counts = { 4, 6, 9 };
		for (int p = 0; p < 3; p++) {
			GameObject puzzle = game.puzzles [p] = Kit.Obj ("Puzzle" + (p + 1), null, -4f, 0f);
			pieces [p] = new GameObject[counts [p]];
			for (int i = 0; i < counts [p]; i++) {
				string name = "Piece" + (i + 1);
				Kit.Button (name, puzzle, (i % 3) * 2f - 2f, 2f - (i / 3) * 2f, 1.9f, 1.9f);
				pieces [p] [i] = Kit.Prefab (Kit.Button (name, null, 0f, 0f, 1.9f, 1.9f));
			}
		}
		game.puzzlePices1 = pieces [0];
		game.puzzlePices2 = pieces [1];
		game.puzzlePices3 = pieces [2];
	}
}
