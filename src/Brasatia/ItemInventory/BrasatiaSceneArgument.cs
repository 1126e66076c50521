/*
 * Holds one static processing type that screens write before changing scene; static storage lets
 * it outlive the scene switch, and it starts as None.
 */
using UnityEngine;

namespace Brasatia.ItemInventory
{
    /// <summary>
    /// シーン遷移引数として扱うデータ
    /// </summary>
    public class BrasatiaSceneArgument
    {
        // 処理のタイプ
        public enum ProcessingType
        {
            None,
            Exchange,
            FurnitureBuy,
            Hotoke,
            Equip,
            Purif,
            AlbumStory
        }

        // プロセスのタイプ
        public static ProcessingType processingType = ProcessingType.None;
    }
}
