using System;
using UnityEngine;

namespace Brasatia.Battle
{
    /// <summary>
    /// 敵の配置定義。出現数ごとに、各敵ビューの位置と大きさを持つ
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/BattleEnemyDefine")]
    public class BattleEnemyDefine : ScriptableObject
    {
        [Serializable]
        public class Formation
        {
            public Vector3[] positions;
            public float scale = 1f;
        }

        /// <summary>
        /// Index 0 is for one enemy, index 1 for two, and so on.
        /// </summary>
        public Formation[] formations;

        /// <summary>
        /// Null when no layout is defined for that many enemies; the views then keep their
        /// places in the scene.
        /// </summary>
        public Formation GetFormation(int enemyCount)
        {
            if (formations == null || enemyCount <= 0 || formations.Length < enemyCount) return null;
            return formations[enemyCount - 1];
        }
    }
}
