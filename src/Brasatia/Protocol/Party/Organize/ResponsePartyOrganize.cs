/*
 * Payloads for "/party/organize": the request sends a party_id with a list of UserPartySlot
 * entries, and the reply carries no fields.
 */
using System;
using Brasatia.Protocol.DataFormat.UserData;
using System.Collections.Generic;

namespace Brasatia.Protocol.Party.Organize
{
    [Serializable]
    public class RequestPartyOrganize
    {
        public int party_id;
        public List<UserPartySlot> slot;
    }
    
    [Serializable]
    public class ResponsePartyOrganize
    {
    }
}
