/*
 * Routes play, stop and length requests for background music, sound effects and voice lines to
 * AudioManager, turning a bare file name into a Resources path under Sound/BgMusic, Sound/Effect
 * or Sound/Voice. A lazily created shared instance holds three on/off switches and the last
 * background track name. The methods that play through AudioManager check their matching switch
 * before forwarding, while most stop and length calls do not. Turning background music back on
 * replays the remembered track, so PlayBgMusic must have run once for that to play anything.
 * PlaySoundEffect instead loads the clip itself and plays it through one shared AudioSource under
 * PluginManager.
 */
using UnityEngine;

public class AudioPlayer
{
    private static AudioPlayer m_instance = null;

    private bool m_onBgMusic = true;
    private bool m_onSound = true;
    private bool m_onVoice = true;
    /// <summary>
    /// Last name passed to PlayBgMusic, kept even while music is off so that re-enabling can resume
    /// it.
    /// </summary>
    string bgMusicName = "";

    /// <summary>
    /// Created on first access; AudioPlayer is a plain class, so nothing ties this instance to a
    /// scene.
    /// </summary>
    public static AudioPlayer Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AudioPlayer();
            }

            return m_instance;
        }
    }


    public bool OnBgMusic
    {
        set
        {
            // The flag is stored first because PlayBgMusic reads OnBgMusic. Turning it off stops
            // the music through AudioManager, and turning it on replays bgMusicName; setting true
            // when it is already true sends the play request again.
            m_onBgMusic = value;
            if (!m_onBgMusic)
            {
                AudioManager.Instance.StopBgMusic();
            }
            else
            {
                PlayBgMusic(bgMusicName);
            }
        }

        get
        {
            return m_onBgMusic;
        }
    }

    public bool OnSound
    {
        set
        {
            m_onSound = value;
        }
        get
        {
            return m_onSound;
        }
    }

    public bool OnVoice
    {
        set
        {
            m_onVoice = value;
        }

        get
        {
            return m_onVoice;
        }
    }

    protected string GetBgMusicPath(string fileName)
    {
        return "Sound/BgMusic/" + fileName;
    }

    protected string GetVoicePath(string fileName, string lan)
    {
        string folder = LanguageManager.instance.GetVoiceFolder();
        // A non-empty lan replaces the folder from LanguageManager, e.g. lan "English" with file
        // "hi" gives Sound/Voice/English/hi. lan must not be null, since its Length is read.
        if (lan.Length != 0)
        {
            folder = lan + "/";
        }
        return "Sound/Voice/" + folder + fileName;
    }

    protected string GetSoundEffectPath(string fileName)
    {
        return "Sound/Effect/" + fileName;
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="fileName">文件名</param>
    public void PlayBgMusic(string fileName)
    {
        // The name is saved before the switch check, so a later OnBgMusic = true plays it even if
        // music is off now.
        bgMusicName = fileName;
        if (OnBgMusic)
        {
            string path = GetBgMusicPath(fileName);
            AudioManager.Instance.PlayBgMusic(path, true);
        }
    }
    /// <summary>
    /// Despite its name, this reads from Sound/Effect and is gated by OnSound, not OnBgMusic.
    /// </summary>
    public void PlayMusic(string fileName, float volume = 1, bool isLoop = true, bool dontDestroy = false)
    {
        if (OnSound)
        {
            string path = GetSoundEffectPath(fileName);
            AudioManager.Instance.PlayMusic(path, volume, isLoop, dontDestroy);
        }
    }
    public void StopMusicByPath(string fileName)
    {
        string path = GetSoundEffectPath(fileName);
        AudioManager.Instance.StopMusicByPath(path);
    }
    /// <summary>
    /// 播放环境音效，按钮按下音效，选择音效等>1秒的音效
    /// </summary>
    public void PlaySound(string fileName, float volume = 1.0f, float delay = 0)
    {
        if (OnSound)
        {
            string path = GetSoundEffectPath(fileName);
            AudioManager.Instance.PlaySoundEffect(path, volume, delay, true);
        }
    }

    public float GetSoundLength(string fileName)
    {
        string path = GetSoundEffectPath(fileName);
       return AudioManager.Instance.GetSoundLength(path);
    }

    public void StopSound(string fileName)
    {
        string path = GetSoundEffectPath(fileName);
        AudioManager.Instance.StopSoundEffect(path);
    }

    /// <summary>
    /// 获取语音时长
    /// </summary>
    public float GetVoiceLength(string fileName, string lan = "")
    {
        string path = GetVoicePath(fileName, lan);
        Debug.Log("path: " + path);
        return AudioManager.Instance.GetSoundLength(path);
    }

    public void PlayVoice(string fileName, string lan = "", float volume = 1f, float delay = 0)
    {
        if (OnVoice)
        {
            string path = GetVoicePath(fileName, lan);
            Debug.Log("path: " + path);
            AudioManager.Instance.PlaySoundEffect(path, volume, delay, false);
        }
    }

    public void PlayEnglishVoice(string filename)
    {
        // The English path is built directly rather than through GetVoicePath, so LanguageManager
        // is not consulted; volume is fixed at 1 with no delay.
        string path = "Sound/Voice/English/" + filename;
        if (OnVoice)
        {
            AudioManager.Instance.PlaySoundEffect(path, 1f, 0f, false);
        }
    }

    public void StopVoice(string fileName, string lan = "")
    {
        // Unlike StopSound, this does nothing while voice is off, so a voice started before
        // OnVoice was cleared is not stopped here.
        if (OnVoice)
        {
            string path = GetVoicePath(fileName, lan);
            Debug.Log("path: " + path);
            AudioManager.Instance.StopSoundEffect(path);
        }
    }

    //选择音效
    public void PlayUIButtonSound()
    {
        PlaySound("button");
    }

    //错误点击音效
    public void PlayWrongButtonSound()
    {
        PlaySound("wrong");
    }

    public void PlaySoundEffect(string soundname, float volume = 1.0f, float delay = 0)
    {
        string path;
        // When the listener is nearly silent (below 0.01), the clip is not loaded at all.
        if (AudioListener.volume < 0.01f) return;
        path = GetSoundEffectPath(soundname);
        AudioClip PluginSoundClip = (AudioClip)Resources.Load(path, typeof(AudioClip));
        if (PluginSoundClip)
        {
            PluginSoundClip.name = path;
            PlaySoundEffect(PluginSoundClip, volume, delay);
        }
        else
        {
            Debug.LogWarning("Sound not found: " + path);
        }
    }
    public void PlaySoundEffect(AudioClip clip, float volume = 1.0f, float delay = 0)
    {
        if (clip == null || AudioListener.volume < 0.01f) return;
        // One shared child named SpecilSoundPlayer under PluginManager is found, or created on
        // first use at the main camera's position. The initializer's name replaces the clip name
        // given to the constructor.
        Transform soundPlayerT = PluginManager.Instance.transform.Find("SpecilSoundPlayer");
        AudioSource soundPlayer;
        if (soundPlayerT == null)
        {
            GameObject go = new GameObject(clip.name) { name = "SpecilSoundPlayer", transform = { parent = PluginManager.Instance.transform, position = Camera.main.transform.position } };
            soundPlayer = go.AddComponent<AudioSource>();
            soundPlayerT = go.transform;
        }
        else
        {
            soundPlayer = soundPlayerT.GetComponent<AudioSource>();
        }
        // If the shared source is still playing, the new clip is dropped rather than queued or cut
        // in, so only one of these effects sounds at a time.
        if (soundPlayer.isPlaying) return;
        soundPlayer.loop = false;
        soundPlayer.volume = volume;
        soundPlayer.clip = clip;
        soundPlayer.Play();
    }
}
