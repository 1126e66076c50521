namespace Brasatia.Album
{
    /// <summary>
    /// アルバム画面のタブ（AlbumView.ViewTab のタブの並び順）
    /// </summary>
    public enum AlbumTabType
    {
        Hotoke,     // 仏
        Enemy,      // 怪異
        Equip,      // 仏具
        Seat,       // 台座
        Story,      // 回想
        Still,      // スチル
    }
}
