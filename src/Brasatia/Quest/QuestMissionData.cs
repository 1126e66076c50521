/*
 * Adds the QuestMissionMaster record to a quest mission entry; QuestList reads master.number to
 * put each mission into its status image slot.
 */
using Brasatia;
using Brasatia.Protocol;
using Brasatia.Protocol.DataFormat;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Common.Master;
using CalbeTia.CommunicationProtocol;
using UnityEngine;
using UnityEngine.Events;
using CalbeTia;
using Brasatia.Protocol.Quest;
using Brasatia.Protocol.Quest.Sally;
using Brasatia.Protocol.DataFormat.UserData;
using Cysharp.Threading.Tasks;

namespace Brasatia.Quest
{
    public class QuestMissionData : AbstractQuestMissionData
    {
        public QuestMissionMaster master;
    }
}
