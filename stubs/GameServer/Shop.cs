// Stand-in for the game's servers: the shop's requests (its lists, buying, exchanging, selling) and the store
// purchase's (birthday, verify, commit), applied to the user's state as the shop and payment masters name them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using Brasatia.Protocol.DataFormat.Shop;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Payment;
using Brasatia.Protocol.Shop.Buy;
using Brasatia.Protocol.Shop.Exchange;
using Brasatia.Protocol.Shop.Get;
using Brasatia.Protocol.Shop.Sellequip;
using Brasatia.Protocol.Shop.Sellseat;
using CalbeTia.CommunicationProtocol;
using UnityEngine;

namespace GameServer
{
    public partial class UserRecord
    {
        /// <summary>How many of each shop product (shop, exchange, payment) the user has bought.</summary>
        public List<ShopCount> shop_counts = new List<ShopCount>();
        /// <summary>Store products verified for purchase and not yet committed.</summary>
        public List<string> payment_verified = new List<string>();
        /// <summary>The store orders already committed (each grants once).</summary>
        public List<string> payment_orders = new List<string>();
    }

    [Serializable]
    public class ShopCount
    {
        public string shop;
        public string product_id;
        public int total_count;
        public string latest_at;
    }

    public partial class Server
    {
        public const int StatusLimit = 4;
        public const int StatusExpire = 6;
        const string CommonShop = "shop", ExchangeShop = "exchange", PaymentShop = "payment";

        partial void RegisterShopRoutes()
        {
            Route<RequestShopGet, ResponseShopGet>("/shop/get", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                return new ResponseShopGet
                {
                    summary_shop = Counts(user, CommonShop).Select(a => new ResponseShopGetSummary_shop { product_id = int.Parse(a.product_id), total_count = a.total_count, latest_at = a.latest_at }).ToList(),
                    summary_exchange = Counts(user, ExchangeShop).Select(a => new ResponseShopGetSummary_exchange { product_id = int.Parse(a.product_id), total_count = a.total_count, latest_at = a.latest_at }).ToList(),
                    summary_payment = Counts(user, PaymentShop).Select(a => new ResponseShopGetSummary_payment { product_id = a.product_id, total_count = a.total_count, latest_at = a.latest_at }).ToList(),
                    user = new ResponseShopGetUser { birthday = user.home.user.birthday },
                };
            });
            Route<RequestShopBuycommon, ResponseShopBuycommon>("/shop/buycommon", (call, req) =>
            {
                var results = BuyEach(call, CommonShop, req.goods?.Select(a => (a.product_id, a.quantity)), id => Master.ShopCommon
                    .Where(a => a.product_id == id).Select(a => (a.exchange_id, a.total_count, a.start_at, a.end_at)).FirstOrDefault());
                return results == null ? null : new ResponseShopBuycommon { exchange = results };
            });
            Route<RequestShopExchange, ResponseShopExchange>("/shop/exchange", (call, req) =>
            {
                var results = BuyEach(call, ExchangeShop, req.goods?.Select(a => (a.product_id, a.quantity)), id => Master.ShopExchange
                    .Where(a => a.product_id == id).Select(a => (a.exchange_id, a.total_count, a.start_at, a.end_at)).FirstOrDefault());
                return results == null ? null : new ResponseShopExchange { exchange = results };
            });
            Route<RequestShopSellequip, ResponseShopSellequip>("/shop/sellequip", (call, req) =>
            {
                var sale = Sell(call, req.serial_ids, user => user.equip, a => a.serial_id, a => a.is_protected, h => new[] { h.equip_slot1, h.equip_slot2, h.equip_slot3 },
                    a => Master.Equip.Where(m => m.equip_id == a.equip_id).Select(m => (5, m.equip_id, m.selling_price, m.selling_exchange_point)).First(),
                    sold => new ResponceChange { equip = new ResponceChangeEquip { delete = sold } });
                return sale == null ? null : new ResponseShopSellequip { exchange = sale };
            });
            Route<RequestShopSellseat, ResponseShopSellseat>("/shop/sellseat", (call, req) =>
            {
                var sale = Sell(call, req.serial_ids, user => user.seat, a => a.serial_id, a => a.is_protected, h => new[] { h.seat_slot1, h.seat_slot2, h.seat_slot3 },
                    a => Master.Seat.Where(m => m.seat_id == a.seat_id).Select(m => (6, m.seat_id, m.selling_price, m.selling_exchange_point)).First(),
                    sold => new ResponceChange { seat = new ResponceChangeSeat { delete = sold } });
                return sale == null ? null : new ResponseShopSellseat { exchange = sale };
            });
            RegisterPaymentRoutes();
        }

        void RegisterPaymentRoutes()
        {
            Route<RequestPaymentBirthday, ResponsePaymentBirthday>("/payment/birthday", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                if (!DateTime.TryParseExact(req.v, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var birthday) || birthday > DateTime.Now)
                {
                    call.Status = StatusParams;
                    return null;
                }
                user.home.user.birthday = birthday.ToString("yyyy-MM-dd");
                return new ResponsePaymentBirthday { birthday = user.home.user.birthday };
            });
            // Before the store is asked: whether the product may still be bought (LIMIT when its count is reached).
            Route<RequestPaymentVerify, ResponsePaymentVerify>("/payment/verify", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var product = Master.PaymentProduct.FirstOrDefault(a => a.product_id == req.id);
                if (product == null || req.c <= 0)
                {
                    call.Status = StatusNotFound;
                    return null;
                }
                if (product.total_count > 0 && Bought(user, PaymentShop, product.product_id) + req.c > product.total_count)
                {
                    call.Status = StatusLimit;
                    return null;
                }
                user.payment_verified.Add(product.product_id);
                return new ResponsePaymentVerify();
            });
            // After the store has charged: the receipt's purchase (x, its JSON in Base64) of a verified product grants the
            // payment items its item_id names, once per order.
            Route<RequestPaymentCommit, ResponsePaymentCommit>("/payment/commit", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                string productId, orderId;
                try
                {
                    using var purchase = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(req.x ?? "")));
                    productId = purchase.RootElement.GetProperty("productId").GetString();
                    orderId = purchase.RootElement.GetProperty("orderId").GetString();
                }
                catch (Exception e) when (e is FormatException || e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
                {
                    call.Status = StatusParams;
                    return null;
                }
                var product = Master.PaymentProduct.FirstOrDefault(a => a.product_id == productId);
                if (product == null || !user.payment_verified.Contains(productId))
                {
                    call.Status = StatusNotFound;
                    return null;
                }
                if (user.payment_orders.Contains(orderId))
                {
                    call.Status = StatusAlready;
                    return null;
                }
                user.payment_verified.Remove(productId);
                user.payment_orders.Add(orderId);
                Count(user, PaymentShop, productId, 1);
                var grants = new Grants(this, user);
                var items = Master.PaymentItem.Where(a => a.item_id == product.item_id).ToList();
                foreach (var item in items) grants.Give(item.object_type, item.object_id, item.object_quantity);
                call.Change = JsonUtility.ToJson(grants.Change());
                return new ResponsePaymentCommit
                {
                    product = items.Select(a => new ResponsePaymentCommitProduct { object_type = a.object_type, object_id = a.object_id, object_quantity = a.object_quantity }).ToList(),
                };
            });
        }

        /// <summary>
        /// Each line of a purchase or an exchange, by what the shop's master names for its product (its exchange, count
        /// and period): refused past the product's count or outside its period, or when the user holds too little of a
        /// cost; else the exchange's costs (times the quantity) are taken and its items given.
        /// </summary>
        List<ShopExchangeResult> BuyEach(Call call, string shop, IEnumerable<(int product, int quantity)> goods, Func<int, (int exchange, int limit, string start, string end)> product)
        {
            var user = SignedIn(call);
            if (user == null) return null;
            var grants = new Grants(this, user);
            var results = (goods ?? new (int, int)[0]).Select(a => Buy(user, grants, shop, a.product, a.quantity, product(a.product))).ToList();
            call.Change = JsonUtility.ToJson(grants.Change());
            return results;
        }

        ShopExchangeResult Buy(UserRecord user, Grants grants, string shop, int productId, int quantity, (int exchange, int limit, string start, string end) product)
        {
            var result = new ShopExchangeResult { from = new List<ShopExchangeResultFrom>(), to = new List<ShopExchangeResultTo>() };
            var exchange = Master.Exchange.FirstOrDefault(a => a.exchange_id == product.exchange);
            if (exchange == null || quantity <= 0) result.status = StatusParams;
            else if (product.limit > 0 && Bought(user, shop, productId.ToString()) + quantity > product.limit) result.status = StatusLimit;
            else if (!InPeriod(product.start, product.end)) result.status = StatusExpire;
            if (result.status != 0) return result;

            var costs = Master.ExchangeFrom.Where(a => a.from_id == exchange.from_id).ToList();
            // A price in gems is counted as the client counts it, free and paid together (taken free first), whichever the row names.
            var gems = costs.Where(a => a.object_type == PaymentGem).Sum(a => a.object_quantity * quantity);
            if (costs.Any(a => a.object_type != PaymentGem && Held(user, a.object_type, a.object_id) < a.object_quantity * quantity) || !PayGems(user, grants, gems))
            {
                result.status = StatusNotEnough;
                return result;
            }
            foreach (var cost in costs)
            {
                if (cost.object_type != PaymentGem) grants.Give(cost.object_type, cost.object_id, -cost.object_quantity * quantity);
                result.from.Add(new ShopExchangeResultFrom { from_id = cost.from_id, object_type = cost.object_type, object_id = cost.object_id, object_quantity = cost.object_quantity * quantity });
            }
            foreach (var item in Master.ExchangeTo.Where(a => a.to_id == exchange.to_id))
            {
                grants.Give(item.object_type, item.object_id, item.object_quantity * quantity);
                result.to.Add(new ShopExchangeResultTo { to_id = item.to_id, object_type = item.object_type, object_id = item.object_id, object_quantity = item.object_quantity * quantity, object_data = "", status = StatusSuccess });
            }
            Count(user, shop, productId.ToString(), quantity);
            result.status = StatusSuccess;
            return result;
        }

        /// <summary>
        /// A sale of pieces the user holds, refused whole when one is not held, is protected or is worn (in a hotoke's
        /// slot): else they leave the state, and their selling prices are given in coins (bill 1), their exchange points
        /// in bill 3.
        /// </summary>
        ShopExchangeSell Sell<T>(Call call, int[] serialIds, Func<UserRecord, List<T>> held, Func<T, int> serial, Func<T, int> isProtected,
            Func<UserHotoke, int[]> slots, Func<T, (int type, int id, int price, int points)> piece, Func<List<T>, ResponceChange> change)
        {
            const int BillType = 2, CoinBill = 1, PointBill = 3;
            var user = SignedIn(call);
            if (user == null) return null;
            var sold = (serialIds ?? new int[0]).Select(id => held(user).FirstOrDefault(a => serial(a) == id)).ToList();
            if (sold.Count == 0 || sold.Any(a => a == null || isProtected(a) != 0 || user.hotoke.Any(h => slots(h).Contains(serial(a)))))
            {
                call.Status = StatusParams;
                return null;
            }
            held(user).RemoveAll(sold.Contains);
            var pieces = sold.Select(piece).ToList();
            var price = pieces.Sum(a => a.price);
            var points = pieces.Sum(a => a.points);
            var grants = new Grants(this, user);
            grants.Give(BillType, CoinBill, price);
            grants.Give(BillType, PointBill, points);
            var answer = change(sold);
            answer.bill = grants.Change().bill;
            call.Change = JsonUtility.ToJson(answer);
            return new ShopExchangeSell
            {
                status = StatusSuccess,
                from = pieces.Select(a => new ShopExchangeSellFrom { object_type = a.type, object_id = a.id, object_quantity = 1, selling_price = a.price, selling_exchange_point = a.points }).ToList(),
                to = new List<ShopExchangeSellTo>
                {
                    new ShopExchangeSellTo { object_type = BillType, object_id = CoinBill, object_quantity = price, status = StatusSuccess },
                    new ShopExchangeSellTo { object_type = BillType, object_id = PointBill, object_quantity = points, status = StatusSuccess },
                },
            };
        }

        static IEnumerable<ShopCount> Counts(UserRecord user, string shop) => user.shop_counts.Where(a => a.shop == shop);

        static int Bought(UserRecord user, string shop, string productId) => Counts(user, shop).Where(a => a.product_id == productId).Sum(a => a.total_count);

        static void Count(UserRecord user, string shop, string productId, int quantity)
        {
            var count = Counts(user, shop).FirstOrDefault(a => a.product_id == productId);
            if (count == null) user.shop_counts.Add(count = new ShopCount { shop = shop, product_id = productId });
            count.total_count += quantity;
            count.latest_at = Stamp();
        }
    }
}
