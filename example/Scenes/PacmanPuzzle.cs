using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// PacmanPuzzle: a walled field, three levels of good (aphid) and bad (spider) items in rows, the
/// ladybug on the left that follows the mouse, and frogs that hop in from the right.
/// </summary>
public static class PacmanPuzzleScene
{
	[Scene ("PacmanPuzzle")]
	static void Build ()
	{
		PacmanPuzzle game = Kit.Game<PacmanPuzzle> ();
		game.bgSound = Kit.Clip ("pacmanBackground", 30f);
		game.goodFxSound = Kit.Clip ("itemGood", 0.5f);
		game.badFxSound = Kit.Clip ("itemBad", 0.5f);
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
		foreach (Vector4 w in new Vector4[] { new Vector4 (0f, 4.2f, 16.4f, 0.4f), new Vector4 (0f, -4.2f, 16.4f, 0.4f),
			new Vector4 (-8f, 0f, 0.4f, 8.8f), new Vector4 (8f, 0f, 0.4f, 8.8f) }) {
			GameObject wall = Kit.Sprite ("Wall", null, w.x, w.y, w.z, w.w);
			Kit.Box (wall, w.z, w.w);
			wall.tag = "wall";
		}
		game.bug = Kit.Sprite ("Ladybug", null, -6.5f, 0f, 0.8f, 0.8f);
		Kit.Box (game.bug, 0.8f, 0.8f);
		game.bug.AddComponent<LadybugController> ();
		game.lvls = new GameObject[3];
		game.goodItems = new EduUtils.GameUtil.MultiDimensionalGameObjectArray[3];
		game.badItems = new EduUtils.GameUtil.MultiDimensionalGameObjectArray[3];
		for (int lvl = 0; lvl < 3; lvl++) {
			GameObject level = game.lvls [lvl] = Kit.Obj ("Level" + (lvl + 1));
			float goodY = new float[] { 2.5f, -2.5f, 0f } [lvl];
			game.goodItems [lvl] = Kit.Array (Items (level, "Good", 3 + lvl, goodY, 0f, "aphid"));
			game.badItems [lvl] = Kit.Array (Items (level, "Bad", 2, goodY == 0f ? 2.5f : -goodY, 1f, "spider"));
			level.SetActive (lvl == 0);
		}
		game.frogStartingPositions = new Transform[] { Kit.Obj ("FrogStart1", null, 6.5f, 3f).transform, Kit.Obj ("FrogStart2", null, 6.5f, -3f).transform };
		GameObject frog = Kit.Sprite ("Frog", null, 0f, 0f, 0.8f, 0.8f);
		Kit.Box (frog, 0.8f, 0.8f);
		frog.AddComponent<Rigidbody2D> ().gravityScale = 0f;
		frog.AddComponent<FrogController> ();
		game.frogPrefab = Kit.Prefab (frog);
	}

	/// <summary>A row of items with a trigger each, every one able to show any of three pictures.</summary>
	static GameObject[] Items (GameObject level, string name, int count, float y, float shift, string picture)
	{
		GameObject[] items = new GameObject[count];
		for (int i = 0; i < count; i++) {
			items [i] = Kit.Sequence (name + (i + 1), level, -4.5f + shift + i * 2.5f, y, 0.8f, 0.8f, Kit.Names (picture, 3)).gameObject;
			Kit.Box (items [i], 0.8f, 0.8f, true);
		}
		return items;
	}
}
