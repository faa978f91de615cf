using UnityEngine;

/// <summary>
/// TowerBuilder: a crane swinging under the camera drops one piece per click onto Base; each level
/// has its own piece, narrower as the tower grows; a piece that misses and touches Base ends it.
/// </summary>
public static class TowerBuilderScene
{
	[Scene ("TowerBuilder")]
	static void Build ()
	{
		TowerBuilder game = Kit.Game<TowerBuilder> ();
		game.bgSound = Kit.Clip ("bg", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		game.objectsPerLevel = new int[] { 2, 2, 1, 1 };
		game.speedsPerPlaced = new float[] { 0.04f, 0.05f, 0.06f, 0.07f };

		GameObject cam = GameObject.Find ("MainCamera");
		game.crane = Kit.Sprite ("Crane", cam, 0f, 4.4f, 2f, 0.6f).AddComponent<Crane> ();
		Kit.Obj ("Attachment", game.crane.gameObject, 0f, -0.9f);
		Kit.Box (Kit.Sprite ("Base", null, 0f, -4.5f, 18f, 1f), 18f, 1f);

		game.elements = new Rigidbody2D[4];
		for (int i = 0; i < game.elements.Length; i++) {
			float w = 3f - i * 0.5f;
			GameObject piece = Kit.Prefab (Kit.Sprite ("Piece" + (i + 1), null, 0f, 0f, w, 1f));
			Kit.Box (piece, w, 1f);
			game.elements [i] = piece.AddComponent<Rigidbody2D> ();
		}
	}
}
