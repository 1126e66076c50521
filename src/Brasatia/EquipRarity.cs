namespace Brasatia
{
    /// <summary>
    /// 仏器のレアリティ　EquipMaster.rarityをキャストして使う（99は神石）
    /// </summary>
    public enum EquipRarity
    {
        SUPER = 4,
        SUPER_RARE = 5,
        EX_RARE = 99,
    }
}
