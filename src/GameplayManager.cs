/*
 * Awake publishes the gameplay manager through instance; ReasonOfFailure writes the reason into
 * the failedReason text, and MissionFailed activates the failure screen that Level creates hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayManager : MonoBehaviour
{
    public static GameplayManager instance;
    public CameraController cameraControllerRig;
    public Text failedReason;
    public Text timeLeft;
    public GameObject handTutorial;
    public GameObject swipeHint;
    public GameObject dismissText;
    public GameObject missionFailedScreen;

    void Awake()
    {
        instance = this;
    }

    public void ReasonOfFailure(string reason)
    {
        failedReason.text = reason;
    }

    public void MissionFailed()
    {
        missionFailedScreen.SetActive(true);
    }
}
