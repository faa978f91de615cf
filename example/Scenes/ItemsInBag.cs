using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// Six items on the left, each a sequence of the same six things (four foods that go in the bag,
/// two that don't); the bag on the right with a slot named after each food; plates on the table
/// showing foods drawn by RandomFood.
/// </summary>
public static class ItemsInBagScene
{
	static readonly string[] Things = { "Apple", "Bread", "Milk", "Cheese", "Ball", "Shoe" };

	[Scene ("ItemsInBag")]
	static void Build ()
	{
		ItemsInBag game = Kit.Game<ItemsInBag> ();
		game.bgSound = Kit.Clip ("bg", 30f);
		game.goodFxSound = Kit.Clip ("good", 2f);
		game.clickFxSound = Kit.Clip ("click", 0.3f);
		game.goodPlaceFxSound = Kit.Clip ("place", 0.5f);
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
		GameObject bag = Kit.Sprite ("Bag", null, 4.5f, 0f, 5f, 5f);
		game.goodItems = new GameObject[4];
		for (int i = 0; i < game.goodItems.Length; i++)
			game.goodItems [i] = Kit.Button (Things [i], bag, i % 2 == 0 ? -1.1f : 1.1f, i < 2 ? 1.1f : -1.1f, 1.4f, 1.4f);
		game.items = new ObjectSequence[Things.Length];
		for (int i = 0; i < Things.Length; i++) {
			GameObject item = Kit.Obj ("Item" + (i + 1), null, -7f + (i % 3) * 2.2f, 1.5f - (i / 3) * 2.5f);
			foreach (string thing in Things)
				Kit.Button (thing, item, 0f, 0f, 1.4f, 1.4f).AddComponent<ItemInBagController> ();
			game.items [i] = item.AddComponent<ObjectSequence> ();
		}
		GameObject plates = Kit.Obj ("Plates", null, -1f, -3.8f);
		for (int i = 0; i < 3; i++)
			Kit.Sequence ("Plate" + (i + 1), plates, i * 1.5f, 0f, 1.2f, 1.2f, "apple", "bread", "milk", "cheese");
		plates.AddComponent<RandomFood> ();
	}
}
