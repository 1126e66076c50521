/*
 * Entry of FinishCommon.open, addressing a quest by event, area, grade and quest ids.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class FinishCommonOpen
    {
		public int event_id;
		public int area_id;
		public int grade;
		public int quest_id;
    }
}
