/*
 * Publishes the most recently awakened lockpick script through the static instance, with a
 * canControl flag that Level sets to true.
 */
using UnityEngine;

public class AnalogLockpickScript : MonoBehaviour
{
    public static AnalogLockpickScript instance;
    public bool canControl;

    void Awake()
    {
        instance = this;
    }
}
