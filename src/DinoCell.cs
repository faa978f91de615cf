/*
 * Holds one grid cell's state: an optional bone, an optional crack, and whether the cell has been
 * fully dug. The crack grows in MAX_CRACK_STEP steps, and doClean resets everything before a new
 * level.
 */
using UnityEngine;

public class DinoCell : MonoBehaviour {
	/// <summary>
	/// The child bone that heps this cell.
	/// </summary>
	public GameObject childBone;
	public GameObject childCrack;
	public bool played;

	private int crackSizeCount;
	public const int MAX_CRACK_STEP = 3;

	public void doClean()
	{
		this.played = false;
		// DestroyImmediate removes the objects in the same frame, before makeLevel places new
		// bones into the cells.
		if(this.childBone != null) GameObject.DestroyImmediate(this.childBone);
		if(this.childCrack != null) GameObject.DestroyImmediate(this.childCrack);
		this.childCrack = null;
		this.childBone = null;
		this.crackSizeCount = 0;
	}

	public void hideOverlays()
	{
		this.childCrack.SetActive(false);
		// Both the crack and a child named "hideThis" must exist, or this call throws.
		this.gameObject.transform.Find("hideThis").gameObject.SetActive(false);
	}

	public int doCrackGrow()
	{
		if(this.childCrack == null) throw new System.Exception("No crack to grow");
		this.crackSizeCount++;
		// The count is clamped, so scales run 0.333, 0.667 and 1, and further calls stay at 3 and
		// scale 1.
		if(this.crackSizeCount >= MAX_CRACK_STEP) this.crackSizeCount = MAX_CRACK_STEP;

		float scale = (float) this.crackSizeCount / (float) MAX_CRACK_STEP;

		this.childCrack.transform.localScale = new Vector3(scale, scale, 1f);
		return this.crackSizeCount;
	}
}
