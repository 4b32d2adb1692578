// Stand-in for the dialog the native Android popup plugin shows on screen: keeps the one open
// dialog (a new one replaces it), and an answer closes it and sends OnOk / OnCancel / OnNeutral,
// with the answer's kind as argument, to the named object like Unity's SendMessage; the back key
// dismisses it and sends OnDismiss.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class NativeDialog
    {
        public class Button
        {
            public string Kind;   // "ok", "no" or "neutral"
            public string Label;

            public Button(string kind, string label)
            {
                Kind = kind;
                Label = label;
            }
        }

        public class Dialog
        {
            public string Title;
            public string Message;
            public List<Button> Buttons;
            public string ObjectName;
        }

        public static Dialog Current { get; private set; }

        internal static void Open(string title, string message, List<Button> buttons, string objectName)
        {
            Dialog dialog = new Dialog();
            dialog.Title = title;
            dialog.Message = message;
            dialog.Buttons = buttons;
            dialog.ObjectName = objectName;
            Current = dialog;
        }

        /// <summary>
        /// Presses the button of that kind; false when no dialog is open or it has no such button.
        /// </summary>
        public static bool Answer(string kind)
        {
            Dialog dialog = Current;
            if (dialog == null)
            {
                return false;
            }
            Button button = dialog.Buttons.Find(b => b.Kind == kind);
            if (button == null)
            {
                return false;
            }

            Close(dialog, MethodFor(kind), kind);
            return true;
        }

        /// <summary>The back key: closes the open dialog and sends OnDismiss.</summary>
        public static void Dismiss()
        {
            if (Current != null)
            {
                Close(Current, "OnDismiss", "dismiss");
            }
        }

        private static void Close(Dialog dialog, string method, string argument)
        {
            // Closed before the answer is sent, so a callback may open the next dialog.
            Current = null;

            GameObject target = GameObject.Find(dialog.ObjectName);
            if (target != null)
            {
                target.SendMessage(method, argument);
            }
        }

        public static void Clear()
        {
            Current = null;
        }

        private static string MethodFor(string kind)
        {
            if (kind == "ok")
            {
                return "OnOk";
            }
            if (kind == "neutral")
            {
                return "OnNeutral";
            }
            return "OnCancel";
        }
    }
}
