// Stand-in for the Unity engine: a component attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { ThrowIfDestroyed(); return owner; } }
        public Transform transform { get { ThrowIfDestroyed(); return owner.transform; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        internal override string GetName() => owner?.name;
        internal override void SetName(string value) => gameObject.name = value;

        // Fixes engine state after Instantiate copied the fields (the Animator re-enters its state).
        internal virtual void AfterClone() { }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }
}
