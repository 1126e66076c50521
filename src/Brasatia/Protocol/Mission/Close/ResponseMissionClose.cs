/*
 * Request and reply shapes for "/mission/close": the request sends ids as one string, and the
 * reply returns UserMission and UserMissionReward lists.
 */
using System;
using System.Collections.Generic;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Protocol.Mission.Close
{
    [Serializable]
    public class RequestMissionClose
    {
        public string ids;
    }

    [Serializable]
    public class ResponseMissionClose
    {
        public List<UserMission> mission;
        public List<UserMissionReward> rewards;
    }
}
