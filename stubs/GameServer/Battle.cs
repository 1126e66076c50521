// Stand-in for the game's servers: the battle of the quest under way (main and daily quests, events, hotoke quests):
// moving on along its route, the fights with the enemies that the server's own rows ("QuestSquareEnemy" in
// master.json) put on its squares, the finish that grants what the masters name and judges the quest's missions (a main
// quest's by the server's own rows "QuestMissionRule", a hotoke quest's by its mission master), and the helper's friend request.
// The battle keeps to the plainest rules: every blow hits for the attacker's attack, a jintsu does what its skill
// effect row says; which side is left standing follows from the seeded numbers.
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using Brasatia;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Event.Battle;
using Brasatia.Protocol.Event.Finish;
using Brasatia.Protocol.Event.Forward;
using Brasatia.Protocol.HotokeQuest.Battle;
using Brasatia.Protocol.HotokeQuest.Finish;
using Brasatia.Protocol.HotokeQuest.Forward;
using Brasatia.Protocol.Quest.Battle;
using Brasatia.Protocol.Quest.Finish;
using Brasatia.Protocol.Quest.Forward;
using Brasatia.Protocol.Quest;
using Brasatia.Protocol.Quest.Friend;
using UnityEngine;

namespace GameServer
{
    /// <summary>One enemy on a quest's square: its slot, its hp and attack, and the exp it gives when beaten.</summary>
    public class QuestSquareEnemyRow
    {
        public int area_id { get; set; }
        public int event_id { get; set; }
        public int hotoke_id { get; set; }
        public int quest_id { get; set; }
        public int square_id { get; set; }
        public int slot_id { get; set; }
        public int enemy_id { get; set; }
        public int hp { get; set; }
        public int atk { get; set; }
        public int exp { get; set; }
    }

    /// <summary>How the server judges one mission of a main or daily quest (its title and reward are the QuestMission master's): its kind and the value the kind reads, as a hotoke quest mission's type and value.</summary>
    public class QuestMissionRuleRow
    {
        public int area_id { get; set; }
        public int grade { get; set; }
        public int quest_id { get; set; }
        public int number { get; set; }
        public int type { get; set; }
        public int value { get; set; }
    }

    /// <summary>What the battle under way has gathered since its sally: the squares passed, the enemies beaten, how it ended.</summary>
    [Serializable]
    public class BattleRecord
    {
        public List<int> squares = new List<int>();
        public List<int> beaten = new List<int>();
        public int exp;
        public int outcome;
    }

    public partial class UserRecord
    {
        public BattleRecord battle = new BattleRecord();
        /// <summary>The helper named by the user's last finish, and how many finishes have named one.</summary>
        public string helper_id;
        public int helper_turn;
    }

    public partial class Server
    {
        // The battle request's actions (BattleModel.BattleType), the action types (BattleModel.ActionType), the
        // square categories (BattleModel.AreaType), the resume states (BattleController.resumeFirstAction).
        const int ActionJintsu = 1, ActionAttack = 2, ActionWithdraw = 3;
        const int TypeNormalAttack = 1, TypeJintsu = 3, TypeGuestAttack = 4;
        const int SquareItem = 1, SquareEnemy = 2;
        const int ResumeMoving = 1, ResumeFighting = 2, ResumeEnded = 3;
        const int UnderWay = 0, Won = 1, Lost = 2, Withdrawn = 3;
        // The rank of a won quest (no rule ranks it) and of a lost or withdrawn one (BattleController.OnBattleEnd: 4);
        // the object type of event points (BattleController.AddEventPoint: 12).
        const int RankWon = 1, RankLost = 4, ObjectTypeEventPoint = 12;
        // The skill effect types that deal damage (BattleController.DoSkillEffect) and heal; the targets aimed at.
        const int EffectDamage = 1, EffectHeal = 2, TargetMember = 3, TargetEnemy = 5;
        // The kinds of a quest mission (a win, a win with every member standing, a win within its value of turns), and
        // a mission's state in a finish (MissionClearStatus: not cleared, cleared by this finish, cleared before).
        const int MissionWin = 1, MissionAllStanding = 2, MissionTurns = 3;
        const int QuestMissionNone = 0, QuestMissionClearedNow = 1, QuestMissionCleared = 2;

        List<QuestSquareEnemyRow> squareEnemies;
        List<QuestMissionRuleRow> missionRules;

        partial void RegisterBattleRoutes()
        {
            squareEnemies = ServerRows<QuestSquareEnemyRow>("QuestSquareEnemy");
            missionRules = ServerRows<QuestMissionRuleRow>("QuestMissionRule");
            Route<RequestQuestForward, ResponseQuestForward>("/quest/forward", (call, req) => Forward(call) is ForwardCommon a ? new ResponseQuestForward { common = a } : null);
            Route<RequestEventForward, ResponseEventForward>("/event/forward", (call, req) => Forward(call) is ForwardCommon a ? new ResponseEventForward { common = a } : null);
            Route<RequestHotokequestForward, ResponseHotokequestForward>("/hotokequest/forward", (call, req) => Forward(call) is ForwardCommon a ? new ResponseHotokequestForward { common = a } : null);
            Route<RequestQuestBattle, ResponseQuestBattle>("/quest/battle", (call, req) => Fight(call, req.action, req.hotoke_id, req.target_slot) is BattleCommon a ? new ResponseQuestBattle { common = a } : null);
            Route<RequestEventBattle, ResponseEventBattle>("/event/battle", (call, req) => Fight(call, req.action, req.hotoke_id, req.target_slot) is BattleCommon a ? new ResponseEventBattle { common = a } : null);
            Route<RequestHotokequestBattle, ResponseHotokequestBattle>("/hotokequest/battle", (call, req) => Fight(call, req.action, req.hotoke_id, req.target_slot) is BattleCommon a ? new ResponseHotokequestBattle { common = a } : null);
            Route<RequestQuestFinish, ResponseQuestFinish>("/quest/finish", (call, req) => Finish(call, out _) is FinishCommon a ? new ResponseQuestFinish { common = a } : null);
            Route<RequestEventFinish, ResponseEventFinish>("/event/finish", (call, req) => Finish(call, out var events) is FinishCommon a ? new ResponseEventFinish { common = a, events = events } : null);
            Route<RequestHotokequestFinish, ResponseHotokequestFinish>("/hotokequest/finish", (call, req) => Finish(call, out _) is FinishCommon a ? new ResponseHotokequestFinish { common = a } : null);
            // A friend request to the helper of the user's last finish (BattleResultModel.SendFriendRequest).
            Route<RequestQuestFriend, ResponseQuestFriend>("/quest/friend", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var helper = State.FindUser(user.helper_id);
                if (helper == null)
                {
                    call.Status = StatusNotFound;
                    return null;
                }
                var home = helper.home.user;
                return new ResponseQuestFriend
                {
                    is_success = SendRequest(user, helper.user_id) == RequestSuccess ? 1 : 0,
                    name = home.name, introduction = home.introduction, level = home.level, hotoke_id = home.partner_id,
                };
            });
        }

        /// <summary>
        /// The bundles of the battle that the client's AssetbundleID names for the masters: each route's stage and its
        /// backgrounds (30000 + the stage, the boss's), the jintsu art of the equips above rarity 2, the event quests' result
        /// backgrounds.
        /// </summary>
        static IEnumerable<string> BattleBundleNames(MasterData master)
        {
            foreach (var route in master.QuestRoute.Concat(master.EventQuestRoute).Concat(master.HotokeQuestRoute))
            {
                yield return AssetbundleID.BATTLE_STAGE(route.bg_id);
                foreach (var id in new[] { 30000 + route.bg_id, route.boss_bg_id }.Where(a => a > 0)) yield return AssetbundleID.BACKGROUND(id.ToString());
            }
            foreach (var equip in master.Equip.Where(a => a.rarity > 2))
            {
                yield return AssetbundleID.JINTSU_EFFECT(equip.equip_id);
                yield return AssetbundleID.JINTSU_EFFECTAWAKE(equip.equip_id);
            }
            foreach (var hotoke in master.Hotoke) yield return AssetbundleID.CHARACTER_JINTSU(hotoke.hotoke_id, "portrait");
            // The backgrounds of an event quest's clear reward, and of the event's all clear ("<last quest>-2").
            foreach (var quest in master.EventQuest)
            {
                yield return AssetbundleID.QUEST_EVENT_EVENTBACKGROUND(quest.event_id, quest.quest_id.ToString());
                yield return AssetbundleID.QUEST_EVENT_EVENTBACKGROUND(quest.event_id, quest.quest_id + "-2");
            }
        }

        /// <summary>The quest under way, if the user has one; else the call is refused.</summary>
        ResumeCommon UnderWayQuest(Call call, out UserRecord user)
        {
            user = SignedIn(call);
            if (user == null) return null;
            if (user.quest_resume?.common == null) call.Status = StatusParams;
            return user.quest_resume?.common;
        }

        static bool Of(ResumeCommon quest, int areaId, int eventId, int hotokeId, int questId) =>
            quest.area_id == areaId && quest.event_id == eventId && quest.hotoke_id == hotokeId && quest.quest_id == questId;

        /// <summary>The quest's master row, as the quest's kind (main or daily, event, hotoke quest) keeps it.</summary>
        QuestMaster QuestOf(ResumeCommon quest) =>
            (quest.event_id > 0 ? Master.EventQuest : quest.hotoke_id > 0 ? Master.HotokeQuest : Master.Quest)
                .First(a => Of(quest, a.area_id, a.event_id, a.hotoke_id, a.quest_id) && a.grade == quest.grade);

        /// <summary>The squares of the quest's route under way, the start first.</summary>
        List<int> RouteOf(ResumeCommon quest) =>
            (quest.event_id > 0 ? Master.EventQuestRoute : quest.hotoke_id > 0 ? Master.HotokeQuestRoute : Master.QuestRoute)
                .First(a => Of(quest, a.area_id, a.event_id, a.hotoke_id, a.quest_id) && a.route_id == quest.route_id).QuestRouteList.list;

        ForwardCommon Forward(Call call)
        {
            var quest = UnderWayQuest(call, out var user);
            if (quest == null) return null;
            if (quest.resume_status != ResumeMoving)
            {
                call.Status = StatusParams;
                return null;
            }
            // A quest just sallied stands on the route's start (square 0 until it moves).
            if (quest.square_id == 0) user.battle = new BattleRecord();
            var route = RouteOf(quest);
            var next = Math.Max(0, route.IndexOf(quest.square_id)) + 1;
            quest.square_id = route[next];
            user.battle.squares.Add(quest.square_id);
            var category = (quest.event_id > 0 ? Master.EventQuestSquare : quest.hotoke_id > 0 ? Master.HotokeQuestSquare : Master.QuestSquare)
                .First(a => Of(quest, a.area_id, a.event_id, a.hotoke_id, a.quest_id) && a.square_id == quest.square_id).category;
            var forward = new ForwardCommon
            {
                square_id = quest.square_id,
                square_category = category,
                is_finish = next == route.Count - 1 ? 1 : 0,
                // The stories that the scene master tells on this square (its quest category and common id are the quest's).
                scene = SquareScenes(quest, quest.square_id),
                reward = new ForwardCommonReward { info = new QuestReward { normal = category == SquareItem ? SquareRewards(quest, quest.square_id) : new List<RewardInfo>(), bonus = new List<RewardInfo>() } },
            };
            var foes = squareEnemies.Where(a => Of(quest, a.area_id, a.event_id, a.hotoke_id, a.quest_id) && a.square_id == quest.square_id).ToList();
            quest.battle.member.enemy = foes.Select(a => new BattleMember { slot_id = a.slot_id, character_id = a.enemy_id, hp = a.hp, hp_max = a.hp, status = new List<BattleMemberStatus>() }).ToList();
            if (category >= SquareEnemy)
            {
                quest.resume_status = ResumeFighting;
                forward.encount = Answer(quest, new List<BattleAction>(), 0, 0);
            }
            return forward;
        }

        /// <summary>The stories that the scene master tells on a square of the quest (its quest category and common id are the quest's).</summary>
        int[] SquareScenes(ResumeCommon quest, int squareId)
        {
            var kind = quest.event_id > 0 ? 1 : quest.hotoke_id > 0 ? 2 : 0;
            var commonId = quest.event_id > 0 ? quest.event_id : quest.hotoke_id > 0 ? quest.hotoke_id : quest.area_id;
            return Master.Scene.Where(a => a.quest_category == kind && a.area_id == commonId && a.quest_id == quest.quest_id && a.square_id == squareId)
                .Select(a => a.scene_id).ToArray();
        }

        /// <summary>The rewards that the quest reward rows of a main or daily quest's square name (none for other quests).</summary>
        List<RewardInfo> SquareRewards(ResumeCommon quest, int squareId) =>
            Master.QuestSquareReward.Where(a => quest.event_id == 0 && quest.hotoke_id == 0 && a.area_id == quest.area_id && a.grade == quest.grade && a.quest_id == quest.quest_id && a.square_id == squareId)
                .SelectMany(a => Master.QuestReward.Where(r => r.reward_id == a.reward_id))
                .Select(a => new RewardInfo { object_type = a.object_type, object_id = a.object_id, object_quantity = a.object_quantity }).ToList();

        static BattleCommon Answer(ResumeCommon quest, List<BattleAction> actions, int battleFinish, int questFinish) => new BattleCommon
        {
            battle = new BattleCommonBattle { is_finish = battleFinish, turn_num = quest.battle.turn_num, action = actions, member = quest.battle.member, next_enemy = new List<BattleMember>() },
            quest = new BattleCommonQuest { is_finish = questFinish },
        };

        BattleCommon Fight(Call call, int action, int hotokeId, int targetSlot)
        {
            var quest = UnderWayQuest(call, out var user);
            if (quest == null) return null;
            if (action == ActionWithdraw)
            {
                user.battle.outcome = Withdrawn;
                quest.resume_status = ResumeEnded;
                return Answer(quest, new List<BattleAction>(), 1, 1);
            }
            var players = quest.battle.member.player;
            var enemies = quest.battle.member.enemy;
            var caster = players.FirstOrDefault(a => a.character_id == hotokeId && a.hp > 0);
            var skill = caster == null ? null : Master.SkillEffect.FirstOrDefault(a => a.skill_id == JintsuSkill(user, quest, hotokeId));
            if (quest.resume_status != ResumeFighting || action == ActionJintsu && (skill == null || caster.gauge < caster.gauge_max) || action != ActionJintsu && action != ActionAttack)
            {
                call.Status = StatusParams;
                return null;
            }
            var actions = new List<BattleAction>();
            if (action == ActionJintsu)
            {
                caster.gauge = 0;
                actions.Add(JintsuAction(skill, caster, targetSlot, players, enemies));
            }
            else
            {
                // A turn: each member standing strikes the enemy aimed at (while it stands, else the last one standing),
                // the guest likewise, then each enemy standing strikes the first member standing.
                quest.battle.turn_num++;
                foreach (var member in players.Where(a => a.hp > 0).ToList())
                    Blow(actions, 0, TypeNormalAttack, member.slot_id, AttackOf(user, quest, member.character_id), enemies, targetSlot);
                var guest = Master.QuestGuest.FirstOrDefault(a => a.guest_id == quest.guest_id);
                if (guest != null) Blow(actions, 0, TypeGuestAttack, 0, Master.Hotoke.First(a => a.hotoke_id == guest.hotoke_id).atk, enemies, targetSlot);
                foreach (var enemy in enemies.Where(a => a.hp > 0).ToList())
                {
                    var row = squareEnemies.First(a => Of(quest, a.area_id, a.event_id, a.hotoke_id, a.quest_id) && a.square_id == quest.square_id && a.slot_id == enemy.slot_id);
                    Blow(actions, 1, TypeNormalAttack, enemy.slot_id, row.atk, players, players.FirstOrDefault(a => a.hp > 0)?.slot_id ?? 0);
                }
                foreach (var member in players.Where(a => a.hp > 0))
                {
                    member.gauge = Math.Min(member.gauge + 1, member.gauge_max);
                    member.status.ForEach(a => a.turn--);
                    member.status.RemoveAll(a => a.turn <= 0);
                }
            }
            if (enemies.All(a => a.hp <= 0))
            {
                foreach (var enemy in enemies)
                {
                    user.battle.beaten.Add(enemy.character_id);
                    user.battle.exp += squareEnemies.First(a => Of(quest, a.area_id, a.event_id, a.hotoke_id, a.quest_id) && a.square_id == quest.square_id && a.slot_id == enemy.slot_id).exp;
                }
                var last = RouteOf(quest).Last() == quest.square_id;
                quest.resume_status = last ? ResumeEnded : ResumeMoving;
                if (last) user.battle.outcome = Won;
                return Answer(quest, actions, 1, last ? 1 : 0);
            }
            if (players.All(a => a.hp <= 0))
            {
                quest.resume_status = ResumeEnded;
                user.battle.outcome = Lost;
                return Answer(quest, actions, 1, 1);
            }
            return Answer(quest, actions, 0, 0);
        }

        /// <summary>One blow, if the side struck has anyone standing: the target aimed at while it stands, else the last one standing.</summary>
        static void Blow(List<BattleAction> actions, int isEnemy, int type, int attackerSlot, int attack, List<BattleMember> targets, int targetSlot)
        {
            var target = targets.FirstOrDefault(a => a.slot_id == targetSlot && a.hp > 0) ?? targets.LastOrDefault(a => a.hp > 0);
            if (target == null) return;
            target.hp = Math.Max(0, target.hp - attack);
            actions.Add(new BattleAction
            {
                sequence = actions.Count + 1, is_enemy = isEnemy, type = type, attacker_slot = attackerSlot,
                combination = new BattleActionCombination { member = new List<BattleActionCombinationMember>() },
                receiver = new List<BattleActionReceiver> { new BattleActionReceiver { is_enemy = 1 - isEnemy, target_slot = target.slot_id, hit = 1, value = attack } },
            });
        }

        /// <summary>
        /// A jintsu acts on the enemies when it deals damage and on the party otherwise: on the one aimed at (a member for
        /// target 3, an enemy for target 5), else on all standing. Damage and healing are the effect's value1; a status
        /// lasts the effect's turns.
        /// </summary>
        static BattleAction JintsuAction(SkillEffectMaster skill, BattleMember caster, int targetSlot, List<BattleMember> players, List<BattleMember> enemies)
        {
            var onEnemies = skill.type == EffectDamage;
            var side = (onEnemies ? enemies : players).Where(a => a.hp > 0).ToList();
            var aimed = skill.target == TargetMember || skill.target == TargetEnemy;
            var receivers = aimed ? side.Where(a => a.slot_id == targetSlot).DefaultIfEmpty(side.Last()).ToList() : side;
            var value = skill.type == EffectDamage || skill.type == EffectHeal ? skill.value1 : skill.turn;
            foreach (var target in receivers)
            {
                if (skill.type == EffectDamage) target.hp = Math.Max(0, target.hp - value);
                else if (skill.type == EffectHeal) target.hp = Math.Min(target.hp_max, target.hp + value);
                else target.status.Add(new BattleMemberStatus { type = skill.type, turn = value });
            }
            return new BattleAction
            {
                sequence = 1, is_enemy = 0, type = TypeJintsu, attacker_slot = caster.slot_id, skill_id = skill.skill_id,
                combination = new BattleActionCombination { member = new List<BattleActionCombinationMember>() },
                receiver = receivers.Select(a => new BattleActionReceiver { is_enemy = onEnemies ? 1 : 0, target_slot = a.slot_id, skill_type = skill.type, hit = 1, value = value }).ToList(),
            };
        }

        /// <summary>A member's attack: the user's hotoke's; a hotoke quest's hotoke fights as the master makes it.</summary>
        int AttackOf(UserRecord user, ResumeCommon quest, int hotokeId) =>
            quest.hotoke_id > 0 ? Master.Hotoke.First(a => a.hotoke_id == hotokeId).atk : user.hotoke.First(a => a.hotoke_id == hotokeId).atk;

        /// <summary>The skill of a member's jintsu: its first equip's (a hotoke quest's equip, in a hotoke quest); 0 for none.</summary>
        int JintsuSkill(UserRecord user, ResumeCommon quest, int hotokeId)
        {
            var equipId = quest != null && quest.hotoke_id > 0 ? QuestOf(quest).hotoke_equip
                : user.equip.FirstOrDefault(a => a.serial_id == (user.hotoke.FirstOrDefault(h => h.hotoke_id == hotokeId)?.equip_slot1 ?? 0))?.equip_id ?? 0;
            return Master.Equip.FirstOrDefault(a => a.equip_id == equipId)?.skill_id ?? 0;
        }

        /// <summary>How many turns a member's jintsu gauge fills for: its skill's cost (0: no jintsu).</summary>
        int GaugeMax(UserRecord user, ResumeCommon quest, int hotokeId) =>
            Master.Skill.FirstOrDefault(a => a.skill_id == JintsuSkill(user, quest, hotokeId))?.cost ?? 0;

        FinishCommon Finish(Call call, out PointFinishEvents events)
        {
            events = null;
            var quest = UnderWayQuest(call, out var user);
            if (quest == null) return null;
            if (user.battle.outcome == UnderWay)
            {
                call.Status = StatusParams;
                return null;
            }
            var won = user.battle.outcome == Won;
            var master = QuestOf(quest);
            var grants = new Grants(this, user);
            var rewards = new List<RewardInfo>();
            var open = new List<FinishCommonOpen>();
            var record = user.quest.FirstOrDefault(a => a.Of(master));
            var exp = won ? user.battle.exp : 0;
            var conquered = false;
            var clearedNow = new List<int>();
            events = new PointFinishEvents { point_reward = new List<PointFinishEventsPoint_reward>(), point_info = new PointFinishEventsPoint_info() };
            if (won)
            {
                if (record == null) user.quest.Add(record = NewQuestRecord(master));
                var firstClear = record.route_num == 0;
                conquered = record.route_num < master.route_num && quest.route_id >= master.route_num;
                record.route_num = Math.Max(record.route_num, quest.route_id);
                // The rewards of the squares passed; an event quest's clear rewards the first time; a point event's points.
                rewards.AddRange(user.battle.squares.SelectMany(a => SquareRewards(quest, a)));
                if (firstClear)
                    rewards.AddRange(Master.EventQuestClearReward.Where(a => quest.event_id > 0 && a.event_id == quest.event_id && a.quest_id == quest.quest_id && a.grade == quest.grade)
                        .Select(a => new RewardInfo { object_type = a.object_type, object_id = a.object_id, object_quantity = a.object_quantity }));
                if (conquered) open = OpenNext(user, master);
                if (quest.event_id > 0) events = PointsGained(user, quest.event_id, grants);
                // Each mission met for the first time is marked cleared and gives its reward.
                foreach (var mission in MissionsOf(master).Where(a => Met(a.type, a.value, quest)))
                {
                    var held = record.mission.FirstOrDefault(a => a.number == mission.number);
                    if (held == null || held.is_clear != 0) continue;
                    held.is_clear = 1;
                    clearedNow.Add(held.number);
                    grants.Give(mission.objectType, mission.objectId, mission.quantity);
                }
                RecordMet(user, quest);
            }
            foreach (var reward in rewards) grants.Give(reward.object_type, reward.object_id, reward.object_quantity);
            var change = grants.Change();

            var home = user.home.user;
            var level = home.level;
            home.exp += exp;
            home.level = LevelOf(Master.PlayerLevel.Select(a => (a.level, a.exp)), home.level, home.exp, int.MaxValue);
            var party = user.party.FirstOrDefault(a => a.party_id == quest.party.party_no);
            var slots = new List<FinishCommonPartySlot>();
            foreach (var slot in party?.slot ?? new List<UserPartySlot>())
            {
                var hotoke = user.hotoke.FirstOrDefault(a => a.hotoke_id == slot.hotoke_id);
                if (hotoke == null || quest.hotoke_id > 0)
                {
                    slots.Add(new FinishCommonPartySlot { slot_id = slot.slot_id });
                    continue;
                }
                var before = hotoke.level;
                hotoke.exp += exp;
                hotoke.level = LevelOf(Master.HotokeLevel.Select(a => (a.level, a.exp)), hotoke.level, hotoke.exp, Master.HotokeRarity.FirstOrDefault(a => a.rarity == hotoke.rarity)?.max_level ?? int.MaxValue);
                if (exp > 0) change.hotoke.update.Add(hotoke);
                slots.Add(new FinishCommonPartySlot
                {
                    slot_id = slot.slot_id, hotoke_id = hotoke.hotoke_id, get_exp = exp, up_level = hotoke.level - before, level = hotoke.level, exp = hotoke.exp,
                    pollution = hotoke.pollution, pollution_max = hotoke.pollution_max,
                });
            }
            call.Change = JsonUtility.ToJson(change);

            user.quest_resume = null;
            user.home.is_quest_resume = 0;
            return new FinishCommon
            {
                route_num = record?.route_num ?? 0,
                clear_rank = won ? RankWon : RankLost,
                is_conquer = conquered ? 1 : 0,
                scene = new int[0],
                open = open,
                player = new FinishCommonPlayer { get_exp = exp, up_level = home.level - level, level = home.level, exp = home.exp },
                party = new FinishCommonParty { party_no = quest.party.party_no, titles = new List<FinishCommonPartyTitles>(), slot = slots },
                reward = new QuestReward { normal = rewards, bonus = new List<RewardInfo>() },
                mission = (record?.mission ?? new List<ResponseQuestMainGradesQuestMission>())
                    .Select(a => new FinishCommonMission { number = a.number, clear_status = clearedNow.Contains(a.number) ? QuestMissionClearedNow : a.is_clear != 0 ? QuestMissionCleared : QuestMissionNone }).ToList(),
                helper = Helper(user),
            };
        }

        /// <summary>The level that a total exp reaches by a level table, from the level held (never lower), up to a cap.</summary>
        static int LevelOf(IEnumerable<(int level, int exp)> table, int level, int exp, int cap)
        {
            var rows = table.ToList();
            while (level < cap && rows.Any(a => a.level == level + 1 && a.exp <= exp)) level++;
            return level;
        }

        /// <summary>A quest reached: no route cleared yet, its missions not cleared.</summary>
        QuestRecord NewQuestRecord(QuestMaster quest) => new QuestRecord
        {
            area_id = quest.area_id, event_id = quest.event_id, hotoke_id = quest.hotoke_id, grade = quest.grade, quest_id = quest.quest_id,
            mission = MissionsOf(quest).Select(a => new ResponseQuestMainGradesQuestMission { number = a.number }).ToList(),
        };

        /// <summary>
        /// A quest's missions as the masters name them, with how each is judged: a hotoke quest's mission rows (their type
        /// and value), a main or daily quest's mission rows with the server's rule row of each (none: never met).
        /// </summary>
        IEnumerable<(int number, int type, int value, int objectType, int objectId, int quantity)> MissionsOf(QuestMaster quest) =>
            quest.hotoke_id > 0
                ? Master.HotokeQuestMission.Where(a => a.hotoke_id == quest.hotoke_id && a.quest_id == quest.quest_id)
                    .Select(a => (a.number, a.type, a.value, a.object_type, a.object_id, a.object_quantity))
                : Master.QuestMission.Where(a => quest.event_id == 0 && a.area_id == quest.area_id && a.grade == quest.grade && a.quest_id == quest.quest_id)
                    .Select(a => (a, rule: missionRules.FirstOrDefault(r => r.area_id == a.area_id && r.grade == a.grade && r.quest_id == a.quest_id && r.number == a.number)))
                    .Select(a => (a.a.number, a.rule?.type ?? 0, a.rule?.value ?? 0, a.a.object_type, a.a.object_id, a.a.object_quantity));

        /// <summary>Whether a won quest meets a mission of this kind: every member standing at its end, its turns within the value.</summary>
        static bool Met(int type, int value, ResumeCommon quest) =>
            type == MissionWin || type == MissionAllStanding && quest.battle.member.player.All(a => a.hp > 0) || type == MissionTurns && quest.battle.turn_num <= value;

        /// <summary>The quest after a conquered one (the next of its grade), reached now if it was not before.</summary>
        List<FinishCommonOpen> OpenNext(UserRecord user, QuestMaster quest)
        {
            var next = (quest.event_id > 0 ? Master.EventQuest : quest.hotoke_id > 0 ? Master.HotokeQuest : Master.Quest)
                .FirstOrDefault(a => a.area_id == quest.area_id && a.event_id == quest.event_id && a.hotoke_id == quest.hotoke_id && a.grade == quest.grade && a.quest_id == quest.quest_id + 1);
            if (next == null || user.quest.Any(a => a.Of(next))) return new List<FinishCommonOpen>();
            user.quest.Add(NewQuestRecord(next));
            return new List<FinishCommonOpen> { new FinishCommonOpen { event_id = next.event_id, area_id = next.area_id, grade = next.grade, quest_id = next.quest_id } };
        }

        /// <summary>A point event's points for the enemies beaten (their drop rows), and the point rewards newly reached, granted.</summary>
        PointFinishEvents PointsGained(UserRecord user, int eventId, Grants grants)
        {
            var points = user.battle.beaten.Sum(id => Master.EnemyDrop.Where(a => a.enemy_id == id && a.object_type == ObjectTypeEventPoint).Sum(a => a.object_quantity));
            var held = user.event_point.FirstOrDefault(a => a.event_id == eventId);
            if (held == null) user.event_point.Add(held = new EventPointRecord { event_id = eventId });
            var reached = Master.EventPointReward.Where(a => a.point_id == eventId && held.point < a.point && a.point <= held.point + points).OrderBy(a => a.point).ToList();
            held.point += points;
            foreach (var reward in reached) grants.Give(reward.object_type, reward.object_id, reward.object_quantity);
            return new PointFinishEvents
            {
                point_info = new PointFinishEventsPoint_info { point_base = points },
                point_reward = reached.Select(a => new PointFinishEventsPoint_reward { object_type = a.object_type, object_id = a.object_id, object_quantity = a.object_quantity, point = a.point }).ToList(),
            };
        }

        /// <summary>
        /// The helper of a finish: the other users, the user's friends first, named in turn one finish after another.
        /// A helper who is not a friend and has no request pending with the user may be sent one.
        /// </summary>
        FinishCommonHelper Helper(UserRecord user)
        {
            var helpers = State.users.Where(a => a != user).OrderBy(a => user.friend_ids.Contains(a.user_id) ? 0 : 1).ToList();
            if (helpers.Count == 0) return new FinishCommonHelper { info = new OtherUser() };
            var helper = helpers[user.helper_turn++ % helpers.Count];
            user.helper_id = helper.user_id;
            var isFriend = user.friend_ids.Contains(helper.user_id);
            var requested = user.friend_request_ids.Contains(helper.user_id) || helper.friend_request_ids.Contains(user.user_id);
            return new FinishCommonHelper { is_friend = isFriend ? 1 : 0, is_requestable = isFriend || requested ? 0 : 1, info = Other(helper) };
        }
    }
}
