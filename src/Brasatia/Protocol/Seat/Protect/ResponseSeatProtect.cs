/*
 * Payloads for "/seat/protect": one serial_id goes out, and the reply is empty.
 */
using System;

namespace Brasatia.Protocol.Seat.Protect
{
    [Serializable]
    public class RequestSeatProtect
    {
        public int serial_id;
    }

    [Serializable]
    public class ResponseSeatProtect
    {
    }
}
