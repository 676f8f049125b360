// Stand-in for Unity's audio: AudioClip (length from a WAV header), AudioSource (plays silently: isPlaying while
// a clip runs, by the clock) and AudioListener (the global volume).
using System;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };

        /// <summary>Reads the RIFF/WAVE header: channels, sample rate, and the data size for the length.</summary>
        internal static AudioClip FromWav(byte[] d, string name)
        {
            if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF" || Encoding.ASCII.GetString(d, 8, 4) != "WAVE") return null;
            int ch = 0, rate = 0, bits = 16, dataSize = -1;
            for (int p = 12; p + 8 <= d.Length && dataSize < 0;)
            {
                string id = Encoding.ASCII.GetString(d, p, 4);
                int size = BitConverter.ToInt32(d, p + 4);
                if (id == "fmt " && p + 24 <= d.Length)
                {
                    ch = BitConverter.ToUInt16(d, p + 10);
                    rate = BitConverter.ToInt32(d, p + 12);
                    bits = BitConverter.ToUInt16(d, p + 22);
                }
                else if (id == "data") dataSize = Math.Min(size, d.Length - p - 8);
                p += 8 + size + (size & 1);
            }
            if (ch <= 0 || rate <= 0 || dataSize < 0) return null;
            return Create(name, dataSize / (ch * Math.Max(1, bits / 8)), ch, rate, false);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        float startedAt = -1;

        static float Now => Time.unscaledTime;

        /// <summary>True from Play until the clip's length has passed (for ever when looping), while enabled.</summary>
        public bool isPlaying => startedAt >= 0 && clip != null && isActiveAndEnabled && (loop || Now - startedAt < clip.length);

        public void Play() { startedAt = Now; }
        public void Stop() { startedAt = -1; }

        internal override void Wake()
        {
            bool was = live;
            base.Wake();
            if (!was && live && playOnAwake && clip != null) Play();
        }
        internal override void Sleep()
        {
            base.Sleep();
            Stop();
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }
}
