// Stand-in for UnityEngine's RenderSettings: the scene's fog colour, kept only.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = Color.gray;
    }
}
