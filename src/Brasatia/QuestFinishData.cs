/*
 * Keeps the common part of the quest finish response and its point finish events as two
 * properties, with no logic.
 */
using CalbeTia.Object;
using Brasatia.Protocol.DataFormat;

namespace Brasatia {
    public class QuestFinishData : SingletonObject<QuestFinishData> {
        public Brasatia.Protocol.DataFormat.QuestData.FinishCommon reponseQuestFinishData{ get; set; }
        public Brasatia.Protocol.DataFormat.QuestData.PointFinishEvents pointFinishEvents { get; set; }
    }
}
