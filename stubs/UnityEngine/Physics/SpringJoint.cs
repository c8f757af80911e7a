// Stand-in for UnityEngine's SpringJoint: keeps its spring value; it pulls nothing.
namespace UnityEngine
{
    public class SpringJoint : Component
    {
        public float spring { get; set; } = 10f;
    }
}
