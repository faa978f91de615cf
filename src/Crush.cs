using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Sound;

/// <summary>
/// Match-three board driven by Update: new pieces drop in from invisibleGrid, matches explode, and
/// symbol pieces freed in the chest's order count toward opening it.
/// </summary>
public class Crush : CaietMainGameScript
{
	public AudioClip bg;
	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip explosionFX;

	private enum CheckDirection
	{
		UP, DOWN, UP_DOWN, LEFT, RIGHT, LEFT_RIGHT
	}

	// just a reference to the grid that holds the blocks
	public GridRep grid, invisibleGrid;
	public Sprite normalCell, highlightCell;

	public CrushCandyElement _selectedCandy;

	public CrushCandyElement selectedCandy {
		get {
			return _selectedCandy;
		}
		set {
			if (value == _selectedCandy) {
				return;
			}

			if (_selectedCandy != null) {
				_selectedCandy.UnSelected ();
			}

			_selectedCandy = value;

			if (value != null) {
				_selectedCandy.Selected ();
			}
		}
	}
	
	private int asked = 0;
	public int toAsk = 10;
	
	public bool game_enabled = true;

	// the generator (factory) that will create the candys
	public ICandyGenerator generator;

	// record of all generated candys so far
	private List<CrushCandyElement> candyElements = new List<CrushCandyElement> ();

	public static Crush instance;
	
	public GameObject[] symbolPrefabs;
	public Transform[] symbolOnChestPositions;
	public SpriteRenderer chest;
	public Animator chestAnimator;
	private int symbolsOnChestCount;
	
	private List<GameObject> symbols;
	private List<GameObject> symbolsOnChest;
	
	private Randomizer rndSymbol;
	
	private List<int> colorIndexes;

	/// <summary>
	/// Separate speed from timeCalc, so symbols fly to the chest at their own rate.
	/// </summary>
	private TimeCalculator symbolMoveTime = new TimeCalculator(10f, 1);
	
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip explosionFXClip;
	private SoundClip bgClip;
	
	public bool hasAnim = false;
	
	private bool needToGenerateSymbols = true;
	
	public TimeCalculator timeCalc = new TimeCalculator(6.02f, 1);

	public void Start ()
	{
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		bgClip = sManager.addSound(bg, "BACKGROUND");
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		explosionFXClip = sManager.addSound(explosionFX, "SFX");
		
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		sManager.getLayerByName("SFX").Volume = 0.1f;
		sManager.Play(bgClip).loop = true;
		
		instance = this;

		// iterate through all cells of the grid, backwards
		for (int i = grid.rows - 1; i >= 0; i--) {
			for (int j = grid.cols - 1; j >= 0; j--) {
				// set the cell (treated as a node) to respond to mouse events and...
				grid [i] [j].AddComponent<MouseEventSystem> ().MouseEvent += cellClick;
			}
		}

		// Draws prefab indexes 1..Length and later subtracts one, so every symbol prefab can be
		// picked; it resets when exhausted.
		rndSymbol = new Randomizer(1, symbolPrefabs.Length, true);
		
		needToGenerateSymbols = true;
		symbolsOnChestCount = 0;

		// fill the empty spaces created by defaults
		fillEmptySpaces ();
	}
	
	/// <summary>
	/// Starts a round: hides five symbols on pieces of five different types, and shows only the
	/// first three on the chest in the order that must be freed.
	/// </summary>
	private void GenerateSymbols()
	{
		// Counts rounds; HideChestAnimation compares this with toAsk to decide between another
		// round and the end.
		asked++;

		colorIndexes = new List<int>();
		
		Randomizer rndPosx = new Randomizer(1, grid.rows, true);
		Randomizer rndPosy = new Randomizer(1, grid.cols, true);
		
		symbols = new List<GameObject>();
		symbolsOnChest = new List<GameObject>();
		
		int row = 0;
		int col = 0;
		
		// Two extra symbols beyond the chest's three act as decoys that send a symbol back onto
		// the board when cleared.
		for (int i = 0; i < 5; i++) {

			// Retries until the chosen piece's type is not already used, so with fewer than five
			// piece types this loop never ends.
			do {
				if(rndPosx.randomRule.hasNumbersLeft() == false)
				{
					rndPosx.randomRule.Reset ();
				}
				row = (int)rndPosx.getRandom (false) - 1;

				if(rndPosy.randomRule.hasNumbersLeft() == false)
				{
					rndPosy.randomRule.Reset();
				}
				col = (int)rndPosy.getRandom (false) - 1;

				// Cells in rows above 4 and columns 5 to 9 are redirected to column 10 instead of
				// being used.
				if(row > 4 && (col >= 5 && col <= 9))
				{
					col = 10;
				}

			} while(colorIndexes.Contains(grid[row][col].transform.GetChild(0).gameObject.GetComponent<BrarilinCrushElement>().type));
			
			colorIndexes.Add(grid[row][col].transform.GetChild(0).gameObject.GetComponent<BrarilinCrushElement>().type);


			if(rndSymbol.randomRule.hasNumbersLeft() == false)
				rndSymbol.randomRule.Reset();
			int rnd = (int)rndSymbol.getRandom(false) - 1;
			
			GameObject symbol = Instantiate(symbolPrefabs[rnd], Vector3.zero, Quaternion.identity) as GameObject;
			
			// Parenting to the piece makes the symbol fall and explode with it; removeMe finds it
			// as the piece's second child.
			symbol.transform.parent = grid[row][col].transform.GetChild(0).transform;
			symbol.transform.localPosition = Vector3.zero;
			
			symbols.Add(symbol);
			
			GameObject so = null;
			
			if(i < 3)
			{
				so = Instantiate(symbolPrefabs[rnd], symbolOnChestPositions[i].position, Quaternion.identity) as GameObject;
				so.transform.parent = symbolOnChestPositions[i].transform;
				
				symbolsOnChest.Add(so);
			}
			
			// Prefab 2 gets any rotation and prefab 4 a coin-flip half turn; the chest copy gets
			// the same turn so both look alike.
			if(rnd == 2)
			{
				float angle = UnityEngine.Random.Range(0f, 360f);
				symbol.transform.Rotate(Vector3.forward * angle);
				if(i < 3)
					so.transform.Rotate(Vector3.forward * angle);
			}else if(rnd == 4){
				if(UnityEngine.Random.value <= 0.5f)
				{
					symbol.transform.Rotate(Vector3.forward * 180);
					if(i < 3)
						so.transform.Rotate(Vector3.forward * 180);
				}
			}
		}
	}

	/// <summary>
	/// Cells the click listener.
	/// </summary>
	private void cellClick (GameObject target, MouseEventType type)
	{
		// if the game is enabled (not in falling animation or gameover.. etc) and mouse is down
		if (type == MouseEventType.DOWN && game_enabled == true) {
			// get the parent candy element
			CrushCandyElement element = target.GetComponentInChildren<CrushCandyElement> ();

			// if the candy element exist, is neither falling nor blocking
			if (element != null && !element.isFalling && !element.isBlocking) {
				// if there is no candy selected (this is the first candy to be selected)
				if (selectedCandy == null) {
					// if the candy is not movable, ignore
					if (element.movable == false)
						return;

					// show the node as selected
					selectCell (target);
					// save the candy, and mark it selected
					selectedCandy = element;
				} else if (selectedCandy == element) {
					// if the selected candy is the same, just unmark it
					selectedCandy = null;
					selectCell (null);
				} else if (grid.isNeighbor (element.position, selectedCandy.position)) {

					// if the current candy is a match when placed on the previous one's location
					bool result1 = false;
					// Tests the swap both ways: the clicked piece at its own spot with the
					// selected piece joining its lines, then the reverse.
					foreach (CheckDirection direction in System.Enum.GetValues(typeof(CheckDirection))) {
						List<CrushCandyElement> peers = getElements (element.position, direction);
						// put the selected candy into the peers list, cause at the moment that will be in the result
						if (!peers.Contains (selectedCandy))
							peers.Add (selectedCandy);
                        
						if (isMatch (peers))
							result1 = true;
					}
					
					// or if the previously selected candy is a match on the clicked's position
					bool result2 = false;
					foreach (CheckDirection direction in System.Enum.GetValues(typeof(CheckDirection))) {
						List<CrushCandyElement> peers = getElements (selectedCandy.position, direction);
						// put the clicked candy into the peers list, cause at the moment that will be in the result
						if (!peers.Contains (element))
							peers.Add (element);
						
						if (isMatch (peers))
							result2 = true;
					}

					// if this candy and the selected candy are neighbors, and one (or both) of them is match
					// do the swap and falling animations
					if (result1 || result2) {
						// Clears the highlight now, because selectedCandy is set to null below
						// without touching the old piece.
						selectedCandy.UnSelected ();
                        
						// Swapping parents moves the pieces in hierarchy at once; Update then sees
						// position differ from target and animates them.
						Transform temp = selectedCandy.transform.parent;
						selectedCandy.transform.parent = element.transform.parent;
						element.transform.parent = temp;

						// make the clicked candy go to the selected's location
						selectedCandy.target = element.position;
						// and the selected go to the clicked's location
						element.target = selectedCandy.position;

						// Only the side that forms a match is flagged, keeping isMatch from
						// counting it until doneFall clears the flag after it lands.
						if (result1 && !result2)
							selectedCandy.willMoveToMatch = true;
						if (result2 && !result1)
							element.willMoveToMatch = true;
						if (result1 && result2) {
							selectedCandy.willMoveToMatch = true;
							element.willMoveToMatch = true;
						}

						selectedCandy = null;
						selectCell (null);
					} else {
						selectedCandy = null;
						selectCell (null);
						Debug.Log("Bad click!");
						sManager.Play(badFXClip);
					}
				} else {
					// if the current candy is not neighbor with the selected one, just unmark the selection
					selectedCandy = null;
					selectCell (null);
				}
			}
		}
	}

	private void selectCell (GameObject cell)
	{
	}

	/// <summary>
	/// True only when every cell above the target in its column is empty, so a new piece can drop
	/// straight in.
	/// </summary>
	private bool canGoDown (GridPoint target)
	{
		for (int i = 0; i < target.x; i++) {
			if (hasCandy (new GridPoint (i, target.y)))
				return false;
		}

		return true;
	}

	/// <summary>
	/// Fills the empty spaces.
	/// </summary>
	private void fillEmptySpaces ()
	{
		// Also stops refilling after endGame.
		if (game_enabled == false)
			return;

		// Stays true only when no cell needed a new piece, meaning the board is full and symbols
		// can be placed on settled pieces.
		bool flag = true;
        
		// iterate over all the cells (bottom to top, right to left)
		for (int i = grid.rows - 1; i >= 0; i--) {
			// Each new piece waits in the matching invisibleGrid cell; Update moves it into grid
			// on the next frame.
			for (int j = grid.cols - 1; j >= 0; j--) {
				// if the cell is empty and there is no candy above it, generate a new candy
				// that will go up and fall into the cell
				if (hasCandy (new GridPoint (i, j)) == false && canGoDown (new GridPoint (i, j))) {
					if (flag)
						flag = false;

					var item = (CrushCandyElement)Instantiate (generator.getElement ()) as CrushCandyElement;

					item.target = new GridPoint (i, j);

					item.DOPause ();

					item.position = new GridPoint (i, j);

					// set it's parent to the grid, for future reference, and move it to the 0,0,0 local postion
					item.transform.parent = invisibleGrid [i] [j].gameObject.transform;
					item.transform.localPosition = Vector3.zero;

					// add it to the node list
					candyElements.Add (item);
					
					item.name = "candy" + candyElements.Count;
				}
			}
		}

		// Symbols are placed once per round, the first time the board is found full.
		if(flag == true && needToGenerateSymbols == true)
		{
			needToGenerateSymbols = false;
			GenerateSymbols();
		}
	}

	/// <summary>
	/// Each frame: releases waiting pieces, explodes one match group, drops pieces into gaps,
	/// refills, and ends the game when no move is left.
	/// </summary>
	private void Update ()
	{
		if (game_enabled == false)
			return;

		bool result = false;
		bool isMove = false;

		List<CrushCandyElement> matchList = null;
        
		foreach (CrushCandyElement candy in candyElements) {
			// if the candy is in the invisible grid (top of normal grid)
			if (candy.transform.parent.parent.parent == invisibleGrid.transform) {
				result = true;

				// target it to the normal grid
				candy.isFalling = true;
				candy.transform.parent = grid [candy.target.x] [candy.target.y].transform;
				candy.position = candy.target;
                
				CrushCandyElement candy1 = candy;
				candy.transform.DOBlendableLocalMoveBy (Vector3.zero - candy.transform.localPosition, timeCalc.calcTime (candy.transform.localPosition, Vector3.zero)).SetEase (Ease.Linear).OnComplete (() => {
					doneFall (candy1);
				});
			} else if (result == false) {
				// if there is at least one valid move left, the game is not over
				if (checkHasValidMoves (candy))
					result = true;
			}

			// Only the last group found this frame explodes; others are found again on later
			// frames.
			List<CrushCandyElement> matches = getMach (candy, null);
			if (matches.Count >= 3)
				matchList = matches;
		}
		if (matchList != null) {
			// Every exploding piece subscribes removeMe, which runs when its explosion animation
			// reports done.
			foreach (CrushCandyElement ce in matchList) {
				sManager.Play(explosionFXClip);
				(ce as BrarilinCrushElement).Explode ();
				(ce as BrarilinCrushElement).explosionEvent.AnimDone += removeMe;
			}
		}

		List<CrushCandyElement> falling = new List<CrushCandyElement> ();

		// iterate over all candys created so far
		foreach (CrushCandyElement candy in candyElements) {
			if (!candy.isFalling && !candy.isBlocking) {

				// if the piece is not bottomed out, try to move it as much down as it can be
				if (grid.hasBelow (candy.position)) {

					bool can_move_down = false;

					// Walks target down one cell at a time until the cell below is occupied or the
					// grid ends.
					while (!can_move_down) {
						if (grid.hasBelow (candy.target)) {

							GridPoint below_me = new GridPoint (candy.target.x + 1, candy.target.y);

							if (hasCandy (below_me)) {
								can_move_down = true;
							} else {
								candy.target = below_me;
							}
						} else {
							can_move_down = true;
						}
					}
				} else if (candy.BottomedOut ()) {
					// if the candy is at the bottom of the grid, put it to the falling list
					falling.Add (candy);
				}

				// if the candy is not on the same position as its target
				if (candy.position.x != candy.target.x || candy.position.y != candy.target.y) {
					candy.position = candy.target;
					candy.transform.parent = grid [candy.position.x] [candy.position.y].transform;
					candy.isFalling = true;

					CrushCandyElement candy1 = candy;
					candy.transform.DOBlendableLocalMoveBy (Vector3.zero - candy.transform.localPosition, timeCalc.calcTime (candy.transform.localPosition, Vector3.zero)).SetEase (Ease.Linear).OnComplete (() => {
						doneFall (candy1);
					});
				}
			}

			if (candy.isFalling)
				isMove = true;
		}

		// Removed after the loop, because changing candyElements inside its foreach would throw.
		foreach (CrushCandyElement candy in falling)
			candyElements.Remove(candy);
               
		if (!isMove)
		{
            hasAnim = false;
			fillEmptySpaces ();
		}else{
		
			hasAnim = true;
		}

		// No move found, nothing falling and no animation this frame means the board is stuck.
		if (!result && !isMove && hasAnim == false) {
			Debug.Log("No moves!------------------------------------------------------------");
			endGame ();
		}
	}
	
	/// <summary>
	/// Called with the explosion object; its parent is the exploded piece. A piece holding a symbol
	/// has more than one child.
	/// </summary>
	private void removeMe(GameObject target)
	{
		GameObject go = target.transform.parent.gameObject;
		
		(go.GetComponent<CrushCandyElement>() as BrarilinCrushElement).explosionEvent.AnimDone -= removeMe;
		
		candyElements.Remove(go.GetComponent<CrushCandyElement>());
		
		if(go.transform.childCount > 1)
		{
			go.transform.parent = null;
			GameObject symbolOnCandy = go.transform.GetChild(1).gameObject;
			string symbolOnCandyName = symbolOnCandy.name;
			
			string symbolOnChestPositionName = "";
			
			// After three correct symbols there is no next slot, so the name stays empty and no
			// later symbol matches.
			if(symbolsOnChestCount < 3)
			{
				symbolOnChestPositionName = symbolOnChestPositions[symbolsOnChestCount].transform.GetChild(0).name;
			}
			
			// The symbol and its piece fly to the next chest slot and are listed in symbolsOnChest
			// so the next round destroys them.
			if(symbolOnCandyName == symbolOnChestPositionName)
			{
				colorIndexes.Remove(go.GetComponent<BrarilinCrushElement>().type);
				symbols.Remove(symbolOnCandy);
				symbolsOnChest.Add(symbolOnCandy);
				symbolsOnChest.Add(go);
				
				SpriteRenderer goSr = go.GetComponent<SpriteRenderer>();
				goSr.enabled = true;
				goSr.sortingLayerName = "foreground6";
				
				target.SetActive(false);
				target.GetComponent<Animator>().enabled = false;
				
				go.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground7";
				
				float symbolSpeedTime = symbolMoveTime.calcTime(go.transform.position, symbolOnChestPositions[symbolsOnChestCount].position);
				go.transform.DOMove(symbolOnChestPositions[symbolsOnChestCount].position, symbolSpeedTime).SetEase(Ease.Linear);
				// Checks for a full chest once the flight time has passed.
				StartCoroutine(CheckIfAllSymbolOnChest(symbolSpeedTime));
				// Incremented after the tween and coroutine are started, since both use the
				// current slot.
				symbolsOnChestCount++;
			}else{
				colorIndexes.Remove(go.GetComponent<BrarilinCrushElement>().type);
				
				int row = 0;
				int col = 0;
				
				Randomizer rndRow = new Randomizer(1, grid.rows, true);
				Randomizer rndCol = new Randomizer(1, grid.cols, true);
				bool canPlace = false;
				// Loops while the cell is empty or its piece already holds a symbol, or the type
				// is used, so it settles on a free piece of a new type.
				do{
					if(rndRow.randomRule.hasNumbersLeft() == false)
					{
						rndRow.randomRule.Reset();
					}
					row = (int)rndRow.getRandom(false) - 1;
					
					
					if(rndCol.randomRule.hasNumbersLeft() == false)
					{
						rndCol.randomRule.Reset();
					}
					col = (int)rndCol.getRandom(false) - 1;
					
					if(row > 4 && (col >= 5 && col <= 9))
					{
						col = 10;
					}
					
					canPlace = false;
					if(grid[row][col].transform.childCount == 0)
					{
						canPlace = true;
					}else{
						if(grid[row][col].transform.GetChild(0).transform.childCount > 1)
						{
							canPlace = true;
						}
					}
				}while(canPlace == true || colorIndexes.Contains(grid[row][col].transform.GetChild(0).gameObject.GetComponent<BrarilinCrushElement>().type));
				
				colorIndexes.Add(grid[row][col].transform.GetChild(0).gameObject.GetComponent<BrarilinCrushElement>().type);
				
				symbolOnCandy.transform.parent = grid[row][col].transform.GetChild(0).transform;
				symbolOnCandy.transform.localPosition = Vector3.zero;
				
				Debug.Log("Wrong symbol exploded");
				Destroy(go);
			}
		}else{
			go.transform.parent = null;
			Destroy(go);
		}
	}
	
	private IEnumerator CheckIfAllSymbolOnChest(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		if(symbolsOnChestCount >= 3)
		{
			Debug.Log("All symbols on chest, do chest animation");
			sManager.Play(goodFXClip);
			chest.enabled = false;
			chestAnimator.gameObject.SetActive(true);
			chestAnimator.enabled = true;
		}

	}

	/// <summary>
	/// Called at the end of the chest animation: starts a new round while asked is below toAsk,
	/// otherwise ends the game.
	/// </summary>
	public void HideChestAnimation()
	{
		if(asked < toAsk)
		{
			chest.enabled = true;
			chestAnimator.gameObject.SetActive(false);
			chestAnimator.enabled = false;
			symbolsOnChestCount = 0;
		
			// New symbols are placed by fillEmptySpaces once the board is next full.
			needToGenerateSymbols = true;
			
			foreach(GameObject go in symbols)
			{
				Destroy(go);
			}
			
			foreach(GameObject go in symbolsOnChest)
			{
				Destroy(go);
			}
			
			symbols.Clear();
			symbolsOnChest.Clear();
		}else{
			Debug.Log("END GAME GOOD");
			base.die(1);
		}
		
	}

	/// <summary>
	/// Determines if the specified position has candy.
	/// </summary>
	private bool hasCandy (GridPoint position)
	{
		return grid [position.x] [position.y].transform.childCount > 0;
	}

	/// <summary>
	/// Determines if a candy has any valid moves (peers) left.
	/// </summary>
	private bool checkHasValidMoves (CrushCandyElement candy)
	{
		// Simulates moving the piece into each neighbour cell and checks every line through that
		// cell for three of a kind.
		GridPoint[] positions = grid.getNeighbors (candy.position, false);
		// iterate over all candys' neighbors
		foreach (GridPoint neighbor in positions) {
			// for all the directions
			foreach (CheckDirection direction in System.Enum.GetValues(typeof(CheckDirection))) {
				// get all the peers (candys similar to current)
				List<CrushCandyElement> peers = getElements (neighbor, direction);
				// if the peers list does not already contain the candy, add it - by doing this
				// we simulate moving this candy to the new location (neighbor)
				if (!peers.Contains (candy))
					peers.Add (candy);

				if (isMatch (peers))
					return true;
			}
		}

		// if everything fails, return false
		return false;
	}

	/// <summary>
	/// Gets a list of elements in a given direction.
	/// </summary>
	private List<CrushCandyElement> getElements (GridPoint position, CheckDirection direction)
	{
		List<CrushCandyElement> matches = new List<CrushCandyElement> ();
		GridPoint prev = position;

		// while the current direction is either up, left or right relative to provided position - 
		// which in most cases will be either a candy's.. or a candy neighbor's position
		if (direction == CheckDirection.UP) {
			// check all the positions up to 2 tiles away - cause the match will be 3 at max, and
			// if both peers exist, the 3rd won't go any further
			for (int i = 1; i <= 2; i++) {
				GridPoint next = new GridPoint (position.x - i, position.y);
				if (grid.hasAbove (prev)) {
					if (hasCandy (next)) {
						matches.Add (grid [next.x] [next.y].GetComponentInChildren <CrushCandyElement> ());
					}

					prev = next;
				}
			}
		}

		if (direction == CheckDirection.DOWN) {
			for (int i = 1; i <= 2; i++) {
				GridPoint next = new GridPoint (position.x + i, position.y);
				if (grid.hasBelow (prev)) {
					if (hasCandy (next)) {
						matches.Add (grid [next.x] [next.y].GetComponentInChildren <CrushCandyElement> ());
					}
					prev = next;
				}
			}
		}

		if (direction == CheckDirection.LEFT) {
			for (int i = 1; i <= 2; i++) {
				GridPoint next = new GridPoint (position.x, position.y - i);
				if (grid.hasToLeft (prev)) {
					if (hasCandy (next)) {
						matches.Add (grid [next.x] [next.y].GetComponentInChildren <CrushCandyElement> ());
					}
					prev = next;
				}
			}
		}
        
		if (direction == CheckDirection.RIGHT) {
			for (int i = 1; i <= 2; i++) {
				GridPoint next = new GridPoint (position.x, position.y + i);
				if (grid.hasToRight (prev)) {
					if (hasCandy (next)) {
						matches.Add (grid [next.x] [next.y].GetComponentInChildren <CrushCandyElement> ());
					}
					prev = next;
				}
			}
		}

		// else if the direction is either left_right or up-down, check the peers
		// in direct neighborhood only, up to 1 tile away
		if (direction == CheckDirection.UP_DOWN) {
			if (grid.hasAbove (position)) {
				GridPoint next = new GridPoint (position.x - 1, position.y);
				if (hasCandy (next))
					matches.Add (grid [next.x] [next.y].GetComponentInChildren <CrushCandyElement> ());
			}

			if (grid.hasBelow (position)) {
				GridPoint next = new GridPoint (position.x + 1, position.y);
				if (hasCandy (next))
					matches.Add (grid [next.x] [next.y].GetComponentInChildren <CrushCandyElement> ());
			}
		}

		if (direction == CheckDirection.LEFT_RIGHT) {
			if (grid.hasToLeft (position)) {
				GridPoint next = new GridPoint (position.x, position.y - 1);
				if (hasCandy (next))
					matches.Add (grid [next.x] [next.y].GetComponentInChildren <CrushCandyElement> ());
			}

			if (grid.hasToRight (position)) {
				GridPoint next = new GridPoint (position.x, position.y + 1);
				if (hasCandy (next))
					matches.Add (grid [next.x] [next.y].GetComponentInChildren <CrushCandyElement> ());
			}
		}

		return matches;
	}

	/// <summary>
	/// Determines whether a list of CrushCandyElements is a match (3 of a kind, no blocking or falling)
	/// </summary>
	private bool isMatch (List<CrushCandyElement> elements)
	{
		// Fewer than three can never match, including the empty list.
		if (elements.Count < 3)
			return false;

		foreach (CrushCandyElement element in elements) {
			if (element.type != elements [0].type || !element.matchable ||
				element.isBlocking || element.isFalling || element.willMoveToMatch)
				return false;
		}

		return true;
	}

	/// <summary>
	/// Gets the match CrushCandyElements
	/// </summary>
	private List<CrushCandyElement> getMach (CrushCandyElement element, List<CrushCandyElement> elements)
	{
		if (elements == null)
			elements = new List<CrushCandyElement> ();

		List<CrushCandyElement> verifiedElements = new List<CrushCandyElement> ();

		foreach (CheckDirection direction in System.Enum.GetValues(typeof(CheckDirection))) {
			List<CrushCandyElement> peers = getElements (element.position, direction);

			// Added without a duplicate check, unlike the swap tests, since getElements never
			// returns the piece itself.
			peers.Add (element);

			if (isMatch (peers))
				verifiedElements.AddRange (peers);
		}

		foreach (CrushCandyElement ce in verifiedElements) {
			if (!elements.Contains (ce) && !ce.isFalling) {
				elements.Add (ce);
				getMach (ce, elements);
			}
		}

		return elements;
	}

	/// <summary>
	/// The callback called after a candy is done falling
	/// </summary>
	private void doneFall (CrushCandyElement candy)
	{
		// Clearing willMoveToMatch here lets the swapped piece match only after it has landed.
		candy.willMoveToMatch = false;
		candy.isFalling = false;
	}

	public void endGame ()
	{
		// cell clicking to actually do stuff - such as moving the pieces, selecting, etc.
		// pretty much everything you can see in the game is frozen
		game_enabled = false;
        
		// iterate over all the cells (bottom to top, right to left)
		for (int i = grid.rows - 1; i >= 0; i--) {
			for (int j = grid.cols - 1; j >= 0; j--) {
				// stop the cell from responding to mouse events
				grid [i] [j].GetOrAddComponent<MouseEventSystem> ().MouseEvent -= cellClick;
			}
		}
		
		Debug.Log("end game good");
		// finishing the game client-wise
		base.die (1);
	}
}
