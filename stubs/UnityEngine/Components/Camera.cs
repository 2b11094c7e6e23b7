// Stand-in for Unity's UnityEngine.Camera and CameraClearFlags (engine stand-in): camera data, Camera.main
// and allCameras over the live cameras, and the screen/viewport/world conversions computed for real from
// the transform and a perspective (or orthographic) projection on Screen.width/height or the target texture.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask = -1;
        public int eventMask = -1;
        public float depth;
        public RenderTexture targetTexture;
        public bool allowHDR = true;
        public bool allowMSAA = true;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        float m_Aspect = -1f;

        public Camera()
        {
            s_All.Add(this);
        }

        static List<Camera> Live()
        {
            s_All.RemoveAll(c => c == null);
            var list = new List<Camera>();
            foreach (var c in s_All)
                if (c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy)
                    list.Add(c);
            list.Sort((a, b) => a.depth.CompareTo(b.depth));
            return list;
        }

        /// <summary>
        /// When no live camera is tagged MainCamera this stub falls back to the lowest-depth live
        /// camera, while Unity's Camera.main gives null in that case.
        /// </summary>
        public static Camera main
        {
            get
            {
                var live = Live();
                foreach (var c in live)
                    if (c.gameObject.CompareTag("MainCamera"))
                        return c;
                return live.Count > 0 ? live[0] : null;
            }
        }

        public static Camera[] allCameras => Live().ToArray();

        /// <summary>
        /// pixelRect, ViewportToScreenPoint, ScreenToViewportPoint and ViewportPointToRay are
        /// private in this stub but public members of Unity's Camera, so callers can't reach them
        /// here.
        /// </summary>
        Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, Math.Max(1f, rect.width * w), Math.Max(1f, rect.height * h));
            }
        }

        public float aspect
        {
            get
            {
                if (m_Aspect > 0f)
                    return m_Aspect;
                var r = pixelRect;
                return r.width / r.height;
            }
            set { m_Aspect = value; }
        }

        float HalfHeightAt(float z)
        {
            return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        Vector3 ToView(Vector3 world)
        {
            return Quaternion.Inverse(transform.rotation) * (world - transform.position);
        }

        Vector3 FromView(Vector3 view)
        {
            return transform.position + transform.rotation * view;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var v = ToView(position);
            float hh = HalfHeightAt(v.z);
            if (hh == 0f)
                hh = 1e-6f;
            float hw = hh * aspect;
            return new Vector3(v.x / hw * 0.5f + 0.5f, v.y / hh * 0.5f + 0.5f, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeightAt(position.z);
            float hw = hh * aspect;
            return FromView(new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z));
        }

        Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        Ray ViewportPointToRay(Vector3 position)
        {
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
            if (orthographic)
            {
                var o = FromView(new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane));
                return new Ray(o, transform.forward);
            }
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var dir = new Vector3(nx * t * aspect, ny * t, 1f);
            return new Ray(FromView(dir * nearClipPlane), (transform.rotation * dir).normalized);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        /// <summary>
        /// Render does nothing in this stub and draws nothing to the screen or targetTexture,
        /// unlike Unity, which renders the camera's view at once.
        /// </summary>
        public void Render()
        {
        }
    }
}
