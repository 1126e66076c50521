// Stand-in for the game's servers: the garden's requests (the garden, its duties, its furniture and layout, its
// shop, visits and praise, the linden and the garden party), applied to each user's garden as the masters name them:
// the furniture, shop furniture and garden level masters, and the duties' own rows ("GardenDuty" in master.json).
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Garden;
using Brasatia.Protocol.Garden.Dutyfinish;
using Brasatia.Protocol.Garden.Dutystart;
using Brasatia.Protocol.Garden.Layoutload;
using Brasatia.Protocol.Garden.Layoutstart;
using Brasatia.Protocol.Garden.Layoutupdate;
using Brasatia.Protocol.Garden.Linden;
using Brasatia.Protocol.Garden.Post;
using Brasatia.Protocol.Garden.Praise;
using Brasatia.Protocol.Garden.Protect;
using Brasatia.Protocol.Garden.Purchase;
using Brasatia.Protocol.Garden.Sell;
using Brasatia.Protocol.Garden.Shop;
using Brasatia.Protocol.Garden.Visit;
using CalbeTia.CommunicationProtocol;
using UnityEngine;
using GardenPartyRequest = Brasatia.Protocol.Garden.Party.RequestGardenParty;
using GardenPartyResponse = Brasatia.Protocol.Garden.Party.ResponseGardenParty;
using GardenPostResponse = Brasatia.Protocol.Garden.Post.ResponseGardenPost;
using GardenLindenResponse = Brasatia.Protocol.Garden.Linden.ResponseGardenLinden;

namespace GameServer
{
    public partial class UserRecord
    {
        public GardenRecord garden = new GardenRecord();
    }

    /// <summary>What a user's garden keeps.</summary>
    [Serializable]
    public class GardenRecord
    {
        public int level = 1;
        public int exp;
        /// <summary>The honzon slots (0 the leader to 5), each with its hotoke (0 for none).</summary>
        public List<ResponseGardenParty> party = new List<ResponseGardenParty>();
        /// <summary>The duties (1 cooking, 2 farm, 3 cleaning), two slots each, and when they started ("" while none runs).</summary>
        public List<ResponseGardenDutyMember> duty = new List<ResponseGardenDutyMember>();
        public string duty_started_at = "";
        /// <summary>The furniture placed (the wall, floor and background among them), as the client sends it.</summary>
        public List<ResponseGardenLayout> layout = new List<ResponseGardenLayout>();
        /// <summary>The saved layouts (layout 1, the client's favorite).</summary>
        public List<GardenFavorite> favorites = new List<GardenFavorite>();
        /// <summary>Since when the linden has been bearing ("" until the garden is first opened).</summary>
        public string linden_start_at = "";
        /// <summary>The gardens this user praised, and when.</summary>
        public List<GardenPraise> praised = new List<GardenPraise>();
        /// <summary>The praises others gave this garden that the post has not handed over yet, and their points.</summary>
        public int post_count;
        public int post_point;
        /// <summary>How many of each furniture the user bought in the garden shop.</summary>
        public List<ResponseGardenShopSummary> shop = new List<ResponseGardenShopSummary>();
    }

    [Serializable]
    public class GardenFavorite
    {
        public int layout_id;
        public string title;
        public string updated_at;
        public List<ResponseGardenLayout> layout = new List<ResponseGardenLayout>();
    }

    [Serializable]
    public class GardenPraise
    {
        public string user_id;
        public string praised_at;
    }

    /// <summary>One duty's row: how long it takes, the furniture coins it earns and the item it gives.</summary>
    public class GardenDutyRow
    {
        public int duty_type { get; set; }
        public int minutes { get; set; }
        public int furniture_coin { get; set; }
        public int object_type { get; set; }
        public int object_id { get; set; }
        public int object_quantity { get; set; }
    }

    public partial class Server
    {
        // The bills the client reads as the furniture coin and the linden's fruit (Brasatia.Furniture, GardenObjectController).
        const int BillType = 2, FurnitureType = 8, FurnitureCoin = 4, LindenFruit = 18;
        // The random visit's status when there is nobody to visit (Consts.ApiStatus).
        public const int StatusTargetNotFound = 1006;
        // The client's counts: three duties of two slots, six honzon slots, ten praises a day of strangers'
        // gardens (GardenVisitController.PRAISE_LIMIT) and five minutes for the linden to bear (GardenObjectController).
        const int DutyTypes = 3, DutySlots = 2, HonzonSlots = 6, PraiseLimit = 10, LindenMinutes = 5;
        // The stand-in's own: the furniture coins that a praise gives the one who praises and the garden praised.
        const int PraisePoint = 10;
        const string GardenShop = "garden";

        List<GardenDutyRow> gardenDuty;

        partial void RegisterGardenRoutes()
        {
            gardenDuty = ServerRows<GardenDutyRow>("GardenDuty");
            Route<RequestGarden, ResponseGarden>("/garden/", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var garden = Garden(user);
                return new ResponseGarden
                {
                    party = garden.party,
                    duty = new ResponseGardenDuty { finish_at = DutyFinishAt(garden), member = garden.duty },
                    layout = garden.layout,
                    linden = new Brasatia.Protocol.Garden.ResponseGardenLinden { start_at = garden.linden_start_at },
                    post = new Brasatia.Protocol.Garden.ResponseGardenPost { is_receivable = garden.post_count > 0 ? 1 : 0 },
                    furniture_coin = Held(user, BillType, FurnitureCoin),
                    garden = new ResponseGardenGarden { level = garden.level, exp = garden.exp },
                };
            });
            Route<RequestGardenDutystart, ResponseGardenDutystart>("/garden/dutystart", StartDuty);
            Route<RequestGardenDutyfinish, ResponseGardenDutyfinish>("/garden/dutyfinish", FinishDuty);
            Route<GardenPartyRequest, GardenPartyResponse>("/garden/party", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var party = req.party ?? new List<Brasatia.Protocol.Garden.Party.RequestGardenPartyParty>();
                var members = party.Where(a => a.hotoke_id != 0).Select(a => a.hotoke_id).ToList();
                if (party.Any(a => a.slot_id < 0 || a.slot_id >= HonzonSlots) || party.Select(a => a.slot_id).Distinct().Count() != party.Count
                    || members.Distinct().Count() != members.Count || members.Any(id => user.hotoke.All(a => a.hotoke_id != id)))
                {
                    call.Status = StatusParams;
                    return null;
                }
                Garden(user).party = Enumerable.Range(0, HonzonSlots)
                    .Select(slot => new ResponseGardenParty { slot_id = slot, hotoke_id = party.FirstOrDefault(a => a.slot_id == slot)?.hotoke_id ?? 0 }).ToList();
                return new GardenPartyResponse();
            });
            RegisterFurnitureRoutes();
            RegisterVisitRoutes();
            Route<RequestGardenLinden, GardenLindenResponse>("/garden/linden", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                if (DateTime.Parse(Garden(user).linden_start_at).AddMinutes(LindenMinutes) > DateTime.Now)
                {
                    call.Status = StatusWrongStatus;
                    return null;
                }
                return Harvest(call, user);
            });
        }

        /// <summary>A harvest of the linden: the drop of the garden's level; the linden bears anew.</summary>
        GardenLindenResponse Harvest(Call call, UserRecord user)
        {
            var garden = Garden(user);
            var quantity = Master.GardenLevel.FirstOrDefault(a => a.level == garden.level)?.drop_rate ?? 0;
            var grants = new Grants(this, user);
            grants.Give(BillType, LindenFruit, quantity);
            call.Change = JsonUtility.ToJson(grants.Change());
            garden.linden_start_at = Stamp();
            return new GardenLindenResponse
            {
                results = new ResponseGardenLindenResults { quantity = quantity, loss = 0, total = Held(user, BillType, LindenFruit) },
                linden = new ResponseGardenLindenLinden { start_at = garden.linden_start_at },
            };
        }

        /// <summary>The user's garden, its empty duty and honzon slots made and its linden planted on first use.</summary>
        static GardenRecord Garden(UserRecord user)
        {
            var garden = user.garden;
            for (var type = 1; type <= DutyTypes; type++)
            {
                if (garden.duty.Any(a => a.type == type)) continue;
                garden.duty.Add(new ResponseGardenDutyMember
                {
                    type = type,
                    slot = Enumerable.Range(1, DutySlots).Select(slot => new ResponseGardenDutyMemberSlot { slot_id = slot }).ToList(),
                });
            }
            garden.duty.Sort((a, b) => a.type.CompareTo(b.type));
            if (garden.party.Count == 0)
                garden.party = Enumerable.Range(0, HonzonSlots).Select(slot => new ResponseGardenParty { slot_id = slot }).ToList();
            if (string.IsNullOrEmpty(garden.linden_start_at)) garden.linden_start_at = Stamp();
            return garden;
        }

        /// <summary>The running duties' rows: those whose two slots are filled.</summary>
        List<GardenDutyRow> RunningDuties(GardenRecord garden) =>
            garden.duty.Where(a => a.slot.All(s => s.hotoke_id != 0)).Select(a => gardenDuty.FirstOrDefault(r => r.duty_type == a.type)).Where(a => a != null).ToList();

        /// <summary>When the duties end: their start plus the longest of their rows' lengths ("" while none runs).</summary>
        string DutyFinishAt(GardenRecord garden)
        {
            if (string.IsNullOrEmpty(garden.duty_started_at)) return "";
            var minutes = RunningDuties(garden).Select(a => a.minutes).DefaultIfEmpty(0).Max();
            return DateTime.Parse(garden.duty_started_at).AddMinutes(minutes).ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Starts the duties the request fills, each with two hotoke that the user holds and no hotoke twice; a duty with
        /// one hotoke, none filled, or duties already running are refused.
        /// </summary>
        ResponseGardenDutystart StartDuty(Call call, RequestGardenDutystart req)
        {
            var user = SignedIn(call);
            if (user == null) return null;
            var garden = Garden(user);
            if (!string.IsNullOrEmpty(garden.duty_started_at))
            {
                call.Status = StatusAlready;
                return null;
            }
            var members = (req.member ?? new List<RequestGardenDutystartMember>()).Where(a => a.type >= 1 && a.type <= DutyTypes).ToList();
            var ids = members.SelectMany(a => a.slot ?? new List<RequestGardenDutystartMemberSlot>()).Select(a => a.hotoke_id).Where(a => a != 0).ToList();
            var filled = members.Where(a => a.slot != null && a.slot.Count(s => s.hotoke_id != 0) == DutySlots).ToList();
            if (filled.Count == 0 || members.Any(a => a.slot != null && a.slot.Count(s => s.hotoke_id != 0) % DutySlots != 0)
                || ids.Distinct().Count() != ids.Count || ids.Any(id => user.hotoke.All(a => a.hotoke_id != id)))
            {
                call.Status = StatusParams;
                return null;
            }
            foreach (var duty in garden.duty)
            {
                var member = filled.FirstOrDefault(a => a.type == duty.type);
                foreach (var slot in duty.slot) slot.hotoke_id = member?.slot.Where(a => a.hotoke_id != 0).ElementAtOrDefault(slot.slot_id - 1)?.hotoke_id ?? 0;
            }
            garden.duty_started_at = Stamp();
            user.home.duty = DutyFinishAt(garden);
            var first = garden.duty.First(a => a.slot.All(s => s.hotoke_id != 0));
            return new ResponseGardenDutystart
            {
                finish_at = user.home.duty,
                conversation = new ResponseGardenDutystartConversation { duty_type = first.type, hotoke_ids = first.slot.Select(a => a.hotoke_id).ToArray() },
            };
        }

        /// <summary>
        /// Ends the running duties once their time has passed: each gives its row's furniture coins and item, is counted
        /// in the user's stats, and its slots are emptied.
        /// </summary>
        ResponseGardenDutyfinish FinishDuty(Call call, RequestGardenDutyfinish req)
        {
            var user = SignedIn(call);
            if (user == null) return null;
            var garden = Garden(user);
            if (string.IsNullOrEmpty(garden.duty_started_at))
            {
                call.Status = StatusNotFound;
                return null;
            }
            if (DateTime.Parse(DutyFinishAt(garden)) > DateTime.Now)
            {
                call.Status = StatusWrongStatus;
                return null;
            }
            var grants = new Grants(this, user);
            var rows = RunningDuties(garden);
            var rewards = new List<RewardInfo>();
            foreach (var row in rows)
            {
                grants.Give(BillType, FurnitureCoin, row.furniture_coin);
                if (row.object_quantity > 0)
                {
                    grants.Give(row.object_type, row.object_id, row.object_quantity);
                    rewards.Add(new RewardInfo { object_type = row.object_type, object_id = row.object_id, object_quantity = row.object_quantity });
                }
                if (row.duty_type == 1) user.stats.duty_cooking_count++;
                else if (row.duty_type == 2) user.stats.duty_farming_count++;
                else user.stats.duty_cleaning_count++;
            }
            call.Change = JsonUtility.ToJson(grants.Change());
            var member = garden.duty.Select(a => new ResponseGardenDutyfinishMember
            {
                type = a.type,
                slot = a.slot.Select(s => new ResponseGardenDutyfinishMemberSlot { slot_id = s.slot_id, hotoke_id = s.hotoke_id }).ToList(),
            }).ToList();
            var first = garden.duty.First(a => a.slot.All(s => s.hotoke_id != 0));
            var answer = new ResponseGardenDutyfinish
            {
                member = member,
                results = rows.Select(a => new ResponseGardenDutyfinishResults { type = a.duty_type, is_great = 0, quantity = a.furniture_coin }).ToList(),
                furniture_coin = Held(user, BillType, FurnitureCoin),
                reward = rewards,
                conversation = new ResponseGardenDutyfinishConversation { duty_type = first.type, hotoke_ids = first.slot.Select(a => a.hotoke_id).ToArray() },
            };
            foreach (var slot in garden.duty.SelectMany(a => a.slot)) slot.hotoke_id = 0;
            garden.duty_started_at = "";
            user.home.duty = "";
            return answer;
        }

        void RegisterFurnitureRoutes()
        {
            Route<RequestGardenLayoutstart, ResponseGardenLayoutstart>("/garden/layoutstart", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                return new ResponseGardenLayoutstart
                {
                    furniture = user.furniture.Select(a => new ResponseGardenLayoutstartFurniture { furniture_id = a.furniture_id, quantity = a.quantity, got_at = a.created_at }).ToList(),
                    favorites = Garden(user).favorites.Select(a => new ResponseGardenLayoutstartFavorites { layout_id = a.layout_id, title = a.title, updated_at = a.updated_at }).ToList(),
                };
            });
            // Layout 0 is the garden's own; any other id is a saved layout under its title.
            Route<RequestGardenLayoutupdate, ResponseGardenLayoutupdate>("/garden/layoutupdate", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var layout = (req.layout ?? new List<RequestGardenLayoutupdateLayout>())
                    .Select(a => new ResponseGardenLayout { furniture_id = a.furniture_id, direction = a.direction, position1 = a.position1, position2 = a.position2 }).ToList();
                if (layout.Any(a => Master.Furniture.All(m => m.furniture_id != a.furniture_id)))
                {
                    call.Status = StatusParams;
                    return null;
                }
                var garden = Garden(user);
                var now = Stamp();
                if (req.layout_id == 0)
                {
                    garden.layout = layout;
                }
                else
                {
                    var favorite = garden.favorites.FirstOrDefault(a => a.layout_id == req.layout_id);
                    if (favorite == null) garden.favorites.Add(favorite = new GardenFavorite { layout_id = req.layout_id });
                    favorite.title = req.title ?? "";
                    favorite.layout = layout;
                    favorite.updated_at = now;
                }
                return new ResponseGardenLayoutupdate { updated_at = now };
            });
            Route<RequestGardenLayoutload, ResponseGardenLayoutload>("/garden/layoutload", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var favorite = Garden(user).favorites.FirstOrDefault(a => a.layout_id == req.layout_id);
                if (favorite == null)
                {
                    call.Status = StatusNotFound;
                    return null;
                }
                return new ResponseGardenLayoutload
                {
                    layout = favorite.layout.Select(a => new ResponseGardenLayoutloadLayout { furniture_id = a.furniture_id, direction = a.direction, position1 = a.position1, position2 = a.position2 }).ToList(),
                };
            });
            Route<RequestGardenProtect, ResponseGardenProtect>("/garden/protect", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var furniture = user.furniture.FirstOrDefault(a => a.furniture_id == req.furniture_id);
                if (furniture == null)
                {
                    call.Status = StatusNotFound;
                    return null;
                }
                furniture.is_protected = req.is_protect == 0 ? 0 : 1;
                call.Change = JsonUtility.ToJson(new ResponceChange { furniture = new ResponceChangeFurniture { update = new List<UserFurniture> { furniture } } });
                return new ResponseGardenProtect();
            });
            Route<RequestGardenSell, ResponseGardenSell>("/garden/sell", SellFurniture);
            Route<RequestGardenShop, ResponseGardenShop>("/garden/shop", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var garden = Garden(user);
                foreach (var count in garden.shop.Where(a => DateTime.Parse(a.latest_at).Date < DateTime.Now.Date)) count.daily_count = 0;
                return new ResponseGardenShop { summary = garden.shop };
            });
            Route<RequestGardenPurchase, ResponseGardenPurchase>("/garden/purchase", BuyFurniture);
        }

        /// <summary>
        /// Sells furniture the user holds and has not protected, refused whole when one is not held so many or is
        /// protected: each is given back at its selling price in furniture coins.
        /// </summary>
        ResponseGardenSell SellFurniture(Call call, RequestGardenSell req)
        {
            var user = SignedIn(call);
            if (user == null) return null;
            var goods = req.goods ?? new List<RequestGardenSellGoods>();
            if (goods.Count == 0 || goods.Any(a => a.object_type != FurnitureType || a.object_quantity <= 0
                || user.furniture.FirstOrDefault(f => f.furniture_id == a.object_id) is not UserFurniture held || held.quantity < a.object_quantity || held.is_protected != 0))
            {
                call.Status = StatusParams;
                return null;
            }
            var grants = new Grants(this, user);
            var price = 0;
            foreach (var sold in goods)
            {
                grants.Give(FurnitureType, sold.object_id, -sold.object_quantity);
                price += Master.Furniture.First(a => a.furniture_id == sold.object_id).selling_price * sold.object_quantity;
            }
            grants.Give(BillType, FurnitureCoin, price);
            call.Change = JsonUtility.ToJson(Emptied(user, grants.Change()));
            return new ResponseGardenSell
            {
                exchange = new ResponseGardenSellExchange
                {
                    status = StatusSuccess,
                    from = goods.Select(a => new ResponseGardenSellExchangeFrom { object_type = a.object_type, object_id = a.object_id, object_quantity = a.object_quantity }).ToList(),
                    to = new List<ResponseGardenSellExchangeTo> { new ResponseGardenSellExchangeTo { object_type = BillType, object_id = FurnitureCoin, object_quantity = price, status = StatusSuccess } },
                },
            };
        }

        /// <summary>Furniture none of which is left goes from the change's updates to its deletes, and from the user's state.</summary>
        static ResponceChange Emptied(UserRecord user, ResponceChange change)
        {
            var emptied = change.furniture.update.Where(a => a.quantity <= 0).ToList();
            change.furniture.update.RemoveAll(emptied.Contains);
            change.furniture.delete = emptied;
            user.furniture.RemoveAll(emptied.Contains);
            return change;
        }

        /// <summary>
        /// Buys each furniture through its shop row's exchange (the shop's rules: its count, its period, the costs held);
        /// the furniture coins spent are the garden's exp, its level the highest whose exp it reaches.
        /// </summary>
        ResponseGardenPurchase BuyFurniture(Call call, RequestGardenPurchase req)
        {
            var user = SignedIn(call);
            if (user == null) return null;
            var garden = Garden(user);
            var grants = new Grants(this, user);
            var exchanges = new List<ResponseGardenPurchaseExchange>();
            var spent = 0;
            foreach (var goods in req.goods ?? new List<RequestGardenPurchaseGoods>())
            {
                var row = Master.ShopFurniture.FirstOrDefault(a => a.furniture_id == goods.product_id);
                var result = Buy(user, grants, GardenShop, goods.product_id, goods.quantity,
                    row == null ? (0, 0, null, null) : (row.exchange_id, row.count, row.start_at, row.end_at));
                exchanges.Add(JsonUtility.FromJson<ResponseGardenPurchaseExchange>(JsonUtility.ToJson(result)));
                if (result.status != StatusSuccess) continue;
                spent += result.from.Where(a => a.object_type == BillType && a.object_id == FurnitureCoin).Sum(a => a.object_quantity);
                var count = garden.shop.FirstOrDefault(a => a.furniture_id == goods.product_id);
                if (count == null) garden.shop.Add(count = new ResponseGardenShopSummary { furniture_id = goods.product_id, latest_at = Stamp() });
                if (DateTime.Parse(count.latest_at).Date < DateTime.Now.Date) count.daily_count = 0;
                count.total_count += goods.quantity;
                count.daily_count += goods.quantity;
                count.latest_at = Stamp();
            }
            call.Change = JsonUtility.ToJson(grants.Change());
            var level = garden.level;
            garden.exp += spent;
            garden.level = Master.GardenLevel.Where(a => a.exp <= garden.exp).Select(a => a.level).DefaultIfEmpty(garden.level).Max();
            return new ResponseGardenPurchase
            {
                exchange = exchanges,
                garden = new ResponseGardenPurchaseGarden { get_exp = spent, up_level = garden.level > level ? 1 : 0, level = garden.level, exp = garden.exp },
            };
        }

        void RegisterVisitRoutes()
        {
            // A named user's garden, or with no name a random one among the users who are not the caller's friends.
            Route<RequestGardenVisit, ResponseGardenVisit>("/garden/visit", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var host = string.IsNullOrEmpty(req.user_id)
                    ? State.users.Where(a => a != user && !user.friend_ids.Contains(a.user_id)).OrderBy(_ => Guid.NewGuid()).FirstOrDefault()
                    : State.users.FirstOrDefault(a => a != user && a.user_id == req.user_id);
                if (host == null)
                {
                    call.Status = string.IsNullOrEmpty(req.user_id) ? StatusTargetNotFound : StatusNotFound;
                    return null;
                }
                var garden = Garden(host);
                return new ResponseGardenVisit
                {
                    user_info = Other(host),
                    is_praised = PraisedToday(user).Any(a => a.user_id == host.user_id) ? 1 : 0,
                    is_friend = user.friend_ids.Contains(host.user_id) ? 1 : 0,
                    others_praise_count = StrangersPraised(user),
                    party = garden.party.Select(a => new ResponseGardenVisitParty { slot_id = a.slot_id, hotoke_id = a.hotoke_id }).ToList(),
                    layout = garden.layout.Select(a => new ResponseGardenVisitLayout { furniture_id = a.furniture_id, direction = a.direction, position1 = a.position1, position2 = a.position2 }).ToList(),
                };
            });
            // A praise, once a day for each garden and ten a day for strangers' gardens, gives furniture coins to the one
            // who praises now and to the garden's owner through the post.
            Route<RequestGardenPraise, ResponseGardenPraise>("/garden/praise", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var host = State.users.FirstOrDefault(a => a != user && a.user_id == req.user_id);
                if (host == null)
                {
                    call.Status = StatusNotFound;
                    return null;
                }
                var stranger = !user.friend_ids.Contains(host.user_id);
                if (PraisedToday(user).Any(a => a.user_id == host.user_id) || stranger && StrangersPraised(user) >= PraiseLimit)
                {
                    call.Status = StatusLimit;
                    return null;
                }
                Garden(user).praised.Add(new GardenPraise { user_id = host.user_id, praised_at = Stamp() });
                var hostGarden = Garden(host);
                hostGarden.post_count++;
                hostGarden.post_point += PraisePoint;
                var grants = new Grants(this, user);
                grants.Give(BillType, FurnitureCoin, PraisePoint);
                call.Change = JsonUtility.ToJson(grants.Change());
                return new ResponseGardenPraise { got_point = PraisePoint, point = PraisePoint, others_praise_count = StrangersPraised(user) };
            });
            // The post hands over the praises' points that came since it was last opened.
            Route<RequestGardenPost, GardenPostResponse>("/garden/post", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var garden = Garden(user);
                var grants = new Grants(this, user);
                grants.Give(BillType, FurnitureCoin, garden.post_point);
                call.Change = JsonUtility.ToJson(grants.Change());
                var answer = new GardenPostResponse { count = garden.post_count, got_point = garden.post_point, point = garden.post_point };
                garden.post_count = garden.post_point = 0;
                return answer;
            });
        }

        static IEnumerable<GardenPraise> PraisedToday(UserRecord user) => Garden(user).praised.Where(a => DateTime.Parse(a.praised_at).Date == DateTime.Now.Date);

        static int StrangersPraised(UserRecord user) => PraisedToday(user).Count(a => !user.friend_ids.Contains(a.user_id));
    }
}
