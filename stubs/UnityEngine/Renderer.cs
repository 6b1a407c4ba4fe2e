// Stand-in for the Unity engine: renderers that draw nothing and hold what the scripts set.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        // One material unless set otherwise.
        public Material[] materials
        {
            get => mats ??= new[] { new Material() };
            set => mats = value;
        }

        // A 1x1 unit quad centred on the transform, scaled by the world scale of the hierarchy.
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.one;
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Vector3 l = t.localScale;
                    s = new Vector3(s.x * l.x, s.y * l.y, s.z * l.z);
                }
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
