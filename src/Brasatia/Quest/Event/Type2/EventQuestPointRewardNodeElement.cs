/*
 * One row of the event point reward list. SetData fills the reward's icon, name, required points,
 * quantity with its unit, and the event point icon from one master reward row. Clear does nothing,
 * so a row keeps its contents until SetData runs again; EventQuestPointRewardNodeList then reads
 * Data and clearMark.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using CalbeTia;

namespace Brasatia.Quest.Event.Type2
{
    public class EventQuestPointRewardNodeElement : Element<EventPointRewardMaster>
    {
        public CommonIconImageAttacher icon;
        public Text itemName;
        public Text requiredItemNum;

        public Text itemNum;

        public Text itemNumUnit;
        public Image pointItemIcon;
        public GameObject clearMark;

        public override void Clear()
        {

        }

        public override void SetData(EventPointRewardMaster data)
        {
            // Data must be set before the list reads it for the clear mark.
            Data = data;
            icon.Load( data.object_id , data.object_type, AssetBundleLoadImage.Size.small);
            itemName.text = MasterData.GetObjectName(data.object_id, data.object_type);
            requiredItemNum.text = data.point.ToString();
            itemNum.text = data.object_quantity.ToString();
            itemNumUnit.text = MasterData.GetObjectUnit(data.object_id, data.object_type);
            var spriteAtr = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, "COMMON");
            // The point icon follows the row's point_id, e.g. 3 gives "pointItem_3_small".
            pointItemIcon.sprite = spriteAtr.GetSprite(string.Format("pointItem_{0}_small", data.point_id));
        }
    }
}
