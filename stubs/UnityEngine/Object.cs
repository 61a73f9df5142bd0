// Stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour):
// only the members that src/ and host/ call. Unity is not rebuilt; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal readonly long id = Engine.NextId();
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name; }

        // A destroyed object equals null and is false as bool, as in Unity.
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
        public override int GetHashCode() { return id.GetHashCode(); }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        /// <summary>
        /// Only a GameObject can be cloned here, because the argument is cast to GameObject, and
        /// the rotation is ignored. Unity also clones a component's object (returning the copy's
        /// component) or any other Object, and applies the rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate((GameObject)original, position); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isPrefab;
        internal bool wasActive;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            transform.owner = this;
            components.Add(transform);
            Engine.AddRoot(this);
        }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy { get { return !isPrefab && !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.RefreshActive(this);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.Find(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            // The object's own component is returned even when the object is inactive. Unity's
            // GetComponentInChildren() returns components only from active objects, the object
            // itself included.
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeInHierarchy && !isPrefab) continue;
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            Engine.FillSerializedFields(c, 0);
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public static GameObject Find(string name) { return Engine.Find(name); }

        public void SendMessage(string methodName) { SendMessage(methodName, new object[0]); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, new[] { value }); }
        void SendMessage(string methodName, object[] args)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Engine.Call(b, methodName, args);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        // As in Unity, a destroyed component can't be used any more.
        public GameObject gameObject { get { if (destroyed) throw new MissingReferenceException(GetType().Name); return owner; } }
        public Transform transform { get { return gameObject.transform; } }
        /// <summary>
        /// Name and tag go straight to the owner without the destroyed check that gameObject makes,
        /// so they still work on a destroyed component. Unity throws MissingReferenceException
        /// there.
        /// </summary>
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string type) : base("The object of type '" + type + "' has been destroyed but you are still trying to access it.") { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, methodName); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 position
        {
            // World position is the parent's position plus the local position scaled by the
            // parent's lossyScale, with no rotation. Unity also applies each parent's rotation.
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set { localPosition = parent == null ? value : Divide(value - parent.position, parent.lossyScale); }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Engine.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
            }
            Engine.RefreshActive(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
        }

        public void Translate(Vector3 translation) { position += translation; }
    }

    // Every transform stands in for the RectTransform of UI objects too.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition;
    }

    public class ScriptableObject : Object { }
}
