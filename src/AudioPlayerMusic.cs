/*
 * Puts the lobby clip on the music source and starts it; calling again restarts it from the
 * beginning.
 */
using UnityEngine;

/// <summary>
/// Plays the background music.
/// </summary>
public class AudioPlayerMusic : MonoBehaviour
{
    public static AudioPlayerMusic Instance;

    public AudioSource MusicSource;
    public AudioClip LobbyMusic;

    private void Awake()
    {
        Instance = this;
    }

    public void PlayLobbyMusic()
    {
        MusicSource.clip = LobbyMusic;
        MusicSource.Play();
    }
}
