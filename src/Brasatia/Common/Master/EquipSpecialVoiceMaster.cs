using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 装備から特殊ボイスが流れるマスタデータ
    /// クライアントは一覧として受け取るだけで、列は参照しない
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class EquipSpecialVoiceMaster
    {
    }
}
