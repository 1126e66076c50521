/*
 * Hotoke kinds as master type values, from NYORAI = 1 through TEN = 4.
 */
namespace Brasatia.Garden
{
    /// <summary>
    /// 仏の種類（マスタのtype、1から）
    /// </summary>
    public enum HotokeType
    {
        NYORAI = 1,
        BOSATSU = 2,
        MYOUOU = 3,
        TEN = 4,
    }
}
