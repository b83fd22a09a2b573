// Stand-in for the game engine's Camera (UnityEngine): always orthographic, full-screen viewport;
// plain working replacement, not the vendor's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal static List<Camera> all = new List<Camera>();

        public float orthographicSize { get; set; } = 5f;

        public Camera()
        {
            all.Add(this);
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // First enabled camera on an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in all)
                {
                    if (c.IsUsable && c.go.tag == "MainCamera")
                        return c;
                }
                return null;
            }
        }

        internal bool IsUsable
        {
            get { return !destroyed && go != null && enabled && go.IsLive; }
        }

        // x, y in 0..1 across the view; z = distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 rel = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = 2f * orthographicSize;
            return new Vector3(rel.x / (h * aspect) + 0.5f, rel.y / h + 0.5f, rel.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = 2f * orthographicSize;
            Vector3 rel = new Vector3((position.x - 0.5f) * h * aspect, (position.y - 0.5f) * h, position.z);
            return transform.position + transform.rotation * rel;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        // Orthographic: starts at the screen point on the camera plane, looks along the camera's forward.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }
}
