using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;

/// <summary>
/// The middle circle and four circles around it, each "Circle (n)" holding its base (element 0)
/// and four concentric rings, largest first, each with a number sequence; the arrow in the middle
/// points at the circle the middle ring moves to.
/// </summary>
public static class ColorCirclesScene
{
	[Scene ("ColorCircles")]
	static void Build ()
	{
		ColorCircles game = Kit.Game<ColorCircles> ();
		game.bgSound = Kit.Clip ("bg", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.clickFxSound = Kit.Clip ("click", 0.3f);
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
		game.spritesDefaultMaterial = new Material (Shader.Find ("Sprites/Default"));
		Vector2[] places = { new Vector2 (0f, 0f), new Vector2 (-5f, 2.3f), new Vector2 (5f, 2.3f), new Vector2 (5f, -2.7f), new Vector2 (-5f, -2.7f) };
		game.circles = new MultiDimensionalGameObjectArray[places.Length];
		for (int i = 0; i < places.Length; i++) {
			GameObject circle = Kit.Obj ("Circle (" + i + ")", null, places [i].x, places [i].y);
			GameObject[] elements = new GameObject[5];
			elements [0] = i == 0 ? Kit.Sprite ("Base", circle, 0f, 0f, 3.4f, 3.4f) : Kit.Button ("Base", circle, 0f, 0f, 3.4f, 3.4f);
			for (int r = 1; r < 5; r++) {
				elements [r] = Kit.Sprite ("Ring" + r, circle, 0f, 0f, 3.6f - r * 0.6f, 3.6f - r * 0.6f);
				Kit.Sequence ("Number", elements [r], 0f, 0f, 0.4f, 0.4f, Kit.Names ("n", 4));
			}
			game.circles [i] = Kit.Array (elements);
		}
		game.arrow = Kit.Sequence ("Arrow", null, 0f, 0f, 1f, 1f, Kit.Names ("arrow", places.Length - 1));
		game.arrow.transform.position = new Vector3 (0f, 0f, -1f);
		game.arrow.gameObject.SetActive (false);
		game.winEffects = new GameObject[2];
		for (int i = 0; i < game.winEffects.Length; i++) {
			game.winEffects [i] = Kit.Sprite ("WinEffect" + (i + 1), null, -3f + i * 6f, 4f, 2f, 1f);
			game.winEffects [i].SetActive (false);
		}
	}
}
