// Stand-in for the game's servers: the home screen's requests (home info, mailbox, tutorial progress,
// quest resume), the daily login bonus and the first-friend bonus, answered from the user's state.
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia;
using Brasatia.Bonus;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Home.First;
using Brasatia.Protocol.Home.Info;
using Brasatia.Protocol.Mailbox.Fetch;
using Brasatia.Protocol.Mailbox.Receive;
using Brasatia.Protocol.Quest.Resume;
using Brasatia.Protocol.Scenery.List;
using Brasatia.Protocol.Tutorial.Update;
using CalbeTia.CommunicationProtocol;
using UnityEngine;

namespace GameServer
{
    public partial class Server
    {
        public const int StatusNotFound = 3;
        public const int StatusAlready = 12;

        internal static string Stamp() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>Whether now lies in a master row's period (an empty start or end leaves that side open).</summary>
        internal static bool InPeriod(string startAt, string endAt) =>
            (string.IsNullOrEmpty(startAt) || DateTime.Parse(startAt) <= DateTime.Now) && (string.IsNullOrEmpty(endAt) || DateTime.Now <= DateTime.Parse(endAt));

        void RegisterHomeRoutes()
        {
            Route<RequestHomeInfo, ResponseHomeInfo>("/home/info", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                return new ResponseHomeInfo { mailbox = UnreceivedMails(user), mission = user.mission.Any(a => a.status == MissionCleared) ? 1 : 0, friend_wait_accept = user.home.friend_wait_accept };
            });
            Route<RequestMailboxFetch, ResponseMailboxFetch>("/mailbox/fetch", (call, req) =>
            {
                var user = SignedIn(call);
                return user == null ? null : new ResponseMailboxFetch { mailbox = user.mailbox };
            });
            Route<RequestMailboxReceive, ResponseMailboxReceive>("/mailbox/receive", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var grants = new Grants(this, user);
                var results = new List<ResponseMailboxReceiveResult>();
                foreach (var id in JsonIds(req.ids))
                {
                    var mail = user.mailbox.FirstOrDefault(a => a.serial_id == id);
                    var status = mail == null ? StatusNotFound : !string.IsNullOrEmpty(mail.received_at) ? StatusAlready : StatusSuccess;
                    if (status == StatusSuccess)
                    {
                        grants.Give(mail.object_type, mail.object_id, mail.quantity);
                        mail.received_at = Stamp();
                    }
                    results.Add(new ResponseMailboxReceiveResult { serial_id = id, status = status });
                }
                call.Change = JsonUtility.ToJson(grants.Change());
                return new ResponseMailboxReceive { result = results, mailbox = user.mailbox };
            });
            Route<RequestTutorialUpdate, ResponseTutorialUpdate>("/tutorial/update", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                user.home.user.tutorial |= req.flag;
                return new ResponseTutorialUpdate();
            });
            Route<RequestQuestResume, ResponseQuestResume>("/quest/resume", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                if (user.home.is_quest_resume == 0)
                {
                    call.Status = StatusNotFound;
                    return null;
                }
                return user.quest_resume;
            });
        }

        static int UnreceivedMails(UserRecord user) => user.mailbox.Count(a => string.IsNullOrEmpty(a.received_at));

        /// <summary>How much of a currency, bill or consumable the user holds.</summary>
        static int Held(UserRecord user, int objectType, int objectId)
        {
            switch (objectType)
            {
                case (int)GameEntityID.CURRENCY: return user.currency.Where(a => a.currency_id == objectId).Sum(a => a.quantity);
                case (int)GameEntityID.BILL: return user.bill.Where(a => a.bill_id == objectId).Sum(a => a.quantity);
                case (int)GameEntityID.CONSUMABLE: return user.item.Where(a => a.consumable_id == objectId).Sum(a => a.quantity);
                default: return 0;
            }
        }

        /// <summary>The ids the client sends as a JSON array, e.g. "[12,34]".</summary>
        static IEnumerable<int> JsonIds(string ids)
        {
            return (ids ?? "").Trim('[', ']', ' ').Split(',', StringSplitOptions.RemoveEmptyEntries).Select(a => int.Parse(a.Trim()));
        }

        /// <summary>
        /// A login on a new day counts one more day in each running login bonus campaign and gives that
        /// day's reward; /home/first then reports each campaign's count. Once the user has a friend, it
        /// also counts one more day of the first-friend bonus while the masters have a DAY row for it.
        /// /home/first reports only the days that this login counts (none on a later login of the day).
        /// </summary>
        void CountLoginDay(UserRecord user, string lastLogin)
        {
            var today = DateTime.Now.Date;
            user.home.login_bonus = new List<ResponseHomeFirstLogin_bonus>();
            user.home.first_friend_bonus ??= new ResponseHomeFirstFirst_friend_bonus();
            user.home.first_friend_bonus.count = 0;
            if (DateTime.TryParse(lastLogin, out var last) && last.Date >= today) return;
            var grants = new Grants(this, user);
            CountFirstFriendDay(user, grants);
            foreach (var campaign in Master.LoginBonusCampaing.Where(a => InPeriod(a.start_at, a.end_at)))
            {
                var entry = user.login_bonus_days.FirstOrDefault(a => a.campaign_id == campaign.login_campaign_id);
                if (entry == null) user.login_bonus_days.Add(entry = new ResponseHomeFirstLogin_bonus { campaign_id = campaign.login_campaign_id });
                if (entry.count >= campaign.total_count)
                {
                    if (campaign.is_loop == 0) continue;
                    entry.count = 0;
                }
                entry.count++;
                user.home.login_bonus.Add(new ResponseHomeFirstLogin_bonus { campaign_id = entry.campaign_id, count = entry.count });
                foreach (var reward in Master.LoginBonus.Where(a => a.login_campaign_id == campaign.login_campaign_id && a.count == entry.count))
                    grants.Give(reward.object_type, reward.object_id, reward.object_quantity);
            }
        }

        /// <summary>/home/first reports the day counted on this login, or 0 when none is left.</summary>
        void CountFirstFriendDay(UserRecord user, Grants grants)
        {
            if (string.IsNullOrEmpty(user.first_friend_at)) return;
            var day = Master.FirstFriendBonus.FirstOrDefault(a => a.target_type == (int)FriendFirstType.DAY && a.count == user.first_friend_days + 1);
            if (day == null) return;
            user.first_friend_days = day.count;
            user.home.first_friend_bonus.count = day.count;
            grants.Give(day.object_type, day.object_id, day.object_quantity);
        }
    }

    public partial class UserRecord
    {
        /// <summary>When the user last logged in; home.user.last_login_at keeps the login before it.</summary>
        public string login_at;
        /// <summary>When the user's first friend was made ("" while the user has none).</summary>
        public string first_friend_at;
        /// <summary>The days of the first-friend bonus counted so far.</summary>
        public int first_friend_days;
        /// <summary>The days of each login bonus campaign counted so far (home.login_bonus reports this login's).</summary>
        public List<ResponseHomeFirstLogin_bonus> login_bonus_days = new List<ResponseHomeFirstLogin_bonus>();
    }

    /// <summary>What a request gives the user (by the masters' object types), and the change that tells the client.</summary>
    public class Grants
    {
        readonly Server server;
        readonly UserRecord user;
        readonly ResponceChange change = new ResponceChange
        {
            currency = new ResponceChangeCurrency { update = new List<UserCurrency>() },
            bill = new ResponceChangeBill { update = new List<UserBill>() },
            item = new ResponceChangeConsumable { update = new List<UserConsumable>() },
            hotoke = new ResponceChangeHotoke { update = new List<UserHotoke>() },
            equip = new ResponceChangeEquip { update = new List<UserEquip>() },
            seat = new ResponceChangeSeat { update = new List<UserSeat>() },
            furniture = new ResponceChangeFurniture { update = new List<UserFurniture>() },
        };

        public Grants(Server server, UserRecord user)
        {
            this.server = server;
            this.user = user;
        }

        public ResponceChange Change() => change;

        public void Give(int objectType, int objectId, int quantity)
        {
            var now = Server.Stamp();
            switch (objectType)
            {
                case (int)GameEntityID.CURRENCY:
                    Add(user.currency, change.currency.update, a => a.currency_id == objectId, () => new UserCurrency { currency_id = objectId }).quantity += quantity;
                    break;
                case (int)GameEntityID.BILL:
                    Add(user.bill, change.bill.update, a => a.bill_id == objectId, () => new UserBill { bill_id = objectId }).quantity += quantity;
                    break;
                case (int)GameEntityID.CONSUMABLE:
                    Add(user.item, change.item.update, a => a.consumable_id == objectId, () => new UserConsumable { consumable_id = objectId }).quantity += quantity;
                    break;
                case (int)GameEntityID.HOTOKE:
                    var master = server.Master.Hotoke.First(a => a.hotoke_id == objectId);
                    Add(user.hotoke, change.hotoke.update, a => a.hotoke_id == objectId, () => new UserHotoke
                    {
                        hotoke_id = objectId, rarity = master.rarity, level = 1, battle_hp = master.hp, atk = master.atk, def = master.def, cri = master.cri,
                        pollution = master.pollution_max, pollution_max = master.pollution_max, polluted_at = "", created_at = now,
                    });
                    break;
                case (int)GameEntityID.EQUIP:
                    var equipMaster = server.Master.Equip.First(a => a.equip_id == objectId);
                    for (int i = 0; i < quantity; i++)
                    {
                        var equip = new UserEquip { serial_id = NextSerial(), equip_id = objectId, level = 1, atk = equipMaster.atk, def = equipMaster.def, created_at = now };
                        user.equip.Add(equip);
                        change.equip.update.Add(equip);
                    }
                    break;
                case (int)GameEntityID.SEAT:
                    for (int i = 0; i < quantity; i++)
                    {
                        var seat = new UserSeat { serial_id = NextSerial(), seat_id = objectId, created_at = now };
                        user.seat.Add(seat);
                        change.seat.update.Add(seat);
                    }
                    break;
                case (int)GameEntityID.FURNITURE:
                    Add(user.furniture, change.furniture.update, a => a.furniture_id == objectId, () => new UserFurniture { furniture_id = objectId, created_at = now }).quantity += quantity;
                    break;
                case Server.ObjectTypeScenery:
                    // A scenery is not in the change that the client merges: it reads the list from /scenery/list.
                    Add(user.scenery, new List<ResponseSceneryListList>(), a => a.scenery_id == objectId,
                        () => new ResponseSceneryListList { user_id = user.user_id, scenery_id = objectId, created_at = now }).quantity += quantity;
                    break;
            }
        }

        int NextSerial() => user.equip.Select(a => a.serial_id).Concat(user.seat.Select(a => a.serial_id)).DefaultIfEmpty(0).Max() + 1;

        static T Add<T>(List<T> held, List<T> changed, Func<T, bool> match, Func<T> make)
        {
            var entry = held.FirstOrDefault(match);
            if (entry == null) held.Add(entry = make());
            if (!changed.Contains(entry)) changed.Add(entry);
            return entry;
        }
    }
}
