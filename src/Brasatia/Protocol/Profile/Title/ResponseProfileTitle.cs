/*
 * Payloads for "/profile/title": the ids title_id1 and title_id2 go out, and the reply has no
 * fields.
 */
using System;

namespace Brasatia.Protocol.Profile.Title
{
    [Serializable]
    public class RequestProfileTitle
    {
        public int title_id1;
        public int title_id2;
    }

    [Serializable]
    public class ResponseProfileTitle
    {
    }
}
