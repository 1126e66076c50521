// Stand-in for the game's servers: the upgrade screen's requests (the hotoke list, each hotoke's mandala
// board, equip growth and awakening), answered from the user's state and the masters.
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.MandalaData;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Equip.BillAwake;
using Brasatia.Protocol.Equip.BillGrow;
using Brasatia.Protocol.Equip.EquipAwake;
using Brasatia.Protocol.Equip.EquipGrow;
using Brasatia.Protocol.Hotoke;
using Brasatia.Protocol.Mandala;
using Brasatia.Protocol.Mandala.Bonus;
using Brasatia.Protocol.Mandala.Openboard;
using Brasatia.Protocol.Mandala.Opensquare;
using UnityEngine;

namespace GameServer
{
    public partial class UserRecord
    {
        /// <summary>Each hotoke's mandala: its boards, the squares opened on them, the bonus taken.</summary>
        public List<UserMandala> mandala = new List<UserMandala>();
    }

    [Serializable]
    public class UserMandala
    {
        public int hotoke_id;
        public MandalaStatus status;
    }

    public partial class Server
    {
        // The bill that equip growth is paid in (CompositionView, the header's coin).
        const int CoinBillId = 1;
        // The object type of a bill in the masters' item lists (Grants).
        const int BillObjectType = 2;

        partial void RegisterUpgradeRoutes()
        {
            Route<RequestHotoke, ResponseHotoke>("/hotoke/", (call, req) =>
            {
                var user = SignedIn(call);
                // The parties are Formation's: none are kept yet.
                return user == null ? null : new ResponseHotoke { party = new List<UserParty>() };
            });
            Route<RequestMandala, ResponseMandala>("/mandala/", (call, req) =>
            {
                var user = SignedIn(call);
                var hotoke = user?.hotoke.FirstOrDefault(a => a.hotoke_id == req.hotoke_id);
                if (hotoke == null) return Refuse<ResponseMandala>(call, StatusNotFound);
                return new ResponseMandala { mandala = Mandala(user, hotoke).status, hotoke = hotoke, materials = Materials(user) };
            });
            Route<RequestMandalaOpensquare, ResponseMandalaOpensquare>("/mandala/opensquare", OpenSquare);
            Route<RequestMandalaOpenboard, ResponseMandalaOpenboard>("/mandala/openboard", OpenBoard);
            Route<RequestMandalaBonus, ResponseMandalaBonus>("/mandala/bonus", TakeMandalaBonus);
            Route<RequestEquipEquipgrow, ResponseEquipEquipgrow>("/equip/equipgrow", (call, req) =>
                Grow(call, req.serial_id, (req.material_serial_ids ?? new int[0]).Select(a => (a, 1)).ToList(), true) ? new ResponseEquipEquipgrow() : null);
            Route<RequestEquipBillgrow, ResponseEquipBillgrow>("/equip/billgrow", (call, req) =>
                Grow(call, req.serial_id, (req.materials ?? new List<EquipBillgrow>()).Select(a => (a.bill_id, a.quantity)).ToList(), false) ? new ResponseEquipBillgrow() : null);
            Route<RequestEquipEquipawake, ResponseEquipEquipawake>("/equip/equipawake", (call, req) =>
                Awake(call, req.serial_id, req.material_serial_id, true) ? new ResponseEquipEquipawake() : null);
            Route<RequestEquipBillawake, ResponseEquipBillawake>("/equip/billawake", (call, req) =>
                Awake(call, req.serial_id, req.bill_id, false) ? new ResponseEquipBillawake() : null);
        }

        /// <summary>Refuses the call with this status (unless it is refused already); no result.</summary>
        static T Refuse<T>(Call call, int status) where T : class
        {
            Refused(call, status);
            return null;
        }

        static bool Refused(Call call, int status)
        {
            if (call.Status == StatusSuccess) call.Status = status;
            return false;
        }

        /// <summary>The hotoke's mandala; the first time, its boards as the masters lay them out, the lowest one open.</summary>
        UserMandala Mandala(UserRecord user, UserHotoke hotoke)
        {
            var held = user.mandala.FirstOrDefault(a => a.hotoke_id == hotoke.hotoke_id);
            if (held != null) return held;
            var mandalaId = Master.Hotoke.First(a => a.hotoke_id == hotoke.hotoke_id).mandala_id;
            var boards = Master.MandalaBoard.Where(a => a.mandala_id == mandalaId).OrderBy(a => a.rarity).ToList();
            held = new UserMandala
            {
                hotoke_id = hotoke.hotoke_id,
                status = new MandalaStatus
                {
                    mandala_id = mandalaId,
                    rarity_boards = boards.Select((board, index) => new MandalaRarityBoard
                    {
                        rarity = board.rarity,
                        is_open = index == 0 ? 1 : 0,
                        circles = Squares(mandalaId, board.rarity).Select(a => a.circle_step).Distinct().OrderBy(a => a)
                            .Select(step => new MandalaCircle { circle_step = step, square_ids = new int[0] }).ToList(),
                    }).ToList(),
                },
            };
            user.mandala.Add(held);
            return held;
        }

        IEnumerable<MandalaSquareMaster> Squares(int mandalaId, int rarity) =>
            Master.MandalaSquare.Where(a => a.mandala_id == mandalaId && a.rarity == rarity);

        /// <summary>The enhance materials are the user's bills.</summary>
        static List<UserEnhanceMaterial> Materials(UserRecord user) =>
            user.bill.Select(a => new UserEnhanceMaterial { material_id = a.bill_id, quantity = a.quantity }).ToList();

        /// <summary>Takes what an item list of the masters names; false (and nothing taken) when the user lacks any of it.</summary>
        static bool Pay(UserRecord user, Grants grants, IEnumerable<MandalaSquareMaster.Material> cost)
        {
            var list = cost.ToList();
            if (list.Any(a => Held(user, a.object_type, a.object_id) < a.object_quantity)) return false;
            foreach (var each in list) grants.Give(each.object_type, each.object_id, -each.object_quantity);
            return true;
        }

        ResponseMandalaOpensquare OpenSquare(Call call, RequestMandalaOpensquare req)
        {
            var user = SignedIn(call);
            var hotoke = user?.hotoke.FirstOrDefault(a => a.hotoke_id == req.hotoke_id);
            if (hotoke == null) return Refuse<ResponseMandalaOpensquare>(call, StatusNotFound);
            var mandala = Mandala(user, hotoke).status;
            var board = mandala.rarity_boards.FirstOrDefault(a => a.rarity == req.rarity && a.is_open == 1);
            var circle = board?.circles.FirstOrDefault(a => a.circle_step == req.circle_step);
            var square = Squares(mandala.mandala_id, req.rarity).FirstOrDefault(a => a.circle_step == req.circle_step && a.square_id == req.square_id);
            if (circle == null || square == null) return Refuse<ResponseMandalaOpensquare>(call, StatusNotFound);
            if (circle.square_ids.Contains(req.square_id)) return Refuse<ResponseMandalaOpensquare>(call, StatusAlready);
            var grants = new Grants(this, user);
            if (!Pay(user, grants, square.Materials.Value.list)) return Refuse<ResponseMandalaOpensquare>(call, StatusNotEnough);
            circle.square_ids = circle.square_ids.Append(req.square_id).ToArray();
            // The square's category names the status that its value raises (SquareCategory).
            switch (square.category)
            {
                case 2: hotoke.atk_plus += square.param_value; break;
                case 3: hotoke.def_plus += square.param_value; break;
                case 4: hotoke.cri_plus += square.param_value; break;
            }
            var all = Master.MandalaSquare.Count(a => a.mandala_id == mandala.mandala_id);
            var open = mandala.rarity_boards.Sum(a => a.circles.Sum(c => c.square_ids.Length));
            hotoke.mandala_progress = all == 0 ? 0 : open * 100 / all;
            var change = grants.Change();
            change.hotoke.update.Add(hotoke);
            call.Change = JsonUtility.ToJson(change);
            // No master ties a story square to a scenario, so none is played.
            return new ResponseMandalaOpensquare { mandala = mandala, hotoke = hotoke, materials = Materials(user), scenes = new int[0] };
        }

        ResponseMandalaOpenboard OpenBoard(Call call, RequestMandalaOpenboard req)
        {
            var user = SignedIn(call);
            var hotoke = user?.hotoke.FirstOrDefault(a => a.hotoke_id == req.hotoke_id);
            if (hotoke == null) return Refuse<ResponseMandalaOpenboard>(call, StatusNotFound);
            var mandala = Mandala(user, hotoke).status;
            var board = mandala.rarity_boards.FirstOrDefault(a => a.rarity == req.rarity);
            var master = Master.MandalaBoard.FirstOrDefault(a => a.mandala_id == mandala.mandala_id && a.rarity == req.rarity);
            if (board == null || master == null) return Refuse<ResponseMandalaOpenboard>(call, StatusNotFound);
            if (board.is_open == 1) return Refuse<ResponseMandalaOpenboard>(call, StatusAlready);
            var grants = new Grants(this, user);
            if (!Pay(user, grants, master.Materials.Value.list)) return Refuse<ResponseMandalaOpenboard>(call, StatusNotEnough);
            board.is_open = 1;
            call.Change = JsonUtility.ToJson(grants.Change());
            return new ResponseMandalaOpenboard { mandala = mandala, hotoke = hotoke, materials = Materials(user) };
        }

        /// <summary>
        /// The bonus of a completed mandala: the hotoke's own equip of the highest rarity (by the equip master),
        /// sent to the mailbox as the client's popup says.
        /// </summary>
        ResponseMandalaBonus TakeMandalaBonus(Call call, RequestMandalaBonus req)
        {
            var user = SignedIn(call);
            var hotoke = user?.hotoke.FirstOrDefault(a => a.hotoke_id == req.hotoke_id);
            if (hotoke == null) return Refuse<ResponseMandalaBonus>(call, StatusNotFound);
            var mandala = Mandala(user, hotoke).status;
            var squares = Master.MandalaSquare.Where(a => a.mandala_id == mandala.mandala_id).ToList();
            var complete = mandala.rarity_boards.All(b => b.is_open == 1
                && squares.Where(s => s.rarity == b.rarity).All(s => b.circles.Any(c => c.circle_step == s.circle_step && c.square_ids.Contains(s.square_id))));
            var equip = Master.Equip.Where(a => a.hotoke_id == hotoke.hotoke_id).OrderByDescending(a => a.rarity).FirstOrDefault();
            if (!complete || equip == null) return Refuse<ResponseMandalaBonus>(call, StatusNotEnough);
            if (mandala.is_got_bonus == 1) return Refuse<ResponseMandalaBonus>(call, StatusAlready);
            mandala.is_got_bonus = 1;
            user.mailbox.Add(new UserMailbox
            {
                serial_id = user.mailbox.Select(a => a.serial_id).DefaultIfEmpty(0).Max() + 1, object_type = (int)GameEntityID.EQUIP, object_id = equip.equip_id, quantity = 1,
                from_name = "運営", object_data = "", reason = 1, created_at = Stamp(), received_at = "", expire_at = "2099-12-31 23:59:59",
            });
            return new ResponseMandalaBonus { equip_id = equip.equip_id };
        }

        /// <summary>
        /// Equip growth: each material (an equip of the same kind, or a bill that the rarity master lists) raises
        /// the level by one up to the rarity's max level, at the coin cost that the client shows (each level
        /// reached times the rarity's glow_money). Reaching the max level awakens the equip.
        /// </summary>
        bool Grow(Call call, int serialId, List<(int id, int quantity)> materials, bool byEquip)
        {
            var user = SignedIn(call);
            var target = user?.equip.FirstOrDefault(a => a.serial_id == serialId);
            if (target == null) return Refused(call, StatusNotFound);
            var rarity = EquipRarity(target);
            var count = materials.Sum(a => a.quantity);
            if (count <= 0 || materials.Any(a => a.quantity <= 0) || rarity == null) return Refused(call, StatusParams);
            var cost = Enumerable.Range(target.level + 1, count).Sum(level => level * rarity.glow_money);
            var grants = new Grants(this, user);
            var deleted = new List<UserEquip>();
            if (!CheckMaterials(call, user, target, rarity, materials, byEquip, deleted)) return false;
            if (Held(user, BillObjectType, CoinBillId) < cost) return Refused(call, StatusNotEnough);
            Consume(user, grants, deleted, materials, byEquip);
            grants.Give(BillObjectType, CoinBillId, -cost);
            var level = Math.Min(target.level + count, rarity.max_level);
            if (level == rarity.max_level) target.is_awakened = 1;
            SetLevel(target, rarity, level);
            EquipChange(call, grants, target, deleted);
            return true;
        }

        /// <summary>Awakening: one equip of the same kind, or one bill that the rarity master lists, awakens the equip.</summary>
        bool Awake(Call call, int serialId, int material, bool byEquip)
        {
            var user = SignedIn(call);
            var target = user?.equip.FirstOrDefault(a => a.serial_id == serialId);
            if (target == null) return Refused(call, StatusNotFound);
            var rarity = EquipRarity(target);
            if (rarity == null) return Refused(call, StatusParams);
            if (target.is_awakened == 1) return Refused(call, StatusAlready);
            var materials = new List<(int id, int quantity)> { (material, 1) };
            var grants = new Grants(this, user);
            var deleted = new List<UserEquip>();
            if (!CheckMaterials(call, user, target, rarity, materials, byEquip, deleted)) return false;
            Consume(user, grants, deleted, materials, byEquip);
            target.is_awakened = 1;
            SetLevel(target, rarity, target.level);
            EquipChange(call, grants, target, deleted);
            return true;
        }

        EquipRarityMaster EquipRarity(UserEquip equip)
        {
            var master = Master.Equip.FirstOrDefault(a => a.equip_id == equip.equip_id);
            return master == null ? null : Master.EquipRarity.FirstOrDefault(a => a.rarity == master.rarity);
        }

        /// <summary>Checks that the materials are the user's and fit the target; the equips to delete are listed.</summary>
        bool CheckMaterials(Call call, UserRecord user, UserEquip target, EquipRarityMaster rarity, List<(int id, int quantity)> materials, bool byEquip, List<UserEquip> deleted)
        {
            if (byEquip)
            {
                foreach (var (id, _) in materials)
                {
                    var equip = user.equip.FirstOrDefault(a => a.serial_id == id);
                    if (equip == null || equip == target || equip.equip_id != target.equip_id || deleted.Contains(equip)) return Refused(call, StatusNotFound);
                    deleted.Add(equip);
                }
                return true;
            }
            var listed = rarity.object_ids.Split(',').Select(a => int.Parse(a.Trim())).ToList();
            if (materials.Any(a => !listed.Contains(a.id))) return Refused(call, StatusParams);
            if (materials.GroupBy(a => a.id).Any(a => Held(user, BillObjectType, a.Key) < a.Sum(b => b.quantity))) return Refused(call, StatusNotEnough);
            return true;
        }

        static void Consume(UserRecord user, Grants grants, List<UserEquip> deleted, List<(int id, int quantity)> materials, bool byEquip)
        {
            if (byEquip) user.equip.RemoveAll(deleted.Contains);
            else foreach (var (id, quantity) in materials) grants.Give(BillObjectType, id, -quantity);
        }

        /// <summary>The change: what was paid, the equip raised and the equips used up.</summary>
        static void EquipChange(Call call, Grants grants, UserEquip target, List<UserEquip> deleted)
        {
            var change = grants.Change();
            change.equip.update.Add(target);
            change.equip.delete = deleted;
            call.Change = JsonUtility.ToJson(change);
        }

        /// <summary>The level and the attack and defence that it gives, by the masters' coefficients as the client shows them.</summary>
        void SetLevel(UserEquip equip, EquipRarityMaster rarity, int level)
        {
            var master = Master.Equip.First(a => a.equip_id == equip.equip_id);
            equip.level = level;
            equip.atk = EquipStatus(master.atk, master.atk_coefficient, rarity.atk_coefficient, equip.is_awakened == 1 ? rarity.awake_atk_coefficient : 1000, level);
            equip.def = EquipStatus(master.def, master.def_coefficient, rarity.def_coefficient, equip.is_awakened == 1 ? rarity.awake_def_coefficient : 1000, level);
        }

        static int EquipStatus(int baseValue, int equipCoefficient, int rarityCoefficient, int awakeCoefficient, int level) =>
            Mathf.FloorToInt((baseValue + Mathf.Pow(Mathf.Pow(level, 2), 1 / (rarityCoefficient / 1000f)) * (equipCoefficient / 1000f)) * (awakeCoefficient / 1000f));
    }
}
