/*
 * Turns off every laser object in its array when DeactivateLasers is called.
 */
using UnityEngine;

public class DeactivateLaserSwitch : MonoBehaviour
{
    public GameObject[] lasers;

    public void DeactivateLasers()
    {
        foreach (GameObject laser in lasers)
        {
            laser.SetActive(false);
        }
    }
}
