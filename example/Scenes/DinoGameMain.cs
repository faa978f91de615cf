/*
 * Builds the DinoGameMain scene: sounds and prefabs, rows of red and blue dots, a 4 × 4 grid of
 * dig cells with covers, the bag with two waypoints, and the Assembler with three levels, each
 * holding a dino, skeleton slots and loose bones; each level's dig bone prefabs go to the script.
 */
using UnityEngine;
using EduUtils.Common;
using EduUtils.Visual;

/// <summary>
/// DinoGameMain: a 4 × 4 Grid of ColumnC/CellR dig cells, each with its hideThis cover; RedDots
/// show the asked column, BlueDots the row. Found bones fly to the Bag. The Assembler panel slides
/// in from above with LevelN: the Dino, its Skeleton slots and the loose Bones, named alike.
/// </summary>
public static class DinoGameMainScene
{
	const int Size = 4;
	static readonly string[] Parts = { "Skull", "Spine", "Leg", "Tail", "Arm" };

	[Scene ("DinoGameMain")]
	static void Build ()
	{
		DinoGameMain game = Kit.Game<DinoGameMain> ();
		game.bgSound = Kit.Clip ("dino_bg", 30f);
		game.goodFxSound = Kit.Clip ("dino_good", 0.5f);
		game.clickFxSound = Kit.Clip ("dino_dig", 0.3f);
		game.boneFxSound = Kit.Clip ("dino_bone", 0.5f);
		game.goodEffectPrefab = Kit.Effect ("GoodEffect", 0.5f);
		game.pickAxePrefab = Kit.Prefab (Kit.Sprite ("PickAxe", null, 0f, 0f, 1f, 1f).AddComponent<DOTweenCleaner> ());
		game.crackPrefab = Kit.Prefab (Kit.Sprite ("Crack", null, 0f, 0f, 1.7f, 1.7f));

		GameObject reds = Kit.Obj ("RedDots", null, -8f, 2.5f), blues = Kit.Obj ("BlueDots", null, -8f, 1.5f);
		game.redDots = new GameObject[Size];
		game.blueDots = new GameObject[Size];
		for (int i = 0; i < Size; i++) {
			game.redDots [i] = Kit.Sprite ("Red" + (i + 1), reds, i * 0.6f, 0f, 0.5f, 0.5f);
			game.blueDots [i] = Kit.Sprite ("Blue" + (i + 1), blues, i * 0.6f, 0f, 0.5f, 0.5f);
		}

		// Columns are 1.8 units apart from x = -2.2 and cells 1.8 units down from y = 2.2, so cell
		// centres run from -2.2 to 3.2 in x and from 2.2 to -3.2 in y.
		GameObject grid = Kit.Obj ("Grid", null, -2.2f, 2.2f);
		for (int c = 0; c < Size; c++) {
			GameObject column = Kit.Obj ("Column" + (c + 1), grid, c * 1.8f, 0f);
			for (int r = 0; r < Size; r++) {
				GameObject cell = Kit.Button ("Cell" + (r + 1), column, 0f, -r * 1.8f, 1.7f, 1.7f);
				cell.AddComponent<DinoCell> ();
				Kit.Sprite ("hideThis", cell, 0f, 0f, 1.7f, 1.7f);
			}
		}
		game.grid = grid.AddComponent<DinoGridRep> ();
		Kit.Sprite ("Bag", null, 7f, -3.5f, 2f, 2f);
		game.firstBagWaypoint = Kit.Obj ("BagTop", null, 7f, 0f).transform;
		game.secontBagWaypoint = Kit.Obj ("BagInside", null, 7f, -3.5f).transform;

		DinoAssembler assembler = game.assembler = Kit.Obj ("Assembler").AddComponent<DinoAssembler> ();
		assembler.mainScript = game;
		assembler.startPosition = Kit.Obj ("AssemblerStart").transform;
		assembler.endPosition = Kit.Obj ("AssemblerEnd").transform;
		// The assembler and its start marker sit at y = 12 and z = -2, and the end marker at the
		// origin with the same z; both markers are root objects, not children of the assembler.
		assembler.startPosition.position = assembler.transform.position = new Vector3 (0f, 12f, -2f);
		assembler.endPosition.position = new Vector3 (0f, 0f, -2f);
		assembler.levelHolders = new GameObject[3];
		assembler.assemblerBoneHolders = new GameObject[3];
		assembler.completeBoneHolders = new GameObject[3];
		assembler.dinos = new GameObject[3];
		GameObject[][] digBones = new GameObject[3][];
		for (int lvl = 0; lvl < 3; lvl++) {
			GameObject level = assembler.levelHolders [lvl] = Kit.Obj ("Level" + (lvl + 1), assembler.gameObject);
			assembler.dinos [lvl] = Kit.Sprite ("Dino", level, 3.4f, 0f, 8f, 6f);
			assembler.dinos [lvl].AddComponent<_2dxFX_Color> ();
			GameObject skeleton = assembler.completeBoneHolders [lvl] = Kit.Obj ("Skeleton", level);
			GameObject bones = assembler.assemblerBoneHolders [lvl] = Kit.Obj ("Bones", level);
			// Level lvl gets 3 + lvl bones, so levels 1 to 3 use the first 3, 4 and 5 entries of
			// Parts, and level 3 needs all five names.
			digBones [lvl] = new GameObject[3 + lvl];
			for (int k = 0; k < digBones [lvl].Length; k++) {
				Kit.Button (Parts [k], skeleton, 0.6f + k * 1.4f, 0f, 1.2f, 1.2f).AddComponent<_2dxFX_Color> ();
				// Skeleton slots and loose bones share each part's name; the slots run right from
				// x = 0.6, and the loose bones run down from y = 3.2 at x = -6.
				Kit.Button (Parts [k], bones, -6f, 3.2f - k * 1.6f, 1.2f, 1.2f);
				digBones [lvl] [k] = Kit.Prefab (Kit.Sprite (Parts [k], null, 0f, 0f, 1.2f, 1.2f));
			}
			level.SetActive (false);
		}
		game.dino1BonePrefabs = digBones [0];
		game.dino2BonePrefabs = digBones [1];
		game.dino3BonePrefabs = digBones [2];
		assembler.enabled = false;
	}
}
