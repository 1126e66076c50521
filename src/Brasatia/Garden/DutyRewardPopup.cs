/*
 * Popup that lists duty rewards. Start wires both close buttons to destroy the whole popup. For
 * each reward, SetItem creates a node under the list, loads its icon from type and id, and shows
 * the quantity. It also appends one summary line per reward to itemText, and an empty list adds
 * nothing.
 */
using CalbeTia;
using Cysharp.Threading.Tasks;
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
    /// <summary>
    /// クエストの到達度報酬のポップアップ
    /// </summary>
    public class DutyRewardPopup : MonoBehaviour
    {
        public Button circleCloseButton;
        public Button roundedCornersCloseButton;

        public GameObject rewardItemNode;
        public Transform rewardItemListObj;

        public Text itemText;

        private void Start()
        {
            circleCloseButton.onClick.AddListener(() =>
            {
                OnClose();
            });

            roundedCornersCloseButton.onClick.AddListener(() =>
            {
                OnClose();
            });

        }

        /// <summary>
        /// アイテム設定
        /// </summary>
        /// <param name="info">報酬一覧</param>
        public void SetItem(List<RewardInfo> info)
        {
            foreach (var itemInfo in info)
            {
                // The node prefab needs a RewardItem component, because GetComponent's result is
                // used right away.
                RewardItem rewardItem = Instantiate(rewardItemNode, rewardItemListObj).GetComponent<RewardItem>();

                rewardItem.itemIcon.SetData(itemInfo.object_type, itemInfo.object_id);
                rewardItem.itemIcon.Load();

                rewardItem.itemNumText.text = "×" + itemInfo.object_quantity;

                itemText.text += (itemText.text != string.Empty ? "\n" : string.Empty) +

                                rewardItem.itemIcon.GetItemName() + "×" + itemInfo.object_quantity + "　獲得!";
            }
        }

        private string SetRewardImage(int type, int id)
        {
            var itemIcon = new RewardIconImage();

            itemIcon.SetData(type, id);
            itemIcon.Load();

            return  itemIcon.GetItemName();

        }


        private void OnClose()
        {
            Destroy(gameObject);
        }

    }
}
