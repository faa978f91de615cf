/*
 * Builds the AnimalMusicians scene through the Kit helpers: the camera and game script first, then
 * four animals with their note prefabs, the sounds, the relisten button and the effect, all stored
 * on the script's fields.
 */
using UnityEngine;
using EduUtils.Visual;

/// <summary>Four animals that sing a tune, the song markers that line up as it is repeated, and the relisten button.</summary>
public static class AnimalMusiciansScene
{
	[Scene ("AnimalMusicians")]
	static void Build ()
	{
		AnimalMusicians game = Kit.Game<AnimalMusicians> ();
		string[] names = { "Cat", "Cow", "Dog", "Donkey" };
		game.animals = new GameObject[names.Length];
		game.animalSongPrefabs = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			// Animals sit 4 units apart from x = -6, so the four land at -6, -2, 2 and 6; each
			// sequence holds an Idle picture, then a Sing one.
			ObjectSequence animal = Kit.Sequence (names [i], null, -6f + i * 4f, -1f, 3f, 3f, names [i] + "Idle", names [i] + "Sing");
			Kit.Box (animal.gameObject, 3f, 3f);
			game.animals [i] = animal.gameObject;
			game.animalSongPrefabs [i] = Kit.Prefab (Kit.Sprite (names [i] + "Note", null, 0f, 3f, 1.5f, 1.5f));
		}
		game.animalFxSounds = Kit.Clips ("animal", names.Length);
		game.bgSound = Kit.Clip ("background", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		game.reListenButton = Kit.Button ("RelistenButton", null, -8f, 4.2f, 1f, 1f);
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
	}
}
