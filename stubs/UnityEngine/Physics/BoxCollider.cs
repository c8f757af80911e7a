// Stand-in for UnityEngine's BoxCollider: centre and size, times the lossy scale.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void GetBox(out Vector3 center, out Vector3 half)
        {
            center = transform.TransformPoint(this.center);
            half = Abs(Vector3.Scale(transform.lossyScale, size)) * 0.5f;
        }
    }
}
