/*
 * Consumable entry with id, type and stock, matching the resume variant field for field.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class PointSallyEventsUse_consumable
    {
		public int consumable_id;
		public int consumable_type;
		public int stock;
    }
}
