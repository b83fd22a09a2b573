// Stand-in for the game engine's Object and GameObject (UnityEngine); plain working replacement
// written from the game's calls, not the vendor's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;

        [NonSerialized] internal int instanceId = ++nextId;
        [NonSerialized] internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
                return;
            EngineCore.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// Empty here, unlike Unity, which keeps the target alive across scene loads; this stub
        /// does nothing with it.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original);
        }

        // Copy of a plain asset (not a GameObject or component) for Instantiate.
        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextId;
            return copy;
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            if (other is Object)
                return this == (Object)other;
            return other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool assetRoot;
        [NonSerialized] private Transform ownTransform;
        internal bool active = true;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            Attach(ownTransform);
            EngineCore.objects.Add(this);
        }

        // Bare object for Instantiate: its transform is added by the copier.
        internal GameObject(string name, bool bare)
        {
            this.name = name;
            EngineCore.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is Transform && ownTransform == null)
                ownTransform = (Transform)c;
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        // Active itself and all its parents (asset objects count by their own flags).
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parentLink)
                {
                    if (!t.go.active)
                        return false;
                }
                return !destroyed;
            }
        }

        internal bool IsAsset
        {
            get
            {
                Transform t = ownTransform;
                while (t.parentLink != null)
                    t = t.parentLink;
                return t.go.assetRoot;
            }
        }

        // In the scene, active in hierarchy and not destroyed: gets messages, updates and physics.
        internal bool IsLive
        {
            get
            {
                if (destroyed)
                    return false;
                Transform t = ownTransform;
                while (true)
                {
                    if (!t.go.active)
                        return false;
                    if (t.parentLink == null)
                        return !t.go.assetRoot;
                    t = t.parentLink;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            EngineCore.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            Type t = EngineCore.FindType(className);
            if (t == null)
            {
                Debug.LogError("AddComponent: no component class named '" + className + "'");
                return null;
            }
            return AddComponent(t);
        }

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.type != null && GetComponent(req.type) == null)
                    AddComponent(req.type);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour)
                EngineCore.UpdateState((Behaviour)c);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                    return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                    found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(ownTransform, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.go.activeInHierarchy)
                return;
            foreach (Component c in t.go.components)
            {
                if (c is T)
                    found.Add((T)(object)c);
            }
            foreach (Transform child in t.children)
                Collect(child, includeInactive, found);
        }

        public void SendMessage(string methodName, object value = null)
        {
            EngineCore.SendMessage(this, methodName, value);
        }
    }
}
