/*
 * Runs only for mission 99: it blurs a material behind a tutorial line, allows dismissal after
 * three seconds, then hands off to the swipe hint and the first objective. For any other mission
 * it destroys the tutorial background and disables this object before caching anything. The other
 * methods assume that the caching in Start has run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialLineAnimation : MonoBehaviour
{
	private DOTweenAnimation ball;
	private Animator anim;
	private RuntimeAnimatorController controller;

	public Material blurMat;
	[HideInInspector]
	public float speedToUnBlur;
	[HideInInspector]
	public float speedToBlur;
	[HideInInspector]
	public float lerpBlur;
	[HideInInspector]
	public bool blurNow;
	[HideInInspector]
	public bool UnblurNow;

	public Image blurBG;
	public GameObject textGO;

	private bool canHideTutorial;
	// Use this for initialization
	void Start ()
	{
		if (GameManager.instance.selectedMission != 99) {
			Destroy (GameObject.Find("TUTORIAL BG"));
			gameObject.SetActive (false);
			return;
		}
		anim = GetComponent<Animator> ();
		ball = transform.GetChild (0).GetComponent<DOTweenAnimation> ();

		speedToBlur = 3;
		speedToUnBlur = 3;
		blurNow = true;
		UnblurNow = false;
		textGO = transform.GetChild (1).gameObject;

		// HideTutorial does nothing until SetTutorialStatus runs, three seconds from now.
		Invoke ("SetTutorialStatus", 3f);
	}

	void Update(){

		if (UnblurNow) {
			if (!blurNow) {
				// Lerp only approaches its target, so 0.1 and 3.4 act as stopping points. At speed
				// 3 and a 0.02 s frame, a blur of 3.5 drops by 0.21 in one frame.
				if (lerpBlur > 0.1f) {

					lerpBlur = Mathf.Lerp (lerpBlur, 0, speedToUnBlur * Time.deltaTime);
					blurMat.SetFloat ("_Size", lerpBlur);	
				}
			}
		}

		if (!UnblurNow) {
			if (blurNow) {
				if (lerpBlur < 3.4f) {
					lerpBlur = Mathf.Lerp (lerpBlur, 3.5f, speedToBlur * Time.deltaTime);
					blurMat.SetFloat ("_Size", lerpBlur);	
				}
			}
		}
	}

	public void DoBlur(){
		blurNow = true;
		UnblurNow = false;
		blurBG.GetComponent<Image> ().raycastTarget = true;
	}

	public void DoUnblur(){
		blurNow = false;
		UnblurNow = true;
		blurBG.GetComponent<Image> ().raycastTarget = false;
	}

	public void HideTutorial(){
		// canHideTutorial is cleared here, so the hide sequence runs only once for each call to
		// SetTutorialStatus.
		if (canHideTutorial) {
			anim.SetTrigger ("Hide Line");
			canHideTutorial = false;
			StartCoroutine (DisableTexts ());
		}
	}

	public void ShowBall(){
		ball.DORestartById ("Show Ball");
	}

	public void HideBall(){
		ball.DORestartById ("Hide Ball");
	}

	public void HideLine(){
		anim.SetTrigger ("Hide Line");
	}

	IEnumerator DisableTexts(){
		textGO.SetActive (false);
		// The wait lets the line animate out before the hand, swipe hint and first HUD appear; the
		// swipe hint is hidden 9 s later.
		yield return new WaitForSeconds (1.2f);
		GameplayManager.instance.handTutorial.SetActive (true);
		GameplayManager.instance.swipeHint.SetActive (true);
		GameplayManager.instance.swipeHint.GetComponent<Animator> ().SetTrigger ("Show Swipe");
		bl_HudManager.instance.Huds [0].Hide = false;
		ObjectivesScript.instance.SetObjectiveText ("<color=orange>Sneak</color> behind the enemy and execute him\n<color=red>avoid detection</color>");
		Invoke ("HideSwipe", 9f);
	}

	void HideSwipe(){
		GameplayManager.instance.swipeHint.GetComponent<Animator> ().SetTrigger ("Hide Swipe");
	}


	public void SetTutorialStatus(){
		canHideTutorial = true;
		GameplayManager.instance.dismissText.SetActive (true);
		GameplayManager.instance.dismissText.GetComponent<Animator> ().SetTrigger ("Fade In Dismiss Text");
	}
}
