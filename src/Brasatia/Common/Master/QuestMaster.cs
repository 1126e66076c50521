using System;
using System.Collections.Generic;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// クエストマスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class QuestMaster
    {
        /// <summary>
        /// エリアID
        /// 1以上の整数(area_id, event_id,クエストコードのいずれかが0以上かつ、他の表示をカスタマイズしたい場合に利用。
        /// 【除外】など別表示を行いたい時に利用)
        /// </summary>
        public int area_id;
        /// <summary>
        /// イベントID
        /// 1以上の整数(area_id, event_id,クエストコードのいずれかが0以上かつ、
        /// 他の表示をカスタマイズしたい場合に利用。【除外】など別表示を行いたい時に利用)
        /// </summary>
        public int event_id;
        /// <summary>
        /// ホトケID
        /// 1以上の整数(area_id, event_id,クエストコードのいずれかが0以上かつ、他の表示をカスタマイズしたい場合に利用。
        /// 【除外】など別表示を行いたい時に利用)
        /// </summary>
        public int hotoke_id;
        /// <summary>
        /// クエストコード
        /// 0以上の整数
        /// </summary>
        public int grade;
        /// <summary>
        /// クエストID
        /// 0以上の整数、マスタ内で一意、例)area_id=1にquest_id=1のクエストを連番で作成可能、
        /// だけどarea_id=2にquest_id=1のクエストはダメだよ。
        /// </summary>
        public int quest_id;
        /// <summary>
        /// クエスト名
        /// 64文字以内の文字列
        /// </summary>
        public string name;
        /// <summary>
        /// クエストの説明文
        /// 1024文字以内の文字列
        /// </summary>
        public string description;
        /// <summary>
        /// クエストに登場する敵キャラの属性
        /// 0以上の整数
        /// </summary>
        public int enemy_attribute;
        /// <summary>
        /// クエストの難易度
        /// 1から3
        /// </summary>
        public int difficulty;
        /// <summary>
        /// ルートの個数
        /// 1以上の整数
        /// </summary>
        public int route_num;
        /// <summary>
        /// 消費する穢れ値
        /// 1以上の整数
        /// </summary>
        public int pollution;
        /// <summary>
        /// 報酬アイテム
        /// 文字列（下記item参照
        /// </summary>
        public string item;
        /// <summary>
        /// ゲストの画像ID
        /// 0以上の整数
        /// </summary>
        public int guest_id;
        /// <summary>
        /// BGM
        /// 0以上の整数
        /// </summary>
        public int bgm_id;
        /// <summary>
        /// ホトケレベル
        /// 0以上の整数
        /// </summary>
        public int hotoke_level;
        /// <summary>
        /// 0以上の整数
        /// </summary>
        public int hotoke_equip;
        /// <summary>
        /// 0以上の整数
        /// </summary>
        public int equip_level;

        [MessagePack.IgnoreMember]
        public int commonId
        {
            get
            {
                // The first non-zero of area_id, event_id and hotoke_id wins, checked in that
                // order. If all three are zero, an exception is thrown.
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

        public bool IsMatchKey(Protocol.DataFormat.QuestData.ResumeCommon resumeCommon)
        {
            // A match requires all five keys to be equal, so a differing grade means a different
            // entry.
            return area_id == resumeCommon.area_id && event_id == resumeCommon.event_id && hotoke_id == resumeCommon.hotoke_id &&
                quest_id == resumeCommon.quest_id && grade == resumeCommon.grade;
        }

        [MessagePack.IgnoreMember]
        public ItemList? GetItemList
        {
            get
            {
                if (itemList == null)
                {
                    // The item text must be a JSON array of {object_type, object_id}. It is
                    // wrapped as {"list": ...} for JsonUtility and cached after the first read.
                    itemList = UnityEngine.JsonUtility.FromJson<ItemList>("{\"list\":" + item + "}");
                }
                return itemList;
            }
        }

        [System.Serializable]
        public struct Item
        {
            public int object_type;
            public int object_id;
        }

        [System.Serializable]
        public struct ItemList
        {
            public List<Item> list;
        }

        private ItemList? itemList = null;
    }
}
