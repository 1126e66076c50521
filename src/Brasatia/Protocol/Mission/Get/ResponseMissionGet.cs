/*
 * Payloads for "/mission/get": an empty request and a reply holding the list of UserMission
 * entries.
 */
using System;
using System.Collections.Generic;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Protocol.Mission.Get
{
    [Serializable]
    public class RequestMissionGet
    {
    }

    [Serializable]
    public class ResponseMissionGet
    {
        public List<UserMission> mission;
    }
}
