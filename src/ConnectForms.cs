/*
 * Lets the player drag a line through spawned forms so that their shown children repeat a
 * three-entry pattern. Ending a valid chain of at least three scores points and removes those
 * forms. Update records pointer positions into pointsList and the LineRenderer, and moves
 * lineCollider to the newest point. Forms report trigger hits to EnteredForm, which appends them
 * to collectedForms and rechecks the order with GoodChain. Releasing the button runs
 * CheckForGoodChain and then BreakChain, which clears the line, the highlights and collectedForms.
 * Reaching thirty forms or a score above five flashes whiteBgAnim and calls RestartGame, which
 * moves to the next background and line colour; after the fourth background it ends the game with
 * die(1).
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Sound;

public class ConnectForms : CaietMainGameScript {

	public AudioClip bgSound;
	public AudioClip goodFxSound;
	public AudioClip badFxSound;
	public AudioClip connectFxSound;
		
	public ObjectSequence[] pattern;
	public GameObject formPrefab;
	public ParticleSystemCleaner goodEffectPrefab;

	public bool canClick;
	public GameObject lineCollider;
	public GameObject anim;
	public GameObject whiteBgAnim;
	public GameObject[] bgs;
	public LineRenderer line;
	
	private Randomizer rndPattern;
	private Randomizer rndForm;
	private List<GameObject> forms;
	public int formsToSpawn = 5;
	private bool isMousePressed;
	public List<Vector3> pointsList;
	public float timeToSpawnForms = 7;
	private Vector3 mousePos;
	private List<ObjectSequence> collectedForms;
	private int currentBgIndex;
	private int score;
	
	
	private GameObject currentlySelected;

	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip connectFXClip;
	private SoundClip bgClip;

	/// <summary>
	/// set up the line drawn while the mouse is pressed
	/// </summary>
	private void Awake () {
		line.SetVertexCount(0);
		line.SetWidth(0.3f,0.3f);
		line.SetColors(Color.red, Color.red);
		line.useWorldSpace = true;
		line.sortingLayerName = "foreground3";
		//mouse click state
		isMousePressed = false;
		pointsList = new List<Vector3>();
	}
	
	private void Start () {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		
		bgClip = sManager.addSound(bgSound, "BACKGROUND");
		goodFXClip = sManager.addSound(goodFxSound, "SFX");
		badFXClip = sManager.addSound(badFxSound, "SFX");
		connectFXClip = sManager.addSound(connectFxSound, "SFX");
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		sManager.Play(bgClip).loop = true;

		currentBgIndex = 0;
		
		// The prefab's children are the possible shapes. Randomizer numbers become child indices
		// by subtracting 1, so the range runs from 1 to the child count.
		rndForm = new Randomizer(1, formPrefab.GetComponent<ObjectSequence>().children.Length, true);
		PutQ();
	}
	
	private void PutQ() {
		score = 0;
	
		collectedForms = new List<ObjectSequence>();
		
		// Each draw for pattern[i] is copied into pattern[i + 3] through getLastBlock, so the
		// second half repeats the first; GoodChain only compares against pattern[0] to pattern[2].
		rndPattern = new Randomizer(1, pattern[0].children.Length, true);
		for(int i = 0; i < pattern.Length / 2; i++) {
			pattern[i].setCurrentChildIndex(rndPattern.getRandom()-1);
			pattern[i + 3].setCurrentChildIndex(rndPattern.randomRule.getLastBlock()-1);
		}
		
		forms = new List<GameObject>();
		// Starts with ten forms, then adds formsToSpawn more every timeToSpawnForms seconds until
		// CancelInvoke stops the repeat.
		GenerateForms(10);
		InvokeRepeating("SpawnForms", timeToSpawnForms, timeToSpawnForms);
		canClick = true;
	}
	
	void SpawnForms() {
		GenerateForms(formsToSpawn);
	}
	
	private void GenerateForms(int numberOfForms) {
		for (int i = 0; i < numberOfForms; i++)	{
			// Thirty live forms ends the round: spawning stops, and the restart is scheduled 2.2
			// seconds later, when both 1.1 second scale tweens have run.
			if (forms.Count >= 30)	{
				CancelInvoke();
				Debug.Log("Can't generate more forms!");
				Debug.Log("Restart game with diferent color");
				whiteBgAnim.SetActive(true);
				whiteBgAnim.transform.DOScale(28f, 1.1f).SetEase(Ease.Linear);
				// The delay starts the shrink exactly when the grow tween ends.
				whiteBgAnim.transform.DOScale(2.073958f, 1.1f).SetDelay(1.1f).SetEase(Ease.Linear);
				Invoke("RestartGame", 2.2f);
				return;
			}

			// The shape pool is reset once hasNumbersLeft reports it empty, before the next draw.
			if (rndForm.randomRule.hasNumbersLeft() == false) {
				rndForm.randomRule.Reset();
			}

			Vector3 position = GetFormCoords();
			
			if(position == new Vector3(-99,-99,-99)) {
				Debug.Log("Can't generate more forms!");
				return;
			}
			var newForm = Instantiate(formPrefab, position, Quaternion.identity) as GameObject;
			var formSequence = newForm.GetComponent<ObjectSequence>();
			formSequence.setCurrentChildIndex(rndForm.getRandom()-1);
			// The burning effect marks a form as part of the current chain; EnteredForm turns it
			// on and BreakChain turns it off.
			formSequence.CurrentChild.GetComponent<_2dxFX_BurningFX>().enabled = false;
			// The handler sits on the shown child, not on the form root, which is why EnteredForm
			// goes through the parent to reach the ObjectSequence.
			formSequence.CurrentChild.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += EnteredForm;
			forms.Add(newForm);
		}
	}
	
	private void RestartGame() {
		if(anim.activeSelf == true) {
			anim.SetActive(false);
		}
		
		BreakChain();
		
		whiteBgAnim.SetActive(false);
		
		// currentBgIndex runs from 0 to 3, one value per entry of bgs; the fourth call here moves
		// it to 4 and ends the game.
		currentBgIndex++;
		
		if(currentBgIndex > 3) {
			Debug.Log("END GAME GOOD");
			die(1);
			return;
		}
		
		bgs[currentBgIndex-1].SetActive(false);
		bgs[currentBgIndex].SetActive(true);
		
		if(currentBgIndex == 1) {
			line.SetColors(Color.blue, Color.blue);
		} else if(currentBgIndex == 2) {
			line.SetColors(Color.yellow, Color.yellow);
		} else if(currentBgIndex == 3) {
			line.SetColors(Color.green, Color.green);
		}		
		
		// Destroying every form before PutQ gives the next round an empty field and resets the
		// 30-form count.
		collectedForms.Clear();
		
		foreach(var g in forms) {
			Destroy(g);
		}
		forms.Clear();
		
		PutQ();
	}

	private void EnteredForm(ColliderEventSystem trigger, Collider2D other) {
		// Only hits from lineCollider count. Comparing with currentlySelected stops the same child
		// being added twice in a row, but it can still be added again after another form.
		if(other.name == lineCollider.name && trigger.gameObject != currentlySelected) {
			currentlySelected = trigger.gameObject;
			collectedForms.Add(trigger.transform.parent.gameObject.GetComponent<ObjectSequence>());
			trigger.gameObject.GetComponent<_2dxFX_BurningFX>().enabled = true;
			// The order is rechecked with each new form, so a wrong form breaks the chain while
			// the line is still being drawn.
			GoodChain();
		}
	}
		
	private void CheckForGoodChain() {
		// testingForWin suppresses the connect sound. The result is the number of matched forms,
		// or 0 after any mismatch.
		var doGoodEffects = GoodChain(true);
		
		if(doGoodEffects >= 3) {
			Debug.Log("GOOD CHAIN");
			sManager.Play(goodFXClip);
			
			// Integer division gives one point per full group of three: a chain of 7 adds 2.
			score += doGoodEffects / 3;
			
			// The sixth point triggers this, but the matched forms below are still removed in the
			// same call.
			if(score > 5) {
				CancelInvoke();
				Debug.Log("Score = 5, restart game with diferent color");
				anim.SetActive(true);
				whiteBgAnim.SetActive(true);
				whiteBgAnim.transform.DOScale(28f, 1.1f).SetEase(Ease.Linear);
				whiteBgAnim.transform.DOScale(2.073958f, 1.1f).SetDelay(1.1f).SetEase(Ease.Linear);
				Invoke("RestartGame", 2.2f);
			}
			
			// Each form leaves the forms list before it is destroyed, so the 30-form limit and the
			// spacing test in GetFormCoords count only live forms.
			foreach(var obSeq in collectedForms) {
				Instantiate(goodEffectPrefab, obSeq.transform.position, Quaternion.identity);
				forms.Remove(obSeq.gameObject);
				Destroy(obSeq.gameObject);
			}
			collectedForms.Clear();
		} else {
			BreakChain();
		}
	}	
	
	private int GoodChain(bool testingForWin = false) {
		int doGoodEffects = 0;
		
		if(collectedForms.Count > 0) {
			// counter cycles 0, 1, 2, 0, and so on, so form i is compared with pattern[i % 3]. For
			// example, shapes matching patterns 0, 1, 2, 0 return 4, while a mismatch at any
			// position plays the bad sound, breaks the chain and returns 0.
			int counter = -1;
			for(int i = 0; i < collectedForms.Count; i++) {
				counter++;
				
				if(counter > 2) {
					counter = 0;
				}
				
				if(collectedForms[i].CurrentChildIndex != pattern[counter].CurrentChildIndex) {
					sManager.Play(badFXClip);
					BreakChain();
					doGoodEffects = 0;
					break;
				}
				doGoodEffects++;
			}
		} else {
			// An empty chain also resets the line, so releasing the button without touching a form
			// clears it.
			BreakChain();
			doGoodEffects = 0;
		}
		
		if(doGoodEffects > 0 && testingForWin == false) {
			sManager.Play(connectFXClip);
		}
		
		return doGoodEffects;
	}

	/// <summary>
	/// Draws random points in the play area until one lies at least sqrt(2), about 1.41 units, from
	/// every existing form and from the pointer; squared distances are compared with 2. The pointer
	/// test sits inside the loop over forms, so with no forms the first point drawn is taken.
	/// </summary>
	private Vector3 GetFormCoords() {
		Vector3 vect = new Vector3(-99,-99,-99);
		bool hasFoundAPosition = false;
		Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition) ;
		mousePosition.z = 0;
		
		do {
			vect = new Vector3(Random.Range(-7.49f, 7.66f), Random.Range(-2.74f, 3.59f), 0f);
			hasFoundAPosition = false;
			
			foreach(GameObject g in forms) {
				Vector3 diff = g.transform.position - vect;
				Vector3 diff2 = mousePosition - vect;
				
				float curDistance = diff.sqrMagnitude;
				float curMouseDistance = diff2.sqrMagnitude;
				
				if(curDistance < 2f || curMouseDistance < 2f) {
					hasFoundAPosition = true;
					break;
				}
			}
		} while (hasFoundAPosition == true);
		
		return vect;
	}
	
	private void Update () {
		// A new press starts a fresh line and turns the collider on so that forms can be hit.
		if (Input.GetMouseButtonDown(0)) {
			isMousePressed = true;
			line.SetVertexCount(0);
			pointsList.RemoveRange(0,pointsList.Count);
			lineCollider.SetActive(true);
		}
		
		if(Input.GetMouseButtonUp(0)) {
			// BreakChain follows in every case. After a good chain collectedForms is already
			// empty, so it only clears the line.
			CheckForGoodChain();
			BreakChain();
		}
		
		if (isMousePressed) {
			mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mousePos.z = 0;
			// A point is added only when the pointer has moved to a new position, so holding still
			// adds no vertices.
			if (!pointsList.Contains(mousePos)) {
				pointsList.Add(mousePos);
				line.SetVertexCount(pointsList.Count);
				line.SetPosition(pointsList.Count - 1, (Vector3) pointsList[pointsList.Count - 1]);
				// The collider follows the newest point, so only the tip of the line can enter
				// forms.
				lineCollider.transform.position = pointsList[pointsList.Count - 1];
				
				// Crossing the line drawn so far breaks the chain. BreakChain also clears
				// isMousePressed, so drawing stops until the next press.
				if(isLineCollide()) {
					sManager.Play(badFXClip);
					BreakChain();
				}	
			}
		}
	}

	/// <summary>
	/// check if the last line segment collides with any earlier one
	/// </summary>
	private bool isLineCollide () {
		if (pointsList.Count < 2)
			return false;

		myLine Line1;
	
		// With four points there are three segments. The last one, from point 2 to point 3, is
		// tested against segments 0 and 1; segment 1 shares point 2, so isLinesIntersect returns
		// false for it.
		int i = pointsList.Count - 1; //number of segments
		myLine[] LinesArray = new myLine[i];
	 
		if (i > 1) {
			//put all list points in array
			for (int j = 0; j < i; j++) {
				LinesArray[j].StartPoint = pointsList[j];
				LinesArray[j].EndPoint = pointsList[j + 1];
			}
		}
	
		//check all lines except the last one
		for (int k = 0; k < i - 1; k++) {
			//create a new line segment from last 2 points in pointsList
			Line1.StartPoint = pointsList[pointsList.Count - 2];
			Line1.EndPoint = pointsList[pointsList.Count - 1];
			//now check if last line segment is intersecting any other one			
			if (isLinesIntersect(LinesArray[k], Line1)) {
				return true;
			}
		}
		return false;
 }
 
	/// <summary>
	/// Checks if the line segments are intersecting or no
	/// </summary>
	bool isLinesIntersect(myLine L1, myLine L2) {
		//don't check if they share common point
		if (checkPoints (L1.StartPoint, L2.StartPoint) || 
			checkPoints (L1.StartPoint, L2.EndPoint) ||
			checkPoints (L1.EndPoint, L2.StartPoint) ||
			checkPoints (L1.EndPoint, L2.EndPoint)){
			// Without this, each segment would always hit its neighbour through their shared
			// point.
			return false;
		}
		
		// The bounding boxes must overlap and each segment's ends must lie on both sides of the
		// other one (or on it), so touching boxes alone don't count as a hit.
		return ((Mathf.Max(L1.StartPoint.x, L1.EndPoint.x) >= Mathf.Min(L2.StartPoint.x,L2.EndPoint.x)) &&
			(Mathf.Max(L2.StartPoint.x,L2.EndPoint.x)>= Mathf.Min(L1.StartPoint.x, L1.EndPoint.x)) &&
			(Mathf.Max(L1.StartPoint.y, L1.EndPoint.y) >= Mathf.Min(L2.StartPoint.y,L2.EndPoint.y)) &&
			(Mathf.Max(L2.StartPoint.y,L2.EndPoint.y)>= Mathf.Min(L1.StartPoint.y, L1.EndPoint.y)) &&
			side(L1, L2.StartPoint) * side(L1, L2.EndPoint) <= 0 &&
			side(L2, L1.StartPoint) * side(L2, L1.EndPoint) <= 0);
	}
	
	/// <summary>
	/// which side of the line the point lies on: positive on the left, negative on the right, 0 on it
	/// </summary>
	private float side(myLine L, Vector3 point) {
		// This is the z component of the 2D cross product. For a line from (0,0) to (1,0) and the
		// point (0,1) it gives 1*1 - 0*0 = 1, so that point is on the left.
		return (L.EndPoint.x - L.StartPoint.x) * (point.y - L.StartPoint.y) - (L.EndPoint.y - L.StartPoint.y) * (point.x - L.StartPoint.x);
	}
	
	struct myLine {
		public Vector3 StartPoint;
		public Vector3 EndPoint;
	};
	
	/// <summary>
	/// check if 2 points are equal
	/// </summary>
	private bool checkPoints(Vector3 pointA, Vector3 pointB) {
		// Compares x and y exactly and ignores z, so points that differ by any tiny amount count
		// as different.
		return (pointA.x == pointB.x && pointA.y == pointB.y);
	}

	/// <summary>
	/// Ends the current drag whatever its state: the line and collider go off, highlights are
	/// removed from collected forms, and the list is emptied. It can be called with an empty chain.
	/// </summary>
	private void BreakChain() {
		currentlySelected = null;
		isMousePressed = false;
		line.SetVertexCount(0);
		pointsList.RemoveRange(0,pointsList.Count);
		lineCollider.SetActive(false);
		
		foreach(var obSeq in collectedForms) {
			obSeq.gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_BurningFX>().enabled = false;
		}
		
		collectedForms.Clear();
	}
}
