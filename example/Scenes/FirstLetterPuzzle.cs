using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// Three levels on a grid of 1.5-unit boxes. A picture (PicN) holds its Arrows (Box, Right, Up,
/// Left, Down), a Frame and the Picture: four words, one per letter, each with two drawings.
/// MatchN holds a Frame and the Letter trigger that PicN must reach; PathModifier_Dir triggers
/// turn a picture; replay puts the level back. Pictures lie nearest the camera to take the clicks.
/// Level 1 also holds a third picture with no letter of its own, starting on a PathModifier, so the
/// scene shows two things the game's levels allow: more pictures than letters, and a picture whose
/// start cell overlaps a modifier.
/// </summary>
public static class FirstLetterPuzzleScene
{
	const float Cell = 1.5f;
	static readonly string[] Letters = { "A", "B", "C", "D" };
	static readonly string[] Words = { "Ant", "Bee", "Cat", "Dog" };
	static readonly string[] Arrows = { "Right", "Up", "Left", "Down" };

	// Name, cell x, cell y and, for a picture, its starting arrow.
	static readonly string[][] Levels = {
		new[] { "Pic -4 1 Right", "Pic -2 -2 Up", "Pic 3 -2 Left", "Match 0 1", "Match -2 2", "PathModifier_Up 3 -2" },
		new[] { "Pic -4 0 Right", "Pic 3 -1 Left", "Match -1 2", "Match 1 -3", "PathModifier_Up -1 0", "PathModifier_Down 1 -1" },
		new[] { "Pic -5 2 Down", "Pic 4 2 Left", "Pic 2 -2 Up", "Match -2 -1", "Match 0 2", "Match -1 0",
			"PathModifier_Right -5 -1", "PathModifier_Left 2 0" }
	};

	static void Pic (GameObject level, string name, float x, float y, string arrow)
	{
		GameObject pic = Kit.Obj (name, level, x, y);
		pic.transform.position = new Vector3 (x, y, -1f);
		GameObject arrows = Kit.Obj ("Arrows", pic);
		Kit.Sprite ("Box", arrows, 0f, 0f, Cell, Cell);
		foreach (string a in Arrows)
			Kit.Sprite (a, arrows, 0f, 0f, 0.4f, 0.4f).SetActive (a == arrow);
		Kit.Sprite ("Frame", pic, 0f, 0f, Cell, Cell);
		GameObject picture = Kit.Obj ("Picture", pic);
		foreach (string word in Words)
			Kit.Sequence (word, picture, 0f, 0f, 1.2f, 1.2f, word.ToLower () + "1", word.ToLower () + "2");
		picture.AddComponent<ObjectSequence> ();
		picture.AddComponent<ImageController> ();
		Kit.Box (picture, 1.2f, 1.2f);
	}

	[Scene ("FirstLetterPuzzle")]
	static void Build ()
	{
		FirstLetterPuzzle game = Kit.Game<FirstLetterPuzzle> ();
		game.bgSound = Kit.Clip ("bg", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		game.moveFxSound = Kit.Clip ("move", 0.3f);
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
		game.levels = new GameObject[Levels.Length];
		game.replayButtons = new GameObject[Levels.Length];
		game.borderSprites = new Sprite[Levels.Length];
		for (int l = 0; l < Levels.Length; l++) {
			GameObject level = game.levels [l] = Kit.Obj ("Level" + (l + 1));
			int pics = 0, matches = 0;
			foreach (string spec in Levels [l]) {
				string[] w = spec.Split (' ');
				float x = int.Parse (w [1]) * Cell, y = int.Parse (w [2]) * Cell;
				if (w [0] == "Pic")
					Pic (level, "Pic" + ++pics, x, y, w [3]);
				else if (w [0] == "Match") {
					GameObject match = Kit.Obj ("Match" + ++matches, level, x, y);
					Kit.Sprite ("Frame", match, 0f, 0f, Cell, Cell);
					Kit.Box (Kit.Sequence ("Letter", match, 0f, 0f, 1.2f, 1.2f, Letters).gameObject, 1.2f, 1.2f, true);
				} else
					Kit.Box (Kit.Obj (w [0], level, x, y), 1.2f, 1.2f, true);
			}
			game.replayButtons [l] = Kit.Button ("replay", level, -8f, -4.2f, 1f, 1f);
			game.borderSprites [l] = new Sprite ("border" + (l + 1), new Vector2 (17.8f, 10f));
			level.SetActive (l == 0);
		}
		game.border = Kit.Sprite ("Border", null, 0f, 0f, 17.8f, 10f);
		game.border.transform.position = new Vector3 (0f, 0f, -2f);
		game.border.SetActive (false);
		game.borders = new[] { game.border.GetComponent<SpriteRenderer> () };
		game.normalBorders = new[] { Kit.Sprite ("Frame", null, 0f, 0f, 17.8f, 10f).GetComponent<SpriteRenderer> () };
	}
}
