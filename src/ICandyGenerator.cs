using UnityEngine;

/// <summary>
/// Supplies the prefab that fillEmptySpaces clones for each new piece.
/// </summary>
public abstract class ICandyGenerator : MonoBehaviour
{
	// returns a candy element - in some cases, you can return candy elements with certain properties
	// for instance, in an ArrowsCandyGenerator, always return elements that are blocking
	public abstract CrushCandyElement getElement();
}
