/*
 * Holds the state of one quest sally as settable properties with no logic: the quest data for a
 * normal, event or character quest, flags for the quest kind, the party number and leader slot,
 * the server response for each sally kind, and party, equipment, member and seat lists. Nothing
 * here checks that the isEvent and isHotoke flags agree with which data or response is filled.
 */
using System.Collections.Generic;
using CalbeTia.Object;
using Brasatia.Protocol.DataFormat;
using Brasatia.Quest;
using Brasatia.Quest.Event;
using Brasatia.Protocol.Quest.Sally;
using Brasatia.Protocol.Event.Sally;
using Brasatia.Protocol.HotokeQuest.Sally;

namespace Brasatia.Quest {
    public class QuestSallyData : SingletonObject<QuestSallyData> {
        /// <summary>
        /// Three quest data properties, one per quest source, sit side by side, and readers pick
        /// among them.
        /// </summary>
        public QuestData questData { get; set; }
        public EventQuestData eventQuestData { get; set; }
        public CharacterQuestData charQuestData { get; set; }
        public bool isEvent { get; set; }
        public bool isHotoke { get; set; }
        public QuestType questType { get; set; }
        public int partyNo { get; set; }
        public int leader_slotNo { get; set; }

        public bool isFirstSally { get; set; }
        /// <summary>
        /// Each of these three responses comes from a separate protocol namespace, one per sally
        /// kind.
        /// </summary>
        public ResponseQuestSally response{ get; set; }
        public ResponseEventSally responseEvent{ get; set; }
        public ResponseHotokequestSally responseHotoke { get; set; }
        public List<HotokeData> partyData{ get; set; }
        public List<EquipData> equipData{ get; set; }
        public List<Brasatia.Protocol.DataFormat.QuestData.BattleMember> playerData { get; set; }
        /// <summary>
        /// These flags are plain bools and stay false until set.
        /// </summary>
        public bool isRetry { get; set; }
        public bool isQuestReturn { get; set; }
        public bool isLastTutorialSally { get; set; }
        public PartyData currentPartyData{ get; set; }
        public List<SeatData> seatData { get; set; }
    }
}
