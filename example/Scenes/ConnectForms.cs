/*
 * Builds the ConnectForms scene: four backgrounds with only the first active, six pattern slots,
 * hidden bravo and white animations, a line renderer, a hidden line collider, and a form prefab
 * with one trigger picture per kind.
 */
using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// Six pattern slots along the top (the last three repeat the first three), forms of four kinds
/// spawned in the field below, a small line collider that follows the mouse, four backgrounds.
/// </summary>
public static class ConnectFormsScene
{
	public static readonly string[] Kinds = { "Circle", "Square", "Triangle", "Star" };

	[Scene ("ConnectForms")]
	static void Build ()
	{
		ConnectForms game = Kit.Game<ConnectForms> ();
		game.bgSound = Kit.Clip ("formsMusic", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		game.connectFxSound = Kit.Clip ("connect", 0.3f);
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");

		game.bgs = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			game.bgs [i] = Kit.Sprite ("Background" + (i + 1), null, 0f, 0f, 18f, 10f);
			game.bgs [i].SetActive (i == 0);
		}
		GameObject pattern = Kit.Obj ("Pattern", null, 0f, 4.5f);
		game.pattern = new ObjectSequence[6];
		for (int i = 0; i < 6; i++)
			game.pattern [i] = Kit.Sequence ("Slot" + (i + 1), pattern, -3.75f + i * 1.5f, 0f, 0.8f, 0.8f, Kinds);
		game.anim = Kit.Sprite ("BravoAnim", null, 0f, 0f, 6f, 4f);
		game.anim.SetActive (false);
		game.whiteBgAnim = Kit.Sprite ("WhiteBgAnim", null, 0f, 0f, 1f, 1f);
		game.whiteBgAnim.transform.localScale = Vector3.one * 2.073958f;
		game.whiteBgAnim.SetActive (false);
		game.line = Kit.Obj ("Line").AddComponent<LineRenderer> ();
		game.lineCollider = Kit.Obj ("LineCollider");
		Kit.Box (game.lineCollider, 0.3f, 0.3f);
		game.lineCollider.SetActive (false);

		GameObject form = Kit.Obj ("Form");
		foreach (string kind in Kinds) {
			GameObject picture = Kit.Sprite (kind, form);
			picture.AddComponent<_2dxFX_BurningFX> ();
			Kit.Box (picture, 1f, 1f, true);
		}
		// As in Kit.Sequence, the pictures are made first and the ObjectSequence is added after
		// them; each picture carries its own trigger box and burning effect.
		form.AddComponent<ObjectSequence> ();
		game.formPrefab = Kit.Prefab (form);
	}
}
