/*
 * Plays clips picked by casting a TSound to an index into clips, so the enum order must match the
 * array; TSound.None clears the music clip instead.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    public AudioSource MusicSource;

    public AudioClip[] clips;

    public void PlayMusic(TSound sound)
    {
        if (sound == TSound.None)
        {
            MusicSource.clip = null;
            return;
        }
        MusicSource.clip = clips[(int)sound];
        MusicSource.Play();
    }

    public void PlaySound(TSound sound)
    {
        AudioSource.PlayClipAtPoint(clips[(int)sound], transform.position);
    }
}
