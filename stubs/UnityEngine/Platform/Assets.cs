// Stand-in for Unity's asset types (TextAsset, Sprite, Texture2D, Material, Shader, AudioClip, AnimationClip, Font, RuntimeAnimatorController, AssetBundle): blank placeholders holding only what the game reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        internal TextAsset(string name, string text) { this.name = name; content = text; }
        public string text => content;
    }

    public sealed class Sprite : Object
    {
        internal Sprite(string name) { this.name = name; }
    }

    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D(string name) { this.name = name; }
    }

    public sealed class Font : Object
    {
        internal Font(string name) { this.name = name; }
    }

    public sealed class Shader : Object
    {
        internal static readonly Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();
        internal Shader(string name) { this.name = name; }
        public static void SetGlobalVector(string name, Vector4 value) => globals[name] = value;
    }

    // a property bag: every Set stores under the property's name
    public class Material : Object
    {
        readonly Shader sh;
        internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
        /// <summary>
        /// Each material gets its own new Shader object, so two materials made with the same shader
        /// name hold different shaders. In Unity, materials share the one Shader asset of that
        /// name.
        /// </summary>
        internal Material(string name, string shader = "Standard") { this.name = name; sh = new Shader(shader); }

        public Shader shader => sh;
        public Color color { get => props.TryGetValue("_Color", out var c) ? (Color)c : new Color(1, 1, 1, 1); set => props["_Color"] = value; }
        public void SetColor(string name, Color value) => props[name] = value;
        public void SetFloat(string name, float value) => props[name] = value;
        public void SetInt(string name, int value) => props[name] = (float)value;
        public void SetVector(string name, Vector4 value) => props[name] = value;
        public int GetInt(string name) => props.TryGetValue(name, out var v) && v is float f ? (int)f : 0;
    }

    public sealed class AudioClip : Object
    {
        readonly float len;
        /// <summary>
        /// A clip lasts whatever length it was made with, one second by default. Unity's clip
        /// length comes from its decoded audio.
        /// </summary>
        internal AudioClip(string name, float length = 1f) { this.name = name; len = length; }
        public float length => len;
    }

    public sealed class AnimationClip : Object
    {
        readonly float len;
        internal AnimationClip(string name, float length = 1f) { this.name = name; len = length; }
        public float length => len;
    }

    public class RuntimeAnimatorController : Object
    {
        readonly AnimationClip[] clips;
        internal RuntimeAnimatorController(string name, params AnimationClip[] clips) { this.name = name; this.clips = clips; }
        public AnimationClip[] animationClips => clips;
    }

    // a bundle file cannot be read here: a loaded bundle holds no assets
    public class AssetBundle : Object
    {
        internal AssetBundle(string name) { this.name = name; }
        public Object LoadAsset(string name) => null;
        public string[] GetAllAssetNames() => new string[0];
    }
}
