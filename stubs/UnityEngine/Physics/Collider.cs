// Stand-in for UnityEngine's Collider: an axis-aligned box for the physics stand-in. A plain
// Collider is a unit box scaled by the transform.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // World box: centre and half size. Rotation is ignored.
        internal virtual void GetBox(out Vector3 center, out Vector3 half)
        {
            center = transform.position;
            half = Abs(transform.lossyScale) * 0.5f;
        }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }
}
