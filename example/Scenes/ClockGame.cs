/*
 * Builds the ClockGame scene: Kit.Game makes the camera and script, then a shelf and a hand each
 * carry three clocks, and a stopwatch with five indicators and a check button go on the script.
 */
using UnityEngine;
using EduUtils.Visual;

/// <summary>The clock game: three shelf clocks, three clocks the hand brings in, a stopwatch and the check button.</summary>
public static class ClockGameScene
{
	/// <summary>
	/// Makes a clickable 2.4-unit face with hour and minute hand sprites centred on it; animate
	/// sets shouldAnimate, which is true for the shelf clocks and false for the hand's.
	/// </summary>
	static Clock Clock (string name, GameObject parent, float x, float y, bool animate)
	{
		GameObject face = Kit.Button (name, parent, x, y, 2.4f, 2.4f);
		Clock clock = face.AddComponent<Clock> ();
		clock.hourHand = Kit.Sprite ("HourHand", face, 0f, 0f, 0.2f, 0.7f).transform;
		clock.minuteHand = Kit.Sprite ("MinuteHand", face, 0f, 0f, 0.15f, 1f).transform;
		clock.shouldAnimate = animate;
		return clock;
	}

	[Scene ("ClockGame")]
	static void Build ()
	{
		ClockGame game = Kit.Game<ClockGame> ();
		game.bgSound = Kit.Clip ("bg", 30f);
		game.goodFxSound = Kit.Clip ("good");
		game.badFxSound = Kit.Clip ("bad");
		GameObject shelf = Kit.Sprite ("Shelf", null, 0f, -2.5f, 13f, 0.4f);
		GameObject hand = Kit.Sprite ("Hand", null, 0f, 9f, 12f, 3f);
		game.hand = hand.transform;
		// The first stored position matches where the hand sprite was placed, at y = 9; the second
		// is 6.5 units lower.
		game.handPositions = new Vector3[] { new Vector3 (0f, 9f, 0f), new Vector3 (0f, 2.5f, 0f) };
		game.clocksOnShelv = new Clock[3];
		game.clocksOnHand = new Clock[3];
		for (int i = 0; i < 3; i++) {
			game.clocksOnShelv [i] = Clock ("Clock" + (i + 1), shelf, -4f + i * 4f, 1.4f, true);
			// Shelf and hand clocks share the names Clock1 to Clock3 and the x offsets -4, 0 and
			// 4, each under its own parent.
			game.clocksOnHand [i] = Clock ("Clock" + (i + 1), hand, -4f + i * 4f, 0f, false);
		}
		GameObject watch = Kit.Sprite ("StopWatch", null, -7f, 3.5f, 1.5f, 1.5f);
		CalmezoSpecialStopWatch stopWatch = watch.AddComponent<CalmezoSpecialStopWatch> ();
		stopWatch.clockHand = Kit.Sprite ("WatchHand", watch, 0f, 0f, 0.1f, 0.6f).transform;
		stopWatch.colorIndicators = new SpriteRenderer[5];
		for (int i = 0; i < 5; i++)
			stopWatch.colorIndicators [i] = Kit.Sprite ("Indicator" + (i + 1), watch, -0.6f + i * 0.3f, -1f, 0.25f, 0.25f).GetComponent<SpriteRenderer> ();
		game.stopWatch = stopWatch;
		game.checkBtn = Kit.Button ("CheckButton", null, 7f, -4f, 1.5f, 1f);
		game.goodEffectPrefab = Kit.Effect ("GoodEffect", 1.5f);
	}
}
