/*
 * Runs a wire-cutting minigame with two rows of nodes, each carrying one moving marker; a wire
 * breaks only while both of its first two child images show the active sprite. Update keeps one
 * step coroutine per row in flight. Each step moves the marker past positions already broken and
 * then waits that row's delay. CheckForBreakingWire either records a hit and shortens both delays
 * or spends a try on a miss. Five hits end the game and turn off the lasers in currentLasers two
 * seconds later; running out of tries fails the mission two seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class WirebreakHack : MonoBehaviour
{

	/// <summary>
	/// The first instance to run Start keeps this slot; later ones leave it unchanged.
	/// </summary>
	public static WirebreakHack instance;
	public Sprite brokenWireSprite;
	public Sprite activeNodeSprite;
	public Sprite inactiveNodeSprite;

	public Button wire1;
	public Button wire2;
	public Button wire3;
	public Button wire4;
	public Button wire5;

	/// <summary>
	/// Each array needs at least five entries, because the step coroutines index positions 0 to 4.
	/// </summary>
	[SerializeField]
	GameObject[] nodesRow1;
	[SerializeField]
	GameObject[] nodesRow2;

	/// <summary>
	/// Position of each row's marker, kept within 0 to 4 by the step coroutines.
	/// </summary>
	public int row1Index;
	public int row2Index;

	/// <summary>
	/// True while a step coroutine for that row is pending; Update starts a new step only after it
	/// is cleared.
	/// </summary>
	bool row1StopBool = false;
	bool row2StopBool = false;

	public bool row1Started;
	public bool row2Started;

	/// <summary>
	/// Seconds between marker steps. Each hit subtracts 0.1 from row1Speed and 0.4 from row2Speed,
	/// so a row2Speed of 1.0 becomes 0.6 after one hit.
	/// </summary>
	public float row1Speed;
	public float row2Speed;

	/// <summary>
	/// The game is won when this reaches five.
	/// </summary>
	int wiresBroken;

	public int triesInHand;
	public GameObject mainWirePanel;
	public GameObject doneWirePanel;
	public Text triesRemaining;
	Animator ownAnimator;

	/// <summary>
	/// Broken positions are stored as digits, one per hit, so Contains with a single digit tests
	/// membership; this works because positions stay within 0 to 4.
	/// </summary>
	public string brokenWiresTopRow;
	public string brokenWiresBottomRow;

	/// <summary>
	/// Must hold an object with a DeactivateLaserSwitch before a win, because HideNow uses it and
	/// then clears it.
	/// </summary>
	public GameObject currentLasers;

	void Start ()
	{
		if (instance == null) {
			instance = this;
		}
		// Lights the first node of each row before the markers start moving.
		nodesRow1 [0].GetComponent<Image> ().sprite = activeNodeSprite;
		nodesRow2 [0].GetComponent<Image> ().sprite = activeNodeSprite;
		triesRemaining.text = "Tries in hand: " + triesInHand;
		ownAnimator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The flag is set before the coroutine starts, so each row has exactly one step in flight;
		// the step clears the flag after its wait.
		if (!row1StopBool) {
			if (row1Started) {
				row1StopBool = true;
				StartCoroutine (RowOneActiveShift ());
			}
		}

		if (!row2StopBool) {
			if (row2Started) {
				row2StopBool = true;
				StartCoroutine (RowTwoActiveShift ());
			}
		}
	}

	/// <summary>
	/// wireIndex 1 to 5 selects a button, and other values do nothing. A hit needs both of that
	/// wire's first two child images to show activeNodeSprite at the moment of the call.
	/// </summary>
	public void CheckForBreakingWire (int wireIndex)
	{
		if (wireIndex == 1) {
			if (wire1.transform.GetChild (0).GetComponent<Image> ().sprite == activeNodeSprite && wire1.transform.GetChild (1).GetComponent<Image> ().sprite == activeNodeSprite) {
				// Records the current marker positions as broken so the step coroutines skip them;
				// a hit with markers at 2 and 4 appends "2" to the top string and "4" to the
				// bottom one.
				brokenWiresTopRow += row1Index.ToString ();
				brokenWiresBottomRow += row2Index.ToString ();
				wire1.GetComponent<Image> ().sprite = brokenWireSprite;
				wire1.interactable = false;
				row1Speed -= 0.1f;
				row2Speed -= 0.4f;
				nodesRow1 [row1Index].GetComponent<Image> ().sprite = activeNodeSprite;
				nodesRow1 [row1Index].GetComponent<Image> ().color = Color.green;
				nodesRow2 [row2Index].GetComponent<Image> ().sprite = activeNodeSprite;
				nodesRow2 [row2Index].GetComponent<Image> ().color = Color.green;
				wiresBroken++;
				// On the fifth hit both rows stop, and the done panel replaces the wire panel
				// before the delayed hide.
				if (wiresBroken == 5) {
					row1Started = false;
					row2Started = false;
					mainWirePanel.SetActive (false);
					doneWirePanel.SetActive (true);
					HideWireCutMinigame ();
				}
			} else {
				triesInHand -= 1;
				triesRemaining.text = "Tries in hand: " + triesInHand;
				wire1.GetComponent<Animator> ().SetTrigger ("Incorrect Attempt");
				// At zero tries the rows stop, the canvas group stops taking input, every node is
				// dimmed with its animator enabled, and the mission fails after FailNow's delay.
				if (triesInHand == 0) {
					row1Started = false;
					row2Started = false;
					GetComponent<CanvasGroup> ().interactable = false;
					GetComponent<CanvasGroup> ().blocksRaycasts = false;
					foreach (GameObject row1 in nodesRow1) {
						row1.GetComponent<Image> ().sprite = inactiveNodeSprite;
						row1.GetComponent<Animator> ().enabled = true;
					}
					foreach (GameObject row2 in nodesRow2) {
						row2.GetComponent<Image> ().sprite = inactiveNodeSprite;
						row2.GetComponent<Animator> ().enabled = true;
					}
					StartCoroutine (FailNow ());
				}
			}
		} else if (wireIndex == 2) {
			// Wires 2 to 5 repeat the wire 1 branch, each against its own button.
			if (wire2.transform.GetChild (0).GetComponent<Image> ().sprite == activeNodeSprite && wire2.transform.GetChild (1).GetComponent<Image> ().sprite == activeNodeSprite) {
				brokenWiresTopRow += row1Index.ToString ();
				brokenWiresBottomRow += row2Index.ToString ();
				wire2.GetComponent<Image> ().sprite = brokenWireSprite;
				wire2.interactable = false;
				row1Speed -= 0.1f;
				row2Speed -= 0.4f;
				nodesRow1 [row1Index].GetComponent<Image> ().sprite = activeNodeSprite;
				nodesRow1 [row1Index].GetComponent<Image> ().color = Color.green;
				nodesRow2 [row2Index].GetComponent<Image> ().sprite = activeNodeSprite;
				nodesRow2 [row2Index].GetComponent<Image> ().color = Color.green;
				wiresBroken++;
				if (wiresBroken == 5) {
					row1Started = false;
					row2Started = false;
					mainWirePanel.SetActive (false);
					doneWirePanel.SetActive (true);
					HideWireCutMinigame ();
				}
			} else {
				triesInHand -= 1;
				triesRemaining.text = "Tries in hand: " + triesInHand;
				wire2.GetComponent<Animator> ().SetTrigger ("Incorrect Attempt");
				if (triesInHand == 0) {
					row1Started = false;
					row2Started = false;
					GetComponent<CanvasGroup> ().interactable = false;
					GetComponent<CanvasGroup> ().blocksRaycasts = false;
					foreach (GameObject row1 in nodesRow1) {
						row1.GetComponent<Image> ().sprite = inactiveNodeSprite;
						row1.GetComponent<Animator> ().enabled = true;
					}
					foreach (GameObject row2 in nodesRow2) {
						row2.GetComponent<Image> ().sprite = inactiveNodeSprite;
						row2.GetComponent<Animator> ().enabled = true;
					}
					StartCoroutine (FailNow ());

				}
			}
		}else if (wireIndex == 3) {
			if (wire3.transform.GetChild (0).GetComponent<Image> ().sprite == activeNodeSprite && wire3.transform.GetChild (1).GetComponent<Image> ().sprite == activeNodeSprite) {
				brokenWiresTopRow += row1Index.ToString ();
				brokenWiresBottomRow += row2Index.ToString ();
				wire3.GetComponent<Image> ().sprite = brokenWireSprite;
				wire3.interactable = false;
				row1Speed -= 0.1f;
				row2Speed -= 0.4f;
				nodesRow1 [row1Index].GetComponent<Image> ().sprite = activeNodeSprite;
				nodesRow1 [row1Index].GetComponent<Image> ().color = Color.green;
				nodesRow2 [row2Index].GetComponent<Image> ().sprite = activeNodeSprite;
				nodesRow2 [row2Index].GetComponent<Image> ().color = Color.green;
				wiresBroken++;
				if (wiresBroken == 5) {
					row1Started = false;
					row2Started = false;
					mainWirePanel.SetActive (false);
					doneWirePanel.SetActive (true);
					HideWireCutMinigame ();
				}
			} else {
				triesInHand -= 1;
				triesRemaining.text = "Tries in hand: " + triesInHand;
				wire3.GetComponent<Animator> ().SetTrigger ("Incorrect Attempt");
				if (triesInHand == 0) {
					row1Started = false;
					row2Started = false;
					GetComponent<CanvasGroup> ().interactable = false;
					GetComponent<CanvasGroup> ().blocksRaycasts = false;
					foreach (GameObject row1 in nodesRow1) {
						row1.GetComponent<Image> ().sprite = inactiveNodeSprite;
						row1.GetComponent<Animator> ().enabled = true;
					}
					foreach (GameObject row2 in nodesRow2) {
						row2.GetComponent<Image> ().sprite = inactiveNodeSprite;
						row2.GetComponent<Animator> ().enabled = true;
					}
					StartCoroutine (FailNow ());

				}
			}
		}else if (wireIndex == 4) {
			if (wire4.transform.GetChild (0).GetComponent<Image> ().sprite == activeNodeSprite && wire4.transform.GetChild (1).GetComponent<Image> ().sprite == activeNodeSprite) {
				brokenWiresTopRow += row1Index.ToString ();
				brokenWiresBottomRow += row2Index.ToString ();
				wire4.GetComponent<Image> ().sprite = brokenWireSprite;
				wire4.interactable = false;
				row1Speed -= 0.1f;
				row2Speed -= 0.4f;
				nodesRow1 [row1Index].GetComponent<Image> ().sprite = activeNodeSprite;
				nodesRow1 [row1Index].GetComponent<Image> ().color = Color.green;
				nodesRow2 [row2Index].GetComponent<Image> ().sprite = activeNodeSprite;
				nodesRow2 [row2Index].GetComponent<Image> ().color = Color.green;
				wiresBroken++;
				if (wiresBroken == 5) {
					row1Started = false;
					row2Started = false;
					mainWirePanel.SetActive (false);
					doneWirePanel.SetActive (true);
					HideWireCutMinigame ();
				}
			} else {
				triesInHand -= 1;
				triesRemaining.text = "Tries in hand: " + triesInHand;
				wire4.GetComponent<Animator> ().SetTrigger ("Incorrect Attempt");
				if (triesInHand == 0) {
					row1Started = false;
					row2Started = false;
					GetComponent<CanvasGroup> ().interactable = false;
					GetComponent<CanvasGroup> ().blocksRaycasts = false;
					foreach (GameObject row1 in nodesRow1) {
						row1.GetComponent<Image> ().sprite = inactiveNodeSprite;
						row1.GetComponent<Animator> ().enabled = true;
					}
					foreach (GameObject row2 in nodesRow2) {
						row2.GetComponent<Image> ().sprite = inactiveNodeSprite;
						row2.GetComponent<Animator> ().enabled = true;
					}
					StartCoroutine (FailNow ());

				}
			}
		}else if (wireIndex == 5) {
			if (wire5.transform.GetChild (0).GetComponent<Image> ().sprite == activeNodeSprite && wire5.transform.GetChild (1).GetComponent<Image> ().sprite == activeNodeSprite) {
				brokenWiresTopRow += row1Index.ToString ();
				brokenWiresBottomRow += row2Index.ToString ();
				wire5.GetComponent<Image> ().sprite = brokenWireSprite;
				wire5.interactable = false;
				row1Speed -= 0.1f;
				row2Speed -= 0.4f;
				nodesRow1 [row1Index].GetComponent<Image> ().sprite = activeNodeSprite;
				nodesRow1 [row1Index].GetComponent<Image> ().color = Color.green;
				nodesRow2 [row2Index].GetComponent<Image> ().sprite = activeNodeSprite;
				nodesRow2 [row2Index].GetComponent<Image> ().color = Color.green;
				wiresBroken++;
				if (wiresBroken == 5) {
					row1Started = false;
					row2Started = false;
					mainWirePanel.SetActive (false);
					doneWirePanel.SetActive (true);
					HideWireCutMinigame ();
				}
			} else {
				triesInHand -= 1;
				triesRemaining.text = "Tries in hand: " + triesInHand;
				wire5.GetComponent<Animator> ().SetTrigger ("Incorrect Attempt");
				if (triesInHand == 0) {
					row1Started = false;
					row2Started = false;
					GetComponent<CanvasGroup> ().interactable = false;
					GetComponent<CanvasGroup> ().blocksRaycasts = false;
					foreach (GameObject row1 in nodesRow1) {
						row1.GetComponent<Image> ().sprite = inactiveNodeSprite;
						row1.GetComponent<Animator> ().enabled = true;
					}
					foreach (GameObject row2 in nodesRow2) {
						row2.GetComponent<Image> ().sprite = inactiveNodeSprite;
						row2.GetComponent<Animator> ().enabled = true;
					}
					StartCoroutine (FailNow ());

				}
			}
		}





	}

	/// <summary>
	/// Moves the row 1 marker forward one place, wrapping from 4 to 0, then skips any broken
	/// positions.
	/// </summary>
	IEnumerator RowOneActiveShift ()
	{
		nodesRow1 [row1Index].GetComponent<Image> ().sprite = inactiveNodeSprite;
		if (row1Index < 4) {
			row1Index += 1;
		} else {
			row1Index = 0;
		}

		if (!brokenWiresTopRow.Contains (row1Index.ToString ())) {
			nodesRow1 [row1Index].GetComponent<Image> ().sprite = activeNodeSprite;
		} else {
			// The skip loop runs once per broken entry, so it can pass that many broken positions
			// in a row. With "23" and a marker moving on from 1, it goes 2, 3, 4 and lights node
			// 4.
			foreach (char c in brokenWiresTopRow) {
				if (brokenWiresTopRow.Contains (row1Index.ToString ())) {
					if (row1Index < 4) {
						row1Index += 1;
					} else {
						row1Index = 0;
					}
				}
			}
			nodesRow1 [row1Index].GetComponent<Image> ().sprite = activeNodeSprite;
		}

		// The wait for this step is already under way, so a hit during it shortens only the
		// following steps.
		yield return new WaitForSeconds (row1Speed);
		// Clearing the flag lets Update start the next step on a later frame.
		row1StopBool = false;
	}

	/// <summary>
	/// Steps the same way as row 1, using row 2's index, broken string and delay.
	/// </summary>
	IEnumerator RowTwoActiveShift ()
	{
		nodesRow2 [row2Index].GetComponent<Image> ().sprite = inactiveNodeSprite;
		if (row2Index < 4) {
			row2Index += 1;
		} else {
			row2Index = 0;
		}

		if (!brokenWiresBottomRow.Contains (row2Index.ToString ())) {
			nodesRow2 [row2Index].GetComponent<Image> ().sprite = activeNodeSprite;
		} else {
			foreach (char c in brokenWiresBottomRow) {
				if (brokenWiresBottomRow.Contains (row2Index.ToString ())) {
					if (row2Index < 4) {
						row2Index += 1;
					} else {
						row2Index = 0;
					}
				}
			}
			nodesRow2 [row2Index].GetComponent<Image> ().sprite = activeNodeSprite;
		}
		yield return new WaitForSeconds (row2Speed);
		row2StopBool = false;
	}

	public void ShowWirecutMinigame(){
		ownAnimator.SetTrigger ("Show Unlock Minigame");
		ownAnimator.gameObject.transform.GetChild(3).GetComponent<Animator> ().enabled = true;
	}
	public void HideWireCutMinigame(){
		StartCoroutine (HideNow ());
	}

	IEnumerator HideNow(){
		// The pause lets the done panel show before the minigame hides. The lasers are then turned
		// off and the reference dropped, so a new target must be assigned before the next win.
		yield return new WaitForSeconds (2f);
		HideWireMinigame ();
		currentLasers.GetComponent<DeactivateLaserSwitch> ().DeactivateLasers ();
		currentLasers = null;
	}

	IEnumerator FailNow(){
		// The reason text appears at once, and the failure follows two seconds later.
		GameplayManager.instance.ReasonOfFailure ("Alarm has been raised\nmission failed");
		yield return new WaitForSeconds (2f);
		GameplayManager.instance.MissionFailed ();
	}
	public void HideWireMinigame(){
		ownAnimator.SetTrigger ("Hide Unlock Minigame");		
	}
}
