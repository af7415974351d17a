// Stand-in for the Unity engine: time, input, camera, assets, renderers, animation, sound and the
// attributes the scripts carry. Nothing is drawn or heard: each keeps the state the scripts set.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        public static float value { get { return (float)source.NextDouble(); } }
    }

    public enum KeyCode { Space, Return, Escape, B, E, Q, W, S }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.down.Contains(key); }
        public static Vector3 mousePosition { get { return Host.mouse; } }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Component c in Host.components)
                    if (c is Camera cam && cam.isActiveAndEnabled && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        /// <summary>A plain orthographic camera: one screen unit is one world unit from its centre.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + position; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>Reads a text file shipped under the Resources folder beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            return null;
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    /// <summary>Nothing is drawn, so a shader value set on it goes nowhere.</summary>
    public class Material : Object
    {
        public void SetFloat(string name, float value) { }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        Material _material;
        public Material material { get { return _material ?? (_material = new Material()); } }

        internal override Component Copy()
        {
            SpriteRenderer copy = (SpriteRenderer)base.Copy();
            copy._material = null;
            return copy;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>The clip last played, so a view can show what sounded.</summary>
        public AudioClip played { get; private set; }
        public void Play() { played = clip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
