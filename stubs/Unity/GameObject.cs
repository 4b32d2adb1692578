// Stand-in for the Unity engine: GameObject (activation, components, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> comps = new List<Component>();
        [NonSerialized] internal bool activeSelfFlag = true;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] private Transform tr;
        /// <summary>
        /// A plain field with no range check, whereas Unity's layer property accepts only layers 0
        /// to 31.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, true)
        {
            Engine.Register(this);
            Engine.Sync(this);
        }

        // A bare object that is not yet registered; the cloner registers it.
        internal GameObject(string name, bool raw)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
        }

        public Transform transform
        {
            get { return tr; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; !ReferenceEquals(t, null); t = t.parentT)
                {
                    if (!t.go.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Neither an asset nor destroyed: receives messages and is updated.
        internal bool IsLive
        {
            get { return !destroyed && !isAsset; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
            {
                return;
            }
            activeSelfFlag = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return tr;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            Engine.RegisterComponent(c);
            Engine.Sync(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps)
            {
                if (!c.destroyed && c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list, false);
            return list.ToArray();
        }

        private static bool Collect<T>(GameObject g, bool includeInactive, List<T> list, bool first)
        {
            if (g.destroyed || (!includeInactive && !g.activeInHierarchy))
            {
                return false;
            }
            foreach (Component c in g.comps)
            {
                if (!c.destroyed && c is T)
                {
                    list.Add((T)(object)c);
                    if (first)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in g.tr.children)
            {
                if (Collect(child.go, includeInactive, list, first) && first)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks up without checking activity, so this stub can return a component on an inactive
        /// object, which Unity's GetComponentInParent skips.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; !ReferenceEquals(t, null); t = t.parentT)
            {
                T found = t.go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Engine.Send(this, methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.Send(this, methodName, value, true, options);
        }

        /// Finds an active scene object by name, or by a path of names separated by '/'.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in Engine.Objects())
            {
                if (!g.IsLive || !g.activeInHierarchy || g.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = g.tr;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.parentT;
                    if (ReferenceEquals(t, null) || t.go.name != parts[i])
                    {
                        ok = false;
                        break;
                    }
                }
                if (ok && rooted && !ReferenceEquals(t.parentT, null))
                {
                    ok = false;
                }
                if (ok)
                {
                    return g;
                }
            }
            return null;
        }
    }
}
