// Stand-in for the Unity engine: Animator. Play(clip) plays a blank placeholder clip that moves
// nothing but sends the events its clip family has (Start, End at 90 %, Finish at the end).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives zero root motion in this stub, whatever the clip, unlike Unity's Animator, whose
    /// deltaPosition is the root-motion position change of the last evaluated frame.
    /// </summary>
    public class Animator : Behaviour
    {
        /// Clip lengths in seconds by clip name (set by the host; 1 s when missing).
        public static Dictionary<string, float> ClipLengths = new Dictionary<string, float>();

        [NonSerialized] private string clip;
        [NonSerialized] private float clipTime;
        [NonSerialized] private bool startSent;
        [NonSerialized] private bool endSent;
        [NonSerialized] private bool finishSent;
        [NonSerialized] private int version;

        public Vector3 deltaPosition
        {
            // Always Vector3.zero here, where Unity reports the root-motion movement of the last
            // evaluated frame.
            get { return Vector3.zero; }
        }

        public Quaternion deltaRotation
        {
            // Always the identity rotation here, where Unity reports the root-motion rotation of
            // the last evaluated frame.
            get { return Quaternion.identity; }
        }

        public void Play(string stateName)
        {
            clip = stateName;
            clipTime = 0f;
            startSent = false;
            endSent = false;
            finishSent = false;
            version++;
        }

        public void Rebind()
        {
            clip = null;
            version++;
        }

        // Start/End/Finish message prefix of a clip, and whether it loops.
        private static string Family(string name, out bool loop)
        {
            loop = false;
            if (name == "0_idle")
            {
                loop = true;
                return "Idle";
            }
            if (name.StartsWith("0_idle"))
            {
                loop = true;
                return "Fly";
            }
            if (name.Length >= 2 && name[1] == '_' && name[0] >= '1' && name[0] <= '6')
            {
                return "Wind";
            }
            if (name.StartsWith("7_"))
            {
                return "Landing";
            }
            if (name.StartsWith("8_"))
            {
                return "TakeOff";
            }
            return null;
        }

        private bool Send(string message, int v)
        {
            go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            return v == version && !destroyed;
        }

        // One animator update: due clip events, then OnAnimatorMove.
        internal void Tick(float dt)
        {
            int v = version;
            if (clip != null)
            {
                Advance(dt, v);
            }
            if (!destroyed && go.IsLive && go.activeInHierarchy)
            {
                go.SendMessage("OnAnimatorMove", SendMessageOptions.DontRequireReceiver);
            }
        }

        private void Advance(float dt, int v)
        {
            bool loop;
            string family = Family(clip, out loop);
            float length;
            if (!ClipLengths.TryGetValue(clip, out length))
            {
                length = 1f;
            }
            clipTime += dt;
            if (family == null)
            {
                return;
            }
            string finish = family == "Wind" ? "WinAnimationFinsh" : family + "AnimationFinish";
            if (!startSent)
            {
                startSent = true;
                if (!Send(family + "AnimationStart", v))
                {
                    return;
                }
            }
            for (int guard = 0; guard < 100; guard++)
            {
                if (!endSent && clipTime >= length * 0.9f - 1e-4f)
                {
                    endSent = true;
                    if (!Send(family + "AnimationEnd", v))
                    {
                        return;
                    }
                }
                if (finishSent || clipTime < length - 1e-4f)
                {
                    return;
                }
                finishSent = true;
                if (!Send(finish, v))
                {
                    return;
                }
                if (!loop || length <= 0f)
                {
                    return;
                }
                clipTime -= length;
                endSent = false;
                finishSent = false;
                if (!Send(family + "AnimationStart", v))
                {
                    return;
                }
            }
        }
    }
}
