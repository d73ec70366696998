// Stand-in for the Unity engine (UnityEngine): Object (null semantics, Instantiate, Destroy, Find), GameObject, Component, Behaviour.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        /// <summary>
        /// Only RequireReceiver exists in this stub; Unity also defines DontRequireReceiver.
        /// </summary>
        RequireReceiver = 0
    }

    public class Object
    {
        static int s_nextId;

        internal bool m_destroyed;
        internal int m_id = ++s_nextId;
        string m_name = "";

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value ?? ""; }
        }

        internal void NewIdentity()
        {
            m_id = ++s_nextId;
            m_destroyed = false;
        }

        // A destroyed object compares equal to null and converts to false, as in Unity.
        static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x);
            bool yn = IsNull(y);
            if (xn || yn)
            {
                return xn && yn;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode() { return m_id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

        // Destruction waits until the end of the current frame phase (or callback), as in Unity.
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (t > 0f)
            {
                EngineHost.s_timedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_time + t));
            }
            else
            {
                EngineHost.Destroy(obj, false);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c)
            {
                go = c.gameObject;
            }
            // A child object or its component marks the whole hierarchy's root here with no
            // message, unlike Unity, which only accepts root objects and warns for a child.
            if (go != null)
            {
                go.transform.root.gameObject.m_dontDestroy = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        // Objects on active scene objects (disabled components too), in creation order; no assets.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineHost.s_objects)
            {
                if (go.m_destroyed || go.m_isAsset || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.m_components)
                {
                    if (type.IsInstanceOfType(c) && !c.m_destroyed)
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
                result[i] = (T)all[i];
            }
            return result;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_dontDestroy;
        internal bool m_dying;
        string m_tag = "Untagged";

        public GameObject(string name) : this(name, true)
        {
            EngineHost.SyncTree(this);
        }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform)
            {
                Transform t = new Transform();
                t.m_gameObject = this;
                m_transform = t;
                m_components.Add(t);
            }
            EngineHost.s_objects.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return m_tag; }
            // Any string is accepted and null becomes "Untagged" in this stub, unlike Unity, which
            // throws when the tag is not defined in the project's tag list.
            set { m_tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// An undefined tag simply gives false here, while Unity reports an error for a tag that is
        /// not defined.
        /// </summary>
        public bool CompareTag(string tag) { return m_tag == tag; }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf)
                {
                    return false;
                }
                Transform p = m_transform != null ? m_transform.m_parent : null;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            m_activeSelf = value;
            EngineHost.SyncTree(this);
        }

        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentNoSync(componentType);
            EngineHost.SyncTree(this);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponentNoSync(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type: " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(m_transform))
                {
                    return m_transform;
                }
                ReplaceTransform((Transform)Activator.CreateInstance(type, true));
                return m_transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type r = req.m_Type0;
                if (r != null && GetComponent(r) == null)
                {
                    AddComponentNoSync(r);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            EngineHost.Register(c);
            return c;
        }

        // A RectTransform takes the Transform's place, keeping parent, children and local values.
        void ReplaceTransform(Transform t)
        {
            Transform old = m_transform;
            t.m_gameObject = this;
            if (old != null)
            {
                old.CopyLocalTo(t);
                t.m_parent = old.m_parent;
                t.m_children = old.m_children;
                if (t.m_parent != null)
                {
                    int i = t.m_parent.m_children.IndexOf(old);
                    t.m_parent.m_children[i] = t;
                }
                foreach (Transform child in t.m_children)
                {
                    child.m_parent = t;
                }
                old.m_children = new List<Transform>();
                old.m_parent = null;
                old.m_destroyed = true;
                m_components[m_components.IndexOf(old)] = t;
            }
            else
            {
                m_components.Insert(0, t);
            }
            m_transform = t;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                Component c = GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            foreach (Transform child in m_transform.m_children)
            {
                Component c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (includeInactive || activeInHierarchy)
            {
                list.AddRange(GetComponents(type));
            }
            foreach (Transform child in m_transform.m_children)
            {
                child.gameObject.CollectInChildren(type, includeInactive, list);
            }
        }

        public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Component c = t.gameObject.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        internal static T[] Cast<T>(Component[] list)
        {
            T[] result = new T[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                result[i] = (T)(object)list[i];
            }
            return result;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, EngineHost.NoArg, SendMessageOptions.RequireReceiver); }

        // Calls the method on every MonoBehaviour of this (active) object.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = activeInHierarchy && EngineHost.SendToObject(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Finds an active scene object by name, or by a path of names like "Canvas/Panel/Button".
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineHost.s_objects.ToArray())
            {
                if (go.m_destroyed || go.m_isAsset || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.m_transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == parts[i])
                {
                    t = t.m_parent;
                    i--;
                }
                if (i < 0 && (t == null || !name.StartsWith("/")))
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject != null ? m_gameObject.m_transform : null; } }

        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : base.name; }
            set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

        // Unity 4 shortcuts to sibling components.
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName)
        {
            if (m_destroyed)
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
            m_gameObject.SendMessage(methodName);
        }

        // Engine side: whether the component takes part in the running scene now.
        internal bool IsLive
        {
            get
            {
                return !m_destroyed && m_gameObject != null && !m_gameObject.m_isAsset && m_gameObject.activeInHierarchy
                    && (!(this is Behaviour b) || b.m_enabled);
            }
        }

        // Engine side: brings the component's life cycle in line with its object's state.
        internal bool m_engineActive;

        internal virtual void Sync()
        {
            if (EngineHost.s_defer > 0)
            {
                return;
            }
            bool live = IsLive;
            if (live != m_engineActive)
            {
                m_engineActive = live;
                if (live)
                {
                    OnEngineEnable();
                }
                else
                {
                    OnEngineDisable();
                }
            }
        }

        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }

        // Engine side: called on a clone made by Instantiate once its fields are copied.
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (!m_destroyed && m_gameObject != null)
                {
                    Sync();
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            if ((object)original == null || original.m_destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component comp)
            {
                srcGo = comp.gameObject;
            }
            if (srcGo == null)
            {
                Object copy = original is Material mat ? new Material(mat) : (Object)MemberwiseCopy(original);
                copy.NewIdentity();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            EngineHost.s_defer++;
            GameObject clone;
            try
            {
                clone = CreateTree(srcGo, null, map, pairs);
                clone.name = srcGo.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> p in pairs)
                {
                    CopyFields(p.Key, p.Value, map);
                }
                Transform src = srcGo.transform;
                Transform t = clone.transform;
                t.m_localPosition = src.position;
                t.m_localRotation = src.rotation;
            }
            finally
            {
                EngineHost.s_defer--;
            }
            EngineHost.SyncTree(clone);
            return original is Component ? map[original] : clone;
        }

        static GameObject CreateTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, false);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            map[src] = go;
            foreach (Component c in src.m_components)
            {
                if (c.m_destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_gameObject = go;
                go.m_components.Add(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
                if (c is Behaviour sb)
                {
                    ((Behaviour)cc).m_enabled = sb.m_enabled;
                }
                if (cc is Transform t)
                {
                    ((Transform)c).CopyLocalTo(t);
                    go.m_transform = t;
                    t.m_parent = parent;
                    if (parent != null)
                    {
                        parent.m_children.Add(t);
                    }
                }
                else
                {
                    EngineHost.Register(cc);
                }
            }
            foreach (Transform child in src.transform.m_children)
            {
                CreateTree(child.gameObject, go.transform, map, pairs);
            }
            return go;
        }

        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object MemberwiseCopy(object o) { return s_memberwiseClone.Invoke(o, null); }

        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly && (t.Namespace == "UnityEngine" || t.Namespace == "UnityEngine.UI");
        }

        // The engine's own component fields are all copied; a script's fields follow Unity's serialization:
        // public or [SerializeField] fields are copied (lists, arrays and [Serializable] classes as new
        // copies), the rest keep the fresh instance's initial values. References to objects of the cloned
        // hierarchy are remapped to their clones.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engine ? !f.IsInitOnly : IsSerialized(f))
                    {
                        f.SetValue(dst, CloneValue(f.GetValue(src), map, engine ? 7 : 0));
                    }
                }
            }
            dst.OnCloned();
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
            {
                return false;
            }
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            }
            if (t.IsGenericType)
            {
                return allowCollection && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0], false);
            }
            if (t.IsValueType && t.Namespace == "UnityEngine")
            {
                return true;
            }
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the clone here, while Unity's serializer gives a null
            // field of a [Serializable] class a new default instance.
            if (v == null)
            {
                return null;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 8)
            {
                return v;
            }
            if (v is Events.UnityEventBase e)
            {
                return e.CloneFor(map);
            }
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    copy.SetValue(CloneValue(arr.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (object item in (System.Collections.IList)v)
                {
                    list.Add(CloneValue(item, map, depth + 1));
                }
                return list;
            }
            if (t.Namespace == "UnityEngine" || !IsSerializableType(t, false))
            {
                return v;
            }
            object dst = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? MemberwiseCopy(v)
                : Activator.CreateInstance(t, true);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
            {
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(dst, CloneValue(f.GetValue(v), map, depth + 1));
                    }
                }
            }
            return dst;
        }
    }
}
