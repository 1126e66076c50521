/*
 * Pairs consumable usage entries with point info; its point info keeps only point_base, without a
 * rank bonus.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class PointResumeEvents
    {
		public List<PointResumeEventsUse_consumable> use_consumable;
		public PointResumeEventsPoint_info point_info;
    }
}
