using UnityEngine;

/// <summary>
/// Plays its clip from the start each time the object is enabled and stops it when disabled.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SpriteAudioPlayer : MonoBehaviour
{
    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Runs every single time the GameObject is turned to TRUE
    private void OnEnable()
    {
        if (audioSource != null)
        {
            // Stop prevents overlapping clipping if toggled rapidly
            audioSource.Stop(); 
            audioSource.Play();
        }
    }

    // Runs every time the GameObject is turned to FALSE
    private void OnDisable()
    {
        if (audioSource != null && audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }
}
