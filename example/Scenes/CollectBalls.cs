/*
 * Builds the CollectBalls scene: sounds, three ball prefabs with trigger boxes, three form targets
 * on the right, four walls, a car with a gravity-free Rigidbody2D and a CarController, and the
 * on-screen helpers, which are moved under the camera at the end.
 */
using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// CollectBalls: a walled field twice as wide as the screen; balls are strewn on the left screen,
/// the geometric forms wait on the right one; coach, arrow, count-down and re-listen button ride
/// with the camera.
/// </summary>
public static class CollectBallsScene
{
	[Scene ("CollectBalls")]
	static void Build ()
	{
		CollectBalls game = Kit.Game<CollectBalls> ();
		// Kit.Game names its camera object MainCamera, so this lookup finds the camera it has just
		// built.
		GameObject cam = GameObject.Find ("MainCamera");
		game.mainCamera = cam.GetComponent<Camera> ();
		game.bgSound = Kit.Clip ("ballsBackground", 30f);
		game.goodFxSound = Kit.Clip ("ballsGood", 0.5f);
		game.badFxSound = Kit.Clip ("ballsBad", 0.5f);
		game.carFxSound = Kit.Clip ("carEngine", 1f);
		game.collectFxSound = Kit.Clip ("collect", 0.3f);
		game.throwOutFxSound = Kit.Clip ("throwOut", 0.3f);
		string[] balls = { "Red", "Blue", "Yellow" }, forms = { "Circle", "Square", "Triangle" };
		game.ballPrefabs = new GameObject[balls.Length];
		game.ballFxSounds = new AudioClip[balls.Length];
		for (int i = 0; i < balls.Length; i++) {
			game.ballPrefabs [i] = Kit.Prefab (Kit.Sprite (balls [i], null, 0f, 0f, 0.6f, 0.6f));
			Kit.Box (game.ballPrefabs [i], 0.6f, 0.6f, true);
			game.ballFxSounds [i] = Kit.Clip ("collect" + balls [i], 2f);
		}
		game.geometricForms = new GameObject[forms.Length];
		game.formFxSounds = new AudioClip[forms.Length];
		for (int i = 0; i < forms.Length; i++) {
			// Forms stand at x = 12, 17 and 22, with y alternating 2, -2, 2.
			game.geometricForms [i] = Kit.Sprite (forms [i], null, 12f + i * 5f, i % 2 == 0 ? 2f : -2f, 2f, 2f);
			Kit.Box (game.geometricForms [i], 2f, 2f, true);
			game.formFxSounds [i] = Kit.Clip ("parkOn" + forms [i], 2f);
		}
		// Each Vector4 holds a wall's centre x, centre y, width and height: the top and bottom
		// walls span x from -9.6 to 25.6 at y = ±5.4, and the side walls stand at x = -9.4 and
		// 25.4.
		foreach (Vector4 w in new Vector4[] { new Vector4 (8f, 5.4f, 35.2f, 0.4f), new Vector4 (8f, -5.4f, 35.2f, 0.4f),
			new Vector4 (-9.4f, 0f, 0.4f, 11.2f), new Vector4 (25.4f, 0f, 0.4f, 11.2f) })
			Kit.Box (Kit.Sprite ("Wall", null, w.x, w.y, w.z, w.w), w.z, w.w);
		game.car = Kit.Sprite ("Car", null, -8.4f, 0f, 1.2f, 0.6f);
		Kit.Box (game.car, 1.2f, 0.6f);
		// A gravity scale of zero stops gravity from pulling the car's body down.
		game.car.AddComponent<Rigidbody2D> ().gravityScale = 0f;
		game.carController = game.car.AddComponent<CarController> ();
		game.carController.mainScript = game;
		game.carController.power = 12f;
		game.coach = Kit.Sprite ("Coach", null, -6.5f, -3f, 2f, 3f);
		Kit.Sprite ("Speech", game.coach, 1.5f, 2f, 2f, 1f);
		Kit.Sprite ("Hand", game.coach, 1.2f, 0.5f, 0.6f, 0.6f).SetActive (false);
		game.coach.SetActive (false);
		game.arrow = Kit.Sprite ("Arrow", null, 7.5f, 0f, 1f, 1f);
		game.arrow.SetActive (false);
		game.countDownNumber = Kit.Sequence ("CountDown", null, 0f, 3.5f, 1.5f, 1.5f, "three", "two", "one").gameObject;
		game.countDownNumber.SetActive (false);
		game.reListenButton = Kit.Button ("ReListen", null, -8.2f, 4.4f, 0.8f, 0.8f);
		// SetParent with one argument keeps world positions, so these objects stay where they were
		// placed and from then on follow the camera.
		foreach (GameObject onScreen in new GameObject[] { game.coach, game.arrow, game.countDownNumber, game.reListenButton })
			onScreen.transform.SetParent (cam.transform);
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
	}
}
