using UnityEngine;

namespace Brasatia.Battle
{
    /// <summary>
    /// AnimationCurve の拡張
    /// </summary>
    public static class AnimationCurveExtension
    {
        /// <summary>
        /// Removes every key, leaving an empty curve to be rebuilt with AddKey.
        /// </summary>
        public static void RemoveAllKey(this AnimationCurve curve)
        {
            for (int i = curve.length - 1; i >= 0; i--)
            {
                curve.RemoveKey(i);
            }
        }
    }
}
