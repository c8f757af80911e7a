// Stand-in for UnityEngine's Camera: one plain perspective projection from the transform's
// position and rotation onto the Screen's pixels. Render draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public int cullingMask { get; set; } = -1;

        // The first enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (!cam.enabled) continue;
                    if (cam.CompareTag("MainCamera")) return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        public void Render() { }

        float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        // Screen pixels (x, y) and depth z along the view direction.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Quaternion rot = transform.rotation;
            Vector3 d = position - transform.position;
            float z = Vector3.Dot(d, rot * Vector3.forward);
            float x = Vector3.Dot(d, rot * Vector3.right) / (z * TanHalf * Aspect);
            float y = Vector3.Dot(d, rot * Vector3.up) / (z * TanHalf);
            return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + ViewDirection(position) * position.z;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, ViewDirection(position));
        }

        // The direction through a screen pixel, scaled to one unit of depth.
        Vector3 ViewDirection(Vector3 position)
        {
            Quaternion rot = transform.rotation;
            float x = (position.x / Screen.width * 2f - 1f) * TanHalf * Aspect;
            float y = (position.y / Screen.height * 2f - 1f) * TanHalf;
            return rot * Vector3.forward + rot * Vector3.right * x + rot * Vector3.up * y;
        }
    }
}
