/*
 * Resume reply wrapping one ResumeCommon in info.
 */
using System;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Quest.Resume
{
    [Serializable]
    public partial class ResponseQuestResume
    {
		public ResumeCommon info;
    }
}
