// Stand-in for Unity's bridge to Java on Android (AndroidJavaObject, AndroidJavaClass,
// AndroidJNIHelper). No Java runs here: the few Java classes the game reaches are played in C#:
// the native popup plugin "net.sweetmelon.android.AndroidNativePopups" (its dialog is kept in
// NativeDialog, a toast prints `toast: <text>`), android.content.Intent, and the current activity
// of com.unity3d.player.UnityPlayer, whose start of a text share prints `share: <text>`.
// A class or method the game does not use throws, as a missing Java method would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AndroidJNIHelper
    {
        public static bool debug;
    }

    public class AndroidJavaObject : IDisposable
    {
        internal const string PopupsClass = "net.sweetmelon.android.AndroidNativePopups";
        internal const string IntentClass = "android.content.Intent";
        internal const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
        internal const string ActivityClass = "android.app.Activity";

        internal const string ACTION_SEND = "android.intent.action.SEND";
        internal const string ACTION_CHOOSER = "android.intent.action.CHOOSER";
        internal const string EXTRA_TEXT = "android.intent.extra.TEXT";
        internal const string EXTRA_SUBJECT = "android.intent.extra.SUBJECT";
        internal const string EXTRA_INTENT = "android.intent.extra.INTENT";
        internal const string EXTRA_TITLE = "android.intent.extra.TITLE";

        protected readonly string className;

        // The state of an android.content.Intent.
        private string action;
        private string type;
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        /// <summary>
        /// The arguments are ignored and no Java object is built, whereas Unity passes them to the
        /// Java constructor of that class.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)Invoke(methodName, args);
        }

        /// <summary>
        /// Does nothing here, whereas Unity's Dispose releases the reference to the Java object.
        /// </summary>
        public void Dispose()
        {
        }

        private object Invoke(string methodName, object[] args)
        {
            if (className == IntentClass)
            {
                switch (methodName)
                {
                    case "setAction":
                        action = (string)args[0];
                        return this;
                    case "setType":
                        type = (string)args[0];
                        return this;
                    case "putExtra":
                        extras[(string)args[0]] = args[1];
                        return this;
                }
            }
            else if (className == ActivityClass)
            {
                if (methodName == "startActivity")
                {
                    StartActivity((AndroidJavaObject)args[0]);
                    return null;
                }
            }
            // An unknown member gives a NotSupportedException here, whereas Unity reports a
            // missing Java method as an AndroidJavaException.
            throw Missing(methodName);
        }

        internal static AndroidJavaObject CreateChooser(AndroidJavaObject target, string title)
        {
            AndroidJavaObject chooser = new AndroidJavaObject(IntentClass);
            chooser.action = ACTION_CHOOSER;
            chooser.extras[EXTRA_INTENT] = target;
            chooser.extras[EXTRA_TITLE] = title;
            return chooser;
        }

        private static void StartActivity(AndroidJavaObject intent)
        {
            // A chooser intent is unwrapped to its target and no chooser is shown, unlike Android,
            // which lets the user pick an app. Only a text/plain SEND intent is then accepted,
            // while Android's startActivity starts any intent that some activity can handle.
            if (intent != null && intent.action == ACTION_CHOOSER && intent.extras.ContainsKey(EXTRA_INTENT))
            {
                intent = (AndroidJavaObject)intent.extras[EXTRA_INTENT];
            }
            if (intent == null || intent.className != IntentClass || intent.action != ACTION_SEND || intent.type != "text/plain")
            {
                throw new NotSupportedException("stand-in: only a text share intent can be started");
            }

            object text;
            intent.extras.TryGetValue(EXTRA_TEXT, out text);
            // The text is printed instead of handed to another app, and an intent without
            // EXTRA_TEXT prints nothing after the prefix.
            Engine.Output("share: " + text);
        }

        protected Exception Missing(string member)
        {
            return new NotSupportedException("stand-in: no Java member " + className + "." + member);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            InvokeStatic(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)InvokeStatic(methodName, args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)GetStaticField(fieldName);
        }

        private object InvokeStatic(string methodName, object[] args)
        {
            if (className == PopupsClass)
            {
                if (methodName == "openAlertDialog")
                {
                    OpenAlertDialog(args);
                    return null;
                }
                if (methodName == "openToast")
                {
                    Engine.Output("toast: " + args[0]);
                    return null;
                }
            }
            else if (className == IntentClass)
            {
                if (methodName == "createChooser")
                {
                    return CreateChooser((AndroidJavaObject)args[0], (string)args[1]);
                }
            }
            throw Missing(methodName);
        }

        private object GetStaticField(string fieldName)
        {
            if (className == IntentClass)
            {
                switch (fieldName)
                {
                    case "ACTION_SEND":
                        return ACTION_SEND;
                    case "EXTRA_TEXT":
                        return EXTRA_TEXT;
                    case "EXTRA_SUBJECT":
                        return EXTRA_SUBJECT;
                }
            }
            else if (className == UnityPlayerClass)
            {
                if (fieldName == "currentActivity")
                {
                    return new AndroidJavaObject(ActivityClass);
                }
            }
            throw Missing(fieldName);
        }

        // openAlertDialog(title, message, ok[, no | neutral, no], objectName): the labels between
        // the message and the object name say which buttons the dialog has.
        private void OpenAlertDialog(object[] args)
        {
            int labels = args.Length - 3;
            string[] kinds;
            if (labels == 1)
            {
                kinds = new[] { "ok" };
            }
            else if (labels == 2)
            {
                kinds = new[] { "ok", "no" };
            }
            else if (labels == 3)
            {
                kinds = new[] { "ok", "neutral", "no" };
            }
            else
            {
                throw new ArgumentException("openAlertDialog takes 1 to 3 button labels");
            }

            List<NativeDialog.Button> buttons = new List<NativeDialog.Button>();
            for (int i = 0; i < kinds.Length; i++)
            {
                buttons.Add(new NativeDialog.Button(kinds[i], (string)args[2 + i]));
            }
            NativeDialog.Open((string)args[0], (string)args[1], buttons, (string)args[args.Length - 1]);
        }
    }
}
