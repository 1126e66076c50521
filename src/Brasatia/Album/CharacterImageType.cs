namespace Brasatia.Album
{
    /// <summary>
    /// 仏アルバム詳細で切り替える画像の種類
    /// </summary>
    public enum CharacterImageType
    {
        Live2D,         // 通常（Live2D）
        Back,           // 後ろ姿
        Battle,         // 戦闘
        BattleDamage,   // 戦闘ダメージ
        Duty,           // お勤め
    }
}
