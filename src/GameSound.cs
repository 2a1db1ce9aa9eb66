using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music and sounds through AudioSource components on this object. A sound by
/// index is the clip at Resources "Sound/&lt;group&gt;/&lt;index&gt;" (music: "Sound/BGM/&lt;index&gt;"); a sound
/// by path is the clip at that path. Volumes are GameOption's 0..100.
/// </summary>
public class GameSound : MonoBehaviour
{
    private AudioSource bgm;
    private Dictionary<SoundGroupType, AudioSource> shots = new Dictionary<SoundGroupType, AudioSource>();
    private List<AudioSource> loops = new List<AudioSource>();
    private Dictionary<AudioSource, SoundGroupType> loop_groups = new Dictionary<AudioSource, SoundGroupType>();
    private float bgm_volume = 1f;
    private float sfx_volume = 1f;

    public void PlayBGM(int index, bool loop)
    {
        PlayBGM(Resources.Load<AudioClip>("Sound/BGM/" + index), loop);
    }

    public void PlayBGM(BackGrourdType type, string path, bool loop)
    {
        PlayBGM(Resources.Load<AudioClip>(path), loop);
    }

    private void PlayBGM(AudioClip clip, bool loop)
    {
        if (bgm == null) bgm = gameObject.AddComponent<AudioSource>();
        bgm.clip = clip;
        bgm.loop = loop;
        bgm.volume = bgm_volume;
        bgm.Play();
    }

    public void StopBGM()
    {
        if (bgm != null) bgm.Stop();
    }

    public AudioSource PlaySound(SoundGroupType group, int index, bool loop = false)
    {
        return PlaySound(group, "Sound/" + group + "/" + index, loop);
    }

    /// <summary>
    /// A looping sound gets its own source (returned, so it can be stopped by its clip's name);
    /// other sounds play as one-shots on their group's source.
    /// </summary>
    public AudioSource PlaySound(SoundGroupType group, string path, bool loop = false)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        AudioSource source;
        if (!loop)
        {
            if (!shots.TryGetValue(group, out source))
                shots[group] = source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = sfx_volume;
            source.PlayOneShot(clip);
            return source;
        }
        source = loops.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            loops.Add(source);
        }
        loop_groups[source] = group;
        source.clip = clip;
        source.loop = true;
        source.volume = sfx_volume;
        source.Play();
        return source;
    }

    public void StopSound(SoundGroupType group)
    {
        StopSound(group, null);
    }

    /// <summary>
    /// Stops the group's sounds; with a name, only the looping ones playing the clip of that name.
    /// </summary>
    public void StopSound(SoundGroupType group, string name)
    {
        AudioSource shot;
        if (name == null && shots.TryGetValue(group, out shot)) shot.Stop();
        foreach (AudioSource s in loops)
        {
            if (loop_groups[s] == group && (name == null || (s.clip != null && s.clip.name == name)))
                s.Stop();
        }
    }

    public void StopAllSound()
    {
        foreach (AudioSource s in shots.Values) s.Stop();
        foreach (AudioSource s in loops) s.Stop();
    }

    public void SetVolume(int bgm_value, int sfx_value)
    {
        bgm_volume = bgm_value / 100f;
        sfx_volume = sfx_value / 100f;
        if (bgm != null) bgm.volume = bgm_volume;
        foreach (AudioSource s in shots.Values) s.volume = sfx_volume;
        foreach (AudioSource s in loops) s.volume = sfx_volume;
    }
}
