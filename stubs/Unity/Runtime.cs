// Stand-in for the Unity engine: Time, Random, Debug, Application, SystemInfo, Handheld, Screen,
// the attributes SerializeField and HideInInspector, and the enums the scripts use.
using System;

namespace UnityEngine
{
    public static class Time
    {
        private static double now;
        private static double unscaled;
        private static double fixedTimeValue;
        private static float delta = 0.02f;
        private static float unscaledDelta = 0.02f;
        private static float savedDelta;
        private static double savedTime;
        private static float scale = 1f;
        private static float fixedDelta = 0.02f;
        private static int frames;

        public static float deltaTime
        {
            get { return delta; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        public static float fixedDeltaTime
        {
            get { return fixedDelta; }
            set { fixedDelta = value; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        public static float time
        {
            get { return (float)now; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaled; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        internal static void BeginFrame(float real)
        {
            unscaledDelta = real;
            unscaled += real;
            delta = real * scale;
            now += delta;
        }

        internal static void EndFrame()
        {
            frames++;
        }

        // Inside FixedUpdate deltaTime is the fixed step and time the fixed time.
        internal static void BeginFixed()
        {
            savedDelta = delta;
            savedTime = now;
            fixedTimeValue += fixedDelta;
            delta = fixedDelta;
            now = fixedTimeValue;
        }

        internal static void EndFixed()
        {
            delta = savedDelta;
            now = savedTime;
        }

        internal static void Clear()
        {
            now = 0;
            unscaled = 0;
            fixedTimeValue = 0;
            delta = 0.02f;
            unscaledDelta = 0.02f;
            scale = 1f;
            fixedDelta = 0.02f;
            frames = 0;
        }
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        /// A float between min and max, both included; the bounds may come in either order.
        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so this stub reaches max only through float rounding,
            // whereas Unity's float Range can return max itself.
            return min + (max - min) * (float)rng.NextDouble();
        }

        /// An int from min up to but not including max.
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min < max)
            {
                return rng.Next(min, max);
            }
            return rng.Next(max + 1, min + 1);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Output("log: " + message);
        }

        public static void LogError(object message)
        {
            // Writes the same "log: " line as Log, so errors cannot be told apart here, unlike
            // Unity, which logs them as errors.
            Engine.Output("log: " + message);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            // Always Android in this stub, whereas Unity reports the platform the player actually
            // runs on.
            get { return RuntimePlatform.Android; }
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Engine.Output("open url: " + url);
        }
    }

    public static class SystemInfo
    {
        public static bool supportsVibration
        {
            get { return true; }
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Engine.Output("vibrate");
        }
    }

    public static class Screen
    {
        public static int width
        {
            // A fixed 720 by 1280 screen here, whereas Unity reports the real screen size.
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse
    }
}
