using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Visual;

/// <summary>
/// The transport game: a cart on rails (layer 9), a boat on water (layer 8) and a plane, each
/// driving right to a house whose garage buttons pick the next vehicle; the plane's house is the
/// last one. A rock, a log and a hill (off their layers) send a vehicle back to its start.
/// </summary>
public static class TransportScene
{
	[Scene ("TransportController")]
	static void Build ()
	{
		TransportController game = Kit.Game<TransportController> ();
		game.bgSound = Kit.Clip ("bg", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		game.jumpFxSound = Kit.Clip ("jump", 0.5f);
		game.carFxSound = Kit.Clip ("car", 2f);
		game.boatFxSound = Kit.Clip ("boat", 2f);
		game.planeFxSound = Kit.Clip ("plane", 2f);
		game.countDown = Kit.Obj ("CountDown").AddComponent<TweenCallbackHelper> ();

		TransportCart cart = Vehicle<TransportCart> ("Cart", -4f, -2.45f, "BODY");
		game.currentVehicle = cart;
		cart.mainScript = game;
		cart.jumpForce = 300f;
		cart.sectionHolder = Road ("CartRails", -6f, 9, "Rock", 10f);
		cart.paricleSystem = Particles (cart);
		cart.wheels = new Collider2D[2];
		for (int i = 0; i < 2; i++) {
			GameObject wheel = Kit.Sprite ("Wheel" + (i + 1), cart.gameObject, i - 0.5f, -0.3f, 0.5f, 0.5f);
			wheel.transform.DORotate (new Vector3 (0f, 0f, -360f), 1f, RotateMode.LocalAxisAdd).SetEase (Ease.Linear).SetLoops (-1).SetId ("WHEEL_" + i);
			CircleCollider2D circle = wheel.AddComponent<CircleCollider2D> ();
			circle.radius = 0.25f;
			cart.wheels [i] = circle;
		}

		TransportBoat boat = Vehicle<TransportBoat> ("Boat", 42f, -2.75f, "BODY");
		boat.mainScript = game;
		boat.jumpForce = 300f;
		boat.sectionHolder = Road ("Water", 38f, 8, "Log", 54f);
		boat.paricleSystem = Particles (boat);
		boat.wheels = new Collider2D[] { Kit.Box (Kit.Obj ("Hull", boat.gameObject), 2f, 0.5f) };
		boat.gameObject.AddComponent<Animator> ();

		BirdieControler plane = Vehicle<BirdieControler> ("Plane", 80f, 0f, "PLANE_BODY");
		plane.mainScript = game;
		plane.forceToAdd = 250f;
		plane.pSystem = Particles (plane);
		Kit.Box (plane.gameObject, 1.6f, 0.6f);
		plane.GetComponent<Rigidbody2D> ().gravityScale = 0.3f;
		Kit.Button ("Hill", null, 90f, -4.25f, 2f, 3.5f).layer = 10;

		House ("House1", 30f, -1.5f, 4f, boat, 1);
		House ("House2", 72f, -1.5f, 4f, plane, 2);
		House ("House3", 100f, 0f, 12f, null, 0);
	}

	/// <summary>A body with a rigidbody, its vehicle script and a sprite that bobs by a tween of this id.</summary>
	static T Vehicle<T> (string name, float x, float y, string bodyTween) where T : Vehicle
	{
		GameObject go = Kit.Obj (name, null, x, y);
		Kit.Sprite ("Body", go, 0f, 0.2f, 1.6f, 0.7f).transform.DOBlendableLocalMoveBy (new Vector3 (0f, 0.05f, 0f), 0.3f)
			.SetLoops (-1, LoopType.Yoyo).SetId (bodyTween);
		go.AddComponent<Rigidbody2D> ();
		T vehicle = go.AddComponent<T> ();
		vehicle.cameraXOffset = 4f;
		return vehicle;
	}

	static ParticleSystem Particles (Component vehicle)
	{
		return Kit.Obj ("Particles", vehicle.gameObject, -1f, -0.3f).AddComponent<ParticleSystem> ();
	}

	/// <summary>Three 12-unit sections on a layer from x0 (top at y -3), each a road; the middle one lists the obstacle standing on it.</summary>
	static GameObject Road (string name, float x0, int layer, string obstacle, float x)
	{
		GameObject holder = Kit.Obj (name);
		GameObject block = Kit.Button (obstacle, null, x, -2.75f, 0.5f, 0.5f);
		for (int i = 0; i < 3; i++) {
			GameObject section = Kit.Sprite ("Section" + (i + 1), holder, x0 + 6f + i * 12f, -3.5f, 12f, 1f);
			Kit.Box (section, 12f, 1f);
			section.layer = layer;
			if (i == 1)
				section.AddComponent<SimpleRoadWithObstacles> ().obstacles = new List<GameObject> { block };
			else
				section.AddComponent<SimpleRoad> ();
		}
		return holder;
	}

	/// <summary>A house trigger with its garage and three buttons showing Car, Boat or Plane; no next vehicle makes it the final one.</summary>
	static void House (string name, float x, float y, float h, Vehicle next, int goodIndex)
	{
		GameObject house = Kit.Sprite (name, null, x, y, 2f, h);
		Kit.Box (house, 2f, h, true);
		Garage garage = house.AddComponent<Garage> ();
		garage.nextVehicle = next;
		garage.goodIndex = goodIndex;
		garage.isFinal = next == null;
		garage.buttons = new ObjectSequence[3];
		for (int i = 0; i < 3; i++) {
			garage.buttons [i] = Kit.Sequence ("Button" + (i + 1), house, 1f + i * 2.5f, 3f - y, 2f, 2f, "Car", "Boat", "Plane");
			Kit.Box (garage.buttons [i].gameObject, 2f, 2f);
		}
	}
}
