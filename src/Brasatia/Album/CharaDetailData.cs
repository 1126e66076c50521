namespace Brasatia.Album
{
    /// <summary>
    /// 仏詳細のタブが持つデータ
    /// </summary>
    public class CharaDetailData
    {
    }
}
