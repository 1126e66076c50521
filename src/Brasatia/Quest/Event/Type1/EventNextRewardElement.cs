/*
 * Shows one event clear reward as a small icon and a label made of its object name, a × sign and
 * the quantity, for example a name followed by × 3.
 */
using MasterEventQuestClearReward = Brasatia.Common.Master.EventQuestClearRewardMaster;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;

namespace Brasatia.Quest.Event.Type1
{
    public class EventNextRewardElement : MonoBehaviour
    {
        public CommonIconImageAttacher icon;
        public Text itemName;

        public void SetData(MasterEventQuestClearReward master)
        {
            icon.Load((int)master.object_id, (int)master.object_type,AssetBundleLoadImage.Size.small);
            itemName.text = MasterData.GetObjectName((int)master.object_id, (int)master.object_type) +" × "+ master.object_quantity;
        }
    }
}
