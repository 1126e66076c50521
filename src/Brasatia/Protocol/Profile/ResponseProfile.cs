/*
 * Payloads for "/profile": an empty request and a reply made of four parts, which are the stats
 * counters, the user details, a UserMission list and a quest_progress pair of area_id and
 * quest_id.
 */
using System;
using System.Collections.Generic;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Protocol.Profile
{
    [Serializable]
    public class RequestProfile
    {
    }

    [Serializable]
    public class ResponseProfileStats
    {
        /// <summary>
        /// Plain int counters, one per tracked activity, each read straight from the reply.
        /// </summary>
        public int quest_sally_count;
        public int quest_battle_count;
        public int duty_cooking_count;
        public int duty_cleaning_count;
        public int duty_farming_count;
        public int scene_count;
        public int scenery_count;
        public int friend_count;
        public int first_friend_count;
    }

    [Serializable]
    public class ResponseProfileUser
    {
        /// <summary>
        /// created_at, birthday and game_birthday are kept as strings, and this class does no date
        /// parsing of them.
        /// </summary>
        public string created_at;
        public int level;
        public string birthday;
        public string game_birthday;
        public int birthday_display;
    }

    [Serializable]
    public class ResponseProfileQuest_progress
    {
        public int area_id;
        public int quest_id;
    }

    [Serializable]
    public class ResponseProfile
    {
        public ResponseProfileStats stats;
        public ResponseProfileUser user;
        public List<UserMission> mission;
        public ResponseProfileQuest_progress quest_progress;
    }
}
