// Stand-in for TapticPlugin (device haptics): the device reports support and each impact prints a line.
using UnityEngine;

namespace TapticPlugin
{
    public enum ImpactFeedback
    {
        Light,
        Medium,
        Heavy
    }

    public static class TapticManager
    {
        public static bool IsSupport()
        {
            return true;
        }

        public static void Impact(ImpactFeedback feedback)
        {
            Debug.Log("Haptic: " + feedback);
        }
    }
}
