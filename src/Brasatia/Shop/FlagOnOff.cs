namespace Brasatia.Shop
{
    /// <summary>
    /// サーバの 0/1 フラグ
    /// </summary>
    public enum FlagOnOff
    {
        OFF = 0,
        ON = 1,
    }
}
