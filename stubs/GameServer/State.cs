// Stand-in for the game's servers: what they keep (users and their data), loaded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Home.First;
using Brasatia.Protocol.Quest.Resume;
using UnityEngine;

namespace GameServer
{
    [Serializable]
    public partial class UserRecord
    {
        public string user_id;
        public string password;
        public string key_essence;
        public string sid;
        public ResponseHomeFirst home = new ResponseHomeFirst();
        public List<UserCurrency> currency = new List<UserCurrency>();
        public List<UserHotoke> hotoke = new List<UserHotoke>();
        public List<UserEquip> equip = new List<UserEquip>();
        public List<UserSeat> seat = new List<UserSeat>();
        public List<UserBill> bill = new List<UserBill>();
        public List<UserConsumable> item = new List<UserConsumable>();
        public List<UserFurniture> furniture = new List<UserFurniture>();
        public List<UserMailbox> mailbox = new List<UserMailbox>();
        public ResponseQuestResume quest_resume;
    }

    [Serializable]
    public class State
    {
        public string eula;
        /// <summary>While set, every request is answered with the maintenance status.</summary>
        public bool maintenance;
        public int next_user_id;
        /// <summary>The user record a new account starts from.</summary>
        public UserRecord new_user = new UserRecord();
        public List<UserRecord> users = new List<UserRecord>();

        public static State Load(string path)
        {
            return JsonUtility.FromJson<State>(File.ReadAllText(path));
        }

        public UserRecord FindUser(string id)
        {
            return string.IsNullOrEmpty(id) ? null : users.FirstOrDefault(a => a.user_id == id);
        }

        public UserRecord AddUser()
        {
            // A deep copy of the new-user record, through the same serializer as the seed.
            var user = JsonUtility.FromJson<UserRecord>(JsonUtility.ToJson(new_user));
            user.user_id = (next_user_id++).ToString();
            user.password = CalbeTia.Crypt.GeneratePasswordString(16);
            user.home.user.created_at = Server.Stamp();
            // What the new-user record holds is the user's from its start.
            foreach (var hotoke in user.hotoke) hotoke.created_at = user.home.user.created_at;
            foreach (var equip in user.equip) equip.created_at = user.home.user.created_at;
            foreach (var seat in user.seat) seat.created_at = user.home.user.created_at;
            foreach (var furniture in user.furniture) furniture.created_at = user.home.user.created_at;
            users.Add(user);
            return user;
        }
    }
}
