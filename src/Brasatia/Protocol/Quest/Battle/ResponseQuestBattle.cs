/*
 * Payloads for "/quest/battle": action, hotoke_id and target_slot go out, and the reply wraps a
 * BattleCommon in common.
 */
using System;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Quest.Battle
{
    [Serializable]
    public class RequestQuestBattle
    {
        public int action;
        public int hotoke_id;
        public int target_slot;
    }

    [Serializable]
    public class ResponseQuestBattle
    {
        public BattleCommon common;
    }
}
