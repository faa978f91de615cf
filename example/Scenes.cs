using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Marks a static method that builds the scene of this name; a method with a string parameter is
/// handed the name.
/// </summary>
[AttributeUsage (AttributeTargets.Method, AllowMultiple = true)]
public class SceneAttribute : Attribute
{
	public readonly string Name;

	public SceneAttribute (string name)
	{
		Name = name;
	}
}

/// <summary>
/// Registers every scene builder with the host. Game N of the lessons (TutorialInterface loads
/// "game" + (globalIndex + 1)) is Games[N - 1]; each game also loads by its class name.
/// </summary>
public static class Scenes
{
	public static readonly string[] Games = {
		"AnimalMusicians", "BuildEasterBags", "ClockGame", "CollectBalls", "ColorCircles",
		"ColorShooter", "ConnectForms", "Crush", "DinoGameMain", "EggBalancing",
		"FallingLeaves", "FallingSnowflakes", "FindSanta", "FirstLetterPuzzle", "Folower",
		"ItemsInBag", "KidsPlayground", "LetterButterflies", "LyingPinochio", "MatchSilabes",
		"MemoryGame", "PacmanPuzzle", "PuzzleGame", "RecyclerGame", "RobotNumbers",
		"SpaceRocket", "TheFourSeasons", "TowerBuilder", "TransportController", "WhackAMole"
	};

	/// <summary>Lessons in each book; book b holds games b * LessonsPerBook + 1 and on.</summary>
	public const int LessonsPerBook = 5;

	public static void RegisterAll ()
	{
		Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		foreach (Type type in typeof(Scenes).Assembly.GetTypes ()) {
			foreach (MethodInfo method in type.GetMethods (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				foreach (SceneAttribute scene in method.GetCustomAttributes<SceneAttribute> ()) {
					string name = scene.Name;
					builders [name] = () => method.Invoke (null, method.GetParameters ().Length == 1 ? new object[] { name } : null);
				}
			}
		}
		for (int i = 0; i < Games.Length; i++) {
			string game = Games [i], number = "game" + (i + 1);
			Action build;
			if (!builders.TryGetValue (game, out build))
				build = () => Debug.LogWarning ("scene " + number + " (" + game + ") has no builder yet");
			builders [game] = build;
			builders [number] = build;
		}
		foreach (KeyValuePair<string, Action> pair in builders)
			UnityHost.RegisterScene (pair.Key, pair.Value);
	}
}
