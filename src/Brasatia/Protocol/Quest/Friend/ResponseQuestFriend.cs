/*
 * Payloads for "/quest/friend": an empty request and a reply with an int is_success plus name,
 * introduction, level and hotoke_id.
 */
using System;

namespace Brasatia.Protocol.Quest.Friend
{
    [Serializable]
    public class RequestQuestFriend
    {
    }

    [Serializable]
    public class ResponseQuestFriend
    {
        public int is_success;
        public string name;
        public string introduction;
        public int level;
        public int hotoke_id;
    }
}
