/*
 * A master row for one quest route. commonId picks the first nonzero of the area, event and hotoke
 * IDs, and QuestRouteList turns the route text into a list of integers, parsed once and then
 * cached.
 */
using MessagePack;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// クエストルートマスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class QuestRouteMaster
    {
        /// <summary>
        /// エリアID
        /// 0以上の整数(area_id, event_id,クエストコードのいずれかが0以上かつ、他の表示をカスタマイズしたい場合に利用)
        /// </summary>
        public int area_id;
        /// <summary>
        /// イベントID
        /// 0以上の整数(area_id, event_id,クエストコードのいずれかが0以上かつ、他の表示をカスタマイズしたい場合に利用)
        /// </summary>
        public int event_id;
        /// <summary>
        /// ホトケID
        /// 0以上の整数(area_id, event_id,クエストコードのいずれかが0以上かつ、他の表示をカスタマイズしたい場合に利用)
        /// 【除外】など別表示を行いたい時に利用
        /// </summary>
        public int hotoke_id;
        /// <summary>
        /// クエストID
        /// 0以上の整数、マスタ内で一意
        /// </summary>
        public int quest_id;
        /// <summary>
        /// ルートID
        /// 0以上の整数
        /// </summary>
        public int route_id;
        /// <summary>
        /// ボスバトルタイプ
        /// 0以上の整数
        /// 0の場合は通常バトル、1の場合は単一ボス、2の場合は回復2倍以下、3の場合は遭遇率3倍以下
        /// 4の場合は遭遇率+回復で4倍以下
        /// </summary>
        public int boss_type;
        /// <summary>
        /// バックグラウンドID
        /// 0以上の整数
        /// </summary>
        public int bg_id;
        /// <summary>
        /// ボス用バックグラウンドID
        /// 0以上の整数
        /// </summary>
        public int boss_bg_id;
        /// <summary>
        /// ルート (,で複数指定可能)
        /// 文字列(半角数字)
        /// </summary>
        public string route;
        
        /// <summary>
        /// area_id, event_id, hotoke_idのうち0でない最初の値
        /// </summary>
        [IgnoreMember]
        public int commonId
        {
            get
            {
                // The checks run in this order, so area_id wins when several are set. For example,
                // area 0, event 5 and hotoke 3 give 5; all zero throws.
                if (area_id != 0)
                {
                    return area_id;
                }
                if (event_id != 0)
                {
                    return event_id;
                }
                if (hotoke_id != 0)
                {
                    return hotoke_id;
                }
                throw new Exception("No common id.");
            }
        }
        
        [Serializable]
        public struct RouteList
        {
            public List<int> list;
        }

        /// <summary>
        /// IgnoreMember keeps this derived, cached value out of MessagePack serialization.
        /// </summary>
        [IgnoreMember]
        public RouteList QuestRouteList
        {
            get
            {
                if (questRouteList == null)
                {
                    // Bracketed text such as [1,2,3] is parsed as JSON after wrapping. Plain text
                    // such as 1,2,3 is split on commas, and each part goes through int.Parse, so
                    // an empty part throws. route must not be null here.
                    if (route.Contains("["))  // jsonあり
                    {
                        questRouteList = JsonUtility.FromJson<RouteList>("{\"list\":" + route + "}");
                    }
                    else
                    {
                        questRouteList = new RouteList
                        {
                            list = route.Split(',').Select(int.Parse).ToList()
                        };
                    }
                }

                // The struct is returned by value, but its list is the cached instance, so changes
                // a caller makes to the list change the cache.
                return questRouteList.Value;
            }
        }

        /// <summary>
        /// Null means not yet parsed; the first read of QuestRouteList fills it.
        /// </summary>
        RouteList? questRouteList = null;
    }
}
