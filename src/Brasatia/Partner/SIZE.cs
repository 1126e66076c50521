namespace Brasatia.Partner
{
    /// <summary>
    /// 画像サイズ　アセット名の末尾にToString()で付く（"_M"）
    /// </summary>
    public enum SIZE
    {
        M,
    }
}
