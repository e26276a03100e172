/*
 * Plays short sound effects through one shared AudioSource. PlayOneShot lets clips overlap without
 * replacing the source's own clip.
 */
using UnityEngine;

/// <summary>
/// Plays the menu and fight sound effects, each clip on its AudioSource.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so callers can use it only after this object wakes.
    /// </summary>
    public static AudioPlayer Instance;

    public AudioSource SoundSource;
    public AudioClip PlayerSelectionClip;
    public AudioClip ButtonsClip;
    public AudioClip ApplauseClip;
    public AudioClip WinClip;
    public AudioClip FailClip;

    private void Awake()
    {
        Instance = this;
    }

    public void PlayPlayerSelection()
    {
        SoundSource.PlayOneShot(PlayerSelectionClip);
    }

    public void PlayButtons()
    {
        SoundSource.PlayOneShot(ButtonsClip);
    }

    public void PlayApplause()
    {
        SoundSource.PlayOneShot(ApplauseClip);
    }

    public void PlayWinSound()
    {
        SoundSource.PlayOneShot(WinClip);
    }

    public void PlayFailSound()
    {
        SoundSource.PlayOneShot(FailClip);
    }
}
