/*
 * Runs the digging phase. makeLevel puts the current level's bone prefabs into random empty cells
 * and shuffles goodCells. putQ shows the asked cell's coordinates as counts of red and blue dots.
 * Each click spawns a pickaxe, and 0.6 seconds later the cell's crack grows. On the third growth
 * the overlays hide; if the cell holds a bone, the bone flies to the bag and checkEnd either asks
 * for the next bone or hands the level to the assembler. DoneAssembly then advances currentLevel
 * and starts over. asked indexes goodCells, and canClick gates input across the timed steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils;

public class DinoGameMain : MonoBehaviour
{
	public AudioClip bgSound;
	public AudioClip goodFxSound;
	public AudioClip clickFxSound;
	public AudioClip boneFxSound;
	public ParticleSystemCleaner goodEffectPrefab;

	public GameObject[] blueDots;
	public GameObject[] redDots;
	/// <summary>
	/// Special dino bone prefab that has a tiny rigidbody on it.
	/// </summary>
	public GameObject[] dinoBonePrefabs;
	public GameObject[] dino1BonePrefabs;
	public GameObject[] dino2BonePrefabs;
	public GameObject[] dino3BonePrefabs;
	public DOTweenCleaner pickAxePrefab;
	public Transform firstBagWaypoint;
	public Transform secontBagWaypoint;
	public GameObject crackPrefab;
	/// <summary>
	/// The grid of fields.
	/// </summary>
	public DinoGridRep grid;
	public DinoAssembler assembler;
	/// <summary>
	/// The dino bone cells.
	/// </summary>
	public List<DinoCell> goodCells;
	[ReadOnly]
	/// <summary>
	/// To asked.
	/// </summary>
	public int asked = -1;
	[ReadOnly]
	/// <summary>
	/// Current level.
	/// </summary>
	public int currentLevel;
	[ReadOnly]
	/// <summary>
	/// I can click if this is <c>True</c>.
	/// </summary>
	public bool canClick;

	DinoCell lastCell;
	DinoCell askedCell;

	public SoundManager sManager;
	public SoundClip goodFXClip;
	public SoundClip clickFXClip;
	public SoundClip boneFXClip;
	public SoundClip bgClip;

	public void Start()
	{
		SoundManager.reset();
		this.sManager = SoundManager.getInstance();
		this.bgClip = this.sManager.addSound(this.bgSound, "BACKGROUND");
		this.goodFXClip = this.sManager.addSound(this.goodFxSound, "SFX");
		this.clickFXClip = this.sManager.addSound(this.clickFxSound, "SFX");
		this.boneFXClip = this.sManager.addSound(this.boneFxSound, "SFX");
		this.sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		this.sManager.Play(this.bgClip).loop = true;

		this.assembler.DoneAssembly += this.assembler_DoneAssembly;
		// putQ indexes redDots with the loop over blueDots, so the arrays must match; on a
		// mismatch Start returns before hooking cells or building a level.
		if(this.blueDots.Length != this.redDots.Length) 
		{
			Debug.LogError("There should be the same ammount of blue dots as red dots!");
			return;
		}

		foreach(DinoCell cell in this.grid) 
		{
			// Handlers are attached once here, and every later level reuses the same cells.
			cell.gameObject.GetOrAddComponent<DinoMouseEvent>().MouseEvent += this.cellClick;
		}

		this.makeLevel();
		this.putQ();
	}

	void assembler_DoneAssembly ()
	{
		this.currentLevel++;
		this.makeLevel();
		this.putQ();
	}

	/// <summary>
	/// Cells the click.
	/// </summary>
	/// <param name="target">DinoCell  target.</param>
	/// <param name="type">Mouse event type.</param>
	private void cellClick(DinoCell target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN && this.canClick && !target.played) {
			Debug.Log ("create pickaxe");
			this.sManager.Play(this.clickFXClip);
			DOTweenCleaner pickAxe = GameObject.Instantiate(this.pickAxePrefab) as DOTweenCleaner;
			pickAxe.transform.parent = target.transform;
			pickAxe.transform.localPosition = Vector3.zero;


			// The method is invoked by name after 0.6 seconds; lastCell records which cell it
			// should act on.
			Invoke ("pickAxe_TweenDone", 0.6f);
			lastCell = target;
			this.canClick = false;

		}
	}

	private void pickAxe_TweenDone()
	{
		// The first hit creates the crack at the cell centre, and later hits only scale it.
		if (lastCell.childCrack == null) 
		{
			lastCell.childCrack = GameObject.Instantiate(this.crackPrefab) as GameObject;
			lastCell.childCrack.transform.parent = lastCell.transform;
			lastCell.childCrack.transform.localPosition = Vector3.zero;
		}
		// With MAX_CRACK_STEP at 3, the third hit on the same cell reveals it; earlier hits just
		// re-enable clicking.
		if (lastCell.doCrackGrow () == DinoCell.MAX_CRACK_STEP) {
			StartCoroutine (this.doHide (1f));
		} else {
			this.canClick = true;
		}
	}

	/// <summary>
	/// Dos the hide.
	/// </summary>
	/// <param name="delay">Delay.</param>
	private IEnumerator doHide(float delay)
	{
		yield return new WaitForSeconds (delay);
		lastCell.hideOverlays ();
		// Being in goodCells is what marks a cell as holding a bone.
		if (this.goodCells.Contains (lastCell)) {
			//its a good click!
			//lets fly away the bone!
			yield return new WaitForSeconds (0.2f);
			GameObject bone = lastCell.childBone;
			//activate for move anim
			bone.GetComponent<SpriteRenderer>().sortingLayerName = "foreground8";

			// The second tween starts after a 0.7 second delay and lasts 0.3 seconds, so the bone
			// reaches the bag after 1 second, matching the wait before checkEnd.
			bone.transform.DOMove (this.firstBagWaypoint.position, 0.7f).SetEase (Ease.Linear);
			bone.transform.DOMove (this.secontBagWaypoint.position, 0.3f).SetEase (Ease.Linear).SetDelay(0.7f);
			lastCell.played = true;
			Debug.Log("good click!");
			this.sManager.Play(this.goodFXClip);
			GameObject.Instantiate(this.goodEffectPrefab, bone.transform.position, Quaternion.identity);
			yield return new WaitForSeconds(1f);
			checkEnd();
		} else {
			// An empty cell is also marked as played, so cellClick ignores it from now on.
			lastCell.played = true;
			this.canClick = true;
		}
	}

	private void checkEnd()
	{
		// putQ has already advanced asked past the current question; with 4 bones, answering the
		// one at index 3 leaves asked at 4 and ends the dig.
		if (this.asked < this.goodCells.Count) {
			// If the player dug up a different bone, the question stays the same; that bone is now
			// played, so putQ skips it later.
			if (this.lastCell == this.askedCell) {
				this.putQ ();
			} else {
				this.canClick = true;
				Debug.Log("Dont progress, accidentaly found good cell!(" + this.lastCell.name + " - " + this.askedCell.name + ")");
			}
		} else {
			Debug.Log ("Found all bones!");
			this.sManager.Play(this.goodFXClip);
			GameObject.Instantiate(this.goodEffectPrefab, Vector3.zero, Quaternion.identity);
			// Enabling the assembler triggers its OnEnable, which starts the assembly step.
			this.assembler.currentLevel = this.currentLevel;
			this.assembler.enabled =  true;
		}
	}

	/// <summary>
	/// Puts new Q
	/// </summary>
	private void putQ()
	{
		//ask player to reveal the first bone.
		if (this.goodCells [this.asked].played) {
			// A bone already found by accident is skipped; checkEnd then either calls putQ again
			// for the next entry or finishes the level.
			this.asked++;
			this.checkEnd ();
			return;
		}
		this.askedCell = this.goodCells[this.asked];
		for(int i = 0; i < this.blueDots.Length; i++)
		{
			// Zero-based grid coordinates are shown as 1-based counts; for point (2,0), red dots 0
			// to 2 and only blue dot 0 are active.
			GridPoint point = this.grid.getPositionOfDirectChild (this.goodCells[this.asked]);

			if(i < point.x+1)
			{
				this.redDots[i].SetActive(true);
			} else 
			{
				this.redDots[i].SetActive(false);
			}

			if(i < point.y+1)
			{
				this.blueDots[i].SetActive(true);
			} else 
			{
				this.blueDots[i].SetActive(false);
			}
		}

		// asked is left pointing at the next entry, which checkEnd relies on.
		this.asked++;
		this.canClick = true;
	}

	/// <summary>
	/// Makes the level.
	/// </summary>
	private void makeLevel ()
	{
		this.goodCells = new List<DinoCell>();
		this.asked = 0;
		//clean up the mess.
		foreach(DinoCell cell in this.grid)
		{
			// Reactivating every child brings back overlays that hideOverlays turned off, before
			// doClean destroys the old bone and crack.
			foreach(Transform child in cell.transform) child.gameObject.SetActive(true);
			cell.doClean();
		}

		// Both randomizers draw from 1 to grid.rows, and the values are shifted down by one when
		// used as indices.
		Randomizer rows = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom> (1, this.grid.rows, true);
		Randomizer columns = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom> (1, this.grid.rows, true);

		// Any other level value keeps the previous dinoBonePrefabs and only logs a warning.
		switch(this.currentLevel)
		{
		case 0:
			this.dinoBonePrefabs = this.dino1BonePrefabs;
			break;
		case 1:
			this.dinoBonePrefabs = this.dino2BonePrefabs;
			break;
		case 2:
			this.dinoBonePrefabs = this.dino3BonePrefabs;
			break;
		default:
			Debug.LogWarning("currentLevel is out of wack!");
			break;
		}

		for(int i = 0; i < this.dinoBonePrefabs.Length; i++) 
		{
			bool loop = false;
			DinoCell targetCell = null;
			// Drawing repeats until it finds a cell with no bone, so the grid needs at least as
			// many cells as there are bone prefabs.
			while(!loop)
			{
				loop = true;
				int row = rows.getRandom(false) - 1;
				int column = columns.getRandom(false) - 1;
				targetCell = this.grid[column][row];
				if(this.grid[column][row].childBone != null) loop = false;
			}
			GameObject go = GameObject.Instantiate(this.dinoBonePrefabs[i]) as GameObject;
			go.transform.parent = targetCell.transform;
			go.transform.localPosition = Vector3.zero;
			targetCell.childBone = go;
			this.goodCells.Add(targetCell);
		}

		// Shuffling makes the order of questions differ from the order of placement.
		ArrayUtils.randomizeList<DinoCell>(ref this.goodCells);

	}

}
