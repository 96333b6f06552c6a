// Stand-in for the Unity engine: sound, animation, sprites, renderers, particles, materials,
// meshes, render textures and the camera, written from the game's calls to them. Nothing is drawn
// or heard; what the scripts set is kept for a reader.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags
    {
        None,
        DontSave
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds.</summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        /// <summary>Every PlayOneShot, in order (the stand-in's own, for a reader).</summary>
        [NonSerialized]
        public List<(AudioClip clip, float volume)> OneShots = new List<(AudioClip clip, float volume)>();

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            OneShots.Add((clip, volumeScale));
        }

        /// <summary>Makes an object "One shot audio" at the position holding the clip and volume;
        /// it is destroyed after the clip's length of game time.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            var gameObject = new GameObject("One shot audio");
            gameObject.transform.position = position;
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            Destroy(gameObject, clip.length);
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Every trigger set, in order (the stand-in's own, for a reader).</summary>
        [NonSerialized]
        public List<string> Triggers = new List<string>();

        /// <summary>The bools set (the stand-in's own, for a reader).</summary>
        public Dictionary<string, bool> Bools = new Dictionary<string, bool>();

        /// <summary>Messages a scene attaches to triggers, as a clip's events are (the stand-in's
        /// own).</summary>
        public List<AnimatorEvent> Events = new List<AnimatorEvent>();

        /// <summary>Each event of the trigger is sent to the object's scripts its time later.</summary>
        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            foreach (AnimatorEvent animatorEvent in Events) {
                if (animatorEvent.trigger != name) continue;
                foreach (Component component in owner.components) {
                    if (component is MonoBehaviour script) script.Invoke(animatorEvent.message, animatorEvent.time);
                }
            }
        }

        public void SetBool(string name, bool value)
        {
            Bools[name] = value;
        }
    }

    /// <summary>A message sent time seconds after the trigger is set (the stand-in's own).</summary>
    [Serializable]
    public class AnimatorEvent
    {
        public string trigger;
        public string message;
        public float time;
    }

    /// <summary>A blank placeholder with a size in world units (the stand-in's own).</summary>
    public class Sprite : Object
    {
        public Vector2 Size = Vector2.one;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material material;

        public virtual Bounds bounds {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        /// <summary>The sprite's size, scaled by the object's world scale, centred on the object.</summary>
        public override Bounds bounds {
            get {
                Vector2 size = sprite != null ? sprite.Size : Vector2.zero;
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        // The stand-in's own, for a reader.
        public Color StartColor;
        public Color EndColor;
        public float StartWidth;
        public float EndWidth;
        public Vector3[] Positions = new Vector3[0];

        public void SetColors(Color start, Color end)
        {
            StartColor = start;
            EndColor = end;
        }

        public void SetWidth(float start, float end)
        {
            StartWidth = start;
            EndWidth = end;
        }

        public void SetVertexCount(int count)
        {
            Array.Resize(ref Positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            Positions[index] = position;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>Plays from the start, as the engine's play on awake does by default.</summary>
        public bool isPlaying { get; private set; } = true;

        /// <summary>The Renderer on its object, added when it has none.</summary>
        public new Renderer renderer {
            get { return GetComponent<Renderer>() ?? gameObject.AddComponent<Renderer>(); }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    /// <summary>Keeps the values set on it.</summary>
    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float value) ? value : 0f;
        }

        public void SetVector(string name, Vector4 value)
        {
            vectors[name] = value;
        }

        public Vector4 GetVector(string name)
        {
            return vectors.TryGetValue(name, out Vector4 value) ? value : new Vector4();
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector2[] uv;
        public Vector2[] uv2;
    }

    public class RenderTexture : Object
    {
        public int width;
        public int height;
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public static class Graphics
    {
        // The last blit (the stand-in's own, for a reader).
        public static RenderTexture LastBlitSource;
        public static RenderTexture LastBlitDestination;
        public static Material LastBlitMaterial;

        /// <summary>Nothing is drawn; the blit is recorded.</summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
            LastBlitSource = source;
            LastBlitDestination = dest;
            LastBlitMaterial = mat;
        }
    }

    /// <summary>EngineHost.Render(camera) sends OnRenderImage to its object's scripts.</summary>
    public class Camera : Behaviour
    {
    }
}
