/*
 * Counts down a mission timer and an optional lock-pick timer once per second, shows each as
 * minutes and seconds, and fails the mission when either reaches zero. Start loads the mission's
 * starting time and starts the main countdown. Update then launches at most one one-second
 * coroutine per timer, redraws the text and checks for zero on every frame. Both countdowns share
 * one beep flag, so the warning sound starts at most once. GetTimeLeft reports elapsed time
 * measured from the same starting value that Start used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TimerScript : MonoBehaviour
{
	public float time;
	public float timeLockPick;
	public bool isTimeStarted;
	public bool isTimeStartedLockPick;
	public bool gameTime;
	public bool lockPickTime;
	public bool cooroutineStoppedLockPick;
	public Text currentLevelTime;
	public Text currentLockPickTime;
	public float convertedTime;
	bool cooroutineStopped;

	public static TimerScript instance;

	public float[] missionTimers;
	public float mission1stTime;
	public AudioSource beepSound;
	bool beepStarted;
	public Text timeLeft;

	public float min;
	public float sec;
	public float lockPickMin;
	public float lockPickSec;

	public GameObject levelTimer;
	public GameObject picklockTimer;

	void Start(){
		// Mission 99 takes its length from mission1stTime; any other value indexes missionTimers.
		if (GameManager.instance.selectedMission != 99) {
			time = missionTimers [GameManager.instance.selectedMission];
		} else {
			time = mission1stTime;
		}
		if (instance == null) {
			instance = this;
		}
		isTimeStarted = true;
		gameTime = true;
	}

	void Update(){
		if (isTimeStarted) {
			if (gameTime) {
				// The coroutine sets this flag before it waits, so later frames start no second
				// countdown until the current decrement has finished.
				if (!cooroutineStopped) {
					StartCoroutine (Timer ());
				}
				// For time 125 this gives min 2 and sec 5, shown as "02 : 05". The cap keeps a
				// fractional 59.6 from rounding up to "60".
				min = Mathf.Floor (time / 60);
				sec = time % 60;
				if (sec > 59) {
					sec = 59;
				}
				currentLevelTime.text = string.Format ("{00:00} : {1:00}", min, sec);
			}
		}

		if (isTimeStartedLockPick) {
			if (lockPickTime) {
				if (!cooroutineStoppedLockPick) {
					StartCoroutine (TimerLockPick ());
				}
				lockPickMin = Mathf.Floor (timeLockPick / 60);
				lockPickSec = timeLockPick % 60;
				if (lockPickSec > 59) {
					lockPickSec = 59;
				}
				currentLockPickTime.text = string.Format ("{00:00} : {1:00}", lockPickMin, lockPickSec);
			}
		}


		if (time == 0 && (isTimeStarted)) {
			// The flag is cleared first, so the failure is reported only once.
			isTimeStarted = false;
			GameplayManager.instance.failedReason.text = "Time's Up, Mission Failed";
			GameplayManager.instance.MissionFailed ();
		}

		if (timeLockPick == 0 && (isTimeStartedLockPick)) {
			isTimeStartedLockPick = false;
			GameplayManager.instance.failedReason.text = "You failed to pick the lock";
			GameplayManager.instance.MissionFailed ();
			AnalogLockpickScript.instance.canControl = false;
		}
	}

	IEnumerator Timer(){
		if (isTimeStarted) {
			cooroutineStopped = true;
			yield return new WaitForSeconds (1f);
			time--;
			if (time <= 10) {
				if (!beepStarted) {
					beepStarted = true;
					StartBeep ();
				}
			}
			cooroutineStopped = false;
		}
	}

	IEnumerator TimerLockPick(){
		if (isTimeStartedLockPick) {
			cooroutineStoppedLockPick = true;
			yield return new WaitForSeconds (1f);
			timeLockPick--;
			if (timeLockPick <= 10) {
				if (!beepStarted) {
					beepStarted = true;
					StartBeep ();
				}
			}
			cooroutineStoppedLockPick = false;
		}
	}

	public void GetTimeLeft(){
		if (GameManager.instance.selectedMission != 99) {
			// Elapsed time is the starting time minus what is left; for example, 300 - 185 = 115
			// is shown as "01:55".
			min = Mathf.Floor ((missionTimers [GameManager.instance.selectedMission] - time) / 60);
			sec = (missionTimers [GameManager.instance.selectedMission] - time) % 60;
		} else {
			min = Mathf.Floor ((mission1stTime - time) / 60);
			sec = (mission1stTime - time) % 60;

		}
		if (sec > 59) {
			sec = 59;
		}
		GameplayManager.instance.timeLeft.text = "TOTAL TIME TAKEN : " + string.Format ("{00:00}:{1:00}", min, sec);
		// The formatted string is also copied into GameManager.
		GameManager.instance.totalTimeTakenText = GameplayManager.instance.timeLeft.text;
	}

	public void StartBeep(){
		beepSound.Play ();
	}

	public void StopBeep(){
		beepSound.Stop ();
	}
}
