/*
 * Loads the quest top data from the server and keeps the main areas, today's daily area and the
 * last played position. It also sends sally requests for main, event, character and tutorial
 * quests. Initialize sends the top request and yields frames until the reply handler has run. The
 * main, event and character senders fill the QuestSallyData singleton, block input and send a
 * request. Their handlers store the reply and player data in that singleton, publish the common
 * part on OnReceiveSallyRequest, and release input. A status of 1002 opens a dialog that leads
 * back to the quest scene.
 */
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using CalbeTia.Object;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol;
using Brasatia.Protocol.DataFormat;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Event.Sally;
using Brasatia.Protocol.HotokeQuest.Sally;
using Brasatia.Protocol.Party;
using Brasatia.Protocol.Quest;
using Brasatia.Quest;
using Brasatia.Quest.Event;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.U2D;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;

namespace Brasatia.Quest
{
    public class QuestModel : BrasatiaModelBase
    {
        /// <summary>
        /// Emits the SallyCommon of each reply that is handled as a success; main, tutorial and
        /// character replies with other statuses do not signal it.
        /// </summary>
        public Subject<SallyCommon> OnReceiveSallyRequest = new Subject<SallyCommon>();

        /// <summary>
        /// ReseiveQuestRequest sets this whatever the reply status, so Initialize also ends after a
        /// failed request, with the area data left unchanged.
        /// </summary>
        bool _initialized;

        // 毎日クエストの戦場一覧.
        public AreaData DailyOpenArea { get; private set; }

        // メインクエストの戦場一覧.
        List<AreaData> areaList;
        /// <summary>
        /// Returns the stored list itself; it is null until a successful top reply has run
        /// SaveResponseMainQuest.
        /// </summary>
        public List<AreaData> AreaDataList { get { return areaList; } }

        // 毎日クエストデータ.
        Protocol.Quest.ResponseQuestDaily dailyQuest;

        /// <summary>
        /// Last played area, grade and quest, adjusted by SaveResponseLatest so that each field
        /// points at something selectable.
        /// </summary>
        public Protocol.Quest.ResponseQuestLatest latest;

        // 出撃時のデータ一時保存用
        public QuestSallyData questSallyData;

        /// <summary>
        /// ShowDialog shows this when a main or tutorial sally reply has status 1002;
        /// CHAR_QUEST_ERR_MSG does the same for character quests.
        /// </summary>
        public const string DAILY_QUEST_ERR_MSG = "日付が変わったため選択された\n曜日の鍛錬に出撃できませんでした。\n \n浄戦のTOP画面に戻ります。";
        public const string CHAR_QUEST_ERR_MSG = "追憶対象の仏が変わったため選択された\n追憶に出撃できませんでした。\n \n浄戦のTOP画面に戻ります。";

        /// <summary>
        /// 初期化.
        /// </summary>
        public IEnumerator Initialize()
        {
            _initialized = false;

            SendQuestTopRequest();

            // Polls once per frame; if the top reply never arrives, the coroutine never finishes.
            while (!_initialized)
            {
                yield return null;
            }
        }

        public void SendSallyRequest(QuestData questData,int partyNo)
        {
            // Until the sally tutorial flag is cleared, this fills part of the sally data with
            // isLastTutorialSally set, sends the tutorial request instead, and returns early.
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SALLY))
            {
                questSallyData = SingletonObject<QuestSallyData>.Instance;
                questSallyData.partyNo = partyNo;
                questSallyData.leader_slotNo = GetPartyData(partyNo).data.leader_slot;
                // isFirstSally is read before RouteNum advances. RouteNum then grows by one but
                // never past RouteMax: 0 with RouteMax 3 becomes 1, and 3 stays 3.
                questSallyData.isFirstSally = questData.RouteNum == 0;
                questSallyData.questData = questData;
                questSallyData.questData.RouteNum = Mathf.Min(questSallyData.questData.RouteNum + 1, questSallyData.questData.RouteMax());
                questSallyData.partyData = GetPartyHotokeList(partyNo);
                questSallyData.equipData = GetAllEquipList();
                questSallyData.isEvent = false;
                questSallyData.isHotoke = false;
                questSallyData.isLastTutorialSally = true;
                SendTutorialSally();
                return;
            }
            // The request uses IDs from the quest master rather than positions in the list.
            var request = new Protocol.Quest.Sally.RequestQuestSally();
            request.area_id = questData.GetMaster().area_id;
            request.quest_id = questData.GetMaster().quest_id;
            request.grade = questData.GetMaster().grade;
            request.party_no = partyNo;

            // The main path also stores the party and seat data and clears the event and character
            // quest fields.
            questSallyData = SingletonObject<QuestSallyData>.Instance;
            questSallyData.partyNo = partyNo;
            questSallyData.leader_slotNo = GetPartyData(partyNo).data.leader_slot;
            // The first-sally check again comes before the route advance.
            questSallyData.isFirstSally = questData.RouteNum == 0;
            questSallyData.questData = questData;
            questSallyData.questData.RouteNum = Mathf.Min(questSallyData.questData.RouteNum + 1, questSallyData.questData.RouteMax());
            questSallyData.partyData = GetPartyHotokeList(partyNo);
            questSallyData.equipData = GetAllEquipList();
            questSallyData.isEvent = false;
            questSallyData.isHotoke = false;
            questSallyData.isLastTutorialSally = false;
            questSallyData.currentPartyData = GetPartyData(partyNo);
            questSallyData.seatData = GetAllSeatList();
            questSallyData.eventQuestData = null;
            questSallyData.charQuestData = null;

            // Input stays blocked until ReseiveQuestSallyRequest releases it.
            SceneSystemManager.SetInputBlocking(true);
            Protocol.Quest.Sally.Protocol_QuestSally.Send(request, ReseiveQuestSallyRequest);
        }

        public void SendTutorialSally()
        {
            var request = new Brasatia.Protocol.Tutorial.Sally.RequestTutorialSally();
            request.flag = 512;

            Protocol.Tutorial.Sally.Protocol_TutorialSally.Send(request, ReceiveTutorialSally);

        }

        void ReceiveTutorialSally(ResponseCommon<Brasatia.Protocol.Tutorial.Sally.ResponseTutorialSally> res)
        {
            // The tutorial flag is updated before the status is checked, so it is set whatever the
            // reply status.
            GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.SALLY);
            if (res.status == 1)
            {
                // A main sally response is built around the tutorial reply's common part, so
                // questSallyData.response.common is filled as after a main sally.
                questSallyData.response = new Protocol.Quest.Sally.ResponseQuestSally();
                questSallyData.response.common = res.data.result.common;

                var sallyData = res.data.result;
                questSallyData.playerData = sallyData.common.battle.member.player;

                OnReceiveSallyRequest.OnNext(questSallyData.response.common);
            }
            else if (res.status == 1002)
            {
                ShowDialog(DAILY_QUEST_ERR_MSG);
            }
            else
            {
            }
            SceneSystemManager.SetInputBlocking(false);
        }

        public void SendEventSallyRequest(EventQuestData questData,int partyNo)
        {
            var request = new Brasatia.Protocol.Event.Sally.RequestEventSally();
            request.event_id = questData.GetMaster().event_id;
            request.quest_id = questData.GetMaster().quest_id;
            request.grade = questData.GetMaster().grade;
            request.party_no = partyNo;

            // Event sallies keep their quest in eventQuestData, and questData and charQuestData
            // are set to null.
            questSallyData = SingletonObject<QuestSallyData>.Instance;
            questSallyData.isEvent = true;
            questSallyData.isHotoke = false;
            questSallyData.isLastTutorialSally = false;
            questSallyData.partyNo = partyNo;
            questSallyData.leader_slotNo = GetPartyData(partyNo).data.leader_slot;
            questSallyData.isFirstSally = questData.RouteNum == 0;
            questSallyData.eventQuestData = questData;
            questSallyData.partyData = GetPartyHotokeList(partyNo);
            questSallyData.equipData = GetAllEquipList();
            questSallyData.currentPartyData = GetPartyData(partyNo);
            questSallyData.seatData = GetAllSeatList();
            questSallyData.questType = Quest.QuestType.Event;
            questSallyData.questData = null;
            questSallyData.charQuestData = null;

            SceneSystemManager.SetInputBlocking(true);
            Protocol.Event.Sally.Protocol_EventSally.Send(request, ReseiveEventSallyRequest);
        }

        void ReseiveEventSallyRequest(ResponseCommon<ResponseEventSally> res)
        {
            // The result is stored and published without a status check.
            questSallyData.responseEvent = res.data.result;

            var sallyData = res.data.result;
            questSallyData.playerData = sallyData.common.battle.member.player;

            OnReceiveSallyRequest.OnNext(res.data.result.common);

            SceneSystemManager.SetInputBlocking(false);
        }

        void ReseiveQuestSallyRequest(ResponseCommon<Brasatia.Protocol.Quest.Sally.ResponseQuestSally> res)
        {
            // Status 1 stores the result and 1002 opens the dialog back to the quest scene; any
            // other status only releases input.
            if (res.status == 1)
            {
                questSallyData.response = res.data.result;

                var sallyData = res.data.result;
                questSallyData.playerData = sallyData.common.battle.member.player;

                OnReceiveSallyRequest.OnNext(questSallyData.response.common);
            }
            else if (res.status == 1002)
            {
                ShowDialog(DAILY_QUEST_ERR_MSG);
            }
            else
            {
            }
            SceneSystemManager.SetInputBlocking(false);
        }

        public void SendCharQuestSallyRequest(CharacterQuestData questData)
        {
            var request = new Brasatia.Protocol.HotokeQuest.Sally.RequestHotokequestSally();
            request.hotoke_id = questData.FocusMaster.hotoke_id;
            request.quest_id = questData.QuestID();

            questSallyData = SingletonObject<QuestSallyData>.Instance;
            questSallyData.isEvent = false;
            questSallyData.isHotoke = true;
            questSallyData.isLastTutorialSally = false;
            // Character sallies use party number 0 and leader slot 1. Their party comes from
            // GetCharQuestHotokeList, so currentPartyData and seatData stay null.
            questSallyData.partyNo = 0;
            questSallyData.leader_slotNo = 1;
            questSallyData.isFirstSally = false;
            questSallyData.charQuestData = questData;

            questSallyData.partyData = GetCharQuestHotokeList(questData.FocusMaster.hotoke_id, questData.GetMaster().hotoke_level);
            questSallyData.equipData = GetAllEquipList();
            questSallyData.currentPartyData = null;
            questSallyData.seatData = null;
            questSallyData.questType = QuestType.Chara;
            questSallyData.eventQuestData = null;
            questSallyData.questData = null;

            SceneSystemManager.SetInputBlocking(true);
            Brasatia.Protocol.HotokeQuest.Sally.Protocol_HotokequestSally.Send(request, ReseiveHotokeQuestSallyRequest);
        }

        void ReseiveHotokeQuestSallyRequest(ResponseCommon<Brasatia.Protocol.HotokeQuest.Sally.ResponseHotokequestSally> res)
        {
            // Like the other handlers, this one releases input blocking once the reply is handled.
            if (res.status == 1)
            {
                questSallyData.responseHotoke = res.data.result;

                var sallyData = res.data.result.common;
                questSallyData.playerData = sallyData.battle.member.player;

                OnReceiveSallyRequest.OnNext(questSallyData.responseHotoke.common);
            }
            else if (res.status == 1002)
            {
                ShowDialog(CHAR_QUEST_ERR_MSG);
            }
            SceneSystemManager.SetInputBlocking(false);
        }

        void ShowDialog(string msg)
        {
            // The close and confirm buttons are both found by child name under DialogImage, and
            // both lead to HideDialog.
            var dialog = CommonDialog.ShowFixedDialog(msg);
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, "Common");

            var closeButton = dialog.transform.Find("DialogImage").transform.Find("CloseButton").GetComponent<Button>();
            closeButton.gameObject.SetActive(true);
            closeButton.onClick.AddListener(() =>
            {
                HideDialog(dialog);
            });

            var confirmButton = dialog.transform.Find("DialogImage").transform.Find("ConfirmButton").GetComponent<Button>();
            confirmButton.gameObject.SetActive(true);
            confirmButton.onClick.AddListener(() =>
            {
                HideDialog(dialog);
            });

            // The confirm button gets the back button sprites from the Common atlas for its
            // normal, highlighted, pressed and disabled looks.
            confirmButton.GetComponent<Image>().sprite = atlas.GetSprite("back_btn_big");

            // SpriteState is a struct, so it is copied, changed and then assigned back to take
            // effect.
            var state = confirmButton.spriteState;
            state.highlightedSprite = atlas.GetSprite("back_btn_big");
            state.pressedSprite = atlas.GetSprite("back_btn_big_tap");
            state.disabledSprite = atlas.GetSprite("back_btn_big_done");
            confirmButton.spriteState = state;
        }
        
        void HideDialog(GameObject dialogObject)
        {
            // The scene change is requested before the dialog object is destroyed.
            SceneSystemManager.ChangeScene(SceneID.QUEST);
            GameObject.Destroy(dialogObject);
        }

        /// <summary>
        /// クエストTOPの情報を取得
        /// </summary>
        void SendQuestTopRequest()
        {
            var request = new Brasatia.Protocol.Quest.RequestQuest();
            Brasatia.Protocol.Quest.Protocol_Quest.Send(request, ReseiveQuestRequest);
        }

        void ReseiveQuestRequest(ResponseCommon<Brasatia.Protocol.Quest.ResponseQuest> res)
        {
            // Hotoke, equipment and seat data come from the GameData singleton and the rest comes
            // from the reply. SaveResponseDailyQuest must run before SaveResponseLatest, which
            // reads DailyOpenArea.
            if (res.status == 1)
            {
                SaveResponseHotoke(SingletonObject<GameData>.Instance.hotoke);
                SaveResponsEquip(SingletonObject<GameData>.Instance.equip);
                SaveResponsSeat(SingletonObject<GameData>.Instance.seat);
                SaveResponseParty(res.data.result.party);
                SaveResponseMainQuest(res.data.result.main);
                SaveResponseDailyQuest(res.data.result.daily);
                SaveResponseLatest(res.data.result.latest);
            }
            _initialized = true;
        }

        public void SendProtocolEvent(UnityAction<EventData> callback)
        {
            SceneSystemManager.SetInputBlocking(true);
            var request = new Brasatia.Protocol.Event.RequestEvent();

            Brasatia.Protocol.Event.Protocol_Event.Send(request, (ResponseCommon<Brasatia.Protocol.Event.ResponseEvent> res) => {
                // Only the first event in the reply is used, so the reply must hold at least one
                // event.
                var eventData = new EventData(res.data.result.events[0].event_id, res.data.result.events[0]);
                callback.Invoke(eventData);

                SceneSystemManager.SetInputBlocking(false);
            });
        }
        public void SendProtocolHotoke(UnityAction<Hotoke.HotokeData> callback)
        {
            SceneSystemManager.SetInputBlocking(true);

            var request = new Brasatia.Protocol.HotokeQuest.RequestHotokequest();

            Brasatia.Protocol.HotokeQuest.Protocol_Hotokequest.Send(request, (ResponseCommon<Brasatia.Protocol.HotokeQuest.ResponseHotokequest> res) =>
            {
                // The callback runs once for each active entry, each time with the whole result.
                // An empty list gives no call, but input is still released.
                res.data.result.active.ForEach(each => 
                {
                    callback.Invoke(new Hotoke.HotokeData(each.hotoke_id, res.data.result));
                });

                SceneSystemManager.SetInputBlocking(false);
            });
        }

        void SaveResponseLatest(Brasatia.Protocol.Quest.ResponseQuestLatest latest)
        {
            this.latest = latest;
            // Missing values are raised to 1, so area 0 becomes 1. If that area's master has a
            // nonzero open_day, the position moves to today's daily area.
            this.latest.area_id = Mathf.Max(this.latest.area_id, 1);
            var areaMaster = MasterDataManager.Data.QuestArea.Find(each => { return each.area_id == this.latest.area_id; });
            if (areaMaster.open_day != 0)
            {
                if (this.latest.area_id != DailyOpenArea.AreaID)
                {
                    this.latest.area_id = DailyOpenArea.AreaID;
                }
            }
            this.latest.grade = Mathf.Max(this.latest.grade, 1);
            // A quest ID of 0 becomes the smallest quest_id of that area in the quest master,
            // which expects the area to have at least one quest there.
            if (this.latest.quest_id == 0)
            {
                this.latest.quest_id = MasterDataManager.Data.Quest.Where(each => each.area_id == this.latest.area_id).OrderBy(each => each.quest_id).First().quest_id;
            }
            
        }

        /// <summary>
        /// デイリー
        /// </summary>
        /// <param name="response"></param>
        void SaveResponseDailyQuest(Brasatia.Protocol.Quest.ResponseQuestDaily response)
        {
            var systemTime = SingletonMonoBehaviour<TimeSystemManager>.Instance.Now;
            var dayOfWeek = systemTime.DayOfWeek;
            // Today's weekday is mapped by GetOpenDayNum and matched for equality with open_day.
            // On a Wednesday, the area whose open_day is 8 becomes DailyOpenArea.
            DailyOpenArea = new AreaData(MasterDataManager.Data.QuestArea.Find(each => each.open_day == GetOpenDayNum(dayOfWeek)).area_id, response);
        }

        public int GetOpenDayNum(DayOfWeek dayOfWeek)
        {
            // Sunday through Friday each get their own power of two, from 1 to 32; Saturday falls
            // into the default, 64.
            switch (dayOfWeek)
            {
                case DayOfWeek.Sunday: return 1;
                case DayOfWeek.Monday: return 2;
                case DayOfWeek.Tuesday: return 4;
                case DayOfWeek.Wednesday: return 8;
                case DayOfWeek.Thursday: return 16;
                case DayOfWeek.Friday: return 32;
                default: return 64;
            }
        }

        /// <summary>
        /// メイン
        /// </summary>
        /// <param name="res"></param>
        void SaveResponseMainQuest(List<Brasatia.Protocol.Quest.ResponseQuestMain> res)
        {
            var masters = MasterDataManager.Data.QuestArea;
            // Builds one AreaData per area master, in master order. Areas with no entry in the
            // reply get null from Find.
            areaList = masters.Select(m => { return new AreaData(m.area_id, res.Find(r => r.area_id == m.area_id)); }).ToList();
        }

        /// <summary>
        /// 戦場情報を取得
        /// </summary>
        /// <param name="areaID"></param>
        /// <returns></returns>
        public AreaData GetAreaData(int areaID)
        {
            // Returns null when no area matches.
            return areaList.Find(each => each.GetMaster().area_id == areaID);
        }

        public List<HotokeData> GetCharQuestHotokeList(int hotoke_id, int level)
        {
            // Builds a six-slot party with the given hotoke in the first slot and null in the
            // other five.
            var hotokeList = new List<HotokeData>();

            var hotokedata = new UserHotoke();

            hotokedata.hotoke_id = hotoke_id;
            hotokedata.level = level;
            // Exp is one below the exp that the level master holds for level 51, and pollution
            // starts at its master maximum.
            hotokedata.exp = MasterDataManager.Data.HotokeLevel.Find(a=> a.level == 51).exp - 1;
            hotokedata.pollution = MasterDataManager.Data.Hotoke.Find(a => a.hotoke_id == hotoke_id).pollution_max;
            hotokedata.pollution_max = MasterDataManager.Data.Hotoke.Find(a => a.hotoke_id == hotoke_id).pollution_max;

            hotokeList.Add(new HotokeData(hotokedata));

            hotokeList.Add(null);
            hotokeList.Add(null);
            hotokeList.Add(null);
            hotokeList.Add(null);
            hotokeList.Add(null);

            return hotokeList;
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        protected override void Release()
        {
        }
    }
}
