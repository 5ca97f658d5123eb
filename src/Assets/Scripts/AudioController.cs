/*
 * Singleton that holds the background music source, playing it when SetMusicState gets true and
 * stopping it otherwise.
 */
using UnityEngine;
using DRADELIX;

/// <summary>
/// 背景音乐
/// </summary>
public class AudioController : SingletonMonoBehaviour<AudioController>
{
    public AudioSource musicAudio;

    public void SetMusicState(bool isOn)
    {
        if (isOn)
        {
            musicAudio.Play();
        }
        else
        {
            musicAudio.Stop();
        }
    }
}
