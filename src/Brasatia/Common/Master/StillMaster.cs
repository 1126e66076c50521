using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 名場面マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class StillMaster
    {
        /// <summary>
        /// 静止画ID
        /// </summary>
        public int still_id { get; set; }
        /// <summary>
        /// シーンID
        /// </summary>
        public int scene_id { get; set; }
        /// <summary>
        /// 証画
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 静止画ファイル名
        /// </summary>
        public string still_file { get; set; }
    }
}
