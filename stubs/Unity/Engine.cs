// Stand-in for the Unity engine: the player loop (Engine), the object registry, message sending
// by reflection, activation (Awake/OnEnable/OnDisable) and destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> Output = Console.WriteLine;

        public static bool QuitRequested;

        private static List<GameObject> objects = new List<GameObject>();
        private static List<Component> components = new List<Component>();
        private static List<Object> pendingDestroy = new List<Object>();
        private static List<GameObject> touched = new List<GameObject>();
        private static int building;
        private static double fixedAccumulator;

        internal static int fixedSerial;
        internal static bool inFixedStep;
        internal static bool inEndOfFrame;

        /// The real time of one frame; a test may set another frame rate.
        public static float FrameTime = 0.02f;

        /// Between BeginBuild and EndBuild no Awake or OnEnable is sent.
        public static void BeginBuild()
        {
            building++;
        }

        /// Sends Awake and OnEnable, in depth-first pre-order, to what the build made active.
        public static void EndBuild()
        {
            if (building == 0)
            {
                return;
            }
            building--;
            if (building > 0)
            {
                return;
            }
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject g in touched)
            {
                GameObject r = g.transform.root.gameObject;
                if (!roots.Contains(r))
                {
                    roots.Add(r);
                }
            }
            touched.Clear();
            foreach (GameObject r in roots)
            {
                SyncTree(r);
            }
        }

        /// Marks a hierarchy as a prefab: never updated, never messaged, not found by Find.
        public static void MakeAsset(GameObject root)
        {
            Mark(root);
        }

        private static void Mark(GameObject g)
        {
            g.isAsset = true;
            foreach (Component c in g.comps)
            {
                if (c is Behaviour)
                {
                    ((Behaviour)c).enabledState = false;
                }
                if (c is MonoBehaviour)
                {
                    foreach (Coroutine co in ((MonoBehaviour)c).routines.ToArray())
                    {
                        Coroutines.Stop(co);
                    }
                }
            }
            foreach (Transform t in g.transform.children)
            {
                Mark(t.gameObject);
            }
        }

        /// Forgets every object, resource, input and time state (between test runs).
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps)
                {
                    c.destroyed = true;
                }
            }
            foreach (Coroutine c in Coroutines.all)
            {
                c.done = true;
            }
            Coroutines.all.Clear();
            objects.Clear();
            components.Clear();
            pendingDestroy.Clear();
            touched.Clear();
            building = 0;
            fixedAccumulator = 0;
            fixedSerial = 0;
            inFixedStep = false;
            inEndOfFrame = false;
            QuitRequested = false;
            FrameTime = 0.02f;
            Resources.Clear();
            SceneManagement.SceneManager.Clear();
            Time.Clear();
            Input.Clear();
            Animator.ClipLengths.Clear();
            Physics.Clear();
            PlayerPrefs.Forget();
        }

        /// One frame of FrameTime real time, in Unity's order.
        public static void Step()
        {
            Time.BeginFrame(FrameTime);
            Input.BeginFrame();
            SceneManagement.SceneManager.Tick();

            // The behaviours of this frame: those made later in the frame have not started yet.
            Component[] all = components.ToArray();
            List<MonoBehaviour> fixedList = new List<MonoBehaviour>();
            List<MonoBehaviour> updateList = new List<MonoBehaviour>();
            List<MonoBehaviour> lateList = new List<MonoBehaviour>();
            List<Animator> animators = new List<Animator>();

            // 1. Start
            foreach (Component c in all)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                {
                    Animator a = c as Animator;
                    if (a != null)
                    {
                        animators.Add(a);
                    }
                    continue;
                }
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
                LoopMethods lm = Methods(mb.GetType());
                if (lm.fixedUpdate != null)
                {
                    fixedList.Add(mb);
                }
                if (lm.update != null)
                {
                    updateList.Add(mb);
                }
                if (lm.lateUpdate != null)
                {
                    lateList.Add(mb);
                }
            }

            // 2. Fixed steps with physics and WaitForFixedUpdate
            float step = Time.fixedDeltaTime;
            fixedAccumulator += FrameTime * Time.timeScale;
            // Nothing caps the number of fixed steps per frame, so a large FrameTime or timeScale
            // runs every step it adds up to; Unity limits the time one frame may add to the fixed
            // loop by Time.maximumDeltaTime.
            while (Time.timeScale > 0f && fixedAccumulator >= step - 1e-6)
            {
                fixedAccumulator -= step;
                fixedSerial++;
                inFixedStep = true;
                Time.BeginFixed();
                EachStarted(fixedList, "FixedUpdate");
                Physics.Simulate(step);
                inFixedStep = false;
                Coroutines.ResumeFixed();
                Time.EndFixed();
            }
            if (Time.timeScale <= 0f)
            {
                fixedAccumulator = 0;
            }

            // 3. Update  4. coroutines  5. animators  6. LateUpdate  7. end of frame
            EachStarted(updateList, "Update");
            Coroutines.ResumeFrame();
            if (Time.deltaTime > 0f)
            {
                foreach (Animator a in animators)
                {
                    if (a.enabledFlag && a.awoken && !a.destroyed && a.go.IsLive && a.go.activeInHierarchy)
                    {
                        a.Tick(Time.deltaTime);
                    }
                }
            }
            EachStarted(lateList, "LateUpdate");
            inEndOfFrame = true;
            Coroutines.ResumeEndOfFrame();
            inEndOfFrame = false;

            // 8. destruction, input reset, frame count
            DestroyPending();
            Compact();
            Input.EndFrame();
            Time.EndFrame();
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabledFlag && mb.awoken && mb.go.IsLive && mb.go.activeInHierarchy;
        }

        private static void EachStarted(List<MonoBehaviour> list, string message)
        {
            // Only the behaviours running when the phase begins; one switched on during it waits
            // for the next frame.
            List<MonoBehaviour> running = list.FindAll(mb => mb.started && Runs(mb));
            foreach (MonoBehaviour mb in running)
            {
                if (Runs(mb))
                {
                    Call(mb, message);
                }
            }
        }

        private class LoopMethods
        {
            internal MethodInfo fixedUpdate;
            internal MethodInfo update;
            internal MethodInfo lateUpdate;
        }

        private static Dictionary<Type, LoopMethods> loopCache = new Dictionary<Type, LoopMethods>();

        private static LoopMethods Methods(Type t)
        {
            LoopMethods lm;
            if (!loopCache.TryGetValue(t, out lm))
            {
                lm = new LoopMethods();
                lm.fixedUpdate = FindMessage(t, "FixedUpdate");
                lm.update = FindMessage(t, "Update");
                lm.lateUpdate = FindMessage(t, "LateUpdate");
                loopCache[t] = lm;
            }
            return lm;
        }

        internal static IEnumerable<GameObject> Objects()
        {
            return objects.ToArray();
        }

        internal static IEnumerable<Component> Components()
        {
            return components.ToArray();
        }

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            foreach (Component c in g.comps)
            {
                components.Add(c);
            }
        }

        internal static void RegisterComponent(Component c)
        {
            components.Add(c);
        }

        private static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            Coroutines.Compact();
        }

        // ---- activation ----

        /// Brings a subtree's messages in line with its activation (at EndBuild when building).
        internal static void Sync(GameObject g)
        {
            if (building > 0)
            {
                touched.Add(g);
                return;
            }
            SyncTree(g);
        }

        private static void SyncTree(GameObject g)
        {
            if (g.destroyed)
            {
                return;
            }
            foreach (Component c in g.comps.ToArray())
            {
                if (c.destroyed || ReferenceEquals(c.go, null))
                {
                    continue;
                }
                bool on = g.IsLive && g.activeInHierarchy;
                if (on)
                {
                    if (!c.awoken)
                    {
                        c.awoken = true;
                        Call(c, "Awake");
                    }
                    Behaviour b = c as Behaviour;
                    if (b != null && b.enabledFlag && !b.enabledState && !b.destroyed && g.IsLive && g.activeInHierarchy)
                    {
                        b.enabledState = true;
                        Call(b, "OnEnable");
                    }
                }
                else
                {
                    Retire(c);
                }
            }
            foreach (Transform t in g.transform.children.ToArray())
            {
                SyncTree(t.gameObject);
            }
        }

        internal static void BehaviourToggled(Behaviour b)
        {
            if (ReferenceEquals(b.go, null))
            {
                return;
            }
            if (building > 0)
            {
                touched.Add(b.go);
                return;
            }
            if (b.enabledFlag)
            {
                if (b.awoken && !b.enabledState && !b.destroyed && b.go.IsLive && b.go.activeInHierarchy)
                {
                    b.enabledState = true;
                    Call(b, "OnEnable");
                }
            }
            else if (b.enabledState)
            {
                b.enabledState = false;
                Call(b, "OnDisable");
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        private static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            GameObject g = o as GameObject;
            if (g != null)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(g, tree);
                foreach (GameObject x in tree)
                {
                    foreach (Component c in x.comps.ToArray())
                    {
                        Retire(c);
                    }
                }
                foreach (GameObject x in tree)
                {
                    foreach (Component c in x.comps.ToArray())
                    {
                        if (c.awoken && !c.destroyed && x.IsLive)
                        {
                            Call(c, "OnDestroy");
                        }
                    }
                }
                foreach (GameObject x in tree)
                {
                    x.destroyed = true;
                    foreach (Component c in x.comps)
                    {
                        c.destroyed = true;
                    }
                }
                g.transform.SetParentRaw(null);
                return;
            }
            Component comp = o as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    DestroyNow(comp.gameObject);
                    return;
                }
                Retire(comp);
                if (comp.awoken && comp.go.IsLive)
                {
                    Call(comp, "OnDestroy");
                }
                comp.destroyed = true;
                comp.go.comps.Remove(comp);
                return;
            }
            o.destroyed = true;
        }

        private static void Retire(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.enabledState)
            {
                b.enabledState = false;
                Call(b, "OnDisable");
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                foreach (Coroutine co in mb.routines.ToArray())
                {
                    Coroutines.Stop(co);
                }
            }
        }

        private static void Collect(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform t in g.transform.children)
            {
                Collect(t.gameObject, list);
            }
        }

        /// Destroys every live scene object at once (a scene load); assets stay.
        internal static void DestroyScene()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.destroyed && !g.isAsset && ReferenceEquals(g.transform.parent, null))
                {
                    DestroyNow(g);
                }
            }
            Compact();
        }

        // ---- messages ----

        private static Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // A message method of a MonoBehaviour type or its bases, of any access level.
        internal static MethodInfo FindMessage(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methodCache[type] = byName;
            }
            MethodInfo found;
            if (byName.TryGetValue(name, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        if (found == null || m.GetParameters().Length == 0)
                        {
                            found = m;
                        }
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            byName[name] = found;
            return found;
        }

        private static void Call(Component c, string message)
        {
            if (c is MonoBehaviour)
            {
                MethodInfo m = FindMessage(c.GetType(), message);
                if (m != null)
                {
                    Invoke(c, m, null, false);
                }
            }
        }

        private static void Invoke(Component c, MethodInfo m, object value, bool hasValue)
        {
            object[] args;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0)
            {
                args = null;
            }
            else
            {
                object v = value;
                if (v == null && ps[0].ParameterType.IsValueType)
                {
                    v = Activator.CreateInstance(ps[0].ParameterType);
                }
                args = new object[] { v };
            }
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                ReportException(e);
            }
        }

        internal static void ReportException(Exception e)
        {
            Output("log: " + e.ToString());
        }

        /// SendMessage: calls the method on every MonoBehaviour of an active object.
        internal static void Send(GameObject g, string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (g.IsLive && g.activeInHierarchy)
            {
                foreach (Component c in g.comps.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.destroyed)
                    {
                        continue;
                    }
                    MethodInfo m = FindMessage(c.GetType(), methodName);
                    if (m != null)
                    {
                        received = true;
                        Invoke(c, m, value, hasValue);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver && g.IsLive && g.activeInHierarchy)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
