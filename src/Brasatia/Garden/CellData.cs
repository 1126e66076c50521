/*
 * One grid cell: the object it displays and whether it starts out movable.
 */
using UnityEngine;

namespace Brasatia.Garden
{
    /// <summary>
    /// グリッド表示の一セル。flagは初期状態で移動可能かどうか
    /// </summary>
    public class CellData
    {
        public GameObject obj;
        public bool flag;
    }
}
