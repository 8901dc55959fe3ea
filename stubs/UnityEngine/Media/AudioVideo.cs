// Stand-in for Unity's engine (audio source and clip, video player): written from the project's callers, not Unity's code.
// Sound and video are not decoded or played: these keep the playing state, and the video player
// advances its clock and hands out blank frames.
// Both derive from MonoBehaviour (Unity's derive from Behaviour) because the engine loop of this
// stand-in sends OnEnable, OnDisable and Update to MonoBehaviours only.
using UnityEngine.Video;

namespace UnityEngine
{
    /// <summary>A sound, never decoded (AudioClip.Create makes a silent one).</summary>
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    /// <summary>
    /// Keeps play, pause, loop and volume. It plays only with a clip; with playOnAwake it
    /// starts when enabled and stops when disabled, as in Unity.
    /// </summary>
    public sealed class AudioSource : MonoBehaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] bool m_Loop;
        [SerializeField] float m_Volume = 1f;
        bool playing;
        bool paused;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        /// <summary>False while paused or stopped.</summary>
        public bool isPlaying { get { return playing && !paused; } }

        public void Play()
        {
            if (m_Clip == null) return;
            playing = true;
            paused = false;
        }

        public void Pause()
        {
            if (playing) paused = true;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        void OnEnable()
        {
            if (m_PlayOnAwake) Play();
        }

        void OnDisable() { Stop(); }
    }
}

namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { None, Direct }

    /// <summary>
    /// Plays a URL without decoding it: the size is unknown (0 x 0) and so is the length (frameCount
    /// 0); the clock runs at a fixed 30 frames a second (the stand-in's number) with Time.deltaTime
    /// while playing. Each new frame is a blank (opaque black) picture written into targetTexture,
    /// and raises frameReady when sendFrameReadyEvents is on. A local file that is missing or empty
    /// cannot be opened: on the first update after Play the player stops and raises errorReceived.
    /// </summary>
    public sealed class VideoPlayer : MonoBehaviour
    {
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIndex);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        const float StandInFrameRate = 30f;

        [SerializeField] string m_Url = "";
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] bool m_WaitForFirstFrame = true;
        [SerializeField] bool m_SendFrameReadyEvents;
        [SerializeField] VideoAudioOutputMode m_AudioOutputMode = VideoAudioOutputMode.Direct;
        [SerializeField] RenderTexture m_TargetTexture;
        bool playing;
        bool paused;
        double clock;
        long lastShownFrame = -1;
        RenderTexture frameTexture;

        public event FrameReadyEventHandler frameReady;
        public event ErrorEventHandler errorReceived;

        public string url { get { return m_Url; } set { m_Url = value ?? ""; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool waitForFirstFrame { get { return m_WaitForFirstFrame; } set { m_WaitForFirstFrame = value; } }
        public bool sendFrameReadyEvents { get { return m_SendFrameReadyEvents; } set { m_SendFrameReadyEvents = value; } }
        public VideoAudioOutputMode audioOutputMode { get { return m_AudioOutputMode; } set { m_AudioOutputMode = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        public bool isPlaying { get { return playing && !paused; } }
        public uint width { get { return 0; } }
        public uint height { get { return 0; } }
        public ulong frameCount { get { return 0; } }
        public float frameRate { get { return StandInFrameRate; } }

        /// <summary>Seconds played.</summary>
        public double time { get { return clock; } }

        /// <summary>The current frame, -1 before playing; setting it seeks.</summary>
        public long frame
        {
            get { return playing ? (long)(clock * StandInFrameRate) : -1; }
            set { clock = value / (double)StandInFrameRate; }
        }

        /// <summary>The picture of the current frame: the target texture, or the player's own blank one of the video's size.</summary>
        public Texture texture { get { return m_TargetTexture != null ? m_TargetTexture : frameTexture; } }

        /// <summary>Starts or resumes; without a url there is nothing to play.</summary>
        public void Play()
        {
            if (m_Url == "") return;
            if (!playing) lastShownFrame = -1;
            playing = true;
            paused = false;
            if (frameTexture == null) frameTexture = RenderTexture.GetTemporary((int)width, (int)height);
        }

        public void Pause()
        {
            if (playing) paused = true;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            clock = 0;
            lastShownFrame = -1;
        }

        void OnEnable()
        {
            if (m_PlayOnAwake) Play();
        }

        void OnDisable() { Stop(); }

        void Update()
        {
            if (!isPlaying) return;
            if (lastShownFrame < 0 && !m_Url.Contains("://") && (!System.IO.File.Exists(m_Url) || new System.IO.FileInfo(m_Url).Length == 0))
            {
                Stop();
                if (errorReceived != null) errorReceived(this, "Cannot read file " + m_Url);
                return;
            }
            if (lastShownFrame >= 0) clock += Time.deltaTime;
            long current = frame;
            if (current == lastShownFrame) return;
            lastShownFrame = current;
            if (m_TargetTexture != null) m_TargetTexture.Fill(new Color32(0, 0, 0, 255));
            if (m_SendFrameReadyEvents && frameReady != null) frameReady(this, current);
        }
    }
}
