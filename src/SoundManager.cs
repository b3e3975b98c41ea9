/*
 * Awake publishes the sound manager through instance so other scripts can reach its assassinate
 * sound source.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource assassinateSound;

    void Awake()
    {
        instance = this;
    }
}
