// Stand-in for the Unity engine: UnityEngine.Object (names, == null after Destroy, implicit bool,
// Instantiate overloads that clone a hierarchy with its references remapped, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId = 1;

        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal int instanceId;
        [NonSerialized] private string objectName = "";

        public Object()
        {
            instanceId = nextId++;
        }

        // The copy Instantiate makes of an object that is neither a GameObject nor a Component.
        internal virtual Object CloneObject()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = nextId++;
            copy.destroyed = false;
            return copy;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value ?? "";
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, true, position, rotation);
        }

        /// Destroys the object at the end of the current frame (at once for the scene loader).
        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.QueueDestroy(obj);
        }
    }

    // Makes the copy that Object.Instantiate returns.
    internal static class Cloner
    {
        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            if (sourceRoot == null && original is Component)
            {
                sourceRoot = ((Component)original).gameObject;
            }
            if (ReferenceEquals(sourceRoot, null))
            {
                Object copy = original.CloneObject();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            GameObject root = CloneTree(sourceRoot, map, made);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyComponent((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            root.name = sourceRoot.name + "(Clone)";

            Transform src = sourceRoot.transform;
            Transform dst = root.transform;
            if (hasPose)
            {
                dst.SetParentRaw(parent);
                dst.position = position;
                dst.rotation = rotation;
            }
            else if (!ReferenceEquals(parent, null))
            {
                dst.SetParentRaw(parent);
                if (worldPositionStays)
                {
                    dst.position = src.position;
                    dst.rotation = src.rotation;
                }
            }
            else
            {
                dst.localPosition = src.position;
                dst.localRotation = src.rotation;
            }
            if (!ReferenceEquals(parent, null) && parent.gameObject.isAsset)
            {
                foreach (GameObject g in made)
                {
                    g.isAsset = true;
                }
            }
            foreach (GameObject g in made)
            {
                Engine.Register(g);
            }
            Engine.Sync(root);
            if (original is GameObject)
            {
                return root;
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject copy = new GameObject(source.name, true);
            made.Add(copy);
            map[source] = copy;
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.layer = source.layer;
            Transform st = source.transform;
            Transform ct = copy.transform;
            map[st] = ct;
            ct.localPos = st.localPos;
            ct.localRot = st.localRot;
            ct.localScl = st.localScl;
            foreach (Component c in source.comps)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                copy.comps.Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.children)
            {
                if (child.gameObject.destroyed)
                {
                    continue;
                }
                GameObject cc = CloneTree(child.gameObject, map, made);
                cc.transform.parentT = ct;
                ct.children.Add(cc.transform);
            }
            return copy;
        }

        private static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour)
            {
                ((Behaviour)dst).enabledFlag = ((Behaviour)src).enabledFlag;
            }
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == EngineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Copies(f, engine))
                    {
                        continue;
                    }
                    object value;
                    if (CloneValue(f.FieldType, f.GetValue(src), map, engine, 0, out value))
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        internal static bool NotSerialized(FieldInfo f)
        {
            return f.IsDefined(typeof(NonSerializedAttribute), false);
        }

        private static bool Copies(FieldInfo f, bool engine)
        {
            if (Cloner.NotSerialized(f) || f.IsInitOnly || f.IsLiteral)
            {
                return false;
            }
            if (typeof(Delegate).IsAssignableFrom(f.FieldType))
            {
                return false;
            }
            if (engine)
            {
                return true;
            }
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        // Copies one field value; false when the value is not one Unity would serialize.
        private static bool CloneValue(Type type, object value, Dictionary<Object, Object> map, bool engine, int depth, out object result)
        {
            result = value;
            // A null reference stays null in the copy here, whereas Unity's serializer has no null
            // for fields of a [Serializable] class type and gives the clone a fresh instance of
            // that class instead.
            if (value == null)
            {
                return true;
            }
            if (value is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)value, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            Type vt = value.GetType();
            if (vt.IsValueType || vt == typeof(string))
            {
                return true;
            }
            // Values nested more than eight levels below the component's field are not copied
            // here; Unity's own serializer stops at ten levels of nesting.
            if (depth > 8)
            {
                return false;
            }
            if (vt.IsArray)
            {
                Array a = (Array)value;
                Type et = vt.GetElementType();
                Array copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    if (CloneValue(et, a.GetValue(i), map, engine, depth + 1, out e))
                    {
                        copy.SetValue(e, i);
                    }
                }
                result = copy;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(vt);
                Type et = vt.GetGenericArguments()[0];
                foreach (object item in list)
                {
                    object e;
                    // Unlike the array branch, the item is added even when CloneValue returns
                    // false, so items of a type that cannot be copied stay shared with the
                    // original. Unity does not serialize such a list at all.
                    CloneValue(et, item, map, engine, depth + 1, out e);
                    copy.Add(e);
                }
                result = copy;
                return true;
            }
            if (vt.GetCustomAttribute<SerializableAttribute>() != null && vt.Assembly != typeof(object).Assembly)
            {
                object copy = CloneShallowFields(vt, value, map, depth);
                result = copy;
                return true;
            }
            return engine;
        }

        private static object CloneShallowFields(Type vt, object value, Dictionary<Object, Object> map, int depth)
        {
            object copy;
            if (vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                copy = Activator.CreateInstance(vt, true);
            }
            else
            {
                copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
            }
            for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Copies(f, false))
                    {
                        continue;
                    }
                    object v;
                    if (CloneValue(f.FieldType, f.GetValue(value), map, false, depth + 1, out v))
                    {
                        f.SetValue(copy, v);
                    }
                }
            }
            return copy;
        }
    }
}
