/*
 * Payloads for "/quest/sally": the request picks area_id, grade, quest_id and party_no, and the
 * reply wraps a SallyCommon.
 */
using System;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Quest.Sally
{
    [Serializable]
    public class RequestQuestSally
    {
        public int area_id;
        public int grade;
        public int quest_id;
        public int party_no;
    }

    [Serializable]
    public class ResponseQuestSally
    {
        public SallyCommon common;
    }
}
