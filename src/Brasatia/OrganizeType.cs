/*
 * Organize voice kinds, valued 0 to 2 in declaration order.
 */
namespace Brasatia
{
    /// <summary>
    /// 編成ボイスの種類　OrganizeSpecialVoiceMaster.typeと比べる
    /// </summary>
    public enum OrganizeType
    {
        THIS_LEADER_HOTOKE,
        TARGET_LEADER_HOTOKE,
        NEITHER,
    }
}
