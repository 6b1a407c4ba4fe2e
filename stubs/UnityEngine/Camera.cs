// Stand-in for the Unity engine: an orthographic camera looking down -z, the view filling the Screen.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float? fixedAspect;

        // The first active object tagged "MainCamera" that has an enabled Camera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        // The camera rendering right now: none ever renders here.
        public static Camera current => null;

        // Half the view height in world units.
        public float orthographicSize { get; set; } = 5f;

        // Width / height of the view: the Screen's unless set.
        public float aspect
        {
            get => fixedAspect ?? (float)Screen.width / Screen.height;
            set => fixedAspect = value;
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // Viewport: (0,0) bottom left .. (1,1) top right; z = distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = orthographicSize * 2f, w = h * aspect;
            return new Vector3(c.x + (position.x - 0.5f) * w, c.y + (position.y - 0.5f) * h, c.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = orthographicSize * 2f, w = h * aspect;
            return new Vector3((position.x - c.x) / w + 0.5f, (position.y - c.y) / h + 0.5f, position.z - c.z);
        }

        // Screen: pixels, (0,0) bottom left.
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }
}
