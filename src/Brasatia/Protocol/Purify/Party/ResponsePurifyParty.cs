/*
 * Payloads for "/purify/party": one party_id goes out, and the reply is empty.
 */
using System;

namespace Brasatia.Protocol.Purify.Party
{
    [Serializable]
    public class RequestPurifyParty
    {
        public int party_id;
    }

    [Serializable]
    public class ResponsePurifyParty
    {
    }
}
