/*
 * A master row for one mandala board. Materials wraps the consumable_json array as {"list": ...}
 * so that JsonUtility, which cannot parse a top-level array, can fill a MaterialList declared in
 * MandalaSquareMaster.
 */
using UnityEngine;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// マンダラボードマスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class MandalaBoardMaster
    {
        /// <summary>
        /// マンダラボードID
        /// 0以上の整数
        /// </summary>
        public int mandala_id;
        /// <summary>
        /// 巡回可能なレアリティ
        /// 1以上の整数
        /// </summary>
        public int rarity;
        /// <summary>
        /// 巡回できるマンダラのサークル数
        /// 1以上の整数(マスタ内のMandalaBoard要素数から計算可能。)
        /// </summary>
        public int circle_num;
        /// <summary>
        /// マンダラの最大レベル
        /// 1以上の整数
        /// </summary>
        public int limit_level;
        /// <summary>
        /// 巡回に必要なアイテムのJson
        /// 最大サークルの分だけ必要であるかどうか(必須パラメータ)
        /// </summary>
        public string consumable_json;

        /// <summary>
        /// IgnoreMember keeps this derived, cached property out of MessagePack serialization.
        /// </summary>
        [IgnoreMember]
        public MandalaSquareMaster.MaterialList? Materials
        {
            get
            {
                // The JSON is parsed on first access and cached, so later changes to
                // consumable_json are not seen.
                if (materials == null)
                {
                    materials = JsonUtility.FromJson<MandalaSquareMaster.MaterialList>("{\"list\":" + consumable_json + "}");
                }
                return materials;
            }
        }

        MandalaSquareMaster.MaterialList? materials = null;
    }
}
