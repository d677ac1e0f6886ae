// Stands in for Unity's built-in components (UnityEngine: Camera, Canvas, Renderer, MeshRenderer, SpriteRenderer, Animator, AudioSource, Microphone).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => Engine.s_Objects.ToArray()
            .Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float halfH = orthographic ? orthographicSize : p.z * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * halfH * aspect, (p.y / Screen.height * 2 - 1) * halfH, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Canvas : EventSystems.UIBehaviour { }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        public Material material
        {
            get => m_Materials.FirstOrDefault();
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] materials { get => m_Materials.ToArray(); set => m_Materials = value.ToArray(); }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    // Each state's clip lasts ClipLength seconds: normalizedTime grows by 1 per clip length times speed.
    public class Animator : Behaviour
    {
        internal const float ClipLength = 0.5f;
        string m_State = "";
        float m_Time;
        public float speed = 1f;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // The layer argument is ignored and each animator holds one state, whereas Unity plays
            // the state on the given layer.
            m_State = stateName;
            m_Time = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime;
        }

        public void Rebind()
        {
            m_State = "";
            m_Time = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = m_Time };

        internal void Tick(float dt) => m_Time += dt * speed / ClipLength;
    }

    // What plays is recorded by clip name for the start's screen print.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool m_Playing;

        public void Play()
        {
            m_Playing = true;
            Record(clip);
        }

        public void PlayOneShot(AudioClip c, float volumeScale = 1f)
        {
            if (volumeScale > 0) Record(c);
        }

        public void Stop() => m_Playing = false;

        void Record(AudioClip c)
        {
            if (c != null && isActiveAndEnabled) Engine.Sounds.Add(c.name);
        }

        // What the source plays now: the microphone's level when its clip plays, else silence.
        public void GetOutputData(float[] samples, int channel)
        {
            if (m_Playing && clip != null && clip.m_Microphone) clip.GetData(samples, 0);
            else System.Array.Clear(samples, 0, samples.Length);
        }
    }

    // The start feeds the level (Engine.MicLevel); recording position advances with game time.
    public static class Microphone
    {
        static AudioClip s_Clip;
        static float s_Started;

        /// <summary>
        /// A fixed single device name, unlike Unity, which lists the machine's recording devices.
        /// </summary>
        public static string[] devices => new[] { "Microphone" };

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            s_Clip = new AudioClip { name = "Microphone", m_Microphone = true, m_Samples = lengthSec * frequency, m_Frequency = frequency };
            s_Started = Time.time;
            return s_Clip;
        }

        public static bool IsRecording(string deviceName) => s_Clip != null;

        public static int GetPosition(string deviceName)
        {
            if (s_Clip == null) return 0;
            int pos = (1024 + (int)((Time.time - s_Started) * s_Clip.frequency)) % s_Clip.samples;
            return pos == 0 ? 1 : pos;
        }

        public static void End(string deviceName) => s_Clip = null;
    }
}
