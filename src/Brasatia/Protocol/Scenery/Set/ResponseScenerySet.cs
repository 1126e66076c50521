/*
 * Payloads for "/scenery/set": one scenery_id goes out, and the reply returns a flat record of
 * user fields, from name, level and exp through max limits to string timestamps.
 */
using System;

namespace Brasatia.Protocol.Scenery.Set
{
    [Serializable]
    public class RequestScenerySet
    {
        public int scenery_id;
    }

    [Serializable]
    public class ResponseScenerySet
    {
        public string name;
        public int level;
        public int exp;
        /// <summary>
        /// tutorial and favorite_equip_serial_id are long, so they hold 64-bit values that the int
        /// fields cannot.
        /// </summary>
        public long tutorial;
        public int title_id1;
        public int title_id2;
        public string introduction;
        public int partner_id;
        public int favorite_equip_id;
        public long favorite_equip_serial_id;
        public int scenery_id;
        public int max_friend;
        public int max_hotoke;
        public int max_equip;
        public int max_seat;
        public int is_first_friend;
        public int first_friend_limit;
        public string last_login_at;
        public string news_check_at;
    }
}
