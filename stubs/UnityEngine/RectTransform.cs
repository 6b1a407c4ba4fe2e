// Stand-in for the Unity engine: the Transform of UI objects (anchors at the parent's centre, pivot centred).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        // With centred anchors and pivot this is the local position's x and y.
        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
