/*
 * Runs the bone-assembly step for one level. On enable it shows only the current level's holder
 * and slides in to endPosition. After the slide, Init hooks click handlers on the loose bones and
 * the skeleton slots. The player picks a loose bone, which is enlarged, and then clicks the slot
 * whose GameObject name matches it. Once every slot is filled, the object either slides back to
 * startPosition and raises DoneAssembly, or ends the game with die(1) on the last level. canClick
 * blocks input while the slide and the match delays run.
 */
using UnityEngine;
using System.Collections;
using EduUtils.Common;
using EduUtils.Events;
using DG.Tweening;
using EduUtils;

public class DinoAssembler : CaietMainGameScript
{
	public int currentLevel;
	public GameObject[] levelHolders;
	public GameObject[] assemblerBoneHolders;
	public GameObject[] completeBoneHolders;
	public GameObject[] dinos;
	public Transform startPosition;
	public Transform endPosition;
	[ReadOnly]
	public bool canClick;
	[ReadOnly]
	public int matchedBones;
	public DinoGameMain mainScript;

	public event UnityEngine.Events.UnityAction DoneAssembly;

	public void OnEnable()
	{
		foreach(GameObject go in this.levelHolders)
		{
			go.SetActive(false);
		}

		//set level
		this.levelHolders[this.currentLevel].SetActive(true);
		// Init, which sets canClick to true, runs only when this 1 second slide completes, so
		// bones cannot be clicked while the object is still moving.
		this.transform.DOMove(this.endPosition.position, 1f).SetEase(Ease.Linear).OnComplete(Init);

	}

	private void Init()
	{
		this.matchedBones = 0;
		this.currentAssemblerHolder = this.assemblerBoneHolders[this.currentLevel];
		this.currentCompleteHolder = this.completeBoneHolders[this.currentLevel];

		foreach(Transform child in this.currentAssemblerHolder.transform)
		{
			child.transform.localScale = Vector3.one;
			MouseEventSystem ms = child.gameObject.GetComponent<MouseEventSystem>();
			// The handler is subscribed only when the component is added here, so running Init
			// again on the same holder adds no second subscription.
			if(ms == null)
			{
				ms = child.gameObject.AddComponent<MouseEventSystem>();
				ms.MouseEvent += this.assemblerSelected;
			}
		}

		foreach(Transform child in this.currentCompleteHolder.transform)
		{
			MouseEventSystem ms = child.gameObject.GetComponent<MouseEventSystem>();
			if(ms == null)
			{
				ms = child.gameObject.AddComponent<MouseEventSystem>();
				ms.MouseEvent += this.skeletonBoneSelected;
			}
		}
		this.canClick = true;
	}
	
	private void skeletonBoneSelected (GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.DOWN && this.canClick)
		{
			// A match is decided by equal GameObject names between the selected loose bone and the
			// clicked slot, not by object identity.
			if(this.selectedAssemblyBone != null && target.name == this.selectedAssemblyBone.name)
			{
				this.mainScript.sManager.Play(this.mainScript.boneFXClip);
				GameObject.Destroy(this.selectedAssemblyBone);
				// Removing the slot's _2dxFX_Color component changes how the slot is drawn once
				// its bone is placed.
				GameObject.Destroy(target.GetComponent<_2dxFX_Color>());
				this.matchedBones++;
				this.selectedAssemblyBone = null;
				canClick = false;
				// canClick stays false for the 0.5 second wait, so no other bone or slot can be
				// picked until boneFillAnimDone has run.
				StartCoroutine(this.boneFillAnimDone(0.5f));
			}
		}
	}

	private IEnumerator boneFillAnimDone(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		foreach(Transform child in this.currentAssemblerHolder.transform)
		{
			// Any child with a non-positive x or y scale is forced to exactly zero, which
			// assemblerSelected treats as a bone that cannot be picked.
			if(child.localScale.x > 0 && child.localScale.y > 0) continue;
			child.localScale = Vector3.zero;
		}
		// Completion compares the match count with the number of slots; with 5 slots, the fifth
		// match ends the level.
		if(this.matchedBones == this.currentCompleteHolder.transform.childCount)
		{
			Debug.Log("All bones matched!");
			this.mainScript.sManager.Play(this.mainScript.goodFXClip);
			GameObject.Instantiate(this.mainScript.goodEffectPrefab, Vector3.zero, Quaternion.identity);
			foreach(Transform child in this.currentCompleteHolder.transform)
			{
				child.gameObject.SetActive(false);
			}
			GameObject.Destroy(this.dinos[this.currentLevel].GetComponent<_2dxFX_Color>());
			// Invoke looks up the method by its string name, so renaming hideMe breaks this call
			// silently.
			this.Invoke("hideMe", 1f);
		} else {
			canClick = true;
		}
	}

	private void hideMe()
	{
		// With 3 level holders, levels 0 and 1 slide out and raise DoneAssembly, while level 2
		// ends the game.
		if(this.currentLevel < this.levelHolders.Length -1)
		{
			this.transform.DOMove(this.startPosition.position, 1f).SetEase(Ease.Linear).OnComplete(this.doneHide);
		} else 
		{
			Debug.Log("end game good!");
			this.die (1);
		}
	}

	private void doneHide()
	{
		// Disabling the component here means the next enable from DinoGameMain runs OnEnable again
		// for the new level.
		this.enabled = false;
		if(this.DoneAssembly != null) 	this.DoneAssembly();
	}

	private GameObject selectedAssemblyBone;
	private GameObject currentAssemblerHolder;
	private GameObject currentCompleteHolder;

	private void assemblerSelected (GameObject target, MouseEventType type)
	{
		// A bone at zero scale counts as used and ignores clicks.
		if(type == MouseEventType.DOWN && this.canClick && target.transform.localScale != Vector3.zero)
		{
			//reset scale for all holders.
			foreach(Transform child in this.currentAssemblerHolder.transform)
			{
				if(child.localScale != Vector3.zero)
				{
					child.localScale = Vector3.one;
				}
			}

			// Clicking the selected bone again deselects it, and it keeps the scale of 1 set just
			// above.
			if(target != this.selectedAssemblyBone)
			{
				this.selectedAssemblyBone = target;
				this.selectedAssemblyBone.transform.localScale = new Vector3(1.2f, 1.2f);
			} else 
			{
				this.selectedAssemblyBone = null;
			}
		}

	}
}
