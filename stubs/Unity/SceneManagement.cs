// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager.LoadSceneAsync and
// AsyncOperation. The host builds scenes in code through SceneManager.Builder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal float progressValue;
        internal bool done;

        public bool allowSceneActivation = true;

        public float progress
        {
            get { return progressValue; }
        }

        public bool isDone
        {
            get { return done; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// Builds the named scene (set by the host); called when a load activates.
        public static Action<string> Builder;

        private static List<AsyncOperation> loads = new List<AsyncOperation>();

        /// Progress rises 0.1 a frame to 0.9; once activation is allowed, a Step swaps the scene.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            op.sceneName = sceneName;
            loads.Add(op);
            return op;
        }

        internal static void Tick()
        {
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.progressValue < 0.9f)
                {
                    op.progressValue = Math.Min(0.9f, (float)Math.Round(op.progressValue + 0.1f, 4));
                    continue;
                }
                if (!op.allowSceneActivation)
                {
                    continue;
                }
                loads.Remove(op);
                Engine.DestroyScene();
                if (Builder != null)
                {
                    Builder(op.sceneName);
                }
                op.progressValue = 1f;
                op.done = true;
            }
        }

        internal static void Clear()
        {
            loads.Clear();
            Builder = null;
        }
    }
}
