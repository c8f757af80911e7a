// Stand-in for UnityEngine's Shader: found by name; it shades nothing.
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
}
