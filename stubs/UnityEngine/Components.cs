// Stand-in for the game engine's component classes (UnityEngine: Component, Behaviour, MonoBehaviour,
// renderers, audio, text assets); plain working replacement, not the vendor's code.
using System;
using System.Collections;
using System.Globalization;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go == null ? null : go.transform; }
        }

        public override string name
        {
            get { return go == null ? base.name : go.name; }
            set
            {
                if (go == null)
                    base.name = value;
                else
                    go.name = value;
            }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return go.tag == tag;
        }

        public Collider2D collider2D
        {
            get { return go.GetComponent<Collider2D>(); }
        }

        public Camera camera
        {
            get { return go.GetComponent<Camera>(); }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        // Lifecycle bookkeeping (not copied by Instantiate).
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool enabledState;
        [NonSerialized] internal bool started;

        public Behaviour()
        {
            EngineCore.behaviours.Add(this);
        }

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (go != null && !go.IsAsset)
                    EngineCore.UpdateState(this);
            }
        }

        // Engine-side reactions to becoming enabled-and-active or not (Animator uses them).
        internal virtual void EngineEnable()
        {
        }

        internal virtual void EngineDisable()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            EngineCore.AddInvoke(this, methodName, time);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineCore.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineCore.StopCoroutines(this);
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public bool enabled { get; set; } = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        public void Play()
        {
            if (clip == null || !CanPlay())
                return;
            Record(clip, volume);
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip, float volume = 1f)
        {
            if (clip == null || !CanPlay())
                return;
            Record(clip, volume * this.volume);
        }

        private bool CanPlay()
        {
            return enabled && go != null && go.IsLive;
        }

        private static void Record(AudioClip clip, float volume)
        {
            string entry = clip.name + "@" + volume.ToString("0.###", CultureInfo.InvariantCulture);
            EngineHost.Sounds.Add(entry);
            EngineCore.Emit("[sound] " + entry);
        }
    }
}
