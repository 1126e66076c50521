/*
 * A master row for one mandala square. Its consumable_json is lazily parsed into a MaterialList,
 * and the Material and MaterialList types declared here are also reused by the board master's
 * Materials property.
 */
using System.Collections.Generic;
using UnityEngine;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// マンダラマスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class MandalaSquareMaster
    {
        /// <summary>
        /// マンダラボードID
        /// 0以上の整数
        /// </summary>
        public int mandala_id;
        /// <summary>
        /// マンダラのレアリティ
        /// 1以上の整数
        /// </summary>
        public int rarity;
        /// <summary>
        /// サークルの途中
        /// 0以上の整数
        /// </summary>
        public int circle_step;
        /// <summary>
        /// マスID
        /// 0以上の整数
        /// </summary>
        public int square_id;
        /// <summary>
        /// マンダラの効果カテゴリ
        /// 0以上の整数
        /// </summary>
        public int category;
        /// <summary>
        /// 恩恵力値、効果量。
        /// 0以上の整数
        /// </summary>
        public int param_value;
        /// <summary>
        /// マンダラを巡回して進めるために必要なアイテムのJson
        /// 文字列のやりとりになるので、jsonをString型で持つようにする
        /// 例：[{\"object_type\": 1,\"object_id\": 1,\"object_quantity\": 1 }]
        /// </summary>
        public string consumable_json;

        [IgnoreMember]
        public MaterialList? Materials
        {
            get
            {
                if (materials == null)
                {
                    // For example, [{"object_type":1,"object_id":1,"object_quantity":1}] becomes
                    // {"list":[...]} and yields a list with one Material.
                    materials = JsonUtility.FromJson<MaterialList>("{\"list\":" + consumable_json + "}");
                }
                return materials;
            }
        }

        /// <summary>
        /// Null means not yet parsed; the first read of Materials fills it.
        /// </summary>
        MaterialList? materials = null;

        /// <summary>
        /// JsonUtility fills only Serializable types, and the field names must match the JSON keys
        /// exactly.
        /// </summary>
        [System.Serializable]
        public struct Material
        {
            public int object_type;
            public int object_id;
            public int object_quantity;
        }

        [System.Serializable]
        public struct MaterialList
        {
            public List<Material> list;
        }
    }
}
