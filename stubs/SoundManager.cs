// Replacement of the sound manager script the game calls, written from its callers. There is no
// speaker here, so it prints each sound that would be heard and each change of the music.
using System;
using UnityEngine;

/// <summary>
/// Static, so its state lasts across scene loads.
/// </summary>
public static class SoundManager
{
    /// <summary>
    /// The clips PlaySFX finds by name; the scene hands them over.
    /// </summary>
    public static AudioClip[] sfxClips = new AudioClip[0];
    static AudioClip music;
    static bool musicLoops, musicMuted, sfxMuted;
    static float musicVolume = 1;

    internal static void Reset()
    {
        sfxClips = new AudioClip[0];
        music = null;
        musicLoops = musicMuted = sfxMuted = false;
        musicVolume = 1;
    }

    public static void Play(AudioClip clip, bool loop)
    {
        music = clip;
        musicLoops = loop;
        LogMusic();
    }

    public static void PlaySFX(string name, bool loops = false, float volume = 1)
    {
        if (sfxMuted)
            return;
        AudioClip clip = Array.Find(sfxClips, c => c.name == name);
        Debug.Log(clip == null ? "No SFX clip named " + name : "SFX: " + name + (loops ? " looped" : "") + " at volume " + volume);
    }

    public static void SetVolumeMusic(float volume)
    {
        musicVolume = volume;
        LogMusic();
    }

    public static void MuteMusic(bool mute)
    {
        musicMuted = mute;
        LogMusic();
    }

    public static void MuteSFX(bool mute)
    {
        sfxMuted = mute;
        Debug.Log(mute ? "SFX muted" : "SFX on");
    }

    static void LogMusic()
    {
        if (music != null)
            Debug.Log("Music: " + music.name + (musicLoops ? " looped" : "") + " at volume " + musicVolume + (musicMuted ? ", muted" : ""));
    }
}
