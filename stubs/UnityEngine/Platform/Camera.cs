// Stand-in for Unity's Camera: stored settings and a plain perspective/orthographic projection from the camera's transform onto the Screen.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        const float near = 0.3f;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; }
        public Color backgroundColor { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }

        // first enabled camera tagged MainCamera, else none
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // half extents of the view at distance z along the camera's forward
        Vector2 Half(float z)
        {
            float aspect = (float)Screen.width / Screen.height;
            float hy = orthographic ? orthographicSize : System.MathF.Tan(fieldOfView * System.MathF.PI / 360f) * z;
            return new Vector2(hy * aspect, hy);
        }

        // screen x,y in pixels and z = distance in front of the camera
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var h = Half(p.z);
            var local = new Vector3((p.x / Screen.width * 2 - 1) * h.x, (p.y / Screen.height * 2 - 1) * h.y, p.z);
            return transform.TransformPoint(local);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = transform.InverseTransformPoint(p);
            var h = Half(local.z);
            return new Vector3((local.x / h.x + 1) * 0.5f * Screen.width, (local.y / h.y + 1) * 0.5f * Screen.height, local.z);
        }

        // starts on the near plane
        public Ray ScreenPointToRay(Vector3 p)
        {
            var from = ScreenToWorldPoint(new Vector3(p.x, p.y, near));
            var dir = orthographic ? transform.forward : (from - transform.position).normalized;
            return new Ray(from, dir);
        }
    }
}
