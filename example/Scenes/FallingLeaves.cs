/*
 * Builds the FallingLeaves scene: a basket with a box collider, ten leaves on the tree with
 * trigger boxes, the sounds and the effect, with maxLeavesToFall set to 7.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;

/// <summary>FallingLeaves: a row of leaves on the tree, the basket below moved by the arrow keys or A/D.</summary>
public static class FallingLeavesScene
{
	[Scene ("FallingLeaves")]
	static void Build ()
	{
		FallingLeaves game = Kit.Game<FallingLeaves> ();
		game.maxLeavesToFall = 7;
		game.bgSound = Kit.Clip ("leavesBackground", 30f);
		game.goodFxSound = Kit.Clip ("leafGood", 0.5f);
		game.badFxSound = Kit.Clip ("leafBad", 0.5f);
		game.basket = Kit.Sprite ("basket", null, 0f, -3.5f, 2.5f, 1f);
		Kit.Box (game.basket, 2.5f, 1f);
		game.leaves = new List<GameObject> ();
		GameObject tree = Kit.Obj ("Tree", null, 0f, 3f);
		for (int i = 0; i < 10; i++) {
			// Leaves step 0.9 units from x = -4.05 to 4.05 under the tree; each one shows green,
			// yellow, then red.
			ObjectSequence leaf = Kit.Sequence ("Leaf" + (i + 1), tree, -4.05f + i * 0.9f, 0f, 0.8f, 0.8f, "green", "yellow", "red");
			Kit.Box (leaf.gameObject, 0.8f, 0.8f, true);
			game.leaves.Add (leaf.gameObject);
		}
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
	}
}
