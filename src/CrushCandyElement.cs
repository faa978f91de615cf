using System;
using EduUtils.GameUtil;
using UnityEngine;

/// <summary>
/// Base for every board piece; Crush reads these fields to decide moves, matches and falling.
/// </summary>
public abstract class CrushCandyElement : MonoBehaviour
{
	public GridPoint position;  // the position of the element on the grid
	
	public bool matchable;      // should it be considered as a match? (blue elements will be, white ones won't)
	public bool movable;        // can the player grab this element with the mouse? (same as above)
	public int type;            // the type of the element (blue, red, yellow, etc.). used primarily for color checking

	public GridPoint target;   // target, where the element would like to go to
	public bool isFalling;      // is the element currently falling trough grid or not.
	/// <summary>
	/// Blocking pieces cannot be selected, matched or moved down by Update.
	/// </summary>
	public bool isBlocking;     // is the element currently blocking by something (something under it)? if true, position cannot be updated
	public bool willMoveToMatch;// is the element about to move to a new location so it will be a match? if true, it cannot be considered a match at the moment

	// the explode effect or whatever the element will do when it's matched
	public abstract void Explode();

	// the element effect when the element is selected or unselected
	public abstract void Selected();
	public abstract void UnSelected();

	// true only if the element is at the bottom of the table and it cannot move down anymore
	public abstract bool BottomedOut();

	// converts the candy element to a more human readable string.. overrided, of course
	public override string ToString() {
		return "Type=" + type + " Location=" + position.ToString();
	}
}
