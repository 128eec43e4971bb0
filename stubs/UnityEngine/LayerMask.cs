// Stand-in for Unity's UnityEngine.LayerMask (the engine can't be had here); SetLayerName plays the project settings.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" }
        };

        public static int NameToLayer(string layerName)
        {
            foreach (var pair in names)
            {
                if (pair.Value == layerName)
                {
                    return pair.Key;
                }
            }
            return -1;
        }

        public static void SetLayerName(int layer, string name)
        {
            // Any int is taken here; Unity's layers run only from 0 to 31.
            names[layer] = name;
        }
    }
}
