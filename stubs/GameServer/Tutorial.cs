// Stand-in for the game's servers: the tutorial's steps (profile, the chosen hotoke, the first draw, the
// party, equip and seat steps, the first sally, the mandala and garden steps), each setting its flag and applying
// what the step gives.
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Home.First;
using Brasatia.Protocol.Mandala.Opensquare;
using Brasatia.Protocol.Garden;
using Brasatia.Protocol.Tutorial.Equip;
using Brasatia.Protocol.Tutorial.Furniture;
using Brasatia.Protocol.Tutorial.Gacha;
using Brasatia.Protocol.Tutorial.Gardenparty;
using Brasatia.Protocol.Tutorial.Hotoke;
using Brasatia.Protocol.Tutorial.Linden;
using Brasatia.Protocol.Tutorial.Mandala;
using Brasatia.Protocol.Tutorial.Party;
using Brasatia.Protocol.Tutorial.Profile;
using Brasatia.Protocol.Tutorial.Sally;
using Brasatia.Protocol.Tutorial.Seat;
using UnityEngine;

namespace GameServer
{
    public partial class Server
    {
        // The profile's statuses as TutorialProfileController reads them.
        public const int StatusEmptyName = 1005;
        public const int StatusInvalidBirthday = 1004;
        // The tutorial's draw: one of each row of this gacha's box, once (its total_count), free.
        const int TutorialGachaId = 1900;
        // The equip that the equip step puts on (FormationTutorialController), on the first party's first member.
        const int TutorialEquipId = 49;

        partial void RegisterTutorialRoutes()
        {
            Route<RequestTutorialProfile, ResponseTutorialProfile>("/tutorial/profile", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                if (string.IsNullOrWhiteSpace(req.name))
                {
                    call.Status = StatusEmptyName;
                    return null;
                }
                // A birthday of any year: February 29 is one (the client checks it in a leap year too).
                if (req.month < 1 || req.month > 12 || req.day < 1 || req.day > DateTime.DaysInMonth(2000, req.month))
                {
                    call.Status = StatusInvalidBirthday;
                    return null;
                }
                user.home.user.name = req.name;
                user.home.user.game_birthday = $"{req.month:D2}-{req.day:D2}";
                return StepDone(user, req.flag, new ResponseTutorialProfile());
            });
            Route<RequestTutorialHotoke, ResponseTutorialHotoke>("/tutorial/hotoke", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                if (Master.Hotoke.All(a => a.hotoke_id != req.hotoke_id))
                {
                    call.Status = StatusParams;
                    return null;
                }
                var grants = new Grants(this, user);
                grants.Give(4, req.hotoke_id, 1);
                call.Change = JsonUtility.ToJson(grants.Change());
                return StepDone(user, req.flag, new ResponseTutorialHotoke());
            });
            Route<RequestTutorialGacha, ResponseTutorialGacha>("/tutorial/gacha", TutorialGacha);
            // The request names no party: the tutorial's is the first.
            Route<RequestTutorialParty, ResponseTutorialParty>("/tutorial/party", (call, req) =>
                Organize(call, 1, req.slot) ? StepDone(call.User, req.flag, new ResponseTutorialParty()) : null);
            Route<RequestTutorialEquip, ResponseTutorialEquip>("/tutorial/equip", (call, req) =>
                PutOnLeader(call, call.User?.equip.Where(a => a.equip_id == TutorialEquipId).Select(a => a.serial_id), true)
                    ? StepDone(call.User, req.flag, new ResponseTutorialEquip()) : null);
            Route<RequestTutorialSeat, ResponseTutorialSeat>("/tutorial/seat", (call, req) =>
                PutOnLeader(call, call.User?.seat.Select(a => a.serial_id), false)
                    ? StepDone(call.User, req.flag, new ResponseTutorialSeat()) : null);
            Route<RequestTutorialMandala, ResponseTutorialMandala>("/tutorial/mandala", TutorialMandala);
            // The furniture step places what the client sends as the garden's layout.
            Route<RequestTutorialFurniture, ResponseTutorialFurniture>("/tutorial/furniture", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var layout = (req.layout ?? new List<RequestTutorialFurnitureLayout>())
                    .Select(a => new ResponseGardenLayout { furniture_id = a.furniture_id, direction = a.direction, position1 = a.position1, position2 = a.position2 }).ToList();
                if (layout.Any(a => Master.Furniture.All(m => m.furniture_id != a.furniture_id))) return Refuse<ResponseTutorialFurniture>(call, StatusParams);
                Garden(user).layout = layout;
                return StepDone(user, req.flag, new ResponseTutorialFurniture());
            });
            // The request names no hotoke: the first party's leader leads the garden (its first slot).
            Route<RequestTutorialGardenparty, ResponseTutorialGardenparty>("/tutorial/gardenparty", (call, req) =>
            {
                var party = OwnParty(call, 1);
                if (party == null) return null;
                Garden(call.User).party.First(a => a.slot_id == 0).hotoke_id = party.slot.First(a => a.slot_id == 1).hotoke_id;
                return StepDone(call.User, req.flag, new ResponseTutorialGardenparty());
            });
            // The linden step harvests the linden at once.
            Route<RequestTutorialLinden, ResponseTutorialLinden>("/tutorial/linden", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                return StepDone(user, req.flag, JsonUtility.FromJson<ResponseTutorialLinden>(JsonUtility.ToJson(Harvest(call, user))));
            });
            // The request names no quest or party: the tutorial's sally is the first quest reached, with the first party.
            Route<RequestTutorialSally, ResponseTutorialSally>("/tutorial/sally", (call, req) =>
            {
                var party = OwnParty(call, 1);
                if (party == null) return null;
                var user = call.User;
                var quest = Master.Quest.FirstOrDefault(a => user.quest.Any(r => r.Of(a)));
                if (quest == null) return Refuse<ResponseTutorialSally>(call, StatusNotFound);
                return StepDone(user, req.flag, new ResponseTutorialSally { common = Sally(user, quest, party, PartyMembers(user, party)) });
            });
        }

        static T StepDone<T>(UserRecord user, int flag, T response)
        {
            user.home.user.tutorial |= flag;
            return response;
        }

        /// <summary>Puts the lowest of these serials into slot 1 of the first party's first member (the step's guide taps both).</summary>
        bool PutOnLeader(Call call, IEnumerable<int> serials, bool equip)
        {
            var party = OwnParty(call, 1);
            if (party == null) return false;
            var serial = serials.DefaultIfEmpty(0).Min();
            var leader = party.slot.First(a => a.slot_id == 1).hotoke_id;
            if (serial == 0 || leader == 0)
            {
                call.Status = StatusNotFound;
                return false;
            }
            var slots = new List<(int slot, int serial)> { (1, serial) };
            return PutInSlots(call, new[] { (leader, equip ? slots : NoSlots, equip ? NoSlots : slots) });
        }

        ResponseTutorialGacha TutorialGacha(Call call, RequestTutorialGacha req)
        {
            var user = SignedIn(call);
            if (user == null) return null;
            var gacha = Master.Gacha.First(a => a.gacha_id == TutorialGachaId);
            if (GachaCounts(user).Any(a => a.gacha_id == gacha.gacha_id && a.total_count >= gacha.total_count))
            {
                call.Status = StatusAlready;
                return null;
            }
            var grants = new Grants(this, user);
            var results = gachaBox.Where(a => a.box_id == gacha.box_id)
                .Select(row => JsonUtility.FromJson<ResponseTutorialGachaResult>(JsonUtility.ToJson(GiveDrawn(user, grants, row)))).ToList();
            user.home.gacha.Add(new ResponseHomeFirstGacha { gacha_id = gacha.gacha_id, total_count = 1, daily_count = 1, step_expire_at = "", latest_at = Stamp() });
            call.Change = JsonUtility.ToJson(grants.Change());
            return StepDone(user, req.flag, new ResponseTutorialGacha { result = results });
        }

        /// <summary>Opens the first square of Taishakuten's first circle (the one the step guides to) at no cost: it gives what the square takes.</summary>
        ResponseTutorialMandala TutorialMandala(Call call, RequestTutorialMandala req)
        {
            var user = SignedIn(call);
            var hotoke = user?.hotoke.FirstOrDefault(a => a.hotoke_id == (int)Consts.Character.TAISHAKUTEN);
            if (hotoke == null) return Refuse<ResponseTutorialMandala>(call, StatusNotFound);
            var mandala = Mandala(user, hotoke).status;
            var board = mandala.rarity_boards.First(a => a.is_open == 1);
            if (board.circles.Any(a => a.circle_step == 0 && a.square_ids.Contains(1))) return Refuse<ResponseTutorialMandala>(call, StatusAlready);
            var square = Squares(mandala.mandala_id, board.rarity).First(a => a.circle_step == 0 && a.square_id == 1);
            var grants = new Grants(this, user);
            foreach (var each in square.Materials.Value.list) grants.Give(each.object_type, each.object_id, each.object_quantity);
            var opened = OpenSquare(call, new RequestMandalaOpensquare { hotoke_id = hotoke.hotoke_id, rarity = board.rarity, circle_step = 0, square_id = 1 });
            if (opened == null) return null;
            return StepDone(user, req.flag, new ResponseTutorialMandala { mandala = opened.mandala, materials = opened.materials, scenes = opened.scenes });
        }
    }
}
