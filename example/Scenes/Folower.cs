using UnityEngine;

/// <summary>
/// Folower: the character (SCRIPT, under the camera) follows the mouse while the camera's Mover
/// scrolls to endX; pillars from the ground and from the top are in the way, and the waypoints'
/// triggers mark where a character that falls behind starts again.
/// </summary>
public static class FolowerScene
{
	[Scene ("Folower")]
	static void Build ()
	{
		Folower game = Kit.Game<Folower> ();
		game.bgSound = Kit.Clip ("bg", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");

		GameObject cam = GameObject.Find ("MainCamera");
		game.camMover = cam.AddComponent<Mover> ();
		game.camMover.speed = 0.05f;
		game.camMover.endX = 40f;
		game.transform.SetParent (cam.transform);
		game.transform.localPosition = new Vector3 (-3f, 0f, 10f);
		game.gameObject.AddComponent<SpriteRenderer> ().sprite = new Sprite ("Character", Vector2.one);
		Kit.Box (game.gameObject, 1f, 1f);
		game.gameObject.AddComponent<Rigidbody2D> ().gravityScale = 0f;
		game.animator = game.gameObject.AddComponent<Animator> ();

		game.waypoints = new Transform[3];
		for (int i = 0; i < 3; i++) {
			GameObject waypoint = Kit.Obj ("Waypoint" + i, null, i * 14f, 0f);
			waypoint.transform.position += Vector3.back * 10f;
			Kit.Box (waypoint, 1f, 10f, true);
			game.waypoints [i] = waypoint.transform;
			// Pillars from the ground, then from the top, in turn.
			Kit.Button ("Obstacle" + (i + 1), null, 8f + i * 12f, i % 2 == 0 ? -2f : 2f, 1f, 6f);
		}
	}
}
