// Stand-in for Unity's AudioClip and AudioSource: a silent device; clips know their length (WAV/OGG/MP3 headers), play time advances with frames.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20
    }

    public sealed class AudioClip : Object
    {
        float[] m_data;
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? samples / (float)frequency : 0f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, m_data = new float[lengthSamples * channels] };

        public static AudioClip FromBytes(string name, byte[] d, AudioType type)
        {
            var clip = new AudioClip { name = name };
            try
            {
                if (d.Length > 12 && Ascii(d, 0, 4) == "RIFF" && Ascii(d, 8, 4) == "WAVE") ReadWav(clip, d);
                else if (d.Length > 4 && Ascii(d, 0, 4) == "OggS") ReadOgg(clip, d);
                else ReadMp3(clip, d);
            }
            catch (Exception e)
            {
                Debug.LogWarning("AudioClip " + name + ": could not read header: " + e.Message);
            }
            return clip;
        }

        static string Ascii(byte[] d, int o, int n) => Encoding.ASCII.GetString(d, o, n);

        static void ReadWav(AudioClip c, byte[] d)
        {
            int bits = 16;
            for (int p = 12; p + 8 <= d.Length;)
            {
                string id = Ascii(d, p, 4);
                int size = BitConverter.ToInt32(d, p + 4);
                if (id == "fmt ")
                {
                    c.channels = BitConverter.ToInt16(d, p + 10);
                    c.frequency = BitConverter.ToInt32(d, p + 12);
                    bits = BitConverter.ToInt16(d, p + 22);
                }
                else if (id == "data")
                {
                    size = Math.Min(size, d.Length - p - 8);
                    c.samples = size / Math.Max(1, c.channels * bits / 8);
                    return;
                }
                p += 8 + size + (size & 1);
            }
        }

        static void ReadOgg(AudioClip c, byte[] d)
        {
            int v = IndexOf(d, "\u0001vorbis", 0);
            if (v >= 0)
            {
                c.channels = d[v + 11];
                c.frequency = BitConverter.ToInt32(d, v + 12);
            }
            for (int p = d.Length - 14; p >= 0; p--)
            {
                if (d[p] == 'O' && d[p + 1] == 'g' && d[p + 2] == 'g' && d[p + 3] == 'S')
                {
                    c.samples = (int)BitConverter.ToInt64(d, p + 6);
                    return;
                }
            }
        }

        static int IndexOf(byte[] d, string s, int from)
        {
            byte[] n = Encoding.ASCII.GetBytes(s);
            for (int i = from; i <= d.Length - n.Length; i++)
            {
                int j = 0;
                while (j < n.Length && d[i + j] == n[j]) j++;
                if (j == n.Length) return i;
            }
            return -1;
        }

        static readonly int[,] s_rates =
        {
            { 0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448 },
            { 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384 },
            { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 },
            { 0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256 },
            { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 }
        };

        static void ReadMp3(AudioClip c, byte[] d)
        {
            int p = 0;
            if (d.Length > 10 && Ascii(d, 0, 3) == "ID3") p = 10 + ((d[6] & 0x7F) << 21 | (d[7] & 0x7F) << 14 | (d[8] & 0x7F) << 7 | (d[9] & 0x7F));
            long total = 0;
            while (p + 4 <= d.Length)
            {
                if (d[p] != 0xFF || (d[p + 1] & 0xE0) != 0xE0)
                {
                    p++;
                    continue;
                }
                int ver = (d[p + 1] >> 3) & 3, layer = (d[p + 1] >> 1) & 3, bri = d[p + 2] >> 4, sri = (d[p + 2] >> 2) & 3, pad = (d[p + 2] >> 1) & 1;
                if (ver == 1 || layer == 0 || bri == 0 || bri == 15 || sri == 3)
                {
                    p++;
                    continue;
                }
                bool v1 = ver == 3;
                int sr = new[] { 44100, 48000, 32000 }[sri] / (v1 ? 1 : ver == 2 ? 2 : 4);
                int table = v1 ? 3 - layer : layer == 3 ? 3 : 4;
                int br = s_rates[table, bri] * 1000;
                int spf = layer == 3 ? 384 : layer == 2 || v1 ? 1152 : 576;
                int len = layer == 3 ? (12 * br / sr + pad) * 4 : spf / 8 * br / sr + pad;
                if (len <= 4)
                {
                    p++;
                    continue;
                }
                c.frequency = sr;
                c.channels = (d[p + 3] >> 6) == 3 ? 1 : 2;
                total += spf;
                p += len;
            }
            c.samples = (int)total;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        static readonly HashSet<AudioSource> s_playing = new HashSet<AudioSource>();
        float m_time;
        bool m_paused;
        public AudioClip clip { get; set; }
        /// <summary>
        /// Volume is stored but has no effect here, since nothing is output. In Unity it sets the
        /// loudness.
        /// </summary>
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        public float time
        {
            get => clip == null ? 0f : m_time;
            set => m_time = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length);
        }

        /// <summary>
        /// No sound is produced in this stub. Play only marks the source as playing and adds it to
        /// s_playing, and its time moves only when TickAll runs. Unity sends the clip to the audio
        /// output.
        /// </summary>
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            if (!m_paused) m_time = 0f;
            m_paused = false;
            isPlaying = true;
            s_playing.Add(this);
        }

        public void Stop()
        {
            isPlaying = false;
            m_paused = false;
            m_time = 0f;
            s_playing.Remove(this);
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        void OnDisable() => Stop();

        internal static void TickAll(float dt)
        {
            foreach (AudioSource s in new List<AudioSource>(s_playing))
            {
                if (!IsAlive(s) || s.clip == null)
                {
                    s_playing.Remove(s);
                    continue;
                }
                // Time advances by dt times the absolute pitch, so a negative pitch still moves
                // time forward here. In Unity a negative pitch plays the clip backwards.
                s.m_time += dt * Math.Abs(s.pitch);
                float len = s.clip.length;
                if (s.m_time >= len)
                {
                    if (s.loop && len > 0) s.m_time %= len;
                    else s.Stop();
                }
            }
        }

        internal static void ResetAll() => s_playing.Clear();
    }

}
