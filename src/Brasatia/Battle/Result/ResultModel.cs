/*
 * Builds the data the result screen shows. initialize() calls SendBattleResultRequest, which reads
 * the stored quest-finish response from QuestFinishData and copies mission clear states onto the
 * quest's mission data in QuestSallyData. initialize() then builds the player and party result
 * data. Character quests (isHotoke) skip the response's party: their single member is built from
 * master data.
 */
using System.Collections;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Quest;
using CalbeTia;
using Brasatia.Protocol.Quest.Finish;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Quest.Hotoke;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Protocol.Quest.Friend;

namespace Brasatia.Battle.Result
{
    public class ResultModel : BrasatiaModelBase
    {
        /// <summary>
        /// Set to true by SendBattleResultRequest; initialize() waits on it frame by frame. The
        /// request method runs synchronously, so the wait ends on the first check.
        /// </summary>
        private bool _initialized = false;
        public FinishCommon responseQuestFinish;
        public PointFinishEvents pointFinishEvents;
        public ResponseQuestFriend responseQuestFriend;
        public ResultCharData[] resultPartyData; // 遠征隊メンバー情報格納
        public ResultPlayerData resultPlayerData; // プレイヤー情報格納


        /// <summary>
        /// Takes the finish response and point events from QuestFinishData and converts the
        /// response's player section.
        /// </summary>
        public void CreateResultPlayer()
        {
            responseQuestFinish = SingletonObject<QuestFinishData>.Instance.reponseQuestFinishData;
            pointFinishEvents = SingletonObject<QuestFinishData>.Instance.pointFinishEvents;
            resultPlayerData = ResultPlayerData.CreateResultPlayerData(responseQuestFinish.player);
        }

        /// <summary>
        /// Needs responseQuestFinish to be set already, which initialize() does before calling
        /// this.
        /// </summary>
        public void CreateResultChar()
        {
            if (SingletonObject<QuestSallyData>.Instance.isHotoke)
            {
                CreateHotokeQuestResultChar();
                return;
            }

            // One entry per response slot. A slot with hotoke_id 0 is empty and stays null, so
            // readers of resultPartyData must expect nulls.
            resultPartyData = new ResultCharData[responseQuestFinish.party.slot.Count];
            var slot = responseQuestFinish.party.slot;
            for (var i = 0; i < resultPartyData.Length; i++)
            {
                if (slot[i].hotoke_id == 0)
                    resultPartyData[i] = null;
                else
                {
                    // Event ID is 0 when no event quest is set.
                    var eventId = SingletonObject<QuestSallyData>.Instance.eventQuestData != null
                        ? SingletonObject<QuestSallyData>.Instance.eventQuestData.GetMaster().event_id
                        : 0; 
                    resultPartyData[i] = ResultCharData.CreateResultCharData(slot[i], eventId);
                    // Every member whose hotoke_id matches mvh_hotoke_id is marked MVH.
                    resultPartyData[i].is_mvh = responseQuestFinish.party.mvh_hotoke_id == resultPartyData[i].hotoke_id;
                }
            }
        }

        /// <summary>
        /// Builds a single party slot from master data. It uses the quest's character and level and
        /// zero gained exp. Pollution is set to the character's pollution_max, so 50 shows as 50 /
        /// 50, and exp comes from the HotokeLevel row for that level.
        /// </summary>
        public void CreateHotokeQuestResultChar()
        {
            resultPartyData = new ResultCharData[1];
            for (int i = 0; i < resultPartyData.Length; i++)
            {
                QuestMaster questMaster = SingletonObject<QuestSallyData>.Instance.charQuestData.GetMaster();
                FinishCommonPartySlot finishData = new FinishCommonPartySlot();
                finishData.hotoke_id = questMaster.hotoke_id;
                finishData.level = questMaster.hotoke_level;
                finishData.get_exp = 0;
                finishData.pollution = MasterDataManager.Data.Hotoke
                    .Find(a => a.hotoke_id == finishData.hotoke_id)
                    .pollution_max;
                finishData.pollution_max = finishData.pollution;
                finishData.exp = MasterDataManager.Data.HotokeLevel
                    .Find(a => a.level == finishData.level).exp;

                resultPartyData[i] = ResultCharData.CreateHotokeQuestResultCharData(finishData);
            }
        }

        /// <summary>
        /// Order matters: mission states are applied first, then the player, then the party, which
        /// reads the response loaded earlier.
        /// </summary>
        public IEnumerator initialize()
        {
            _initialized = false;
            SendBattleResultRequest();
            while (!_initialized)
                yield return null;
            CreateResultPlayer();
            CreateResultChar();
        }

        private void SendBattleResultRequest()
        {
            var request = new RequestQuestFinish();
            responseQuestFinish = SingletonObject<QuestFinishData>.Instance.reponseQuestFinishData;
            pointFinishEvents = SingletonObject<QuestFinishData>.Instance.pointFinishEvents;

            // サーバー側から返ってきたミッション達成状況をセットする
            if (SingletonObject<QuestSallyData>.Instance.isHotoke)
            {
                List<HotokeQuestMissionData> missionList = SingletonObject<QuestSallyData>.Instance.charQuestData
                    .questMissionDataList;
                foreach (var mission in missionList)
                {
                    // Results are matched by mission number. A mission with no matching result
                    // keeps its previous state; otherwise isClear is the boolean conversion of
                    // clear_status, and the raw status is stored too.
                    var missionResult = responseQuestFinish.mission.Find(r => r.number == mission.master.number);
                    if (missionResult != null)
                    {
                        mission.isClear = System.Convert.ToBoolean(missionResult.clear_status);
                        mission.clearStatus = missionResult.clear_status;
                    }
                }
            }
            else
            {
                // Event quests use an empty list, so no mission state is updated for them.
                List<QuestMissionData> missionList =
                    SingletonObject<QuestSallyData>.Instance.isEvent ? new List<QuestMissionData>() :
                    SingletonObject<QuestSallyData>.Instance.questData.questMissionDataList;

                foreach (var mission in missionList)
                {
                    var missionResult =
                        responseQuestFinish.mission.Find(r => r.number == mission.master.number);
                    if (missionResult != null)
                    {
                        mission.isClear = System.Convert.ToBoolean(missionResult.clear_status);
                        mission.clearStatus = missionResult.clear_status;
                    }
                }
            }

            _initialized = true;
        }
    }
}
