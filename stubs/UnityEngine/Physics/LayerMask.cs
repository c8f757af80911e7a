// Stand-in for UnityEngine's LayerMask: a bit mask of layers, over a fixed layer table (Unity's
// built-in layers plus the ones this game uses).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// A fixed table stands in for the project's layer settings, so only these names resolve;
        /// any other name gives -1 and any other layer an empty name.
        /// </summary>
        static readonly Dictionary<int, string> Layers = new Dictionary<int, string>
        {
            { 0, "Default" },
            { 1, "TransparentFX" },
            { 2, "Ignore Raycast" },
            { 4, "Water" },
            { 5, "UI" },
            { 8, "Helipad" },
            { 9, "Item" },
            { 10, "Copter" },
            { 11, "Ground" },
            { 12, "Ground2" },
            { 13, "Pickup" }
        };

        int _mask;

        public int value { get { return _mask; } set { _mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask._mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { _mask = intVal }; }

        public static int NameToLayer(string layerName)
        {
            foreach (KeyValuePair<int, string> layer in Layers)
                if (layer.Value == layerName) return layer.Key;
            return -1;
        }

        public static string LayerToName(int layer)
        {
            string name;
            return Layers.TryGetValue(layer, out name) ? name : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
