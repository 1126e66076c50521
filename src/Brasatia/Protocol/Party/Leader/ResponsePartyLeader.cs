/*
 * Payloads for "/party/leader": the request names a party_id and a slot_id, and the reply has no
 * fields.
 */
using System;

namespace Brasatia.Protocol.Party.Leader
{
    [Serializable]
    public class RequestPartyLeader
    {
        public int party_id;
        public int slot_id;
    }

    [Serializable]
    public class ResponsePartyLeader
    {
    }
}
