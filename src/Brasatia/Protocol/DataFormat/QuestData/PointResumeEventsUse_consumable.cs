/*
 * Consumable entry with id, type and stock; same shape as PointSallyEventsUse_consumable.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class PointResumeEventsUse_consumable
    {
		public int consumable_id;
		public int consumable_type;
		public int stock;
    }
}
