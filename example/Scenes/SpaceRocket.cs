using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// Twelve planets on a 4 × 3 grid (Planets/Planet1 … Planet12, row by row), each with a Letter
/// sequence (two pictures per letter) and a Color sequence; the route Planet1, 2, 6, 7, 11, 12
/// holds the good planets. The rocket shows its letter and the camera follows it.
/// </summary>
public static class SpaceRocketScene
{
	static readonly string[] Letters = { "A", "B", "C", "D", "E" };
	static readonly int[] Route = { 1, 2, 6, 7, 11, 12 };

	[Scene ("SpaceRocket")]
	static void Build ()
	{
		SpaceRocket game = Kit.Game<SpaceRocket> ();
		game.bgSound = Kit.Clip ("background", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
		game.explosionEffectPrefab = Kit.Effect ("Explosion");
		string[] letterPictures = new string[Letters.Length * 2];
		for (int i = 0; i < letterPictures.Length; i++)
			letterPictures [i] = Letters [i / 2] + (i % 2 + 1);
		GameObject planets = Kit.Obj ("Planets");
		game.planets = new GameObject[12];
		for (int i = 0; i < game.planets.Length; i++) {
			GameObject planet = game.planets [i] = Kit.Button ("Planet" + (i + 1), planets, -6f + (i % 4) * 4f, 3f - (i / 4) * 3.5f, 1.6f, 1.6f);
			Kit.Sequence ("Letter", planet, 0f, 0f, 1f, 1f, letterPictures);
			Kit.Sequence ("Color", planet, 0f, 0f, 1.6f, 1.6f, "Red", "Green", "Blue", "Purple");
			PlanetController controller = planet.AddComponent<PlanetController> ();
			controller.goodPlanet = System.Array.IndexOf (Route, i + 1) >= 0;
			controller.isActive = i + 1 == Route [1];
		}
		game.goodPlanets = new GameObject[Route.Length];
		for (int i = 0; i < Route.Length; i++)
			game.goodPlanets [i] = game.planets [Route [i] - 1];
		game.currentPlanet = game.goodPlanets [0];
		Vector3 start = game.currentPlanet.transform.position;
		game.rocket = Kit.Sprite ("Rocket", null, start.x, start.y + 0.8905878f, 0.8f, 1.2f);
		game.rocketLetter = Kit.Sequence ("RocketLetter", game.rocket, 0f, 0f, 0.5f, 0.5f, Letters);
		game.rocketBurnEffect = Kit.Sprite ("BurnEffect", game.rocket, 0f, -0.8f, 0.5f, 0.5f);
		game.rocketBurnEffect.SetActive (false);
		GameObject.Find ("MainCamera").AddComponent<CameraController> ().rocketTransform = game.rocket.transform;
	}
}
