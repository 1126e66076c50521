/*
 * Shows one quest reward as a small icon, loaded through the required attacher from the item's
 * object id and type; Clear empties that image.
 */
using UnityEngine;

namespace Brasatia.Quest
{
	[RequireComponent(typeof(Brasatia.Common.CommonIconImageAttacher))]
	public class QuestRewardIconElement : Brasatia.Common.Element<Brasatia.Common.Master.QuestMaster.Item>
	{
		public override void Clear()
		{
			base.GetComponent<Brasatia.Common.CommonIconImageAttacher>().image.Clear();
		}
		public override void SetData(Brasatia.Common.Master.QuestMaster.Item data)
		{
			base.GetComponent<Brasatia.Common.CommonIconImageAttacher>().Load(data.object_id, data.object_type, Brasatia.Common.AssetBundleLoadImage.Size.small);
		}
	}
}
