/*
 * Holds the scene references for one item row in an exchange confirmation: its icon, name, and
 * owned counts before and after.
 */
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Shop
{
    public class ItemInfo : MonoBehaviour
    {
        //アイテムアイコン
        public CommonIconImageAttacher exchangeItemIcon;
        //交換アイテム名
        public Text exchangeItemName;
        //現在の所持数
        public Text currentItemNum;
        //交換後の所持数
        public Text afterItemNum;
    }
}
