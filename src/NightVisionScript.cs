/*
 * Awake publishes the night vision script through instance, and DoNight activates its effect
 * object, which Level creates inactive.
 */
using UnityEngine;

public class NightVisionScript : MonoBehaviour
{
    public static NightVisionScript instance;
    public GameObject nightVisionEffect;

    void Awake()
    {
        instance = this;
    }

    public void DoNight()
    {
        nightVisionEffect.SetActive(true);
    }
}
