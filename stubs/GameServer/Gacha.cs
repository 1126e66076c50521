// Stand-in for the game's servers: the gacha's requests (the user's play counts, the draw), answered from the
// gacha masters, the draw's box rows (the server's own master rows, "GachaBox" in master.json) and the user's state.
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia;
using Brasatia.Common.Master;
using Brasatia.GachaTop;
using Brasatia.Helper;
using Brasatia.Protocol.Gacha;
using Brasatia.Protocol.Home.First;
using CalbeTia;
using UnityEngine;

namespace GameServer
{
    /// <summary>One row of a gacha's box: what a draw may give, and its weight among the box's rows.</summary>
    public class GachaBoxRow
    {
        public string box_id { get; set; }
        public int object_type { get; set; }
        public int object_id { get; set; }
        public int object_quantity { get; set; }
        public int weight { get; set; }
    }

    public partial class Server
    {
        // The payment's object types and the gem payments' ids as the client reads them (GachaColumn.GachaPlay).
        const int PaymentGem = 1, PaymentPoint = 2, GemPaidOnly = 2, PaidCurrency = 1, FreeCurrency = 2;

        List<GachaBoxRow> gachaBox;

        partial void RegisterGachaRoutes()
        {
            gachaBox = ServerRows<GachaBoxRow>("GachaBox");
            Route<RequestGachaGet, ResponseGachaGet>("/gacha/get", (call, req) =>
            {
                var user = SignedIn(call);
                return user == null ? null : new ResponseGachaGet { gacha = GachaCounts(user).Select(a => JsonUtility.FromJson<ResponseGachaGetGacha>(JsonUtility.ToJson(a))).ToList() };
            });
            Route<RequestGachaList, ResponseGachaList>("/gacha/list", (call, req) =>
            {
                var user = SignedIn(call);
                return user == null ? null : new ResponseGachaList { gacha_list = GachaCounts(user).Select(a => JsonUtility.FromJson<ResponseGachaListGacha_list>(JsonUtility.ToJson(a))).ToList() };
            });
            Route<RequestGachaPlay, ResponseGachaPlay>("/gacha/play", PlayGacha);
        }

        /// <summary>The user's play counts of each gacha, the day's count starting again on a new day.</summary>
        List<ResponseHomeFirstGacha> GachaCounts(UserRecord user)
        {
            foreach (var record in user.home.gacha.Where(a => DateTime.TryParse(a.latest_at, out var latest) && latest.Date < DateTime.Now.Date))
                record.daily_count = 0;
            return user.home.gacha;
        }

        ResponseGachaPlay PlayGacha(Call call, RequestGachaPlay req)
        {
            var user = SignedIn(call);
            if (user == null) return null;
            var gacha = Master.Gacha.FirstOrDefault(a => a.gacha_id == req.gacha_id);
            var payment = Master.GachaPayment.FirstOrDefault(a => a.gacha_id == req.gacha_id && a.payment_id == req.payment_id);
            var box = gachaBox.Where(a => gacha != null && a.box_id == gacha.box_id && a.weight > 0).ToList();
            if (gacha == null || payment == null || box.Count == 0)
            {
                call.Status = StatusNotFound;
                return null;
            }
            var grants = new Grants(this, user);
            if (!Pay(user, grants, payment))
            {
                call.Status = StatusNotEnough;
                return null;
            }
            var results = new List<ResponseGachaPlayResult>();
            for (int i = 0; i < payment.play_times * payment.play_max; i++) results.Add(GiveDrawn(user, grants, Draw(box)));
            var record = GachaCounts(user).FirstOrDefault(a => a.gacha_id == gacha.gacha_id);
            if (record == null) user.home.gacha.Add(record = new ResponseHomeFirstGacha { gacha_id = gacha.gacha_id, step_expire_at = "", latest_at = "" });
            record.daily_count++;
            record.total_count++;
            record.latest_at = Stamp();
            call.Change = JsonUtility.ToJson(grants.Change());
            return new ResponseGachaPlay
            {
                step = new ResponseGachaPlayStep { current = record.step, next = record.step },
                result = results,
                reward = new List<ResponseGachaPlayReward>(),
            };
        }

        /// <summary>
        /// Takes the payment's price: points from the bill the payment names; gems from the paid ones only (id 2), else
        /// from the free ones first and then the paid ones. False, taking nothing, when the user has too few.
        /// </summary>
        static bool Pay(UserRecord user, Grants grants, GachaPaymentMaster payment)
        {
            var price = payment.price;
            if (payment.object_type == PaymentPoint)
            {
                if (user.bill.Where(a => a.bill_id == payment.object_id).Sum(a => a.quantity) < price) return false;
                if (price > 0) grants.Give(PaymentPoint, payment.object_id, -price);
                return true;
            }
            return payment.object_type == PaymentGem && PayGems(user, grants, price, payment.object_id == GemPaidOnly);
        }

        /// <summary>
        /// Takes a price in gems from the free ones first and then the paid ones (from the paid ones alone when paidOnly),
        /// as the client counts them. False, taking nothing, when the user has too few.
        /// </summary>
        static bool PayGems(UserRecord user, Grants grants, int price, bool paidOnly = false)
        {
            var paid = user.currency.Where(a => a.currency_id == PaidCurrency).Sum(a => a.quantity);
            var free = paidOnly ? 0 : user.currency.Where(a => a.currency_id == FreeCurrency).Sum(a => a.quantity);
            if (paid + free < price) return false;
            var fromFree = Math.Min(free, price);
            if (fromFree > 0) grants.Give(PaymentGem, FreeCurrency, -fromFree);
            if (price - fromFree > 0) grants.Give(PaymentGem, PaidCurrency, -(price - fromFree));
            return true;
        }

        /// <summary>Gives what a drawn row names; the draw's result.</summary>
        static ResponseGachaPlayResult GiveDrawn(UserRecord user, Grants grants, GachaBoxRow row)
        {
            var isNew = !Holds(user, row.object_type, row.object_id);
            grants.Give(row.object_type, row.object_id, row.object_quantity);
            return new ResponseGachaPlayResult
            {
                status = StatusSuccess,
                // An equip or seat drawn is a new held entry (Grants adds it last).
                serial_id = row.object_type == (int)GameEntityID.EQUIP ? user.equip.Last().serial_id : row.object_type == (int)GameEntityID.SEAT ? user.seat.Last().serial_id : 0,
                object_type = row.object_type,
                object_id = row.object_id,
                object_quantity = row.object_quantity,
                object_data = "",
                is_new = isNew ? 1 : 0,
            };
        }

        /// <summary>One row of the box, each as likely as its weight.</summary>
        static GachaBoxRow Draw(List<GachaBoxRow> box)
        {
            var value = System.Random.Shared.Next(box.Sum(a => a.weight));
            foreach (var row in box)
            {
                value -= row.weight;
                if (value < 0) return row;
            }
            return box[box.Count - 1];
        }

        /// <summary>The bundles of the gachas (banners, satori details) and of their effect (portraits, equips' stills).</summary>
        static IEnumerable<string> GachaBundleNames(MasterData master)
        {
            foreach (var gacha in master.Gacha)
            {
                yield return AssetbundleID.GACHA_BGBANNER(string.Format("{0:D8}", gacha.gacha_id));
                if (gacha.type == (int)GachaType.FEVER) yield return AssetbundleID.GACHA_SATORIDETAIL(gacha.gacha_id);
            }
            foreach (var hotoke in master.Hotoke) yield return AssetbundleID.GACHA_EFFECT_COMMON_PORTRAIT(string.Format("{0:D5}", hotoke.hotoke_id));
            foreach (var equip in master.Equip) yield return Jintsu.GetStillAssetBundleID(equip.hotoke_id, equip.equip_id, (EquipRarity)equip.rarity);
        }

        static bool Holds(UserRecord user, int objectType, int objectId)
        {
            switch (objectType)
            {
                case (int)GameEntityID.HOTOKE: return user.hotoke.Any(a => a.hotoke_id == objectId);
                case (int)GameEntityID.EQUIP: return user.equip.Any(a => a.equip_id == objectId);
                case (int)GameEntityID.SEAT: return user.seat.Any(a => a.seat_id == objectId);
                default: return false;
            }
        }
    }
}
