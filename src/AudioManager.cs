/*
 * Plays sounds loaded from Resources through one lazily created manager that is kept across scene
 * loads: one background-music source, music sources keyed by path, a reusable pool of effect
 * sources and a single voice source. Each play method loads the clip first and returns without
 * touching current playback when the clip is missing. Sources kept across scenes are made children
 * of the manager, while the others sit in the current scene and go with it. Delayed effects and
 * voices are started through ScheduleManager, and StopSoundEffect finds sources by their object
 * names.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音播放：一个背景音乐源，按路径记录的循环音乐，以及音效/语音源。
/// 声音都从 Resources 加载，找不到时只打印警告。
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Compared with null by Unity's rules, so a destroyed manager also reads as null and Instance
    /// builds a new one.
    /// </summary>
    private static AudioManager _instance = null;

    private AudioSource bgSource;
    private readonly Dictionary<string, AudioSource> musicSources = new Dictionary<string, AudioSource>();
    /// <summary>
    /// Pool of effect sources: an idle one is reused, and entries are dropped only once they read
    /// as destroyed.
    /// </summary>
    private readonly List<AudioSource> effectSources = new List<AudioSource>();
    /// <summary>
    /// The one voice source, reused for every voice so a new voice cuts off the previous one.
    /// </summary>
    private AudioSource voiceSource;

    public static AudioManager Instance
    {
        get
        {
            // 第一次使用或被销毁后重新创建
            if (_instance == null)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AudioManager>();
            }
            return _instance;
        }
    }

    private AudioClip LoadClip(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (clip == null)
        {
            Debug.LogWarning("Sound not found: " + path);
        }
        return clip;
    }

    /// <summary>
    /// With dontDestroy true the object becomes a child of the manager's DontDestroyOnLoad object
    /// and so survives scene loads; with false it stays a root object of the active scene.
    /// </summary>
    private AudioSource NewSource(string name, bool dontDestroy)
    {
        GameObject go = new GameObject(name);
        if (dontDestroy)
        {
            go.transform.SetParent(transform, false);
        }
        return go.AddComponent<AudioSource>();
    }

    /// <summary>
    /// 播放背景音乐；同一首正在播放时不重新开始
    /// </summary>
    public void PlayBgMusic(string path, bool loop)
    {
        AudioClip clip = LoadClip(path);
        if (clip == null) return;
        if (bgSource == null)
        {
            bgSource = NewSource("BgMusic", true);
        }
        bgSource.loop = loop;
        // The loop flag is updated even when this returns early; volume is reset to 1 only when
        // the clip is restarted.
        if (bgSource.clip == clip && bgSource.isPlaying) return;
        bgSource.clip = clip;
        bgSource.volume = 1f;
        bgSource.Play();
    }

    public void StopBgMusic()
    {
        if (bgSource != null)
        {
            bgSource.Stop();
        }
    }

    /// <summary>
    /// 按路径播放（循环）音乐；dontDestroy 为 false 时声音物体放在当前场景里，切换场景时随场景销毁
    /// </summary>
    public void PlayMusic(string path, float volume, bool loop, bool dontDestroy)
    {
        AudioClip clip = LoadClip(path);
        if (clip == null) return;
        AudioSource source;
        // A stored source that reads as null was destroyed, for example with its scene when
        // dontDestroy was false, so a new one replaces the entry.
        if (!musicSources.TryGetValue(path, out source) || source == null)
        {
            source = NewSource(path, dontDestroy);
            musicSources[path] = source;
        }
        source.volume = volume;
        source.loop = loop;
        // 正在播放的同一段不重复开始
        if (source.clip == clip && source.isPlaying) return;
        source.clip = clip;
        source.Play();
    }

    public void StopMusicByPath(string path)
    {
        AudioSource source;
        // An unknown path does nothing; a known one loses its entry even if its source was already
        // destroyed.
        if (musicSources.TryGetValue(path, out source))
        {
            musicSources.Remove(path);
            if (source != null)
            {
                source.Stop();
                Destroy(source.gameObject);
            }
        }
    }

    /// <summary>
    /// 播放音效（isEffect 为 true，可以同时播放多个）或语音（false，新的语音打断正在说的语音）
    /// </summary>
    public void PlaySoundEffect(string path, float volume, float delay, bool isEffect)
    {
        AudioClip clip = LoadClip(path);
        if (clip == null) return;
        AudioSource source;
        if (isEffect)
        {
            source = null;
            effectSources.RemoveAll(s => s == null);
            foreach (AudioSource s in effectSources)
            {
                if (!s.isPlaying)
                {
                    source = s;
                    break;
                }
            }
            // Only when every pooled source is busy does the pool grow, so three overlapping
            // effects leave three sources for later reuse.
            if (source == null)
            {
                source = NewSource(path, true);
                effectSources.Add(source);
            }
        }
        else
        {
            if (voiceSource == null)
            {
                voiceSource = NewSource(path, true);
            }
            source = voiceSource;
            // Stopped before the new clip is set, so the previous voice ends at once even when the
            // new one is delayed.
            source.Stop();
        }
        // 物体名记录路径，StopSoundEffect 按名字停止
        source.gameObject.name = path;
        source.clip = clip;
        source.volume = volume;
        source.loop = false;
        if (delay > 0f)
        {
            ScheduleManager.Schedule(() =>
            {
                // The check cancels a delayed start that has been overtaken: if "a" waits 2 s and
                // "b" is played on the same source or StopSoundEffect("a") clears the name
                // meanwhile, the name no longer matches and "a" never plays.
                if (source != null && source.clip == clip && source.gameObject.name == path)
                {
                    source.Play();
                }
            }, delay);
        }
        else
        {
            source.Play();
        }
    }

    public void StopSoundEffect(string path)
    {
        foreach (AudioSource s in effectSources)
        {
            if (s != null && s.gameObject.name == path)
            {
                s.Stop();
                // Clearing the name also stops a delayed start of this path from playing later.
                s.gameObject.name = "";
            }
        }
        if (voiceSource != null && voiceSource.gameObject.name == path)
        {
            voiceSource.Stop();
            voiceSource.gameObject.name = "";
        }
    }

    /// <summary>
    /// 声音时长（秒），找不到时为 0
    /// </summary>
    public float GetSoundLength(string path)
    {
        // Loads the clip just to read its length, so a missing clip also logs the warning.
        AudioClip clip = LoadClip(path);
        return clip == null ? 0f : clip.length;
    }
}
