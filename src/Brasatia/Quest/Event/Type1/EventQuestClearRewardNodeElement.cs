/*
 * List row for one event clear reward, showing its icon, its reward name and the quest it belongs
 * to; EventQuestClearRewardNodeList toggles clearMark.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using UnityEngine.UI;
using UnityEngine;

namespace Brasatia.Quest.Event.Type1
{
    public class EventQuestClearRewardNodeElement : Element<EventQuestClearRewardMaster>
    {
        [SerializeField]
        public CommonIconImageAttacher icon;
        [SerializeField]
        public Text itemName;
        [SerializeField]
        public Text questName;
        public GameObject clearMark;

        public override void Clear()
        {
        }

        public override void SetData(EventQuestClearRewardMaster data)
        {
            Data = data;
            icon.Load((int)data.object_id, (int)data.object_type, AssetBundleLoadImage.Size.small);
            // Rewards of object_type 11 show only their name; all others append × and the
            // quantity.
            itemName.text = data.object_type == 11 ? MasterData.GetObjectName((int)data.object_id, (int)data.object_type) 
                                                    : MasterData.GetObjectName((int)data.object_id, (int)data.object_type) + "×" + data.object_quantity;

            // The quest id with the 階 suffix, then the name of the event quest master matched on
            // event_id, grade and quest_id.
            questName.text = data.quest_id.ToString() + "階    " + MasterDataManager.Data.EventQuest.Find(each => 
                each.event_id == data.event_id && each.grade == data.grade && each.quest_id == data.quest_id).name;
        }
    }
}
