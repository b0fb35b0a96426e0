/*
 * Loads clips by name from Resources/Sounds, and plays a clip as a one-shot only while the saved
 * audio switch is on.
 */
using UnityEngine;

/// <summary>
/// 音效管理器
/// </summary>
public class SoundManager : IManager
{
    public void Init()
    {
    }

    public void Terminate()
    {
    }

    public AudioClip GetAudioSound(string name)
    {
        return Resources.Load<AudioClip>("Sounds/" + name);
    }

    public void PlayAudioSound(AudioSource source, AudioClip clip)
    {
        if (Manager.Get<ConfigManager>().Get<UserConfig>().GetData().audioSwitch)
        {
            source.PlayOneShot(clip);
        }
    }
}
