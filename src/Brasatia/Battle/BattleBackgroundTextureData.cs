using System;
using UnityEngine;

namespace Brasatia.Battle
{
    /// <summary>
    /// Texture sets for the scrolling street: each building on a side draws one front/side pair
    /// picked from that side's list.
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/BattleBackgroundTextureData")]
    public class BattleBackgroundTextureData : ScriptableObject
    {
        [Serializable]
        public class BuildingTextures
        {
            public Texture front;
            public Texture side;
        }

        public BuildingTextures[] left;
        public BuildingTextures[] right;
    }
}
