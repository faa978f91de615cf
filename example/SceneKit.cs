using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds scene objects in code, as the editor would have laid them out: named objects, blank
/// sprites of a given size, box colliders, clips and prefabs.
/// </summary>
public static class Kit
{
	/// <summary>An object under parent (or at the root), at a local position.</summary>
	public static GameObject Obj (string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent.transform, false);
		go.transform.localPosition = new Vector3 (x, y, 0f);
		return go;
	}

	/// <summary>An object with a blank sprite of w × h world units.</summary>
	public static GameObject Sprite (string name, GameObject parent = null, float x = 0f, float y = 0f, float w = 1f, float h = 1f)
	{
		GameObject go = Obj (name, parent, x, y);
		go.AddComponent<SpriteRenderer> ().sprite = new UnityEngine.Sprite (name, new Vector2 (w, h));
		return go;
	}

	/// <summary>A sprite that takes clicks: a box collider of its size.</summary>
	public static GameObject Button (string name, GameObject parent = null, float x = 0f, float y = 0f, float w = 1f, float h = 1f)
	{
		GameObject go = Sprite (name, parent, x, y, w, h);
		go.AddComponent<BoxCollider2D> ().size = new Vector2 (w, h);
		return go;
	}

	public static BoxCollider2D Box (GameObject go, float w, float h, bool trigger = false)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (w, h);
		box.isTrigger = trigger;
		return box;
	}

	public static AudioClip Clip (string name, float length = 1f)
	{
		return new AudioClip (name, length);
	}

	public static AudioClip[] Clips (string prefix, int count, float length = 1f)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
			clips [i] = Clip (prefix + (i + 1), length);
		return clips;
	}

	/// <summary>Marks a built object as an asset that only Instantiate brings into the scene.</summary>
	public static GameObject Prefab (GameObject go)
	{
		UnityHost.MarkPrefab (go);
		return go;
	}

	public static T Prefab<T> (T component) where T : Component
	{
		UnityHost.MarkPrefab (component.gameObject);
		return component;
	}

	/// <summary>An effect prefab: a particle system alive for duration, removed when it ends.</summary>
	public static EduUtils.Visual.ParticleSystemCleaner Effect (string name, float duration = 1f)
	{
		GameObject go = Obj (name);
		go.AddComponent<ParticleSystem> ().duration = duration;
		return Prefab (go.AddComponent<EduUtils.Visual.ParticleSystemCleaner> ());
	}

	/// <summary>An object holding one blank picture child per name, the first one shown.</summary>
	public static EduUtils.Visual.ObjectSequence Sequence (string name, GameObject parent, float x, float y, float w, float h, params string[] pictures)
	{
		GameObject go = Obj (name, parent, x, y);
		foreach (string picture in pictures)
			Sprite (picture, go, 0f, 0f, w, h);
		return go.AddComponent<EduUtils.Visual.ObjectSequence> ();
	}

	/// <summary>The names prefix1 … prefixN.</summary>
	public static string[] Names (string prefix, int count)
	{
		string[] names = new string[count];
		for (int i = 0; i < count; i++)
			names [i] = prefix + (i + 1);
		return names;
	}

	public static EduUtils.GameUtil.MultiDimensionalGameObjectArray Array (params GameObject[] elements)
	{
		EduUtils.GameUtil.MultiDimensionalGameObjectArray array = new EduUtils.GameUtil.MultiDimensionalGameObjectArray ();
		array.elements = elements;
		return array;
	}

	/// <summary>
	/// What every game scene holds: the main camera with EDUCam, the close button on its screen,
	/// and the game's script on an object named SCRIPT.
	/// </summary>
	public static T Game<T> () where T : Component
	{
		GameObject cam = Obj ("MainCamera");
		cam.transform.position = new Vector3 (0f, 0f, -10f);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.AddComponent<EduUtils.Common.EDUCam> ();
		GameObject close = Button ("CloseButton", cam, 8.2f, 4.4f, 0.8f, 0.8f);
		close.transform.localPosition = new Vector3 (8.2f, 4.4f, 9f);
		close.AddComponent<CaietGameCloseButton> ();
		return Obj ("SCRIPT").AddComponent<T> ();
	}
}
