/*
 * Runs a series of matching puzzles. For each entry in puzzles, the matching piece array is cloned
 * and shuffled, then dealt onto the screen in sets sized by the number of start holders. Each
 * piece slides from a start holder to a finish holder. The player selects a piece, which tints it,
 * then clicks the puzzle part with the same object name. When every piece in a set is matched the
 * set drops away and the next set appears; when none remain, a particle effect plays and the next
 * puzzle starts, or the game ends after the last one.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;


public class PuzzleGame : CaietMainGameScript
{

    public AudioClip bgSound;
    public AudioClip goodFxSound;
	public AudioClip clickFxSound;
	public AudioClip goodPieceFxSound;

    public GameObject[] puzzlePices1;
    public GameObject[] puzzlePices2;
    public GameObject[] puzzlePices3;
    public GameObject[] startPositionHolders;
    public GameObject[] finishPositionHolders;

    public GameObject[] puzzles;
    public int currentPuzzleIndex = 0;
    public ParticleSystemCleaner goodEffectPrefab;

    public List<GameObject> currentPieces;

    public bool canClick = false;

    private GameObject[][] pices;

    private GameObject selectedSetPiece = null;
    private List<GameObject> currentSet;
    [ReadOnly]
    public int currentSetIndex = 0;

    private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip clickFXClip;
    private SoundClip goodPieceFXClip;
	private SoundClip bgClip;


    // Use this for initialization
    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bgSound, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFxSound, "SFX");
		clickFXClip = sManager.addSound(clickFxSound, "SFX");
        goodPieceFXClip = sManager.addSound(goodPieceFxSound, "SFX");

		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        // generateSet indexes this with currentPuzzleIndex, so piece arrays pair with puzzles by
        // position: pices[0] belongs to puzzles[0], and so on up to index 2.
        pices = new GameObject[3][];
        pices[0] = this.puzzlePices1;
        pices[1] = this.puzzlePices2;
        pices[2] = this.puzzlePices3;

        generateSet();
        showPuzzle();
        showSet(currentSetIndex);
    }


    bool showSet(int setIndex)
    {
        // Set size is the child count of the current start holder. Example: 4 holders and 10
        // pieces give sets 0–3, 4–7 and 8–9; a fourth call finds nothing and returns false.
        int total = startPositionHolders[currentPuzzleIndex].transform.childCount;
        currentSet = new List<GameObject>();
        // The offset comes from the field currentSetIndex; every caller passes that same field as
        // setIndex.
        int startIndex = currentSetIndex * total;
        for (int i = startIndex; i < startIndex + total; i++) {
            // Null entries are skipped, so a set can hold fewer pieces than there are holders; the
            // i-th kept piece takes the i-th holder.
            if( i < currentPieces.Count && currentPieces[i] != null){
                currentSet.Add(currentPieces[i]);
            }
        }
        if (currentSet.Count == 0)
        {
            return false; //no more sets	
        }

        for (int i = 0; i < currentSet.Count; i++)
        {
            currentSet[i].transform.position = startPositionHolders[currentPuzzleIndex].transform.GetChild(i).transform.position;
            currentSet[i].transform.DOMove(finishPositionHolders[currentPuzzleIndex].transform.GetChild(i).transform.position, 1, false).SetEase(Ease.Linear);
            currentSet[i].GetOrAddComponent<MouseEventSystem>().MouseEvent += setPieceClick;
        }
        // usedSetPieces counts matches in this set and is compared with currentSet.Count to detect
        // that the set is finished.
        usedSetPieces = 0;
        canClick = true;

        return true;
    }
    private int usedSetPieces = -1;
    void setPieceClick(GameObject target, MouseEventType type){
        
        
        if (type == MouseEventType.DOWN && canClick == true)
        {
            // Clicking the selected piece again clears the selection; clicking another piece moves
            // the selection to it and plays the click sound.
            if (target == selectedSetPiece)
            {
                Deselect(target);
                selectedSetPiece = null;
                return;
            }

            else
            {
                if (selectedSetPiece != null)
                {
                    Deselect(selectedSetPiece);
                }
                selectedSetPiece = target;

				sManager.Play(clickFXClip);

                Select(selectedSetPiece);
            }

        }
    }
    
    void Deselect(GameObject tempSelection)
    {
        _2dxFX_ColorRGB colorEFX = tempSelection.GetComponent<_2dxFX_ColorRGB>();
        if (colorEFX != null)
        {
            Destroy(colorEFX);
        }
    }

    /// <summary>
    /// Negative red and blue with a slight green cut mark the selected piece; Deselect removes this
    /// component to undo it.
    /// </summary>
    void Select(GameObject tempSelection)
    {
        _2dxFX_ColorRGB colorEFX = tempSelection.AddComponent<_2dxFX_ColorRGB>();
        colorEFX._ColorB = -1;
        colorEFX._ColorR = -1;
        colorEFX._ColorG = -0.2f;
    }

    void generateSet(){
        GameObject[]  set = pices[currentPuzzleIndex];
        currentPieces = new List<GameObject>();
        for (int i = 0 ; i < set.Length; i++)
        {
            // Clones start off screen at (-15, -15) and are given the prefab's name, because
            // Instantiate adds (Clone) and matching compares piece names with puzzle part names.
            currentPieces.Add(Instantiate(set[i], new Vector3(-15, -15, 0), new Quaternion()));
            currentPieces[i].name = set[i].name;
        }

        // Shuffling sets the order in which pieces are dealt into sets.
        ArrayUtils.randomizeList<GameObject>(ref currentPieces);
    }

    void showPuzzle(){
        foreach (GameObject puz in puzzles)
        {
            puz.SetActive(false);
        }

        puzzles[currentPuzzleIndex].SetActive(true);

        // Each part of the shown puzzle starts grayscale and listens for clicks; a correct match
        // removes its grayscale.
        foreach (Transform child in puzzles[currentPuzzleIndex].transform)
        {
            child.gameObject.GetOrAddComponent<_2dxFX_GrayScale>();
            child.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += mainPuzzleClick;

        }
    }

    void mainPuzzleClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && selectedSetPiece != null)
        {
            // Names alone decide a match; clicking a wrong part leaves the selection in place and
            // plays nothing.
            if (selectedSetPiece.name == target.name)
            {
				sManager.Play(goodPieceFXClip);


                // remove selection
                _2dxFX_GrayScale imageEFX = target.GetComponent<_2dxFX_GrayScale>();
                Destroy(imageEFX);

                // remove events
                selectedSetPiece.GetComponent<MouseEventSystem>().MouseEvent -= setPieceClick;

                // The matched piece stops responding to clicks, loses its selection tint and turns
                // grey to show it has been used.
                _2dxFX_ColorRGB colorEFX = selectedSetPiece.GetComponent<_2dxFX_ColorRGB>();
                if (colorEFX != null)
                {
                    Destroy(colorEFX);
                }

                selectedSetPiece.AddComponent<_2dxFX_GrayScale>();

                selectedSetPiece = null;
                usedSetPieces++;
                
                Debug.Log("used: " + usedSetPieces + " out of:" + currentSet.Count);
                if (usedSetPieces == currentSet.Count)
                {
                    Debug.Log("Set done!");

                    // Every piece in the set drops to y = -12 over 0.3 s. Only the last tween gets
                    // the completion callback, and that works because all the tweens start
                    // together with the same duration.
                    Tween done = null;

                    foreach (GameObject obj in currentSet)
                    {
                        done = obj.transform.DOMoveY(-12, 0.3f, false).SetEase(Ease.Linear);
                    }
                    done.OnComplete(clearedCurrentSet);
                }

              
            }
        }


    }

    /// <summary>
    /// After the finished set is destroyed, showSet returning false means this puzzle has no pieces
    /// left.
    /// </summary>
    void clearedCurrentSet(){
        for (int i = 0; i < currentSet.Count; i++)
        {
             Destroy(currentSet[i]);
        }

        currentSetIndex++;
        if (!showSet(currentSetIndex))
        {
            Debug.Log("Puzzle complete!");

            sManager.Play(goodFXClip);

            Instantiate(goodEffectPrefab).ParticleSystemDone += goodEffectDone;

        }
    }

    void goodEffectDone(ParticleSystemEvent target)
    {
        // Moving to the next puzzle resets the set index, deals that puzzle's pieces and shows its
        // first set.
        currentPuzzleIndex++;
        if (currentPuzzleIndex >= puzzles.Length)
        {
            Debug.Log("end game good!");

            die(1);

        }
        else
        {
            currentSetIndex = 0;
            generateSet();
            showPuzzle();
            showSet(currentSetIndex);
        }
    }
}
