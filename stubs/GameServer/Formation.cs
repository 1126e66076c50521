// Stand-in for the game's servers: the formation screen's requests (parties, equip and seat slots,
// protect flags, purifying), applied to the user's state.
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Item;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Equip.Castoff;
using Brasatia.Protocol.Equip.Equip;
using Brasatia.Protocol.Equip.Multiequip;
using Brasatia.Protocol.Equip.Protect;
using Brasatia.Protocol.Party;
using Brasatia.Protocol.Party.Leader;
using Brasatia.Protocol.Party.Organize;
using Brasatia.Protocol.Party.Setting;
using Brasatia.Protocol.Purify.Hotoke;
using Brasatia.Protocol.Purify.Party;
using Brasatia.Protocol.Seat.Castoff;
using Brasatia.Protocol.Seat.Equip;
using Brasatia.Protocol.Seat.Protect;
using CalbeTia.CommunicationProtocol;
using UnityEngine;

namespace GameServer
{
    public partial class UserRecord
    {
        /// <summary>The user's parties, as the protocol sends them (party_id from 1, slot_id 1 to 6).</summary>
        public List<UserParty> party = new List<UserParty>();
    }

    public partial class Server
    {
        // The status that the purify dialog reads as "already fully purified" (PurifyDialogController).
        public const int StatusPollutionMax = 7;

        partial void RegisterFormationRoutes()
        {
            Route<RequestParty, ResponseParty>("/party/", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                return new ResponseParty { party = user.party, icon_ids = Master.PartyIcon.Select(a => a.icon_id).ToArray() };
            });
            Route<RequestPartyOrganize, ResponsePartyOrganize>("/party/organize", (call, req) =>
            {
                return Organize(call, req.party_id, req.slot) ? new ResponsePartyOrganize() : null;
            });
            Route<RequestPartySetting, ResponsePartySetting>("/party/setting", (call, req) =>
            {
                var party = OwnParty(call, req.party_id);
                if (party == null) return null;
                if (Master.PartyIcon.All(a => a.icon_id != req.icon))
                {
                    call.Status = StatusParams;
                    return null;
                }
                party.name = req.name;
                party.icon = req.icon;
                return new ResponsePartySetting { name = party.name, icon = party.icon };
            });
            Route<RequestPartyLeader, ResponsePartyLeader>("/party/leader", (call, req) =>
            {
                var party = OwnParty(call, req.party_id);
                if (party == null) return null;
                if (party.slot.All(a => a.slot_id != req.slot_id))
                {
                    call.Status = StatusParams;
                    return null;
                }
                party.leader_slot = req.slot_id;
                return new ResponsePartyLeader();
            });

            Route<RequestEquipEquip, ResponseEquipEquip>("/equip/equip", (call, req) =>
                PutInSlots(call, new[] { (req.hotoke_id, Pairs(req.slot, a => (a.slot_id, a.serial_id)), NoSlots) }) ? new ResponseEquipEquip() : null);
            Route<RequestSeatEquip, ResponseSeatEquip>("/seat/equip", (call, req) =>
                PutInSlots(call, new[] { (req.hotoke_id, NoSlots, Pairs(req.slot, a => (a.slot_id, a.serial_id))) }) ? new ResponseSeatEquip() : null);
            Route<RequestEquipMultiequip, ResponseEquipMultiequip>("/equip/multiequip", (call, req) =>
                PutInSlots(call, Pairs(req.hotoke, a => (a.hotoke_id, Pairs(a.equip, b => (b.slot_id, b.serial_id)), Pairs(a.seat, b => (b.slot_id, b.serial_id)))))
                    ? new ResponseEquipMultiequip() : null);
            Route<RequestEquipCastoff, ResponseEquipCastoff>("/equip/castoff", (call, req) =>
                CastOff(call, req.party_id, equip: true) ? new ResponseEquipCastoff() : null);
            Route<RequestSeatCastoff, ResponseSeatCastoff>("/seat/castoff", (call, req) =>
                CastOff(call, req.party_id, equip: false) ? new ResponseSeatCastoff() : null);
            Route<RequestEquipProtect, ResponseEquipProtect>("/equip/protect", (call, req) =>
            {
                var user = SignedIn(call);
                var equip = user?.equip.FirstOrDefault(a => a.serial_id == req.serial_id);
                if (user != null && equip == null) call.Status = StatusNotFound;
                if (equip == null) return null;
                equip.is_protected = equip.is_protected == 0 ? 1 : 0;
                call.Change = JsonUtility.ToJson(new ResponceChange { equip = new ResponceChangeEquip { update = new List<UserEquip> { equip } } });
                return new ResponseEquipProtect();
            });
            Route<RequestSeatProtect, ResponseSeatProtect>("/seat/protect", (call, req) =>
            {
                var user = SignedIn(call);
                var seat = user?.seat.FirstOrDefault(a => a.serial_id == req.serial_id);
                if (user != null && seat == null) call.Status = StatusNotFound;
                if (seat == null) return null;
                seat.is_protected = seat.is_protected == 0 ? 1 : 0;
                call.Change = JsonUtility.ToJson(new ResponceChange { seat = new ResponceChangeSeat { update = new List<UserSeat> { seat } } });
                return new ResponseSeatProtect();
            });

            Route<RequestPurifyHotoke, ResponsePurifyHotoke>("/purify/hotoke", (call, req) =>
            {
                var user = SignedIn(call);
                var hotoke = user?.hotoke.FirstOrDefault(a => a.hotoke_id == req.hotoke_id);
                if (user == null) return null;
                var used = new Dictionary<ItemID, int> { [ItemID.ID_04_SUGI] = req.sugi, [ItemID.ID_03_HINOKI] = req.hinoki, [ItemID.ID_02_HOO] = req.hoo };
                if (hotoke == null || used.Values.Any(a => a < 0) || used.Values.Sum() == 0)
                {
                    call.Status = StatusParams;
                    return null;
                }
                return Purify(call, user, new[] { hotoke }, used) ? new ResponsePurifyHotoke() : null;
            });
            Route<RequestPurifyParty, ResponsePurifyParty>("/purify/party", (call, req) =>
            {
                var party = OwnParty(call, req.party_id);
                if (party == null) return null;
                var user = call.User;
                var members = user.hotoke.Where(a => party.slot.Any(b => b.hotoke_id == a.hotoke_id)).ToList();
                return Purify(call, user, members, new Dictionary<ItemID, int> { [ItemID.ID_01_BYAKUDAN] = 1 }) ? new ResponsePurifyParty() : null;
            });
        }

        /// <summary>The caller's party of this id; else the call is refused.</summary>
        UserParty OwnParty(Call call, int partyId)
        {
            var user = SignedIn(call);
            if (user == null) return null;
            var party = user.party.FirstOrDefault(a => a.party_id == partyId);
            if (party == null) call.Status = StatusNotFound;
            return party;
        }

        /// <summary>Puts the given hotoke (held ones, or 0 for none) into the party's slots.</summary>
        bool Organize(Call call, int partyId, List<UserPartySlot> slots)
        {
            var party = OwnParty(call, partyId);
            if (party == null) return false;
            var user = call.User;
            slots ??= new List<UserPartySlot>();
            if (slots.Any(a => party.slot.All(b => b.slot_id != a.slot_id) || (a.hotoke_id != 0 && user.hotoke.All(b => b.hotoke_id != a.hotoke_id))))
            {
                call.Status = StatusParams;
                return false;
            }
            foreach (var slot in slots) party.slot.First(a => a.slot_id == slot.slot_id).hotoke_id = slot.hotoke_id;
            return true;
        }

        static readonly List<(int slot, int serial)> NoSlots = new List<(int slot, int serial)>();

        static List<TPair> Pairs<T, TPair>(List<T> list, Func<T, TPair> pair) => list == null ? new List<TPair>() : list.Select(pair).ToList();

        /// <summary>
        /// Puts the given serials into the hotoke's equip and seat slots (1 to 3; a serial 0 empties the slot).
        /// A serial held in a slot of another hotoke leaves it: one equip or seat is in one slot at a time.
        /// </summary>
        bool PutInSlots(Call call, IEnumerable<(int hotoke, List<(int slot, int serial)> equip, List<(int slot, int serial)> seat)> requests)
        {
            var user = SignedIn(call);
            if (user == null) return false;
            var list = requests.ToList();
            bool Held((int slot, int serial) a, bool equip) =>
                a.slot >= 1 && a.slot <= 3 && (a.serial == 0 || (equip ? user.equip.Any(b => b.serial_id == a.serial) : user.seat.Any(b => b.serial_id == a.serial)));
            if (list.Any(a => user.hotoke.All(b => b.hotoke_id != a.hotoke) || !a.equip.All(b => Held(b, true)) || !a.seat.All(b => Held(b, false))))
            {
                call.Status = StatusParams;
                return false;
            }
            var changed = new HashSet<UserHotoke>();
            foreach (var (hotokeId, equip, seat) in list)
            {
                var hotoke = user.hotoke.First(a => a.hotoke_id == hotokeId);
                foreach (var (isEquip, slots) in new[] { (true, equip), (false, seat) })
                    foreach (var (slot, serial) in slots)
                    {
                        if (serial != 0) foreach (var other in user.hotoke) changed.UnionWith(Release(other, serial, isEquip));
                        SetSlot(hotoke, slot, serial, isEquip);
                        changed.Add(hotoke);
                    }
            }
            call.Change = JsonUtility.ToJson(new ResponceChange { hotoke = new ResponceChangeHotoke { update = changed.ToList() } });
            return true;
        }

        /// <summary>Empties the equip (or seat) slots of every hotoke in the party.</summary>
        bool CastOff(Call call, int partyId, bool equip)
        {
            var party = OwnParty(call, partyId);
            if (party == null) return false;
            var members = call.User.hotoke.Where(a => party.slot.Any(b => b.hotoke_id == a.hotoke_id)).ToList();
            foreach (var hotoke in members)
                for (int slot = 1; slot <= 3; slot++) SetSlot(hotoke, slot, 0, equip);
            call.Change = JsonUtility.ToJson(new ResponceChange { hotoke = new ResponceChangeHotoke { update = members } });
            return true;
        }

        static IEnumerable<UserHotoke> Release(UserHotoke hotoke, int serial, bool equip)
        {
            for (int slot = 1; slot <= 3; slot++)
            {
                if (Slot(hotoke, slot, equip) != serial) continue;
                SetSlot(hotoke, slot, 0, equip);
                yield return hotoke;
            }
        }

        static int Slot(UserHotoke h, int slot, bool equip) =>
            equip ? (slot == 1 ? h.equip_slot1 : slot == 2 ? h.equip_slot2 : h.equip_slot3) : (slot == 1 ? h.seat_slot1 : slot == 2 ? h.seat_slot2 : h.seat_slot3);

        static void SetSlot(UserHotoke h, int slot, int serial, bool equip)
        {
            if (equip)
            {
                if (slot == 1) h.equip_slot1 = serial;
                else if (slot == 2) h.equip_slot2 = serial;
                else h.equip_slot3 = serial;
            }
            else
            {
                if (slot == 1) h.seat_slot1 = serial;
                else if (slot == 2) h.seat_slot2 = serial;
                else h.seat_slot3 = serial;
            }
        }

        /// <summary>
        /// Uses the purifying items (as many of each as given) on the hotoke: each restores its amount of the
        /// pollution gauge, or all of it, as the client's own item table (PurifyItemID.PurifyItemMaster) names.
        /// </summary>
        bool Purify(Call call, UserRecord user, IList<UserHotoke> hotoke, Dictionary<ItemID, int> used)
        {
            used = used.Where(a => a.Value > 0).ToDictionary(a => a.Key, a => a.Value);
            if (used.Any(a => (user.item.FirstOrDefault(b => b.consumable_id == (int)a.Key)?.quantity ?? 0) < a.Value))
            {
                call.Status = StatusParams;
                return false;
            }
            if (hotoke.All(a => a.pollution >= a.pollution_max))
            {
                call.Status = StatusPollutionMax;
                return false;
            }
            var items = new List<UserConsumable>();
            foreach (var (id, count) in used)
            {
                var held = user.item.First(a => a.consumable_id == (int)id);
                held.quantity -= count;
                items.Add(held);
                var effect = PurifyItemID.PurifyItemMaster[id];
                foreach (var each in hotoke)
                    each.pollution = effect.IS_COMPLETE_PURIFY ? each.pollution_max : Math.Min(each.pollution_max, each.pollution + effect.PURIFY_VALLUE * count);
            }
            foreach (var each in hotoke.Where(a => a.pollution >= a.pollution_max)) each.polluted_at = "";
            call.Change = JsonUtility.ToJson(new ResponceChange
            {
                hotoke = new ResponceChangeHotoke { update = hotoke.ToList() },
                item = new ResponceChangeConsumable { update = items },
            });
            return true;
        }
    }
}
