// Stand-in for the game's servers: the quest map's requests (main and daily quests, events, hotoke quests) and
// the sally, answered from the masters and the quests the user has reached. A sally records the quest under way,
// which /quest/resume then answers; the battle itself (forward, battle, finish) is not here.
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Event;
using Brasatia.Protocol.Event.Sally;
using Brasatia.Protocol.HotokeQuest;
using Brasatia.Protocol.HotokeQuest.Sally;
using Brasatia.Protocol.Quest;
using Brasatia.Protocol.Quest.Resume;
using Brasatia.Protocol.Quest.Sally;

namespace GameServer
{
    /// <summary>A quest the user has reached (main, daily, event or hotoke quest, as its master's keys say): the routes cleared and its missions.</summary>
    [Serializable]
    public class QuestRecord
    {
        public int area_id;
        public int event_id;
        public int hotoke_id;
        public int grade;
        public int quest_id;
        public int route_num;
        public List<ResponseQuestMainGradesQuestMission> mission = new List<ResponseQuestMainGradesQuestMission>();

        public bool Of(QuestMaster quest) =>
            area_id == quest.area_id && event_id == quest.event_id && hotoke_id == quest.hotoke_id && grade == quest.grade && quest_id == quest.quest_id;
    }

    /// <summary>The points the user holds in an event (a point event's).</summary>
    [Serializable]
    public class EventPointRecord
    {
        public int event_id;
        public int point;
    }

    public partial class UserRecord
    {
        /// <summary>The quests the user has reached.</summary>
        public List<QuestRecord> quest = new List<QuestRecord>();
        /// <summary>The main or daily quest last sallied.</summary>
        public ResponseQuestLatest quest_latest = new ResponseQuestLatest();
        /// <summary>The event quest last sallied.</summary>
        public ResponseEventLatest event_latest = new ResponseEventLatest();
        /// <summary>The points held in each event.</summary>
        public List<EventPointRecord> event_point = new List<EventPointRecord>();
    }

    public partial class Server
    {
        /// <summary>The quest is no longer held (a daily quest of another day, a hotoke quest out of its time): QuestModel's dialog.</summary>
        public const int StatusQuestNotHeld = 1002;

        partial void RegisterQuestRoutes()
        {
            Route<RequestQuest, ResponseQuest>("/quest/", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var today = TodaysDailyArea();
                return new ResponseQuest
                {
                    main = Master.QuestArea.Where(a => a.open_day == 0 && user.quest.Any(r => r.area_id == a.area_id))
                        .Select(a => new ResponseQuestMain { area_id = a.area_id, grades = MainGrades(user, a) }).ToList(),
                    daily = new ResponseQuestDaily
                    {
                        area_id = today?.area_id ?? 0,
                        quest = user.quest.Where(r => today != null && r.area_id == today.area_id)
                            .Select(r => new ResponseQuestDailyQuest { quest_id = r.quest_id, route_num = r.route_num, mission = r.mission.Select(m => new ResponseQuestDailyQuestMission { number = m.number, is_clear = m.is_clear }).ToList() }).ToList(),
                    },
                    latest = user.quest_latest,
                    party = user.party,
                };
            });
            Route<RequestQuestSally, ResponseQuestSally>("/quest/sally", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var quest = Master.Quest.FirstOrDefault(a => a.area_id == req.area_id && a.grade == req.grade && a.quest_id == req.quest_id);
                var area = Master.QuestArea.FirstOrDefault(a => a.area_id == req.area_id);
                if (quest != null && area.open_day != 0 && area != TodaysDailyArea())
                {
                    call.Status = StatusQuestNotHeld;
                    return null;
                }
                var party = user.party.FirstOrDefault(a => a.party_id == req.party_no);
                if (quest == null || party == null || area.open_day == 0 && !user.quest.Any(r => r.Of(quest)))
                {
                    call.Status = StatusParams;
                    return null;
                }
                user.quest_latest = new ResponseQuestLatest { area_id = quest.area_id, quest_id = quest.quest_id, grade = quest.grade };
                return new ResponseQuestSally { common = Sally(user, quest, party, PartyMembers(user, party)) };
            });
            Route<RequestEvent, ResponseEvent>("/event/", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                // Each held event's grades list the quests reached, the first quest of a grade reached from the start.
                return new ResponseEvent
                {
                    events = Master.Event.Where(Held).Select(a => new ResponseEventEvents
                    {
                        event_id = a.event_id,
                        grades = Enumerable.Range(1, a.grade_max).Select(grade => new ResponseEventEventsGrades
                        {
                            grade = grade,
                            quest = Master.EventQuest.Where(q => q.event_id == a.event_id && q.grade == grade).OrderBy(q => q.quest_id)
                                .Select((q, i) => (quest: q, record: user.quest.FirstOrDefault(r => r.Of(q)), first: i == 0))
                                .Where(q => q.record != null || q.first)
                                .Select(q => new ResponseEventEventsGradesQuest { quest_id = q.quest.quest_id, route_num = q.record?.route_num ?? 0 }).ToList(),
                        }).ToList(),
                        point = user.event_point.FirstOrDefault(p => p.event_id == a.event_id)?.point ?? 0,
                    }).ToList(),
                    latest = user.event_latest,
                    party = user.party,
                };
            });
            Route<RequestEventSally, ResponseEventSally>("/event/sally", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var quest = Master.EventQuest.FirstOrDefault(a => a.event_id == req.event_id && a.grade == req.grade && a.quest_id == req.quest_id);
                var party = user.party.FirstOrDefault(a => a.party_id == req.party_no);
                if (quest == null || party == null || !Master.Event.Any(a => a.event_id == quest.event_id && Held(a)))
                {
                    call.Status = StatusParams;
                    return null;
                }
                user.event_latest = new ResponseEventLatest { event_id = quest.event_id, quest_id = quest.quest_id, grade = quest.grade };
                return new ResponseEventSally
                {
                    common = Sally(user, quest, party, PartyMembers(user, party)),
                    events = new PointSallyEvents { use_consumable = new List<PointSallyEventsUse_consumable>() },
                };
            });
            Route<RequestHotokequest, ResponseHotokequest>("/hotokequest/", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                return new ResponseHotokequest
                {
                    active = Master.HotokeFocus.Where(Held).Select(focus => new ResponseHotokequestActive
                    {
                        hotoke_id = focus.hotoke_id,
                        quest = Master.HotokeQuest.Where(q => q.hotoke_id == focus.hotoke_id).OrderBy(q => q.quest_id).Select(q => new ResponseHotokequestActiveQuest
                        {
                            quest_id = q.quest_id,
                            mission = Master.HotokeQuestMission.Where(m => m.hotoke_id == q.hotoke_id && m.quest_id == q.quest_id).Select(m => new ResponseHotokequestActiveQuestMission
                            {
                                number = m.number,
                                is_clear = user.quest.FirstOrDefault(r => r.Of(q))?.mission.FirstOrDefault(a => a.number == m.number)?.is_clear ?? 0,
                            }).ToList(),
                        }).ToList(),
                    }).ToList(),
                };
            });
            Route<RequestHotokequestSally, ResponseHotokequestSally>("/hotokequest/sally", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var quest = Master.HotokeQuest.FirstOrDefault(a => a.hotoke_id == req.hotoke_id && a.quest_id == req.quest_id);
                if (quest == null)
                {
                    call.Status = StatusParams;
                    return null;
                }
                if (!Master.HotokeFocus.Any(a => a.hotoke_id == quest.hotoke_id && Held(a)))
                {
                    call.Status = StatusQuestNotHeld;
                    return null;
                }
                // A hotoke quest is fought by its hotoke alone, as the quest's master makes it (the client's own party of one).
                var hotoke = Master.Hotoke.First(a => a.hotoke_id == quest.hotoke_id);
                var member = new BattleMember { slot_id = 1, character_id = hotoke.hotoke_id, hp = hotoke.hp, hp_max = hotoke.hp, status = new List<BattleMemberStatus>() };
                var party = new UserParty { party_id = 0, name = "", leader_slot = 1 };
                return new ResponseHotokequestSally { common = Sally(user, quest, party, new List<BattleMember> { member }) };
            });
        }

        /// <summary>The daily area open today (its open_day bit is today's: Sunday 1 ... Saturday 64).</summary>
        AreaMaster TodaysDailyArea() => Master.QuestArea.FirstOrDefault(a => a.open_day == 1 << (int)DateTime.Now.DayOfWeek);

        static bool Held(EventMaster master) => InPeriod(master.start_at, master.end_at);
        static bool Held(HotokeFocusMaster master) => InPeriod(master.start_at, master.end_at);

        /// <summary>An area's grades that the user has reached: the quests reached, and the share of the grade's quests whose every route is cleared.</summary>
        List<ResponseQuestMainGrades> MainGrades(UserRecord user, AreaMaster area)
        {
            var grades = new List<ResponseQuestMainGrades>();
            for (int grade = 1; grade <= area.grade_max; grade++)
            {
                var quests = Master.Quest.Where(a => a.area_id == area.area_id && a.grade == grade).ToList();
                var reached = quests.Select(q => (quest: q, record: user.quest.FirstOrDefault(r => r.Of(q)))).Where(a => a.record != null).ToList();
                if (reached.Count == 0) continue;
                grades.Add(new ResponseQuestMainGrades
                {
                    grade = grade,
                    progress = reached.Count(a => a.record.route_num >= a.quest.route_num) * 100 / quests.Count,
                    quest = reached.Select(a => new ResponseQuestMainGradesQuest { quest_id = a.record.quest_id, route_num = a.record.route_num, mission = a.record.mission }).ToList(),
                });
            }
            return grades;
        }

        /// <summary>The party's members as a battle starts: each filled slot's hotoke at its hp, its jintsu gauge empty.</summary>
        List<BattleMember> PartyMembers(UserRecord user, UserParty party)
        {
            return party.slot.Where(a => a.hotoke_id != 0).Select(a => (slot: a, hotoke: user.hotoke.First(h => h.hotoke_id == a.hotoke_id)))
                .Select(a => new BattleMember { slot_id = a.slot.slot_id, character_id = a.hotoke.hotoke_id, hp = a.hotoke.battle_hp, hp_max = a.hotoke.battle_hp, gauge_max = GaugeMax(user, null, a.hotoke.hotoke_id), status = new List<BattleMemberStatus>() })
                .ToList();
        }

        /// <summary>
        /// Records the quest as under way (what /quest/resume answers, and the home screen's flag) on the route after
        /// the last one cleared, before its first move; answers the sally's common part. The enemies come with the
        /// battle, not here.
        /// </summary>
        static SallyCommon Sally(UserRecord user, QuestMaster quest, UserParty party, List<BattleMember> members)
        {
            var cleared = user.quest.FirstOrDefault(r => r.Of(quest))?.route_num ?? 0;
            var routeId = Math.Max(1, Math.Min(cleared + 1, quest.route_num));
            var member = new BattleMemberInfo { player = members, enemy = new List<BattleMember>() };
            user.quest_resume = new ResponseQuestResume
            {
                common = new ResumeCommon
                {
                    event_id = quest.event_id, hotoke_id = quest.hotoke_id, area_id = quest.area_id, grade = quest.grade, quest_id = quest.quest_id,
                    route_id = routeId, resume_status = 1, guest_id = quest.guest_id,
                    party = new ResumeCommonParty { party_no = party.party_id, name = party.name, leader_slot = party.leader_slot },
                    battle = new ResumeCommonBattle { member = member },
                },
                events = new PointResumeEvents { use_consumable = new List<PointResumeEventsUse_consumable>() },
            };
            user.home.is_quest_resume = 1;
            return new SallyCommon { route_id = routeId, guest_id = quest.guest_id, scene = new int[0], battle = new SallyCommonBattle { member = member } };
        }
    }
}
