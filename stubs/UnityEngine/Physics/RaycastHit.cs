// Stand-in for UnityEngine's RaycastHit: what Physics.Raycast found.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }

        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody body = rigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }
    }
}
