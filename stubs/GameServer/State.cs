// Stand-in for the game's servers: what they keep (users and their data), loaded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace GameServer
{
    [Serializable]
    public class UserRecord
    {
        public string user_id;
        public string password;
        public string key_essence;
    }

    [Serializable]
    public class State
    {
        public string eula;
        public List<UserRecord> users = new List<UserRecord>();

        public static State Load(string path)
        {
            return JsonUtility.FromJson<State>(File.ReadAllText(path));
        }

        public UserRecord FindUser(string id)
        {
            return string.IsNullOrEmpty(id) ? null : users.FirstOrDefault(a => a.user_id == id);
        }
    }
}
