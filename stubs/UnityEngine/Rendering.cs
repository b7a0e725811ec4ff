// Stands in for Unity's assets, rendering, audio, input and inspector attributes: values are kept, nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        public Material(string name) { this.name = name; }
        T Get<T>(string key) => props.TryGetValue(key, out var v) ? (T)v : default;
        public void SetTexture(string name, Texture t) => props["tex " + name] = t;
        public Texture GetTexture(string name) => Get<Texture>("tex " + name);
        public void SetVector(string name, Vector4 v) => props["vec " + name] = v;
        public Vector4 GetVector(string name) => Get<Vector4>("vec " + name);
        public void SetFloat(string name, float f) => props["float " + name] = f;
        public float GetFloat(string name) => Get<float>("float " + name);
        public void SetTextureOffset(string name, Vector2 o) => props["offset " + name] = o;
        public Vector2 GetTextureOffset(string name) => Get<Vector2>("offset " + name);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material[] sharedMaterials = new Material[0];
        /// <summary>
        /// materials returns the shared array itself. Unity's materials and material give copies
        /// that belong to this renderer alone.
        /// </summary>
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Color color = Color.white; public Sprite sprite; }
    public class TextMesh : Component { public string text = ""; public Color color = Color.white; }
    public class Light : Behaviour { public float intensity = 1f; }

    public class Camera : Behaviour { }

    public static class RenderSettings
    {
        public static Material skybox;
        public static bool fog;
        public static float ambientIntensity;
    }

    public static class Graphics
    {
        public static Material lastMaterial;
        /// <summary>
        /// Only remembers the material. Unity would render source into dest with it.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) => lastMaterial = mat;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public enum KeyCode { Escape = 27, Space = 32 }

    public static class Input
    {
        /// <summary>
        /// Always false here. Unity reports a key pressed during this frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float pitch = 1f;
        /// <summary>
        /// Logs the clip name instead of playing it. Unity's PlayOneShot writes no log.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Debug.Log("PlayOneShot " + clip.name);
    }

    public class AudioListener : Behaviour { public static float volume = 1f; }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    public class ExecuteInEditMode : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type type; public RequireComponent(Type type) { this.type = type; } }
}

namespace UnityEngine.Profiling
{
    public static class Profiler { public static int maxNumberOfSamplesPerFrame; }
}
