// Stand-in for the game's servers: the user's missions (closing a cleared one for its rewards), the sceneries
// (list, buy through the shop's exchange rows, set as the home background) and the data link (a link password
// kept for the account, then confirmed and connected from another device), answered from the user's state.
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Protocol.Datalink.Confirm;
using Brasatia.Protocol.Datalink.Connect;
using Brasatia.Protocol.Datalink.Get;
using Brasatia.Protocol.Datalink.Set;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Mission.Close;
using Brasatia.Protocol.Mission.Get;
using Brasatia.Protocol.Scenery.Buy;
using Brasatia.Protocol.Scenery.List;
using Brasatia.Protocol.Scenery.Set;
using UnityEngine;

namespace GameServer
{
    public partial class UserRecord
    {
        /// <summary>The missions the user has progress in (status 1 open, 2 cleared, 3 closed).</summary>
        public List<UserMission> mission = new List<UserMission>();
        /// <summary>The sceneries the user owns.</summary>
        public List<ResponseSceneryListList> scenery = new List<ResponseSceneryListList>();
        /// <summary>The data link password ("" while none is set).</summary>
        public string datalink_password;
        /// <summary>How many times another device took over the account, by platform category.</summary>
        public List<ResponseDatalinkGetConnect> datalink_connect = new List<ResponseDatalinkGetConnect>();
    }

    public partial class Server
    {
        public const int StatusWrongStatus = 13;
        const int MissionCleared = 2, MissionClosed = 3;
        // The object type of a scenery in the masters' rows.
        internal const int ObjectTypeScenery = (int)Brasatia.MailBox.MailBoxReceiveObjectType.Scenery;
        // The salt of the data link's request key (DataLinkPopup.GetHash).
        const string DatalinkHashKey = "YOUR_REQUEST_KEY_SALT";

        partial void RegisterMissionRoutes()
        {
            Route<RequestMissionGet, ResponseMissionGet>("/mission/get", (call, req) =>
            {
                var user = SignedIn(call);
                return user == null ? null : new ResponseMissionGet { mission = user.mission };
            });
            Route<RequestMissionClose, ResponseMissionClose>("/mission/close", CloseMissions);
            Route<RequestSceneryList, ResponseSceneryList>("/scenery/list", (call, req) =>
            {
                var user = SignedIn(call);
                return user == null ? null : new ResponseSceneryList { list = user.scenery };
            });
            Route<RequestSceneryBuy, ResponseSceneryBuy>("/scenery/buy", BuyScenery);
            Route<RequestScenerySet, ResponseScenerySet>("/scenery/set", SetScenery);
            Route<RequestDatalinkSet, ResponseDatalinkSet>("/datalink/set", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                user.datalink_password = req.password;
                return new ResponseDatalinkSet();
            });
            Route<RequestDatalinkGet, ResponseDatalinkGet>("/datalink/get", (call, req) =>
            {
                var user = SignedIn(call);
                return user == null ? null : new ResponseDatalinkGet { connect = user.datalink_connect };
            });
            Route<RequestDatalinkConfirm, ResponseDatalinkConfirm>("/datalink/confirm", (call, req) =>
            {
                var user = LinkedUser(call, req.type, req.t, req.key, req.id, req.pw);
                return user == null ? null : new ResponseDatalinkConfirm { name = user.home.user.name, level = user.home.user.level };
            });
            Route<RequestDatalinkConnect, ResponseDatalinkConnect>("/datalink/connect", (call, req) =>
            {
                var user = LinkedUser(call, req.type, req.t, req.key, req.id, req.pw);
                if (user == null) return null;
                var count = user.datalink_connect.FirstOrDefault(a => a.platform_category == req.type);
                if (count == null) user.datalink_connect.Add(count = new ResponseDatalinkGetConnect { platform_category = req.type });
                count.datalink_count++;
                return new ResponseDatalinkConnect { platform_id = user.user_id, password = user.password };
            });
        }

        /// <summary>
        /// Closes the cleared missions that the ids name (a JSON array of id strings) and gives the rewards of
        /// their master rows; a mission that is not cleared refuses the whole request.
        /// </summary>
        ResponseMissionClose CloseMissions(Call call, RequestMissionClose req)
        {
            var user = SignedIn(call);
            if (user == null) return null;
            var missions = JsonIds((req.ids ?? "").Replace("\"", "")).Select(id => user.mission.FirstOrDefault(a => a.mission_id == id)).ToList();
            if (missions.Any(a => a == null || a.status != MissionCleared))
            {
                call.Status = StatusWrongStatus;
                return null;
            }
            var grants = new Grants(this, user);
            var rewards = new List<UserMissionReward>();
            foreach (var mission in missions)
            {
                mission.status = MissionClosed;
                var given = new UserMissionReward { mission_id = mission.mission_id, reward = new List<UserMissionRewardReward>() };
                foreach (var row in Master.MissionReward.Where(a => a.mission_id == mission.mission_id))
                {
                    grants.Give(row.object_type, row.object_id, row.object_quantity);
                    given.reward.Add(new UserMissionRewardReward
                    {
                        object_type = row.object_type, object_id = row.object_id, object_quantity = row.object_quantity, object_data = row.object_data ?? "", status = StatusSuccess,
                    });
                }
                rewards.Add(given);
            }
            call.Change = JsonUtility.ToJson(grants.Change());
            return new ResponseMissionClose { mission = user.mission, rewards = rewards };
        }

        /// <summary>
        /// Buys a scenery of the shop: its exchange's "from" rows are the cost, its "to" rows what is given. The
        /// bought scenery becomes the current one, as the client takes it. The exchange's status tells a refusal.
        /// </summary>
        ResponseSceneryBuy BuyScenery(Call call, RequestSceneryBuy req)
        {
            var user = SignedIn(call);
            if (user == null) return null;
            var shop = Master.ShopScenery.FirstOrDefault(a => a.scenery_id == req.scenery_id);
            var exchange = shop == null ? null : Master.Exchange.FirstOrDefault(a => a.exchange_id == shop.exchange_id);
            if (exchange == null)
            {
                call.Status = StatusNotFound;
                return null;
            }
            var costs = Master.ExchangeFrom.Where(a => a.from_id == exchange.from_id).ToList();
            var gives = Master.ExchangeTo.Where(a => a.to_id == exchange.to_id).ToList();
            var status = user.scenery.Any(a => a.scenery_id == req.scenery_id) ? StatusAlready
                : costs.Any(a => Held(user, a.object_type, a.object_id) < a.object_quantity) ? StatusNotEnough : StatusSuccess;
            var answer = new ResponseSceneryBuyExchange
            {
                status = status,
                from = costs.Select(a => new ResponseSceneryBuyExchangeFrom { from_id = a.from_id, object_type = a.object_type, object_id = a.object_id, object_quantity = a.object_quantity }).ToList(),
                to = gives.Select(a => new ResponseSceneryBuyExchangeTo { to_id = a.to_id, object_type = a.object_type, object_id = a.object_id, object_quantity = a.object_quantity, object_data = "", status = status }).ToList(),
            };
            if (status == StatusSuccess)
            {
                var grants = new Grants(this, user);
                foreach (var cost in costs) grants.Give(cost.object_type, cost.object_id, -cost.object_quantity);
                foreach (var give in gives) grants.Give(give.object_type, give.object_id, give.object_quantity);
                user.home.user.scenery_id = req.scenery_id;
                call.Change = JsonUtility.ToJson(grants.Change());
            }
            return new ResponseSceneryBuy
            {
                exchange = new List<ResponseSceneryBuyExchange> { answer },
                scenery = user.scenery.Select(a => new ResponseSceneryBuyScenery { user_id = user.user_id, scenery_id = a.scenery_id, created_at = a.created_at }).ToList(),
            };
        }

        /// <summary>Sets an owned scenery (or 0, the default) as the home background; answers the user record.</summary>
        ResponseScenerySet SetScenery(Call call, RequestScenerySet req)
        {
            var user = SignedIn(call);
            if (user == null) return null;
            if (req.scenery_id != 0 && !user.scenery.Any(a => a.scenery_id == req.scenery_id))
            {
                call.Status = StatusNotFound;
                return null;
            }
            var record = user.home.user;
            record.scenery_id = req.scenery_id;
            return new ResponseScenerySet
            {
                name = record.name, level = record.level, exp = record.exp, tutorial = record.tutorial, title_id1 = record.title_id1, title_id2 = record.title_id2,
                introduction = record.introduction, partner_id = record.partner_id, favorite_equip_id = record.favorite_equip_id,
                favorite_equip_serial_id = record.favorite_equip_serial_id, scenery_id = record.scenery_id, max_friend = record.max_friend, max_hotoke = record.max_hotoke,
                max_equip = record.max_equip, max_seat = record.max_seat, last_login_at = record.last_login_at, news_check_at = record.news_check_at,
            };
        }

        /// <summary>
        /// The account that a data link names, when the request key is right and the password is the link
        /// password set for it; else the call is refused as unauthorized.
        /// </summary>
        UserRecord LinkedUser(Call call, int type, long t, string key, string id, string password)
        {
            if (key != CalbeTia.Auth.Login.makeHashRequestKey(type, DatalinkHashKey, t))
            {
                call.Status = StatusParams;
                return null;
            }
            var user = State.FindUser(id);
            if (user == null || string.IsNullOrEmpty(user.datalink_password) || user.datalink_password != password)
            {
                call.Status = StatusUnauthorized;
                return null;
            }
            return user;
        }
    }
}
