/*
 * Payloads for "/seat/castoff": one party_id goes out, and the reply is empty.
 */
using System;

namespace Brasatia.Protocol.Seat.Castoff
{
    [Serializable]
    public class RequestSeatCastoff
    {
        public int party_id;
    }

    [Serializable]
    public class ResponseSeatCastoff
    {
    }
}
