/*
 * Pairs a quest mission master row with the inherited mission state, such as isClear.
 */
using Brasatia.Common.Master;

namespace Brasatia.Quest.Point
{

    public class PointQuestMissionData : AbstractQuestMissionData
    {
        public QuestMissionMaster master;

    }

}
