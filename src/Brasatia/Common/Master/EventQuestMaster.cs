using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// イベントクエストマスタデータ（型の登録用）
    /// イベントクエストの行はQuestMasterとして読む（MasterData.EventQuest）
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class EventQuestMaster
    {
    }
}
