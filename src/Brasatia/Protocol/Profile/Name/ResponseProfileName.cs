/*
 * Payloads for "/profile/name": the name goes out, and the reply returns it with a bool is_ngword.
 */
using System;

namespace Brasatia.Protocol.Profile.Name
{
    [Serializable]
    public class RequestProfileName
    {
        public string name;
    }

    [Serializable]
    public class ResponseProfileName
    {
        public bool is_ngword;
        public string name;
    }
}
