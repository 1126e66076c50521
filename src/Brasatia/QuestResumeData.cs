/*
 * Stores the quest resume response in a single property, with no further logic.
 */
using Brasatia.Protocol.DataFormat;
using Brasatia.Protocol.Quest.Resume;
using CalbeTia.Object;

namespace Brasatia {
    public class QuestResumeData : SingletonObject<QuestResumeData> {
        public ResponseQuestResume responseQuestResumeData { get; set; }
    }
}
