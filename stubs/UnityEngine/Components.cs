// Stand-in for the game engine's built-in components and assets (UnityEngine): Camera, 2D colliders,
// Renderer, Material, Shader, textures, sprites, TextMesh, audio, Animation, WaitForSeconds and the
// inspector attributes. There is no renderer and no sound: what would be seen or heard is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;

        float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        // Orthographic: the screen spans 2 * orthographicSize in height around the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Rotation is ignored and the input z becomes the world z; Unity reads that z as a
            // distance in front of the camera.
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * halfWidth, c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / halfWidth + 1f) / 2f * Screen.width, ((p.y - c.y) / orthographicSize + 1f) / 2f * Screen.height, p.z);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract Bounds bounds { get; }
        public virtual bool OverlapPoint(Vector2 point) { return bounds.Contains(point); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        /// <summary>
        /// Only localScale counts here, with no offset or rotation; Unity's bounds follow the
        /// collider's offset and world transform.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position, new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, 0f)); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// Unscaled here; Unity scales the radius by the transform's larger x or y scale.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position, new Vector3(radius * 2f, radius * 2f, 0f)); } }
        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 c = transform.position;
            return (point.x - c.x) * (point.x - c.x) + (point.y - c.y) * (point.y - c.y) <= radius * radius;
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material((Shader)null);
        public int sortingOrder;

        // Each renderer has its own material, as the engine's renderer.material gives.
        internal override Component copy()
        {
            Renderer r = (Renderer)base.copy();
            r.material = new Material(material);
            return r;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            _floats = new Dictionary<string, float>(source._floats);
        }

        public void SetFloat(string name, float value) { _floats[name] = value; }
        public float GetFloat(string name) { return _floats.TryGetValue(name, out float v) ? v : 0f; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity gives null for an unknown name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture2D : Object
    {
        Color[] _pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public Color[] GetPixels() { return (Color[])_pixels.Clone(); }
        public void SetPixels(Color[] colors) { _pixels = (Color[])colors.Clone(); }

        // The old engine's Resize: new size, pixels undefined until SetPixels.
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
            return true;
        }

        /// <summary>
        /// Empty here; Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is dropped here; a Unity sprite keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class RenderTexture : Object { }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat, int pass)
        {
            Console.WriteLine("Blit " + source + " -> " + dest + " with " + (mat.shader != null ? mat.shader.name : "no shader") + ", pass " + pass);
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("Sound: " + clip.name + " at volume " + volumeScale);
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always true here; Unity returns false when no clip of that name can be played.
        /// </summary>
        public bool Play(string animation)
        {
            Console.WriteLine("Animation: " + animation);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
