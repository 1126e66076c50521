/*
 * Payloads for "/purify/hotoke": the request sends a hotoke_id with the int fields sugi, hinoki
 * and hoo, and the reply is empty.
 */
using System;

namespace Brasatia.Protocol.Purify.Hotoke
{
    [Serializable]
    public class RequestPurifyHotoke
    {
        public int hotoke_id;
        public int sugi;
        public int hinoki;
        public int hoo;
    }

    [Serializable]
    public class ResponsePurifyHotoke
    {
    }
}
