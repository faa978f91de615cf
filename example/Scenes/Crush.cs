using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;

/// <summary>
/// Crush: a board of 7 × 11 cells (and the invisible one above it where new pieces wait), five
/// kinds of candy, eight tools, six symbols and the chest with its three symbol slots.
/// </summary>
public static class CrushScene
{
	public const int Rows = 7, Cols = 11;
	static readonly Color[] colors = { Color.red, Color.blue, Color.yellow, Color.green, Color.black };

	[Scene ("Crush")]
	static void Build ()
	{
		Crush crush = Kit.Game<Crush> ();
		crush.bg = Kit.Clip ("bg", 30f);
		crush.goodFX = Kit.Clip ("good");
		crush.badFX = Kit.Clip ("bad");
		crush.explosionFX = Kit.Clip ("explosion");
		crush.grid = Grid ("Grid", 3f, true);
		crush.invisibleGrid = Grid ("InvisibleGrid", 3f + Rows, false);
		crush.normalCell = crush.grid [0] [0].GetComponent<SpriteRenderer> ().sprite;
		crush.highlightCell = new Sprite ("highlightCell", Vector2.one);

		ParticleSystemCleaner hearts = Kit.Effect ("Hearts");
		BrarilinCandyGenerator generator = Kit.Obj ("Generator").AddComponent<BrarilinCandyGenerator> ();
		generator.candiePrefabs = new CrushCandyElement[colors.Length];
		for (int i = 0; i < colors.Length; i++)
			generator.candiePrefabs [i] = Piece ("Candy" + (i + 1), i, colors [i], hearts);
		generator.toolPrefabs = new CrushCandyElement[8];
		for (int i = 0; i < 8; i++)
			generator.toolPrefabs [i] = Piece ("Tool" + (i + 1), 5 + i, Color.white, hearts);
		crush.generator = generator;

		crush.symbolPrefabs = new GameObject[6];
		for (int i = 0; i < 6; i++)
			crush.symbolPrefabs [i] = Kit.Prefab (Kit.Sprite ("Symbol" + (i + 1), null, 0f, 0f, 0.5f, 0.5f));
		GameObject chest = Kit.Sprite ("Chest", null, -6.5f, -1f, 3f, 2f);
		crush.chest = chest.GetComponent<SpriteRenderer> ();
		crush.symbolOnChestPositions = new Transform[3];
		for (int i = 0; i < 3; i++)
			crush.symbolOnChestPositions [i] = Kit.Obj ("Slot" + (i + 1), chest, i - 1f, 1.6f).transform;
		GameObject open = Kit.Sprite ("ChestOpen", null, -6.5f, -1f, 3f, 2f);
		crush.chestAnimator = open.AddComponent<Animator> ();
		crush.chestAnimator.AddEvent (1.5f, "ChestAnimDone");
		ChestAnimController anim = open.AddComponent<ChestAnimController> ();
		anim.goodEffectPrefab = Kit.Effect ("Stars");
		anim.chest = chest.transform;
		anim.mainScript = crush;
		open.SetActive (false);
	}

	/// <summary>
	/// Rows of cells, one local unit apart, the top row at y = top; board cells take clicks. The
	/// grid is scaled to 0.8 as a board laid out in the editor would be, so a local offset under a
	/// cell is not a world one.
	/// </summary>
	static GridRep Grid (string name, float top, bool board)
	{
		GameObject grid = Kit.Obj (name);
		grid.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
		for (int i = 0; i < Rows; i++) {
			GameObject row = Kit.Obj ("Row" + i, grid, 0f, top - i);
			for (int j = 0; j < Cols; j++) {
				if (board)
					Kit.Button ("Cell" + j, row, j - 3f, 0f);
				else
					Kit.Obj ("Cell" + j, row, j - 3f, 0f);
			}
		}
		return grid.AddComponent<GridRep> ();
	}

	/// <summary>A piece prefab: its sprite, and the explosion child whose animation reports its end.</summary>
	static CrushCandyElement Piece (string name, int type, Color color, ParticleSystemCleaner hearts)
	{
		GameObject go = Kit.Sprite (name, null, 0f, 0f, 0.9f, 0.9f);
		go.GetComponent<SpriteRenderer> ().color = color;
		BrarilinCrushElement piece = go.AddComponent<BrarilinCrushElement> ();
		piece.type = type;
		piece.matchable = type < colors.Length;
		piece.movable = true;
		piece.heartsEffect = hearts;
		piece.explosionObject = Kit.Obj ("Explosion", go);
		piece.explosionAnimation = piece.explosionObject.AddComponent<Animator> ();
		piece.explosionAnimation.AddEvent (0.5f, "dispatchAnimDoneEvent");
		piece.explosionAnimation.enabled = false;
		piece.explosionEvent = piece.explosionObject.AddComponent<ExplosionEvent> ();
		piece.explosionObject.SetActive (false);
		return Kit.Prefab<CrushCandyElement> (piece);
	}
}
