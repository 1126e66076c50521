/*
 * Fetches first-load data for the home screen from "/home/first" with an empty request.
 * ResponseHomeFirst groups a user object, one banner, a first-friend bonus, lists of login bonuses
 * and gacha records, and several int flags and counts. All dates and times arrive as strings and
 * many yes-or-no values as ints, so callers convert them. Send forwards to ProtocolManager.Send,
 * with encryption on by default.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Home.First
{
        /// <summary>
        /// It has no fields; the instance exists only to fill the request type of Send.
        /// </summary>
        [Serializable]
        public class RequestHomeFirst
        {

        }

        /// <summary>
        /// title_id1 and title_id2 are two fixed fields rather than a list, so code reading titles
        /// handles each field by name. The max_ fields are separate ints, one per kind of holding.
        /// birthday and game_birthday are strings, and a default such as 0000-00-00 has year zero,
        /// which DateTime.Parse rejects with a FormatException. Test for the default before
        /// parsing.
        /// </summary>
        [Serializable]
        public class ResponseHomeFirstUser
        {

                /// 腕章の名前
                public string name;

                /// 腕章のレベル
                public int level;

                /// 腕章のexp
                public int exp;

                /// チュートリアル進捗
                public int tutorial;

                /// 装備する称号ID
                public int title_id1;

                /// 装備する称号ID
                public int title_id2;

                /// 腕章の自己紹介文
                public string introduction;

                /// パートナーの佛ID
                public int partner_id;

                /// サブパートナーの佛ID
                public int sub_partner_id;

                /// 装備の佛ID
                public int favorite_equip_id;

                /// 装備のシリアルID
                public int favorite_equip_serial_id;

                /// 背景ID
                public int scenery_id;

                /// 保有枠（フレンド）
                public int max_friend;

                /// 保有枠（佛）
                public int max_hotoke;

                /// 保有枠（装備）
                public int max_equip;

                /// 保有枠（座席）
                public int max_seat;

                /// 保有枠（家具）
                public int max_furniture;

                /// 誕生日- 0000-00-00＝デフォルト
                public string birthday;

                /// 01-02＝デフォルト
                public string game_birthday;

                /// 最終ログイン時間
                public string last_login_at;

                /// ニュース確認時間
                public string news_check_at;

                /// 作成時間
                public string created_at;
        }

        /// <summary>
        /// action_type selects how action_value, a plain string, is to be read, and the codes
        /// listed on the field are not enforced here. open_at and close_at are strings and are not
        /// compared with the clock anywhere in this file.
        /// </summary>
        [Serializable]
        public class ResponseHomeFirstBanner
        {

                /// banner_id
                public int banner_id;

                /// 優先度
                public int priority;

                /// uri
                public string uri;

                /// 動作 HTTP=1 GACHA=2 VIDEO=3 GARDEN=4
                public int action_type;

                /// 遷移先
                public string action_value;

                /// open_at
                public string open_at;

                /// close_at
                public string close_at;
        }

        /// <summary>
        /// It is a single count wrapped in its own object, kept separate from the login bonus list.
        /// </summary>
        [Serializable]
        public class ResponseHomeFirstFirst_friend_bonus
        {

                /// 神溜石の数
                public int count;
        }

        /// <summary>
        /// Each login bonus pairs a campaign_id with a count, and the list may hold several.
        /// </summary>
        [Serializable]
        public class ResponseHomeFirstLogin_bonus
        {

                /// campaign_id
                public int campaign_id;

                /// 神溜石の数
                public int count;
        }

        /// <summary>
        /// data is an opaque string, and step_expire_at and latest_at are strings too; nothing here
        /// parses them.
        /// </summary>
        [Serializable]
        public class ResponseHomeFirstGacha
        {

                /// 神集会 ID
                public int gacha_id;

                /// 累計引いた回数
                public int total_count;

                /// 本日引いた回数
                public int daily_count;

                /// 現在のステップ数
                public int step;

                /// ステップが終了する日にち
                public string step_expire_at;

                /// 最後に引いた日時
                public string latest_at;

                /// 状態保存データ
                public string data;
        }

        /// <summary>
        /// banner is one object, while login_bonus and gacha are lists, so a caller iterates the
        /// lists but reads banner directly. duty is a string although most other flags here are
        /// ints, so it cannot be tested like them.
        /// </summary>
        [Serializable]
        public class ResponseHomeFirst
        {

                /// user_object
                public ResponseHomeFirstUser user;

                /// お勤めフラグ（台本）
                public string duty;

                /// 文書箱フラグ
                public int mailbox;

                /// banner_object
                public ResponseHomeFirstBanner banner;

                /// 継続中フラグ
                public int is_quest_resume;

                /// ニュース更新フラグ
                public int news;

                /// first_friend_bonus_object
                public ResponseHomeFirstFirst_friend_bonus first_friend_bonus;

                /// login_bonus_array
                public List<ResponseHomeFirstLogin_bonus> login_bonus;

                /// gacha_array
                public List<ResponseHomeFirstGacha> gacha;

                /// 承認待ちフレンド人数
                public int friend_wait_accept;
        }

        public class Protocol_HomeFirst
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestHomeFirst requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseHomeFirst>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestHomeFirst, ResponseHomeFirst>("/home/first", requestData, callback, isEncrypt, identify);

                }

        }

}
