namespace Brasatia.Mission
{
    /// <summary>
    /// ミッション群（MissionMaster.group_id の値、挑戦ボタンの遷移先を決める）
    /// 1001 から始まる（MissionDataView.LoadGroupIcon: 1001 編成、1002 クエスト）。
    /// 10000 + 神仏ID はガチャ、20000 + 神仏ID は強化
    /// </summary>
    public enum MissionGroup
    {
        PARTY_AFTER = 1001, // 編成
        BATTLE_AFTER,       // クエスト
        GARDEN_OFFERING,    // 菜園（お供え）
        GARDEN_HARVEST,     // 菜園（収穫）
        DUTY_AFTER,         // お勤め
        FURNITURE_BUY,      // 家具購入
        GACHA_PLAY,         // ガチャ
        CHAR_REINFORCE,     // 神仏強化
        CHAR_EVOLUTION,     // 神仏進化
        EQUIP_REINFORCE,    // 仏具強化
        EQUIP_EVOLUTION,    // 仏具進化
        FRIEND_ACCEPT,      // フレンド
    }
}
