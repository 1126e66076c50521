using UnityEngine;

namespace Brasatia.Common
{
    /// <summary>
    /// 神通を表示する部品の基底　表示中のEquipDataを持つ（Album.AlbumEquipImageの所持品版）
    /// </summary>
    public class EquipImage : MonoBehaviour
    {
        EquipData equipData;

        public EquipData EquipData
        {
            get { return equipData; }
        }

        /// <summary>
        /// Keeps the data; the picture itself is drawn by the subclass. null is allowed.
        /// </summary>
        public virtual void Load(EquipData equipData)
        {
            this.equipData = equipData;
        }

        public virtual void Clear()
        {
            equipData = null;
        }
    }
}
