using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;

/// <summary>
/// Three good baskets shown at the top (a bag and three items each); figures named Name_index to
/// pick; a belt of four baskets (three copies of the good ones, one odd bag) moving left.
/// </summary>
public static class BuildEasterBagsScene
{
	static readonly string[] Items = { "Egg", "Bunny", "Chick" };

	/// <summary>A bag sequence of four pictures and one sequence of three pictures per item.</summary>
	static GameObject Basket (string name, GameObject parent, float x, float y)
	{
		GameObject basket = Kit.Obj (name, parent, x, y);
		Kit.Sequence ("Bag", basket, 0f, 0f, 2.4f, 2.4f, Kit.Names ("bag", 4));
		for (int i = 0; i < Items.Length; i++)
			Kit.Sequence (Items [i], basket, -0.7f + i * 0.7f, 0.6f, 0.6f, 0.6f, Kit.Names (Items [i].ToLower (), 3));
		return basket;
	}

	[Scene ("BuildEasterBags")]
	static void Build ()
	{
		BuildEasterBags game = Kit.Game<BuildEasterBags> ();
		game.bgSound = Kit.Clip ("bg", 30f);
		game.badFxSound = Kit.Clip ("bad");
		game.putInBasketFxSounds = Kit.Clips ("bravo", 3, 2f);
		game.goodBaskets = new MultiDimensionalGameObjectArray[3];
		for (int i = 0; i < 3; i++) {
			GameObject good = Basket ("GoodBasket" + (i + 1), null, -5f + i * 5f, 2.8f);
			GameObject[] parts = new GameObject[good.transform.childCount];
			for (int j = 0; j < parts.Length; j++)
				parts [j] = good.transform.GetChild (j).gameObject;
			game.goodBaskets [i] = Kit.Array (parts);
		}
		game.figures = new MultiDimensionalGameObjectArray[Items.Length];
		for (int i = 0; i < Items.Length; i++) {
			GameObject[] figures = new GameObject[3];
			for (int j = 0; j < 3; j++) {
				figures [j] = Kit.Button (Items [i] + "_" + j, null, -6f + (i * 3 + j) * 1.5f, 0.2f, 1.2f, 1.2f);
				figures [j].AddComponent<_2dxFX_BurningFX> ().enabled = false;
			}
			game.figures [i] = Kit.Array (figures);
		}
		GameObject basket = Basket ("Basket", null, 0f, 0f);
		Kit.Box (basket, 2.6f, 2.6f);
		game.basketPrefab = Kit.Prefab (basket);
		game.emptyBaskets = Kit.Obj ("Belt").transform;
		game.spawnPoints = new Transform[4];
		for (int i = 0; i < 4; i++)
			game.spawnPoints [i] = Kit.Obj ("Spawn" + (i + 1), null, -4.5f + i * 3f, -3f).transform;
		game.correctPrefab = Kit.Prefab (Kit.Sprite ("Correct", null, 0f, 0f, 0.8f, 0.8f));
		game.incorrectPrefab = Kit.Prefab (Kit.Sprite ("Incorrect", null, 0f, 0f, 0.8f, 0.8f));
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
	}
}
