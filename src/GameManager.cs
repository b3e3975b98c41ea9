/*
 * Awake publishes this manager through instance; it holds the selected mission, which Level sets,
 * and a total time text.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public int selectedMission;
    public string totalTimeTakenText;

    void Awake()
    {
        instance = this;
    }
}
