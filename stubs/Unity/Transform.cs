// Stand-in for the Unity engine: Transform (hierarchy, local and world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Vector3 localPos = Vector3.zero;
        [NonSerialized] internal Quaternion localRot = Quaternion.identity;
        [NonSerialized] internal Vector3 localScl = Vector3.one;
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get
            {
                return ReferenceEquals(parentT, null) ? localPos : parentT.TransformPoint(localPos);
            }
            set
            {
                localPos = ReferenceEquals(parentT, null) ? value : parentT.InverseTransformPoint(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                return ReferenceEquals(parentT, null) ? localRot : parentT.rotation * localRot;
            }
            set
            {
                localRot = ReferenceEquals(parentT, null) ? value : Quaternion.Inverse(parentT.rotation) * value;
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                // World scale here is the component-wise product of the local scales, ignoring
                // rotation, so it matches Unity only when no rotated parent has a non-uniform
                // scale.
                return ReferenceEquals(parentT, null) ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
            }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localRot * Vector3.Scale(localScl, point) + localPos;
            return ReferenceEquals(parentT, null) ? p : parentT.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = ReferenceEquals(parentT, null) ? point : parentT.InverseTransformPoint(point);
            Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Divide(v.x, localScl.x), Divide(v.y, localScl.y), Divide(v.z, localScl.z));
        }

        private static float Divide(float a, float b)
        {
            return Math.Abs(b) < 1e-12f ? 0f : a / b;
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT))
            {
                return;
            }
            for (Transform t = p; !ReferenceEquals(t, null); t = t.parentT)
            {
                if (ReferenceEquals(t, this))
                {
                    throw new InvalidOperationException("A transform cannot be its own ancestor.");
                }
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                if (!ReferenceEquals(p, null))
                {
                    Vector3 ps = p.lossyScale;
                    localScl = new Vector3(Divide(ws.x, ps.x), Divide(ws.y, ps.y), Divide(ws.z, ps.z));
                }
                else
                {
                    localScl = ws;
                }
            }
            if (!ReferenceEquals(p, null) && p.go.isAsset)
            {
                MarkAsset(go);
            }
            Engine.Sync(go);
        }

        private static void MarkAsset(GameObject g)
        {
            g.isAsset = true;
            foreach (Transform c in g.transform.children)
            {
                MarkAsset(c.go);
            }
        }

        // Links the hierarchy only: no world-pose keeping and no messages.
        internal void SetParentRaw(Transform p)
        {
            if (!ReferenceEquals(parentT, null))
            {
                parentT.children.Remove(this);
            }
            parentT = p;
            if (!ReferenceEquals(p, null))
            {
                p.children.Add(this);
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!ReferenceEquals(t.parentT, null))
                {
                    t = t.parentT;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here, while
            // Unity throws a UnityException.
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
