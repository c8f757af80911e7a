// Stand-in for UnityEngine's SphereCollider: boxed by the physics stand-in as a cube around the
// sphere (radius times the largest scale).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void GetBox(out Vector3 center, out Vector3 half)
        {
            Vector3 s = Abs(transform.lossyScale);
            float r = radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
            center = transform.TransformPoint(this.center);
            half = new Vector3(r, r, r);
        }
    }
}
