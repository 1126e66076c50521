/*
 * Fills a popup with the current event's point item icon, name and held count, then passes the
 * event's point rewards to the node list with unreached rewards placed first. Show loads the
 * common sprite atlas and looks up the item name by matching the event ID against the point master
 * entries. It then stores the player's points on the list and hands it the output of RewardSort.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Quest.Event;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Brasatia.Quest.Event.Type2
{
    /// <summary>
    /// イベントポイント報酬を表示するポップアップ
    /// </summary>
    public class PointRewardPopup : Brasatia.Common.CommonPopup
    {
        #region quest item
        /// <summary>
        /// アイテムイメージ
        /// </summary>
        [HideInInspector]
        public Image itemIconImage;
        /// <summary>
        /// アイテム名
        /// </summary>
        [HideInInspector]
        public Text itemName;
        /// <summary>
        /// アイテム所持数
        /// </summary>
        [HideInInspector]
        public Text itemNum;
        #endregion

        public EventQuestPointRewardNodeList elementList;

        /// <summary>
        /// 報酬一覧を表示します
        /// </summary>
        public void Show(int playerEventPoint, List<EventPointRewardMaster> list, EventData eventData)
        {
            var asset = CalbeTia.AssetBundleManager.LoadAsset<UnityEngine.U2D.SpriteAtlas>(
            CalbeTia.AssetbundleID.COMMON, $"COMMON");

            // The sprite name is built from the event ID. For event ID 5 it looks up
            // "pointItem_5_big" in the COMMON atlas.
            itemIconImage.sprite = asset.GetSprite($"pointItem_{eventData.EventID}_big"); 
            // The name comes from the first EventPoint master entry whose point_id equals the
            // event ID.
            itemName.text = MasterDataManager.Data.EventPoint.Find(a => a.point_id == eventData.EventID).name;
            itemNum.text = eventData.Data.point.ToString();

            // 未達成の報酬を先に並べる
            elementList.playerEventPoint = playerEventPoint;
            // The player's points are set on the list before UpdateElement is called with the
            // sorted rewards.
            var rsList = RewardSort(list,playerEventPoint);
            elementList.UpdateElement(rsList, true);
        }


        /// <summary>
        /// Splits the rewards into two groups without reordering within either: rewards needing
        /// more points than the player has come first, then those already reached. For points [100,
        /// 300, 500] and a player at 300 the result is [500, 100, 300]. The two conditions are
        /// complementary, so every input entry appears exactly once, and an empty input gives an
        /// empty list.
        /// </summary>
        public List<EventPointRewardMaster> RewardSort(List<EventPointRewardMaster> rewardData, int playerEventPoint){
            List<EventPointRewardMaster> sortData = new List<EventPointRewardMaster>();
            
            sortData.AddRange(rewardData.Where(a => a.point > playerEventPoint));
            sortData.AddRange(rewardData.Where(a => a.point <= playerEventPoint));

            return sortData;
        }

    }
}
