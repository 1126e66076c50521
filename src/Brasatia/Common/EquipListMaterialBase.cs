/*
 * Holds the scene references an EquipListBase subclass works with: the icon prefab, the parent for
 * new icons, an optional sort button group and the buffer of icons created so far.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    public abstract class EquipListMaterialBase : MonoBehaviour
    {
        /// <summary>
        /// 武具リストビュー
        /// </summary>
        public EquipImage equipIconPref;
        /// <summary>
        /// アイコンをぶら下げる親オブジェクト
        /// </summary>
        public GameObject equipIconHolder;

        public Button returnButton;

        public SortButtonGroup sortButton;
        public List<EquipImage> equipIconBuffer = new List<EquipImage>();
    }
}
