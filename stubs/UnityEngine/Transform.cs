// Stand-in for the Unity engine: position, rotation and scale in a parent/child hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();   // creation order
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.Identity;
        internal Vector3 localScl = Vector3.one;

        public Vector3 localPosition
        {
            get { ThrowIfDestroyed(); return localPos; }
            set { ThrowIfDestroyed(); localPos = value; }
        }

        public Vector3 localScale
        {
            get { ThrowIfDestroyed(); return localScl; }
            set { ThrowIfDestroyed(); localScl = value; }
        }

        // World position: the local position carried through every parent's scale, rotation and position.
        public Vector3 position
        {
            get { ThrowIfDestroyed(); return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { ThrowIfDestroyed(); localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRot : Quaternion.Mul(parentT.rotation, localRot);
            set => localRot = parentT == null ? value.Sane : Quaternion.Mul(parentT.rotation.Inverse, value);
        }

        public Vector3 right => rotation.Rotate(new Vector3(1f, 0f, 0f));
        public Vector3 up => rotation.Rotate(new Vector3(0f, 1f, 0f));

        // Setting the parent keeps the world position, rotation and scale.
        public Transform parent
        {
            get => parentT;
            set => SetParent(value);
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list; Unity throws a
        /// UnityException (transform child out of bounds).
        /// </summary>
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches only a direct child by exact name; Unity's Find also follows a path such as
        /// "a/b" through grandchildren.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);

        // Space.Self: along the object's own axes (rotation only, as the engine's TransformDirection).
        public void Translate(Vector3 translation) => position += rotation.Rotate(translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(float x, float y, float z, Transform relativeTo) =>
            position += relativeTo == null ? new Vector3(x, y, z) : relativeTo.rotation.Rotate(new Vector3(x, y, z));

        public void Rotate(Vector3 eulers) => localRot = Quaternion.Mul(localRot, Quaternion.Euler(eulers));

        /// <summary>
        /// A null target throws NullReferenceException here; Unity's LookAt(Transform) does nothing
        /// for a null or destroyed target.
        /// </summary>
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) =>
            rotation = Quaternion.LookRotation(worldPosition - position, new Vector3(0f, 1f, 0f));

        internal Transform Root => parentT == null ? this : parentT.Root;

        internal Vector3 LossyScale
        {
            get
            {
                Vector3 s = parentT == null ? Vector3.one : parentT.LossyScale;
                return new Vector3(s.x * localScl.x, s.y * localScl.y, s.z * localScl.z);
            }
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPos + localRot.Rotate(new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z));
            return parentT == null ? inParent : parentT.TransformPoint(inParent);
        }

        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 inParent = parentT == null ? world : parentT.InverseTransformPoint(world);
            Vector3 p = localRot.Inverse.Rotate(inParent - localPos);
            return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        internal void SetParent(Transform newParent)
        {
            if (ReferenceEquals(newParent, parentT)) return;
            for (Transform t = newParent; t != null; t = t.parentT)
                if (ReferenceEquals(t, this)) return;   // cannot go under its own child
            Vector3 wp = position, ws = LossyScale;
            Quaternion wr = rotation;
            bool wasActive = owner.ActiveInHierarchy;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            Vector3 ps = newParent == null ? Vector3.one : newParent.LossyScale;
            localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            rotation = wr;
            position = wp;
            if (newParent != null) owner.SetScene(newParent.owner.sceneName);
            EngineHost.ActivationChanged(owner, wasActive);
        }
    }
}
