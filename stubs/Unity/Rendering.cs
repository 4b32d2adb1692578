// Stand-in for the Unity engine: Renderer, MeshRenderer, TrailRenderer, Material, Shader, Texture2D,
// Camera (perspective and orthographic conversions) and UnityEngine.Rendering.ShadowCastingMode.
// Nothing is drawn; these hold the state the scripts set and read.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}

namespace UnityEngine
{
    public class Shader : Object
    {
        private static Dictionary<string, Shader> known = new Dictionary<string, Shader>();

        /// The shader of that name (every name exists: nothing is drawn).
        public static Shader Find(string name)
        {
            Shader s;
            if (!known.TryGetValue(name, out s) || s.destroyed)
            {
                s = new Shader();
                s.name = name;
                known[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();

        public Color color = Color.white;
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            color = source.color;
            shader = source.shader;
            floats = new Dictionary<string, float>(source.floats);
            name = source.name;
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        internal override Object CloneObject()
        {
            Material m = new Material(this);
            return m;
        }
    }

    public class Texture2D : Object
    {
    }

    public class Renderer : Component
    {
        // The material in use; the first read of `material` makes this renderer its own copy.
        internal Material mat;
        [NonSerialized] internal bool ownsMaterial;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;

        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    mat = ReferenceEquals(mat, null) ? new Material(Shader.Find("Standard")) : new Material(mat);
                    ownsMaterial = true;
                }
                return mat;
            }
            set
            {
                mat = value;
                ownsMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        /// Removes the trail drawn so far (nothing is drawn here, so there is nothing to remove).
        public void Clear()
        {
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        private void Half(float depth, out float halfWidth, out float halfHeight)
        {
            if (orthographic)
            {
                halfHeight = orthographicSize;
            }
            else
            {
                halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
            }
            halfWidth = halfHeight * aspect;
        }

        /// (0,0) bottom left to (1,1) top right; z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hw;
            float hh;
            Half(local.z, out hw, out hh);
            if (Math.Abs(hw) < 1e-9f || Math.Abs(hh) < 1e-9f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(0.5f + local.x / (2f * hw), 0.5f + local.y / (2f * hh), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hw;
            float hh;
            Half(position.z, out hw, out hh);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
            return transform.position + transform.rotation * local;
        }

        /// A ray from the near plane through the screen point (pixels, origin bottom left).
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 vp = new Vector3(position.x / Screen.width, position.y / Screen.height, nearClipPlane);
            Vector3 origin = ViewportToWorldPoint(vp);
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
    }
}
