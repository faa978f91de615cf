using UnityEngine;
using EduUtils.Visual;
using UnityStandardAssets.ImageEffects;
using Place = KidController.KidPosition;
using Thing = KidController.PlaygroundObject;

/// <summary>
/// A playground wider than the screen (slide, table, swing, merry-go-round, tree) and six kid
/// groups: KidN/PosePlace are the poses a kid can take, one shown per round, each named by the
/// hiding places it stands for. The relisten button rides with the camera.
/// </summary>
public static class KidsPlaygroundScene
{
	static readonly float[] thingX = { 3f, -4f, 24f, 10f, 17f };

	// The hiding places whose voice clips the game picks; the last pose stands between the swing and the merry-go-round.
	static readonly Place[][] places = {
		new[] { Place.Stanga }, new[] { Place.Dreapta }, new[] { Place.Pe }, new[] { Place.Stanga }, new[] { Place.Dreapta },
		new[] { Place.Pe }, new[] { Place.Sub }, new[] { Place.Stanga }, new[] { Place.Pe }, new[] { Place.Dreapta },
		new[] { Place.In }, new[] { Place.Dreapta }, new[] { Place.Pe }, new[] { Place.Dreapta, Place.Stanga }
	};
	static readonly Thing[][] things = {
		new[] { Thing.Topogan }, new[] { Thing.Topogan }, new[] { Thing.Topogan }, new[] { Thing.Masa }, new[] { Thing.Masa },
		new[] { Thing.Masa }, new[] { Thing.Masa }, new[] { Thing.Hinta }, new[] { Thing.Hinta }, new[] { Thing.Pom },
		new[] { Thing.Pom }, new[] { Thing.Rotitor }, new[] { Thing.Rotitor }, new[] { Thing.Hinta, Thing.Rotitor }
	};

	[Scene ("KidsPlayground")]
	static void Build ()
	{
		KidsPlayground game = Kit.Game<KidsPlayground> ();
		game.mainCamera = Camera.main;
		game.mainCamera.gameObject.AddComponent<VignetteAndChromaticAberration> ().enabled = false;
		for (int i = 0; i < thingX.Length; i++)
			Kit.Sprite (((Thing)i).ToString (), null, thingX [i], -1f, 3f, 3f);
		game.kids = new GameObject[6];
		for (int i = 0; i < game.kids.Length; i++)
			game.kids [i] = Kit.Obj ("Kid" + (i + 1));
		for (int p = 0; p < places.Length; p++) {
			string name = "Pose";
			float x = 0f, y = 0f;
			for (int j = 0; j < places [p].Length; j++) {
				name += places [p] [j].ToString () + things [p] [j];
				x += (thingX [(int)things [p] [j]] + (places [p] [j] == Place.Stanga ? -2.5f : places [p] [j] == Place.Dreapta ? 2.5f : 0f)) / places [p].Length;
				y += (places [p] [j] == Place.Pe ? 1.5f : places [p] [j] == Place.Sub ? -1.5f : places [p] [j] == Place.In ? 0.5f : -1f) / places [p].Length;
			}
			GameObject pose = Kit.Button (name, game.kids [p % game.kids.Length], x, y, 1.2f, 2f);
			KidController kid = pose.AddComponent<KidController> ();
			kid.kidPosition = places [p];
			kid.playgroundObject = things [p];
		}
		game.hidingPlaceSounds = Kit.Clips ("place", 18, 2f);
		game.bgSound = Kit.Clip ("background", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		game.startFxSound = Kit.Clip ("start");
		game.reListenButton = Kit.Button ("RelistenButton", game.mainCamera.gameObject, -8f, 4.2f, 1f, 1f);
		game.goodEffectPrefab = Kit.Effect ("GoodEffect");
	}
}
