/*
 * Sally counterpart of PointResumeEvents, holding only the consumable list and no point info.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class PointSallyEvents
    {
		public List<PointSallyEventsUse_consumable> use_consumable;
    }
}
