/*
 * Payloads for "/seat/equip": a hotoke_id with a list of slot_id and serial_id pairs goes out, and
 * the reply is empty.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.Seat.Equip
{
    [Serializable]
    public class RequestSeatEquipSlot
    {
        public int slot_id;
        public int serial_id;
    }

    [Serializable]
    public class RequestSeatEquip
    {
        public int hotoke_id;
        public List<RequestSeatEquipSlot> slot;
    }

    [Serializable]
    public class ResponseSeatEquip
    {
    }
}
