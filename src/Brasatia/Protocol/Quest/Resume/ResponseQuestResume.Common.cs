/*
 * Payloads for "/quest/resume": an empty serializable request and a partial reply holding a
 * ResumeCommon and PointResumeEvents.
 */
using System;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Quest.Resume
{
    [Serializable]
    public class RequestQuestResume
    {
    }

    public partial class ResponseQuestResume
    {
        public ResumeCommon common;
        public PointResumeEvents events;
    }
}
