using UnityEngine;

/// <summary>
/// Put on any object with an AudioSource. Every left mouse click anywhere
/// in the scene plays that AudioSource's clip as a one-shot.
/// </summary>
public class GlobalClickAudio : MonoBehaviour
{
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
            audioSource.PlayOneShot(audioSource.clip);
    }
}
