using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// WhackAMole: six moles in two rows of holes, each showing one of four letters; the stick follows
/// the mouse, its head (the circle collider) under the pointer; the background, nearest the camera
/// below the close button, takes the clicks that swing it.
/// </summary>
public static class WhackAMoleScene
{
	public static readonly string[] Letters = { "A", "B", "C", "D" };

	[Scene ("WhackAMole")]
	static void Build ()
	{
		WhackAMole game = Kit.Game<WhackAMole> ();
		game.bgSound = Kit.Clip ("moleBackground", 30f);
		game.goodFxSound = Kit.Clip ("moleGood", 0.5f);
		game.badFxSound = Kit.Clip ("moleBad", 0.5f);
		game.letterFxSounds = new AudioClip[Letters.Length * 3];
		for (int i = 0; i < Letters.Length; i++)
			Kit.Clips ("letter" + Letters [i], 3, 1.5f).CopyTo (game.letterFxSounds, i * 3);
		game.goodEffectPrefab = Kit.Effect ("GoodEffect", 0.5f);

		game.bg = Kit.Button ("Background", null, 0f, 0f, 17.8f, 10f);
		game.bg.transform.position = new Vector3 (0f, 0f, -0.5f);
		GameObject holes = Kit.Obj ("Moles");
		game.moles = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			game.moles [i] = Kit.Sequence ("Mole" + (i + 1), holes, -4f + i % 3 * 4f, i < 3 ? 0.3f : -3.2f, 1.6f, 1.6f, Letters).gameObject;
			Kit.Box (game.moles [i], 1.6f, 1.6f, true);
		}
		game.stick = Kit.Sprite ("Stick", null, 0f, 0f, 2.5f, 0.4f);
		game.stick.transform.eulerAngles = new Vector3 (0f, 0f, 28f);
		game.stickCollider = game.stick.AddComponent<CircleCollider2D> ();
		game.stickCollider.radius = 0.4f;
		game.stickCollider.offset = new Vector2 (0.7f, -1f);
		game.stickCollider.enabled = false;
		game.stick.AddComponent<StickController> ().mainScript = game;
	}
}
