using UnityEngine;

namespace Brasatia
{
    /// <summary>
    /// GameObject の拡張
    /// </summary>
    public static class ObjectExtension
    {
        /// <summary>
        /// Sets the layer of the object and of every child below it.
        /// </summary>
        public static void SetLayerRecursively(this GameObject self, int layer)
        {
            self.layer = layer;
            foreach (Transform child in self.transform)
            {
                child.gameObject.SetLayerRecursively(layer);
            }
        }
    }
}
