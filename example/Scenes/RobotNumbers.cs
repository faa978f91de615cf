using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// A robot with a 4 × 7 grid of bulbs Grid/Bulb (0) … Bulb (27), row by row from the top; the
/// RobotNumber picture shows numbers 1 to 9 (child k is number k + 1, as the game logs it) and
/// RobotDot/NumberN holds a dot named like each bulb that draws N.
/// </summary>
public static class RobotNumbersScene
{
	static readonly string[] Digits = {
		".#.. ##.. .#.. .#.. .#.. .#.. ###.", "#### ...# ...# #### #... #... ####",
		"#### ...# ...# #### ...# ...# ####", "#..# #..# #..# #### ...# ...# ...#",
		"#### #... #... #### ...# ...# ####", "#### #... #... #### #..# #..# ####",
		"#### ...# ...# ...# ...# ...# ...#", "#### #..# #..# #### #..# #..# ####",
		"#### #..# #..# #### ...# ...# ####"
	};

	[Scene ("RobotNumbers")]
	static void Build ()
	{
		RobotNumbers game = Kit.Game<RobotNumbers> ();
		game.bgSound = Kit.Clip ("background", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
		game.robotEye = Kit.Sequence ("RobotEye", null, -6f, 3f, 2f, 1f, "Happy", "Waiting");
		game.robotNumber = Kit.Sequence ("RobotNumber", null, 6f, 0f, 3f, 5f, Kit.Names ("Number", Digits.Length));
		GameObject grid = Kit.Obj ("Grid", null, -1.5f, 3f);
		game.lightBulbs = new GameObject[28];
		for (int i = 0; i < game.lightBulbs.Length; i++) {
			GameObject bulb = game.lightBulbs [i] = Kit.Button ("Bulb (" + i + ")", grid, i % 4, -(i / 4), 0.9f, 0.9f);
			Kit.Sprite ("Unlit", bulb, 0f, 0f, 0.9f, 0.9f);
			Kit.Sprite ("White", bulb, 0f, 0f, 0.9f, 0.9f).SetActive (false);
			GameObject colors = Kit.Obj ("Colors", bulb);
			foreach (string color in new string[] { "Red", "Orange", "Yellow", "Green", "Blue" })
				Kit.Sprite (color, colors, 0f, 0f, 0.9f, 0.9f);
			colors.SetActive (false);
		}
		GameObject dots = Kit.Obj ("RobotDot", null, -1.5f, 3f);
		for (int d = 0; d < Digits.Length; d++) {
			GameObject number = Kit.Obj ("Number" + (d + 1), dots);
			string cells = Digits [d].Replace (" ", "");
			for (int i = 0; i < cells.Length; i++)
				if (cells [i] == '#')
					Kit.Sprite ("Bulb (" + i + ")", number, i % 4, -(i / 4), 0.4f, 0.4f);
		}
		game.robotDot = dots.AddComponent<ObjectSequence> ();
		dots.SetActive (false);
	}
}
