using UnityEngine;

namespace Brasatia.Battle
{
    /// <summary>
    /// 敵配置定義の一覧（バトルシーンに置かれるデータ）
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/BattleEnemyDefineDictionary")]
    public class BattleEnemyDefineDictionary : ScriptableObject
    {
    }
}
