using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using Xunit;

public class RandomizerTests
{
	static List<int> Draw (Randomizer r, int count)
	{
		List<int> drawn = new List<int> ();
		for (int i = 0; i < count; i++)
			drawn.Add (r.getRandom ());
		return drawn;
	}

	[Fact]
	public void UniqueRulesGiveEachNumberOnce ()
	{
		Randomizer r = new Randomizer (1, 5);
		Assert.Throws<InvalidOperationException> (() => r.randomRule.getLastBlock ());
		List<int> drawn = Draw (r, 5);
		Assert.Equal (new[] { 1, 2, 3, 4, 5 }, drawn.OrderBy (n => n));
		Assert.Equal (drawn [4], r.randomRule.getLastBlock ());
		Assert.False (r.randomRule.hasNumbersLeft ());
		// Once every number is used, a plain draw throws, but getRandom(true) still returns a
		// number in range. Reset on the rule makes all five numbers available again.
		Assert.Throws<InvalidOperationException> (() => r.getRandom ());
		Assert.InRange (r.getRandom (true), 1, 5);
		r.randomRule.Reset ();
		Assert.Equal (new[] { 1, 2, 3, 4, 5 }, Draw (r, 5).OrderBy (n => n));

		// SemiRandom with true refills itself: each run of four draws is a full set of 1 to 4, and
		// numbers are still left after twelve draws.
		Randomizer semi = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom> (1, 4, true);
		List<int> rounds = Draw (semi, 12);
		for (int i = 0; i < 12; i += 4)
			Assert.Equal (new[] { 1, 2, 3, 4 }, rounds.Skip (i).Take (4).OrderBy (n => n));
		Assert.True (semi.randomRule.hasNumbersLeft ());
	}

	[Fact]
	public void NotUniqueRepeatsAndShuffleKeepsItems ()
	{
		// With false as the third argument, numbers repeat: sixty draws stay within 1 to 3, all
		// three appear, and the rule never runs out.
		Randomizer r = new Randomizer (1, 3, false);
		List<int> drawn = Draw (r, 60);
		Assert.All (drawn, n => Assert.InRange (n, 1, 3));
		Assert.Equal (3, drawn.Distinct ().Count ());
		Assert.True (r.randomRule.hasNumbersLeft ());

		List<int> list = Enumerable.Range (0, 20).ToList ();
		ArrayUtils.randomizeList (ref list);
		Assert.Equal (Enumerable.Range (0, 20), list.OrderBy (n => n));
	}
}

public class GridAndSequenceTests
{
	static GameObject Grid (int rows, int cols)
	{
		GameObject grid = new GameObject ("grid");
		for (int i = 0; i < rows; i++) {
			GameObject row = new GameObject ("row" + i);
			row.transform.SetParent (grid.transform, false);
			for (int j = 0; j < cols; j++)
				new GameObject ("cell" + i + j).transform.SetParent (row.transform, false);
		}
		return grid;
	}

	[Fact]
	public void GridRepReadsRowsAndFindsNeighbours ()
	{
		UnityHost.Reset ();
		GridRep grid = Grid (3, 4).AddComponent<GridRep> ();
		Assert.Equal (3, grid.rows);
		Assert.Equal (4, grid.cols);
		Assert.Equal ("cell12", grid [1] [2].name);
		Assert.Equal (12, grid.Count ());
		// GridPoint is (row, column), like the indexer grid[row][column]. Row 0 has nothing above,
		// the last row nothing below, column 0 nothing to the left and the last column nothing to
		// the right.
		Assert.False (grid.hasAbove (new GridPoint (0, 1)));
		Assert.True (grid.hasBelow (new GridPoint (0, 1)));
		Assert.False (grid.hasBelow (new GridPoint (2, 1)));
		Assert.False (grid.hasToLeft (new GridPoint (1, 0)));
		Assert.False (grid.hasToRight (new GridPoint (1, 3)));
		// isNeighbor counts only side cells, so the diagonal (2,2) is not a neighbour of (1,1).
		// getNeighbors with true also counts diagonals, which gives all eight cells around (1,1).
		Assert.True (grid.isNeighbor (new GridPoint (1, 1), new GridPoint (1, 2)));
		Assert.False (grid.isNeighbor (new GridPoint (1, 1), new GridPoint (2, 2)));
		Assert.Equal (new[] { new GridPoint (0, 1), new GridPoint (1, 0) }, grid.getNeighbors (new GridPoint (0, 0), false).OrderBy (p => p.x));
		Assert.Equal (8, grid.getNeighbors (new GridPoint (1, 1), true).Length);
		Assert.Equal (new GridPoint (2, 1), grid.getPositionOfDirectChild (grid [2] [1]));

		GameObject cells = Grid (2, 2);
		// Every cell gets a DinoCell before DinoGridRep is added. A DinoCell outside the grid
		// makes getPositionOfDirectChild throw ArgumentException.
		foreach (Transform row in cells.transform)
			foreach (Transform cell in row)
				cell.gameObject.AddComponent<DinoCell> ();
		DinoGridRep dino = cells.AddComponent<DinoGridRep> ();
		Assert.Equal (new GridPoint (1, 0), dino.getPositionOfDirectChild (dino [1] [0]));
		Assert.Throws<ArgumentException> (() => dino.getPositionOfDirectChild (new GameObject ("other").AddComponent<DinoCell> ()));
	}

	[Fact]
	public void ObjectSequenceShowsOnlyTheCurrentChild ()
	{
		UnityHost.Reset ();
		GameObject go = Grid (1, 3).transform.GetChild (0).gameObject;
		ObjectSequence seq = go.AddComponent<ObjectSequence> ();
		Assert.Equal (3, seq.children.Length);
		// Only the first child starts active. setCurrentChildIndex(2) leaves cell02 as the only
		// active child, and 3, past the last of three children, throws.
		Assert.Equal (new[] { true, false, false }, seq.children.Select (c => c.activeSelf));
		seq.setCurrentChildIndex (2);
		Assert.Equal (new[] { false, false, true }, seq.children.Select (c => c.activeSelf));
		Assert.Equal ("cell02", seq.CurrentChild.name);
		Assert.Equal (2, seq.CurrentChildIndex);
		Assert.Throws<ArgumentOutOfRangeException> (() => seq.setCurrentChildIndex (3));
	}

	[Fact]
	public void TimeCalculatorScalesDistance ()
	{
		// Both cases fit distance times the second argument over the first: 4 * 0.5 / 2 = 1, and
		// the 3-4-5 step gives 5 * 1 / 10 = 0.5.
		Assert.Equal (1f, new TimeCalculator (2f, 0.5f).calcTime (Vector3.zero, new Vector3 (0f, 4f, 0f)), 4);
		Assert.Equal (0.5f, new TimeCalculator (10f, 1f).calcTime (new Vector3 (1f, 1f, 0f), new Vector3 (4f, 5f, 0f)), 4);
	}
}

public class KeyboardAndSoundTests
{
	[Fact]
	public void MappedKeysReportAsTheirTarget ()
	{
		UnityHost.Reset ();
		List<string> events = new List<string> ();
		KeyboardEventSystem keyboard = KeyboardEventSystem.getInstance ();
		keyboard.addKey (KeyCode.LeftArrow);
		keyboard.addMap (KeyCode.A, KeyCode.LeftArrow);
		keyboard.KeyBoardEvent += (type, key) => events.Add (type + " " + key);
		// A is mapped to LeftArrow, so every event names LeftArrow. A down gives DOWN and A held
		// gives PRESSED. Releasing A in the frame LeftArrow itself goes down gives another PRESSED
		// with no UP. Both keys up gives UP, and B, never added, gives nothing.
		UnityHost.SetKey (KeyCode.A, true);
		UnityHost.Frame ();
		UnityHost.Frame ();
		UnityHost.SetKey (KeyCode.LeftArrow, true);
		UnityHost.SetKey (KeyCode.A, false);
		UnityHost.Frame ();
		UnityHost.SetKey (KeyCode.LeftArrow, false);
		UnityHost.SetKey (KeyCode.B, true);
		UnityHost.Frame ();
		Assert.Equal (new[] { "DOWN LeftArrow", "PRESSED LeftArrow", "PRESSED LeftArrow", "UP LeftArrow" }, events);
	}

	[Fact]
	public void SoundsCompleteAndFollowTheirLayer ()
	{
		UnityHost.Reset ();
		List<string> output = new List<string> ();
		Action<string> print = UnityHost.Output;
		UnityHost.Output = output.Add;
		try {
			SoundManager.reset ();
			SoundManager sm = SoundManager.getInstance ();
			Assert.Throws<ArgumentException> (() => sm.getLayerByName ("MUSIC"));
			SoundClip voice = sm.addSound (new AudioClip ("voice", 0.5f), "VOICE");
			SoundClip music = sm.addSound (new AudioClip ("music", 0.2f), "BACKGROUND");
			// The layer volume is set before music plays, yet the manager's AudioSource for that
			// clip gets 0.126, so a layer's volume reaches sounds started later.
			sm.getLayerByName ("BACKGROUND").Volume = 0.126f;
			int completed = 0;
			voice.Play ().SoundComplete += s => completed++;
			AudibleSound bg = sm.Play (music);
			bg.loop = true;
			bg.SoundComplete += s => completed += 100;
			Assert.Equal (0.126f, sm.GetComponents<AudioSource> ().Single (a => a.clip.name == "music").volume);
			Assert.Contains ("[sound] voice", output);
			// voice is 0.5 s long: it is still playing at 0.4 s and done by 0.6 s with one
			// SoundComplete. The looping music keeps playing, and stopping it raises no
			// SoundComplete.
			UnityHost.Run (0.4f);
			Assert.True (sm.IsPlaying (voice));
			UnityHost.Run (0.2f);
			Assert.Equal (1, completed);
			Assert.False (sm.IsPlaying (voice));
			Assert.True (sm.IsPlaying (music));
			bg.Stop ();
			UnityHost.Run (0.1f);
			Assert.False (sm.IsPlaying (music));
			Assert.Equal (1, completed);
			sm.Play (voice);
			// reset stops the voice and puts the BACKGROUND volume back to 1 on the same instance.
			SoundManager.reset ();
			Assert.False (sm.IsPlaying (voice));
			Assert.Equal (1f, sm.getLayerByName ("BACKGROUND").Volume);
		} finally {
			UnityHost.Output = print;
		}
	}
}
