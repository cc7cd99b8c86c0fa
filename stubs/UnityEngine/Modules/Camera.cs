// Stand-in for Unity's Camera (UnityEngine): settings as plain data and a fixed full-screen projection; renders nothing.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }

        public static Camera main =>
            Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera"));

        public void Render() { }

        // Half height and half width of the view at distance z.
        Vector2 Half(float z)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(h * Screen.width / Screen.height, h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 h = Half(l.z);
            return new Vector3((l.x / h.x + 1f) * 0.5f * Screen.width, (l.y / h.y + 1f) * 0.5f * Screen.height, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 h = Half(position.z);
            Vector3 l = new Vector3((position.x / Screen.width * 2f - 1f) * h.x, (position.y / Screen.height * 2f - 1f) * h.y, position.z);
            return transform.position + transform.rotation * l;
        }
    }
}
