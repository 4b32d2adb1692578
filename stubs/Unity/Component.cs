// Stand-in for the Unity engine: Component, Behaviour (enabled, isActiveAndEnabled) and
// MonoBehaviour (coroutines).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return ReferenceEquals(go, null) ? null : go.transform; }
        }

        internal override string GetName()
        {
            return ReferenceEquals(go, null) ? "" : go.name;
        }

        internal override void SetName(string value)
        {
            if (!ReferenceEquals(go, null))
            {
                go.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledFlag = true;
        // True between the OnEnable and OnDisable the loop has sent.
        [NonSerialized] internal bool enabledState;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                Engine.BehaviourToggled(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && !ReferenceEquals(go, null) && go.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        [NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();

        /// Runs the routine at once up to its first yield; the loop resumes it afterwards.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("StartCoroutine: routine is null");
            }
            if (destroyed || ReferenceEquals(go, null) || !go.activeInHierarchy || go.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (ReferenceEquals(c.routine, routine))
                {
                    Coroutines.Stop(c);
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines.ToArray())
            {
                Coroutines.Stop(c);
            }
        }
    }
}
