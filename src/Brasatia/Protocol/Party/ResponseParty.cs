/*
 * Payloads for "/party/": an empty request, and a reply with the UserParty list plus an icon_ids
 * int array.
 */
using System;
using System.Collections.Generic;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Protocol.Party
{
    [Serializable]
    public class RequestParty
    {
    }

    [Serializable]
    public class ResponseParty
    {
        public List<UserParty> party;
        public int[] icon_ids;
    }
}
