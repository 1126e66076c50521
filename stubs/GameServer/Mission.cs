// Stand-in for the game's servers: the user's missions, and closing a cleared one for its rewards.
using System.Collections.Generic;
using System.Linq;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Mission.Close;
using UnityEngine;

namespace GameServer
{
    public partial class UserRecord
    {
        /// <summary>The missions the user has progress in (status 1 open, 2 cleared, 3 closed).</summary>
        public List<UserMission> mission = new List<UserMission>();
    }

    public partial class Server
    {
        const int MissionCleared = 2, MissionClosed = 3;

        partial void RegisterMissionRoutes()
        {
            // A cleared mission is closed and gives the rewards that its master rows name; any other is left as it is.
            Route<RequestMissionClose, ResponseMissionClose>("/mission/close", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var grants = new Grants(this, user);
                var rewards = new List<UserMissionReward>();
                foreach (var id in JsonIds((req.ids ?? "").Replace("\"", "")))
                {
                    var mission = user.mission.FirstOrDefault(a => a.mission_id == id);
                    if (mission == null || mission.status != MissionCleared) continue;
                    mission.status = MissionClosed;
                    var given = new UserMissionReward { mission_id = id, reward = new List<UserMissionRewardReward>() };
                    foreach (var row in Master.MissionReward.Where(a => a.mission_id == id))
                    {
                        grants.Give(row.object_type, row.object_id, row.object_quantity);
                        given.reward.Add(new UserMissionRewardReward { object_type = row.object_type, object_id = row.object_id, object_quantity = row.object_quantity, object_data = row.object_data ?? "", status = StatusSuccess });
                    }
                    rewards.Add(given);
                }
                call.Change = JsonUtility.ToJson(grants.Change());
                return new ResponseMissionClose { mission = user.mission, rewards = rewards };
            });
        }
    }
}
