/*
 * Payloads for "/party/setting": the request sends name and icon for a party_id, and the reply
 * returns name, icon and an int is_ngword.
 */
using System;

namespace Brasatia.Protocol.Party.Setting
{
    [Serializable]
    public class RequestPartySetting
    {
        public int party_id;
        public string name;
        public int icon;
    }

    [Serializable]
    public class ResponsePartySetting
    {
        public int is_ngword;
        public string name;
        public int icon;
    }
}
