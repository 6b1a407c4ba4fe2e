// Stand-in for the Unity engine: asset types. They are plain objects that the host creates.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public sealed class AudioClip : Object
    {
        // Seconds; settable here so that the host can give a clip its duration.
        public float length { get; set; }
    }

    public sealed class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Material : Object
    {
        public void SetTextureOffset(string name, Vector2 value) { }
    }
}
