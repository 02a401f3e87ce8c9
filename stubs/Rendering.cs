// Stand-in for the Unity engine's rendering, particles, lights, physics triggers and audio (not the
// engine's code; nothing is drawn or heard): the components keep the values the scripts set.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum CubemapFace { PositiveX, NegativeX, PositiveY, NegativeY, PositiveZ, NegativeZ }

    /// <summary>A placeholder cubemap: every face filled with one colour.</summary>
    public class Cubemap : Texture
    {
        readonly Color[] faces = new Color[6];

        public Cubemap(string name, int size, Color fill)
        {
            this.name = name;
            width = height = size;
            for (int i = 0; i < 6; i++) faces[i] = fill;
        }

        /// <summary>
        /// Every pixel of a face gives the fill colour because x and y are ignored; Unity's
        /// Cubemap.GetPixel reads the texel at that position.
        /// </summary>
        public Color GetPixel(CubemapFace face, int x, int y) { return faces[(int)face]; }
    }

    public class RenderTexture : Texture
    {
        public int frame;
        public RenderTexture(int width, int height) { this.width = width; this.height = height; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Only sets dest.frame to one past source.frame; Unity's Graphics.Blit copies the source
        /// image into the destination.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest) { dest.frame = source.frame + 1; }
    }

    public class Font : Object { }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material(string name) { this.name = name; }

        /// <summary>
        /// True only for properties set through this stub's setters; in Unity the answer comes from
        /// the material's shader.
        /// </summary>
        public bool HasProperty(string property) { return floats.ContainsKey(property) || colors.ContainsKey(property) || textures.ContainsKey(property); }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0f; }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.clear; }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public Texture GetTexture(string property) { return textures.TryGetValue(property, out Texture t) ? t : null; }
        public void SetTexture(string property, Texture value) { textures[property] = value; }
        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
        public void SetTextureScale(string property, Vector2 scale) { scales[property] = scale; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Vector2 mainTextureOffset { get { return offsets.TryGetValue("_MainTex", out Vector2 v) ? v : Vector2.zero; } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return scales.TryGetValue("_MainTex", out Vector2 v) ? v : new Vector2(1, 1); } set { SetTextureScale("_MainTex", value); } }

        public string Describe()
        {
            return name + " " + string.Join(" ", floats.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value.ToString("0.####", System.Globalization.CultureInfo.InvariantCulture))
                .Concat(colors.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value))
                .Concat(textures.OrderBy(p => p.Key).Select(p => p.Key + "=" + (p.Value == null ? "none" : p.Value.name))));
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material("Default") };
        /// <summary>
        /// Gives the array entry itself; Unity's Renderer.material instantiates a copy of the
        /// material for this renderer on first access.
        /// </summary>
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleRenderer : Renderer
    {
        public float uvAnimationCycles;
        public int uvAnimationXTile, uvAnimationYTile;
    }

    public struct Particle
    {
        public Vector3 position;
        public Color color;
    }

    public class ParticleEmitter : Component
    {
        Particle[] list = new Particle[0];
        public float minSize, maxSize;
        public Particle[] particles { get { return (Particle[])list.Clone(); } set { list = (Particle[])value.Clone(); } }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
        public bool isPlaying { get; private set; }
        public int cleared;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Only counts calls; Unity's ParticleSystem.Clear removes the particles.
        /// </summary>
        public void Clear() { cleared++; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
    }

    public class Projector : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float far = 1000f;

        public static Camera main
        {
            get
            {
                // Checks only the tag and the object's active state, not whether the Camera
                // component is enabled, which Unity's Camera.main requires.
                GameObject g = Host.Objects().FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy);
                return g == null ? null : g.GetComponent<Camera>();
            }
        }
    }

    public enum FogMode { Linear = 1, Exponential = 2 }

    public static class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode;
        public static Color fogColor;
        public static float fogDensity, fogStartDistance, fogEndDistance, ambientIntensity;
        public static AmbientMode ambientMode;
        public static Color ambientLight, ambientSkyColor, ambientEquatorColor;
        public static Material skybox;

        internal static void Reset()
        {
            fog = false;
            fogMode = FogMode.Exponential;
            fogColor = ambientLight = ambientSkyColor = ambientEquatorColor = Color.gray;
            fogDensity = 0.01f; fogStartDistance = 0f; fogEndDistance = 300f; ambientIntensity = 1f;
            ambientMode = AmbientMode.Skybox;
            skybox = null;
        }
    }

    /// <summary>The wind zone's values are properties, as the reflection in EGWindZone expects.</summary>
    public class WindZone : Component
    {
        public float radius { get; set; } = 20f;
        public float windMain { get; set; } = 1f;
        public float windTurbulence { get; set; } = 1f;
        public float windPulseMagnitude { get; set; } = 0.5f;
        public float windPulseFrequency { get; set; } = 0.01f;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal abstract Vector3 Extents { get; }

        static float MaxAbs(Vector3 v) { return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z))); }

        /// <summary>Spheres by distance; boxes as axis-aligned boxes in world space.</summary>
        internal static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
                return Vector3.Distance(a.WorldCenter, b.WorldCenter) <= sa.WorldRadius + sb.WorldRadius;
            if (b is SphereCollider) { Collider t = a; a = b; b = t; }
            Vector3 d = a.WorldCenter - b.WorldCenter, e = b.Extents;
            Vector3 closest = new Vector3(Mathf.Clamp(d.x, -e.x, e.x), Mathf.Clamp(d.y, -e.y, e.y), Mathf.Clamp(d.z, -e.z, e.z));
            if (a is SphereCollider s) return (d - closest).magnitude <= s.WorldRadius;
            Vector3 ea = a.Extents;
            return Math.Abs(d.x) <= ea.x + e.x && Math.Abs(d.y) <= ea.y + e.y && Math.Abs(d.z) <= ea.z + e.z;
        }

        internal static float Scale(Collider c) { return MaxAbs(c.transform.lossyScale); }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { return radius * Scale(this); } }
        internal override Vector3 Extents { get { return Vector3.one * WorldRadius; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2f; } }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays nothing: it keeps the clip, volume (0..1) and pitch, and is playing from Play until Stop or the clip's end.</summary>
    public class AudioSource : Behaviour
    {
        float vol = 1f;
        bool playing;
        float startedAt;
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
        /// <summary>
        /// The end time is clip.length whatever the pitch is; in Unity, pitch changes playback
        /// speed and so changes when the clip ends.
        /// </summary>
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time < startedAt + clip.length); } }
        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay) { playing = true; startedAt = Time.time + delay; }
        public void Stop() { playing = false; }
    }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer keeps the snapshots it was moved to, with their weights and transition time.</summary>
    public class AudioMixer : Object
    {
        public readonly List<AudioMixerSnapshot> Snapshots = new List<AudioMixerSnapshot>();
        public float[] Weights = new float[0];
        public AudioMixerSnapshot[] Current = new AudioMixerSnapshot[0];
        public float TransitionTime;

        public AudioMixer(string name, params string[] snapshots)
        {
            this.name = name;
            foreach (string s in snapshots) Snapshots.Add(new AudioMixerSnapshot { name = s, audioMixer = this });
        }

        public AudioMixerSnapshot FindSnapshot(string name) { return Snapshots.FirstOrDefault(s => s.name == name); }

        /// <summary>
        /// The weights take effect at once and timeToReach is only stored; Unity blends toward the
        /// snapshots over that time.
        /// </summary>
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            Current = snapshots;
            Weights = weights;
            TransitionTime = timeToReach;
        }

        public override string ToString()
        {
            return name + " [" + string.Join(", ", Current.Select((s, i) => s.name + " " + (i < Weights.Length ? Weights[i] : 0f).ToString(System.Globalization.CultureInfo.InvariantCulture))) + "]";
        }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        public void TransitionTo(float timeToReach) { audioMixer.TransitionToSnapshots(new[] { this }, new[] { 1f }, timeToReach); }
    }
}
